namespace LanvaTia.App.Core.Data
{
    /// <summary>
    /// Data of the player's profile, saved to and loaded from the data folder.
    /// </summary>
    public interface IProfileData
    {
    }
}
