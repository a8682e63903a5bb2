/*
 * Plain data holder for one grid row with no logic. Every value except Total, Amount, OrderType
 * and RowColorStatus is kept as text, including the three dates.
 */
namespace BelraTro.Models
{
    public class TransferStopGridProperty
    {
        public string SyncStatus { get; set; }
        public string RadiusOrderNumber { get; set; }
        public string ReferenceNumber { get; set; }
        public string CustomerName { get; set; }
        public string ShipMethod { get; set; }
        public string TrfShipMethod { get; set; }
        public string ShipDate { get; set; }
        public string TxnDate { get; set; }
        public string TrfDate { get; set; }
        public double Total { get; set; }
        public string SalesOrderId { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// quantity and Rate are strings, while Total and Amount are doubles, so any arithmetic
        /// that combines them needs the caller to parse the text first.
        /// </summary>
        public string quantity { get; set; }
        public string Rate { get; set; }
        public int OrderType { get; set; }
        public double Amount { get; set; }
        public int RowColorStatus { get; set; }
    }
}
