/*
 * Reads inventory and sales-order data for the partial Radius360Query class by building SQL text
 * in a StringBuilder from the table names held by the various DB classes, then running it through
 * ExecuteCommand and mapping the rows onto model types. The inventory methods combine item-site
 * rows for one item across warehouse sites that pass the deleted and active filters. The
 * sales-order methods mostly read orders at stage 0 or a given stage, optionally narrowed by
 * customer or order id, and hand back the first row or null. Text arguments are placed into the
 * SQL as quoted literals after doubling any single quote. No instance state is shared between the
 * methods, so they can be called in any order.
 */
using System.Reflection;
using System.Text;
using static BelraTro.MainLib;
using static BelraTro.MainDefinitions;
namespace BelraTro
{/// <summary>
 /// Specific Present and Only for this application.
 /// </summary>
 public partial class Radius360Query : DynamicGrid
 {
  #region Inventory Info for Site
  /// <summary>
  ///  Get Inventory from Any WareHouse by ItemID
  /// </summary>
  public List<InventorySiteMod> GetInventoryAnyWarehouses(string itemId)
  {List<InventorySiteMod> inStockInfo = new();
   // Starts as an empty list so that a failed query still returns an empty list rather than null.
   try
     {
      #region Inventory Query
      // The query selects site details and summed quantities for one item, joining each item-site
      // row to its warehouse site.
      StringBuilder sbQuery = new();
      sbQuery.Append("SELECT ");
      sbQuery.Append(ItemSiteDB.m_sTableName);
      sbQuery.Append(".InventorySiteId, ");
      sbQuery.Append(ItemSiteDB.m_sTableName);
      sbQuery.Append(".ItemId, ");
      sbQuery.Append(ItemSiteDB.m_sTableName);
      sbQuery.Append(".InventorySiteLocation, ");
      sbQuery.Append(InventorySiteDB.m_sTableName);
      sbQuery.Append(".IsDefaultSite, ");
      sbQuery.Append(InventorySiteDB.m_sTableName);
      // The site Name column is selected twice, under two aliases, so both InventorySiteName and
      // InventorySiteRefFullName receive the same text.
      sbQuery.Append(".Name As InventorySiteName, ");
      sbQuery.Append(InventorySiteDB.m_sTableName);
      sbQuery.Append(".Identifier As InventorySiteIdentifier, ");
      sbQuery.Append(InventorySiteDB.m_sTableName);
      sbQuery.Append(".Name As InventorySiteRefFullName, ");
      // Builds a display label with SQLite's || concatenation operator; a site with Id 3 and Name
      // Main gives "3-Main".
      sbQuery.Append("( ");
      sbQuery.Append(InventorySiteDB.m_sTableName);
      sbQuery.Append(".Id ||'-'|| ");
      sbQuery.Append(InventorySiteDB.m_sTableName);
      sbQuery.Append(".Name ");
      sbQuery.Append(") As DisplayWareHouseText, ");
      // The four quantity columns are summed rather than read raw, because the Group By below
      // merges every matching site row for the item.
      sbQuery.Append("Sum (");
      sbQuery.Append(ItemSiteDB.m_sTableName);
      sbQuery.Append(".QuantityOnHand) As QuantityOnHand, ");
      sbQuery.Append("Sum (");
      sbQuery.Append(ItemSiteDB.m_sTableName);
      sbQuery.Append(".ReserveQty) As ReserveQty, ");
      sbQuery.Append("Sum (");
      sbQuery.Append(ItemSiteDB.m_sTableName);
      sbQuery.Append(".QuantityOnPurchaseOrders) As QuantityOnPurchaseOrders, ");
      sbQuery.Append("Sum (");
      sbQuery.Append(ItemSiteDB.m_sTableName);
      sbQuery.Append(".QuantityOnSalesOrders) As QuantityOnSalesOrders ");
      sbQuery.Append(" From ");
      sbQuery.Append(ItemSiteDB.m_sTableName);
      sbQuery.Append(" Join ");
      sbQuery.Append(InventorySiteDB.m_sTableName);
      sbQuery.Append(" On ");
      sbQuery.Append(InventorySiteDB.m_sTableName);
      sbQuery.Append($".Id ={ItemSiteDB.m_sTableName}.InventorySiteId ");
      sbQuery.Append(" And ");
      sbQuery.Append(InventorySiteDB.m_sTableName);
      // The join only keeps sites whose IsDeleted is '0'.
      sbQuery.Append(".IsDeleted ='0'");
      sbQuery.Append(" Where ");
      // IsDeleted0Col is given an empty connector here because it is the first condition after
      // Where; the later calls pass "And" to chain onto it.
      sbQuery.Append(IsDeleted0Col("", ItemSiteDB.m_sTableName));
      sbQuery.Append(IsDeleted0Col("And", InventorySiteDB.m_sTableName));
      sbQuery.Append(IsActive1Col("And",InventorySiteDB.m_sTableName));
      sbQuery.Append(" And ");
      sbQuery.Append(ItemSiteDB.m_sTableName);
      // Single quotes are doubled so the id stays inside its SQL literal, so ab'c becomes 'ab''c';
      // a null itemId interpolates as empty text, giving ItemId =''.
      sbQuery.Append($".ItemId ='{itemId?.Replace("'", "''")}' ");
      // Grouping by ItemId while the Where clause pins a single ItemId yields at most one row,
      // holding the sums across all matching sites.
      sbQuery.Append($" Group By  ");
      sbQuery.Append($"{ItemSiteDB.m_sTableName}.ItemId ");
      sbQuery.Append($" Order By  ");
      sbQuery.Append($"{InventorySiteDB.m_sTableName}.Name ");
      sbQuery.Append(";");
      #endregion
      // If ExecuteCommand throws, the catch below runs and the empty list from the start is
      // returned.
      inStockInfo = ItemSiteDB.ExecuteCommand<InventorySiteMod>(sbQuery.ToString());
     }
   catch (Exception ex)
     {
      // Logs the exception with the declaring class name and this method's name, then falls
      // through to return whatever list was already assigned.
      BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
     }
   return inStockInfo;
  }
  /// <summary>
  /// Get Total Inventory for the Item
  /// </summary>
  public double GetTotalInventoryByItemId(string itemId)
  {
   try
     {
      #region Inventory Query
      StringBuilder sbQuery = new();
      sbQuery.Append("SELECT ");
      sbQuery.Append($"{ItemSiteDB.m_sTableName}.ItemId, ");
      // Available quantity is on-hand minus quantity on sales orders minus reserved, summed per
      // site; sites with 10, 3, 2 and 4, 1, 0 give 5 + 3 = 8.
      sbQuery.Append($" Sum({ItemSiteDB.m_sTableName}.QuantityOnHand -{ItemSiteDB.m_sTableName}.QuantityOnSalesOrders - {ItemSiteDB.m_sTableName}.ReserveQty) As AvailableQty ");
      sbQuery.Append($" From {ItemSiteDB.m_sTableName}");
      sbQuery.Append(" Join ");
      sbQuery.Append($"{InventorySiteDB.m_sTableName}");
      sbQuery.Append(" On ");
      sbQuery.Append($"{InventorySiteDB.m_sTableName}.Id ={ItemSiteDB.m_sTableName}.InventorySiteId ");
      sbQuery.Append(" And ");
      sbQuery.Append($"{InventorySiteDB.m_sTableName}.IsDeleted ='0'");
      sbQuery.Append(" Where ");
      sbQuery.Append(IsDeleted0Col("", ItemSiteDB.m_sTableName));
      sbQuery.Append(IsDeleted0Col("And", InventorySiteDB.m_sTableName));
      sbQuery.Append(IsActive1Col("And", InventorySiteDB.m_sTableName));
      sbQuery.Append(" And ");
      sbQuery.Append($"{ItemSiteDB.m_sTableName}");
      sbQuery.Append($".ItemId ='{itemId?.Replace("'", "''")}' ");
      sbQuery.Append($" Group by ");
      sbQuery.Append($"{ItemSiteDB.m_sTableName}.ItemId ");
      sbQuery.Append(";");
      #endregion
      // The grouping means this list holds at most one row for the item, so the LINQ Sum below
      // normally just returns that row's AvailableQty.
      List<InventorySiteMod> inStockInfo = ItemSiteDB.ExecuteCommand<InventorySiteMod>(sbQuery.ToString());
      // An empty list sums to 0; a null list would make Sum throw, and the catch then leads to the
      // return of 0 below.
      return inStockInfo.Sum(x => x.AvailableQty);
     }
   catch (Exception ex)
     {
      BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
     }
   // Reached only after an exception, so a failed query and an item with no stock both read as 0.
   return 0;
  }
  #endregion
  #region Get Products
  /// <summary>
  /// Get UnSentItems by CustomerId
  /// If no CustomerID is specified then query will get all unsent items from all orders
  /// </summary>
  /// <param name="customerId">This Parameter is Optional</param>
  public string GetUnsentItemsByCustomerId(string customerId="")
  {
   #region Unsent Products 
   // Collects the item ids on lines of stage-0 orders, keeping only lines whose item passes the
   // deleted filter on the item table.
   StringBuilder sbQuery = new ();
   sbQuery.Append("SELECT ");
   sbQuery.Append($"{SalesOrderLineItemDB.m_sTableName}.ItemId As ItemId ");
   sbQuery.Append($" FROM {SalesOrderDB.m_sTableName} ");
   sbQuery.Append($" Join {SalesOrderLineItemDB.m_sTableName} ");
   sbQuery.Append($" On {SalesOrderLineItemDB.m_sTableName}.SalesOrderId= {SalesOrderDB.m_sTableName}.ID");
   sbQuery.Append($" Join {ItemDB.m_sTableName}");
   sbQuery.Append($" On {ItemDB.m_sTableName}.Id = {SalesOrderLineItemDB.m_sTableName}.ItemId");
   sbQuery.Append(" Where ");
   // The item-table filter is the first condition, so it takes the empty connector.
   sbQuery.Append(IsDeleted0Col("", ItemDB.m_sTableName));
   
   // With an empty or null customerId the customer filter is left out and lines from every
   // customer's stage-0 orders are returned.
   if (!string.IsNullOrEmpty(customerId))
     {
      sbQuery.Append(" And ");
      sbQuery.Append($"{SalesOrderDB.m_sTableName}.CustomerId = '{customerId.Replace("'", "''")}'");
     }
   sbQuery.Append(" And ");
   // The interpolated {0} writes the literal 0, so this always compares Stage with 0.
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.Stage = {0}");
   sbQuery.Append(";");
   // Every matching line contributes its ItemId, so an item on two lines appears twice in the
   // result.
   List<string> ids = SalesOrderDB.ExecuteCommand<GridProperty>(sbQuery.ToString()).Select(x=>x.ItemId).ToList();
   // Ids are joined with "','" so the caller can wrap the string in quotes to form an IN list; A1
   // and B2 give A1','B2, and no rows give an empty string.
   return string.Join("','", ids);
   #endregion
  }
  #endregion
  #region Sales Order Information
  /// <summary>
  /// Get Sales Order Information
  /// </summary>
  internal NewOrderGridProperty GetSalesOrder(string customerId)
  {
   #region Sales Order header
   // Reads the header fields of a stage-0 order, with ID selected both as ID and as SalesOrderId.
   StringBuilder sbQuery = new();
   sbQuery.Append("SELECT ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".ID, ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".ShippingAddressId, ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".ID As SalesOrderId, ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".SalesRepId, ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".ShipMethodId, ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".PONumber, ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".RepNotes, ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".Message, ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".Memo, ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".OrdType, ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".TaxItemId, ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".ShipDate ");
   sbQuery.Append(" FROM ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(" Where ");
   sbQuery.Append(IsDeleted0Col("", SalesOrderDB.m_sTableName));

   // An empty customerId drops the customer filter, so the first stage-0 order of any customer is
   // returned.
   if (!string.IsNullOrEmpty(customerId))
     {
      sbQuery.Append(" And ");
      sbQuery.Append(SalesOrderDB.m_sTableName);
      sbQuery.Append($".CustomerId='{customerId.Replace("'", "''")}' ");
     }
   sbQuery.Append(" And ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append($".Stage = {0}");
   // No Order By is given, so the row that LIMIT 1 keeps when several orders match is left to the
   // database.
   sbQuery.Append(" LIMIT 1 ");
   sbQuery.Append(";");
   #endregion
   List<NewOrderGridProperty> salesOrder = SalesOrderDB.ExecuteCommand<NewOrderGridProperty>(sbQuery.ToString());
   if (salesOrder == null)
     return null;
   // FirstOrDefault returns null when the list is empty, so callers get null both for a null list
   // and for no matching order.
   return salesOrder.FirstOrDefault();
  }
  /// <summary>
  ///  Get totals for the Order
  /// </summary>
  internal OrderTotal GetSalesOrderTotal(string customerId)
  {
   #region Sales Order header
   // Reads the money totals of the same stage-0 order that GetSalesOrder picks, using the same
   // filters and LIMIT 1.
   StringBuilder sbQuery = new();
   sbQuery.Append("SELECT ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".ID As SalesOrderId, ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".Subtotal As Gross, ");
   // Discount is (TotalAmount - Tax) - Subtotal; with total 108, tax 8 and subtotal 110 it is -10.
   sbQuery.Append("(");
   sbQuery.Append("(");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".TotalAmount - ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".Tax ");
   sbQuery.Append(") - ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".Subtotal) As Discount, ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".Tax As ST, ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   // Net and Gross both come from Subtotal, so they always hold the same value.
   sbQuery.Append(".Subtotal As Net, ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".TotalAmount As Total ");
   sbQuery.Append(" FROM ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(" Where ");
   sbQuery.Append(IsDeleted0Col("", SalesOrderDB.m_sTableName));

   if (!string.IsNullOrEmpty(customerId))
     {
      sbQuery.Append(" And ");
      sbQuery.Append(SalesOrderDB.m_sTableName);
      sbQuery.Append($".CustomerId='{customerId.Replace("'", "''")}' ");
     }
   sbQuery.Append(" And ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append($".Stage = {0}");
   sbQuery.Append(" LIMIT 1 ");
   sbQuery.Append(";");
   #endregion
   // Returns null for a null list or no match, otherwise the single row LIMIT 1 allows.
   List<OrderTotal> salesOrder = SalesOrderDB.ExecuteCommand<OrderTotal>(sbQuery.ToString());
   if (salesOrder == null)
     return null;
   return salesOrder.FirstOrDefault();
  }
  /// <summary>
  /// Get a Total of Open Order for the Customer
  /// </summary>
  internal double GetOpenSalesOrderTotal(string customerId)
  {
   #region Sales Order header
   // Sums TotalAmount over the customer's orders that belong to the sales rep from GetSalesRep and
   // have Status 1, 3 or 0.
   StringBuilder sbQuery = new();
   sbQuery.Append("SELECT ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".CustomerId, ");
   sbQuery.Append("Sum ( ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(".TotalAmount) As Total ");
   sbQuery.Append(" FROM ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   sbQuery.Append(" Where ");
   sbQuery.Append(IsDeleted0Col("", SalesOrderDB.m_sTableName));
   sbQuery.Append(" And ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   // Unlike the methods above, the customer filter is always added; a null or empty customerId
   // becomes CustomerId='' and matches no real id.
   sbQuery.Append($".CustomerId='{customerId?.Replace("'", "''")}' ");
   sbQuery.Append(" And ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   // The sales rep id is interpolated without quote doubling.
   sbQuery.Append($".SalesRepId ='{GetSalesRep().ID}' ");
   sbQuery.Append(" And ");
   sbQuery.Append(SalesOrderDB.m_sTableName);
   // Only these three Status values count towards the total; orders in any other status are left
   // out.
   sbQuery.Append(".Status In (1,3,0) ");
   sbQuery.Append(";");
   #endregion
   List<OrderTotal> salesOrder = SalesOrderDB.ExecuteCommand<OrderTotal>(sbQuery.ToString());
   OrderTotal obj;
   // When no row comes back, obj stays null and the total reads as 0.
   if (salesOrder == null)
     {
        obj = null;
       
     }
   else
     {
        obj = salesOrder.FirstOrDefault();
       
     }
   // Null-conditional access and ?? make a missing row or a null Total both come out as 0.
   return obj?.Total ?? 0;
  }
  #endregion
  #region Sales Order Information for Invoice
  /// <summary>
  /// Get Sales Order for Invoice
  /// </summary>
  internal Models.SalesOrder GetSalesOrderForInvoice(string customerId,string SalesOrderId, int stage=0)
  {
   #region Sales Order header
   // Reads a full order row for invoicing, filtered by optional customer and order id and by the
   // given stage.
   StringBuilder sbQuery = new();
   sbQuery.Append("SELECT ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.ID, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.ID As SalesOrderId, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.SalesRepId, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.CustomerId, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.Date, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.ShipMethodId, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.PONumber, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.ReferenceNumber, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.RadiusOrderNumber, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.ShippingAddress, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.BillingAddress, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.TotalAmount, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.ItemQuantity, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.Tax, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.TaxPercent, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.TaxItemId, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.TaxItem, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.RepNotes, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.Message, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.Memo, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.ShipDate ");
   sbQuery.Append($" FROM ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}");
   sbQuery.Append($" Where ");
   sbQuery.Append(IsDeleted0Col("", SalesOrderDB.m_sTableName));

   if (!string.IsNullOrEmpty(customerId))
     {
      sbQuery.Append(" And ");
      sbQuery.Append($"{SalesOrderDB.m_sTableName}");
      sbQuery.Append($".CustomerId='{customerId.Replace("'", "''")}' ");
     }
   // When both ids are empty only the stage and deleted filters apply, so the first order at that
   // stage is returned.
   if (!string.IsNullOrEmpty(SalesOrderId))
     {
      sbQuery.Append(" And ");
      sbQuery.Append($"{SalesOrderDB.m_sTableName}");
      sbQuery.Append($".Id='{SalesOrderId.Replace("'", "''")}' ");
     }
   sbQuery.Append(" And ");
   // The stage argument defaults to 0; passing another value, such as 1, reads orders at that
   // stage instead.
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.Stage = {stage}");
   sbQuery.Append(" LIMIT 1 ");
   sbQuery.Append(";");
   #endregion
   List<Models.SalesOrder> salesOrder = SalesOrderDB.ExecuteCommand<Models.SalesOrder>(sbQuery.ToString());
   if (salesOrder == null)
     return null;
   return salesOrder.FirstOrDefault();
  }
  /// <summary>
  /// Get Sales Order Information for SO to pdf
  /// </summary>
  internal SalesOrderPdf GetSalesOrderForSubmitted(string SalesOrderId)
  {
   #region Sales Order header
   // Builds the data for an order PDF, pulling customer, shipping method, terms, sales rep and
   // signature fields alongside the order columns.
   StringBuilder sbQuery = new();
   sbQuery.Append("SELECT ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.ID As SalesOrderId, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.SalesRepId, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.CustomerId, ");
   sbQuery.Append($"{CustomerDB.m_sTableName}.Name As CustomerName, ");
   // SQLite strftime renders the order date as month-day-year text with dashes, and the same
   // format is used for ShipDate below.
   sbQuery.Append($"strftime('%m-%d-%Y',  ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.Date) As Date,  ");
   sbQuery.Append($"{ShippingMethodDB.m_sTableName}.Name As ShipMethodName, ");
   sbQuery.Append($"{CustomerTermsDB.m_sTableName}.Name As TermName, ");
   sbQuery.Append($"{SalesRepDB.m_sTableName}.SalesRepEntity As SalesRepEntity, ");
   sbQuery.Append($"{SOIDocumentDB.m_sTableName}.SignatureBase64, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.PONumber As PONumber, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.ReferenceNumber, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.RadiusOrderNumber, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.ShippingAddress, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.BillingAddress, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.TotalAmount, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.Tax, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.TaxPercent, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.TaxItemId, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.TaxItem, ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.RepNotes, ");
   sbQuery.Append($"strftime('%m-%d-%Y',  ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.ShipDate) As ShipDate ");
   sbQuery.Append($" FROM ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}");
   // Shipping method, document and terms use left joins, so an order missing any of them still
   // returns with those columns null.
   sbQuery.Append($" Left Join ");
   sbQuery.Append($"{ShippingMethodDB.m_sTableName}");
   sbQuery.Append($" On ");
   sbQuery.Append($"{ShippingMethodDB.m_sTableName}.ID= ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.ShipMethodId ");
   sbQuery.Append($" Left Join ");
   sbQuery.Append($"{SOIDocumentDB.m_sTableName}");
   sbQuery.Append($" On ");
   // If several document rows share this ReferenceId, the join yields several rows and LIMIT 1
   // keeps one of them.
   sbQuery.Append($"{SOIDocumentDB.m_sTableName}.ReferenceId = ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.Id ");
   sbQuery.Append($" Left Join ");
   sbQuery.Append($"{CustomerTermsDB.m_sTableName}");
   sbQuery.Append($" On ");
   sbQuery.Append($"{CustomerTermsDB.m_sTableName}.Id = ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.TermsId ");
   // Customer and sales rep use inner joins, so an order without a matching customer or sales rep
   // row returns nothing.
   sbQuery.Append($" Join ");
   sbQuery.Append($"{CustomerDB.m_sTableName}");
   sbQuery.Append($" On ");
   sbQuery.Append($"{CustomerDB.m_sTableName}.ID= ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.CustomerId ");
   sbQuery.Append($" Join ");
   sbQuery.Append($"{SalesRepDB.m_sTableName}");
   sbQuery.Append($" On ");
   sbQuery.Append($"{SalesRepDB.m_sTableName}.ID= ");
   sbQuery.Append($"{SalesOrderDB.m_sTableName}.SalesRepId ");
   sbQuery.Append($" Where ");
   sbQuery.Append(IsDeleted0Col("", SalesOrderDB.m_sTableName));
   // No stage filter is applied here, so an order is found whatever its stage; an empty
   // SalesOrderId returns the first non-deleted order.
   if (!string.IsNullOrEmpty(SalesOrderId))
     {
      sbQuery.Append(" And ");
      sbQuery.Append($"{SalesOrderDB.m_sTableName}");
      sbQuery.Append($".Id='{SalesOrderId.Replace("'", "''")}' ");
     }
   sbQuery.Append(" LIMIT 1 ");
   sbQuery.Append(";");
   #endregion
   List<SalesOrderPdf> salesOrder = SalesOrderDB.ExecuteCommand<SalesOrderPdf>(sbQuery.ToString());
   if (salesOrder == null)
     return null;
   // Returns null when the list is null or empty, otherwise the first and only row.
   return salesOrder.FirstOrDefault();
  }
  #endregion
 }
}
