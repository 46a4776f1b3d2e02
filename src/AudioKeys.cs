/// <summary>
/// The sound effects the game plays; AudioDefine.ALL_AUDIO names each one's clip.
/// </summary>
public enum AudioKeys
{
    FanviewShowup,
    CardUpInHand,
    PassCardUIOn,
    PassCardOffTheTable,
    PlayerPlaysCard,
    OpponentPlaysCard,
    TrickComplete,
    cardPlayable,
    cardNotPlayable,
    SFX_UI_WIN_MATCH,
    SFX_UI_LOSE_MATCH
}
