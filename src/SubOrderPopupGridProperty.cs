/*
 * Holds one line-item record: order and item identifiers, quantities, prices, warehouse and
 * unit-of-measure references, and a colour code. All members are auto-properties with no logic and
 * no defaults, so strings start as null and doubles as 0.
 */
namespace BelraTro
{
    public class SubOrderPopupGridProperty
    {
        public string CustomerId { get; set; }

        public string Id { get; set; }

        public string RadiusNumber { get; set; }

        public string ReferenceNumber { get; set; }

        public string PONumber { get; set; }

        public string SalesOrderItemId { get; set; }

        public string RadiusLineNumber { get; set; }

        public string ItemId { get; set; }

        /// <summary>
        /// Quantity, SubmittedQty, PickedQuantity, BackOrderQty and SQty are each stored
        /// separately, and nothing here keeps them consistent or derives one from another.
        /// </summary>
        public double Quantity { get; set; }

        public double SubmittedQty { get; set; }

        public double PickedQuantity { get; set; }

        public string Warehouse { get; set; }

        public string InventorySiteId { get; set; }

        public double ItemRate { get; set; }

        public double Rate { get; set; } 

        public string Description { get; set; }

        public double BackOrderQty { get; set; }

        public string BackQtyResposeNote { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Amount is stored as given and is not computed from a quantity and a rate in this class.
        /// </summary>
        public double Amount { get; set; }

        public string FullName { get; set; }

        public string ItemType { get; set; }

        public int RowColorStatus { get; set; }

        public string Tax { get; set; }

        public string UnitOfMeasureId { get; set; }

        public string OverrideUOMSetId { get; set; }

        public string FamilyCode { get; set; }

        public double SQty { get; set; }

        public double SPrice { get; set; }
    }
}
