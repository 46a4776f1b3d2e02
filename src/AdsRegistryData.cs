using System.Collections.Generic;
using LanvaTia.App.Core.Data;

/// <summary>
/// The player's ad history: sessions, active and inactive seconds, and hits per placement.
/// </summary>
public class AdsRegistryData : IProfileData
{
    public int numSession;
    public int activeTime;
    public int inactiveTime;
    public Dictionary<string, int> placementsCount = new Dictionary<string, int>();
}
