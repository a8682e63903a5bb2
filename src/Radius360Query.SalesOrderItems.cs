/*
 * Reads open sales order line items from local database tables to fill an order-entry grid, and
 * reads line items and quantity totals grouped by an item family code. Each method builds SQL text
 * in a StringBuilder from the table-name fields, runs it through ExecuteCommand with
 * NewOrderGridProperty as the row type, and logs any exception instead of throwing it. The family
 * automation client options are read on every call and decide whether family-related columns and
 * conditions are added, so callers must tolerate those properties being left at their defaults.
 * Order and family ids are written into the SQL as quoted literals with each single quote doubled.
 */
using static BelraTro.MainDefinitions;
using static BelraTro.MainLib;
using System;

using System.Collections.Generic;

using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Maui.Controls;

namespace BelraTro
{
    public partial class Radius360Query : DynamicGrid
    {
        #region Load Sales Order Data
        /// <summary>
        /// Returns one page of line items for stage 0 orders, joined with item, tax, unit, price
        /// level and site data. from and pageSize become OFFSET and LIMIT; for example, from 20 and
        /// pageSize 10 yield rows 21 to 30 in the sort order below. isCount drops paging so every
        /// matching row is returned. An empty customerId matches all customers. The search filter
        /// needs both searchText and searchBy. isConfirm keeps only lines with a quantity or the
        /// Other2 marker. The result is null if building or running the query throws.
        /// </summary>
        public List<NewOrderGridProperty> GetSalesOrderItems(int from, int pageSize, string searchText, SearchBar sBar, bool isCount = false, string customerId = "", string searchBy = "", bool isConfirm = false)
        {
            // Stays null when an exception is caught, so callers receive null rather than an empty
            // list on failure.
            List<NewOrderGridProperty> obj = null;
            try
            {
                // Every select fragment ends with a comma and a space, except the final SalesPrice
                // column, so new columns must be added before that one.
                var query = new StringBuilder();
                query.Append("SELECT ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append(".Id As Id, ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append(".ShipMethodId, ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append(".PONumber, ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append(".RepNotes, ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append(".Message, ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append(".Memo, ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append(".ShipDate, ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append(".Remark, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".ID As SalesOrderLineItemId, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".ItemId As ItemId, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".PriceLevelId As PriceLevelId, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                // The line's UnitOfMeasureId is read as RelatedUnitOfMeasureId, while
                // OverrideUOMSetId fills UnitOfMeasureId, and the ratio is the constant 1 for
                // every row.
                query.Append(".UnitOfMeasureId As RelatedUnitOfMeasureId, ");
                query.Append("(1) As UnitOfMeasureRatio, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".OverrideUOMSetId As UnitOfMeasureId, ");
                query.Append(InventorySiteDB.m_sTableName);
                query.Append(".ID As InventorySiteId, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".InventorySite As InventorySite, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".InventorySiteIdentifier As InventorySiteIdentifier, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".Quantity As Quantity, ");
                // SQty is selected only when family automation is enabled, and IsManualPricing
                // only when manual price selection is enabled as well; if they are not selected,
                // those properties keep whatever default the row type gives them.
                if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                {
                    query.Append(SalesOrderLineItemDB.m_sTableName);
                    query.Append(".SingleQty As SQty, ");
                    if (Radius360XGlobal.IsAllow(ClientOptionEnum.FAMILY_AUTOMATION_PRICE_MANUAL_SELECTION))
                    {
                        query.Append(SalesOrderLineItemDB.m_sTableName);
                        query.Append(".IsManualPricing As IsManualPricing, ");
                    }
                }
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".BackOrderQty As BackOrderQty, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".BackQtyResposeNote As BackQtyResposeNote, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                // The stored rate is selected twice, so DiscountPrice and Rate both start from the
                // same value.
                query.Append(".Rate As DiscountPrice, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".Rate As Rate, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".TimeModified, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".Amount As Amount, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".RadiusLineNumber As RadiusLineNumber, ");
                query.Append(ItemDB.m_sTableName);
                query.Append(".Name As Name, ");
                query.Append(ItemDB.m_sTableName);
                query.Append(".FullName As FullName, ");

                // Builds the display description. If PartNumber is null or empty, the sales
                // description is used as it is; otherwise the part number is appended, so "Widget"
                // with part number "A12" becomes "Widget BIN# A12".
                query.Append(" CASE WHEN ");
                query.Append(ItemDB.m_sTableName);
                query.Append(".PartNumber ");
                query.Append(" IsNull Or Item.PartNumber = '' ");
                query.Append(" THEN ");
                query.Append(ItemDB.m_sTableName);
                query.Append(".SalesDescription ");
                query.Append(" ELSE ");
                query.Append(ItemDB.m_sTableName);
                query.Append(".SalesDescription ");
                query.Append(" || ' BIN# ' || ");
                query.Append(ItemDB.m_sTableName);
                query.Append(".PartNumber ");
                query.Append(" END Description, ");


                // Column13 and Column14 are generic grid column names that carry the item's
                // discount rate percent and discount rate.
                query.Append(ItemDB.m_sTableName);
                query.Append(".DiscountRatePercent As Column13, ");
                query.Append(ItemDB.m_sTableName);
                query.Append(".QuantityOnOrder As QuantityOnPurchaseOrders, ");
                query.Append(ItemDB.m_sTableName);
                query.Append(".DiscountRate As Column14, ");
                query.Append(ItemDB.m_sTableName);
                query.Append(".TypeId, ");
                query.Append(ItemDB.m_sTableName);
                query.Append(".PreferredVendor As PrefVendor, ");
                query.Append(ItemDB.m_sTableName);
                query.Append(".UPC, ");
                // FamilyCode and ItemCount are selected only under the same family automation
                // option that controls SQty.
                if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                {
                    query.Append(ItemDB.m_sTableName);
                    query.Append(".FamilyCode1 As FamilyCode, ");
                    query.Append(ItemDB.m_sTableName);
                    query.Append(".ItemCount As ItemCount, ");
                }
                query.Append(UnitOfMeasureDB.m_sTableName);
                query.Append(".BaseUnitAbbreviation As Column5, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".IsFree, ");
              
                // FreeText holds the label for the opposite of the current state: 'Free' when
                // IsFree is null or 0, and 'Remove' when it is set. RowColorStatus is 2 only when
                // IsFree equals 1, and 0 otherwise, including when IsFree is null.
                query.Append(" CASE WHEN ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".IsFree IsNull Or SalesOrderLineItem.IsFree = 0 ");
                query.Append(" THEN ");
                query.Append(" 'Free' ");
                query.Append(" ELSE ");
                query.Append(" 'Remove' ");
                query.Append(" END FreeText, ");
                query.Append(" CASE WHEN ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".IsFree = 1 ");
                query.Append(" THEN ");
                query.Append(" 2 ");
                query.Append(" ELSE ");
                query.Append(" 0 ");
                query.Append(" END RowColorStatus, ");


                // The four tax expressions below share one test. A null or empty SalesTaxCodeId
                // gives TaxableText 'Non', Taxable 0 and an empty SalesTaxCodeId. Otherwise they
                // give the line's code text, the joined code's IsTaxable flag and the id. Because
                // SalesTaxCode is a left join filtered on deleted and active, IsTaxable comes back
                // null when the code row is missing, deleted or inactive.
                query.Append(" CASE WHEN ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".SalesTaxCodeId IsNull Or SalesOrderLineItem.SalesTaxCodeId = '' ");
                query.Append(" THEN ");
                query.Append(" 'Non' ");
                query.Append(" ELSE ");
                query.Append(" SalesOrderLineItem.SalesTaxCode ");
                query.Append(" END TaxableText, ");
                query.Append(" CASE WHEN ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".SalesTaxCodeId IsNull Or SalesOrderLineItem.SalesTaxCodeId = '' ");
                query.Append(" THEN ");
                query.Append(" 0 ");
                query.Append(" ELSE ");
                query.Append(" SalesTaxCode.IsTaxable ");
                query.Append(" END Taxable, ");
                query.Append(" CASE WHEN ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".SalesTaxCodeId IsNull Or SalesOrderLineItem.SalesTaxCodeId = '' ");
                query.Append(" THEN ");
                query.Append(" '' ");
                query.Append(" ELSE ");
                query.Append(" SalesOrderLineItem.SalesTaxCodeId ");
                query.Append(" END SalesTaxCodeId, ");
                // Turns a null tax code into an empty string, so the grid always receives text.
                query.Append(" CASE WHEN ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".SalesTaxCode IsNull Or SalesOrderLineItem.SalesTaxCode = '' ");
                query.Append(" THEN ");
                query.Append(" '' ");
                query.Append(" ELSE ");
                query.Append(" SalesOrderLineItem.SalesTaxCode ");
                query.Append(" END SalesTaxCode, ");
                query.Append(PriceLevelDB.m_sTableName);
                query.Append(".Name As PriceLevelName, ");
                // Column8 joins the price level name and rate; for example, "Retail" and 12.5 give
                // "Retail- $12.5". If there is no matching price level, the name is NULL, and
                // under SQL concatenation rules the whole value is NULL.
                query.Append("(");
                query.Append(PriceLevelDB.m_sTableName);
                query.Append(".Name ||'- $'||");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".Rate) As Column8, ");

                query.Append(ItemDB.m_sTableName);
                query.Append(".QuantityOnOrder As QuantityOnPurchaseOrders,");
                query.Append(ItemDB.m_sTableName);
                // SalesPrice is the last select column and has no trailing comma, so the FROM
                // clause can follow it directly.
                query.Append(".SalesPrice ");

                query.Append(" FROM ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append(" Join ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(" On ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".SalesOrderId= ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append(".ID");
                // Doubling single quotes keeps the id inside its literal; for example, ab'c is
                // written as 'ab''c'. An empty customerId adds no customer condition here or in
                // the WHERE clause.
                if (!string.IsNullOrEmpty(customerId))
                {
                    query.Append(" And ");
                    query.Append(SalesOrderDB.m_sTableName);
                    query.Append($".CustomerId = '{customerId.Replace("'", "''")}'");
                }
                // Inner join, so a line whose item row is missing is dropped from the result.
                query.Append(" Join ");
                query.Append(ItemDB.m_sTableName);
                query.Append(" On ");
                query.Append(ItemDB.m_sTableName);
                query.Append(".Id = ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".ItemId");
                // The tax code, item site, unit and price level joins are left joins, so a line
                // stays in the result when the related row is missing or filtered out, and the
                // related columns come back null.
                query.Append(" Left Join ");
                query.Append(SalesTaxCodeDB.m_sTableName);
                query.Append(" On ");
                query.Append(SalesTaxCodeDB.m_sTableName);
                query.Append(".Id = ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".SalesTaxCodeId");
                query.Append(IsDeleted0Col(" And ", SalesTaxCodeDB.m_sTableName));
                query.Append(IsActive1Col(" And ", SalesTaxCodeDB.m_sTableName));
                query.Append(" Left Join ");
                query.Append(ItemSiteDB.m_sTableName);
                query.Append(" On ");
                query.Append(ItemSiteDB.m_sTableName);
                query.Append(".ItemId = ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".ItemId");
                query.Append(" And ");
                query.Append(ItemSiteDB.m_sTableName);
                query.Append(".InventorySiteId = ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".InventorySiteId ");
                query.Append(IsDeleted0Col(" And ", ItemSiteDB.m_sTableName));
                query.Append(" Left Join ");
                query.Append(UnitOfMeasureDB.m_sTableName);
                query.Append(" On ");
                query.Append(UnitOfMeasureDB.m_sTableName);
                query.Append(".ID= ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".UnitOfMeasureId");
                query.Append(IsDeleted0Col(" And ", UnitOfMeasureDB.m_sTableName));
                query.Append(" Left Join ");
                query.Append(PriceLevelDB.m_sTableName);
                query.Append(" On ");
                query.Append(PriceLevelDB.m_sTableName);
                query.Append(".ID= ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".PriceLevelId");
                // Inner join on inventory site, so a line whose InventorySiteId has no matching
                // site row is excluded.
                query.Append(" Join ");
                query.Append(InventorySiteDB.m_sTableName);
                query.Append(" On ");
                query.Append(InventorySiteDB.m_sTableName);
                query.Append(".ID= ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".InventorySiteId");
                query.Append(" Where ");
                // The first WHERE condition is given an empty prefix, and later ones use " And ",
                // so the clause does not begin with a connector.
                query.Append(IsDeleted0Col("", ItemDB.m_sTableName));
                query.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
                if (!string.IsNullOrEmpty(customerId))
                {
                    query.Append(" And ");
                    query.Append(SalesOrderDB.m_sTableName);
                    query.Append($".CustomerId = '{customerId.Replace("'", "''")}'");
                }
                // The search condition is added only when both searchText and searchBy are
                // non-empty. It is wrapped in parentheses so that any Or it contains stays grouped
                // and does not weaken the conditions around it.
                if (!string.IsNullOrEmpty(searchText) && !string.IsNullOrEmpty(searchBy))
                {
                    query.Append(" And ");
                    query.Append(" ( ");
                    query.Append(GetLikeQuery(searchText, searchBy, sBar));
                    query.Append(") ");
                }
                // Only orders whose Stage is 0 are listed.
                query.Append(" And ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append(".Stage = 0");

                // When confirming, a line is kept if Quantity or BackOrderQty is above zero, if
                // SingleQty is above zero under family automation, or if Other2 equals '2'. Lines
                // where all of these are zero or absent are left out. The outer parentheses keep
                // these Or terms from mixing with the And chain.
                if (isConfirm)
                {
                    query.Append(" And (");
                    query.Append(SalesOrderLineItemDB.m_sTableName);
                    query.Append(".Quantity > 0 ");
                    query.Append(" Or ");
                    query.Append(SalesOrderLineItemDB.m_sTableName);
                    query.Append(".BackOrderQty > 0 ");
                    if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                    {
                        query.Append(" Or ");
                        query.Append(SalesOrderLineItemDB.m_sTableName);
                        query.Append(".SingleQty > 0 ");
                    }
                    query.Append(" Or ");
                    query.Append(SalesOrderLineItemDB.m_sTableName);
                    query.Append(".Other2 ='2') ");
                }
                // Lines are sorted by most recent modification first, then by item name, then by
                // IsFree. Paging is applied after this sort, so consecutive pages follow this
                // order.
                query.Append(" Order By ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".TimeModified Desc, ");
                query.Append(ItemDB.m_sTableName);
                query.Append(".Name, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".IsFree ");
                // In count mode, no LIMIT or OFFSET is added, so the caller gets every matching
                // row.
                if (!isCount)
                {
                    query.Append(" LIMIT ");
                    query.Append(pageSize);
                    query.Append(" OFFSET ");
                    query.Append(from);
                }

                // Runs the finished query through SalesOrderDB. Any exception is caught below,
                // logged with the class and method name, and leaves obj null.
                obj =  SalesOrderDB.ExecuteCommand<NewOrderGridProperty>(query.ToString());

            }
            catch (Exception ex) { BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name); }
            return obj;
        }

        /// <summary>
        /// Returns the lines of one order whose item belongs to one family. Rate and SPrice come
        /// from the per-item price of the line's price level, not from the line's own rate. An
        /// empty salesOrderId or familyCode removes that filter, so lines from all orders or all
        /// families are returned. There is no stage, deleted or active filter, no sort order and no
        /// paging. The result is null on failure.
        /// </summary>
        public List<NewOrderGridProperty> GetSalesOrderItemsByFamily(string salesOrderId, string familyCode)
        {
            List<NewOrderGridProperty> obj = null;
            try
            {
                var query = new StringBuilder();
                query.Append("SELECT ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".ID As SalesOrderLineItemId, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".ItemId As ItemId, ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".Quantity As Quantity, ");
                if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                {
                    query.Append(SalesOrderLineItemDB.m_sTableName);
                    query.Append(".SingleQty As SQty, ");
                    if (Radius360XGlobal.IsAllow(ClientOptionEnum.FAMILY_AUTOMATION_PRICE_MANUAL_SELECTION))
                    {
                        query.Append(SalesOrderLineItemDB.m_sTableName);
                        query.Append(".IsManualPricing As IsManualPricing, ");
                    }
                }
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".BackOrderQty As BackOrderQty, ");

                // Rate and SPrice are read from PriceLevelPerItem, so they are null when no row
                // matches the line's price level and item.
                query.Append(PriceLevelPerItemDB.m_sTableName);
                query.Append(".CustomPrice As Rate, ");
                query.Append(PriceLevelPerItemDB.m_sTableName);
                query.Append(".SPrice As SPrice, ");
               
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".Amount As Amount, ");
              
                // FamilyCode and ItemCount are selected only when family automation is enabled,
                // even though this method filters by family code.
                if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                {
                    query.Append(ItemDB.m_sTableName);
                    query.Append(".FamilyCode1 As FamilyCode, ");
                    query.Append(ItemDB.m_sTableName);
                    query.Append(".ItemCount As ItemCount, ");
                }
                query.Append(PriceLevelDB.m_sTableName);
                query.Append(".Name As PriceLevelName, ");
                // Column8 is the last select column, so it has no trailing comma; its text follows
                // the same "Name- $Price" form as the page query, using the custom price.
                query.Append("(");
                query.Append(PriceLevelDB.m_sTableName);
                query.Append(".Name ||'- $'||");
                query.Append(PriceLevelPerItemDB.m_sTableName);
                query.Append(".CustomPrice) As Column8 ");

                query.Append(" FROM ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append(" Join ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(" On ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".SalesOrderId= ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append(".ID");
                // Order id and family code go into the join conditions with single quotes doubled.
                // Because these are inner joins, the conditions filter the result just as a WHERE
                // clause would.
                if (!string.IsNullOrEmpty(salesOrderId))
                {
                    query.Append(" And ");
                    query.Append(SalesOrderDB.m_sTableName);
                    query.Append($".Id = '{salesOrderId.Replace("'", "''")}'");
                }
                query.Append(" Join ");
                query.Append(ItemDB.m_sTableName);
                query.Append(" On ");
                query.Append(ItemDB.m_sTableName);
                query.Append(".Id = ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".ItemId");
                if (!string.IsNullOrEmpty(familyCode))
                {
                    query.Append(" And ");
                    query.Append(ItemDB.m_sTableName);
                    query.Append($".FamilyCode1 = '{familyCode.Replace("'", "''")}'");
                }
                query.Append(" Left Join ");
                query.Append(PriceLevelDB.m_sTableName);
                query.Append(" On ");
                query.Append(PriceLevelDB.m_sTableName);
                query.Append(".ID= ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".PriceLevelId");
                // The per-item price is matched on both the price level and the item, so each line
                // looks up the custom price for its own item within its own level.
                query.Append(" Left Join ");
                query.Append(PriceLevelPerItemDB.m_sTableName);
                query.Append(" On ");
                query.Append(PriceLevelPerItemDB.m_sTableName);
                query.Append(".PriceLevelId= ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".PriceLevelId");
                query.Append(" And ");
                query.Append(PriceLevelPerItemDB.m_sTableName);
                query.Append(".ItemId= ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".ItemId");

                obj = SalesOrderDB.ExecuteCommand<NewOrderGridProperty>(query.ToString());
            }
            catch (Exception ex) { BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name); }
            return obj;
        }

        /// <summary>
        /// Returns the total Quantity of the lines in one order whose item is in one family. The
        /// SQL groups by FamilyCode1 and gives one summed row per family, and the C# Sum adds those
        /// rows together; for example, quantities 2, 3 and 5 in family F give one row of 10 and
        /// return 10. An empty familyCode sums all families, and an empty salesOrderId sums all
        /// orders.
        /// </summary>
        public double GetTotalQtYByFamily(string salesOrderId, string familyCode)
        {
            try
            {
                var query = new StringBuilder();
                query.Append("SELECT ");
                query.Append("Sum(");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".Quantity) As Quantity ");
                query.Append(" FROM ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append(" Join ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(" On ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".SalesOrderId= ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append(".ID");
                if (!string.IsNullOrEmpty(salesOrderId))
                {
                    query.Append(" And ");
                    query.Append(SalesOrderDB.m_sTableName);
                    query.Append($".Id = '{salesOrderId.Replace("'", "''")}'");
                }
                query.Append(" Join ");
                query.Append(ItemDB.m_sTableName);
                query.Append(" On ");
                query.Append(ItemDB.m_sTableName);
                query.Append(".Id = ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".ItemId");
                if (!string.IsNullOrEmpty(familyCode))
                {
                    query.Append(" And ");
                    query.Append(ItemDB.m_sTableName);
                    query.Append($".FamilyCode1 = '{familyCode.Replace("'", "''")}'");
                }
                query.Append(" Left Join ");
                query.Append(PriceLevelDB.m_sTableName);
                query.Append(" On ");
                query.Append(PriceLevelDB.m_sTableName);
                query.Append(".ID= ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".PriceLevelId");
                query.Append(" Left Join ");
                query.Append(PriceLevelPerItemDB.m_sTableName);
                query.Append(" On ");
                query.Append(PriceLevelPerItemDB.m_sTableName);
                query.Append(".ID= ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".PriceLevelId");
                // Grouping by family code gives at most one row per family, each holding the SQL
                // SUM of its lines.
                query.Append(" Group by ");
                query.Append(ItemDB.m_sTableName);
                query.Append(".FamilyCode1");

                // NewOrderGridProperty is used here only to read the summed Quantity alias.
                // Summing an empty list gives 0.
                return SalesOrderLineItemDB.ExecuteCommand<NewOrderGridProperty>(query.ToString()).Sum(x=>x.Quantity);
            }
            catch (Exception ex) { BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name); }
            // Reached only after an exception has been logged, so a failure returns the same 0 as
            // an order with no matching lines.
            return 0;
        }
        #endregion
    }
}
