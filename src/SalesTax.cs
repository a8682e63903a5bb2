/*
 * Holds one product line's tax figures: IDs for the product, order line, package and price list,
 * plus SKU, name, totals, rate and display text.
 */
using Microsoft.Maui.Storage;
using BelraTro.Helpers;

namespace BelraTro;

public class SalesTax
{
    public string ProductId { get; set; }
    public string SalesOrderItemLocalId { get; set; }
    public string PackageId { get; set; }
    public string PriceListId { get; set; }
    public string SKU { get; set; }
    public string Name { get; set; }
    public double Total { get; set; }
    public double TaxRate { get; set; }
    public string SalesTaxDisplay { get; set; }
    public double SubTotal { get; set; }
}
