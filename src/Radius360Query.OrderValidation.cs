/*
 * Runs validation and lookup queries over sales orders. Each method builds its SQL text in a
 * StringBuilder and maps the rows through ExecuteCommand. IsValidSalesOrderItems and
 * GetUnsentDuplicateItems both read the line items of a customer's stage-0 orders, joined to their
 * item, item site, unit of measure, price level and inventory site rows. They then filter the rows
 * in memory and return true with matching item names in ref parameters. Several checks call
 * GetInActivesOrDeleted for the IDs of deleted or inactive rows of a master table, and
 * GetSalesOrderItemsForInvoice returns line items shaped for invoice display. Exceptions are
 * logged through BaseViewModel.AppErrorLogs, not rethrown.
 */
using static BelraTro.MainDefinitions;
using static BelraTro.MainLib;
using Microsoft.Maui.ApplicationModel;
using System.Reflection;
using System.Text;

namespace BelraTro
{
    public partial class Radius360Query : DynamicGrid
    {
        #region IsValidSalesOrderItems
        /// <summary>
        /// Looks for line items on the customer's stage-0 orders that fail the check named by
        /// checkType. It returns true with itmNames set to their joined names when any fail. It
        /// returns false, leaving itmNames as passed, when none fail, when checkType has no
        /// in-memory check below, or when anything throws. The selected columns vary with
        /// checkType, but the joins, the customer filter and the stage filter are the same for
        /// every check.
        /// </summary>
        public bool IsValidSalesOrderItems(string customerId, BelraTro.Models.EnumCheckType checkType, ref string itmNames)
        {
            List<NewOrderGridProperty> clonedOrders = null;
            try
            {
                StringBuilder select = new StringBuilder();
                select.Append("SELECT ");
                // Only the columns the chosen check reads are selected. Price and any other
                // unlisted type fall to the else branch, which selects the full set, including the
                // Rate, Quantity, BackOrderQty and IsFree columns that the Price filter needs.
                if (BelraTro.Models.EnumCheckType.WareHouse == checkType)
                {
                    select.Append(SalesOrderLineItemDB.m_sTableName);
                    select.Append(".InventorySiteId As InventorySiteId, ");
                    select.Append(SalesOrderLineItemDB.m_sTableName);
                    select.Append(".InventorySite As InventorySite, ");
                }
                else if (BelraTro.Models.EnumCheckType.Uom == checkType)
                {
                    select.Append(SalesOrderLineItemDB.m_sTableName);
                    select.Append(".UnitOfMeasureId As UnitOfMeasureId, ");
                }
                else if (BelraTro.Models.EnumCheckType.PriceLevel == checkType)
                {
                    select.Append(SalesOrderLineItemDB.m_sTableName);
                    select.Append(".PriceLevelId As PriceLevelId, ");
                }
                else if (BelraTro.Models.EnumCheckType.SalesTaxCode == checkType || BelraTro.Models.EnumCheckType.TaxableItem == checkType)
                {
                    select.Append(SalesOrderLineItemDB.m_sTableName);
                    select.Append(".SalesTaxCodeId As SalesTaxCodeId, ");
                    select.Append(SalesTaxCodeDB.m_sTableName);
                    select.Append(".IsTaxable As Taxable,");
                    select.Append(SalesOrderDB.m_sTableName);
                    select.Append(".TaxItemId, ");
                }
                else
                {
                    select.Append(SalesOrderLineItemDB.m_sTableName);
                    select.Append(".ID As SalesOrderLineItemId, ");
                    select.Append(SalesOrderLineItemDB.m_sTableName);
                    select.Append(".ItemId As ItemId, ");
                    select.Append(SalesOrderLineItemDB.m_sTableName);
                    select.Append(".PriceLevelId As PriceLevelId, ");
                    select.Append(SalesOrderLineItemDB.m_sTableName);
                    select.Append(".UnitOfMeasureId As UnitOfMeasureId, ");
                    select.Append(SalesOrderLineItemDB.m_sTableName);
                    select.Append(".Quantity As Quantity, ");
                    select.Append(SalesOrderLineItemDB.m_sTableName);
                    select.Append(".BackOrderQty As BackOrderQty, ");
                    select.Append(SalesOrderLineItemDB.m_sTableName);
                    select.Append(".Rate As Rate, ");
                    select.Append(SalesOrderLineItemDB.m_sTableName);
                    select.Append(".IsFree, ");
                    select.Append(ItemDB.m_sTableName);
                    select.Append(".Taxable, ");
                    select.Append(ItemDB.m_sTableName);
                    select.Append(".SalesPrice, ");
                }
                // Every branch above ends with a trailing comma, so these two columns always close
                // the list. Name is the value the checks report back through itmNames.
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".ItemId As ItemId, ");
                select.Append(ItemDB.m_sTableName);
                select.Append(".Name ");
                select.Append(" FROM ");
                select.Append(SalesOrderDB.m_sTableName);
                select.Append(" Join ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(" On ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".SalesOrderId= ");
                select.Append(SalesOrderDB.m_sTableName);
                select.Append(".ID");
                // With a customer given, the filter is put on the join condition here, and the
                // WHERE clause repeats it on every call. Single quotes are doubled so the value
                // stays one SQL string literal: ab'c becomes 'ab''c'.
                if (!string.IsNullOrEmpty(customerId))
                {
                    select.Append(" And ");
                    select.Append(SalesOrderDB.m_sTableName);
                    select.Append($".CustomerId = '{customerId?.Replace("'", "''")}'");
                }

                #region To check empty values
                // These are inner joins, so a line item drops out of the result when its item,
                // unit of measure, price level or inventory site has no matching row. It also
                // drops out when no item-site row for that item and site passes the IsDeleted0Col
                // condition. Only lines whose references all resolve reach the checks below.
                select.Append(" Join ");
                select.Append(ItemDB.m_sTableName);
                select.Append(" On ");
                select.Append(ItemDB.m_sTableName);
                select.Append(".Id = ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".ItemId");

                select.Append(" Join ");
                select.Append(ItemSiteDB.m_sTableName);
                select.Append(" On ");
                select.Append(ItemSiteDB.m_sTableName);
                select.Append(".ItemId = ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".ItemId");
                select.Append(" And ");
                select.Append(ItemSiteDB.m_sTableName);
                select.Append(".InventorySiteId = ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".InventorySiteId ");
                select.Append(IsDeleted0Col(" And ", ItemSiteDB.m_sTableName));

                select.Append(" Join ");
                select.Append(UnitOfMeasureDB.m_sTableName);
                select.Append(" On ");
                select.Append(UnitOfMeasureDB.m_sTableName);
                select.Append(".ID= ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".UnitOfMeasureId");

                select.Append(" Join ");
                select.Append(PriceLevelDB.m_sTableName);
                select.Append(" On ");
                select.Append(PriceLevelDB.m_sTableName);
                select.Append(".ID= ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".PriceLevelId");

                select.Append(" Join ");
                select.Append(InventorySiteDB.m_sTableName);
                select.Append(" On ");
                select.Append(InventorySiteDB.m_sTableName);
                select.Append(".ID= ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".InventorySiteId");

                // The left join keeps line items that have no tax code. Such lines carry no tax
                // code ID, so they match no code in the tax lists used below.
                if (BelraTro.Models.EnumCheckType.SalesTaxCode == checkType || BelraTro.Models.EnumCheckType.TaxableItem == checkType)
                {
                    select.Append(" Left Join ");
                    select.Append(SalesTaxCodeDB.m_sTableName);
                    select.Append(" On ");
                    select.Append(SalesTaxCodeDB.m_sTableName);
                    select.Append(".ID= ");
                    select.Append(SalesOrderLineItemDB.m_sTableName);
                    select.Append(".SalesTaxCodeId ");
                }
                #endregion

                // Only active, non-deleted items count, and only lines with a positive quantity or
                // back-order quantity. The interpolated constant renders as Stage = 0, so only
                // orders at stage 0 are read.
                select.Append(" Where ");
                select.Append(IsDeleted0Col("", ItemDB.m_sTableName));
                select.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
                select.Append(" And ");
                select.Append(SalesOrderDB.m_sTableName);
                select.Append($".CustomerId = '{customerId?.Replace("'", "''")}'");
                select.Append(" And (");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".Quantity > 0 Or ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".BackOrderQty > 0) ");

                select.Append(" And ");
                select.Append(SalesOrderDB.m_sTableName);
                select.Append($".Stage = {0}");

                // At most one of the following blocks runs, since each tests a different checkType
                // value. Any other type skips them all and ends at return false.
                clonedOrders = SalesOrderLineItemDB.ExecuteCommand<NewOrderGridProperty>(select.ToString());

                if (BelraTro.Models.EnumCheckType.Price == checkType)
                {
                    // Price flags chargeable lines priced at zero or below. A line with Rate 0,
                    // Quantity 2 and IsFree false is reported; the same line with IsFree true is
                    // not. The quantity test repeats the SQL condition.
                    var zerosRateItems = clonedOrders.Where(x => x.Rate <= 0 && (x.Quantity > 0 || x.BackOrderQty > 0) && !x.IsFree);
                    if (zerosRateItems != null && zerosRateItems.Count() > 0)
                    {
                        itmNames = string.Join(",", zerosRateItems.Select(x => x.Name).ToList());
                        return true;
                    }
                }

                // WareHouse reports lines whose inventory site is in the list of deleted or
                // inactive sites. If GetInActivesOrDeleted returned null, the Any call throws once
                // Count enumerates the query, and the catch below logs it and returns false.
                if (BelraTro.Models.EnumCheckType.WareHouse == checkType)
                {
                    var inventorySites = GetInActivesOrDeleted(InventorySiteDB.m_sTableName);
                    var zerosRateItems = clonedOrders.Where(x => inventorySites.Any(y => y.Id == x.InventorySiteId));
                    if (zerosRateItems != null && zerosRateItems.Count() > 0)
                    {
                        itmNames = string.Join(",", zerosRateItems.Select(x => x.Name).ToList());
                        return true;
                    }
                }

                if (BelraTro.Models.EnumCheckType.Uom == checkType)
                {
                    // Same pattern for units of measure: a line is reported when its
                    // UnitOfMeasureId belongs to a deleted or inactive unit.
                    var unitOfMeasures = GetInActivesOrDeleted(UnitOfMeasureDB.m_sTableName);
                    var zerosRateItems = clonedOrders.Where(x => unitOfMeasures.Any(y => y.Id == x.UnitOfMeasureId));
                    if (zerosRateItems != null && zerosRateItems.Count() > 0)
                    {
                        itmNames = string.Join(",", zerosRateItems.Select(x => x.Name).ToList());
                        return true;
                    }
                }

                if (BelraTro.Models.EnumCheckType.PriceLevel == checkType)
                {
                    // From this check on, names are joined with a comma and a space, while Price,
                    // WareHouse and Uom use a bare comma.
                    var priceLevels = GetInActivesOrDeleted(PriceLevelDB.m_sTableName);
                    var zerosRateItems = clonedOrders.Where(x => priceLevels.Any(y => y.Id == x.PriceLevelId));
                    if (zerosRateItems != null && zerosRateItems.Count() > 0)
                    {
                        itmNames = string.Join(", ", zerosRateItems.Select(x => x.Name).ToList());
                        return true;
                    }
                }

                // A line is reported only when its tax code is deleted or inactive and that code
                // is marked taxable, since Taxable holds the code's IsTaxable.
                if (BelraTro.Models.EnumCheckType.SalesTaxCode == checkType)
                {
                    var salesTaxCodes = GetInActivesOrDeleted(SalesTaxCodeDB.m_sTableName);
                    var zerosRateItems = clonedOrders.Where(x => salesTaxCodes.Any(y => y.Id == x.SalesTaxCodeId) && x.Taxable == 1);
                    if (zerosRateItems != null && zerosRateItems.Count() > 0)
                    {
                        itmNames = string.Join(", ", zerosRateItems.Select(x => x.Name).ToList());
                        return true;
                    }
                }

                // TaxableItem takes the tax codes returned by GetItemsFromIdOfTwoField for
                // IsDeleted 0 and IsActive 1. It reports lines whose code is in that list and is
                // taxable and whose order has an empty TaxItemId. These rows are matched on their
                // ID property, not on Id.
                if (BelraTro.Models.EnumCheckType.TaxableItem == checkType)
                {
                    var salesTaxCodes = SalesTaxCodeDB.GetItemsFromIdOfTwoField("IsDeleted", "0", "IsActive", "1");
                    var zerosRateItems = clonedOrders.Where(x => salesTaxCodes.Any(y => y.ID == x.SalesTaxCodeId) && x.Taxable == 1 && string.IsNullOrEmpty(x.TaxItemId));
                    if (zerosRateItems != null && zerosRateItems.Count() > 0)
                    {
                        itmNames = string.Join(", ", zerosRateItems.Select(x => x.Name).ToList());
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged with this class and method name and return false, the same
                // value as finding nothing, so the return value alone does not tell the two apart.
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
                return false;
            }
            return false;
        }
        #endregion

        #region GetUnsentDuplicateItems
        /// <summary>
        /// Finds which of the given item IDs already sit on the customer's stage-0 orders, using
        /// the same joins as IsValidSalesOrderItems, so only lines whose references all resolve
        /// count. The query runs for any checkType, but the method returns true only for
        /// ItemDuplicate with at least one row. It then sets itmNames to the distinct names and
        /// itmIds to the distinct IDs. Otherwise, or on error, it returns false and leaves both ref
        /// values unchanged.
        /// </summary>
        public bool GetUnsentDuplicateItems(string customerId, string itemIds, BelraTro.Models.EnumCheckType checkType, ref string itmNames, ref List<string> itmIds)
        {
            List<NewOrderGridProperty> clonedOrders = null;
            try
            {
                StringBuilder select = new StringBuilder();

                #region SqlQuery
                select.Append("SELECT ");

                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".ItemId As ItemId, ");

                select.Append(ItemDB.m_sTableName);
                select.Append(".Name ");

                select.Append(" FROM ");
                select.Append(SalesOrderDB.m_sTableName);
                select.Append(" Join ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(" On ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".SalesOrderId= ");
                select.Append(SalesOrderDB.m_sTableName);
                select.Append(".ID");
                // As in IsValidSalesOrderItems, the customer condition goes on the join when set
                // and is repeated in WHERE on every call.
                if (!string.IsNullOrEmpty(customerId))
                {
                    select.Append(" And ");
                    select.Append(SalesOrderDB.m_sTableName);
                    select.Append($".CustomerId = '{customerId?.Replace("'", "''")}'");
                }

                #region To check empty values
                // Inner joins again drop a line whose item, item site, unit of measure, price
                // level or inventory site row is missing.
                select.Append(" Join ");
                select.Append(ItemDB.m_sTableName);
                select.Append(" On ");
                select.Append(ItemDB.m_sTableName);
                select.Append(".Id = ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".ItemId");

                select.Append(" Join ");
                select.Append(ItemSiteDB.m_sTableName);
                select.Append(" On ");
                select.Append(ItemSiteDB.m_sTableName);
                select.Append(".ItemId = ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".ItemId");
                select.Append(" And ");
                select.Append(ItemSiteDB.m_sTableName);
                select.Append(".InventorySiteId = ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".InventorySiteId ");
                select.Append(IsDeleted0Col(" And ", ItemSiteDB.m_sTableName));

                select.Append(" Join ");
                select.Append(UnitOfMeasureDB.m_sTableName);
                select.Append(" On ");
                select.Append(UnitOfMeasureDB.m_sTableName);
                select.Append(".ID= ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".UnitOfMeasureId");

                select.Append(" Join ");
                select.Append(PriceLevelDB.m_sTableName);
                select.Append(" On ");
                select.Append(PriceLevelDB.m_sTableName);
                select.Append(".ID= ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".PriceLevelId");

                select.Append(" Join ");
                select.Append(InventorySiteDB.m_sTableName);
                select.Append(" On ");
                select.Append(InventorySiteDB.m_sTableName);
                select.Append(".ID= ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".InventorySiteId");
                #endregion

                select.Append(" Where ");
                select.Append(IsDeleted0Col("", ItemDB.m_sTableName));
                select.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
                select.Append(" And ");
                select.Append(SalesOrderDB.m_sTableName);
                select.Append($".CustomerId = '{customerId?.Replace("'", "''")}'");
                select.Append(" And ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                // itemIds is expected as IDs separated by quote-comma-quote, as in A','B.
                // Splitting on that sequence, doubling any remaining quotes in each part and
                // rejoining produces In ('A','B'). A null itemIds is treated as an empty string.
                select.Append($".ItemId In ('{string.Join("','", (itemIds ?? string.Empty).Split("','").Select(x => x.Replace("'", "''")))}')");
                select.Append(" And ");
                select.Append(SalesOrderDB.m_sTableName);
                // No quantity condition is applied here, unlike the validation query, so a line
                // with zero quantity still counts as a match.
                select.Append($".Stage = {0}");
                #endregion

                clonedOrders = SalesOrderLineItemDB.ExecuteCommand<NewOrderGridProperty>(select.ToString());

                // One item can return several rows when it sits on more than one line or order.
                // DistinctBy keeps the first row per ItemId, so rows for X, X and Y give the names
                // and IDs of X and Y once each, in that order.
                if (BelraTro.Models.EnumCheckType.ItemDuplicate == checkType && clonedOrders != null && clonedOrders?.Count() > 0)
                {
                    itmNames = string.Join(", ", clonedOrders.DistinctBy(x => x.ItemId)?.Select(x => x.Name).ToList());
                    itmIds = clonedOrders.DistinctBy(x => x.ItemId)?.Select(x => x.ItemId).ToList();
                    return true;
                }
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
                return false;
            }
            return false;
        }
        #endregion

        #region GetInActivesOrDeleted
        /// <summary>
        /// Returns the IDs of every row in the named table whose IsDeleted is 1 or whose IsActive
        /// is 0, mapped into MasterMod with only Id set. The table name goes into the SQL as given,
        /// so it must name a table with ID, IsDeleted and IsActive columns; the callers here pass
        /// the DB classes' m_sTableName values. The query runs through SalesOrderDB.ExecuteCommand
        /// whatever table is named. On an exception it logs and returns null, not an empty list.
        /// </summary>
        internal List<MasterMod> GetInActivesOrDeleted(string m_sTableName)
        {
            List<MasterMod> TotalCount = null;
            try
            {
                #region SqlQuery Select
                StringBuilder select = new StringBuilder();
                select.Append("SELECT ");

                select.Append(m_sTableName);
                select.Append(".ID As Id ");

                select.Append(" FROM ");
                select.Append(m_sTableName);
                select.Append(" Where ");
                select.Append(m_sTableName);
                select.Append(".IsDeleted = 1 ");
                select.Append(" Or ");
                select.Append(m_sTableName);
                select.Append(".IsActive = 0 ");
                select.Append(";");
                #endregion

                TotalCount = SalesOrderDB.ExecuteCommand<MasterMod>(select.ToString());
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            return TotalCount;
        }
        #endregion

        #region GetSalesOrderItemsForInvoice
        /// <summary>
        /// Loads the line items of orders at the given stage, shaped for invoice display, and
        /// limits them to one order when SalesOrderId is given. With the default arguments it
        /// returns the lines of all stage-0 orders. On an exception it logs and returns null.
        /// </summary>
        public List<BelraTro.Models.SalesOrderInvoice> GetSalesOrderItemsForInvoice(string SalesOrderId = "", int stage = 0)
        {
            List<BelraTro.Models.SalesOrderInvoice> clsSalesOrderInvoice = null;
            try
            {
                #region SqlQuery
                StringBuilder select = new StringBuilder();
                select.Append("SELECT ");
                select.Append(SalesOrderDB.m_sTableName);
                select.Append(".ID, ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".ID, ");

                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".ItemId As ItemId, ");

                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".OverrideUOMSetId As OverrideUOMSetId, ");

                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".UnitOfMeasureId As UnitOfMeasureId, ");

                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".PriceLevelId, ");

                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".Quantity, ");

                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".BackOrderQty, ");

                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".BackQtyResposeNote, ");

                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".Rate, ");

                // The single-unit rate and quantity are selected only when family automation is
                // enabled, so otherwise SPrice and SQty are not read from the query. The WHERE
                // clause tests SingleQty either way.
                if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                {
                    select.Append(SalesOrderLineItemDB.m_sTableName);
                    select.Append(".SingleRate As SPrice, ");

                    select.Append(SalesOrderLineItemDB.m_sTableName);
                    select.Append(".SingleQty As SQty, ");
                }

                // SalesTax is T for lines whose tax code is taxable. A line with no tax code
                // leaves IsTaxable null through the left join, so its CASE falls to ELSE, the same
                // as a non-taxable code.
                select.Append(" CASE WHEN ");
                select.Append(SalesTaxCodeDB.m_sTableName);
                select.Append(".IsTaxable ");
                select.Append(" THEN ");
                select.Append(" 'T' ");
                select.Append(" ELSE ");
                select.Append(" '' ");
                select.Append(" END SalesTax, ");

                select.Append(SalesTaxCodeDB.m_sTableName);
                select.Append(".IsTaxable, ");

                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".Amount, ");

                select.Append(ItemDB.m_sTableName);
                select.Append(".Name, ");

                select.Append(ItemDB.m_sTableName);
                select.Append(".FullName, ");

                // Description is the sales description alone when the part number is null or
                // blank. Otherwise ' BIN# ' and the part number are appended with the || operator,
                // so description Bolt with part number A12 gives Bolt BIN# A12.
                select.Append(" CASE WHEN ");
                select.Append(ItemDB.m_sTableName);
                select.Append(".PartNumber IsNull Or Item.PartNumber = '' ");
                select.Append(" THEN ");
                select.Append(ItemDB.m_sTableName);
                select.Append(".SalesDescription ");
                select.Append(" ELSE ");
                select.Append(ItemDB.m_sTableName);
                select.Append(".SalesDescription ");
                select.Append(" || ' BIN# ' || ");
                select.Append(ItemDB.m_sTableName);
                select.Append(".PartNumber ");
                select.Append(" END Description, ");

                select.Append(ItemDB.m_sTableName);
                select.Append(".SalesPrice, ");

                // UOMName comes back blank instead of null when the line has no unit or the unit
                // has no name.
                select.Append(" CASE WHEN ");
                select.Append(UnitOfMeasureDB.m_sTableName);
                select.Append(".Name IsNull Or UnitOfMeasure.Name = '' ");
                select.Append(" THEN ");
                select.Append(" '' ");
                select.Append(" ELSE ");
                select.Append(UnitOfMeasureDB.m_sTableName);
                select.Append(".Name ");
                select.Append(" END UOMName ");

                select.Append(" FROM ");
                select.Append(SalesOrderDB.m_sTableName);
                select.Append(" Join ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(" On ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".SalesOrderId= ");
                select.Append(SalesOrderDB.m_sTableName);
                select.Append(".ID");

                // Tax code and unit of measure are left joins, so lines without them are kept. The
                // item join further down is an inner join and drops lines whose item row is
                // missing.
                select.Append(" Left Join ");
                select.Append(SalesTaxCodeDB.m_sTableName);
                select.Append(" On ");
                select.Append(SalesTaxCodeDB.m_sTableName);
                select.Append(".Id = ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".SalesTaxCodeId");

                select.Append(" Left Join ");
                select.Append(UnitOfMeasureDB.m_sTableName);
                select.Append(" On ");
                select.Append(UnitOfMeasureDB.m_sTableName);
                select.Append(".ID= ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".UnitOfMeasureId");

                // A given order ID is also placed on the unit-of-measure join condition. On a left
                // join that only decides which unit rows attach, so the matching condition in
                // WHERE is what limits the rows to that order.
                if (!string.IsNullOrEmpty(SalesOrderId))
                {
                    select.Append(" And ");
                    select.Append(SalesOrderDB.m_sTableName);
                    select.Append($".ID = '{SalesOrderId.Replace("'", "''")}'");
                }

                select.Append(" Join ");
                select.Append(ItemDB.m_sTableName);
                select.Append(" On ");
                select.Append(ItemDB.m_sTableName);
                select.Append(".ID = ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".ItemId");

                select.Append(" Where ");
                select.Append(IsDeleted0Col("", ItemDB.m_sTableName));
                select.Append(IsActive1Col(" And ", ItemDB.m_sTableName));

                if (!string.IsNullOrEmpty(SalesOrderId))
                {
                    select.Append(" And ");
                    select.Append(SalesOrderDB.m_sTableName);
                    select.Append($".ID = '{SalesOrderId.Replace("'", "''")}'");
                }

                select.Append(" And ");
                select.Append(SalesOrderDB.m_sTableName);
                // stage is an int, so it is interpolated without quotes.
                select.Append($".Stage = {stage}");

                // A line is kept when any of its quantity, single quantity or back-order quantity
                // is positive.
                select.Append(" And (");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".Quantity > 0 ");

                select.Append(" Or ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".SingleQty > 0 ");

                select.Append(" Or ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".BackOrderQty > 0) ");

                select.Append(" Order By ");
                // The ordering key is the modified time formatted year first, so rows sort in true
                // time order. Item name and the free flag then break ties.
                select.Append("strftime('%Y-%m-%d %H:%M:%S',  ");
                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".TimeModified) , ");

                select.Append(ItemDB.m_sTableName);
                select.Append(".Name, ");

                select.Append(SalesOrderLineItemDB.m_sTableName);
                select.Append(".IsFree ");
                select.Append(";");
                #endregion

                clsSalesOrderInvoice = SalesOrderDB.ExecuteCommand<BelraTro.Models.SalesOrderInvoice>(select.ToString());
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            return clsSalesOrderInvoice;
        }
        #endregion
    }
}
