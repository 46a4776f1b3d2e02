namespace LanvaTia.App.Localization
{
    /// <summary>
    /// Keys of the strings file, each looked up by its name.
    /// </summary>
    public enum EnumStringKeys
    {
        NO_INTERNET_ERROR,
        UI_RETRY_BUTTON_LABEL
    }
}
