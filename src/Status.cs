namespace BelraTro
{
    /// <summary>
    /// Status of the Sales Order
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Working Order
        /// </summary>
        Working = 0,
        /// <summary>
        /// Submitted
        /// </summary>
        Submitted = 1,
        /// <summary>
        /// Approved
        /// </summary>
        Approved = 2,
        /// <summary>
        /// Ready To Ship
        /// </summary>
        Confirmed = 3,
        /// <summary>
        /// Shipping
        /// </summary>
        Shipping = 4,
        /// <summary>
        /// Complete
        /// </summary>
        Closed = 5,
        /// <summary>
        /// Cancelled
        /// </summary>
        Cancelled = 6,
        /// <summary>
        /// Error
        /// </summary>
        Error = 7,
        /// <summary>
        /// Acknowledged
        /// </summary>
        Acknowledged = 8,
        /// <summary>
        /// Merged
        /// </summary>
        Merged = 9,
        /// <summary>
        /// Transfer
        /// </summary>
        Transfer = 10,
        /// <summary>
        /// Pending
        /// </summary>
        Pending = 11,

        /// <summary>
        /// Value 12 is skipped; Pending is 11 and CreatedStop is 13. Numbers are explicit, so a new
        /// status must take an unused value rather than filling this gap by position.
        /// </summary>
        CreatedStop = 13,
        /// <summary>
        /// Delivery and Payment continue the sequence at 14 and 15, after CreatedStop.
        /// </summary>
        Delivery = 14,
        Payment = 15
    }
}
