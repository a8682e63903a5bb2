/*
 * A plain property bag keyed by ID and SalesOrderId, carrying item, quantity, price, tax,
 * inventory-site, lot and serial fields. It has no methods, no constructor and no field registry.
 */
namespace BelraTro.Models
{
    /// <summary>
    /// With no constructor, the string properties start as null, the numbers as 0 and IsTaxable as
    /// false. The other data classes here set empty strings instead, so code reading these strings
    /// must allow for null.
    /// </summary>
    public class SalesOrderInvoice
    {
        public string ID { get; set; }
        public string SalesOrderId { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Description { get; set; }
        public double SalesPrice { get; set; }
        public double BackOrderQty { get; set; }
        public string BackQtyResposeNote { get; set; }
        public int LineNumber { get; set; }
        public string Identifier { get; set; }
        public string InventorySiteId { get; set; }
        public string InventorySiteIdentifier { get; set; }
        public string InventorySite { get; set; }
        public string OverrideUOMSetId { get; set; }
        public double Rate { get; set; }
        public string PriceLevelId { get; set; }
        public string ItemId { get; set; }
        public double Quantity { get; set; }
        public int RadiusLineNumber { get; set; }
        public string ItemLineRepNotes { get; set; }
        public double Amount { get; set; }
        public string SalesTaxCode { get; set; }
        public string SalesTaxCodeId { get; set; }
        public string SalesTaxCodeIdentifier { get; set; }
        public double RatePercent { get; set; }
        public int Invoiced { get; set; }
        public int IsManuallyClosed { get; set; }
        public string Other1 { get; set; }
        public string Other2 { get; set; }
        public string LotNumber { get; set; }
        public string Desc { get; set; }
        public string InventorySiteLocationId { get; set; }
        public string OptionForPriceRuleConflict { get; set; }
        public string SerialNumber { get; set; }
        public string UnitOfMeasureId { get; set; }
        public string TimeModified { get; set; }
        /// <summary>
        /// ITimeModified is a plain long here; nothing in this class derives it from TimeModified.
        /// </summary>
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public string ItemTypeId { get; set; }
        public string UOMName { get; set; }
        public string SalesTax { get; set; }
        public bool IsTaxable { get; set; }
        public double SPrice { get; set; }
        public double SQty { get; set; }
    }
}
