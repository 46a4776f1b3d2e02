namespace LanvaTia.App.Core.Data
{
    /// <summary>
    /// What the game remembers about the player between matches.
    /// </summary>
    public class PlayerRecordData : IProfileData
    {
        public bool isPlayTutorialBefore;
    }
}
