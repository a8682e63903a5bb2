/*
 * Holds one record of item sales figures tied to a customer and an order, with AveragePrice,
 * quantities, rates and order reference numbers. It has no logic, so strings default to null and
 * doubles to 0.
 */
namespace BelraTro
{
    public class TopSellingGridProperty
    {
        public string Id { get; set; }

        public string ItemId { get; set; }

        public string CustomerId { get; set; }

        public string SalesOrderId { get; set; }

        public string Name { get; set; }

        public string FullName { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// AveragePrice is stored as set and is not calculated from Amount and Quantity here.
        /// </summary>
        public double AveragePrice { get; set; }

        public string BackQtyResposeNote { get; set; }

        public double Amount { get; set; }

        public double Quantity { get; set; }

        public double PickedQuantity { get; set; }

        public double BackOrderQty { get; set; }

        public double Rate { get; set; }

        public string AcctNumber { get; set; }

        public string ReferenceNumber { get; set; } 

        public string RadiusOrderNumber { get; set; } 

        public string PONumber { get; set; }

        public string CreateDate { get; set; }

        public double QuantityOnPurchaseOrders { get; set; }

        public double SingleQty { get; set; }

        public double SingleRate { get; set; }

    }
}
