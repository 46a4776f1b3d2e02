/*
 * After a 0.1 second pause, refreshes the hand, replays the fan shuffle, snaps the fan to local Y
 * zero and plays its show-up sound, then finishes the state one second later.
 */
using UnityEngine;
using Zenject;
using LanvaTia.App.Core.Sound;
using DG.Tweening;

public class ResumeAction : BaseGameAction
{
    public PlayerView playerView;
    public FanView fanView;

    [Inject]
    private AudioManager _audio;

    public override void OnSetup ()
    {
    }

    public override void OnStateEnter ()
    {
        var sequence = DOTween.Sequence ();
        sequence.AppendInterval (0.1f);
        sequence.AppendCallback (() => {
            playerView.OnHandContentsChanged ();
            fanView.StartAnimSuffle ();
            fanView.transform.DOLocalMoveY (0, 0);
            _audio.PlaySoundEffect (AudioKeys.FanviewShowup);
        });
        sequence.AppendInterval (1);
        sequence.AppendCallback (FinishState);
    }
}
