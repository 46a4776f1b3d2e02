/*
 * Starts a round's visuals. On entry it prepares the fan, runs the shuffle animation, hides the
 * trump display and resets the round time. When the shuffle finishes, the hand is refreshed, the
 * fan shows up with a sound, and the state finishes one second later. Separately, the round-start
 * state's onComplete refreshes the dealer display and the last-trick view.
 */
using UnityEngine;
using DG.Tweening;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Sound;
using Zenject;
using LanvaTia.TrickBasedCardGame;
using SimpleWhist.Assets.Hearts.Contexts.MainGameScene;

public class RoundStartAction : BaseGameAction
{
    public FanView fanView;
    public PlayerView playerView;
    public ShuffleCardAnimation shuffleCardAnim;
    [Inject] private AudioManager _audio;
    [Inject] private GameData gameData;
    public GameObject BlockUI;
    public CurrentTrumpUI currentTrumpUI;
    public LastTrickLayer groupLastTrick;

    public override void OnSetup ()
    {
    }

    public override void OnStateEnter ()
    {
        fanView.PrepareAnimSuffle ();
        shuffleCardAnim.StartAnim ();
        shuffleCardAnim.OnShuffleCardFinish = OnShuffleFinish;
        Game.RoundStartState.onComplete += OnRoundComplete;
        Game.ResetTimeRound ();

        currentTrumpUI.gameObject.SetActive (false);
    }

    void OnRoundComplete ()
    {
        // Unsubscribes at once so the handler runs once per subscription.
        Game.RoundStartState.onComplete -= OnRoundComplete;
        GameView ui = GameObject.FindObjectOfType<GameView> ();
        if (ui != null)
            ui.UpdateUIDealer ();

        groupLastTrick.UpdateLastTrickView ();
    }

    private void OnShuffleFinish ()
    {
        // Clearing the callback keeps a later shuffle from calling this again.
        shuffleCardAnim.OnShuffleCardFinish = null;
        playerView.OnHandContentsChanged ();
        GameSettingData gameSettingData = gameData.GetGlobalData<GameSettingData>();
        fanView.StartAnimSuffle ();
        fanView.MoveUp (null);
        _audio.PlaySoundEffect (AudioKeys.FanviewShowup);
        var sequence = DOTween.Sequence ();
        sequence.AppendInterval (1.0f);
        sequence.OnComplete (FinishAnimation);
    }

    private void FinishAnimation ()
    {
        FinishState ();
    }
}
