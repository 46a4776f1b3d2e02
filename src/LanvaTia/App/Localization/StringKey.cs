/*
 * String constants naming the keys of each language's strings file, so every caller shares one
 * spelling per key instead of repeating the literal.
 */
namespace LanvaTia.App.Localization
{
    /// <summary>
    /// Keys of the strings file.
    /// </summary>
    public static class StringKey
    {
        public const string LOADING_ERROR = "loading_error";
        public const string LOADING_BTN_ERROR_RETRY = "loading_btn_error_retry";
        public const string descriptionBid = "description_bid";
        public const string descriptionClassic = "description_classic";
        public const string pointPerHand = "point_per_hand";
    }
}
