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
            Invoice,
            // Names the truck-loading, stops, delivery and invoice code uses for the stages above
            // (each is set at the step where the other code sets that stage). Returned/Void is 19.
            Open = Submitted,
            Ready = Confirmed,
            Planned = TruckLoading,
            Loaded = CreatedStop,
            WaitingForManagerApproval = CreatedStop,
            InProgress = Delivery,
            Complete = Delivery,
            Fulfilled = Delivery,
            Paid = CreatedStop,
            Invoiced = Invoice,
            Void = 19,
            // Passed as UpdateOrderStatus's IsDeleted flag, where the delivery twin passes 1.
            PendingUpdate = 1
        };
        /// <summary>
        /// SalesOrder.OrdType of a sample order (OrderTypeList: "1" normal, "2" sample).
        /// </summary>
        public enum OrderType
        {
            Sample = 2
        }
    }
}
