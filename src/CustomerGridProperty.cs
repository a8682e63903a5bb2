/*
 * A plain row type that several customer queries fill and the customer grids bind to by property
 * name. It has no logic and no change notification, so changing an instance after it is bound does
 * not update the grid.
 */
namespace BelraTro
{
    /// <summary>
    /// A flat row for the customer grids, filled by GetAllCustomers, GetDraftCustomers,
    /// GetScheduleCallCustomers and GetUnsentOrderItem; grid columns bind to these names.
    /// </summary>
    public class CustomerGridProperty
    {
        /// <summary>
        /// Every column except Amount is a string, ids included, so each binds and displays exactly
        /// as the query's text.
        /// </summary>
        public string Id { get; set; }
        public string CustomerName { get; set; }
        public string AccountNumber { get; set; }
        public string Address { get; set; }
        public string BillingAddress { get; set; }
        public string ShippingAddress { get; set; }
        public string City { get; set; }
        public string ShipToCity { get; set; }
        public string ShipToCounty { get; set; }
        public string State { get; set; }
        public string Contact { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// CreditLimit is text rather than a number, so any arithmetic on it needs parsing first.
        /// </summary>
        public string CreditLimit { get; set; }
        public string DefaultShipToId { get; set; }
        public string ParentId { get; set; }
        public string PriceLevelId { get; set; }
        public string SalesRepId { get; set; }
        public string SalesRepCustomerRelationId { get; set; }
        public string TermsId { get; set; }
        public string Term { get; set; }
        public string StopTime { get; set; }
        public string LastOrder { get; set; }
        /// <summary>
        /// Amount is a double and starts at 0, so a row whose query sets no amount shows zero
        /// rather than blank.
        /// </summary>
        public double Amount { get; set; }
    }
}
