/// <summary>
/// Animation speed chosen in the settings; keys AnimationConfig.speedAnim.
/// </summary>
public enum GameSpeed
{
    Normal,
    Fast,
    SuperFast
}
