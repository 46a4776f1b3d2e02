/*
 * Scoreboard layer that writes the rule text from InitLayer into its how-to-play label. It also
 * lets callers switch the single button label between two localized strings.
 */
using UnityEngine;
using TMPro;
using LanvaTia;
using LanvaTia.App.Localization;
using LanvaTia.Widget;
using Zenject;

public class ScoreboardLayer : ScoreboardBaseLayer {
    #region Variables declaration

	[SerializeField]
    protected TextMeshProUGUI _lbHowToPlayDesc;

    [SerializeField]
    protected TextMeshProUGUI _lbButton;

    [Inject] 
    private LocalizationManager _localization;

    #endregion

    #region implementation or override methods

    /// <summary>
    /// InitLayer calls this with the rule text, replacing the base class's empty hook with a label
    /// write.
    /// </summary>
    public override void SetGameRule(string rule)
    {
        SetHelpDescription(rule);
    }

    #endregion

    #region public methods

	public void SetHelpDescription(string helpDescription) {
        this._lbHowToPlayDesc.text = helpDescription;
    }

    /// <summary>
    /// Changes only the button's text; no click handling is set here.
    /// </summary>
    public void EnableClose() {
        this._lbButton.text = _localization.GetString(-611239983);
    }

    public void EnableNext()
    {
        this._lbButton.text = _localization.GetString(-2097606150);
    }

    #endregion
}
