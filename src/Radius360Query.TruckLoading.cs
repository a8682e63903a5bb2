/*
 * Builds SQL text for a customer's price list, a count of rows waiting to sync, and the truck
 * loading, stops and loading detail grids, then runs it through the static DB helper classes and
 * returns typed rows. Each query is assembled with a StringBuilder from the static m_sTableName
 * fields, and soft-delete and active filters come from IsDeleted0Col and IsActive1Col. Text values
 * supplied by the caller are placed inside single-quoted literals after EscapeSqlLiteral. Ship
 * date ranges are turned into tick integers with LQDate and compared against lShipDate, and paging
 * uses LIMIT and OFFSET. The methods share no instance state and need no particular call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Expression = System.Linq.Expressions.Expression;
using Microsoft.Maui.Graphics;
using Calendar = System.Globalization.Calendar;
using LQDate = BelraTro.Helpers.LQDate;
using BelraTro.Models;

namespace BelraTro
{
    using static MainLib;
    using static MainDefinitions;

    public partial class Radius360Query : DynamicGrid
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal, so a'b
        /// becomes a''b. A null value stays null, and string interpolation writes it as empty text,
        /// which gives the literal ''.
        /// </summary>
        private static string EscapeSqlLiteral(string value) => value?.Replace("'", "''");

        #region << CustomerPriceList >>
        /// <summary>
        /// Returns price list rows for the customer, sales rep, item, price level and unit filters,
        /// newest TimeModified first. Any filter passed as null or empty is left out of the WHERE
        /// clause. Both price columns are multiplied by unitOfMeasureRatio so prices are shown per
        /// chosen unit. If building or running the query throws, the error is logged and null is
        /// returned rather than an empty list.
        /// </summary>
        public List<CustomerPriceMod> GetCustomerPriceList(string customerId, string sRepId, string itemId, string priceLevelId = "", string unitOfMeasureId = "", string overrideUOMSetId = "", double unitOfMeasureRatio = 1)
        {
            // Stays null unless ExecuteCommand returns, so callers must handle a null result after
            // a failure.
            List<CustomerPriceMod> list = null;

            try
            {
                StringBuilder Qry = new StringBuilder();

                Qry.Append("SELECT ");
                Qry.Append(PriceLevelDB.m_sTableName);
                Qry.Append(".ID As PriceLevelId,  ");
                Qry.Append(CustomerPriceListDB.m_sTableName);
                Qry.Append(".UnitOfMeasureId, ");
                Qry.Append(CustomerPriceListDB.m_sTableName);
                Qry.Append(".OverrideUOMSetId, ");
                Qry.Append(PriceLevelDB.m_sTableName);
                Qry.Append(".Name As PriceLevelName, ");
                // PriceLevelPrice is display text: the price level name, then '- $', then the
                // scaled price formatted by printf with Radius360XGlobal.roundUpDigit decimals.
                // With 2 digits, name Retail, last sold price 3.5 and ratio 12, the text is
                // Retail- $42.00.
                Qry.Append(" (");
                Qry.Append(PriceLevelDB.m_sTableName);
                Qry.Append(".Name  ");
                Qry.Append(" ||'- $'|| ");
                Qry.Append($" Printf('%.{Radius360XGlobal.roundUpDigit}f',");
                // The price level id decides the join chosen further down: a non-empty id that
                // differs from the Guid.Empty text counts as a real level. The SELECT text written
                // in each branch is the same.
                if (!string.IsNullOrEmpty(priceLevelId) && priceLevelId != Guid.Empty.ToString())
                {
                    Qry.Append("(");
                    Qry.Append(CustomerPriceListDB.m_sTableName);
                    // The ratio is written with the invariant number format, so it always uses a
                    // decimal point. With the default ratio of 1 the text is plain "1".
                    Qry.Append($".CustomerLastSoldPrice * {unitOfMeasureRatio.ToString(System.Globalization.CultureInfo.InvariantCulture)})) ");
                }
                else
                {
                    Qry.Append("(");
                    Qry.Append(CustomerPriceListDB.m_sTableName);
                    Qry.Append($".CustomerLastSoldPrice * {unitOfMeasureRatio.ToString(System.Globalization.CultureInfo.InvariantCulture)})) ");
                }
                Qry.Append(") As PriceLevelPrice, ");
                Qry.Append(" ( ");
                Qry.Append(CustomerPriceListDB.m_sTableName);
                // Unlike PriceLevelPrice, this column keeps the scaled numeric value without
                // formatting, so 3.5 with ratio 12 gives 42.
                Qry.Append($".CustomerLastSoldPrice * {unitOfMeasureRatio.ToString(System.Globalization.CultureInfo.InvariantCulture)}  ");
                Qry.Append(") As CustomerLastSoldPrice ");
                Qry.Append(" FROM ");
                Qry.Append(CustomerPriceListDB.m_sTableName);
                Qry.Append(" Join ");
                Qry.Append(PriceLevelDB.m_sTableName);
                Qry.Append(" On ");
                Qry.Append(PriceLevelDB.m_sTableName);
                Qry.Append(".ID =");
                Qry.Append(CustomerPriceListDB.m_sTableName);
                Qry.Append(".PriceLevelId");

                // With a real price level, rows are kept only when PriceLevelPerItem has an entry
                // for the same item and level. Otherwise the Item join keeps rows whose item is
                // active and not deleted and whose UnitOfMeasureId equals the price row's
                // OverrideUOMSetId.
                if (!string.IsNullOrEmpty(priceLevelId) && priceLevelId != Guid.Empty.ToString())
                {
                    Qry.Append(" Join ");
                    Qry.Append(PriceLevelPerItemDB.m_sTableName);
                    Qry.Append(" On ");
                    Qry.Append(PriceLevelPerItemDB.m_sTableName);
                    Qry.Append(".ItemId =");
                    Qry.Append(CustomerPriceListDB.m_sTableName);
                    Qry.Append(".ItemId");
                    Qry.Append(" And ");
                    Qry.Append(PriceLevelPerItemDB.m_sTableName);
                    Qry.Append(".PriceLevelId =");
                    Qry.Append(CustomerPriceListDB.m_sTableName);
                    Qry.Append(".PriceLevelId");
                }
                else
                {
                    Qry.Append(" Join ");
                    Qry.Append(ItemDB.m_sTableName);
                    Qry.Append(" On ");
                    Qry.Append(ItemDB.m_sTableName);
                    Qry.Append(".Id =");
                    Qry.Append(CustomerPriceListDB.m_sTableName);
                    Qry.Append(".ItemId");
                    Qry.Append(" And ");
                    Qry.Append(ItemDB.m_sTableName);
                    Qry.Append(".UnitOfMeasureId =");
                    Qry.Append(CustomerPriceListDB.m_sTableName);
                    Qry.Append(".OverrideUOMSetId");
                    Qry.Append(IsDeleted0Col(" And ", ItemDB.m_sTableName));
                    Qry.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
                }

                // The first condition is given an empty prefix so the WHERE clause does not start
                // with And. Every later condition brings its own " And ".
                Qry.Append(" Where ");
                Qry.Append(IsDeleted0Col("", CustomerPriceListDB.m_sTableName));
                Qry.Append(IsDeleted0Col(" And ", PriceLevelDB.m_sTableName));
                Qry.Append(IsActive1Col(" And ", PriceLevelDB.m_sTableName));

                // Each optional filter is added only when its argument is non-empty. This check
                // tests just null or empty, so the Guid.Empty text for the price level is still
                // written as a filter at the PriceLevelId condition.
                if (!string.IsNullOrEmpty(customerId))
                {
                    Qry.Append(" And ");
                    Qry.Append(CustomerPriceListDB.m_sTableName);
                    Qry.Append($".CustomerId='{EscapeSqlLiteral(customerId)}' ");
                }
                if (!string.IsNullOrEmpty(sRepId))
                {
                    Qry.Append(" And ");

                    Qry.Append(CustomerPriceListDB.m_sTableName);
                    Qry.Append($".SalesRepId='{EscapeSqlLiteral(sRepId)}' ");
                }
                if (!string.IsNullOrEmpty(itemId))
                {
                    Qry.Append(" And ");

                    Qry.Append(CustomerPriceListDB.m_sTableName);
                    Qry.Append($".ItemId='{EscapeSqlLiteral(itemId)}' ");
                }
                if (!string.IsNullOrEmpty(priceLevelId))
                {
                    Qry.Append(" And ");

                    Qry.Append(CustomerPriceListDB.m_sTableName);
                    Qry.Append($".PriceLevelId='{EscapeSqlLiteral(priceLevelId)}' ");
                }
                if (!string.IsNullOrEmpty(overrideUOMSetId))
                {
                    Qry.Append(" And ");

                    Qry.Append(CustomerPriceListDB.m_sTableName);
                    Qry.Append($".OverrideUOMSetId='{EscapeSqlLiteral(overrideUOMSetId)}' ");
                }
                if (!string.IsNullOrEmpty(unitOfMeasureId))
                {
                    Qry.Append(" And ");

                    Qry.Append(CustomerPriceListDB.m_sTableName);
                    Qry.Append($".UnitOfMeasureId='{EscapeSqlLiteral(unitOfMeasureId)}' ");
                }
                Qry.Append(" Order By ");
                // strftime orders by year first, so the formatted text sorts in true time order.
                Qry.Append("strftime('%Y-%m-%d %H:%M:%S',  ");
                Qry.Append(CustomerPriceListDB.m_sTableName);
                Qry.Append(".TimeModified) Desc ");
                Qry.Append(";");

                // The query text is sent as one statement through CustomerPriceListDB, and the
                // rows come back as CustomerPriceMod.
                list = CustomerPriceListDB.ExecuteCommand<CustomerPriceMod>(Qry.ToString());
            }

            catch (Exception ex)
            {
                // The log entry records the declaring type and method name found by reflection.
                // The exception is not rethrown, so the method falls through and returns list.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            return list;
        }
        #endregion

        #region << Sync Pending Count >>
        /// <summary>
        /// Counts the rows of the named table that are not deleted and have SyncPending = 1. The
        /// name is written unquoted, both as the FROM target and as the column qualifier, so it
        /// must be an existing table that has IsDeleted and SyncPending columns.
        /// </summary>
        internal int GetSyncPendingCount(string m_sTableName)
        {
            StringBuilder Qry = new StringBuilder();
            Qry.Append("SELECT ");
            Qry.Append("Count(*) ");
            Qry.Append(" FROM ");
            Qry.Append(m_sTableName);
            Qry.Append(" Where ");
            Qry.Append(IsDeleted0Col("", m_sTableName));
            Qry.Append(" And ");
            Qry.Append(m_sTableName);
            Qry.Append(".SyncPending = 1 ");
            Qry.Append(";");

            // The column key passed here must match the unaliased select expression Count(*)
            // exactly, because no alias is given. The query runs through OrderGuideItemDB whatever
            // table is counted.
            return OrderGuideItemDB.ExecuteSingleIntColumnRow(Qry.ToString(), "Count(*)");

        }
        #endregion

        #region All Get Methods for Truck Loading

        /// <summary>
        /// Returns one page of orders for the given ship method whose ship date falls within
        /// fromDate to the end of toDate's day and whose supplementary status is Picked,
        /// PartiallyLoaded, Loaded or Over. The customer is left-joined, so an order keeps its row
        /// even when its customer is missing, deleted or inactive, with the customer columns then
        /// null.
        /// </summary>
        internal List<TruckLoadingGridProperty> GetOrderForTruckLoading(int from, int pageSize, DateTime fromDate, DateTime toDate, string searchBarText, string shipMethodId)
        {
            StringBuilder Qry = new StringBuilder();
            Qry.Append("SELECT ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".RadiusOrderNumber,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".ReferenceNumber,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".ID As SalesOrderId,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".TaxItemId As TaxItemId,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".TaxItem As TaxName,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".TaxPercent As TaxPercent,");
            Qry.Append(SalesOrderSupTblDB.m_sTableName);
            Qry.Append(".ID As SalesOrderSupId, ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".Status, ");
            // Stage 2 reads Picked and any other stage reads Pending. SyncPending 0 reads Synced,
            // and any other value, including NULL, reads Pending.
            Qry.Append(" CASE WHEN ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".Stage = 2 THEN 'Picked' ELSE 'Pending' END PickingStatus,");
            Qry.Append(" CASE WHEN ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".SyncPending = 0 THEN 'Synced' ELSE 'Pending' END SyncStatus,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".ItemCount,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".ItemQuantity As TotalSOQty,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".TotalAmount As TotalAmount,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".Subtotal As GrossTotal,");
            Qry.Append(CustomerDB.m_sTableName);
            Qry.Append(".ID As CustomerId,");
            Qry.Append(CustomerDB.m_sTableName);
            Qry.Append(".Name As CustomerName,");
            Qry.Append(CustomerDB.m_sTableName);
            Qry.Append(".AccountNumber As CustomerAccount, ");
            Qry.Append(CustomerDB.m_sTableName);
            Qry.Append(".ShippingAddress, ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".PONumber as PONumber, ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".RepNotes, ");
            // ShipDate is formatted as month-day-year text. TxnDate and CreateDate are both
            // formatted from the same Date column.
            Qry.Append("strftime('%m-%d-%Y',  ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".ShipDate) As ShipDate, ");
            Qry.Append("strftime('%m-%d-%Y %H:%M:%S',  ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".Date) As TxnDate, ");
            Qry.Append("strftime('%m-%d-%Y %H:%M:%S',  ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".Date) As CreateDate, ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".SalesRepId, ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".TotalAmount As Amount, ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".OrdType ");
            
            Qry.Append(" FROM ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(" JOIN ");
            Qry.Append(SalesOrderSupTblDB.m_sTableName);
            Qry.Append(" ON ");
            Qry.Append(SalesOrderSupTblDB.m_sTableName);
            Qry.Append(".SalesOrderId =");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".ID ");
            // These conditions sit in the ON clause of an inner join, so orders whose
            // supplementary row is deleted or has status 10 drop out entirely.
            Qry.Append(IsDeleted0Col("And", SalesOrderSupTblDB.m_sTableName));
            Qry.Append(" And ");
            Qry.Append(SalesOrderSupTblDB.m_sTableName);
            Qry.Append($".Status != {10} ");
            // On this left join the deleted and active checks only decide whether customer columns
            // are filled. They do not remove the order.
            Qry.Append(" Left JOIN ");
            Qry.Append(CustomerDB.m_sTableName);
            Qry.Append(" ON ");
            Qry.Append(CustomerDB.m_sTableName);
            Qry.Append(".ID=");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".CustomerId ");
            Qry.Append(IsDeleted0Col("And", CustomerDB.m_sTableName));
            Qry.Append(IsActive1Col(" And ", CustomerDB.m_sTableName));
            Qry.Append(" WHERE ");
            Qry.Append(SalesOrderSupTblDB.m_sTableName);
            Qry.Append(".Status In (");
            // Each enum value is written as a plain decimal integer, so the IN list compares
            // numbers with the stored status.
            int pickedStatusInInt = (int)TruckLoadOrderStatus.Picked;
            Qry.Append(pickedStatusInInt.ToString("D"));
            Qry.Append(", ");
            int partiallyStatusInInt = (int)TruckLoadOrderStatus.PartiallyLoaded;
            Qry.Append(partiallyStatusInInt.ToString("D"));
            Qry.Append(", ");
            int loadedStatusInInt = (int)TruckLoadOrderStatus.Loaded;
            Qry.Append(loadedStatusInInt.ToString("D"));
            Qry.Append(", ");
            int overStatusInInt = (int)TruckLoadOrderStatus.Over;
            Qry.Append(overStatusInInt.ToString("D"));
            Qry.Append(")");
            // Moves the upper bound to the last tick of toDate's day. With toDate at 10 March
            // 00:00 the bound is 10 March 23:59:59.9999999. The "u" format keeps only whole
            // seconds, so the text passed on is 23:59:59, and the range stays inclusive of the
            // whole day.
            var addedDateTime = toDate.AddDays(1).AddTicks(-1);
            Qry.Append(" And ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".lShipDate >= ");
            // Both bounds are formatted with "u" and converted by LQDate into Int64 ticks, which
            // are compared numerically against lShipDate.
            var fromLTDtm = LQDate.GetInt64TicksFromDateTime(fromDate.ToString("u"));
            Qry.Append(fromLTDtm.ToString("D"));
            Qry.Append(" And ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".lShipDate <= ");
            var toLTDtm = LQDate.GetInt64TicksFromDateTime(addedDateTime.ToString("u"));
            Qry.Append(toLTDtm.ToString("D"));
            Qry.Append(" And ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append($".ShipMethodId ='{EscapeSqlLiteral(shipMethodId)}' ");
            // from is a row offset, not a page number. With pageSize 20 and from 40, rows 41 to 60
            // of the result are returned.
            Qry.Append(" LIMIT ");
            Qry.Append(pageSize);
            Qry.Append(" OFFSET ");
            Qry.Append(from);
            Qry.Append(";");

            return SalesOrderDB.ExecuteCommand<TruckLoadingGridProperty>(Qry.ToString());
        }

        /// <summary>
        /// Counts the line rows of one supplementary order whose ItemId has no matching Item ID.
        /// When isGetPriceList is true, it counts the rows whose PriceLevelId has no matching
        /// PriceLevel ID instead. A result of 0 means every line's reference was found.
        /// </summary>
        internal int GetProductOrPriceLavelItemIsExist(string salesOrderSupId, bool isGetPriceList = false)
        {
            StringBuilder Qry = new StringBuilder();
            Qry.Append("SELECT ");
            Qry.Append(SOLineItemSupTblDB.m_sTableName);
            Qry.Append(".ItemId, ");
            Qry.Append(SOLineItemSupTblDB.m_sTableName);
            Qry.Append(".PriceLevelId ");
            Qry.Append(" FROM ");
            Qry.Append(SOLineItemSupTblDB.m_sTableName);
            Qry.Append(" WHERE ");
            if (isGetPriceList)
            {
                Qry.Append(SOLineItemSupTblDB.m_sTableName);
                Qry.Append(".PriceLevelId ");
                Qry.Append(" Not In (");
                Qry.Append("SELECT ID FROM ");
                Qry.Append(PriceLevelDB.m_sTableName);
                Qry.Append(" ) ");
            }
            else
            {
                Qry.Append(SOLineItemSupTblDB.m_sTableName);
                Qry.Append(".ItemId ");
                Qry.Append(" Not In (");
                Qry.Append("SELECT ID FROM ");
                Qry.Append(ItemDB.m_sTableName);
                Qry.Append(") ");
            }
            // The order filter is added after either NOT IN branch, so it applies to both checks.
            // The id is escaped and quoted like the other literals.
            Qry.Append(" And ");
            Qry.Append(SOLineItemSupTblDB.m_sTableName);
            Qry.Append(".SalesOrderSupId ='");
            Qry.Append(EscapeSqlLiteral(salesOrderSupId));
            Qry.Append("'");
            Qry.Append(";");

            // The matching rows are fetched and counted in memory with LINQ Count, not with COUNT
            // in SQL.
            List<SOLineItemSupTbl> sylst = SOLineItemSupTblDB.ExecuteCommand<SOLineItemSupTbl>(Qry.ToString());
            return sylst.Count();
        }
        /// <summary>
        /// Returns orders for the stops grid with the given ship method, supplementary status 13,
        /// 14 or Returned, and ship date within the same inclusive range as
        /// GetOrderForTruckLoading. The customer join is an inner join, so orders whose customer is
        /// missing, deleted or inactive are dropped. A non-empty searchBarText filters on customer
        /// name, and isAll returns every match without paging.
        /// </summary>
        internal List<StopsGridProperty> GetOrderForStops(int from, int pageSize, DateTime fromDate, DateTime toDate, string searchBarText, string shipMethodId, bool isAll = false)
        {
            StringBuilder Qry = new StringBuilder();
            Qry.Append("SELECT ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".RadiusOrderNumber,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".ReferenceNumber,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".CustomerId, ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".ID As SalesOrderId,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".TaxItemId As TaxItemId,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".TaxPercent As TaxPercent,");
            Qry.Append(SalesOrderSupTblDB.m_sTableName);
            Qry.Append(".ID As SalesOrderSupId, ");
            Qry.Append(" CASE WHEN ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".Stage = 2 THEN 'Picked' ELSE 'Pending' END PickingStatus,");
            Qry.Append(" CASE WHEN ");
            Qry.Append(SalesOrderDB.m_sTableName);
            // This test is the reverse of the one in GetOrderForTruckLoading. Only SyncPending 1
            // reads Pending, so a NULL or any other value reads Synced here.
            Qry.Append(".SyncPending = 1 THEN 'Pending' ELSE 'Synced' END SyncStatus,");
            Qry.Append(" CASE WHEN ");
            Qry.Append(SalesOrderSupTblDB.m_sTableName);
            // RowColorStatus is 7 when the supplementary status is 13 and 8 for every other status
            // allowed by the IN list.
            Qry.Append(".Status = 13 THEN 7 ELSE 8 END RowColorStatus,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".ItemCount,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".ItemQuantity As TotalSOQty,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".Subtotal As Amount,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".TotalAmount As Amount,");
            Qry.Append(CustomerDB.m_sTableName);
            Qry.Append(".Name As CustomerName,");
            Qry.Append(CustomerDB.m_sTableName);
            Qry.Append(".AccountNumber As CustomerAccount, ");
            Qry.Append(CustomerDB.m_sTableName);
            Qry.Append(".ShippingAddress As CustomerAddress, ");
            Qry.Append(CustomerDB.m_sTableName);
            Qry.Append(".PreferredPaymentMethodId As PaymentMethodId,");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".PONumber as PONumber, ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".RepNotes, ");
            Qry.Append("strftime('%m-%d-%Y',  ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".ShipDate) As ShipDate, ");
            Qry.Append("strftime('%m-%d-%Y %H:%M:%S',  ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".Date) As TxnDate, ");
            Qry.Append("strftime('%m-%d-%Y %H:%M:%S',  ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".Date) As CreateDate, ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".SalesRepId, ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".TotalAmount As Total, ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".OrdType ");
            Qry.Append(" FROM ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(" JOIN ");
            Qry.Append(SalesOrderSupTblDB.m_sTableName);
            Qry.Append(" ON ");
            Qry.Append(SalesOrderSupTblDB.m_sTableName);
            Qry.Append(".SalesOrderId =");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".ID ");
            Qry.Append(IsDeleted0Col("And", SalesOrderSupTblDB.m_sTableName));
            Qry.Append(" And ");
            Qry.Append(SalesOrderSupTblDB.m_sTableName);
            Qry.Append($".Status != {10} ");
            Qry.Append(" JOIN ");
            Qry.Append(CustomerDB.m_sTableName);
            Qry.Append(" ON ");
            Qry.Append(CustomerDB.m_sTableName);
            Qry.Append(".ID=");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".CustomerId ");
            Qry.Append(IsDeleted0Col("And", CustomerDB.m_sTableName));
            Qry.Append(IsActive1Col(" And ", CustomerDB.m_sTableName));
            Qry.Append(" WHERE ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append($".ShipMethodId ='{EscapeSqlLiteral(shipMethodId)}' ");
            Qry.Append(" And ");
            Qry.Append(SalesOrderSupTblDB.m_sTableName);
            Qry.Append(".Status In (");
            // The variable is reused for each status value, so its name does not describe the last
            // two values appended.
            int partiallyLoadedStatus = 13;
            Qry.Append(partiallyLoadedStatus);
            Qry.Append(", ");
            partiallyLoadedStatus = 14;
            Qry.Append(partiallyLoadedStatus.ToString("D"));
            Qry.Append(", ");
            partiallyLoadedStatus = (int)TruckLoadOrderStatus.Returned;
            Qry.Append(partiallyLoadedStatus.ToString("D"));
            Qry.Append(")");
            var addedDateTime = toDate.AddDays(1).AddTicks(-1);
            Qry.Append(" And ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".lShipDate >= ");
            var fromLTDtm = LQDate.GetInt64TicksFromDateTime(fromDate.ToString("u"));
            Qry.Append(fromLTDtm.ToString("D"));
            Qry.Append(" And ");
            Qry.Append(SalesOrderDB.m_sTableName);
            Qry.Append(".lShipDate <= ");
            var toLTDtm = LQDate.GetInt64TicksFromDateTime(addedDateTime.ToString("u"));
            Qry.Append(toLTDtm.ToString("D"));
            // LIKE with a leading and trailing % matches the search text anywhere in the customer
            // name. Quotes are escaped, but % or _ typed into the search still act as LIKE
            // wildcards.
            if (!string.IsNullOrEmpty(searchBarText))
            {
                Qry.Append(" And ");
                Qry.Append(CustomerDB.m_sTableName);
                Qry.Append($".Name LIKE '%{EscapeSqlLiteral(searchBarText)}%' ");
            }
            // When isAll is true, from and pageSize are ignored and the whole result is returned.
            if (!isAll)
            {
                Qry.Append(" LIMIT ");
                Qry.Append(pageSize);
                Qry.Append(" OFFSET ");
                Qry.Append(from);
            }
            Qry.Append(";");

            return SalesOrderDB.ExecuteCommand<StopsGridProperty>(Qry.ToString());
        }

        /// <summary>
        /// Returns one page of sales order lines, with their supplementary loading data, item names
        /// and descriptions, ordered by LineNumber. The salesOrderId filter sits in the first join
        /// condition and is skipped when the id is empty, so lines of every order are returned
        /// then. Inner joins drop any line that lacks a non-deleted supplementary row, an active
        /// non-deleted item, or an active non-deleted inventory site.
        /// </summary>
        internal List<TruckLoadingDetailsGridProperty> GetOrderForTruckLoadingDetails(int from, int pageSize, string salesOrderId)
        {
            StringBuilder Qry = new StringBuilder();
            Qry.Append("SELECT ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".SalesOrderId As SalesOrderId, ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".ID As SalesOrderLineItemId, ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".ItemId As ItemId, ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".InventorySiteId As InventorySiteId, ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".OverrideUOMSetId, ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".UnitOfMeasureId, ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".Rate As OrderRate, ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".InventorySite As Warehouse, ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".InventorySiteIdentifier As InventorySiteIdentifier, ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".Quantity As OrderQty, ");
            Qry.Append(SOLineItemSupTblDB.m_sTableName);
            Qry.Append(".ID As SOLineItemSupTblId, ");
            Qry.Append(SOLineItemSupTblDB.m_sTableName);
            Qry.Append(".LoadingQty, ");
            Qry.Append(SOLineItemSupTblDB.m_sTableName);
            Qry.Append(".PickingQty, ");
            Qry.Append(SOLineItemSupTblDB.m_sTableName);
            Qry.Append(".TruckQuantityNotes As ReqNote, ");
            Qry.Append(SOLineItemSupTblDB.m_sTableName);
            Qry.Append(".OverrideUOMSetId As TruckLoadOverrideUOMSetId, ");
            Qry.Append(SOLineItemSupTblDB.m_sTableName);
            Qry.Append(".UnitOfMeasureId As TruckLoadUnitOfMeasureId, ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".BackOrderQty As BackOrderQty, ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".BackQtyResposeNote As BackQtyResposeNote, ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".IsFree, ");
            Qry.Append(ItemDB.m_sTableName);
            Qry.Append(".Name As Name, ");
            Qry.Append(ItemDB.m_sTableName);
            Qry.Append(".FullName As FullName, ");
            // Description is SalesDescription alone when PartNumber is NULL or empty, and
            // otherwise SalesDescription followed by ' BIN# ' and the part number. For example,
            // Widget with part A7 becomes Widget BIN# A7.
            Qry.Append(" CASE WHEN ");
            Qry.Append(ItemDB.m_sTableName);
            Qry.Append(".PartNumber ");
            Qry.Append(" IsNull Or Item.PartNumber = '' ");
            Qry.Append(" THEN ");
            Qry.Append(ItemDB.m_sTableName);
            Qry.Append(".SalesDescription ");
            Qry.Append(" ELSE ");
            Qry.Append(ItemDB.m_sTableName);
            Qry.Append(".SalesDescription ");
            Qry.Append(" || ' BIN# ' || ");
            Qry.Append(ItemDB.m_sTableName);
            Qry.Append(".PartNumber ");
            Qry.Append(" END Description, ");
            // Approval is the constant text 'false' on every row.
            Qry.Append("'false' As Approval ");

            Qry.Append(" FROM ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(" Join ");
            Qry.Append(SalesOrderSupTblDB.m_sTableName);
            Qry.Append(" On ");
            Qry.Append(SalesOrderSupTblDB.m_sTableName);
            Qry.Append(".SalesOrderId= ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".SalesOrderId");
            if (!string.IsNullOrEmpty(salesOrderId))
            {
                Qry.Append(" And ");
                Qry.Append(SalesOrderSupTblDB.m_sTableName);
                Qry.Append($".SalesOrderId = '{EscapeSqlLiteral(salesOrderId)}'");
            }
            Qry.Append(" Join ");
            Qry.Append(SOLineItemSupTblDB.m_sTableName);
            Qry.Append(" On ");
            Qry.Append(SOLineItemSupTblDB.m_sTableName);
            Qry.Append(".SalesOrderSupId = ");
            Qry.Append(SalesOrderSupTblDB.m_sTableName);
            Qry.Append(".ID ");
            // The deleted checks for the supplementary tables sit in the join conditions, so a
            // deleted supplementary order or line removes the line from the result.
            Qry.Append(IsDeleted0Col(" And ", SalesOrderSupTblDB.m_sTableName));
            Qry.Append(" And ");
            Qry.Append(SOLineItemSupTblDB.m_sTableName);
            Qry.Append(".SalesOrderLineItemId= ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".ID ");
            Qry.Append(IsDeleted0Col(" And ", SOLineItemSupTblDB.m_sTableName));
            Qry.Append(" Join ");
            Qry.Append(ItemDB.m_sTableName);
            Qry.Append(" On ");
            Qry.Append(ItemDB.m_sTableName);
            Qry.Append(".Id = ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".ItemId");
            // The ItemSite row is left-joined on both item and site, so a line with no matching
            // ItemSite row is still returned.
            Qry.Append(" Left Join ");
            Qry.Append(ItemSiteDB.m_sTableName);
            Qry.Append(" On ");
            Qry.Append(ItemSiteDB.m_sTableName);
            Qry.Append(".ItemId = ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".ItemId");
            Qry.Append(" And ");
            Qry.Append(ItemSiteDB.m_sTableName);
            Qry.Append(".InventorySiteId = ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".InventorySiteId ");
            Qry.Append(IsDeleted0Col(" And ", ItemSiteDB.m_sTableName));
            Qry.Append(" Join ");
            Qry.Append(InventorySiteDB.m_sTableName);
            Qry.Append(" On ");
            Qry.Append(InventorySiteDB.m_sTableName);
            Qry.Append(".ID= ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".InventorySiteId");
            Qry.Append(IsDeleted0Col(" And ", InventorySiteDB.m_sTableName));
            Qry.Append(IsActive1Col(" And ", InventorySiteDB.m_sTableName));
            Qry.Append(" Where ");
            // The item checks start the WHERE clause with an empty prefix. The condition text from
            // GetScriptForNotInSalesTaxAndDiscount is then appended after " And ".
            Qry.Append(IsDeleted0Col("", ItemDB.m_sTableName));
            Qry.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
            Qry.Append(GetScriptForNotInSalesTaxAndDiscount(" And ", ""));

            // Sorting by LineNumber before LIMIT and OFFSET keeps the pages in the order's line
            // sequence.
            Qry.Append(" Order By ");
            Qry.Append(SalesOrderLineItemDB.m_sTableName);
            Qry.Append(".LineNumber ");
            Qry.Append(" LIMIT ");
            Qry.Append(pageSize);
            Qry.Append(" OFFSET ");
            Qry.Append(from);
            Qry.Append(";");

            return SalesOrderDB.ExecuteCommand<TruckLoadingDetailsGridProperty>(Qry.ToString());
        }
        #endregion
    }
}
