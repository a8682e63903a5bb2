/*
 * Plain data holder for one inventory row in a grid: identifiers, names and vendor as strings,
 * quantities and prices as doubles. It has no base model, field list or SQLite attributes.
 */
namespace BelraTro.Models;

public class InventoryGridProperty
{
 
    public string Id {get;set;}
    public string ItemId {get;set;}
    public string TypeId {get;set;}
    public string UnitOfMeasureId {get;set;}
    public string Name {get;set;}
    public string FullName {get;set;}
    public string Description {get;set;}
    public string PrefVendor {get;set;}
    public double QuantityOnPurchaseOrders {get;set;}
    public double QuantityOnHand {get;set;}
    public double ReserveQty {get;set;}
    public double QuantityOnSalesOrders {get;set;}
    public double AvailableQty {get;set;}
    public double Rate {get;set;}
    public string PartNumber {get;set;}
    public double SPrice {get;set;}
    public double CPrice {get;set;}
   
}
