using LanvaTia.Widget;

namespace LanvaTia.Contexts.MainMenuScene.CardRankingLayer
{
  /// <summary>
  /// Window with the card orders of Bid Whist (uptown, downtown and the jokers); its close button
  /// removes it.
  /// </summary>
  public class BidWhistRankingView : UIWindow
  {
    public void OnCloseClicked() {
      Remove();
    }
  }
}
