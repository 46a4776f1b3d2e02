namespace LanvaTia.App.InAppPurchaser.Events
{
    /// <summary>
    /// Why a purchase failed, in the store's order of reasons.
    /// </summary>
    public enum PurchaseFailedReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }
}
