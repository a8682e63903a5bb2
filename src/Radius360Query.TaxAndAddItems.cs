/*
 * Builds SQL text piece by piece and runs it through ExecuteCommand on a table helper, for three
 * lookups: per-line tax breakdowns for an invoice, per-line tax breakdowns for a sales-order
 * supplement, and a paged item list for an order grid. Table names come from the m_sTableName
 * fields of MainDefinitions and MainLib helpers. String ids pass through EscapeSqlValue and are
 * then wrapped in single quotes. Numbers are written with the invariant culture so the SQL gets
 * '.' as decimal separator. Two private helpers build item-type filters, ToSqlNumber turns price
 * bounds into literals or NULL, and no state is shared between calls.
 */
using System.Globalization;
using System.Reflection;
using System.Text;
using Microsoft.Maui.Controls;

namespace BelraTro;

public partial class Radius360Query : DynamicGrid
{
    #region GTT-2745
    /// <summary>
    /// Returns one TaxDetail per taxable line of the given invoice; with isAnySalesTaxItem true
    /// only the line item ID column is selected, so the caller gets the matching lines without any
    /// amounts.
    /// </summary>
    public List<TaxDetail> GetTaxDetailsByInvoiceId(string invoiceId, double taxPercent, bool isAnySalesTaxItem = false)
    {
        // The whole statement is one string; its pieces must be appended in exactly this order,
        // because each Append relies on the spacing and commas left by the one before.
        StringBuilder sb = new StringBuilder();
        sb.Append("SELECT ");
        if (!isAnySalesTaxItem)
        {
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".Id as ProductId, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".Name, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".FullName, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".SalesDescription As Description, ");
            sb.Append(MainDefinitions.InvoiceLineItemDB.m_sTableName);
            sb.Append(".Amount As ItemTotal, ");
            // TaxAmount is Amount times taxPercent/100: with taxPercent 8.25 the factor is 0.0825,
            // so an Amount of 200 gives 16.5.
            sb.Append("((");
            sb.Append(MainDefinitions.InvoiceLineItemDB.m_sTableName);
            // The factor is computed in C# and printed with the invariant culture, so a culture
            // with a comma separator cannot split it into two SQL values.
            sb.Append($".Amount)*({(taxPercent / 100).ToString(CultureInfo.InvariantCulture)})) As TaxAmount, ");
            // Total is the tax plus the line amount; continuing the example, 200 * 0.0825 + 200 =
            // 216.5.
            sb.Append("((");
            sb.Append(MainDefinitions.InvoiceLineItemDB.m_sTableName);
            sb.Append($".Amount)*({(taxPercent / 100).ToString(CultureInfo.InvariantCulture)})+ ");
            sb.Append(MainDefinitions.InvoiceLineItemDB.m_sTableName);
            sb.Append(".Amount) As Total, ");
        }
        // This column ends the select list in both branches, which is why every column appended
        // above ends with a trailing comma.
        sb.Append(MainDefinitions.InvoiceLineItemDB.m_sTableName);
        sb.Append(".ID");
        sb.Append(" FROM ");
        sb.Append(MainDefinitions.InvoiceDB.m_sTableName);
        sb.Append(" JOIN ");
        sb.Append(MainDefinitions.InvoiceLineItemDB.m_sTableName);
        sb.Append(" ON ");
        sb.Append(MainDefinitions.InvoiceLineItemDB.m_sTableName);
        sb.Append(".InvoiceId =");
        sb.Append(MainDefinitions.InvoiceDB.m_sTableName);
        sb.Append(".ID ");
        sb.Append(" And ");
        sb.Append(MainDefinitions.InvoiceLineItemDB.m_sTableName);
        // The invoice filter is placed in the join condition, so only line items of this invoice
        // are joined.
        sb.Append($".InvoiceId ='{EscapeSqlValue(invoiceId)}' ");
        sb.Append(" JOIN ");
        sb.Append(MainDefinitions.ItemDB.m_sTableName);
        sb.Append(" ON ");
        sb.Append(MainDefinitions.ItemDB.m_sTableName);
        sb.Append(".ID=");
        sb.Append(MainDefinitions.InvoiceLineItemDB.m_sTableName);
        sb.Append(".ItemId ");
        // The tax-code join is a left join, but the WHERE clause below also requires IsTaxable =
        // 1, so a line with no taxable code has NULL there and is dropped.
        sb.Append(" Left JOIN ");
        sb.Append(MainDefinitions.SalesTaxCodeDB.m_sTableName);
        sb.Append(" ON ");
        sb.Append(MainDefinitions.SalesTaxCodeDB.m_sTableName);
        sb.Append(".ID=");
        sb.Append(MainDefinitions.InvoiceLineItemDB.m_sTableName);
        sb.Append(".SalesTaxCodeId ");
        sb.Append(" And ");
        sb.Append(MainDefinitions.SalesTaxCodeDB.m_sTableName);
        sb.Append(".IsTaxable = 1");
        sb.Append(" Where ");
        sb.Append(IsDeleted0Col("", MainDefinitions.ItemDB.m_sTableName));
        sb.Append(" And ");
        sb.Append(MainDefinitions.SalesTaxCodeDB.m_sTableName);
        sb.Append(".IsTaxable = 1 ");
        sb.Append(";");
        // The rows are mapped onto TaxDetail by column name, which is why every column above is
        // aliased.
        return MainDefinitions.ItemDB.ExecuteCommand<TaxDetail>(sb.ToString());
    }

    #endregion

    #region GTT-2755
    /// <summary>
    /// Returns one TaxDetail per taxable line of a sales-order supplement; viewName picks which
    /// quantities and rates feed the amounts.
    /// </summary>
    public List<TaxDetail> GetTaxDetailsBySalesOrderSupId(string salesOrderSupId, double taxPercent, string viewName)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("SELECT ");
        sb.Append(MainDefinitions.ItemDB.m_sTableName);
        sb.Append(".Id as ProductId, ");
        sb.Append(MainDefinitions.ItemDB.m_sTableName);
        sb.Append(".Name, ");
        sb.Append(MainDefinitions.ItemDB.m_sTableName);
        sb.Append(".FullName, ");
        sb.Append(MainDefinitions.ItemDB.m_sTableName);
        sb.Append(".SalesDescription As Description, ");
        // For the truck-loading view all amounts come from LoadingQty * OrderRate: LoadingQty 10
        // and OrderRate 4.5 give ItemTotal 45, TaxAmount 45 * 5 / 100 = 2.25 with taxPercent 5,
        // and Total 47.25.
        if (viewName == "TruckLoadingDetailsView")
        {
            sb.Append("(");
            sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
            sb.Append(".LoadingQty ");
            sb.Append(" * ");
            sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
            sb.Append(".OrderRate) ");
            sb.Append(" As ItemTotal, ");
            sb.Append("((");
            sb.Append("(");
            sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
            sb.Append(".LoadingQty ");
            sb.Append(" * ");
            sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
            sb.Append(".OrderRate ");
            sb.Append(" ) ");
            // Here taxPercent goes into the SQL as given and the division by 100 happens in SQL,
            // unlike the invoice query, which divides before formatting.
            sb.Append($" * {taxPercent.ToString(CultureInfo.InvariantCulture)})/100) ");
            sb.Append(" As TaxAmount, ");

            // Total repeats the tax expression and adds the un-taxed LoadingQty * OrderRate
            // product to it.
            sb.Append("(");
            sb.Append("((");
            sb.Append("(");
            sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
            sb.Append(".LoadingQty ");
            sb.Append(" * ");
            sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
            sb.Append(".OrderRate ");
            sb.Append(" ) ");
            sb.Append($" * {taxPercent.ToString(CultureInfo.InvariantCulture)})/100) ");
            sb.Append(" + ");
            sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
            sb.Append(".LoadingQty ");
            sb.Append(" * ");
            sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
            sb.Append(".OrderRate) As Total, ");
        }
        else
        {
            // For every other view ItemTotal is the stored Amount, while the tax is computed from
            // DeliveredQty * DeliveredRate.
            sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
            sb.Append(".Amount As ItemTotal, ");

            sb.Append("((");
            sb.Append("(");
            sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
            sb.Append(".DeliveredQty ");
            sb.Append(" * ");
            sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
            sb.Append(".DeliveredRate ");
            sb.Append(" ) ");
            sb.Append($" * {taxPercent.ToString(CultureInfo.InvariantCulture)})/100) ");
            sb.Append(" As TaxAmount, ");
            // Total here uses the stored Amount for both the tax part and the base: Amount 100
            // with taxPercent 5 gives 100 * 0.05 + 100 = 105.
            sb.Append("((");
            sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
            sb.Append($".Amount)*({(taxPercent / 100).ToString(CultureInfo.InvariantCulture)})+ ");
            sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
            sb.Append(".Amount) As Total, ");
        }
        // The sales-order line id is the final select column and is returned as SalesOrderItemId.
        sb.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
        sb.Append(".Id as SalesOrderItemId ");
        sb.Append(" FROM ");
        sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
        sb.Append(" JOIN ");
        sb.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
        sb.Append(" ON ");
        sb.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
        sb.Append(".Id =");
        sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
        sb.Append(".SalesOrderLineItemId ");
        sb.Append(" And ");
        sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
        // Only supplement lines of the given salesOrderSupId take part in the join.
        sb.Append($".SalesOrderSupId = '{EscapeSqlValue(salesOrderSupId)}' ");
        sb.Append(" JOIN ");
        sb.Append(MainDefinitions.ItemDB.m_sTableName);
        sb.Append(" ON ");
        sb.Append(MainDefinitions.ItemDB.m_sTableName);
        sb.Append(".ID=");
        sb.Append(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
        sb.Append(".ItemId ");
        // The tax code is taken from the sales-order line, not from the supplement line; the WHERE
        // clause below again drops lines whose code is missing or not taxable.
        sb.Append(" Left JOIN ");
        sb.Append(MainDefinitions.SalesTaxCodeDB.m_sTableName);
        sb.Append(" ON ");
        sb.Append(MainDefinitions.SalesTaxCodeDB.m_sTableName);
        sb.Append(".ID=");
        sb.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
        sb.Append(".SalesTaxCodeId ");
        sb.Append(" And ");
        sb.Append(MainDefinitions.SalesTaxCodeDB.m_sTableName);
        sb.Append(".IsTaxable = 1");
        sb.Append(" Where ");
        sb.Append(IsDeleted0Col("", MainDefinitions.ItemDB.m_sTableName));
        sb.Append(" And ");
        sb.Append(MainDefinitions.SalesTaxCodeDB.m_sTableName);
        sb.Append(".IsTaxable = 1 ");
        sb.Append(";");
        // This query is run through the supplement table helper, while the invoice query runs
        // through ItemDB.
        return MainDefinitions.SOLineItemSupTblDB.ExecuteCommand<TaxDetail>(sb.ToString());
    }

    #endregion

    /// <summary>
    /// Builds a filter that excludes sales-tax, sales-tax-group and discount items from a Type
    /// column; table selects which table qualifies the column, with the item table used when it is
    /// empty.
    /// </summary>
    private string GetScriptForNotInSalesTaxAndDiscount(string and = "", string table = "")
    {
        try
        {
            StringBuilder sb = new StringBuilder();
            // A non-empty connector such as " And " is padded with spaces on both sides, so it can
            // be appended directly after an earlier condition.
            sb.Append(string.IsNullOrEmpty(and) ? "" : " " + and + " ");
            if (string.IsNullOrEmpty(table))
            {
                sb.Append(MainDefinitions.ItemDB.m_sTableName);
                sb.Append(".Type ");
            }
            else
            {
                sb.Append(table);
                sb.Append(".Type ");
            }
            // The enum members are interpolated as their names, so the Type column is compared
            // with those name strings.
            sb.Append($" NOT IN ('{Helpers.ItemTypeEnum.SalesTax}','{Helpers.ItemTypeEnum.SalesTaxGroup}','{Helpers.ItemTypeEnum.Discount}') ");
            return sb.ToString();
        }
        catch (Exception ex)
        {
            // On failure the error is logged and an empty string is returned, so the caller's
            // query is simply built without this filter.
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            return "";
        }
    }

    /// <summary>
    /// Builds the opposite filter to the one above: it keeps only sales-tax and sales-tax-group
    /// items, with the same connector and table rules.
    /// </summary>
    private string GetScriptForSalesTaxAndSalesTaxGroup(string and = "", string table = "")
    {
        try
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.IsNullOrEmpty(and) ? "" : " " + and + " ");
            if (string.IsNullOrEmpty(table))
            {
                sb.Append(MainDefinitions.ItemDB.m_sTableName);
                sb.Append(".Type ");
            }
            else
            {
                sb.Append(table);
                sb.Append(".Type ");
            }
            // The discount type is not in this list, so discount items are not matched by this
            // filter.
            sb.Append($" IN ('{Helpers.ItemTypeEnum.SalesTax}','{Helpers.ItemTypeEnum.SalesTaxGroup}') ");
            return sb.ToString();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            return "";
        }
    }

    /// <summary>
    /// Returns one page of item rows for the order grid, with rate, tax fields and available
    /// quantity, filtered by site, price range, search text and customer; returns null if building
    /// or running the query throws.
    /// </summary>
    public List<NewOrderGridProperty> GetAddItems(int from, int pageSize, string searchText, SearchBar sBar, bool isCount = false, string searchBy = "", string customerId = "", string iDefSiteId = "", string iDefSiteName = "", int isSort = 0, bool isCPrice = true, bool isSPrice = false, string minPrice = null, string maxPrice = null)
    {
        // This stays null when an exception is caught, so callers get null rather than an empty
        // list on failure.
        List<NewOrderGridProperty> gProps = null;
        try
        {
            #region Default Site

            /**
             * GTT-2552: Added below if condition to not return anywar house Warehouse records in NewOrderSIL PG
             */
            var _iDefSiteId = iDefSiteId;
            // When the selected site matches the any-warehouse by both ID and Name, the site id is
            // cleared so the query takes the all-sites path that sums quantities per item.
            if (IsAllowAnyWareHouse())
            {
                var anyWareHouse = GetAnyWareHouse();
                if (anyWareHouse != null && iDefSiteId == anyWareHouse.ID && iDefSiteName == anyWareHouse.Name)
                {
                    _iDefSiteId = "";
                }
            }
            #endregion
            StringBuilder sb = new StringBuilder();

            sb.Append("SELECT ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".Id As ItemId, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".SalesPrice As Rate, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".UnitOfMeasureId As UnitOfMeasureId, ");
            // Every row reports a unit-of-measure ratio of 1 and, below, a starting quantity of
            // 0.00, whatever is stored for the item.
            sb.Append("(1) As UnitOfMeasureRatio, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".Taxable, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".SalesTaxCode, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".SalesTaxCodeId, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".Name, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".FullName, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".SalesDescription As Description, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".PreferredVendor As PrefVendor, ");
            sb.Append("(0.00) As Quantity, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".UPC, ");
            // With family automation on, the price-level table is joined and its SPrice and
            // CustomPrice are selected as well.
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
            {
                sb.Append(MainDefinitions.ItemDB.m_sTableName);
                sb.Append(".FamilyCode1 As FamilyCode, ");
                sb.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                sb.Append(".SPrice As SPrice,");
                sb.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                sb.Append(".CustomPrice As Rate,");
            }
            // With a site, AvailableQty is that site's QuantityOnHand - ReserveQty -
            // QuantityOnSalesOrders: 100 on hand, 10 reserved and 25 on orders give 65.
            if (!string.IsNullOrEmpty(_iDefSiteId))
            {
                sb.Append(MainDefinitions.ItemSiteDB.m_sTableName);
                sb.Append(".InventorySiteId, ");
                sb.Append("(");
                sb.Append(MainDefinitions.ItemSiteDB.m_sTableName);
                sb.Append(".QuantityOnHand ");
                sb.Append("-");
                sb.Append(MainDefinitions.ItemSiteDB.m_sTableName);
                sb.Append(".ReserveQty ");
                sb.Append("-");
                sb.Append(MainDefinitions.ItemSiteDB.m_sTableName);
                sb.Append(".QuantityOnSalesOrders) AS AvailableQty, ");
            }
            else
            {
                // Without a site the same expression is summed over all of the item's site rows,
                // and the InventorySiteId column returns the iDefSiteId argument, so it still
                // carries the any-warehouse id after that id was cleared above.
                sb.Append($"'{EscapeSqlValue(iDefSiteId)}' As InventorySiteId, ");
                
                sb.Append(" Sum(");
                sb.Append(MainDefinitions.ItemSiteDB.m_sTableName);
                sb.Append(".QuantityOnHand ");
                sb.Append("-");
                sb.Append(MainDefinitions.ItemSiteDB.m_sTableName);
                sb.Append(".ReserveQty ");
                sb.Append("-");
                sb.Append(MainDefinitions.ItemSiteDB.m_sTableName);
                sb.Append(".QuantityOnSalesOrders) AS AvailableQty, ");
            }
            // ProductInfo is the same constant text on every row.
            sb.Append("'Procuct Info' As ProductInfo, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".Name ");
            sb.Append(" FROM ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(" Join ");
            sb.Append(MainDefinitions.UnitOfMeasureDB.m_sTableName);
            sb.Append(" On ");
            sb.Append(MainDefinitions.UnitOfMeasureDB.m_sTableName);
            sb.Append(".ID= ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".UnitOfMeasureId");
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
            {
                sb.Append(" Join ");
                sb.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                sb.Append(" On ");
                sb.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                sb.Append(".ItemId = ");
                sb.Append(MainDefinitions.ItemDB.m_sTableName);
                sb.Append(".ID");
                sb.Append(IsDeleted0Col(" And ", MainLib.PriceLevelPerItemDB.m_sTableName));
            }
            // The price-level join is added only together with the price-level-per-item join
            // above, since its condition refers to that table.
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
            {
                sb.Append(" Join ");
                sb.Append(MainDefinitions.PriceLevelDB.m_sTableName);
                sb.Append(" On ");
                sb.Append(MainDefinitions.PriceLevelDB.m_sTableName);
                sb.Append(".ID = ");
                sb.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                sb.Append(".PriceLevelId");
                sb.Append(IsDeleted0Col(" And ", MainDefinitions.PriceLevelDB.m_sTableName));
                sb.Append(" AND ");
                sb.Append(MainDefinitions.PriceLevelDB.m_sTableName);
                sb.Append(".NAME= 0 ");
            }
            // ItemSite is always joined, so an item with no site row does not appear in the
            // results.
            sb.Append(" Join ");
            sb.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            sb.Append(" On ");
            if (!string.IsNullOrEmpty(_iDefSiteId))
            {
                sb.Append(MainDefinitions.ItemSiteDB.m_sTableName);
                sb.Append(".InventorySiteId= ");
                sb.Append(MainLib.InventorySiteDB.m_sTableName);
                sb.Append(".ID");
                sb.Append(" And ");
            }
            sb.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            sb.Append(".ItemId = ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".ID ");
            // The inventory-site join is added only when a specific site is selected.
            if (!string.IsNullOrEmpty(_iDefSiteId))
            {
                sb.Append(" Join ");
                sb.Append(MainLib.InventorySiteDB.m_sTableName);
                sb.Append(" On ");
                sb.Append(MainLib.InventorySiteDB.m_sTableName);
                sb.Append(".ID= ");
                sb.Append(MainDefinitions.ItemSiteDB.m_sTableName);
                sb.Append(".InventorySiteId");
                sb.Append(IsDeleted0Col("And", MainDefinitions.ItemSiteDB.m_sTableName));
            }
            // Only items that are not deleted and are active are kept, and the item-type filter
            // removes tax and discount items.
            sb.Append(" Where ");
            sb.Append(IsDeleted0Col("", MainDefinitions.ItemDB.m_sTableName));
            sb.Append(IsActive1Col(" And ", MainDefinitions.ItemDB.m_sTableName));
            sb.Append(GetScriptForNotInSalesTaxAndDiscount(" And ", ""));
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
            {

                // If both flags are set, CustomPrice and SPrice must each lie between minPrice and
                // maxPrice; if one is set, only that price is checked; if neither is set, no price
                // filter is added.
                if (isCPrice & isSPrice)
                {
                    sb.Append(" And (");
                    sb.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                    // A bound that cannot be parsed becomes NULL, and a comparison with NULL is
                    // never true in SQL, so such a bound filters out every row.
                    sb.Append($".CustomPrice >= {ToSqlNumber(minPrice)}");
                    sb.Append(" And ");
                    sb.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                    sb.Append($".CustomPrice <= {ToSqlNumber(maxPrice)}) ");
                    sb.Append(" And (");
                    sb.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                    sb.Append($".SPrice >= {ToSqlNumber(minPrice)}");
                    sb.Append(" And ");
                    sb.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                    sb.Append($".SPrice <= {ToSqlNumber(maxPrice)}) ");
                }
                else if (isCPrice || isSPrice)
                {
                    if (isCPrice)
                    {
                        sb.Append(" And (");
                        sb.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                        sb.Append($".CustomPrice >= {ToSqlNumber(minPrice)}");
                        sb.Append(" And ");
                        sb.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                        sb.Append($".CustomPrice <= {ToSqlNumber(maxPrice)}) ");
                    }
                    else if (isSPrice)
                    {
                        sb.Append(" And (");
                        sb.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                        sb.Append($".SPrice >= {ToSqlNumber(minPrice)}");
                        sb.Append(" And ");
                        sb.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                        sb.Append($".SPrice <= {ToSqlNumber(maxPrice)}) ");
                    }
                }
            }
            // When duplicate items are not allowed, item IDs returned by
            // GetUnsentItemsByCustomerId are excluded; that string is placed as-is between the
            // quotes of Not In('...').
            if (!Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_DUPLICATE_ITEM))
            {
                sb.Append(" And ");
                sb.Append(MainDefinitions.ItemDB.m_sTableName);
                sb.Append($".ID Not In('{GetUnsentItemsByCustomerId(customerId)}')");
            }
            // The search condition is added only when both the text and the field to search are
            // given, and it is put in parentheses so its own conditions stay grouped after the
            // And.
            if (!string.IsNullOrEmpty(searchText) && !string.IsNullOrEmpty(searchBy))
            {
                sb.Append(" And ");
                sb.Append(" ( ");
                sb.Append(GetLikeQuery(searchText, searchBy, sBar));
                sb.Append(") ");
            }
            
            // With a site selected, the rows are restricted to that site, so each item appears
            // once per that site.
            if (!string.IsNullOrEmpty(_iDefSiteId))
            {
                sb.Append(" And ");
                sb.Append(MainDefinitions.ItemSiteDB.m_sTableName);
                sb.Append($".InventorySiteId='{EscapeSqlValue(_iDefSiteId)}' ");
            }
            else
            {
                /**
                 * GTT-2552: 
                 * Modified GROUP BY clause to get distinct items,
                 * modifeid Select query portion to include Sum(ItemSite.QuantityOnHand-ReserveQty-QuantityOnSalesOrders) As AvailableQty
                 * so that we will see the SUM of qty of all warehouses
                 * */
                sb.Append(" Group By ");
                // Without a site, grouping by item collapses the per-site rows into one row per
                // item, which the summed AvailableQty above relies on.
                sb.Append(MainDefinitions.ItemSiteDB.m_sTableName);
                sb.Append(".ItemId ");
            }
            
            // Rows are sorted by available quantity; isSort 2 sorts ascending and every other
            // value sorts descending.
            sb.Append(" Order By ");
            sb.Append("(");
            sb.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            sb.Append(".QuantityOnHand ");
            sb.Append("-");
            sb.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            sb.Append(".ReserveQty ");
            sb.Append("-");
            sb.Append(MainDefinitions.ItemSiteDB.m_sTableName);
            sb.Append(".QuantityOnSalesOrders) ");
            if(isSort == 2)
            {
                sb.Append(" ASC ");
            }
            else if(isSort == 1)
            {
                sb.Append(" DESC ");
            }
            else
            {
                sb.Append(" DESC ");
            }
            // When isCount is true no LIMIT or OFFSET is added and every matching row is returned;
            // otherwise from is the number of rows skipped, so from 40 with pageSize 20 returns
            // rows 41 to 60.
            if (!isCount)
            {
                sb.Append(" LIMIT ");
                sb.Append(pageSize);
                sb.Append(" OFFSET ");
                sb.Append(from);
            }
            gProps = MainDefinitions.ItemDB.ExecuteCommand<NewOrderGridProperty>(sb.ToString());
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
        return gProps;
    }

    /// <summary>
    /// Turns a price bound typed by the user into a SQL number literal, or into NULL when the text
    /// is null or cannot be parsed.
    /// </summary>
    private static string ToSqlNumber(string value)
    {
        // The invariant culture is tried first, then the current culture: "12.5" parses at once,
        // and under a culture with a comma separator "12,5" fails the first parse
        // (NumberStyles.Float allows no group separators) and succeeds in the second, giving 12.5.
        if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number)
            || double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
        {
            return number.ToString(CultureInfo.InvariantCulture);
        }
        // The unquoted word NULL is returned so it can be placed straight into a comparison.
        return "NULL";
    }
}
