/*
 * Partner-mode match results scoreboard. Init fills its data through the attached
 * ScoreboardDataParser. Whenever the player headers are set, each player's rank is also written
 * into the rank labels in list order.
 */
using UnityEngine;
using LanvaTia.TrickBasedCardGame;
using System.Collections.Generic;

public class MatchCompletePartner: ScoreboardBaseLayer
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
			// Players beyond the number of labels are ignored, and labels beyond the number of
			// players keep their old rank.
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
