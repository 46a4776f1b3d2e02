/*
 * Finishes the trick-complete state after the trick-won animation. On entry it listens for the
 * capture operation to register the winning player, and RegisterPlayer then listens for that
 * player's onTrickWon. OnTrickWon plays the animation with FinishState as its completion callback.
 * On finish, the trick-won handler is removed and the last-trick view is refreshed.
 */
using System.Collections.Generic;
using UnityEngine;
using LanvaTia.TrickBasedCardGame.Operations;
using Zenject;
using LanvaTia.App.Core.Event;
using LanvaTia.TrickBasedCardGame;
using SimpleWhist.Assets.Hearts.Contexts.MainGameScene;

public class TrickCompleteAction : BaseGameAction
{
    public PlayCardAnim playCardAnim;
    public List<BasePlayerView> players;
    public LastTrickLayer groupLastTrick;

    [Inject] GameEventManager _event;

    TrickPlayer _player;

    public WinningPlayerCapturesTrick WinningPlayerCapturesTrick
    {
        get
        {
            return Game.TrickCompleteState.GetOperation<WinningPlayerCapturesTrick> ();
        }
    }

    public override void OnSetup()
    {
    }

    public override void OnStateEnter()
    {
        WinningPlayerCapturesTrick.OnRegisterPlayer += RegisterPlayer;
    }

    public override void OnStateFinish ()
    {
        base.OnStateFinish ();
        // Requires RegisterPlayer to have run, since _player is null until then.
        _player.onTrickWon -= OnTrickWon;
        groupLastTrick.UpdateLastTrickView ();
    }

    void RegisterPlayer (TrickPlayer player)
    {
        WinningPlayerCapturesTrick.OnRegisterPlayer -= RegisterPlayer;
        _player = player;
        _player.onTrickWon += OnTrickWon;
    }

    public void OnTrickWon(TrickPlayer player)
    {
        playCardAnim.TrickWon(player);
        playCardAnim.onTrickComplete = FinishState;
    }
}
