/*
 * Builds SQL text for the delivery and truck-loading screens of the Radius360Query grid and runs
 * it through the table wrappers, returning typed row lists or, in one case, updating a supplement
 * header record. Each method assembles its statement piece by piece in a StringBuilder from the
 * tables' m_sTableName values, joining the sales order, its line items, the per-line supplement
 * table, items, price levels, sites and units of measure. Caller-supplied ids are embedded as
 * quoted literals after passing through EscapeSqlText. View names passed as strings decide which
 * quantity and amount expressions appear in the SELECT list. The methods share no state, and each
 * call builds and executes a single statement.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using static BelraTro.MainLib;
using BelraTro.Models;
using static BelraTro.BaseViewModel;
using static BelraTro.MainDefinitions;
namespace BelraTro
{
    public partial class Radius360Query : DynamicGrid
    {
    // Update pending to sync and status in Sales order sup.
        internal void UpdateSalesOrderSupStatus(string salesOrderSupId, SalesOrderBase.OrderStatus sOStatus)
        {
            // The whole update runs inside try, so any exception, whether from building the query
            // or executing it, goes to AppErrorLogs with the class and method name and is
            // swallowed. Callers get no signal that the status change failed and cannot assume the
            // row changed.
            try
            {
                // One timestamp is taken and written twice, as TimeModified text and as
                // ITimeModified ticks, so the two columns describe the same instant; calling
                // FormulateDate twice could let them drift apart.
                var timeModified = Radius360XGlobal.FormulateDate();
                StringBuilder query = new StringBuilder();
                query.Append("UPDATE ");
                query.Append(SalesOrderSupTblDB.m_sTableName);
                query.Append(" Set ");
                // SyncPending is forced to 1 on every status change, whatever its previous value.
                query.Append("SyncPending = 1, ");
                // The enum is cast to its integer value, so Status stores the number, not the
                // member name; a member with value 3 would write "Status = 3".
                query.Append($"Status = {(int)sOStatus}, ");
                query.Append($"TimeModified = '{timeModified}', ");
                query.Append($"ITimeModified = '{BelraTro.Helpers.LQDate.GetInt64TicksFromDateTime(timeModified)}' ");
                query.Append("Where ");
                // IsDeleted0Col gets a single-space prefix because it is the first condition after
                // Where; the other queries pass " And " when the fragment extends an existing
                // condition.
                query.Append(IsDeleted0Col(" ", SalesOrderSupTblDB.m_sTableName));
                query.Append(" And ");
                query.Append(SalesOrderSupTblDB.m_sTableName);
                // Although written as an In list, only one id is placed in it, after EscapeSqlText
                // doubles any embedded quote. Because the deleted filter is also required, a
                // header row already marked deleted is left untouched.
                query.Append($".ID In ('{EscapeSqlText(salesOrderSupId)}') ");
                query.Append(";");
                SalesOrderSupTblDB.ExecuteNonQuery(query.ToString());
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }
        /// <summary>
        /// Returns supplement lines joined to a sales order whose truck-loading state needs
        /// attention: either a truck quantity note is present, or the quantity in the column named
        /// by qtyMatchColumn differs from LoadingQty. Passing "ZeorQty" drops the Where clause
        /// entirely, so every non-deleted, active supplement line joined to the order comes back.
        /// </summary>
        public List<TruckLoadingDetailsGridProperty> ValidateTruckLoadingItem(string salesOrderId, string qtyMatchColumn)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append(SalesOrderDB.m_sTableName); query.Append(".Id As Id, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".SalesOrderLineItemId, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".OrderQty, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".LoadingQty, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".PickingQty, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".TruckQuantityNotes As ReqNote ");
            query.Append(" FROM ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(" Join ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(" On ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(".SalesOrderId= ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".ID ");
            // The deleted and active filters and the optional order id are appended to the Join's
            // On clause rather than to a Where, which is why the later filter can open with its
            // own Where keyword.
            query.Append(IsDeleted0Col(" And ", SOLineItemSupTblDB.m_sTableName));
            query.Append(IsActive1Col(" And ", SOLineItemSupTblDB.m_sTableName));
            // With a null or empty id no order filter is added and the join covers every sales
            // order.
            if (!string.IsNullOrEmpty(salesOrderId))
            {
                query.Append(" And ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append($".ID = '{EscapeSqlText(salesOrderId)}'");
            }
            // The comparison with "ZeorQty" is exact and case-sensitive; any other value enables
            // the Where clause.
            if (qtyMatchColumn != "ZeorQty")
            {
                query.Append(" Where ");
                // The parentheses group only the two note checks, so a row qualifies if it has a
                // non-empty note or if the two quantities differ.
                query.Append(" ( ");
                query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".TruckQuantityNotes <> '' ");
                query.Append(" And ");
                query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".TruckQuantityNotes IS NOT NULL ");
                query.Append(" ) ");
                query.Append(" Or ");
                // qtyMatchColumn is used as a column name, not a value, so it is wrapped in double
                // quotes as an identifier with any embedded double quote doubled; "PickingQty"
                // yields a comparison of the supplement table's "PickingQty" with its LoadingQty.
                // Where either side is NULL the != test is not true, so such rows appear only
                // through the note check.
                query.Append(SOLineItemSupTblDB.m_sTableName); query.Append($".\"{qtyMatchColumn?.Replace("\"", "\"\"")}\"");
                query.Append(" != ");
                query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".LoadingQty ");
            }

            query.Append(";");
            return SOLineItemSupTblDB.ExecuteCommand<TruckLoadingDetailsGridProperty>(query.ToString());
        }
        /// <summary>
        /// Returns one page of delivery grid rows for a single sales order, one row per line item
        /// with its supplement record, item, price level and site, but only while the supplement
        /// header status is Void, Complete or WaitingForManagerApproval; for any other status the
        /// result is empty. Rows are sorted by the line item's LineNumber and paged with LIMIT
        /// pageSize OFFSET from, so from is a row count, not a page index: from 20 with pageSize 10
        /// returns rows 21 to 30.
        /// </summary>
        internal List<DeliveryGridProperty> GetOrderForDelivery(int from, int pageSize, string salesOrderId)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append(SalesOrderDB.m_sTableName); query.Append(".Id As SalesOrderId, ");
            query.Append(SalesOrderDB.m_sTableName); query.Append(".CustomerId, ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".ID As SalesOrderLineItemId, ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".IsFree, ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".ItemId As ItemId, ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".PriceLevelId As PriceLevelId, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".UnitOfMeasureId, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".OverrideUOMSetId, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveryUnitOfMeasureId, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveryOverrideUOMSetId, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".SalesOrderSupId, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".ID As SOLineItemSupTblId, ");
            // LoadingRate is exposed as OrderRate and DeliveredRate as Price, so the grid's rate
            // columns read supplement values rather than the line item's own Rate, which
            // GetOrderForDeliveryItems uses for OrderRate instead.
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".LoadingRate As OrderRate, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveredRate As Price, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".PriceLevelId As SupPriceLevelId, ");
            query.Append(PriceLevelDB.m_sTableName); query.Append(".Name As PriceLevelName, ");
            // PriceList joins the price level name and the delivered rate with a hyphen, so a
            // level named Retail with rate 12.5 yields "Retail-12.5"; if either part is NULL the
            // concatenation is NULL.
            query.Append("("); query.Append(PriceLevelDB.m_sTableName);
            query.Append(".Name "); query.Append(" || '-' || ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveredRate) As PriceList,");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".OrderQty, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".LoadingQty, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveredQty, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveredRate, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveryQuantityNotes, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveryPriceNotes, ");
            query.Append(ItemDB.m_sTableName); query.Append(".Name As Name, ");
            query.Append(ItemDB.m_sTableName); query.Append(".FullName As FullName, ");
            query.Append(ItemDB.m_sTableName); query.Append(".SalesDescription As Description, ");
            query.Append(ItemDB.m_sTableName); query.Append(".SalesPrice, ");
            // Approval is the constant string 'true' on every row and is not read from any table.
            query.Append("'true' As Approval ");
            query.Append(" FROM ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(" Join ");
            query.Append(SalesOrderSupTblDB.m_sTableName);
            query.Append(" On ");
            query.Append(SalesOrderSupTblDB.m_sTableName);
            query.Append(".SalesOrderId= ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".ID");
            // The order id is restricted in the On clauses of both the supplement header join and
            // the line item join, narrowing each joined table to the one order without a Where id
            // filter.
            query.Append(" And ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append($".ID = '{EscapeSqlText(salesOrderId)}'");
            query.Append(IsDeleted0Col(" And ", SalesOrderSupTblDB.m_sTableName));
            query.Append(IsDeleted0Col(" And ", SOLineItemSupTblDB.m_sTableName));
            query.Append(" Join ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(" On ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".SalesOrderId= ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".ID");
            query.Append(" And ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append($".ID = '{EscapeSqlText(salesOrderId)}'");
            // The supplement line table is joined per line item, so an order line without a
            // supplement row is dropped from the grid.
            query.Append(" Join ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(" On ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(".SalesOrderLineItemId= ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".ID ");
            query.Append(IsDeleted0Col(" And ", SOLineItemSupTblDB.m_sTableName));
            query.Append(" Join ");
            query.Append(ItemDB.m_sTableName);
            query.Append(" On ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".Id = ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".ItemId");
            query.Append(IsDeleted0Col(" And ", ItemDB.m_sTableName));
            query.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
            // PriceLevel is matched on the supplement line's PriceLevelId, and as an inner join a
            // supplement line whose price level has no matching row drops out.
            query.Append(" Join ");
            query.Append(PriceLevelDB.m_sTableName);
            query.Append(" On ");
            query.Append(PriceLevelDB.m_sTableName);
            query.Append(".ID = ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(".PriceLevelId ");
            // ItemSite is left-joined, so a line with no item-site record still appears; none of
            // its columns are selected.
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
            // InventorySite is an inner join with deleted and active filters, so a line whose site
            // is missing, deleted or inactive is excluded here, unlike in
            // GetOrderForDeliveryItems.
            query.Append(" Join ");
            query.Append(InventorySiteDB.m_sTableName);
            query.Append(" On ");
            query.Append(InventorySiteDB.m_sTableName);
            query.Append(".ID= ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".InventorySiteId");
            query.Append(IsDeleted0Col(" And ", InventorySiteDB.m_sTableName));
            query.Append(IsActive1Col(" And ", InventorySiteDB.m_sTableName));
            // The status values are written into the In list as their integer enum values.
            query.Append(" Where ");
            query.Append(SalesOrderSupTblDB.m_sTableName);
            query.Append(".Status In (");
            query.Append((int)SalesOrderBase.OrderStatus.Void);
            query.Append(", ");
            query.Append((int)SalesOrderBase.OrderStatus.Complete);
            query.Append(", ");
            query.Append((int)SalesOrderBase.OrderStatus.WaitingForManagerApproval);
            query.Append(")");
            query.Append(" Order By ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".LineNumber ");
            // pageSize and from are appended directly as integers; a pageSize of 0 returns no
            // rows.
            query.Append(" LIMIT ");
            query.Append(pageSize);
            query.Append(" OFFSET ");
            query.Append(from);
            query.Append(";");

            return SalesOrderDB.ExecuteCommand<DeliveryGridProperty>(query.ToString());
        }
        /// <summary>
        /// Returns one row per non-deleted supplement line of the given supplement header, with a
        /// quantity, the free flag and taxability. viewName decides the quantity:
        /// "TruckLoadingView" and "StopsView" build the same expression from the line item's
        /// ordered Quantity, and "DeliveredStopsView" builds it from the supplement's DeliveredQty.
        /// Any other name adds no OrderQty column at all, leaving only IsFree and IsTaxable.
        /// </summary>
        internal List<OrderTotal> GetTotalQty(string salesOrderSupId, string viewName)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            
            if (viewName == "TruckLoadingView")
            {
                // The quantity is divided by the conversion ratio of the unit joined as tur
                // through UnitOfMeasureId, so it is expressed in the line's chosen unit: Quantity
                // 24 with ratio 12 gives OrderQty 2, while a NULL or empty ratio leaves 24
                // unchanged.
                query.Append(" CASE WHEN ");
                query.Append(" tur.ConversionRatio IsNull Or tur.ConversionRatio = '' ");
                query.Append(" THEN ");
                query.Append(SalesOrderLineItemDB.m_sTableName);query.Append(".Quantity ");
                query.Append(" ELSE ");
                query.Append(" (");query.Append(SalesOrderLineItemDB.m_sTableName);query.Append(".Quantity / tur.ConversionRatio) ");
                query.Append(" END OrderQty, ");
            }
            else if (viewName == "StopsView")
            {
                query.Append(" CASE WHEN ");
                query.Append(" tur.ConversionRatio IsNull Or tur.ConversionRatio = '' ");
                query.Append(" THEN ");
                query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".Quantity ");
                query.Append(" ELSE ");
                query.Append(" ("); query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".Quantity / tur.ConversionRatio) ");
                query.Append(" END OrderQty, ");
            }
            else if (viewName == "DeliveredStopsView")
            {
                // Delivered quantities use the delivery unit joined as dur through
                // DeliveryUnitOfMeasureId, so DeliveredQty 36 with ratio 12 gives 3.
                query.Append(" CASE WHEN ");
                query.Append(" dur.ConversionRatio IsNull Or dur.ConversionRatio = '' ");
                query.Append(" THEN ");
                query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveredQty ");
                query.Append(" ELSE ");
                query.Append(" ("); query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveredQty / dur.ConversionRatio) ");
                query.Append(" END OrderQty, ");
            }
            query.Append(SalesOrderLineItemDB.m_sTableName);query.Append(".IsFree, ");
            // SalesTaxCode is left-joined, so a line with no tax code still appears, with
            // IsTaxable NULL.
            query.Append(SalesTaxCodeDB.m_sTableName); query.Append(".IsTaxable As IsTaxable ");
            query.Append(" FROM ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(" JOIN ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(" ON ");
            query.Append(SalesOrderLineItemDB.m_sTableName);query.Append(".Id =");query.Append(SOLineItemSupTblDB.m_sTableName);query.Append(".SalesOrderLineItemId ");
            query.Append(" And ");
            // The supplement header id is checked here in the join condition and again in the
            // Where clause; either check alone restricts the rows to that header.
            query.Append(SOLineItemSupTblDB.m_sTableName);query.Append($".SalesOrderSupId = '{EscapeSqlText(salesOrderSupId)}' ");
            query.Append(" JOIN ");
            query.Append(ItemDB.m_sTableName);
            query.Append(" ON ");
            query.Append(ItemDB.m_sTableName);query.Append(".ID=");query.Append(SalesOrderLineItemDB.m_sTableName);query.Append(".ItemId ");
            query.Append(" Left JOIN ");
            query.Append(SalesTaxCodeDB.m_sTableName);
            query.Append(" ON ");
            query.Append(SalesTaxCodeDB.m_sTableName);query.Append(".ID=");query.Append(SalesOrderLineItemDB.m_sTableName);query.Append(".SalesTaxCodeId ");
            // Each unit table is joined twice under different aliases, du and dur for the delivery
            // unit and tu and tur for the loading unit, so one line can carry two different
            // conversions.
            query.Append(" Left JOIN ");
            query.Append(UnitOfMeasureDB.m_sTableName); query.Append(" du ON ");
            query.Append("du.ID=");query.Append(SOLineItemSupTblDB.m_sTableName);query.Append(".DeliveryOverrideUOMSetId ");
            query.Append(" Left JOIN ");
            query.Append(UnitOfMeasureRelatedUnitDB.m_sTableName); query.Append(" dur ON ");
            query.Append("dur.ID=");query.Append(SOLineItemSupTblDB.m_sTableName);query.Append(".DeliveryUnitOfMeasureId ");
            query.Append(" Left JOIN ");
            query.Append(UnitOfMeasureDB.m_sTableName); query.Append(" tu ON ");
            query.Append("tu.ID=");query.Append(SOLineItemSupTblDB.m_sTableName);query.Append(".OverrideUOMSetId ");
            query.Append(" Left JOIN ");
            query.Append(UnitOfMeasureRelatedUnitDB.m_sTableName); query.Append(" tur ON ");
            query.Append("tur.ID=");query.Append(SOLineItemSupTblDB.m_sTableName);query.Append(".UnitOfMeasureId ");
            query.Append(" Where ");
            // Only the deleted filter applies to supplement lines here; item activity and sites
            // are not checked, unlike in the delivery grid queries.
            query.Append(IsDeleted0Col(" ", SOLineItemSupTblDB.m_sTableName));
            query.Append(" And ");
            query.Append(SOLineItemSupTblDB.m_sTableName);query.Append($".SalesOrderSupId = '{EscapeSqlText(salesOrderSupId)}' "); 
            query.Append(";");

            return SalesOrderLineItemDB.ExecuteCommand<OrderTotal>(query.ToString());
        }

        /// <summary>
        /// Returns per-line money and quantity figures for one supplement header. For
        /// "TruckLoadingDetailsView", Gross and Total are both LoadingQty times OrderRate and
        /// LoadedQty is the raw LoadingQty. For every other view name they are DeliveredQty times
        /// DeliveredRate, and both quantities are converted by their units' ratios. The joins and
        /// filters match GetTotalQty.
        /// </summary>
        internal List<OrderTotal> GetTruckLoadingDeliveryTotal(string salesOrderSupId, string viewName)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            if (viewName == "TruckLoadingDetailsView")
            {
                query.Append("("); query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".LoadingQty ");
                query.Append(" * "); query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".OrderRate ");
                query.Append(" ) As Gross, ");
                query.Append("("); query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".LoadingQty ");
                query.Append(" * "); query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".OrderRate ");
                query.Append(" ) As Total, ");
                query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".LoadingQty As LoadedQty, ");
            }
            else
            {
                // Gross and Total use the stored DeliveredQty before any unit conversion, while
                // the DeliveredQty column below is divided by its ratio: DeliveredQty 24, rate 2
                // and ratio 12 give Gross 48 but DeliveredQty 2.
                query.Append("("); query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveredQty ");
                query.Append(" * "); query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveredRate ");
                query.Append(" ) As Gross, ");
                query.Append("("); query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveredQty ");
                query.Append(" * "); query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveredRate ");
                query.Append(" ) As Total, ");
                // LoadedQty converts through tur and DeliveredQty through dur, and each falls back
                // to its unconverted value when its ratio is NULL or empty.
                query.Append(" CASE WHEN ");
                query.Append(" tur.ConversionRatio IsNull Or tur.ConversionRatio = '' ");
                query.Append(" THEN ");
                query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".LoadingQty ");
                query.Append(" ELSE ");
                query.Append(" ("); query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".LoadingQty / tur.ConversionRatio) ");
                query.Append(" END LoadedQty, ");
                query.Append(" CASE WHEN ");
                query.Append(" dur.ConversionRatio IsNull Or dur.ConversionRatio = '' ");
                query.Append(" THEN ");
                query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveredQty ");
                query.Append(" ELSE ");
                query.Append(" ("); query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveredQty / dur.ConversionRatio) ");
                query.Append(" END DeliveredQty, ");
            }
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".IsFree, ");
            query.Append(SalesTaxCodeDB.m_sTableName); query.Append(".IsTaxable As IsTaxable ");
            query.Append(" FROM ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(" JOIN ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(" ON ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".Id ="); query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".SalesOrderLineItemId ");
            query.Append(" And ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append($".SalesOrderSupId = '{EscapeSqlText(salesOrderSupId)}' ");
            query.Append(" JOIN ");
            query.Append(ItemDB.m_sTableName);
            query.Append(" ON ");
            query.Append(ItemDB.m_sTableName); query.Append(".ID="); query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".ItemId ");
            query.Append(" Left JOIN ");
            query.Append(SalesTaxCodeDB.m_sTableName);
            query.Append(" ON ");
            query.Append(SalesTaxCodeDB.m_sTableName); query.Append(".ID="); query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".SalesTaxCodeId ");
            query.Append(" Left JOIN ");
            query.Append(UnitOfMeasureDB.m_sTableName); query.Append(" du ON ");
            query.Append("du.ID="); query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveryOverrideUOMSetId ");
            query.Append(" Left JOIN ");
            query.Append(UnitOfMeasureRelatedUnitDB.m_sTableName); query.Append(" dur ON ");
            query.Append("dur.ID="); query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveryUnitOfMeasureId ");
            query.Append(" Left JOIN ");
            query.Append(UnitOfMeasureDB.m_sTableName); query.Append(" tu ON ");
            query.Append("tu.ID="); query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".OverrideUOMSetId ");
            query.Append(" Left JOIN ");
            query.Append(UnitOfMeasureRelatedUnitDB.m_sTableName); query.Append(" tur ON ");
            query.Append("tur.ID="); query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".UnitOfMeasureId ");
            query.Append(" Where ");
            query.Append(IsDeleted0Col(" ", SOLineItemSupTblDB.m_sTableName));
            query.Append(" And ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append($".SalesOrderSupId = '{EscapeSqlText(salesOrderSupId)}' ");
            query.Append(";");

            return SalesOrderLineItemDB.ExecuteCommand<OrderTotal>(query.ToString());
        }
        /// <summary>
        /// Returns every delivery row for one sales order, with no status filter, paging or Order
        /// By, so rows arrive in whatever order the database yields. Unlike GetOrderForDelivery, it
        /// reads units, site, tax code and OrderRate from the line item itself and matches
        /// PriceLevel on the line item's PriceLevelId. It also keeps lines whose inventory site is
        /// missing, deleted or inactive.
        /// </summary>
        internal List<DeliveryGridProperty> GetOrderForDeliveryItems(string salesOrderId)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".ID As SalesOrderLineItemId, ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".ItemId As ItemId, ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".IsFree, ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".UnitOfMeasureId , ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".OverrideUOMSetId , ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".RadiusLineNumber , ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".InventorySiteId , ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".InventorySiteIdentifier , ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".InventorySite , ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".Rate As OrderRate, ");
            // Price comes from the supplement's DeliveredRate while OrderRate is the line item's
            // Rate, so the two can differ on one row.
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveredRate As Price, ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".PriceLevelId, ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".SalesTaxCode, ");
            query.Append(SalesOrderLineItemDB.m_sTableName); query.Append(".SalesTaxCodeId, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".PriceLevelId As SupPriceLevelId, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveryOverrideUOMSetId , ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveryUnitOfMeasureId , ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".OrderQty, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".LoadingQty, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveredQty, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveryQuantityNotes, ");
            query.Append(SOLineItemSupTblDB.m_sTableName); query.Append(".DeliveryPriceNotes ");
            query.Append(" FROM ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(" Join ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(" On ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(".SalesOrderLineItemId= ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".ID ");
            // The order filter sits on the line item inside the join condition, and with no Where
            // clause it is the only restriction to the chosen order.
            query.Append(" And ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append($".SalesOrderId = '{EscapeSqlText(salesOrderId)}'");
            query.Append(" Join ");
            query.Append(SalesOrderSupTblDB.m_sTableName);
            query.Append(" On ");
            query.Append(SalesOrderSupTblDB.m_sTableName);
            query.Append(".ID= ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(".SalesOrderSupId ");
            // The supplement header join contributes no columns; it only removes lines whose
            // header or supplement line is marked deleted.
            query.Append(IsDeleted0Col(" And ", SalesOrderSupTblDB.m_sTableName));
            query.Append(IsDeleted0Col(" And ", SOLineItemSupTblDB.m_sTableName));
            query.Append(" Join ");
            query.Append(ItemDB.m_sTableName);
            query.Append(" On ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".Id = ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".ItemId");
            query.Append(IsDeleted0Col(" And ", ItemDB.m_sTableName));
            query.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
            // PriceLevel adds no columns, but as an inner join it drops a line whose PriceLevelId
            // has no matching row.
            query.Append(" Join ");
            query.Append(PriceLevelDB.m_sTableName);
            query.Append(" On ");
            query.Append(PriceLevelDB.m_sTableName);
            query.Append(".ID = ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".PriceLevelId ");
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
            // The site filters sit inside the left join's On clause, so a deleted or inactive site
            // just yields no match instead of removing the line.
            query.Append(" Left Join ");
            query.Append(InventorySiteDB.m_sTableName);
            query.Append(" On ");
            query.Append(InventorySiteDB.m_sTableName);
            query.Append(".ID= ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".InventorySiteId");
            query.Append(IsDeleted0Col(" And ", InventorySiteDB.m_sTableName));
            query.Append(IsActive1Col(" And ", InventorySiteDB.m_sTableName));
            query.Append(";");
            return SalesOrderDB.ExecuteCommand<DeliveryGridProperty>(query.ToString());
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal without
        /// ending it, turning O'Brien into O''Brien. A null input returns null, which string
        /// interpolation renders as empty text between the quotes. Double quotes are left alone,
        /// which is why ValidateTruckLoadingItem escapes its column name separately.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
