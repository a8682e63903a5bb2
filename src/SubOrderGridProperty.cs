/*
 * Holds one record of order fields: identifiers, reference numbers, notes, a total, integer type,
 * stage and colour codes, and a Status value. It is a plain set of auto-properties with no logic,
 * so its strings start as null and its numbers as 0 until something sets them.
 */
namespace BelraTro
{
    public class SubOrderGridProperty
    {
        public string Id { get; set; }

        public string TaxItemId { get; set; }

        public string TaxType { get; set; }

        public string CustomerId { get; set; }

        public string Name { get; set; }

        public string AcctNumber { get; set; }

        public string RadiusNumber { get; set; }

        public string ReferenceNumber { get; set; }

        public string PONumber { get; set; }

        public string RepNotes { get; set; }

        public string Memo { get; set; }

        /// <summary>
        /// Every date here, such as ShipDate, TxnDate and TimeModified, is a string, and this class
        /// neither parses it nor checks its format.
        /// </summary>
        public string SubmittedShipDate { get; set; }

        public string ShipDate { get; set; }

        public string Date { get; set; }

        public string TxnDate { get; set; }

        public string CreateDate { get; set; }

        public string ShipMethods { get; set; }

        public string ShipMethodId { get; set; }

        public string TimeModified { get; set; }

        public string ConfirmationDate { get; set; }

        public double Total { get; set; }

        public int OrdType { get; set; }

        public string Synced { get; set; }

        public Status Status { get; set; }

        public int RowColorStatus { get; set; }

        public int Stage { get; set; }

        public string Note { get; set; }
    }
}
