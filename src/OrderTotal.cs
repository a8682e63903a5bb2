/*
 * Plain container of per-order quantity and money figures with free and taxable flags; it computes
 * nothing, so Gross, Discount, Net, ST and Total hold whatever the caller assigns.
 */
namespace BelraTro
{
    public class OrderTotal
    {
        public string SalesOrderId { get; set; }

        public double OrderQty { get; set; }

        public double LoadedQty { get; set; }

        public double DeliveredRate { get; set; }
        
        public double DeliveredQty { get; set; }

        public double Gross { get; set; }

        public double Discount { get; set; }
        
        public double Net { get; set; }

        public double ST { get; set; }
        
        public double Total { get; set; }

        public bool IsFree { get; set; }

        public bool IsTaxable { get; set; }

        public OrderTotal() { }
    }
}
