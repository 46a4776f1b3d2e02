using LanvaTia.App.Core.Data;

/// <summary>
/// The player's own record, saved in the profile.
/// </summary>
public class PlayerRecordData : IProfileData
{
    public bool isPlayTutorialBefore;
}
