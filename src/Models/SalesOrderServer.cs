/*
 * A plain data class holding a subset of the order fields plus TerritoryId, Options, ProcessNotes
 * and TxnDate. It has no methods beyond a constructor that sets every property to an empty string
 * or zero.
 */
namespace BelraTro.Models
{
    public class SalesOrderServer
    {
        public SalesOrderServer()
        {
            ID = "";
            TerritoryId = "";
            CustomerId = "";
            RadiusOrderNumber = "";
            PONumber = "";

            Options = 0;
            RepNotes = "";
            Status = 0;
            ReferenceNumber = "";
            ShipDate = "";
            ShipMethodId = "";
            ProcessNotes = "";
            TxnDate = "";
            ConfirmationDate = "";
            SubmittedShipDate = "";
            SubmittedShipMethodId = "";
            Identifier = "";
            TimeModified = "";
            IsDeleted = 0;
            Stage = 0;
            OrdType = 0;
            Remark = "";
        }
        public string ID { get; set; }
        public string CustomerId { get; set; }
        public string TerritoryId { get; set; }
        public string RadiusOrderNumber { get; set; }
        public string PONumber { get; set; }
        public int Options { get; set; }
        public string RepNotes { get; set; }
        /// <summary>
        /// Status is a plain int here, whereas SalesOrder stores it as SalesOrderBase.OrderStatus.
        /// An explicit cast is needed to move the value between the two.
        /// </summary>
        public int Status { get; set; }
        public string ReferenceNumber { get; set; }
        /// <summary>
        /// Dates here are strings only, with no long tick properties like those in SalesOrder.
        /// </summary>
        public string ShipDate { get; set; }
        public string ShipMethodId { get; set; }
        public string ProcessNotes { get; set; }
        public string TxnDate { get; set; }
        public string ConfirmationDate { get; set; }
        public string SubmittedShipDate { get; set; }
        public string SubmittedShipMethodId { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int Stage { get; set; }
        public int OrdType { get; set; }
        public string Remark { get; set; }       
    }

}
