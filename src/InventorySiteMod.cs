/*
 * Extends ItemSite with flat fields that pair an inventory site with one product's SKU, name,
 * description and available quantity. It only holds data and has no behavior.
 */
using BelraTro.Models;

namespace BelraTro
{
    public class InventorySiteMod : ItemSite
    {
        public string DisplayWareHouseText { get; set; }
        public string WareHouseId { get; set; }
        public string InventorySiteName { get; set; }
        public string InventorySiteIdentifier { get; set; }
        public string InventorySiteRefFullName { get; set; }
        public bool IsCustomerInventory { get; set; }
        public int IsDefaultSite { get; set; }
        public string Sku { get; set; }
        public string ProductName { get; set; }
        public string ProductDesc { get; set; }
        public double AvailableQty { get; set; }
    }
}
