namespace LanvaTia.App.InAppPurchaser.Data
{
    /// <summary>
    /// The store's title, price and currency of a product, as sent with purchase events.
    /// </summary>
    public class ProductMetadata
    {
        public string localizedTitle;
        public decimal localizedPrice;
        public string isoCurrencyCode;
    }
}
