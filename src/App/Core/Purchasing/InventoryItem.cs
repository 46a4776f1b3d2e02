namespace App.Core.Purchasing
{
    /// <summary>
    /// A bought item and its quantity.
    /// </summary>
    public class InventoryItem
    {
        public string ItemName { get; set; }
        public int Value { get; set; }
    }
}
