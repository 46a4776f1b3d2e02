using LanvaTia.Widget;

namespace LanvaTia.Contexts.MainMenuScene.CardRankingLayer
{
  /// <summary>
  /// Window with the card order of Classic Whist; its close button removes it.
  /// </summary>
  public class ClassicRankingView : UIWindow
  {
    public void OnCloseClicked() {
      Remove();
    }
  }
}
