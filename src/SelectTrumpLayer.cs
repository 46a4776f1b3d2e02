/*
 * A popup for choosing trump. ShowTrump decides which suit buttons and whether pass are visible,
 * and EnableUI and DisableUI decide whether they respond. A click closes the window before it
 * reports the choice through onOrderUp or onPass. Present sets IsShowing and RemoveComplete clears
 * it, then calls onClose, so onClose also fires after an order-up or a pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The trump dialog: one button per suit, named by the suit, an optional pass and a going-alone
/// toggle.
/// </summary>
public class SelectTrumpLayer : UIWindowAnimation
{
    public List<Button> suitButtons;
    public Button btnPass;
    public Toggle toggleAlone;

    public Action onPass;
    public Action<string> onOrderUp;
    public Action onClose;

    public bool IsShowing { get; private set; }

    public bool IsGoingAlone
    {
        // Without a toggle, the player never goes alone.
        get { return toggleAlone != null && toggleAlone.isOn; }
    }

    /// <summary>
    /// Shows only the buttons of the given suits.
    /// </summary>
    public void ShowTrump(List<string> suits, bool disablePass)
    {
        foreach (Button button in suitButtons)
        {
            // A button is matched to a suit only by its GameObject name, so the names must equal
            // the suit strings passed in.
            button.gameObject.SetActive(suits.Contains(button.name));
        }
        btnPass.gameObject.SetActive(!disablePass);
    }

    public void EnableUI()
    {
        SetInteractable(true);
    }

    public void DisableUI()
    {
        SetInteractable(false);
    }

    void SetInteractable(bool interactable)
    {
        suitButtons.ForEach(b => b.interactable = interactable);
        btnPass.interactable = interactable;
    }

    public override void Present()
    {
        IsShowing = true;
        base.Present();
    }

    public override void RemoveComplete()
    {
        IsShowing = false;
        base.RemoveComplete();
        if (onClose != null)
        {
            onClose();
        }
    }

    public void OnOrderUp(string suitName)
    {
        Close();
        if (onOrderUp != null)
        {
            onOrderUp(suitName);
        }
    }

    public void OnPass()
    {
        Close();
        if (onPass != null)
        {
            onPass();
        }
    }
}
