/*
 * Builds SQL text for read-only lookups and runs each query through the matching table helper's
 * ExecuteCommand. The lookups cover the logged-in user's role, sales reps, the item and inventory
 * grids, sales tax items and groups, tax codes and per-line tax details. Each query is assembled
 * piece by piece in a StringBuilder, taking table names from the m_sTableName fields and
 * deleted/active conditions from IsDeleted0Col and IsActive1Col. The user lookups chain:
 * GetSalesRep calls GetUserRole for the rep id, and GetSalesRepByCustomerId calls GetSalesRep, so
 * the earlier queries run again on each call. The item and inventory grids switch from a
 * single-site query to a query summed across all sites when the chosen site is the "any warehouse"
 * entry.
 */
using static BelraTro.MainDefinitions;
using static BelraTro.MainLib;
using BelraTro.Helpers;
using BelraTro.Models;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace BelraTro
{
    public partial class Radius360Query : DynamicGrid
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted SQL literal, e.g.
        /// O'Neil becomes O''Neil; null stays null, and a null interpolated between quotes produces
        /// ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Returns the QbMapId and RoleId of the first non-deleted role row for the login user in
        /// the currently selected app. It returns null when no user is logged in, TMID is not above
        /// zero, no row matches, or the query throws; a thrown error is logged first.
        /// </summary>
        public UserRole GetUserRole()
        {
            UserRole retValue = null;

            try
            {
                // When GetLoginUser returns null, the null-conditional makes the comparison false,
                // so no query is built.
                if (Radius360XGlobal.GetLoginUser()?.TMID > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("SELECT ");
                    sb.Append(UserRoleDB.m_sTableName);
                    sb.Append(".QbMapId, ");
                    sb.Append(UserRoleDB.m_sTableName);
                    sb.Append(".RoleId ");
                    sb.Append(" FROM ");
                    sb.Append(UserRoleDB.m_sTableName);
                    sb.Append(" Where ");
                    // The first condition after Where gets an empty prefix; every later condition
                    // brings its own " And ".
                    sb.Append(IsDeleted0Col("", UserRoleDB.m_sTableName));
                    sb.Append(" And ");
                    sb.Append(UserRoleDB.m_sTableName);
                    sb.Append($".TMID='{Radius360XGlobal.GetLoginUser()?.TMID}' ");
                    sb.Append(" And ");
                    sb.Append(UserRoleDB.m_sTableName);
                    // The selected app is cast to int, so the column is compared with the enum's
                    // number rather than its name.
                    sb.Append($".AppId='{(int)App.SelectedApp}'");
                    sb.Append(";");

                    // If the user has several role rows for this app, FirstOrDefault takes
                    // whichever one the database returns first.
                    retValue = UserRoleDB.ExecuteCommand<UserRole>(sb.ToString())?.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }

            return retValue;
        }

        /// <summary>
        /// Returns true when any non-deleted role row of the login user has RoleId 1014. Unlike
        /// GetUserRole it does not filter by the selected app. Any exception is logged and the
        /// result stays false.
        /// </summary>
        public bool IsClientAdminUser()
        {
            bool retValue = false;

            try
            {
                retValue = UserRoleDB.GetItemsFromIdOfTwoField("TMID", Radius360XGlobal.GetLoginUser()?.TMID.ToString(), "IsDeleted", "0").Any(x => x.RoleId == 1014) ? true : false;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }

            return retValue;
        }

        /// <summary>
        /// Finds the login user's own sales rep by matching GetUserRole's QbMapId against the ID of
        /// non-deleted, active reps. If no role is found, the filter becomes ID='' and matches only
        /// a rep whose ID is empty. Exceptions are logged and null is returned.
        /// </summary>
        public SalesRep GetSalesRep()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                sb.Append("SELECT ");
                sb.Append("* ");
                sb.Append(" FROM ");
                sb.Append(SalesRepDB.m_sTableName);
                sb.Append(" Where ");
                sb.Append(IsDeleted0Col("", SalesRepDB.m_sTableName));
                // IsActive1Col is handed " And " because it follows the deleted condition, and its
                // output is appended with no separator of its own.
                sb.Append(IsActive1Col(" And ", SalesRepDB.m_sTableName));
                sb.Append(" And ");
                sb.Append(SalesRepDB.m_sTableName);
                sb.Append($".ID='{GetUserRole()?.QbMapId}'");
                sb.Append(";");

                return SalesRepDB.ExecuteCommand<SalesRep>(sb.ToString())?.FirstOrDefault();

            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// Lists every non-deleted, active rep ordered by SalesRepEntity. There is no try/catch
        /// here, so query errors reach the caller.
        /// </summary>
        public List<SalesRep> GetSalesReps()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("* ");
            sb.Append(" FROM ");
            sb.Append(SalesRepDB.m_sTableName);
            sb.Append(" Where ");
            sb.Append(IsDeleted0Col("", SalesRepDB.m_sTableName));
            sb.Append(IsActive1Col(" And ", SalesRepDB.m_sTableName));
            sb.Append(" Order By ");
            sb.Append(SalesRepDB.m_sTableName);
            sb.Append(".SalesRepEntity ");
            sb.Append(";");

            return SalesRepDB.ExecuteCommand<SalesRep>(sb.ToString());

        }

        /// <summary>
        /// Returns Initial and SalesRepEntity of the login user's rep only when the relation table
        /// links that rep to the given customer. The customer filter sits in the inner join's On
        /// clause, so a rep without that link yields no row and the result is null. One call runs
        /// three queries: GetUserRole, GetSalesRep and this one.
        /// </summary>
        public SalesRep GetSalesRepByCustomerId(string customerId)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append(SalesRepDB.m_sTableName);
            sb.Append(".Initial, ");
            sb.Append(SalesRepDB.m_sTableName);
            sb.Append(".SalesRepEntity ");
            sb.Append(" FROM ");
            sb.Append(SalesRepDB.m_sTableName);
            sb.Append(" Join ");
            sb.Append(SalesRepCustomerRelationDB.m_sTableName);
            sb.Append(" On ");
            sb.Append(SalesRepCustomerRelationDB.m_sTableName);
            sb.Append(".SalesRepId = ");
            sb.Append(SalesRepDB.m_sTableName);
            sb.Append(".ID ");
            sb.Append(" And ");
            sb.Append(SalesRepCustomerRelationDB.m_sTableName);
            // The customer id goes through EscapeSqlValue before it is placed between quotes.
            sb.Append($".CustomerId = '{EscapeSqlValue(customerId)}' ");
            sb.Append(" Where ");
            sb.Append(IsDeleted0Col("", SalesRepDB.m_sTableName));
            sb.Append(IsActive1Col(" And ", SalesRepDB.m_sTableName));
            sb.Append(" And ");
            sb.Append(SalesRepDB.m_sTableName);
            // The rep id comes from GetSalesRep; if that returns null, the condition reads ID=''
            // here as well.
            sb.Append($".ID='{GetSalesRep()?.ID}' ");
            sb.Append(";");
            return SalesRepDB.ExecuteCommand<SalesRep>(sb.ToString())?.FirstOrDefault();
        }

        /// <summary>
        /// Builds one page of the item grid by joining items to their per-site stock rows. With a
        /// concrete site it reads that site's quantities; otherwise it sums each quantity over all
        /// of an item's site rows. Optional filters are the advanced-filter id list, search text
        /// through GetLikeQuery, and a single itemId. Rows are ordered by name or by available
        /// quantity. isCount drops LIMIT and OFFSET, so every matching row comes back. Query errors
        /// are logged and null is returned.
        /// </summary>
        public List<ItemGridProperty> GetItems(int from, int pageSize, string? searchText, SearchBar? sBar, string? searchBy, bool isCount = false, string iDefSiteId = "", string iDefSiteName = "", string itemId = "", int sortBy = 0, IEnumerable<string>? matchingIds = null, bool advFilterApplied = false)
        {
            List<ItemGridProperty> retValue = null;

            string includeIds = "";

            // The ids are only used when the advanced filter is applied. Each id is wrapped in
            // single quotes with embedded quotes doubled. An empty list produces "IN ()", which
            // SQLite accepts and which matches nothing.
            if (matchingIds != null && advFilterApplied)
            {
                // Example: ids A1 and O'B become 'A1','O''B'; a null id becomes ''.
                includeIds = string.Join(",", matchingIds.Select(id => "'" + id?.Replace("'", "''") + "'"));
            }

            try
            {
                StringBuilder sb = new StringBuilder();

                // site_id starts as the requested site; clearing it below switches every later
                // branch to the all-sites summed form.
                string site_id = iDefSiteId;

                // The site is cleared only when all three hold: the any-warehouse option is
                // allowed, the requested id equals the any-warehouse entry's ID, and the name
                // equals either that entry's Name or the IS_DEFAULT_SELECTION_ANY_SITE option
                // value. If the id matches but the name matches neither, site_id is kept and the
                // query filters to that one site.
                if (IsAllowAnyWareHouse())
                {
                    InventorySite anyWareHouse = GetAnyWareHouse();

                    if (anyWareHouse != null && iDefSiteId == anyWareHouse.ID)
                    {
                        if (iDefSiteName == anyWareHouse.Name || iDefSiteName == Radius360XGlobal.GetClientOptionData(ClientOptionEnum.IS_DEFAULT_SELECTION_ANY_SITE))
                        {
                            site_id = "";
                        }
                    }
                }

                sb.Append("SELECT ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".ID As ItemId, ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".UnitOfMeasureId, ");
                // The unit ratio is the constant 1 on every row.
                sb.Append("(1) As UnitOfMeasureRatio, ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".Name, ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".FullName, ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".SalesDescription As Description, ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".PreferredVendor As PrefVendor, ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".PartNumber As PartNumber, ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".SalesPrice, ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".TypeId, ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".QuantityOnOrder As QuantityOnPurchaseOrders,");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".ItemCount,");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".UPC,");
                // The FamilyCode column is selected only while the family automation option is
                // allowed.
                if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                {
                    sb.Append(ItemDB.m_sTableName);
                    sb.Append(".FamilyCode1 As FamilyCode, ");
                }
                // Single-site branch: reads that site's row directly, with PurchaseOrderDate
                // returned under the alias Column14.
                if (!string.IsNullOrEmpty(site_id))
                {

                    sb.Append(ItemSiteDB.m_sTableName);
                    sb.Append(".QuantityOnHand, ");
                    sb.Append(ItemSiteDB.m_sTableName);
                    sb.Append(".ReserveQty, ");
                    sb.Append(ItemSiteDB.m_sTableName);
                    sb.Append(".QuantityOnSalesOrders, ");
                    sb.Append(ItemSiteDB.m_sTableName);
                    sb.Append(".PurchaseOrderDate As Column14 ");
                }
                else
                {
                    // Summed branch: the requested site id is returned as a constant
                    // InventorySiteId column, so each row still carries it while the quantities
                    // are totals per item.
                    sb.Append($"'{EscapeSqlValue(iDefSiteId)}' As InventorySiteId, ");
                    sb.Append(" Sum (");
                    sb.Append(ItemSiteDB.m_sTableName);
                    sb.Append(".QuantityOnHand) As QuantityOnHand, ");
                    sb.Append(" Sum (");
                    sb.Append(ItemSiteDB.m_sTableName);
                    sb.Append(".ReserveQty) As ReserveQty, ");
                    sb.Append(" Sum (");
                    sb.Append(ItemSiteDB.m_sTableName);
                    sb.Append(".QuantityOnSalesOrders) As QuantityOnSalesOrders ");

                }
                sb.Append(" FROM ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(" Join ");
                sb.Append(ItemSiteDB.m_sTableName);
                sb.Append(" On ");
                sb.Append(ItemSiteDB.m_sTableName);
                sb.Append(".ItemId = ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".ID ");
                // The item's deleted and active conditions are placed in the inner join's On
                // clause, so items that fail them produce no rows.
                sb.Append(IsDeleted0Col(" And ", ItemDB.m_sTableName));
                sb.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
                // With a concrete site, the inventory site table is also joined, keeping only
                // stock rows whose site row joins and passes the active condition.
                if (!string.IsNullOrEmpty(site_id))
                {
                    sb.Append(" Join ");
                    sb.Append(InventorySiteDB.m_sTableName);
                    sb.Append(" On ");
                    sb.Append(InventorySiteDB.m_sTableName);
                    sb.Append(".ID = ");
                    sb.Append(ItemSiteDB.m_sTableName);
                    sb.Append(".InventorySiteId ");
                    sb.Append(IsDeleted0Col(" And ", ItemSiteDB.m_sTableName));
                    sb.Append(IsActive1Col("And", InventorySiteDB.m_sTableName));
                }

                sb.Append(" Where ");
                // The ItemSite deleted condition opens the Where clause;
                // GetScriptForNotInSalesTaxAndDiscount supplies the next condition with its own "
                // And ".
                sb.Append(IsDeleted0Col(" ", ItemSiteDB.m_sTableName));
                sb.Append(GetScriptForNotInSalesTaxAndDiscount(" And ", ""));

                // This repeats the condition used to build includeIds, so the IN list is emitted
                // only when it was built.
                if (matchingIds != null && advFilterApplied)
                {
                    sb.Append(" And ");
                    sb.Append(ItemDB.m_sTableName);
                    sb.Append($".ID IN ({includeIds}) ");
                }

                if (!string.IsNullOrEmpty(searchText) && !string.IsNullOrEmpty(searchBy))
                {
                    sb.Append(" And ");
                    sb.Append(" ( ");
                    // The parentheses keep any Or produced by GetLikeQuery grouped inside the
                    // search condition instead of splitting the whole Where clause.
                    sb.Append(GetLikeQuery(searchText, searchBy, sBar));
                    sb.Append(") ");
                }

                if (!string.IsNullOrEmpty(itemId))
                {
                    sb.Append(" And ");
                    sb.Append(ItemDB.m_sTableName);
                    sb.Append($".ID='{EscapeSqlValue(itemId)}'");
                }

                // Single site: iDefSiteId equals the non-empty site_id here, and grouping by item
                // ID gives one row per item. Summed: grouping by ItemSite.ItemId lets each Sum
                // fold all of an item's site rows into one.
                if (!string.IsNullOrEmpty(site_id))
                {
                    sb.Append(" And ");
                    sb.Append(ItemSiteDB.m_sTableName);
                    sb.Append($".InventorySiteId='{EscapeSqlValue(iDefSiteId)}' ");
                    sb.Append(" Group By ");
                    sb.Append(ItemDB.m_sTableName);
                    sb.Append(".ID");
                }
                else
                {
                    sb.Append(" Group By ");
                    sb.Append(ItemSiteDB.m_sTableName);
                    sb.Append(".ItemId ");
                }

                sb.Append(" Order By ");

                // sortBy 2 and 3 order by available quantity (on hand minus reserved minus on
                // sales orders), ascending and descending. Every other value orders by name. In
                // the summed case the expression is summed over all warehouse rows of each group.
                if (sortBy == 2)
                {
                    // Example in summed mode: an item with site rows (10 on hand, 2 reserved, 1 on
                    // sales orders) and (5, 0, 0) sorts on 7 + 5 = 12.
                    sb.Append(string.IsNullOrEmpty(site_id) ? "Sum(" : "(");
                    sb.Append(ItemSiteDB.m_sTableName);
                    sb.Append(".QuantityOnHand - ");
                    sb.Append(ItemSiteDB.m_sTableName);
                    sb.Append(".ReserveQty -");
                    sb.Append(ItemSiteDB.m_sTableName);
                    sb.Append(".QuantityOnSalesOrders) Asc ");
                }
                else if (sortBy == 3)
                {
                    sb.Append(string.IsNullOrEmpty(site_id) ? "Sum(" : "(");
                    sb.Append(ItemSiteDB.m_sTableName);
                    sb.Append(".QuantityOnHand - ");
                    sb.Append(ItemSiteDB.m_sTableName);
                    sb.Append(".ReserveQty -");
                    sb.Append(ItemSiteDB.m_sTableName);
                    sb.Append(".QuantityOnSalesOrders) Desc ");
                }
                else
                {
                    sb.Append(ItemDB.m_sTableName);
                    sb.Append(".Name");
                }

                // from is a row offset, not a page number: from 40 with pageSize 20 returns rows
                // 41 to 60.
                if (!isCount)
                {
                    sb.Append(" LIMIT ");
                    sb.Append(pageSize);
                    sb.Append(" OFFSET ");
                    sb.Append(from);
                }

                // Result columns map onto ItemGridProperty by their aliases, such as ItemId,
                // Description and PrefVendor.
                retValue = ItemDB.ExecuteCommand<ItemGridProperty>(sb.ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }

            return retValue;
        }


        /// <summary>
        /// Builds the inventory grid page. It always orders by available quantity and returns that
        /// quantity as AvailableQty. It has no try/catch, so errors reach the caller. The
        /// any-warehouse site is cleared only when both the id and the name match the entry; unlike
        /// GetItems, the client option value is not accepted as a name.
        /// </summary>
        public List<InventoryGridProperty> GetInventories(int from, int pageSize, string searchText, string? searchBy, string orderBy = "", bool isCount = false, string iDefSiteId = "", string iDefSiteName = "")
        {
            StringBuilder sb = new StringBuilder();

            string site_id = iDefSiteId;

            if (IsAllowAnyWareHouse())
            {
                InventorySite anyWareHouse = GetAnyWareHouse();

                if (anyWareHouse != null && iDefSiteId == anyWareHouse.ID && iDefSiteName == anyWareHouse.Name)
                {
                    site_id = "";
                }
            }

            // Distinct removes duplicate rows in single-site mode, where no Group By is added.
            sb.Append("SELECT Distinct ");
            sb.Append(ItemDB.m_sTableName);
            sb.Append(".FullName As FullName, ");
            sb.Append(ItemDB.m_sTableName);
            sb.Append(".Id As ProductId, ");
            sb.Append(ItemDB.m_sTableName);
            sb.Append(".Name AS Name, ");
            sb.Append(ItemDB.m_sTableName);
            sb.Append(".SalesDescription AS Description, ");
            sb.Append(ItemDB.m_sTableName);
            sb.Append(".PreferredVendor As PrefVendor, ");
            sb.Append(ItemDB.m_sTableName);
            sb.Append(".QuantityOnOrder As QuantityOnPurchaseOrders,");
            sb.Append(ItemDB.m_sTableName);
            // The item Id is returned twice, once as ProductId and once as ItemId.
            sb.Append(".Id As ItemId, ");

            // In single-site mode AvailableQty is that site's on-hand minus reserved minus on
            // sales orders; for example 10 - 2 - 3 = 5.
            if (!string.IsNullOrEmpty(site_id))
            {
                sb.Append(ItemSiteDB.m_sTableName);
                sb.Append(".QuantityOnHand As QuantityOnHand, ");
                sb.Append(ItemSiteDB.m_sTableName);
                sb.Append(".ReserveQty, ");
                sb.Append(ItemSiteDB.m_sTableName);
                sb.Append(".QuantityOnSalesOrders, ");
                sb.Append("(");
                sb.Append(ItemSiteDB.m_sTableName);
                sb.Append(".QuantityOnHand - ");
                sb.Append(ItemSiteDB.m_sTableName);
                sb.Append(".ReserveQty -");
                sb.Append(ItemSiteDB.m_sTableName);
                sb.Append(".QuantityOnSalesOrders) As AvailableQty ");
            }
            else
            {
                // In summed mode each quantity is totalled over the item's site rows, and
                // AvailableQty is the sum of the per-row differences.
                sb.Append($"'{EscapeSqlValue(iDefSiteId)}' As InventorySiteId, ");
                sb.Append(" Sum (");
                sb.Append(ItemSiteDB.m_sTableName);
                sb.Append(".QuantityOnHand) As QuantityOnHand, ");
                sb.Append(" Sum (");
                sb.Append(ItemSiteDB.m_sTableName);
                sb.Append(".ReserveQty) As ReserveQty, ");
                sb.Append(" Sum (");
                sb.Append(ItemSiteDB.m_sTableName);
                sb.Append(".QuantityOnSalesOrders) As QuantityOnSalesOrders, ");
                sb.Append(" Sum (");
                sb.Append(ItemSiteDB.m_sTableName);
                sb.Append(".QuantityOnHand ");
                sb.Append("-");
                sb.Append(ItemSiteDB.m_sTableName);
                sb.Append(".ReserveQty ");
                sb.Append("-");
                sb.Append(ItemSiteDB.m_sTableName);
                sb.Append(".QuantityOnSalesOrders) As AvailableQty ");
            }

            sb.Append(" FROM ");
            sb.Append(ItemDB.m_sTableName);
            sb.Append("  JOIN ");
            sb.Append(ItemSiteDB.m_sTableName);
            sb.Append(" ON ");
            sb.Append(ItemSiteDB.m_sTableName);
            sb.Append(".ItemId=");
            sb.Append(ItemDB.m_sTableName);
            sb.Append(".Id");
            // Only the ItemSite deleted condition is placed on the join; unlike GetItems, no item
            // deleted or active condition is added here.
            sb.Append(IsDeleted0Col("And", ItemSiteDB.m_sTableName));
            sb.Append(" Where ");
            // The sales tax/discount exclusion is the first Where condition, so it gets an empty
            // prefix.
            sb.Append(GetScriptForNotInSalesTaxAndDiscount("", ""));

            if (!string.IsNullOrEmpty(site_id))
            {
                sb.Append(" And ");
                sb.Append(ItemSiteDB.m_sTableName);
                sb.Append($".InventorySiteId='{EscapeSqlValue(site_id)}' ");
            }

            if (!string.IsNullOrEmpty(searchText) && !string.IsNullOrEmpty(searchBy))
            {
                sb.Append(" And ");
                sb.Append(" ( ");
                // A null search bar is passed, so GetLikeQuery works from searchText and searchBy
                // alone.
                sb.Append(GetLikeQuery(searchText, searchBy, null));
                sb.Append(") ");
            }

            // Grouping is added only in summed mode, which the Sum columns need to produce one row
            // per item.
            if (string.IsNullOrEmpty(site_id))
            {
                sb.Append(" Group By ");
                sb.Append(ItemSiteDB.m_sTableName);
                sb.Append(".ItemId ");
            }

            sb.Append(" Order By ");

            // Sort direction is reduced to one of two keywords: empty becomes Desc, " asc " in any
            // case becomes Asc, and any other text such as "up" becomes Desc. Only those two words
            // ever reach the SQL.
            if (string.IsNullOrEmpty(orderBy))
            {
                orderBy = "Desc";
            }

            orderBy = string.Equals(orderBy.Trim(), "Asc", StringComparison.OrdinalIgnoreCase) ? "Asc" : "Desc";

            sb.Append("(");
            sb.Append(ItemSiteDB.m_sTableName);
            sb.Append(".QuantityOnHand - ");
            sb.Append(ItemSiteDB.m_sTableName);
            sb.Append(".ReserveQty -");
            sb.Append(ItemSiteDB.m_sTableName);
            sb.Append($".QuantityOnSalesOrders) {orderBy} ");

            if (!isCount)
            {
                sb.Append(" LIMIT ");
                sb.Append(pageSize);
                sb.Append(" OFFSET ");
                sb.Append(from);
            }

            sb.Append(" ;");
            return ItemDB.ExecuteCommand<InventoryGridProperty>(sb.ToString());
        }

        /// <summary>
        /// Lists the non-deleted items that GetScriptForSalesTaxAndSalesTaxGroup selects, returning
        /// TaxRate as Rate. A non-empty salesTaxItemId narrows the list to that one ID; the default
        /// empty string returns them all.
        /// </summary>
        internal List<MasterMod> GetSalesTax(string salesTaxItemId = "")
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append(ItemDB.m_sTableName);
            sb.Append(".ID As Id, ");
            sb.Append(ItemDB.m_sTableName);
            sb.Append(".Name As Name, ");
            sb.Append(ItemDB.m_sTableName);
            sb.Append(".Type, ");
            sb.Append(ItemDB.m_sTableName);
            sb.Append(".TaxRate As Rate ");
            sb.Append(" FROM ");
            sb.Append(ItemDB.m_sTableName);
            sb.Append(" Where ");
            sb.Append(IsDeleted0Col("", ItemDB.m_sTableName));
            sb.Append(GetScriptForSalesTaxAndSalesTaxGroup(" And ", ""));

            if (!string.IsNullOrEmpty(salesTaxItemId))
            {
                sb.Append(" And ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append($".ID ='{EscapeSqlValue(salesTaxItemId)}'");
            }
            sb.Append(";");
            return ItemDB.ExecuteCommand<MasterMod>(sb.ToString());
        }

        /// <summary>
        /// With the default taxType it right-joins the line-item table, so rows come from line
        /// items whose LineItemId points at an item. It then keeps either the members of the group
        /// salesTaxId or the item whose own ID is salesTaxId. In summary mode it returns one summed
        /// Rate per group; for example, members at 4 and 2.5 give 6.5. With any other taxType there
        /// is no join, and Sum without Group By collapses all matching rows into a single row.
        /// </summary>
        internal List<MasterMod> GetSalesTaxGroup(string salesTaxId, bool isLineItemDetail = false,
        string taxType = "SalesTaxGroup")
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("SELECT ");
            sb.Append(ItemDB.m_sTableName);
            sb.Append(".ID As Id, ");

            if (isLineItemDetail)
            {
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".Name As Name, ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".Type, ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".TaxRate As Rate ");
            }
            else
            {
                sb.Append(" Sum(");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".TaxRate) As Rate ");
            }

            sb.Append(" FROM ");
            sb.Append(ItemDB.m_sTableName);

            string joinType = "Left";

            // The taxType string is compared with the enum member's name, so it must match
            // SalesTaxGroup in exact case for the join to be added.
            if (taxType == ItemTypeEnum.SalesTaxGroup.ToString())
            {
                joinType = "Right";
                sb.Append($" {joinType} JOIN ");
                sb.Append(ItemLineItemDB.m_sTableName);
                sb.Append(" ON ");
                sb.Append(ItemLineItemDB.m_sTableName);
                sb.Append(".LineItemId=");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".Id");
                sb.Append(IsDeleted0Col("And", ItemLineItemDB.m_sTableName));
            }

            sb.Append(" Where ");
            sb.Append(IsDeleted0Col("", ItemDB.m_sTableName));
            sb.Append(IsActive1Col(" And ", ItemDB.m_sTableName));

            sb.Append(" And ");
            // In group mode the member condition on ItemLineItem.ItemId is placed before the
            // item's own ID test and joined to it with Or.
            if (taxType == ItemTypeEnum.SalesTaxGroup.ToString())
            {
                sb.Append(ItemLineItemDB.m_sTableName);
                sb.Append($".ItemId = '{EscapeSqlValue(salesTaxId)}' ");
                sb.Append(" Or ");
            }
            sb.Append(ItemDB.m_sTableName);
            sb.Append($".ID = '{EscapeSqlValue(salesTaxId)}' ");
            sb.Append(GetScriptForSalesTaxAndSalesTaxGroup(" And ", ""));

            // Grouping by parent item is added only for the summed group case; detail mode returns
            // one row per member.
            if (!isLineItemDetail)
            {
                if (taxType == ItemTypeEnum.SalesTaxGroup.ToString())
                {
                    sb.Append(" Group By ");
                    sb.Append(ItemLineItemDB.m_sTableName);
                    sb.Append(".ItemId ");
                }
            }

            sb.Append(";");
            return ItemDB.ExecuteCommand<MasterMod>(sb.ToString());
        }

        /// <summary>
        /// Returns the ID, IsTaxable and Name of every non-deleted tax code. There is no Order By,
        /// so rows arrive in whatever order the database returns them.
        /// </summary>
        internal List<SalesTaxCode> GetTaxType()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append(SalesTaxCodeDB.m_sTableName);
            sb.Append(".ID, ");
            sb.Append(SalesTaxCodeDB.m_sTableName);
            sb.Append(".IsTaxable, ");
            sb.Append(SalesTaxCodeDB.m_sTableName);
            sb.Append(".Name As Name ");

            sb.Append(" FROM ");
            sb.Append(SalesTaxCodeDB.m_sTableName);
            sb.Append(" Where ");
            sb.Append(IsDeleted0Col("", SalesTaxCodeDB.m_sTableName));
            sb.Append(";");

            return SalesTaxCodeDB.ExecuteCommand<SalesTaxCode>(sb.ToString());
        }

        /// <summary>
        /// Returns one row per line of the given sales order whose tax code is taxable. By default
        /// each row includes item details, the line Amount, the tax on it at taxPercent, and the
        /// total. With isAnySalesTaxItem true, only SalesOrderItemId is selected.
        /// </summary>
        public List<TaxDetail> GetTaxDetailsBySalesOrderId(string salesOrderId, double taxPercent, bool isAnySalesTaxItem = false)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            if (!isAnySalesTaxItem)
            {
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".Id as ProductId, ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".Name, ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".FullName, ");
                sb.Append(ItemDB.m_sTableName);
                sb.Append(".SalesDescription As Description, ");
                sb.Append(SalesOrderLineItemDB.m_sTableName);
                sb.Append(".Amount As ItemTotal, ");
                // taxPercent is turned into a fraction and written with the invariant culture, so
                // the decimal separator is always a dot. Example: 8.25 becomes 0.0825; a line
                // Amount of 200 gives TaxAmount 16.5 and Total 216.5.
                sb.Append($"(({SalesOrderLineItemDB.m_sTableName}.Amount)*({(taxPercent / 100d).ToString(CultureInfo.InvariantCulture)})) As TaxAmount, ");
                sb.Append($"(({SalesOrderLineItemDB.m_sTableName}.Amount)*({(taxPercent / 100d).ToString(CultureInfo.InvariantCulture)})+ ");
                sb.Append(SalesOrderLineItemDB.m_sTableName);
                sb.Append(".Amount) As Total, ");
            }
            sb.Append(SalesOrderLineItemDB.m_sTableName);
            sb.Append(".Id as SalesOrderItemId ");
            sb.Append(" FROM ");
            sb.Append(SalesOrderDB.m_sTableName);
            sb.Append(" JOIN ");
            sb.Append(SalesOrderLineItemDB.m_sTableName);
            sb.Append(" ON ");
            sb.Append(SalesOrderLineItemDB.m_sTableName);
            sb.Append(".SalesOrderId =");
            sb.Append(SalesOrderDB.m_sTableName);
            sb.Append(".ID ");
            sb.Append(" And ");
            sb.Append(SalesOrderLineItemDB.m_sTableName);
            // The order id is applied in the On clause of the inner join, so only that order's
            // lines take part.
            sb.Append($".SalesOrderId ='{EscapeSqlValue(salesOrderId)}' ");
            sb.Append(" JOIN ");
            sb.Append(ItemDB.m_sTableName);
            sb.Append(" ON ");
            sb.Append(ItemDB.m_sTableName);
            sb.Append(".ID=");
            sb.Append(SalesOrderLineItemDB.m_sTableName);
            sb.Append(".ItemId ");
            sb.Append(" Left JOIN ");
            sb.Append(SalesTaxCodeDB.m_sTableName);
            sb.Append(" ON ");
            sb.Append(SalesTaxCodeDB.m_sTableName);
            sb.Append(".ID=");
            sb.Append(SalesOrderLineItemDB.m_sTableName);
            sb.Append(".SalesTaxCodeId ");
            // IsTaxable is tested in the left join's On clause and again in the Where clause.
            // Lines with no taxable code therefore get null columns from the join, and the Where
            // test then drops them.
            sb.Append(" And ");
            sb.Append(SalesTaxCodeDB.m_sTableName);
            sb.Append(".IsTaxable = 1");
            sb.Append(" Where ");
            sb.Append(IsDeleted0Col("", ItemDB.m_sTableName));
            sb.Append(" And ");
            sb.Append(SalesTaxCodeDB.m_sTableName);
            sb.Append(".IsTaxable = 1 ");
            sb.Append(";");

            return ItemDB.ExecuteCommand<TaxDetail>(sb.ToString());
        }
    }
}
