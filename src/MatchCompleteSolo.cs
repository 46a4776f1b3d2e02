/*
 * Solo-mode match results scoreboard. Init passes the game to the attached ScoreboardDataParser,
 * and each header update also copies player ranks into the rank labels in list order.
 */
using UnityEngine;
using System.Collections.Generic;
using LanvaTia.TrickBasedCardGame;

public class MatchCompleteSolo : ScoreboardBaseLayer
{
	[SerializeField]
	private List< ScoreboardRankItem > _listLabelRankItem; 

	public void Init(CardGameManager game)
	{
		var dataParser = GetComponent<ScoreboardDataParser>();
		dataParser.InitData (game);
	}
	
	public override void SetPlayerHeaders (List< ScoreboardViewPlayerData > listPlayerViewData)
	{
		base.SetPlayerHeaders (listPlayerViewData);

		SetRank (listPlayerViewData);
	}
		
	public void SetRank(List< ScoreboardViewPlayerData > listPlayerViewData )
	{
		var index = 0;

		var maxCount = _listLabelRankItem.Count;

		foreach( var playerViewData in listPlayerViewData )
		{
			// Stops at the shorter of the two lists, so extra players get no label and extra
			// labels are left untouched.
			if (index >= maxCount)
			{
				break;
			}
			_listLabelRankItem[ index ].SetRank( playerViewData.rank );
			index++;
		}
	}

	public void PlayAgain()
	{
		Dismiss( false );
		fsm.SendEvent( "SCORE_RESULT_PLAY_AGAIN" );
	}
    
	public void BackToMenu()
	{
		Dismiss( false );     
		fsm.SendEvent( "SCORE_RESULT_BACK_MAIN_MENU" );
	}
}
