namespace MeltaNix
{
    using FendaRel;

    /// <summary>
    /// The shop prices, by store payment index or by item type (typeA).
    /// </summary>
    public class PaymentConfigTable : GConfigDataTable<ShopPriceRecord>
    {
        public PaymentConfigTable() : base("ConfigPayment")
        {
        }

        public ShopPriceRecord GetConfigByPaymentIdx(int paymentIdx)
        {
            return FindRecordByIndex("paymentIdx", paymentIdx);
        }

        public ShopPriceRecord GetConfigByTypeA(int typeA)
        {
            return FindRecordByIndex("typeA", typeA);
        }

        protected override void OnDataLoaded()
        {
            RebuildIndexField<short>("paymentIdx");
            RebuildIndexField<byte>("typeA");
        }
    }
}
