/*
 * Builds SQLite query strings for submitted sales orders and their line items, runs them through
 * the table objects' ExecuteCommand, then adjusts the returned rows in memory. GetSubmittedOrder
 * returns one page of orders filtered by sales rep and search text, or every matching row when
 * isCount is true. For each row it then looks up the tax type, re-derives the sync label from the
 * order's line items, and sets RowColorStatus, with IsSOItemSynced handling the backorder case.
 * GetSubmittedOrderLineItem selects one order's lines, rescales quantity and rate by the
 * unit-of-measure ratio, remaps lines to the any-site warehouse, and appends one synthetic row per
 * sales tax.
 */
namespace BelraTro {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using BelraTro.Models;
    using System.Linq;
    using System.Text;

    public partial class Radius360Query : DynamicGrid {
        /// <summary>
        /// Method to Get Submitted Order 
        /// </summary>
        public List<SubOrderGridProperty> GetSubmittedOrder(int from, int pageSize, string searchText, bool isCount = false, string salesRepId = "") {
            // Stays null until ExecuteCommand fills it with the rows of the finished query.
            List<SubOrderGridProperty> Items = null;
            var sQry = new StringBuilder();
            // The aliases, such as AcctNumber, RadiusNumber, Note and Total, set the column names
            // of the result rows read into SubOrderGridProperty.
            sQry.Append("SELECT ");
            sQry.Append(MainDefinitions.CustomerDB.m_sTableName);
            sQry.Append(".Id As  CustomerId, ");
            sQry.Append(MainDefinitions.CustomerDB.m_sTableName);
            sQry.Append(".Name as Name, ");
            sQry.Append(MainDefinitions.CustomerDB.m_sTableName);
            sQry.Append(".AccountNumber as AcctNumber, ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".Id as Id, ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".TaxItemId, ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".RadiusOrderNumber as RadiusNumber, ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".ReferenceNumber as ReferenceNumber, ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".PONumber as PONumber, ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            // Memo is selected twice, once as Note and once under its own name, so the result
            // carries both columns.
            sQry.Append(".Memo as Note, ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".RepNotes, ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".Memo, ");
            // strftime turns each date into MM-DD-YYYY text for display; the raw Date column is
            // also selected and is what the ordering uses.
            sQry.Append("strftime('%m-%d-%Y',  ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".SubmittedShipDate) As SubmittedShipDate, ");
            sQry.Append("strftime('%m-%d-%Y',  ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".ShipDate) As ShipDate, ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".Date, ");
            // TxnDate and CreateDate both come from the same Date column, formatted with the time
            // of day.
            sQry.Append("strftime('%m-%d-%Y %H:%M:%S',  ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".Date) As TxnDate, ");

            sQry.Append("strftime('%m-%d-%Y %H:%M:%S',  ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".Date) As CreateDate, ");

            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".SalesRepId, ");
            sQry.Append(MainLib.ShippingMethodDB.m_sTableName);
            sQry.Append(".Name as ShipMethods, ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".ShipMethodId, ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".TimeModified, ");
            sQry.Append("strftime('%m-%d-%Y %H:%M:%S',  ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".ConfirmationDate) As ConfirmationDate, ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".TotalAmount As Total, ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".OrdType, ");
            // SyncPending 0 gives 'Synced'; any other value gives 'Pending', and so does NULL,
            // because NULL = 0 is not true in SQLite. The loop below can still turn 'Synced' into
            // 'Pending'.
            sQry.Append(" CASE WHEN ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".SyncPending = 0 THEN 'Synced' ELSE 'Pending' END Synced,");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".Status AS Status ");

            sQry.Append(" FROM ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);

            // LEFT JOINs keep orders whose customer or shipping method row is missing; those
            // columns then come back NULL.
            sQry.Append(" LEFT JOIN ");
            sQry.Append(MainDefinitions.CustomerDB.m_sTableName);
            sQry.Append(" ON ");
            sQry.Append(MainDefinitions.CustomerDB.m_sTableName);
            sQry.Append(".ID=");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".CustomerId ");

            sQry.Append(" LEFT JOIN ");
            sQry.Append(MainLib.ShippingMethodDB.m_sTableName);
            sQry.Append(" ON ");
            sQry.Append(MainLib.ShippingMethodDB.m_sTableName);
            sQry.Append(".ID=");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".ShipMethodId ");

            // Only orders that pass the IsDeleted0Col filter, have a nonzero Status and are at
            // Stage 1 are listed.
            sQry.Append(" Where ");
            sQry.Append(IsDeleted0Col(" ", MainLib.SalesOrderDB.m_sTableName));
            sQry.Append(" And ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".Status != 0 ");
            sQry.Append(" And ");
            sQry.Append(MainLib.SalesOrderDB.m_sTableName);
            sQry.Append(".Stage = 1 ");

            // Three cases for the rep filter. A non-empty id other than "All" restricts to that
            // rep. "All" adds no filter. Null or empty uses the current rep from GetSalesRep; if
            // that returns null, ?.ID interpolates as empty, so the filter becomes SalesRepId =
            // ''.
            if (!string.IsNullOrEmpty(salesRepId)) {
                if(salesRepId != "All") {
                    sQry.Append(" And ");
                    sQry.Append(MainLib.SalesOrderDB.m_sTableName);
                    sQry.Append(".SalesRepId=");
                    // Single quotes are doubled so the id stays inside the SQL string literal; the
                    // trailing space separates it from the next fragment.
                    sQry.Append($"'{salesRepId.Replace("'", "''")}' ");
                }            
            }
            else {
                sQry.Append(" And ");
                sQry.Append(MainLib.SalesOrderDB.m_sTableName);
                sQry.Append(".SalesRepId=");
                sQry.Append($"'{GetSalesRep()?.ID}'");
            }

            
            // Whitespace-only search text adds no filter. Otherwise the text matches anywhere in
            // the customer name, order number or reference number, with its quotes doubled.
            if (!string.IsNullOrWhiteSpace(searchText)) {
                var escapedSearchText = searchText.Replace("'", "''");
                sQry.Append(" And ");
                sQry.Append(" ( ");
                sQry.Append(MainDefinitions.CustomerDB.m_sTableName);
                sQry.Append(".Name LIKE '%");
                sQry.Append(escapedSearchText);
                sQry.Append("%' OR ");

                sQry.Append(MainLib.SalesOrderDB.m_sTableName);
                sQry.Append(".RadiusOrderNumber LIKE '%");
                sQry.Append(escapedSearchText);
                sQry.Append("%' OR ");

                sQry.Append(MainLib.SalesOrderDB.m_sTableName);
                sQry.Append(".ReferenceNumber LIKE '%");
                sQry.Append(escapedSearchText);

                sQry.Append("%' ) ");
            }

            // Sorts newest first through datetime() on the stored value, because the MM-DD-YYYY
            // display text would not sort in time order.
            sQry.Append("Order By datetime(SalesOrder.Date) Desc");
            // Paging is skipped for counts. For example, from = 20 and pageSize = 10 gives LIMIT
            // 10 OFFSET 20, which returns rows 21 to 30.
            if (!isCount) {
                sQry.Append(" LIMIT ");
                sQry.Append(pageSize);
                sQry.Append(" OFFSET ");
                sQry.Append(from);
            }
            sQry.Append(";");
            Items = MainLib.SalesOrderDB.ExecuteCommand<SubOrderGridProperty>(sQry.ToString());
            var item = new List<SubOrderGridProperty>();
            // For counts the unpaged rows are returned as they are, without the per-row lookups
            // below.
            if (isCount) {
                return Items;
            }
            // Each row triggers further queries for tax, line items and backorders, so the cost
            // grows with the page size.
            foreach (var i in Items) {
                var ji = i;
                
                // TaxType takes the Type of the first GetSalesTax result, or null when there is
                // none.
                ji.TaxType = GetSalesTax(i.TaxItemId)?.FirstOrDefault()?.Type;
                if (i.Synced == "Synced") {
                    // An order whose header says Synced is still shown as Pending while any
                    // non-deleted line item has SyncPending = 1.
                    var soLineItem = MainLib.SalesOrderLineItemDB.GetItemsFromIdOfTwoField("SalesOrderId", i.Id, "IsDeleted", "0").Any(x => x.SyncPending == 1);
                    if (soLineItem == true)
                        i.Synced = "Pending";
                    
                }
                // RowColorStatus precedence: OrdType 2 gives 4. Otherwise IsSOItemSynced sets 5
                // when a line is backordered and returns true, which keeps that 5. When it returns
                // false, the status is set to 0.
                if (i.OrdType == 2) {
                    i.RowColorStatus = 4;
                } else if (!IsSOItemSynced(i)) {
                    i.RowColorStatus = 0;
                }
                item.Add(i);
            }
            return item;
        }

        /// <summary>
        /// Method to check  SO item synced or not
        /// </summary>
        private bool IsSOItemSynced(SubOrderGridProperty order) {
            // Returns true only when a non-deleted line of the order has BackOrderQty > 0, and in
            // that case writes RowColorStatus = 5 onto the order as a side effect. No lines, or no
            // backorders, gives false.
            try {
                var soLineItem = MainLib.SalesOrderLineItemDB.GetItemsFromIdOfTwoField("SalesOrderId", order.Id, "IsDeleted", "0")?.ToList();
                if (soLineItem != null && soLineItem.Count > 0) {
                    if (soLineItem.Any(x => x.BackOrderQty > 0)) {
                        order.RowColorStatus = 5;
                        return true;
                    }
                }
                return false;
            } catch (Exception ex) {
                // Failures are logged with the class and method name and treated as no backorder,
                // so the grid still loads.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return false;
            }
        }


        /// <summary>
        /// Method to Get Submitted Order Line item 
        /// </summary>        
        public List<SubOrderPopupGridProperty> GetSubmittedOrderLineItem(string salesOrderid, string? taxItemId, string? taxType) {
            // The query joins order, line, item, tax code and customer, and the option checks
            // below decide which price columns it contains.
            var item = new StringBuilder();
            item.Append("SELECT ");
            item.Append(MainDefinitions.ItemDB.m_sTableName);
            item.Append(".Id As ItemId, ");
            item.Append(MainDefinitions.ItemDB.m_sTableName);
            item.Append(".Name as Name, ");
            item.Append(MainDefinitions.ItemDB.m_sTableName);
            item.Append(".FullName as FullName, ");
            item.Append(MainDefinitions.ItemDB.m_sTableName);
            item.Append(".Type , ");
            item.Append(MainDefinitions.ItemDB.m_sTableName);
            item.Append(".SalesDescription As Description, ");
            item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
            item.Append(".Id as SalesOrderItemId, ");
            item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
            item.Append(".RadiusLineNumber As RadiusLineNumber, ");
            item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
            item.Append(".BackOrderQty, ");
            item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
            item.Append(".BackQtyResposeNote, ");
            item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
            item.Append(".InventorySiteId As InventorySiteId, ");
            item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
            item.Append(".OverrideUOMSetId, ");
            item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
            item.Append(".UnitOfMeasureId, ");
            // Free lines are marked by RowColorStatus 2; IsFree that is NULL or 0 gives 0.
            item.Append(" CASE WHEN ");
            item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
            item.Append(".IsFree IsNull Or SalesOrderLineItem.IsFree = 0 ");
            item.Append(" THEN ");
            item.Append(" 0 ");
            item.Append(" ELSE ");
            item.Append(" 2 ");
            item.Append(" END RowColorStatus, ");
            // Tax shows 'T' for taxable codes. A line with no matching tax code gets NULL from the
            // LEFT JOIN and so shows ''.
            item.Append(" CASE WHEN ");
            item.Append(MainDefinitions.SalesTaxCodeDB.m_sTableName);
            item.Append(".IsTaxable ");
            item.Append(" THEN ");
            item.Append(" 'T' ");
            item.Append(" ELSE ");
            item.Append(" '' ");
            item.Append(" END Tax, ");
            item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
            item.Append(".InventorySite as Warehouse, ");

            item.Append(MainDefinitions.ItemDB.m_sTableName);
            item.Append(".UPC, ");
            
            // With family automation on, stored Rate and Amount are returned as they are, along
            // with the single-unit price and quantity.
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION)) {
                item.Append(MainDefinitions.ItemDB.m_sTableName);
                item.Append(".FamilyCode1 As FamilyCode, ");
                item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                item.Append(".SingleRate As SPrice, ");
                item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                item.Append(".SingleQty As SQty, ");
                item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                item.Append(".Quantity, ");
                item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                item.Append(".Rate, ");
                item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                item.Append(".Amount ");
            }
            else {
                item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                item.Append(".Quantity As Quantity, ");
                string currency = "";
                // With this option on, Amount is computed as Rate × Quantity, so 2.5 × 4 gives 10.
                // With it off, Rate is derived as Amount / Quantity, so 10 / 4 gives 2.5. A
                // quantity of 0 makes SQLite return NULL for that division.
                if (Radius360XGlobal.IsAllow(ClientOptionEnum.SO_PRICE_AMOUNT_CALCULATION)) {
                    item.Append($" ('{currency}'||''|| ");
                    item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                    item.Append(".Rate)");
                    item.Append(" As Rate, ");
                    item.Append(" ( ");
                    item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                    item.Append(".Rate *");
                    item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                    item.Append(".Quantity) As Amount ");
                }
                else {
                    item.Append($" ('{currency}'||''||( ");
                    item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                    item.Append(".Amount /");
                    item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                    item.Append(".Quantity)) As Rate, ");
                    item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                    item.Append(".Amount As Amount ");
                }
            }

            item.Append(" FROM ");
            item.Append(MainLib.SalesOrderDB.m_sTableName);

            // Inner JOINs to line items and customers drop lines of orders whose customer row is
            // missing. Item and tax code are left-joined, so lines without them remain.
            item.Append(" JOIN ");
            item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
            item.Append(" ON ");
            item.Append(MainLib.SalesOrderDB.m_sTableName);
            item.Append(".ID=");
            item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
            item.Append(".SalesOrderId ");

            item.Append(" LEFT JOIN ");
            item.Append(MainDefinitions.ItemDB.m_sTableName);
            item.Append(" ON ");
            item.Append(MainDefinitions.ItemDB.m_sTableName);
            item.Append(".ID=");
            item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
            item.Append(".ItemId ");

            item.Append(" Left Join ");
            item.Append(MainDefinitions.SalesTaxCodeDB.m_sTableName);
            item.Append(" On ");
            item.Append(MainDefinitions.SalesTaxCodeDB.m_sTableName);
            item.Append(".Id = ");
            item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
            item.Append(".SalesTaxCodeId");

            item.Append(" JOIN ");
            item.Append(MainDefinitions.CustomerDB.m_sTableName);
            item.Append(" ON ");
            item.Append(MainDefinitions.CustomerDB.m_sTableName);
            item.Append(".ID=");
            item.Append(MainLib.SalesOrderDB.m_sTableName);
            item.Append(".CustomerId ");

            item.Append(" WHERE ");
            item.Append(IsDeleted0Col(" ", MainLib.SalesOrderLineItemDB.m_sTableName));
            // Appends a further filter built by GetScriptForNotInSalesTaxAndDiscount, already
            // prefixed with " And ".
            item.Append(GetScriptForNotInSalesTaxAndDiscount(" And ", ""));
            
            item.Append(" And ");
            item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
            item.Append(".SalesOrderId='");
            // The order id is quote-doubled before being placed inside the literal.
            item.Append(salesOrderid.ToString().Replace("'", "''"));
            item.Append("'");

            // Lines come back in LineNumber order, which is the order the popup rows appear in.
            item.Append(" Order By ");
            item.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
            item.Append(".LineNumber ");
            item.Append(";");
            List<SubOrderPopupGridProperty> lineItems = MainLib.SalesOrderLineItemDB.ExecuteCommand<SubOrderPopupGridProperty>(item.ToString());
            foreach (var lineItem in lineItems) {
                // Only the first unit-of-measure entry is used. Quantity is divided by its ratio
                // and rate multiplied by it, so 24 with ratio 12 becomes 2, and a rate of 0.5
                // becomes 6. ItemRate keeps the unrounded value; Rate is rounded to 2 decimals.
                var unitOfMeasureList = GetUnitOfMeasureByItemId(lineItem.ItemId, lineItem.UnitOfMeasureId);
                if (unitOfMeasureList.Any()) {
                    var ratio = unitOfMeasureList.FirstOrDefault().Ratio;
                    lineItem.Quantity = (double)(lineItem.Quantity / ratio);
                    lineItem.ItemRate = Convert.ToDouble(lineItem.Rate) * ratio;
                    lineItem.Rate = Math.Round(Convert.ToDouble(lineItem.Rate) * ratio, 2);
                }
            }
            // When any-warehouse is allowed, lines with no site, or already on that site under the
            // default label, get the any-site id and label.
            if(IsAllowAnyWareHouse()) {
                var siteItem = GetAnyWareHouse();
                if (siteItem != null) {
                    var sots = lineItems.Where(x => string.IsNullOrEmpty(x.InventorySiteId) || (x.InventorySiteId == siteItem.ID && x.Warehouse == Radius360XGlobal.GetClientOptionData(ClientOptionEnum.IS_DEFAULT_SELECTION_ANY_SITE)));
                    if (sots != null) {
                        foreach (var s in sots) {
                            s.Warehouse = Radius360XGlobal.GetClientOptionData(ClientOptionEnum.IS_DEFAULT_SELECTION_ANY_SITE);
                            s.InventorySiteId = siteItem.ID;
                        }
                    }
                }
            }
            // Tax rows are added only when sales tax is allowed, the tax group is non-empty and
            // the order has tax details. Each row's Amount sums the TaxAmount of the details at
            // that tax rate, and ItemRate is fixed at 1.
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_SALES_TAX)) {
                var salesTaxes = GetSalesTaxGroup(taxItemId, true, taxType);
                if(salesTaxes != null && salesTaxes.Count > 0 && GetTaxDetailsBySalesOrderId(salesOrderid, 0).Any()) {
                    foreach (var salesTax in salesTaxes) {
                        var spd = new SubOrderPopupGridProperty();
                        spd.Description = salesTax.Name;
                        spd.Rate = salesTax.Rate;
                        spd.ItemRate = 1;
                        spd.Amount = GetTaxDetailsBySalesOrderId(salesOrderid, salesTax.Rate, false).Sum(x => x.TaxAmount);
                        lineItems.Add(spd);
                    }
                }                
            }
            // The returned list holds the real line items first, followed by any appended tax
            // rows.
            return lineItems;
        }
  }
}
