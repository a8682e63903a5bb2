namespace BelraTro.Models
{
    /// <summary>
    /// An invoice line-grid row: the invoice line plus the unit name shown with it.
    /// </summary>
    public class InvoiceFormGridProperty : SalesOrderInvoice
    {
        public string UOM { get; set; }
    }
}
