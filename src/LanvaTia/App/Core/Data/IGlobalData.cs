namespace LanvaTia.App.Core.Data
{
    /// <summary>
    /// Data shared by every profile: built from the manifest and, unless marked DontSave, saved.
    /// </summary>
    public interface IGlobalData
    {
    }
}
