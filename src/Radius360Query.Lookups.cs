/*
 * Builds SQL text for local tables reached through MainDefinitions and MainLib, runs it through
 * each table's ExecuteCommand, and returns the rows as grid, menu, site, price-level and unit
 * models. Each query method appends column and table names to a StringBuilder and adds the shared
 * not-deleted and active conditions from IsDeleted0Col and IsActive1Col. Single quotes in
 * caller-supplied IDs and search text are doubled before they go into literals. Any exception goes
 * to BaseViewModel.AppErrorLogs with the class and method name, and the method then returns what
 * it held, usually null. InventorySites calls GetUnspecifiedSite, and both price-level lookups can
 * append a fallback row built from a PriceLevel record.
 */
using Microsoft.Maui.Controls;
using BelraTro.Helpers;
using BelraTro.Models;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
namespace BelraTro;

public partial class Radius360Query : DynamicGrid
{
    /// <summary>
    /// Lists the current sales rep's scheduled calls whose IToDate is on or after fromDate, each
    /// joined to its customer and optionally narrowed by a customer-name search.
    /// </summary>
    public List<CallPlanGridProperty> GetScheduledCalls(int from, int pageSize, string searchText, DateTime fromDate)
    {
        List<CallPlanGridProperty> list = null;
        try
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("SELECT ");
            stringBuilder.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
            stringBuilder.Append(".CustomerId, ");
            stringBuilder.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
            stringBuilder.Append(".ToDate, ");
            // CreditLimit comes back as text: 'No Limit' when the column is NULL, otherwise the
            // SQL printf output with roundUpDigit decimals, so with 2 digits a limit of 1500 reads
            // '$1500.00'.
            stringBuilder.Append(" CASE WHEN ");
            stringBuilder.Append(MainDefinitions.CustomerDB.m_sTableName);
            stringBuilder.Append(".CreditLimit Is Null ");
            stringBuilder.Append(" THEN ");
            stringBuilder.Append(" 'No Limit' ");
            stringBuilder.Append(" ELSE ");
            stringBuilder.Append($" Printf('$%.{Radius360XGlobal.roundUpDigit}f', ");
            stringBuilder.Append(MainDefinitions.CustomerDB.m_sTableName);
            stringBuilder.Append(".CreditLimit) ");
            stringBuilder.Append(" END CreditLimit, ");
            stringBuilder.Append(MainDefinitions.CustomerDB.m_sTableName);
            stringBuilder.Append(".StopTime, ");
            stringBuilder.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
            stringBuilder.Append(".FromDate, ");
            stringBuilder.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
            stringBuilder.Append(".RotationWeek, ");
            stringBuilder.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
            stringBuilder.Append(".RotationDay, ");
            stringBuilder.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
            stringBuilder.Append(".Mon, ");
            stringBuilder.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
            stringBuilder.Append(".Tue, ");
            stringBuilder.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
            stringBuilder.Append(".Wed, ");
            stringBuilder.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
            stringBuilder.Append(".Thu, ");
            stringBuilder.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
            stringBuilder.Append(".Fri, ");
            stringBuilder.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
            stringBuilder.Append(".Sat, ");
            stringBuilder.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
            stringBuilder.Append(".Sun, ");
            stringBuilder.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
            stringBuilder.Append(".ID, ");
            stringBuilder.Append(MainDefinitions.CustomerDB.m_sTableName);
            stringBuilder.Append(".ParentId, ");
            stringBuilder.Append(MainDefinitions.CustomerDB.m_sTableName);
            stringBuilder.Append(".Name As CustomerName ");
            stringBuilder.Append(" FROM ");
            stringBuilder.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
            // The first join keeps only calls whose relation row belongs to the current sales rep;
            // if GetSalesRep() returns null, the ?. yields null and the interpolation writes
            // SalesRepId='' instead.
            stringBuilder.Append(" Join ");
            stringBuilder.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
            stringBuilder.Append(" On ");
            stringBuilder.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
            stringBuilder.Append(".ID = ");
            stringBuilder.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
            stringBuilder.Append(".SalesRepCustomerRelationId ");
            stringBuilder.Append(" And ");
            stringBuilder.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
            stringBuilder.Append($".SalesRepId ='{GetSalesRep()?.ID}' ");
            stringBuilder.Append(" Join ");
            stringBuilder.Append(MainDefinitions.CustomerDB.m_sTableName);
            stringBuilder.Append(" On ");
            stringBuilder.Append(MainDefinitions.CustomerDB.m_sTableName);
            stringBuilder.Append(".ID = ");
            stringBuilder.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
            stringBuilder.Append(".CustomerId ");
            // The relation table's active and not-deleted checks sit in the second join's ON
            // clause; with these inner joins they filter rows just as they would in WHERE.
            stringBuilder.Append(IsActive1Col(" And ", MainDefinitions.SalesRepCustomerRelationDB.m_sTableName));
            stringBuilder.Append(IsDeleted0Col(" And ", MainDefinitions.SalesRepCustomerRelationDB.m_sTableName));
            stringBuilder.Append(" Where ");
            // The WHERE opens with an empty connector so its first condition has no leading And;
            // each later condition brings its own " And ".
            stringBuilder.Append(IsDeleted0Col("", MainDefinitions.CustomerDB.m_sTableName));
            stringBuilder.Append(IsActive1Col(" And ", MainDefinitions.CustomerDB.m_sTableName));
            stringBuilder.Append(IsActive1Col(" And ", MainDefinitions.ScheduledCallDB.m_sTableName));
            stringBuilder.Append(IsDeleted0Col(" And ", MainDefinitions.ScheduledCallDB.m_sTableName));
            if (!string.IsNullOrEmpty(searchText))
            {
                stringBuilder.Append(" And ");
                stringBuilder.Append(" ( ");
                stringBuilder.Append(MainDefinitions.CustomerDB.m_sTableName);
                // Quotes inside the search text are doubled to stay inside the LIKE literal. The
                // text is matched anywhere in the customer name.
                stringBuilder.Append($".Name LIKE '%{searchText.Replace("'", "''")}%' ");
                stringBuilder.Append(") ");
            }
            // fromDate is written in the "u" universal sortable form, turned into an Int64 tick
            // count by LQDate, and appended with "D" as plain digits, so IToDate is compared as a
            // number rather than as date text.
            stringBuilder.Append(" And ");
            stringBuilder.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
            stringBuilder.Append(".IToDate >= ");
            var date = Helpers.LQDate.GetInt64TicksFromDateTime(fromDate.ToString("u"));
            stringBuilder.Append(date.ToString("D"));
            // The aliases above, CreditLimit and CustomerName, are the column names the rows come
            // back under.
            list = MainDefinitions.CustomerDB.ExecuteCommand<CallPlanGridProperty>(stringBuilder.ToString());
        }
        catch (Exception e)
        {
            // On any failure the error is logged with this class and method name and list stays
            // null, so callers get null rather than an empty list.
            BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }
        return list;
    }
    /// <summary>
    /// Loads one customer row by ID. A null customerId makes the ?. chain write ID='', and when
    /// nothing matches or ExecuteCommand yields null, FirstOrDefault or the ?. returns null.
    /// </summary>
    internal CustomerModel GetCustomerById(string customerId)
    {
        CustomerModel customerModel = null;
        try
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("SELECT * ");
            stringBuilder.Append(" FROM ");
            stringBuilder.Append(MainDefinitions.CustomerDB.m_sTableName);
            stringBuilder.Append(" Where ");
            stringBuilder.Append(MainDefinitions.CustomerDB.m_sTableName);
            stringBuilder.Append($".ID='{customerId?.Replace("'", "''")}' ");
            stringBuilder.Append(";");
            customerModel = MainDefinitions.CustomerDB.ExecuteCommand<CustomerModel>(stringBuilder.ToString())?.FirstOrDefault();
        }
        catch (Exception e)
        {
            BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }
        return customerModel;
    }
    /// <summary>
    /// Returns each distinct PriceLevel value of the customer table as a MasterMod whose Name holds
    /// it; no deleted or active filter applies here, and NULL PriceLevel values form one more
    /// distinct entry.
    /// </summary>
    public List<MasterMod> GetDistinctPriceLevel()
    {
        List<MasterMod> list = null;
        try
        {
            var std = new StringBuilder();
            std.Append("SELECT DISTINCT ");
            std.Append(MainDefinitions.CustomerDB.m_sTableName);
            std.Append(".PriceLevel As Name ");
            std.Append(" FROM ");
            std.Append(MainDefinitions.CustomerDB.m_sTableName);
            std.Append(" ; ");
            list = MainDefinitions.CustomerDB.ExecuteCommand<MasterMod>(std.ToString());
        }
        catch (Exception e)
        {
            BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }
        return list;
    }

    /// <summary>
    /// Reads visible, non-deleted menu rows of the given app types, mapping ViewText onto both
    /// Title and MenuText and ViewName onto TargetType.
    /// </summary>
    public List<FlyoutPageItem> GetMenuItems(string appType = "")
    {
        List<FlyoutPageItem> list = null;
        try
        {
            var std = new StringBuilder();
            std.Append("SELECT ");
            std.Append(MainLib.MasterMenuCustomDB.m_sTableName);
            std.Append(".ViewText As Title, ");
            std.Append(MainLib.MasterMenuCustomDB.m_sTableName);
            std.Append(".ViewText As MenuText, ");
            std.Append(MainLib.MasterMenuCustomDB.m_sTableName);
            std.Append(".MenuIcon As MenuIcon, ");
            std.Append(MainLib.MasterMenuCustomDB.m_sTableName);
            std.Append(".IsDefault, ");
            std.Append(MainLib.MasterMenuCustomDB.m_sTableName);
            std.Append(".ViewName As TargetType ");
            std.Append(" FROM ");
            std.Append(MainLib.MasterMenuCustomDB.m_sTableName);
            std.Append(" Where ");
            std.Append(IsDeleted0Col("", MainLib.MasterMenuCustomDB.m_sTableName));
            std.Append(" And ");
            std.Append(MainLib.MasterMenuCustomDB.m_sTableName);
            std.Append(".IsViewVisible = 1 ");
            std.Append(" And ");
            std.Append(MainLib.MasterMenuCustomDB.m_sTableName);
            // The menu entries of the app types given, one type or several joined with "','"
            // (SetMenuItemShellContent). With the default "", only rows whose AppType is empty.
            std.Append($".AppType In ('{appType}') ");
            std.Append(" Order By ");
            std.Append(MainLib.MasterMenuCustomDB.m_sTableName);
            std.Append(".MenuOrder");
            // Rows come back in MenuOrder order under the aliases Title, MenuText, MenuIcon,
            // IsDefault and TargetType.
            list = MainLib.MasterMenuCustomDB.ExecuteCommand<FlyoutPageItem>(std.ToString());
        }
        catch (Exception e)
        {
            BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }
        return list;
    }
    /// <summary>
    /// Returns a condition fragment to append to a WHERE or ON clause. Example: ("And", "T") gives
    /// " And T.IsDeleted=0 " and ("", "T") gives " T.IsDeleted=0 ". A null or empty tableName
    /// yields "", so the caller's SQL then lacks this condition.
    /// </summary>
    string IsDeleted0Col(string and, string tableName)
    {
        var stdnew = "";
        try
        {
            if (!string.IsNullOrEmpty(tableName))
            {
                if (!string.IsNullOrEmpty(and))
                {
                    // The leading space keeps the connector apart from text already appended,
                    // which matters when callers pass "And" with no spaces of their own.
                    stdnew += " ";
                    stdnew += and;
                }
                stdnew += " ";
                stdnew += tableName;
                stdnew += ".IsDeleted=0 ";
            }
        }
        catch (Exception e)
        {
            BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }
        return stdnew;
    }
    /// <summary>
    /// Same shape as IsDeleted0Col but emits IsActive = 1; ("And", "T") gives " And T.IsActive = 1
    /// ", and an empty tableName gives "".
    /// </summary>
    string IsActive1Col(string and, string tableName)
    {
        var stdnew = "";
        try
        {
            if (!string.IsNullOrEmpty(tableName))
            {
                if (!string.IsNullOrEmpty(and))
                {
                    stdnew += " ";
                    stdnew += and;
                }
                stdnew += " ";
                stdnew += tableName;
                stdnew += ".IsActive = 1 ";
            }
        }
        catch (Exception e)
        {
            BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }
        return stdnew;
    }
    /// <summary>
    /// Reads active, non-deleted shipping methods ordered by name, putting Description,
    /// InvoicePrefix, InvoiceSerialNumber and CreditMemoSerialNumber into the generic Column2 to
    /// Column5 slots of ShippingMethod.
    /// </summary>
    internal List<ShippingMethod> GatShipMethod()
    {
        List<ShippingMethod> list = null;
        try
        {
            var std = new StringBuilder();
            std.Append("SELECT ");
            std.Append(MainLib.ShippingMethodDB.m_sTableName);
            std.Append(".Id As Id, ");
            std.Append(MainLib.ShippingMethodDB.m_sTableName);
            std.Append(".Name As Name, ");
            std.Append(MainLib.ShippingMethodDB.m_sTableName);
            std.Append(".Description As Column2, ");
            std.Append(MainLib.ShippingMethodDB.m_sTableName);
            std.Append(".InvoicePrefix As Column3, ");
            std.Append(MainLib.ShippingMethodDB.m_sTableName);
            std.Append(".InvoiceSerialNumber As Column4, ");
            std.Append(MainLib.ShippingMethodDB.m_sTableName);
            // SQL accepts the alias without As, so this column still comes back as Column5.
            std.Append(".CreditMemoSerialNumber Column5 ");
            std.Append(" FROM ");
            std.Append(MainLib.ShippingMethodDB.m_sTableName);
            std.Append(" Where ");
            std.Append(IsDeleted0Col("", MainLib.ShippingMethodDB.m_sTableName));
            // IsActive1Col supplies the spaces around "And", so the clause reads " T.IsDeleted=0
            // And T.IsActive = 1 ".
            std.Append(IsActive1Col("And", MainLib.ShippingMethodDB.m_sTableName));
            std.Append(" Order By ");
            std.Append(MainLib.ShippingMethodDB.m_sTableName);
            std.Append(".Name");
            list = MainLib.ShippingMethodDB.ExecuteCommand<ShippingMethod>(std.ToString());
        }
        catch (Exception e)
        {
            BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }
        return list;
    }
    /// <summary>
    /// Lists on-hand, purchase-order, pending-transfer and sales-order quantities per inventory
    /// site for non-deleted ItemSite rows; a null or empty itemId returns every item's sites.
    /// </summary>
    internal List<ItemSite> GetInventorySite(string itemId)
    {
        List<ItemSite> list = null;
        try
        {
            var std = new StringBuilder();
            std.Append("SELECT ");
            std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            std.Append(".ID, ");
            std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            std.Append(".ItemId, ");
            std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            std.Append(".InventorySite, ");
            std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            std.Append(".QuantityOnHand, ");
            std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            std.Append(".QuantityOnPurchaseOrders, ");
            std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            std.Append(".QuantityOnPendingTransfers, ");
            std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            std.Append(".QuantityOnSalesOrders, ");
            std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            std.Append(".InventorySiteId ");
            std.Append(" FROM ");
            std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            std.Append(" Where ");
            std.Append(IsDeleted0Col("", MainDefinitions.ItemSiteDB.m_sTableName));
            if (!string.IsNullOrEmpty(itemId))
            {
                std.Append(" And ");
                std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
                std.Append($".ItemId ='{itemId.Replace("'", "''")}' ");
            }
            std.Append(" Order By ");
            std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            std.Append(".InventorySite");
            // Rows are ordered by the site name text held on ItemSite, not by InventorySiteId.
            list = MainDefinitions.ItemSiteDB.ExecuteCommand<ItemSite>(std.ToString());
        }
        catch (Exception e)
        {
            BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }
        return list;
    }
    /// <summary>
    /// Returns active, non-deleted inventory sites by name; when IsAllowAnyWareHouse is on and an
    /// 'Unspecified Site' row exists, that row goes to index 0 so it precedes the alphabetical
    /// list.
    /// </summary>
    internal List<InventorySite> InventorySites()
    {
        List<InventorySite> list = null;
        try
        {
            var std = new StringBuilder();
            std.Append("SELECT ");
            std.Append(MainLib.InventorySiteDB.m_sTableName);
            std.Append(".ID, ");
            std.Append(MainLib.InventorySiteDB.m_sTableName);
            std.Append(".Name, ");
            std.Append(MainLib.InventorySiteDB.m_sTableName);
            std.Append(".IsDefaultSite  ");
            std.Append(" FROM ");
            std.Append(MainLib.InventorySiteDB.m_sTableName);
            std.Append(" Where ");
            std.Append(IsDeleted0Col("", MainLib.InventorySiteDB.m_sTableName));
            std.Append(IsActive1Col("And", MainLib.InventorySiteDB.m_sTableName));
            std.Append(" Order By ");
            std.Append(MainLib.InventorySiteDB.m_sTableName);
            std.Append(".Name");
            list = MainLib.InventorySiteDB.ExecuteCommand<InventorySite>(std.ToString());
            if (IsAllowAnyWareHouse())
            {
                // GetUnspecifiedSite runs its own query on each call; a null result, from the
                // option being off, no such row or a logged failure, leaves the list unchanged.
                if(GetUnspecifiedSite() != null)
                {
                    list.Insert(0, GetUnspecifiedSite());
                }
            }
        }
        catch (Exception e)
        {
            BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }
        return list;
    }
    /// <summary>
    /// Fetches the active, non-deleted 'Unspecified Site' row only while IsAllowAnyWareHouse is on,
    /// returning it or null.
    /// </summary>
    internal InventorySite GetUnspecifiedSite()
    {
        List<InventorySite> list = null;
        try
        {
            if (IsAllowAnyWareHouse())
            {
                var std = new StringBuilder();
                std.Append("SELECT ");
                std.Append(MainLib.InventorySiteDB.m_sTableName);
                std.Append(".ID, ");
                // The CASE replaces that site's stored name with the text of the IS_ALLOW_ANY_SITE
                // client option, so the row shows the configured label rather than 'Unspecified
                // Site'.
                std.Append(" CASE WHEN ");
                std.Append(MainLib.InventorySiteDB.m_sTableName);
                std.Append(".Name = 'Unspecified Site' ");
                std.Append(" THEN ");
                std.Append($" '{Radius360XGlobal.GetClientOptionData(ClientOptionEnum.IS_ALLOW_ANY_SITE)}' ");
                std.Append(" ELSE ");
                std.Append(MainLib.InventorySiteDB.m_sTableName);
                std.Append(".Name ");
                std.Append(" END Name, ");
                std.Append(MainLib.InventorySiteDB.m_sTableName);
                std.Append(".Identifier,  ");
                std.Append(MainLib.InventorySiteDB.m_sTableName);
                std.Append(".IsDefaultSite  ");
                std.Append(" FROM ");
                std.Append(MainLib.InventorySiteDB.m_sTableName);
                std.Append(" Where ");
                std.Append(IsDeleted0Col("", MainLib.InventorySiteDB.m_sTableName));
                std.Append(IsActive1Col("And", MainLib.InventorySiteDB.m_sTableName));
                std.Append(" And ");
                std.Append(MainLib.InventorySiteDB.m_sTableName);
                std.Append(".Name = 'Unspecified Site' ");
                std.Append(" Order By ");
                std.Append(MainLib.InventorySiteDB.m_sTableName);
                std.Append(".Name");
                list = MainLib.InventorySiteDB.ExecuteCommand<InventorySite>(std.ToString());
            }
        }
        catch (Exception e)
        {
            BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }
        // list is still null when the option is off or the query failed, and FirstOrDefault gives
        // null for an empty result, so both paths end in null.
        if (list == null)
            return null;
        return list.FirstOrDefault();
    }
    /// <summary>
    /// Builds the price-level choices for one item, each price scaled by unitOfMeasureRatio,
    /// optionally narrowed to one level. Example: CustomPrice 10, ratio 12 and itemRateRoundUpDigit
    /// 2 give ActualRate 10, CustomPrice '120.00' and PriceLavelPrice '&lt;level name&gt;-
    /// $120.00'. With the default ratio 0 every scaled price is 0.
    /// </summary>
    internal List<PriceLevelPerItemModel> GetPriceLevelPerItemByItemId(string itemId, double salesPrice, double unitOfMeasureRatio = 0, string priceLavelId = "",double sPrice = 0)
    {
        List<PriceLevelPerItemModel> list = null;
        try
        {
            var std = new StringBuilder();
            std.Append("SELECT ");
            std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
            std.Append(".ID, ");
            std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
            std.Append(".ItemId, ");
            // SPrice is read from the table only when family automation is on.
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
            {
                std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                std.Append(".SPrice As SPrice, ");
            }
            std.Append(MainDefinitions.PriceLevelDB.m_sTableName);
            std.Append(".Name, ");
            std.Append(MainDefinitions.PriceLevelDB.m_sTableName);
            std.Append(".Name As PriceLavelName, ");
            // ActualRate keeps the unscaled per-level price, while CustomPrice and PriceLavelPrice
            // carry the scaled one as text with itemRateRoundUpDigit decimals.
            std.Append(" ( ");
            std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
            std.Append(".CustomPrice) ");
            std.Append(" As ActualRate, ");
            std.Append($" Printf('%.{Radius360XGlobal.itemRateRoundUpDigit}f', ");
            std.Append(" ( ");
            std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
            // The ratio is written with InvariantCulture so a decimal point, not a culture's
            // comma, reaches the SQL; 0.5 stays "0.5".
            std.Append($".CustomPrice * {unitOfMeasureRatio.ToString(System.Globalization.CultureInfo.InvariantCulture)}) ");
            std.Append(") ");
            std.Append(" As CustomPrice, ");
            std.Append("(");
            std.Append(MainDefinitions.PriceLevelDB.m_sTableName);
            std.Append(".Name ||'- $'|| ");
            std.Append($" Printf('%.{Radius360XGlobal.itemRateRoundUpDigit}f', ");
            std.Append(" ( ");
            std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
            std.Append($".CustomPrice * {unitOfMeasureRatio.ToString(System.Globalization.CultureInfo.InvariantCulture)}) ");
            std.Append(")) ");
            std.Append(" As PriceLavelPrice, ");
            std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
            std.Append(".PriceLevelId ");
            std.Append(" FROM ");
            std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
            std.Append(" Join ");
            std.Append(MainDefinitions.PriceLevelDB.m_sTableName);
            std.Append(" On ");
            std.Append(MainDefinitions.PriceLevelDB.m_sTableName);
            std.Append(".ID= ");
            std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
            std.Append(".PriceLevelId");
            // These PriceLevel conditions sit in the inner join's ON clause, so rows whose level
            // is deleted or inactive drop out.
            std.Append(IsDeleted0Col("And", MainDefinitions.PriceLevelDB.m_sTableName));
            std.Append(IsActive1Col("And", MainDefinitions.PriceLevelDB.m_sTableName));
            std.Append(" Where ");
            std.Append(IsDeleted0Col("", MainLib.PriceLevelPerItemDB.m_sTableName));
            if (!string.IsNullOrEmpty(itemId))
            {
                std.Append(" And ");
                std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                std.Append($".ItemId='{itemId.Replace("'", "''")}' ");
            }
            if (!string.IsNullOrEmpty(priceLavelId))
            {
                std.Append(" And ");
                std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                std.Append($".PriceLevelId='{priceLavelId.Replace("'", "''")}' ");
            }
            list = MainLib.PriceLevelPerItemDB.ExecuteCommand<PriceLevelPerItemModel>(std.ToString());
            // A fallback row is appended whenever no level ID was asked for, even if rows were
            // found, and also when the query returned nothing. It takes its name and ID from the
            // PriceLevel record fetched by the fixed ID and its prices from salesPrice: salesPrice
            // 4 with ratio 6 gives CustomPrice 24 and ActualRate 4.
            if(string.IsNullOrEmpty(priceLavelId) || list == null || list.Count == 0)
            {
                var levelModel = MainDefinitions.PriceLevelDB.GetItem("00000000-0000-0000-0000-000000000000");
                if (levelModel != null && !string.IsNullOrEmpty(levelModel.ID))
                {
                    var model = new PriceLevelPerItemModel();
                    model.Name = levelModel.Name;
                    model.PriceLavelName = levelModel.Name;
                    model.CustomPrice = salesPrice* unitOfMeasureRatio;
                    model.ActualRate = salesPrice;
                    model.PriceLevelId = levelModel.ID;
                    model.ID = levelModel.ID;
                    model.ItemId = itemId;
                    // Unlike the SQL rows, this text comes from double.ToString() in the current
                    // culture with no rounding, so 24.5 reads '- $24.5' here rather than '24.50'.
                    model.PriceLavelPrice = levelModel.Name+"- $"+ (salesPrice * unitOfMeasureRatio).ToString();
                    if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                    {
                        model.SPrice = sPrice;
                    }
                    list.Add(model);
                }
            }
        }
        catch (Exception e)
        {
            BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }
        return list;
    }
    /// <summary>
    /// Returns an item's quantity-break price levels within its family: each level's Name is read
    /// as a number, divided by itemCount and kept only if the result is at most totalFamilyQty,
    /// largest Name first. Example: Name '12' with itemCount 3 gives 4, kept when totalFamilyQty is
    /// 5 and listed before Name '6' (2).
    /// </summary>
    internal List<PriceLevelPerItemModel> GetPriceLevelPerItemByFamily(string itemId, double salesPrice, string priceLavelId, double sPrice, double totalFamilyQty, double itemCount)
    {
        List<PriceLevelPerItemModel> list = null;
        try
        {
            var std = new StringBuilder();
            std.Append("SELECT ");
            std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
            std.Append(".ID, ");
            std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
            std.Append(".ItemId, ");
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
            {
                std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                std.Append(".SPrice As SPrice, ");
            }
            // Name comes back as that per-item quotient, while PriceLavelPrice below joins the raw
            // Name text with CustomPrice printed using roundUpDigit decimals and no unit scaling.
            std.Append("( CAST( ");
            std.Append(MainDefinitions.PriceLevelDB.m_sTableName);
            std.Append($".Name As REAL)/{itemCount.ToString(System.Globalization.CultureInfo.InvariantCulture)}) As Name, ");
            std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
            std.Append(".CustomPrice, ");
            std.Append("(");
            std.Append(MainDefinitions.PriceLevelDB.m_sTableName);
            std.Append(".Name ||'- $'|| ");
            std.Append($" Printf('%.{Radius360XGlobal.roundUpDigit}f', ");
            std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
            std.Append(".CustomPrice)) ");
            std.Append(" As PriceLavelPrice, ");
            std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
            std.Append(".PriceLevelId ");
            std.Append(" FROM ");
            std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
            // Although this is a left join, a row whose level fails the ON conditions gets a NULL
            // Name, the quotient comparison in WHERE is then NULL, and the row is excluded as with
            // an inner join.
            std.Append(" Left Join ");
            std.Append(MainDefinitions.PriceLevelDB.m_sTableName);
            std.Append(" On ");
            std.Append(MainDefinitions.PriceLevelDB.m_sTableName);
            std.Append(".ID= ");
            std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
            std.Append(".PriceLevelId");
            std.Append(IsDeleted0Col("And", MainDefinitions.PriceLevelDB.m_sTableName));
            std.Append(IsActive1Col("And", MainDefinitions.PriceLevelDB.m_sTableName));
            std.Append(" Where ");
            std.Append(IsDeleted0Col("", MainLib.PriceLevelPerItemDB.m_sTableName));
            if (!string.IsNullOrEmpty(itemId))
            {
                std.Append(" And ");
                std.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                std.Append($".ItemId='{itemId.Replace("'", "''")}' ");
            }
            std.Append(" And ");
            std.Append("( CAST( ");
            std.Append(MainDefinitions.PriceLevelDB.m_sTableName);
            // itemCount and totalFamilyQty are written with InvariantCulture so fractional values
            // keep a decimal point in the SQL.
            std.Append($".Name As REAL)/{itemCount.ToString(System.Globalization.CultureInfo.InvariantCulture)}) <= {totalFamilyQty.ToString(System.Globalization.CultureInfo.InvariantCulture)} ");
            std.Append(" Order By  ");
            std.Append(" CAST( ");
            std.Append(MainDefinitions.PriceLevelDB.m_sTableName);
            std.Append($".Name As REAL) DESC ");
            list = MainLib.PriceLevelPerItemDB.ExecuteCommand<PriceLevelPerItemModel>(std.ToString());
            // Same fallback rule as the per-item lookup, but here CustomPrice is salesPrice
            // unscaled and PriceLavelName and ActualRate are not set.
            if (string.IsNullOrEmpty(priceLavelId) || list == null || list.Count == 0)
            {
                var levelModel = MainDefinitions.PriceLevelDB.GetItem("00000000-0000-0000-0000-000000000000");
                if (levelModel != null && !string.IsNullOrEmpty(levelModel.ID))
                {
                    var model = new PriceLevelPerItemModel();
                    model.Name = levelModel.Name;
                    model.CustomPrice = salesPrice;
                    model.PriceLevelId = levelModel.ID;
                    model.ID = levelModel.ID;
                    model.ItemId = itemId;
                    model.PriceLavelPrice = levelModel.Name + "- $" + salesPrice.ToString();
                    if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                    {
                        model.SPrice = sPrice;
                    }
                    list.Add(model);
                }
            }
        }
        catch (Exception e)
        {
            BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }
        return list;
    }
    /// <summary>
    /// Returns non-deleted ItemSite rows with their site and location; itemId and iSiteId each
    /// narrow the result only when non-empty, so with both empty every site row of every item comes
    /// back.
    /// </summary>
    internal List<ItemSite> GetItemSiteByItemId(string itemId, string iSiteId = "")
    {
        List<ItemSite> list = null;
        try
        {
            var std = new StringBuilder();
            std.Append("SELECT ");
            std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            std.Append(".ID, ");
            std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            std.Append(".ItemId, ");
            std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            std.Append(".InventorySiteId, ");
            std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            std.Append(".InventorySite, ");
            std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            std.Append(".InventorySiteLocation ");
            std.Append(" FROM ");
            std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            std.Append(" Where ");
            std.Append(IsDeleted0Col("", MainDefinitions.ItemSiteDB.m_sTableName));
            if (!string.IsNullOrEmpty(itemId))
            {
                std.Append(" And ");
                std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
                std.Append($".ItemId='{itemId.Replace("'", "''")}' ");
            }
            if (!string.IsNullOrEmpty(iSiteId))
            {
                std.Append(" And ");
                std.Append(MainDefinitions.ItemSiteDB.m_sTableName);
                std.Append($".InventorySiteId='{iSiteId.Replace("'", "''")}' ");
            }
            list = MainDefinitions.ItemSiteDB.ExecuteCommand<ItemSite>(std.ToString());
        }
        catch (Exception e)
        {
            BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }
        return list;
    }
    /// <summary>
    /// Lists every non-deleted unit of measure as a base unit: Ratio is the constant 1 and
    /// IsRelatedUnit 0, UnitName is the abbreviation and UnitDescription reads '&lt;Name&gt; :
    /// &lt;abbreviation&gt;', for example 'Case : CS'.
    /// </summary>
    public List<UomMod> GetUnitOfMeasures()
    {
        List<UomMod> list = null;
        try
        {
            var std = new StringBuilder();
            std.Append("SELECT ");
            std.Append(MainDefinitions.UnitOfMeasureDB.m_sTableName);
            std.Append(".ID As Id, ");
            std.Append("(1) As Ratio, ");
            std.Append("(0) As IsRelatedUnit, ");
            std.Append(MainDefinitions.UnitOfMeasureDB.m_sTableName);
            std.Append(".BaseUnitAbbreviation As UnitName, ");
            std.Append(" ( ");
            std.Append(MainDefinitions.UnitOfMeasureDB.m_sTableName);
            std.Append(".Name || ' : ' || ");
            std.Append(MainDefinitions.UnitOfMeasureDB.m_sTableName);
            std.Append(".BaseUnitAbbreviation) As UnitDescription ");
            std.Append(" FROM ");
            std.Append(MainDefinitions.UnitOfMeasureDB.m_sTableName);
            std.Append(" Where ");
            // " " is not empty, so IsDeleted0Col treats it as a connector and only adds spaces,
            // giving "   T.IsDeleted=0 " as the whole WHERE condition.
            std.Append(IsDeleted0Col(" ", MainDefinitions.UnitOfMeasureDB.m_sTableName));
            list = MainDefinitions.UnitOfMeasureDB.ExecuteCommand<UomMod>(std.ToString());
        }
        catch (Exception e)
        {
            BaseViewModel.AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }
        return list;
    }
}
