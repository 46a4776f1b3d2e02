using UnityEngine;
using LanvaTia.Widget;
using LanvaTia.App.Core.ScreenManagement;
using Zenject;
using System;
using LanvaTia.App.Core.Event;

/// <summary>
/// A dialog window for passing cards: its Animator plays the show and pass steps from triggers, a
/// button press is forwarded to onClickPassCard, and a tooltip window can be opened over it.
/// Entering, leaving and opening the tooltip are tracked under the same window name.
/// </summary>
public class PassCardUI : UIWindowAnimation
{
    [SerializeField]
    Animator animator;

    [SerializeField]
    UnityEngine.UI.Button btnPassCard;

    [SerializeField]
    UIWindow tooltipLayer;

    [Inject]
    UIScreenManager uiManager;
    public Action onClickPassCard;

    [Inject]
    private GameEventManager gameEventManager;
    /// <summary>
    /// Sent with every tracking event from this window.
    /// </summary>
    string windowName = "kitty_merge_dialog";

    public override void PresentComplete()
    {
        gameEventManager.Track(GameEvent.View.DialogEnter, windowName);
        // Tracks before calling the base, so the enter event is logged even if the base
        // presentation raises.
        base.PresentComplete();
    }

    public override void Close()
    {
        gameEventManager.Track(GameEvent.View.DialogExit, windowName);
        base.Close();
    }

    public void Show()
    {
        animator.SetTrigger("SHOW");
    }

    public void PassCard()
    {
        animator.SetTrigger("PASS_CARD");
    }

    public void OnClickPassCard()
    {
        // The callback is optional; with none set the click does nothing.
        if (onClickPassCard != null)
            onClickPassCard();
    }

    public void OnShowToolTip()
    {
        gameEventManager.Track(GameEvent.Button.ToolTipDiscardCard, windowName);
        uiManager.PresentWindow(tooltipLayer);
    }

    public void OnCloseToolTip()
    {

    }
}
