using Hearts.Config;

/// <summary>
/// The kitty laid out as a fan of its own, with the kitty layout of the visual config.
/// </summary>
public class KittyView : FanView
{
    protected override FanConfig Config
    {
        get { return _gameData.GetGlobalData<VisualConfig>().kitty; }
    }

    /// <summary>
    /// Dragging a kitty card does not shift the hand.
    /// </summary>
    public void DisableShiftDrag()
    {
        foreach (CardView cardView in CardViews())
        {
            cardView.ShiftHand_Enable.Value = false;
        }
    }
}
