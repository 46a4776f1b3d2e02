namespace LanvaTia.App.Core.Sound {
    /// <summary>
    /// The sound effects, each played by its clip name in AudioDefine.ALL_AUDIO.
    /// </summary>
    public enum AudioKeys {
        CardUpInHand,
        FanviewShowup,
        OpponentPlaysCard,
        PassCardOffTheTable,
        PassCardUIOn,
        PlayerPlaysCard,
        SFX_UI_LOSE_MATCH,
        SFX_UI_WIN_MATCH,
        TrickComplete,
        cardNotPlayable,
        cardPlayable
    }
}
