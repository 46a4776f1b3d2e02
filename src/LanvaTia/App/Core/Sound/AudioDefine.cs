using System.Collections.Generic;

namespace LanvaTia.App.Core.Sound {
    /// <summary>
    /// The clip name of each sound effect in the audio bundle.
    /// </summary>
    public static class AudioDefine {
        public static readonly Dictionary<AudioKeys, string> ALL_AUDIO = new Dictionary<AudioKeys, string> {
            { AudioKeys.CardUpInHand, "sfx_card_up_in_hand" },
            { AudioKeys.FanviewShowup, "sfx_fanview_showup" },
            { AudioKeys.OpponentPlaysCard, "sfx_opponent_plays_card" },
            { AudioKeys.PassCardOffTheTable, "sfx_pass_card_off_the_table" },
            { AudioKeys.PassCardUIOn, "sfx_pass_card_ui_on" },
            { AudioKeys.PlayerPlaysCard, "sfx_player_plays_card" },
            { AudioKeys.SFX_UI_LOSE_MATCH, "sfx_ui_lose_match" },
            { AudioKeys.SFX_UI_WIN_MATCH, "sfx_ui_win_match" },
            { AudioKeys.TrickComplete, "sfx_trick_complete" },
            { AudioKeys.cardNotPlayable, "sfx_card_not_playable" },
            { AudioKeys.cardPlayable, "sfx_card_playable" }
        };
    }
}
