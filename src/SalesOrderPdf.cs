/*
 * Flat, behavior-free record of one sales order's header: rep, customer and order identifiers,
 * notes, status, dates kept as strings, addresses and money totals. Nothing here links the fields
 * to one another; Subtotal, Tax, TaxPercent, TotalAmount and Balance are stored as assigned rather
 * than computed from each other, so whoever fills the object must keep them consistent.
 */
using static BelraTro.SalesOrderBase;

namespace BelraTro
{
    public class SalesOrderPdf
    {
        public string SalesRepId { get; set; }

        public string SalesOrderId { get; set; }

        public string InvoiceId { get; set; }
        
        public string CustomerId { get; set; }

        public string CustomerName { get; set; }
        
        public string TermName { get; set; }

        public string SalesRepInitial { get; set; }

        public string SalesRepEntity { get; set; }

        public string RadiusOrderNumber { get; set; }

        public string PONumber { get; set; }

        public string SONumber { get; set; }

        public string ProcessNotes { get; set; }

        public string AckNumber { get; set; }

        public string RepNotes { get; set; }

        /// <summary>
        /// OrderStatus resolves through the using static import of SalesOrderBase, which brings its
        /// nested types into scope here.
        /// </summary>
        public OrderStatus Status { get; set; }

        public string ReferenceNumber { get; set; }

        public string ShipDate { get; set; }

        /// <summary>
        /// Holds a numeric form of the ship date next to the ShipDate string; nothing in this class
        /// keeps the two in step.
        /// </summary>
        public long lShipDate { get; set; }

        public string ShipMethodName { get; set; }

        /// <summary>
        /// Kept as a Base64 string; this class neither encodes nor decodes it.
        /// </summary>
        public string SignatureBase64 { get; set; }

        public string Memo { get; set; }

        public string Date { get; set; }

        public string ConfirmationDate { get; set; }

        public string SubmittedShipDate { get; set; }

        public string SubmittedShipMethodId { get; set; }
        
        public int SyncPending { get; set; }

        public string TimeModified { get; set; }

        public int Stage { get; set; }

        public string CustomerTaxCode { get; set; }

        public string DueDate { get; set; }

        public string TaxItem { get; set; }

        public string TaxItemId { get; set; }

        public string TermsId { get; set; }
        
        public string ShippingAddress { get; set; }
        
        public string BillingAddress { get; set; }

        public double Subtotal { get; set; }

        public double Tax { get; set; }

        public double TaxPercent { get; set; }

        public double TotalAmount { get; set; }
        
        public double Balance { get; set; }

        public SalesOrderPdf() { }
    }

}
