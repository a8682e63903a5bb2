/*
 * Builds SQLite query text for the item search and add-item grids, runs it through
 * ItemDB.ExecuteCommand and returns the mapped rows. GetFilterdItems and GetAddItemFromPriceList
 * share one rule: a concrete warehouse gives per-site quantities, while an empty site, or the one
 * returned by GetAnyWareHouse, sums quantities across all sites with GROUP BY. GetLikeQuery and
 * GetSearchMoreQuery together build the text-search predicate that the two paged methods wrap in
 * parentheses. FilterDataBySearchText repeats a similar search in memory over rows already loaded.
 * String values are written into the SQL with each single quote doubled, and numbers are formatted
 * so they read as SQL numbers.
 */
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Newtonsoft.Json;
using BelraTro.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using static BelraTro.MainDefinitions;
using static BelraTro.MainLib;

namespace BelraTro
{
    public partial class Radius360Query : DynamicGrid
    {
        /// <summary>
        /// Returns stock and price rows for the given item ids, sorted by available quantity. The
        /// price flags and bounds narrow the rows only when family automation is enabled. isSort 2
        /// sorts ascending, and any other value sorts descending.
        /// </summary>
        public List<NewOrderGridProperty> GetFilterdItems(IEnumerable<string> matchingIds, string iDefSiteId = "", string iDefSiteName = "", int isSort = 0, bool isCPrice = false, bool isSPrice = false, string minPrice = null, string maxPrice = null)
        {
            // Stays null if building or running the query throws, so callers get null rather than
            // an empty list on failure.
            List<NewOrderGridProperty> newOrderGridProperties = null;

            // Each id is wrapped in single quotes, and any single quote inside it is doubled. A
            // null id becomes ''. An empty sequence gives "IN ()", which matches no rows in
            // SQLite.
            string items = string.Join(",", matchingIds.Select(id => $"'{id?.Replace("'", "''")}'"));
            try
            {
                // tempInventory decides the mode for the rest of the method. A non-empty value
                // filters and joins on that one site. An empty value, from an empty or null
                // iDefSiteId or from the any-warehouse match below, groups rows by item across
                // every site.
                string tempInventory = iDefSiteId;

                if (IsAllowAnyWareHouse())
                {
                    var inventorySite = GetAnyWareHouse();
                    if (inventorySite != null)
                    {
                        // The caller's ID and Name must both match the any-warehouse site before
                        // it counts as "all sites". For example, the right ID with a different
                        // Name keeps single-site mode.
                        if (iDefSiteId == inventorySite.ID && iDefSiteName == inventorySite.Name)
                        {
                            tempInventory = "";
                        }
                    }
                }

                StringBuilder stringBuilder = new StringBuilder();

                stringBuilder.Append("SELECT ");
                stringBuilder.Append(ItemDB.m_sTableName);
                stringBuilder.Append(".Id As ItemId, ");
                stringBuilder.Append(ItemDB.m_sTableName);
                stringBuilder.Append(".SalesPrice As Rate, ");
                stringBuilder.Append(ItemDB.m_sTableName);
                stringBuilder.Append(".UnitOfMeasureId As UnitOfMeasureId, ");
                stringBuilder.Append(ItemDB.m_sTableName);
                stringBuilder.Append(".Taxable, ");
                stringBuilder.Append(ItemDB.m_sTableName);
                stringBuilder.Append(".SalesTaxCode, ");
                stringBuilder.Append(ItemDB.m_sTableName);
                stringBuilder.Append(".SalesTaxCodeId, ");
                stringBuilder.Append(ItemDB.m_sTableName);
                stringBuilder.Append(".Name, ");
                stringBuilder.Append(ItemDB.m_sTableName);
                stringBuilder.Append(".FullName, ");
                stringBuilder.Append(ItemDB.m_sTableName);
                stringBuilder.Append(".SalesDescription As Description, ");
                stringBuilder.Append(ItemDB.m_sTableName);
                stringBuilder.Append(".PreferredVendor As PrefVendor, ");
                // Every row starts with a Quantity of 0.00, so no quantity is carried over from
                // stored data.
                stringBuilder.Append("(0.00) As Quantity, ");
                // With family automation on, the select gains FamilyCode, SPrice and a second Rate
                // column taken from the price-level row's CustomPrice. It also adds the PriceLevel
                // join and the price filters further down.
                if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                {
                    stringBuilder.Append(ItemDB.m_sTableName);
                    stringBuilder.Append(".FamilyCode1 As FamilyCode, ");
                    stringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                    stringBuilder.Append(".SPrice As SPrice,");
                    stringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                    stringBuilder.Append(".CustomPrice As Rate,");
                }
                // Available quantity is on-hand minus reserved minus already on sales orders. For
                // example, 10 on hand, 2 reserved and 3 on orders gives 5.
                if (!string.IsNullOrEmpty(tempInventory))
                {
                    stringBuilder.Append(ItemSiteDB.m_sTableName);
                    stringBuilder.Append(".InventorySiteId, ");
                    stringBuilder.Append("(");
                    stringBuilder.Append(ItemSiteDB.m_sTableName);
                    stringBuilder.Append(".QuantityOnHand ");
                    stringBuilder.Append("-");
                    stringBuilder.Append(ItemSiteDB.m_sTableName);
                    stringBuilder.Append(".ReserveQty ");
                    stringBuilder.Append("-");
                    stringBuilder.Append(ItemSiteDB.m_sTableName);
                    stringBuilder.Append(".QuantityOnSalesOrders) AS AvailableQty, ");
                }
                else
                {
                    // Grouped rows cover several sites, so the site column is filled with the
                    // caller's id, quote-escaped, rather than read from ItemSite.
                    stringBuilder.Append($"'{iDefSiteId?.Replace("'", "''")}' As InventorySiteId, ");
                    stringBuilder.Append(" Sum(");
                    stringBuilder.Append(ItemSiteDB.m_sTableName);
                    stringBuilder.Append(".QuantityOnHand ");
                    stringBuilder.Append("-");
                    stringBuilder.Append(ItemSiteDB.m_sTableName);
                    stringBuilder.Append(".ReserveQty ");
                    stringBuilder.Append("-");
                    stringBuilder.Append(ItemSiteDB.m_sTableName);
                    // The PriceLevelPerItem join repeats each ItemSite row once per price-level
                    // row, so the sum is divided by the count of those rows. For example, sites
                    // with 5 and 3 available and 2 price-level rows give 4 joined rows. Their sum
                    // is 16, and 16 / 2 = 8, the true total.
                    stringBuilder.Append(".QuantityOnSalesOrders) / Count(DISTINCT ");
                    stringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                    stringBuilder.Append(".ID) AS AvailableQty, ");
                }
                stringBuilder.Append("'Procuct Info' As ProductInfo, ");
                stringBuilder.Append(ItemDB.m_sTableName);
                stringBuilder.Append(".Name ");
                stringBuilder.Append(" FROM ");
                stringBuilder.Append(ItemDB.m_sTableName);
                stringBuilder.Append(" Join ");
                stringBuilder.Append(UnitOfMeasureDB.m_sTableName);
                stringBuilder.Append(" On ");
                stringBuilder.Append(UnitOfMeasureDB.m_sTableName);
                stringBuilder.Append(".ID= ");
                stringBuilder.Append(ItemDB.m_sTableName);
                stringBuilder.Append(".UnitOfMeasureId");
                stringBuilder.Append(" Join ");
                stringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                stringBuilder.Append(" On ");
                stringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                stringBuilder.Append(".ItemId = ");
                stringBuilder.Append(ItemDB.m_sTableName);
                stringBuilder.Append(".ID");
                // This inner join drops items that have no non-deleted price-level row, whatever
                // the stock.
                stringBuilder.Append(IsDeleted0Col(" And ", PriceLevelPerItemDB.m_sTableName));

                if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                {
                    stringBuilder.Append(" Join ");
                    stringBuilder.Append(PriceLevelDB.m_sTableName);
                    stringBuilder.Append(" On ");
                    stringBuilder.Append(PriceLevelDB.m_sTableName);
                    stringBuilder.Append(".ID = ");
                    stringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                    stringBuilder.Append(".PriceLevelId");
                    stringBuilder.Append(IsDeleted0Col(" And ", PriceLevelDB.m_sTableName));
                    stringBuilder.Append(" AND ");
                    stringBuilder.Append(PriceLevelDB.m_sTableName);
                    // With family automation, only PriceLevel rows whose NAME compares equal to 0
                    // are kept, which narrows the CustomPrice and SPrice columns to those rows.
                    stringBuilder.Append(".NAME= 0 ");
                }

                stringBuilder.Append(" Join ");
                stringBuilder.Append(ItemSiteDB.m_sTableName);
                stringBuilder.Append(" On ");
                if (!string.IsNullOrEmpty(tempInventory))
                {
                    stringBuilder.Append(ItemSiteDB.m_sTableName);
                    stringBuilder.Append(".InventorySiteId= ");
                    stringBuilder.Append(InventorySiteDB.m_sTableName);
                    stringBuilder.Append(".ID");
                    stringBuilder.Append(" And ");
                }
                stringBuilder.Append(ItemSiteDB.m_sTableName);
                stringBuilder.Append(".ItemId = ");
                stringBuilder.Append(ItemDB.m_sTableName);
                stringBuilder.Append(".ID ");

                if (!string.IsNullOrEmpty(tempInventory))
                {
                    stringBuilder.Append(" Join ");
                    stringBuilder.Append(InventorySiteDB.m_sTableName);
                    stringBuilder.Append(" On ");
                    stringBuilder.Append(InventorySiteDB.m_sTableName);
                    stringBuilder.Append(".ID= ");
                    stringBuilder.Append(ItemSiteDB.m_sTableName);
                    stringBuilder.Append(".InventorySiteId");
                    stringBuilder.Append(IsDeleted0Col("And", ItemSiteDB.m_sTableName));
                }
                // The WHERE starts with the deleted check so that every later fragment can begin
                // with " And ".
                stringBuilder.Append(" Where ");
                stringBuilder.Append(IsDeleted0Col("", ItemDB.m_sTableName));
                stringBuilder.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
                stringBuilder.Append(GetScriptForNotInSalesTaxAndDiscount(" And ", ""));

                if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                {
                    // When both flags are set, CustomPrice and SPrice must each fall within the
                    // same min and max. When only one flag is set, just that column is
                    // range-checked.
                    if ((isCPrice && isSPrice))
                    {
                        stringBuilder.Append(" And (");
                        stringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                        // ToSqlNumber writes NULL for a missing or non-numeric bound, which no
                        // price matches. So callers that set a price flag must pass both bounds.
                        stringBuilder.Append($".CustomPrice >= {ToSqlNumber(minPrice)}");
                        stringBuilder.Append(" And ");
                        stringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                        stringBuilder.Append($".CustomPrice <= {ToSqlNumber(maxPrice)}) ");
                        stringBuilder.Append(" And (");
                        stringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                        stringBuilder.Append($".SPrice >= {ToSqlNumber(minPrice)}");
                        stringBuilder.Append(" And ");
                        stringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                        stringBuilder.Append($".SPrice <= {ToSqlNumber(maxPrice)}) ");
                    }
                    else if (isCPrice || isSPrice)
                    {
                        if (isCPrice)
                        {
                            stringBuilder.Append(" And (");
                            stringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                            stringBuilder.Append($".CustomPrice >= {ToSqlNumber(minPrice)}");
                            stringBuilder.Append(" And ");
                            stringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                            stringBuilder.Append($".CustomPrice <= {ToSqlNumber(maxPrice)}) ");
                        }
                        else if (isSPrice)
                        {
                            stringBuilder.Append(" And (");
                            stringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                            stringBuilder.Append($".SPrice >= {ToSqlNumber(minPrice)}");
                            stringBuilder.Append(" And ");
                            stringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                            stringBuilder.Append($".SPrice <= {ToSqlNumber(maxPrice)}) ");
                        }
                    }

                }
                stringBuilder.Append(" And ");
                stringBuilder.Append(ItemDB.m_sTableName);
                // The id list built at the top goes here. An empty list makes the query return no
                // rows instead of failing.
                stringBuilder.Append($".ID IN ({items}) ");

                // Single-site mode filters ItemSite to that site. All-sites mode groups by item so
                // that the Sum and Count in the select collapse to one row per item.
                if (!string.IsNullOrEmpty(tempInventory))
                {
                    stringBuilder.Append(" And ");
                    stringBuilder.Append(ItemSiteDB.m_sTableName);
                    stringBuilder.Append($".InventorySiteId='{tempInventory.Replace("'", "''")}' ");
                }
                else
                {
                    stringBuilder.Append(" Group By ");
                    stringBuilder.Append(ItemSiteDB.m_sTableName);
                    stringBuilder.Append(".ItemId ");
                }

                stringBuilder.Append(" Order By ");
                // With every warehouse the order follows the summed quantity, as AvailableQty does.
                stringBuilder.Append(string.IsNullOrEmpty(tempInventory) ? "Sum(" : "(");
                stringBuilder.Append(ItemSiteDB.m_sTableName);
                stringBuilder.Append(".QuantityOnHand ");
                stringBuilder.Append("-");
                stringBuilder.Append(ItemSiteDB.m_sTableName);
                stringBuilder.Append(".ReserveQty ");
                stringBuilder.Append("-");
                stringBuilder.Append(ItemSiteDB.m_sTableName);
                stringBuilder.Append(".QuantityOnSalesOrders) ");
                // The same division by the price-level row count is applied in the ORDER BY, so
                // sorting follows the value shown in AvailableQty.
                stringBuilder.Append(string.IsNullOrEmpty(tempInventory) ? $"/ Count(DISTINCT {PriceLevelPerItemDB.m_sTableName}.ID) " : "");

                // For example, isSort 0 or 1 both produce DESC, and only 2 produces ASC.
                if (isSort == 2)
                {
                    stringBuilder.Append(" ASC ");
                }
                else if (isSort == 1)
                {
                    stringBuilder.Append(" DESC ");
                }
                else
                {
                    stringBuilder.Append(" DESC ");
                }
                newOrderGridProperties = ItemDB.ExecuteCommand<NewOrderGridProperty>(stringBuilder.ToString());

            }
            catch (Exception ex)
            {
                // Logs the error and falls through to return null.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            return newOrderGridProperties;
        }

        /// <summary>
        /// Returns the text-search predicate without a leading " And ", so the caller can wrap it
        /// in parentheses. searchBy picks the column. "Name" must match exactly, and the other keys
        /// are tested with Contains in this order, so the first branch that matches wins. An
        /// unmatched key returns an empty string.
        /// </summary>
        private string GetLikeQuery(string searchText, string searchBy, SearchBar sBar = null)
        {
            try
            {
                // Only single quotes are escaped. A % or _ typed by the user still acts as a LIKE
                // wildcard.
                searchText = searchText?.Replace("'", "''");
                StringBuilder stringBuilder = new StringBuilder();
                if (searchBy == "Name")
                {
                    stringBuilder.Append(ItemDB.m_sTableName);
                    stringBuilder.Append($".Name LIKE '%{searchText}%' ");
                    // The extra search-bar terms are applied to the same column as the main text,
                    // so each one must also match. For example, "cola" plus SearchBarText1 "diet"
                    // keeps only names containing both.
                    if (sBar != null)
                    {
                        stringBuilder.Append(GetSearchMoreQuery("Name", sBar));
                    }
                }
                else if (searchBy.Contains("Description"))
                {
                    stringBuilder.Append(ItemDB.m_sTableName);
                    stringBuilder.Append($".SalesDescription LIKE '%{searchText}%' ");
                    if (sBar != null)
                    {
                        stringBuilder.Append(GetSearchMoreQuery("SalesDescription", sBar));
                    }
                }
                else if (searchBy.Contains("QTH"))
                {
                    stringBuilder.Append(ItemSiteDB.m_sTableName);
                    stringBuilder.Append($".QuantityOnHand LIKE '%{searchText}%' ");
                    if (sBar != null)
                    {
                        stringBuilder.Append(GetSearchMoreQuery("SalesDescription", sBar));
                    }
                }
                else if (searchBy.Contains("FullName"))
                {
                    stringBuilder.Append(ItemDB.m_sTableName);
                    stringBuilder.Append($".FullName LIKE '%{searchText}%' ");
                    if (sBar != null)
                    {
                        stringBuilder.Append(GetSearchMoreQuery("FullName", sBar));
                    }
                }
                else if (searchBy.Contains("PrefVendor"))
                {
                    stringBuilder.Append(ItemDB.m_sTableName);
                    stringBuilder.Append($".PreferredVendor LIKE '%{searchText}%' ");
                    if (sBar != null)
                    {
                        stringBuilder.Append(GetSearchMoreQuery("PreferredVendor", sBar));
                    }
                }
                else if (searchBy.Contains("Family"))
                {
                    stringBuilder.Append(ItemDB.m_sTableName);
                    stringBuilder.Append($".FamilyCode1 LIKE '%{searchText}%' ");
                    if (sBar != null)
                    {
                        stringBuilder.Append(GetSearchMoreQuery("FamilyCode1", sBar));
                    }
                }
                return stringBuilder.ToString();
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
                // On any exception the predicate is empty. The caller still wraps it as " And ( )
                // ".
                return "";
            }
        }
        /// <summary>
        /// Filters rows already loaded in memory with a case-insensitive substring match on one
        /// property. Unlike GetLikeQuery, searchBy must equal the key exactly, so any other value
        /// returns an empty collection.
        /// </summary>
        public ObservableCollection<NewOrderGridProperty> FilterDataBySearchText(string searchText, string searchBy, ObservableCollection<NewOrderGridProperty> dataToFilter)
        {
            try
            {
                ObservableCollection<NewOrderGridProperty> filteredItems = new ObservableCollection<NewOrderGridProperty>();
                if (searchBy.Equals("Name"))
                {
                    // An empty searchText matches every row, because IndexOf of "" is 0. A null
                    // searchText or a null property value throws, and the catch then returns null.
                    filteredItems = dataToFilter.Where(item => item.Name.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0).ToObservableCollection();
                }
                else if (searchBy.Equals("Description"))
                {
                    filteredItems = dataToFilter.Where(item => item.Description.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0).ToObservableCollection();
                }
                else if (searchBy.Equals("FullName"))
                {
                    filteredItems = dataToFilter.Where(item => item.FullName.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0).ToObservableCollection();
                }
                else if (searchBy.Equals("PrefVendor"))
                {
                    filteredItems = dataToFilter.Where(item => item.PrefVendor.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0).ToObservableCollection();
                }

                return filteredItems;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
                // Callers get null on failure, and an empty collection when nothing matches.
                return null;
            }
        }

        /// <summary>
        /// GetSearchMoreQuery this will include the extra search query
        /// </summary>
        private string GetSearchMoreQuery(string searchBy, SearchBar sBar)
        {
            StringBuilder stringBuilder = new StringBuilder();
            try
            {
                // Each of the six texts is checked on its own, so empty ones are skipped and gaps
                // are allowed. For example, only Text1 and Text3 set gives two " And ... LIKE "
                // terms. searchBy is written into the SQL as a column name without escaping, so
                // only column names should be passed.
                if (sBar != null && !string.IsNullOrEmpty(sBar.SearchBarText1))
                {
                    stringBuilder.Append(" And ");
                    stringBuilder.Append(ItemDB.m_sTableName);
                    stringBuilder.Append($".{searchBy} LIKE '%{sBar.SearchBarText1.Replace("'", "''")}%' ");
                }
                if (sBar != null && !string.IsNullOrEmpty(sBar.SearchBarText2))
                {
                    stringBuilder.Append(" And ");
                    stringBuilder.Append(ItemDB.m_sTableName);
                    stringBuilder.Append($".{searchBy} LIKE '%{sBar.SearchBarText2.Replace("'", "''")}%' ");
                }
                if (sBar != null && !string.IsNullOrEmpty(sBar.SearchBarText3))
                {
                    stringBuilder.Append(" And ");
                    stringBuilder.Append(ItemDB.m_sTableName);
                    stringBuilder.Append($".{searchBy} LIKE '%{sBar.SearchBarText3.Replace("'", "''")}%' ");
                }
                if (sBar != null && !string.IsNullOrEmpty(sBar.SearchBarText4))
                {
                    stringBuilder.Append(" And ");
                    stringBuilder.Append(ItemDB.m_sTableName);
                    stringBuilder.Append($".{searchBy} LIKE '%{sBar.SearchBarText4.Replace("'", "''")}%' ");
                }
                if (sBar != null && !string.IsNullOrEmpty(sBar.SearchBarText5))
                {
                    stringBuilder.Append(" And ");
                    stringBuilder.Append(ItemDB.m_sTableName);
                    stringBuilder.Append($".{searchBy} LIKE '%{sBar.SearchBarText5.Replace("'", "''")}%' ");
                }
                if (sBar != null && !string.IsNullOrEmpty(sBar.SearchBarText6))
                {
                    stringBuilder.Append(" And ");
                    stringBuilder.Append(ItemDB.m_sTableName);
                    stringBuilder.Append($".{searchBy} LIKE '%{sBar.SearchBarText6.Replace("'", "''")}%' ");
                }
            }
            catch (Exception ex)
            {
                // If an exception occurs, the terms appended before it are still returned.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns one page of active, non-deleted items ordered by Name, leaving out itemId and
        /// optionally filtered by the search text. There is no try/catch here, so query errors
        /// reach the caller.
        /// </summary>
        public List<OrderGuideGridProperty> GetOrderGuideAddItems(int from, int pageSize, string searchText, SearchBar sBar, string searchBy, bool isCount = false, string customerId = "", string itemId = "")
        {

            var sqlStringBuilder = new StringBuilder();
            sqlStringBuilder.Append("SELECT ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".Id As ItemId, ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".UnitOfMeasureId As UnitOfMeasureId, ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".Name, ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".FullName, ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".UPC, ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".SalesDescription As Description ");

            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
            {
                sqlStringBuilder.Append(",");
                sqlStringBuilder.Append(ItemDB.m_sTableName);
                sqlStringBuilder.Append(".FamilyCode1 As FamilyCode");
            }

            sqlStringBuilder.Append(" FROM ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(" Where ");
            sqlStringBuilder.Append(IsDeleted0Col("", ItemDB.m_sTableName));
            sqlStringBuilder.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
            sqlStringBuilder.Append(GetScriptForNotInSalesTaxAndDiscount(" And ", ""));
            sqlStringBuilder.Append(" And ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            // A null itemId becomes '', so only an item with an empty id is excluded. An id such
            // as A'1 is written as 'A''1'.
            sqlStringBuilder.Append($".ID Not In('{itemId?.Replace("'", "''")}')");

            // The search predicate is added only when both the text and the column key are
            // non-empty, which also keeps GetLikeQuery from being called with a null searchBy.
            if (!string.IsNullOrEmpty(searchText) && !string.IsNullOrEmpty(searchBy))
            {
                sqlStringBuilder.Append(" And ");
                sqlStringBuilder.Append(" ( ");
                sqlStringBuilder.Append(GetLikeQuery(searchText, searchBy, sBar));
                sqlStringBuilder.Append(") ");
            }

            sqlStringBuilder.Append(" Order By ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".Name");

            // With isCount set, no LIMIT or OFFSET is added and every matching row comes back, so
            // the caller can count them. Otherwise from is the zero-based row offset of the page.
            if (!isCount)
            {
                sqlStringBuilder.Append(" LIMIT ");
                sqlStringBuilder.Append(pageSize);
                sqlStringBuilder.Append(" OFFSET ");
                sqlStringBuilder.Append(from);
            }

            var results = ItemDB.ExecuteCommand<OrderGuideGridProperty>(sqlStringBuilder.ToString());

            return results;
        }

        /// <summary>
        /// Returns one page of price-list rows, one per price-level row of each item, combined by
        /// UNION ALL with the rows from GetItemDefaultPrices. The whole set is sorted by available
        /// quantity and then by Name. minPrice and maxPrice of -1 turn off the price range. The
        /// site rule matches GetFilterdItems. No try/catch is used, so errors propagate.
        /// </summary>
        public List<NewOrderGridProperty> GetAddItemFromPriceList(int from, int pageSize, string searchText, SearchBar sBar, string searchBy, double minPrice, double maxPrice, bool isCount = false, string customerId = "", string iDefSiteId = "", string iDefSiteName = "", int isSort = 0)
        {
            var sqlStringBuilder = new StringBuilder();

            string tempInventory = iDefSiteId;

            if (IsAllowAnyWareHouse())
            {
                var inventorySite = GetAnyWareHouse();
                if (inventorySite != null)
                {
                    if (iDefSiteId == inventorySite.ID && iDefSiteName == inventorySite.Name)
                    {
                        tempInventory = "";
                    }
                }
            }


            // Wrapping both SELECTs in an outer SELECT lets a single ORDER BY, LIMIT and OFFSET
            // apply to the combined rows rather than to one half.
            sqlStringBuilder.Append("SELECT * FROM (");
            sqlStringBuilder.Append("SELECT ");
            // DISTINCT removes identical rows that the joins can produce in single-site mode.
            sqlStringBuilder.Append(" Distinct ");

            sqlStringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
            sqlStringBuilder.Append(".ID As PriceLevelPerItemId,");

            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".Id As ItemId, ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".UnitOfMeasureId As UnitOfMeasureId, ");
            sqlStringBuilder.Append("(1) As UnitOfMeasureRatio, ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".Taxable, ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".SalesTaxCode, ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".SalesTaxCodeId, ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".Name, ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".FullName, ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".SalesDescription As Description, ");
            // The caller's site id is written as a literal in both modes, even when quantities are
            // summed over all sites.
            sqlStringBuilder.Append($"'{iDefSiteId?.Replace("'", "''")}' As InventorySiteId,");
            sqlStringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
            sqlStringBuilder.Append(".CustomPrice As Rate,");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".PreferredVendor As PrefVendor, ");
            sqlStringBuilder.Append("(0.00) As Quantity, ");
            if (!string.IsNullOrEmpty(tempInventory))
            {
                sqlStringBuilder.Append("(");
                sqlStringBuilder.Append(ItemSiteDB.m_sTableName);
                sqlStringBuilder.Append(".QuantityOnHand ");
                sqlStringBuilder.Append("-");
                sqlStringBuilder.Append(ItemSiteDB.m_sTableName);
                sqlStringBuilder.Append(".ReserveQty ");
                sqlStringBuilder.Append("-");
                sqlStringBuilder.Append(ItemSiteDB.m_sTableName);
                sqlStringBuilder.Append(".QuantityOnSalesOrders) AS AvailableQty, ");
            }
            else
            {
                // No division is needed here, unlike in GetFilterdItems, because the grouping
                // below is by price-level row. Each price-level row meets each site row once, so
                // sites with 5 and 3 available give 8 for that row.
                sqlStringBuilder.Append(" Sum(");
                sqlStringBuilder.Append(ItemSiteDB.m_sTableName);
                sqlStringBuilder.Append(".QuantityOnHand ");
                sqlStringBuilder.Append("-");
                sqlStringBuilder.Append(ItemSiteDB.m_sTableName);
                sqlStringBuilder.Append(".ReserveQty ");
                sqlStringBuilder.Append("-");
                sqlStringBuilder.Append(ItemSiteDB.m_sTableName);
                sqlStringBuilder.Append(".QuantityOnSalesOrders) AS AvailableQty, ");
            }
            sqlStringBuilder.Append("'Procuct Info' As ProductInfo ");
            sqlStringBuilder.Append(" FROM ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(" Join ");
            sqlStringBuilder.Append(UnitOfMeasureDB.m_sTableName);
            sqlStringBuilder.Append(" On ");
            sqlStringBuilder.Append(UnitOfMeasureDB.m_sTableName);
            sqlStringBuilder.Append(".ID= ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".UnitOfMeasureId");
            sqlStringBuilder.Append(" Join ");
            sqlStringBuilder.Append(ItemSiteDB.m_sTableName);
            sqlStringBuilder.Append(" On ");
            if (!string.IsNullOrEmpty(tempInventory))
            {
                sqlStringBuilder.Append(ItemSiteDB.m_sTableName);
                sqlStringBuilder.Append(".InventorySiteId= ");
                sqlStringBuilder.Append(InventorySiteDB.m_sTableName);
                sqlStringBuilder.Append(".ID");
                sqlStringBuilder.Append(" And ");
            }
            sqlStringBuilder.Append(ItemSiteDB.m_sTableName);
            sqlStringBuilder.Append(".ItemId = ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".ID ");

            if (!string.IsNullOrEmpty(tempInventory))
            {
                sqlStringBuilder.Append(" Join ");
                sqlStringBuilder.Append(InventorySiteDB.m_sTableName);
                sqlStringBuilder.Append(" On ");
                sqlStringBuilder.Append(InventorySiteDB.m_sTableName);
                sqlStringBuilder.Append(".ID= ");
                sqlStringBuilder.Append(ItemSiteDB.m_sTableName);
                sqlStringBuilder.Append(".InventorySiteId");
                sqlStringBuilder.Append(IsDeleted0Col("And", ItemSiteDB.m_sTableName));
            }
            sqlStringBuilder.Append(" Join ");
            sqlStringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
            sqlStringBuilder.Append(" On ");

            sqlStringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
            sqlStringBuilder.Append(".ItemId = ");
            sqlStringBuilder.Append(ItemDB.m_sTableName);
            sqlStringBuilder.Append(".ID");
            // Only non-deleted price-level rows, and below only non-deleted and active price
            // levels, produce rows in this half of the union.
            sqlStringBuilder.Append(IsDeleted0Col(" And ", PriceLevelPerItemDB.m_sTableName));

            sqlStringBuilder.Append(" Join ");
            sqlStringBuilder.Append(PriceLevelDB.m_sTableName);
            sqlStringBuilder.Append(" On ");
            sqlStringBuilder.Append(PriceLevelDB.m_sTableName);
            sqlStringBuilder.Append(".ID = ");
            sqlStringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
            sqlStringBuilder.Append(".PriceLevelId ");

            sqlStringBuilder.Append(IsDeleted0Col(" And ", PriceLevelDB.m_sTableName));
            sqlStringBuilder.Append(IsActive1Col(" And ", PriceLevelDB.m_sTableName));

            sqlStringBuilder.Append(" Where ");
            sqlStringBuilder.Append(IsDeleted0Col("", ItemDB.m_sTableName));
            sqlStringBuilder.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
            sqlStringBuilder.Append(GetScriptForNotInSalesTaxAndDiscount(" And ", ""));
            // Unless duplicate items are allowed, items returned by GetUnsentItemsByCustomerId for
            // this customer are excluded. Its text is placed between single quotes as is, with no
            // escaping here.
            if (!Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_DUPLICATE_ITEM))
            {
                sqlStringBuilder.Append(" And ");
                sqlStringBuilder.Append(ItemDB.m_sTableName);
                sqlStringBuilder.Append($".ID Not In('{GetUnsentItemsByCustomerId(customerId)}')");
            }
            if (!string.IsNullOrEmpty(searchText) && !string.IsNullOrEmpty(searchBy))
            {
                sqlStringBuilder.Append(" And ");
                sqlStringBuilder.Append(" ( ");
                sqlStringBuilder.Append(GetLikeQuery(searchText, searchBy, sBar));
                sqlStringBuilder.Append(") ");
            }

            // A -1 in either bound skips the range. Invariant culture keeps a dot as the decimal
            // separator, so 12.5 is written as 12.5 and not as 12,5 under a comma-decimal culture.
            if (minPrice != -1 && maxPrice != -1)
            {
                sqlStringBuilder.Append(" And (");
                sqlStringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                sqlStringBuilder.Append($".CustomPrice >= {minPrice.ToString(CultureInfo.InvariantCulture)}");
                sqlStringBuilder.Append(" And ");
                sqlStringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                sqlStringBuilder.Append($".CustomPrice <= {maxPrice.ToString(CultureInfo.InvariantCulture)}) ");
            }

            if (!string.IsNullOrEmpty(tempInventory))
            {
                sqlStringBuilder.Append(" And ");
                sqlStringBuilder.Append(ItemSiteDB.m_sTableName);
                sqlStringBuilder.Append($".InventorySiteId='{tempInventory.Replace("'", "''")}' ");
            }
            else
            {
                // In all-sites mode, grouping by the price-level row id keeps one row per price
                // per item while summing stock across sites.
                sqlStringBuilder.Append(" Group By ");
                sqlStringBuilder.Append(PriceLevelPerItemDB.m_sTableName);
                sqlStringBuilder.Append(".ID ");
            }

            sqlStringBuilder.Append(" UNION ALL ");
            // UNION ALL needs the second SELECT to return the same number of columns in the same
            // order. The column names used by the outer ORDER BY come from the first SELECT. The
            // second half receives the same search, price and site arguments.
            sqlStringBuilder.Append(GetItemDefaultPrices(searchText, sBar, searchBy, minPrice, maxPrice, "", tempInventory, iDefSiteId, customerId));


            sqlStringBuilder.Append(")");
            // Sorting by AvailableQty, with isSort 2 ascending and anything else descending, then
            // by Name ascending to break ties, gives a stable order for paging with LIMIT and
            // OFFSET.
            sqlStringBuilder.Append(" Order By ");
            sqlStringBuilder.Append(" AvailableQty ");
            if (isSort == 2)
            {
                sqlStringBuilder.Append(" ASC ");
            }
            else if (isSort == 1)
            {
                sqlStringBuilder.Append(" DESC ");
            }
            else
            {
                sqlStringBuilder.Append(" DESC ");
            }
            sqlStringBuilder.Append(", Name Asc ");

            // As in GetOrderGuideAddItems, isCount returns the whole combined set without paging.
            if (!isCount)
            {
                sqlStringBuilder.Append(" LIMIT ");
                sqlStringBuilder.Append(pageSize);
                sqlStringBuilder.Append(" OFFSET ");
                sqlStringBuilder.Append(from);
            }


            var results = ItemDB.ExecuteCommand<NewOrderGridProperty>(sqlStringBuilder.ToString());

            return results;
        }
    }
}
