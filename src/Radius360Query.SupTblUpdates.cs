/*
 * Builds SQL text with StringBuilder and runs it against a sales order's supplementary tables. It
 * has two reads that feed grids: orders for one ship method within a ship-date range, and a list
 * of drivers. The rest are updates to line-item and order rows. Several updates choose which
 * columns to set from a view-model name passed as viewName, so one method serves the truck
 * loading, delivery, payment and invoice screens. Several line-item updates call
 * UpdateSalesOrderSupStatus while building their own statement, so the order-level status and sync
 * flag are written first, as a separate statement. Text values are embedded through SqlText or
 * SqlTextList, doubles through FormattableString.Invariant, and every update logs its exceptions
 * through BaseViewModel.AppErrorLogs instead of passing them to the caller.
 */
using System.Text;
using BelraTro.Helpers;
using BelraTro.Models;
using static BelraTro.MainDefinitions;
using static BelraTro.MainLib;

namespace BelraTro;

/// <summary>
/// Custom SQL Reader
/// </summary>
public partial class Radius360Query : DynamicGrid
{
    #region Truck Manifest
    /// <summary>
    /// Returns one page of orders for a single ship method, filtered by supplementary-row status
    /// and by ship date. The select aliases (SalesOrderId, SalesOrderSupId, CustomerName,
    /// ShipMethod) name the columns that ExecuteCommand hands back as TrfGridProperty rows. No
    /// try/catch wraps this read, so any failure reaches the caller.
    /// </summary>
    internal List<TrfGridProperty> GetTrfOrder(int from, int pageSize, DateTime fromDate, DateTime toDate, string shipMethodId, string searchBarText, string fromView = "")
    {
        var query = new StringBuilder();

        //For Select The Required Column
        query.Append("SELECT ");
        query.Append(SalesOrderDB.m_sTableName);
        query.Append(".ID As SalesOrderId");
        query.Append(",");
        query.Append(SalesOrderSupTblDB.m_sTableName);
        query.Append(".ID As SalesOrderSupId ");
        query.Append(",");
        query.Append(SalesOrderDB.m_sTableName);
        query.Append(".RadiusOrderNumber");
        query.Append(",");
        query.Append(SalesOrderDB.m_sTableName);
        query.Append(".ReferenceNumber");
        query.Append(",");
        query.Append(CustomerDB.m_sTableName);
        query.Append(".Name As CustomerName");
        query.Append(",");
        query.Append(ShippingMethodDB.m_sTableName);
        query.Append(".Name As ShipMethod ");

        //For Join Multiple Tables
        query.Append(" FROM ");
        query.Append(SalesOrderDB.m_sTableName);
        // These are inner joins, so an order with no supplementary row, no ship-method row or no
        // customer row that passes the conditions appended after each ON is left out of the page.
        query.Append(" JOIN ");
        query.Append(SalesOrderSupTblDB.m_sTableName);
        query.Append(" ON ");
        query.Append(SalesOrderSupTblDB.m_sTableName);
        query.Append(".SalesOrderId=");
        query.Append(SalesOrderDB.m_sTableName);
        query.Append(".ID ");
        query.Append(IsDeleted0Col(" And ", SalesOrderSupTblDB.m_sTableName));

        query.Append(" JOIN ");
        query.Append(ShippingMethodDB.m_sTableName);
        query.Append(" ON ");
        query.Append(ShippingMethodDB.m_sTableName);
        query.Append(".ID=");
        query.Append(SalesOrderDB.m_sTableName);
        query.Append(".ShipMethodId ");
        query.Append(IsDeleted0Col("And", ShippingMethodDB.m_sTableName));
        query.Append(IsActive1Col(" And ", ShippingMethodDB.m_sTableName));

        query.Append(" JOIN ");
        query.Append(CustomerDB.m_sTableName);
        query.Append(" ON ");
        query.Append(CustomerDB.m_sTableName);
        query.Append(".ID=");
        query.Append(SalesOrderDB.m_sTableName);
        query.Append(".CustomerId ");
        query.Append(IsDeleted0Col("And", CustomerDB.m_sTableName));
        query.Append(IsActive1Col(" And ", CustomerDB.m_sTableName));


        //For Where Clause
        query.Append(" WHERE ");
        query.Append(SalesOrderDB.m_sTableName);
        // The id is quote-doubled by SqlText. A null id interpolates as an empty string, which
        // gives ShipMethodId ='' here.
        query.Append($".ShipMethodId ='{SqlText(shipMethodId)}' ");
        query.Append(" And ");
        query.Append(SalesOrderSupTblDB.m_sTableName);
        query.Append(".Status In (");
        // Callers passing fromView "StopsView" get a different status set (the literal 13,
        // InProgress and Paid) from every other caller, who get Open, Planned, Loaded and Ready.
        if (fromView == "StopsView")
        {
            query.Append(13); query.Append(", ");
            query.Append((int)SalesOrderBase.OrderStatus.InProgress); query.Append(", ");
            query.Append((int)SalesOrderBase.OrderStatus.Paid);
        }
        else
        {
            query.Append((int)SalesOrderBase.OrderStatus.Open); query.Append(", ");
            query.Append((int)SalesOrderBase.OrderStatus.Planned); query.Append(", ");
            query.Append((int)SalesOrderBase.OrderStatus.Loaded); query.Append(", ");
            query.Append((int)SalesOrderBase.OrderStatus.Ready);
        }
        query.Append(")");

        // Moves the upper bound to the last tick of toDate's day. If toDate is midnight of a day,
        // todat is 23:59:59.9999999 of that same day, so orders shipping any time on the end day
        // still fall within the inclusive <= bound.
        var todat = toDate.AddDays(1).AddTicks(-1);
        query.Append(" And ");
        query.Append(SalesOrderDB.m_sTableName);
        query.Append(".lShipDate >= ");
        // Both bounds are formatted with "u" (the sortable universal pattern) and converted by
        // LQDate the same way, so they compare as Int64 values against the stored lShipDate
        // numbers. Both ends are inclusive.
        query.Append(LQDate.GetInt64TicksFromDateTime(fromDate.ToString("u")));
        query.Append(" And ");
        query.Append(SalesOrderDB.m_sTableName);
        query.Append(".lShipDate <= ");
        query.Append(LQDate.GetInt64TicksFromDateTime(todat.ToString("u")));

        //For Limit The Results
        query.Append(" LIMIT ");
        query.Append(pageSize);
        query.Append(" OFFSET ");
        query.Append(from);
        query.Append(";");

        return SalesOrderDB.ExecuteCommand<TrfGridProperty>(query.ToString());
    }
    /// <summary>
    /// Lists user roles whose AppId is the driver app, each with its user, its mapped shipping
    /// method and a display label. It has no try/catch, so failures reach the caller.
    /// </summary>
    public IEnumerable<DriverMap> GetDriverMap()
    {
        var query = new StringBuilder();

        //For Select The Required Column
        query.Append("SELECT ");
        query.Append(UserRoleDB.m_sTableName);
        query.Append(".Id As UserRoleId");
        query.Append(", ");
        query.Append(UserRoleDB.m_sTableName);
        query.Append(".TMID");
        query.Append(", ");
        query.Append(UserRoleDB.m_sTableName);
        query.Append(".QbMapId");
        query.Append(", ");
        query.Append(UsersDB.m_sTableName);
        query.Append(".Id As UserId");
        query.Append(", ");
        query.Append(UsersDB.m_sTableName);
        query.Append(".UserName");
        query.Append(", ");
        query.Append(ShippingMethodDB.m_sTableName);
        query.Append(".ID As ShipMethodId");
        query.Append(", ");
        query.Append(ShippingMethodDB.m_sTableName);
        query.Append(".Name As ShipMethod");
        query.Append(", ");
        // Builds the DriverWithUser label by concatenating with the SQL || operator: ship-method
        // name, the literal " || ", then FirstName and UserName with no separator between them.
        // For example: "<method> || <first><user> ( <loader> ) ".
        query.Append("(");
        query.Append(ShippingMethodDB.m_sTableName);
        query.Append(".Name ");
        query.Append(" || ' || ' || ");
        query.Append(UsersDB.m_sTableName);
        query.Append(".FirstName ");
        query.Append("|| ");
        query.Append(UsersDB.m_sTableName);
        query.Append(".UserName ");
        // A loader name missing after the LEFT JOIN is turned into '' so the rest of the label
        // still concatenates. Otherwise the label would be just the method and user part, with no
        // parentheses.
        query.Append("|| CASE WHEN ");
        query.Append(LoaderDriverMapDB.m_sTableName);
        query.Append(".Name IS null THEN '' ELSE");
        query.Append(" ' ( ' ||  ");
        query.Append(LoaderDriverMapDB.m_sTableName);
        query.Append(".Name");
        query.Append(" || ' ) ' END ");
        query.Append(") As DriverWithUser ");

        //For Join Multiple Tables
        query.Append(" From ");
        query.Append(UserRoleDB.m_sTableName);

        // Users are matched to roles on TMID, and the shipping method on the role's QbMapId. Both
        // are inner joins, so a role without a matching user or shipping method is dropped.
        query.Append(" JOIN ");
        query.Append(UsersDB.m_sTableName);
        query.Append(" ON ");
        query.Append(UsersDB.m_sTableName);
        query.Append(".TMID =");
        query.Append(UserRoleDB.m_sTableName);
        query.Append(".TMID ");
        query.Append(IsDeleted0Col("And", UsersDB.m_sTableName));

        query.Append(" JOIN ");
        query.Append(ShippingMethodDB.m_sTableName);
        query.Append(" ON ");
        query.Append(ShippingMethodDB.m_sTableName);
        query.Append(".ID =");
        query.Append(UserRoleDB.m_sTableName);
        query.Append(".QbMapId ");
        query.Append(IsDeleted0Col("And", ShippingMethodDB.m_sTableName));
        query.Append(IsActive1Col(" And ", ShippingMethodDB.m_sTableName));

        // This is a LEFT JOIN so drivers with no loader mapping still appear. The loader row is
        // also matched on the role's QbMapId, through its DriverID column.
        query.Append(" LEFT JOIN ");
        query.Append(LoaderDriverMapDB.m_sTableName);
        query.Append(" ON ");
        query.Append(LoaderDriverMapDB.m_sTableName);
        query.Append(".DriverID =");
        query.Append(UserRoleDB.m_sTableName);
        query.Append(".QbMapId ");
        // The IsDeleted=0 test sits in the ON clause rather than the WHERE clause. A role whose
        // only loader rows are deleted therefore stays in the result with a null loader name,
        // instead of being dropped.
        query.Append(" AND " + LoaderDriverMapDB.m_sTableName + ".IsDeleted=0");

        //For Where Clause
        query.Append(" Where ");
        query.Append(IsDeleted0Col(" ", UserRoleDB.m_sTableName));
        query.Append(" And ");
        query.Append(UserRoleDB.m_sTableName);
        // The numeric value of ContactBase.UserApps.Driver is written straight into the text,
        // which limits rows to roles for the driver app.
        query.Append(".AppId = " + (int)ContactBase.UserApps.Driver + " ");
        query.Append(";");

        return UserRoleDB.ExecuteCommand<DriverMap>(query.ToString());
    }

    #endregion

    #region All Tables Where Need Common Funtion
    /// <summary>
    /// Writes a quantity and, on the truck loading screen, rates to one line, or to every line of
    /// the order when salesOrderLineIetmId is empty. The matching supplementary order row's status
    /// is also updated through UpdateSalesOrderSupStatus.
    /// </summary>
    public void UpdateSOLineItemSupTblQty(string salesOrderId, string salesOrderSupId, double quantity, double baseRate, string salesOrderLineIetmId = "", string viewName = "")
    {
        try
        {
            string dateTime = Radius360XGlobal.FormulateDate();
            var query = new StringBuilder();

            //For Update The Table
            query.Append("UPDATE ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(" Set ");
            // The truck loading screen writes the loading columns. Every other viewName, including
            // empty, writes DeliveredQty.
            if (!string.IsNullOrEmpty(viewName) && viewName == nameof(TruckLoadingDetailsViewModel))
            {
                if (!string.IsNullOrEmpty(salesOrderLineIetmId))
                {
                    // SyncPending is set only when a single line is targeted. An order-wide update
                    // leaves the line flags unchanged.
                    query.Append("SyncPending = " + 1 + ", ");
                }
                // Invariant formatting keeps '.' as the decimal separator whatever the device
                // culture, so 2.5 is written as 2.5 and not as 2,5, which would break the SQL.
                query.Append(FormattableString.Invariant($"LoadingQty = {quantity}, "));
                // The same baseRate is written to both DeliveredRate and LoadingRate. Loading a
                // line therefore resets its delivery rate to the loading rate as well.
                query.Append(FormattableString.Invariant($"DeliveredRate = {baseRate}, "));
                query.Append(FormattableString.Invariant($"LoadingRate = {baseRate}, "));
                // This runs its own UPDATE at once, before the line-item statement built here
                // executes. If the line-item update later fails, the status change has already
                // been stored.
                UpdateSalesOrderSupStatus(salesOrderSupId, viewName);
            }
            else
            {
                if (!string.IsNullOrEmpty(salesOrderLineIetmId))
                {
                    query.Append("SyncPending = " + 1 + ", ");
                }
                query.Append(FormattableString.Invariant($"DeliveredQty = {quantity}, "));
                // Only the payment screen clears the delivery price and quantity notes along with
                // the new quantity.
                if (viewName == nameof(PaymentReceiveViewModel))
                {
                    query.Append($"DeliveryPriceNotes = '{string.Empty}', ");
                    query.Append($"DeliveryQuantityNotes = '{string.Empty}', ");
                }
                UpdateSalesOrderSupStatus(salesOrderSupId, viewName);
            }
            // TimeModified stores the FormulateDate string, and ITimeModified stores LQDate's
            // Int64 conversion of that same string, so both columns describe one moment.
            query.Append($"TimeModified = '{dateTime}', ");
            query.Append($"ITimeModified = '{LQDate.GetInt64TicksFromDateTime(dateTime)}' ");
            query.Append("Where ");
            query.Append(IsDeleted0Col(" ", SOLineItemSupTblDB.m_sTableName));
            query.Append(IsActive1Col(" And ", SOLineItemSupTblDB.m_sTableName));
            query.Append(" And ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append($".SalesOrderId='{SqlText(salesOrderId)}' ");
            // Without a line id, the WHERE clause matches every active, undeleted line of the
            // order.
            if (!string.IsNullOrEmpty(salesOrderLineIetmId))
            {
                query.Append(" And ");
                query.Append(SOLineItemSupTblDB.m_sTableName);
                query.Append($".SalesOrderLineItemId='{SqlText(salesOrderLineIetmId)}' ");
            }
            query.Append(";");

            SOLineItemSupTblDB.ExecuteNonQuery(query.ToString());
        }
        catch (Exception ett) { BaseViewModel.AppErrorLogs(ett, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name); }
    }
    /// <summary>
    /// Sets the unit-of-measure set and unit for one line. It writes the loading columns on the
    /// truck loading screen and the Delivery* columns otherwise. Unlike the quantity and price
    /// updates, it does not touch the order status.
    /// </summary>
    public void UpdateSOLineItemSupTblUom(string salesOrderLineIetmId, string overrideUOMSetId, string unitOfMeasureId, string viewName = "")
    {
        try
        {
            string dateTime = Radius360XGlobal.FormulateDate();
            var query = new StringBuilder();

            //For Update The Table
            query.Append("UPDATE ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(" Set ");
            if (!string.IsNullOrEmpty(viewName) && viewName == nameof(TruckLoadingDetailsViewModel))
            {
                if (!string.IsNullOrEmpty(salesOrderLineIetmId))
                {
                    query.Append("SyncPending = " + 1 + ", ");
                }
                query.Append($"OverrideUOMSetId = '{SqlText(overrideUOMSetId)}', ");
                query.Append($"UnitOfMeasureId = '{SqlText(unitOfMeasureId)}', ");
            }
            else
            {
                if (!string.IsNullOrEmpty(salesOrderLineIetmId))
                {
                    query.Append("SyncPending = " + 1 + ", ");
                }
                query.Append($"DeliveryOverrideUOMSetId = '{SqlText(overrideUOMSetId)}', ");
                query.Append($"DeliveryUnitOfMeasureId = '{SqlText(unitOfMeasureId)}', ");
            }
            query.Append($"TimeModified = '{dateTime}', ");
            query.Append($"ITimeModified = '{LQDate.GetInt64TicksFromDateTime(dateTime)}' ");
            query.Append("Where ");
            query.Append(IsDeleted0Col(" ", SOLineItemSupTblDB.m_sTableName));
            query.Append(IsActive1Col(" And ", SOLineItemSupTblDB.m_sTableName));
            // Only the given line changes; an empty id matches no row.
            query.Append(" And ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append($".SalesOrderLineItemId = '{SqlText(salesOrderLineIetmId)}' ");
            query.Append(";");

            SOLineItemSupTblDB.ExecuteNonQuery(query.ToString());
        }
        catch (Exception ett) { BaseViewModel.AppErrorLogs(ett, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name); }
    }
    /// <summary>
    /// Copies each line's loading unit-of-measure columns into its delivery columns, row by row in
    /// SQL, for all active lines of one supplementary order. An empty or null id skips the update
    /// entirely. Only the two delivery columns change; timestamps and SyncPending are left as they
    /// are.
    /// </summary>
    public void UpdateUomIdForDelivery(string salesOrderSupId)
    {
        try
        {
            if (!string.IsNullOrEmpty(salesOrderSupId))
            {
                string dateTime = Radius360XGlobal.FormulateDate();
                var query = new StringBuilder();

                //For Update The Table
                query.Append("UPDATE ");
                query.Append(SOLineItemSupTblDB.m_sTableName);
                query.Append(" Set ");
                query.Append("DeliveryOverrideUOMSetId = OverrideUOMSetId, ");
                query.Append("DeliveryUnitOfMeasureId = UnitOfMeasureId ");
                query.Append("Where ");
                query.Append(IsDeleted0Col(" ", SOLineItemSupTblDB.m_sTableName));
                query.Append(IsActive1Col(" And ", SOLineItemSupTblDB.m_sTableName));
                query.Append(" And ");
                query.Append(SOLineItemSupTblDB.m_sTableName);
                query.Append($".SalesOrderSupId = '{SqlText(salesOrderSupId)}' ");
                query.Append(";");

                SOLineItemSupTblDB.ExecuteNonQuery(query.ToString());
            }
        }
        catch (Exception ett) { BaseViewModel.AppErrorLogs(ett, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name); }
    }
    /// <summary>
    /// Writes totals on the supplementary order row itself: loaded totals for the truck loading
    /// screen, delivered totals for any other viewName. An empty id does nothing.
    /// </summary>
    public void UpdateSOSupTblTotal(string salesOrderSubId, double totalQty, double totalPrice, string viewName = "")
    {
        try
        {
            if (!string.IsNullOrEmpty(salesOrderSubId))
            {
                string dateTime = Radius360XGlobal.FormulateDate();
                var query = new StringBuilder();

                //For Update The Table
                query.Append("UPDATE ");
                query.Append(SalesOrderSupTblDB.m_sTableName);
                query.Append(" Set ");
                if (!string.IsNullOrEmpty(viewName) && viewName == nameof(TruckLoadingDetailsViewModel))
                {
                    query.Append(FormattableString.Invariant($"LoadedTotalQuantity = {totalQty}, "));
                    // The amount is rounded to GetTotalRoundUpDigit digits with Math.Round's
                    // default midpoint rule, which rounds to even. With 2 digits, 10.125 is stored
                    // as 10.12. The quantity is written unrounded.
                    query.Append(FormattableString.Invariant($"LoadedTotalAmount = {Math.Round(totalPrice, Radius360XGlobal.GetTotalRoundUpDigit())}, "));
                }
                else
                {
                    query.Append(FormattableString.Invariant($"DeliveredTotalQuantity = {totalQty}, "));
                    query.Append(FormattableString.Invariant($"DeliveredTotalAmount = {Math.Round(totalPrice, Radius360XGlobal.GetTotalRoundUpDigit())}, "));
                }
                query.Append($"TimeModified = '{dateTime}', ");
                query.Append($"ITimeModified = '{LQDate.GetInt64TicksFromDateTime(dateTime)}' ");
                query.Append("Where ");
                query.Append(IsDeleted0Col(" ", SalesOrderSupTblDB.m_sTableName));
                query.Append(IsActive1Col(" And ", SalesOrderSupTblDB.m_sTableName));
                query.Append(" And ");
                query.Append(SalesOrderSupTblDB.m_sTableName);
                query.Append($".ID='{SqlText(salesOrderSubId)}' ");
                query.Append(";");

                SalesOrderSupTblDB.ExecuteNonQuery(query.ToString());
            }
        }
        catch (Exception ett) { BaseViewModel.AppErrorLogs(ett, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name); }
    }
    /// <summary>
    /// Sets DeliveredRate on one line, or on all lines of the order when no line id is given. The
    /// supplementary status is always updated, whatever viewName is.
    /// </summary>
    public void UpdateSOLineItemSupTblPrice(string salesOrderId, string salesOrderSupId, double price, string salesOrderLineIetmId = "", string viewName = "")
    {
        try
        {
            string dateTime = Radius360XGlobal.FormulateDate();
            var query = new StringBuilder();

            //For Update The Table
            query.Append("UPDATE ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(" Set ");
            if (!string.IsNullOrEmpty(salesOrderLineIetmId))
            {
                query.Append("SyncPending = " + 1 + ", ");
            }
            query.Append(FormattableString.Invariant($"DeliveredRate = {price}, "));
            UpdateSalesOrderSupStatus(salesOrderSupId, viewName);
            query.Append($"TimeModified = '{dateTime}', ");
            query.Append($"ITimeModified = '{LQDate.GetInt64TicksFromDateTime(dateTime)}' ");
            query.Append("Where ");
            query.Append(IsDeleted0Col(" ", SOLineItemSupTblDB.m_sTableName));
            query.Append(IsActive1Col(" And ", SOLineItemSupTblDB.m_sTableName));
            query.Append(" And ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append($".SalesOrderId='{SqlText(salesOrderId)}' ");
            if (!string.IsNullOrEmpty(salesOrderLineIetmId))
            {
                query.Append(" And ");
                query.Append(SOLineItemSupTblDB.m_sTableName);
                query.Append($".SalesOrderLineItemId='{SqlText(salesOrderLineIetmId)}' ");
            }
            query.Append(";");

            SOLineItemSupTblDB.ExecuteNonQuery(query.ToString());
        }
        catch (Exception ett) { BaseViewModel.AppErrorLogs(ett, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name); }
    }
    /// <summary>
    /// Sets DeliveredRate and PriceLevelId only when a viewName is given. With an empty viewName
    /// only the timestamps of the matched lines change, and the status is left alone.
    /// </summary>
    public void UpdateSOLineItemSupTblRete(string salesOrderId, string salesOrderSupId, double rate, string priceLevelId, string salesOrderLineIetmId, string viewName = "")
    {
        try
        {
            string dateTime = Radius360XGlobal.FormulateDate();
            var query = new StringBuilder();

            //For Update The Table
            query.Append("UPDATE ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(" Set ");
            if (!string.IsNullOrEmpty(viewName))
            {
                query.Append(FormattableString.Invariant($"DeliveredRate = {rate}, "));
                query.Append($"PriceLevelId = '{SqlText(priceLevelId)}', ");
                UpdateSalesOrderSupStatus(salesOrderSupId, viewName);
            }
            query.Append($"TimeModified = '{dateTime}', ");
            query.Append($"ITimeModified = '{LQDate.GetInt64TicksFromDateTime(dateTime)}' ");
            query.Append("Where ");
            query.Append(IsDeleted0Col(" ", SOLineItemSupTblDB.m_sTableName));
            query.Append(IsActive1Col(" And ", SOLineItemSupTblDB.m_sTableName));
            query.Append(" And ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append($".SalesOrderId='{SqlText(salesOrderId)}' ");
            if (!string.IsNullOrEmpty(salesOrderLineIetmId))
            {
                query.Append(" And ");
                query.Append(SOLineItemSupTblDB.m_sTableName);
                query.Append($".SalesOrderLineItemId='{SqlText(salesOrderLineIetmId)}' ");
            }
            query.Append(";");

            SOLineItemSupTblDB.ExecuteNonQuery(query.ToString());
        }
        catch (Exception edit) { BaseViewModel.AppErrorLogs(edit, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name); }
    }
    /// <summary>
    /// Maps the calling screen to an order status: delivery list to InProgress, payment to Paid,
    /// invoice to Invoiced, truck loading to Loaded. Any other or empty viewName leaves Status as
    /// it is, but still sets SyncPending to Pending and refreshes the timestamps.
    /// </summary>
    public void UpdateSalesOrderSupStatus(string salesOrderSupId, string viewName = "")
    {
        try
        {
            string dateTime = Radius360XGlobal.FormulateDate();
            var query = new StringBuilder();

            //For Update The Table
            query.Append("UPDATE ");
            query.Append(SalesOrderSupTblDB.m_sTableName);
            query.Append(" Set ");
            if (!string.IsNullOrEmpty(viewName) && viewName == nameof(DeliveryListViewModel))
            {
                // The status enum's integer is written as a quoted literal, for example Status =
                // '5' if InProgress were 5, and not as a bare number.
                query.Append($"Status = '{(int)SalesOrderBase.OrderStatus.InProgress}', ");
            }
            else if (!string.IsNullOrEmpty(viewName) && viewName == nameof(PaymentReceiveViewModel))
            {
                query.Append($"Status = '{(int)SalesOrderBase.OrderStatus.Paid}', ");
            }
            else if (!string.IsNullOrEmpty(viewName) && viewName == nameof(InvoiceFormViewModel))
            {
                query.Append($"Status = '{(int)SalesOrderBase.OrderStatus.Invoiced}', ");
            }
            else if (!string.IsNullOrEmpty(viewName) && viewName == nameof(TruckLoadingDetailsViewModel))
            {
                query.Append($"Status = '{(int)SalesOrderBase.OrderStatus.Loaded}', ");
            }
            query.Append($"SyncPending = '{(int)SyncStatus.Pending}', ");
            query.Append($"TimeModified = '{dateTime}', ");
            query.Append($"ITimeModified = '{LQDate.GetInt64TicksFromDateTime(dateTime)}' ");
            query.Append("Where ");
            // Unlike the line-item updates, this WHERE clause has no active-row condition. Only
            // the deleted test and the row ID limit it.
            query.Append(IsDeleted0Col(" ", SalesOrderSupTblDB.m_sTableName));
            query.Append(" And ");
            query.Append(SalesOrderSupTblDB.m_sTableName);
            query.Append($".ID='{SqlText(salesOrderSupId)}' ");
            query.Append(";");

            SalesOrderSupTblDB.ExecuteNonQuery(query.ToString());
        }
        catch (Exception ett) { BaseViewModel.AppErrorLogs(ett, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name); }
    }
    /// <summary>
    /// Generic update for any table. A value of -1 for syncPending, status or deleted leaves that
    /// column out, and any other value is written. With the defaults, all three columns are set to
    /// 0. For example, status -1 and deleted 1 writes IsDeleted = '1' and SyncPending = '0' and
    /// leaves Status alone.
    /// </summary>
    public void UpdateOrderStatus(string salesOrderId, string tableName, int status = 0, int deleted = 0, int syncPending = 0, string columnName = "")
    {
        try
        {
            string dateTime = Radius360XGlobal.FormulateDate();
            var query = new StringBuilder();

            //For Update The Table
            query.Append("UPDATE ");
            // tableName and columnName go into the SQL text as given. Only the id values pass
            // through SqlTextList. The statement runs through SalesOrderDB whatever table is
            // named.
            query.Append(tableName);
            query.Append(" Set ");
            if (syncPending != -1) { query.Append($"SyncPending = '{syncPending}', "); }
            if (status != -1) { query.Append($"Status = '{status}', "); }
            if (deleted != -1) { query.Append($"IsDeleted = '{deleted}', "); }
            query.Append($"TimeModified = '{dateTime}', ");
            query.Append($"ITimeModified = '{LQDate.GetInt64TicksFromDateTime(dateTime)}' ");
            query.Append("Where ");
            query.Append(IsDeleted0Col(" ", tableName));
            // Rows are matched on ID unless columnName names another column. salesOrderId may
            // carry several ids joined by "','", since they are placed inside In ('...').
            if (string.IsNullOrEmpty(columnName))
            {
                query.Append(" And ");
                query.Append(tableName);
                query.Append($".ID In ('{SqlTextList(salesOrderId)}') ");
            }
            else
            {
                query.Append(" And ");
                query.Append(tableName);
                query.Append($".{columnName} In ('{SqlTextList(salesOrderId)}') ");
            }
            query.Append(";");

            SalesOrderDB.ExecuteNonQuery(query.ToString());
        }
        catch (Exception ett) { BaseViewModel.AppErrorLogs(ett, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name); }
    }
    /// <summary>
    /// Same -1 rules and id matching as UpdateOrderStatus, with a ship-method change added. An
    /// empty shipMethodId writes neither ShipMethodId nor SalesRepId.
    /// </summary>
    public void UpdateOrderShipMethod(string salesOrderId, string shipMethodId, string tableName, int status = 0, int deleted = 0, int syncPending = 0, string colName = "")
    {
        try
        {
            string dateTime = Radius360XGlobal.FormulateDate();
            var query = new StringBuilder();

            //For Update The Table
            query.Append("UPDATE ");
            query.Append(tableName);
            query.Append(" Set ");
            if (syncPending != -1) { query.Append($"SyncPending = '{syncPending}', "); }
            if (status != -1) { query.Append($"Status = '{status}', "); }
            if (deleted != -1) { query.Append($"IsDeleted = '{deleted}', "); }
            if (!string.IsNullOrEmpty(shipMethodId))
            {
                // The sales order table gets only the new ShipMethodId. Any other table also gets
                // SalesRepId from Radius360XGlobal.MapedDriverId.
                if (tableName == SalesOrderDB.m_sTableName)
                {
                    query.Append($"ShipMethodId = '{SqlText(shipMethodId)}', ");
                }
                else
                {
                    query.Append($"SalesRepId = '{SqlText(Radius360XGlobal.MapedDriverId)}', ");
                    query.Append($"ShipMethodId = '{SqlText(shipMethodId)}', ");
                }
            }
            query.Append($"TimeModified = '{dateTime}', ");
            query.Append($"ITimeModified = '{LQDate.GetInt64TicksFromDateTime(dateTime)}' ");
            query.Append("Where ");
            query.Append(IsDeleted0Col(" ", tableName));
            if (string.IsNullOrEmpty(colName))
            {
                query.Append(" And ");
                query.Append(tableName);
                query.Append($".ID In ('{SqlTextList(salesOrderId)}') ");
            }
            else
            {
                query.Append(" And ");
                query.Append(tableName);
                query.Append($".{colName} In ('{SqlTextList(salesOrderId)}') ");
            }
            query.Append(";");

            SalesOrderDB.ExecuteNonQuery(query.ToString());
        }
        catch (Exception ett) { BaseViewModel.AppErrorLogs(ett, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name); }
    }
    /// <summary>
    /// Stores note text on one line, or on all lines of the order, and always sets SyncPending to
    /// 1. With an empty viewName only TruckQuantityNotes is written and priceNotes is ignored.
    /// Otherwise both delivery notes are written and the supplementary status is updated first.
    /// </summary>
    public void UpdateSOLineItemSupTbNotes(string salesOrderId, string salesOrderSupId, string salesOrderLineIetmId = "", string quantityNotes = "", string priceNotes = "", string viewName = "")
    {
        try
        {
            string dateTime = Radius360XGlobal.FormulateDate();
            var query = new StringBuilder();

            //For Update The Table
            query.Append("UPDATE ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(" Set ");
            query.Append("SyncPending = " + 1 + ", ");
            if (string.IsNullOrEmpty(viewName))
            {
                // Single quotes in the note are doubled inline, the same as SqlText does. A null
                // note becomes the empty string inside the quotes.
                query.Append($"TruckQuantityNotes = '{quantityNotes?.Replace("'", "''")}', ");
            }
            else
            {
                UpdateSalesOrderSupStatus(salesOrderSupId, viewName);
                query.Append($"DeliveryQuantityNotes = '{quantityNotes?.Replace("'", "''")}', ");
                query.Append($"DeliveryPriceNotes = '{priceNotes?.Replace("'", "''")}', ");
            }
            query.Append($"TimeModified = '{dateTime}', ");
            query.Append($"ITimeModified = '{LQDate.GetInt64TicksFromDateTime(dateTime)}' ");
            query.Append("Where ");
            query.Append(IsDeleted0Col(" ", SOLineItemSupTblDB.m_sTableName));
            query.Append(IsActive1Col(" And ", SOLineItemSupTblDB.m_sTableName));
            query.Append(" And ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append($".SalesOrderId='{SqlText(salesOrderId)}' ");
            if (!string.IsNullOrEmpty(salesOrderLineIetmId))
            {
                query.Append(" And ");
                query.Append(SOLineItemSupTblDB.m_sTableName);
                query.Append($".SalesOrderLineItemId='{SqlText(salesOrderLineIetmId)}' ");
                query.Append(";");
            }
            query.Append(";");

            SOLineItemSupTblDB.ExecuteNonQuery(query.ToString());
        }
        catch (Exception ett) { BaseViewModel.AppErrorLogs(ett, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name); }
    }
    /// <summary>
    /// Fills quantities by copying columns within each row, for every active line of the order.
    /// With an empty viewName it copies PickingQty into LoadingQty and LoadingRate into
    /// DeliveredRate, and sets SyncPending. Otherwise it copies LoadingQty into DeliveredQty and
    /// updates the supplementary status first.
    /// </summary>
    internal void UpdateSOLineItemSupTblFillQty(string salesOrderId, string salesOrderSupId, string viewName = "")
    {
        try
        {
            string dateTime = Radius360XGlobal.FormulateDate();
            var query = new StringBuilder();

            //For Update The Table
            query.Append("UPDATE ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(" Set ");
            if (string.IsNullOrEmpty(viewName))
            {
                query.Append("SyncPending = 1, ");
                query.Append("LoadingQty = PickingQty, ");
                query.Append("DeliveredRate = LoadingRate, ");
            }
            else
            {
                UpdateSalesOrderSupStatus(salesOrderSupId, viewName);
                query.Append("DeliveredQty = LoadingQty, ");
            }
            query.Append($"TimeModified = '{dateTime}', ");
            query.Append($"ITimeModified = '{LQDate.GetInt64TicksFromDateTime(dateTime)}' ");
            query.Append("Where ");
            query.Append(IsDeleted0Col(" ", SOLineItemSupTblDB.m_sTableName));
            query.Append(IsActive1Col(" And ", SOLineItemSupTblDB.m_sTableName));
            query.Append(" And ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append($".SalesOrderId='{SqlText(salesOrderId)}' ");
            query.Append(";");

            SOLineItemSupTblDB.ExecuteNonQuery(query.ToString());
        }
        catch (Exception ett) { BaseViewModel.AppErrorLogs(ett, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name); }
    }
    /// <summary>
    /// Resets delivery data on every active line belonging to the listed supplementary orders. It
    /// zeroes DeliveredQty, restores DeliveredRate from OrderRate, clears the truck and delivery
    /// notes, and blanks the delivery unit of measure. The supplementary order rows themselves are
    /// not changed here.
    /// </summary>
    internal void UndoAllStops(string sOrderSupIds, SalesOrderBase.OrderStatus oStatus)
    {
        try
        {
            var query = new StringBuilder();
            string dateTime = Radius360XGlobal.FormulateDate();

            //For Update The Table
            query.Append("UPDATE ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            query.Append(" Set ");
            query.Append("SyncPending = " + 1 + ", ");
            query.Append($"TruckQuantityNotes= '{string.Empty}', ");
            query.Append($"DeliveryPriceNotes= '{string.Empty}', ");
            query.Append($"DeliveredQty= 0.00, ");
            query.Append($"DeliveredRate = OrderRate, ");
            query.Append($"DeliveryQuantityNotes = '{string.Empty}', ");
            query.Append($"DeliveryOverrideUOMSetId = '{string.Empty}', ");
            query.Append($"DeliveryUnitOfMeasureId = '{string.Empty}', ");
            query.Append($"TimeModified = '{dateTime}', ");
            query.Append($"ITimeModified = '{LQDate.GetInt64TicksFromDateTime(dateTime)}' ");
            query.Append("Where ");
            query.Append(IsDeleted0Col(" ", SOLineItemSupTblDB.m_sTableName));
            query.Append(IsActive1Col(" And ", SOLineItemSupTblDB.m_sTableName));
            query.Append(" And ");
            query.Append(SOLineItemSupTblDB.m_sTableName);
            // sOrderSupIds holds one or more ids joined by "','". SqlTextList escapes each id
            // separately before they are rejoined inside In ('...').
            query.Append($".SalesOrderSupId In ('{SqlTextList(sOrderSupIds)}') ");
            query.Append(";");

            SOLineItemSupTblDB.ExecuteNonQuery(query.ToString());
        }
        catch (Exception ett) { BaseViewModel.AppErrorLogs(ett, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name); }
    }

    /// <summary>
    /// Makes a value safe to place between single quotes by doubling every quote, so O'Neil becomes
    /// O''Neil. A null value stays null, which interpolates as an empty string.
    /// </summary>
    private static string SqlText(string value) => value?.Replace("'", "''");

    /// <summary>
    /// Splits on the "','" separator, escapes each part and rejoins, so the separators are not
    /// doubled. For example, a','b'c becomes a','b''c, giving In ('a','b''c'). A null list gives In
    /// ('').
    /// </summary>
    private static string SqlTextList(string values) =>
        values == null ? null : string.Join("','", values.Split("','").Select(SqlText));
    #endregion
}
