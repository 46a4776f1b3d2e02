/*
 * PlayMaker action that presents the scoreboard popup for the game shown in gameView. It finishes
 * when the scoreboard's removal completes, or at once when there is no game manager.
 */
using HutongGames.PlayMaker;
using LanvaTia.TrickBasedCardGame;
using Zenject;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.ScreenManagement;
using LanvaTia.Widget;

public class ScoreboardAction : FsmStateAction
{
    [Inject] GameData gameData;
    [Inject] UIScreenManager uiManager;

    public GameView gameView;
    public UIPopupWindow windowScoreBoard;

    public override void OnEnter ()
    {
        CardGameManager game = gameView.GameManager;
        if (object.Equals (game, null)) {
            Finish ();
        } else {
            uiManager.PresentWindow (windowScoreBoard);
            ScoreBoard scoreBoard = windowScoreBoard.GetComponent<ScoreBoard>();
            scoreBoard.OnRemoveComplete += CallbackFinish;
            scoreBoard.Init (gameView.GameManager, false);
        }
    }

    void CallbackFinish ()
    {
        // Unhooks from the reused scoreboard so later showings do not finish this action again.
        Finish ();
        ScoreBoard scoreBoard = windowScoreBoard.GetComponent<ScoreBoard> ();
        scoreBoard.OnRemoveComplete -= CallbackFinish;
    }
}
