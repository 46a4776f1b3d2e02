/*
 * Names placements with fixed string constants, so callers share one spelling for each.
 */
using LanvaTia.App.Core.Data;
public class PlacementConstant
{
	public const string PlayGame = "play_game_rewarded";
	public const string MainMenu = "main_menu";
	public const string PreMatch = "pre_match";
	public const string PostTrick = "post_trick";
	public const string PostRound = "post_round";
  public const string PostMatch = "post_match";
}
