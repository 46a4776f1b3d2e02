/*
 * Maps each sound effect key to the name of its clip in the audio bundle.
 */
using System.Collections.Generic;

/// <summary>
/// Clip name in the audio bundle for every AudioKeys value.
/// </summary>
public class AudioDefine
{
    /// <summary>
    /// Holds one entry for each of the eleven AudioKeys values. A key added to the enum without an
    /// entry here makes an indexer lookup throw.
    /// </summary>
    public static readonly Dictionary<AudioKeys, string> ALL_AUDIO = new Dictionary<AudioKeys, string>()
    {
        {AudioKeys.FanviewShowup, "sfx_fanview_showup"},
        {AudioKeys.CardUpInHand, "sfx_card_up_in_hand"},
        {AudioKeys.PassCardUIOn, "sfx_pass_card_ui_on"},
        {AudioKeys.PassCardOffTheTable, "sfx_pass_card_off_the_table"},
        {AudioKeys.PlayerPlaysCard, "sfx_player_plays_card"},
        {AudioKeys.OpponentPlaysCard, "sfx_opponent_plays_card"},
        {AudioKeys.TrickComplete, "sfx_trick_complete"},
        {AudioKeys.cardPlayable, "sfx_card_playable"},
        {AudioKeys.cardNotPlayable, "sfx_card_not_playable"},
        {AudioKeys.SFX_UI_WIN_MATCH, "sfx_ui_win_match"},
        {AudioKeys.SFX_UI_LOSE_MATCH, "sfx_ui_lose_match"}
    };
}
