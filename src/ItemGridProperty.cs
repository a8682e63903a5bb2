/*
 * Plain property bag for one item row: identifier strings, names, vendor and part strings,
 * quantity and price doubles, and a UPC string. It holds no logic, so any relation between fields
 * is set by whoever fills it.
 */
namespace BelraTro
{
    public class ItemGridProperty
    {
        public string Id { get; set; }

        public string ItemId { get; set; }

        public string TypeId { get; set; }

        public string UnitOfMeasureId { get; set; }

        public string Name { get; set; }

        public string FullName { get; set; }

        public string Description { get; set; }

        public string PrefVendor { get; set; }

        public string Column4 { get; set; }

        public double QuantityOnPurchaseOrders { get; set; }

        public double QuantityOnHand { get; set; }

        public double ReserveQty {  get; set; }

        public double QuantityOnSalesOrders { get; set; }

        /// <summary>
        /// Stored as assigned; nothing here derives it from QuantityOnHand, ReserveQty or
        /// QuantityOnSalesOrders.
        /// </summary>
        public double AvailableQty { get; set; }

        public double Rate { get; set; }

        public string PartNumber { get; set; }

        public string Column14 { get; set; }

        public double SalesPrice { get; set; }

        public double UnitOfMeasureRatio { get; set; }

        public string FamilyCode { get; set; }

        public double SPrice { get; set; }

        public double CPrice { get; set; }

        public double ItemCount { get; set; }

        public string UPC { get; set; }

    }
}
