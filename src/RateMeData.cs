using UnityEngine;
using LanvaTia.App.Core.Data;

/// <summary>
/// What the rate prompt remembers: the player's answer and the play history since the last reset.
/// </summary>
public class RateMeData : IProfileData
{
    public enum State
    {
        NotRateYet,
        HasRated,
        UserCancel
    }

    public State state = State.NotRateYet;
    public int totalSession;
    public int totalGamePlayed;
    public int lastGamePlace;
    public string lastGameVersion;

    /// <summary>
    /// Clears the play history and marks it as this app version's; the answer is kept.
    /// </summary>
    public void Reset()
    {
        totalSession = 0;
        totalGamePlayed = 0;
        lastGamePlace = 0;
        lastGameVersion = Application.version;
    }
}
