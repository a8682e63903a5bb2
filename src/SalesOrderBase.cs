namespace BelraTro
{
    public class SalesOrderBase
    {
        /// <summary>
        /// The numbers are Working 0 to Transfer 10, TruckLoading 12, then 13 to 16. 11 is unused.
        /// Inserting or reordering members changes stored values.
        /// </summary>
        public enum OrderStatus
        {
            Working,
            Submitted,
            Approved,
            Confirmed,
            Shipping,
            Closed,
            Cancelled,
            Error,
            Acknowledged,
            Merged,
            Transfer,
            TruckLoading = 12,
            CreatedStop,
            Delivery,
            Payment,
            Invoice
        };
    }
}
