/*
 * On entry, closes the trump selection layer and lowers the fan view, then finishes the state when
 * the lowering callback runs.
 */
using UnityEngine;
using DG.Tweening;

public class ReDealAction : BaseGameAction
{
    public FanView fanView;
    public SelectTrumpLayer selectTrumpLayer;

    public override void OnSetup ()
    {
    }

    public override void OnStateEnter ()
    {
        fanView.MoveDown (() => { FinishState (); });
        selectTrumpLayer.Close ();
    }
}
