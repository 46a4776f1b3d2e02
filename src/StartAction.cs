/*
 * On entry, hands FinishState to the controller as its tutorial-finished callback, runs the
 * tutorial check and refreshes the dealer display; Start_Game is tracked when the state finishes.
 */
using UnityEngine;
using Zenject;
using LanvaTia.App.Core.Event;

public class StartAction : BaseGameAction
{

    [Inject]
    GameEventManager _eventManager;

	public GameView gameView;
	public GameController controller;

	public StartAction ()
	{
	}

	public override void OnSetup ()
	{
	}

	public override void OnStateEnter ()
	{
		controller.onTutorialFinish = FinishState;
		controller.CheckTutorial ();
		gameView.UpdateUIDealer ();
	}

    public override void OnStateFinish()
    {
        _eventManager.Track(GameEvent.Game.Start_Game, Game);
    }
}
