/*
 * Match results dialog that shows the first two teams' total scores and marks which of them ranks
 * first, logging dialog enter and exit events. Init must run before the dialog is shown. The
 * play-again and back-to-menu buttons close the dialog first, then send an event to the PlayMaker
 * state machine to pick the next step.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using LanvaTia.App.Core.Event;
using LanvaTia.TrickBasedCardGame;
using Zenject;
using LanvaTia.App.Core;

public class MatchComplete : UIWindowAnimation
{
	[SerializeField]
	private TextMeshProUGUI txtOurTotalPoint;
	[SerializeField]
	private TextMeshProUGUI txtTheirTotalPoint;
	public PlayMakerFSM fsm;
	[SerializeField]
	private GameObject[] ourRanks;
	[SerializeField]
	private GameObject[] theirRanks;

	[Inject]
	private GameEventManager gameEventManager;

	/// <summary>
	/// Total scores in team order, cleared and rebuilt on every Init.
	/// </summary>
	List< int > listScore = new List<int>();

	string windowName = "match_results_dialog";

	public override void PresentComplete ()
	{
		gameEventManager.Track( GameEvent.View.DialogEnter, windowName );
		base.PresentComplete ();
	}
	
	public override void Close ()
	{
		gameEventManager.Track(GameEvent.View.DialogExit, windowName);
		base.Close ();
	}

	public void Init(CardGameManager game)
	{
	    listScore.Clear();
		for (int i = 0; i < game.Teams.Count; i++)
		{
			var team = game.Teams[i];
			listScore.Add(game.RoundScore.GetTotalScore(team));
		}

	    // With fewer than two teams, the score texts and rank marks keep whatever they showed
	    // before.
	    if (listScore.Count >= 2)
	    {
	        txtOurTotalPoint.text = listScore[0].ToString();
	        txtTheirTotalPoint.text = listScore[1].ToString();

	        // A tie falls to the else branch, so 50 against 50 activates ourRanks[1] and
	        // theirRanks[0], marking the second team as first.
	        if( listScore[0] > listScore[1] )
	        {
	            ourRanks[0].SetActive(true);
	            ourRanks[1].SetActive(false);

	            theirRanks[0].SetActive(false);
	            theirRanks[1].SetActive(true);
	        }
	        else
	        {
	            ourRanks[0].SetActive(false);
	            ourRanks[1].SetActive(true);

	            theirRanks[0].SetActive(true);
	            theirRanks[1].SetActive(false);
	        }
	    }

	}

	public void Dismiss()
	{
		Close();
	}

	public void PlayAgain()
	{
		Dismiss();
		fsm.SendEvent( "SCORE_RESULT_PLAY_AGAIN" );
	}

	public void BackToMenu()
	{
		Dismiss();
        
		fsm.SendEvent( "SCORE_RESULT_BACK_MAIN_MENU" );
	}

	public override void RemoveComplete ()
	{
		base.RemoveComplete ();
	}
}
