/*
 * Builds SQL text for the current sales rep's top-selling grids and a few customer and
 * shipping-address lookups, runs it through each table class's ExecuteCommand, and returns the
 * mapped rows. Each top-selling query follows the same path: SELECT columns, joins from SalesOrder
 * to its line items and then to items or customers, WHERE filters on sales rep, order status and
 * stage, optional grouping and descending ordering, and LIMIT/OFFSET paging that isCount turns
 * off. When CommanStatic.GetFamilyAutomation() is true, quantities are counted as cases times
 * units per case plus single units. Two small helpers pick a price level by the client option and
 * set one sort on a RadDataGrid.
 */
using System;
using Microsoft.Maui.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static BelraTro.MainDefinitions;
using static BelraTro.MainLib;
using BelraTro;
using System.Reflection;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Telerik.Maui.Controls.Compatibility.Common;
using Telerik.Maui.Controls.Compatibility.Common.Data;
using Microsoft.Maui.Storage;
using static BelraTro.Radius360Query;
using Telerik.Maui.Controls.Compatibility;

namespace BelraTro
{
    #region SQL queries methods

    public partial class Radius360Query : DynamicGrid
    {
        #region GetPriceLevelItemByClientOption

        /// <summary>
        /// Picks one price-level row according to Radius360XGlobal.GetAllProductPriceFromOption().
        /// Lowest and Highest look only at rows whose PriceLevelId differs from the fixed id string
        /// and take the smallest or largest CustomPrice. Default, Standard and any unknown option
        /// take the first row whose PriceLevelId equals that string. For example, with custom
        /// prices 4.50, 3.75 and 5.00 on the other rows, Lowest returns the 3.75 row and Highest
        /// returns the 5.00 row.
        /// </summary>
        internal PriceLevelPerItemModel GetPriceLevelItemByClientOption(List<PriceLevelPerItemModel> priceLevelPerItem)
        {
            // Every branch of the switch below overwrites this instance, so the method returns
            // null rather than this empty model when no row qualifies, because MinBy, MaxBy and
            // FirstOrDefault on an empty sequence of a class type return null.
            PriceLevelPerItemModel priceLevelPerItemModel = new PriceLevelPerItemModel();

            switch (Radius360XGlobal.GetAllProductPriceFromOption())
            {
                case (int)AllProductPriceFromOption.Lowest:
                    // When several rows share the lowest CustomPrice, MinBy returns the first of
                    // them in list order.
                    priceLevelPerItemModel = priceLevelPerItem.Where(x => x.PriceLevelId != "00000000-0000-0000-0000-000000000000").MinBy(x => x.CustomPrice);
                    break;

                case (int)AllProductPriceFromOption.Highest:
                    priceLevelPerItemModel = priceLevelPerItem.Where(x => x.PriceLevelId != "00000000-0000-0000-0000-000000000000").MaxBy(x => x.CustomPrice);
                    break;

                case (int)AllProductPriceFromOption.Default:
                    priceLevelPerItemModel = priceLevelPerItem.Where(x => x.PriceLevelId == "00000000-0000-0000-0000-000000000000")?.FirstOrDefault();
                    break;

                case (int)AllProductPriceFromOption.Standard:
                default:
                    priceLevelPerItemModel = priceLevelPerItem.Where(x => x.PriceLevelId == "00000000-0000-0000-0000-000000000000")?.FirstOrDefault();
                    break;
            }

            return priceLevelPerItemModel;
        }

        #endregion

        #region SortDescriptors

        /// <summary>
        /// Replaces any existing sorting on the grid with a single sort on the property named by
        /// col, so the grid only ever sorts on one column after this call.
        /// </summary>
        public void SortDescriptors(RadDataGrid rdg, int ord, string col)
        {
            PropertySortDescriptor psd = null;
            rdg.SortDescriptors.Clear();
            // ord is cast directly to the Telerik SortOrder enum, so the caller must pass that
            // enum's integer value.
            psd = new PropertySortDescriptor()
            {
                PropertyName = col,
                SortOrder = (SortOrder)ord
            };
            rdg.SortDescriptors.Add(psd);
        }
        #endregion

        #region Top Selling

        /// <summary>
        /// Returns one row per item sold on the current rep's orders, with total quantity, average
        /// price and total amount, ranked by quantity sold. from is the zero-based row offset and
        /// pageSize the page length, so from 20 and pageSize 10 returns the 21st to 30th items.
        /// With isCount true the paging is left off and every matching row comes back, so the
        /// caller can count them.
        /// </summary>
        public List<TopSellingGridProperty> GetTopSelling(int from, int pageSize, string searchText, string searchBy, bool isCount = false)
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".Id as ItemId, ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".Name as Name, ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".FullName as FullName,  ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".SalesDescription As Description,  ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".QuantityOnOrder As QuantityOnPurchaseOrders,");
            // In family automation mode a line's quantity is Quantity times QtyPerCase plus
            // SingleQty. For example, 2 cases of 12 plus 3 singles count as 27 units, and an
            // Amount of 270 then gives an AveragePrice of 10.
            if (CommanStatic.GetFamilyAutomation())
            {
                query.Append($"Sum(({SalesOrderLineItemDB.m_sTableName}.Quantity * {SalesOrderLineItemDB.m_sTableName}.QtyPerCase) + ");
                query.Append($"{SalesOrderLineItemDB.m_sTableName}.SingleQty) As Quantity, ");
                query.Append($"(SUM({SalesOrderLineItemDB.m_sTableName}.Amount) /  ");
                query.Append($"Sum(({SalesOrderLineItemDB.m_sTableName}.Quantity * {SalesOrderLineItemDB.m_sTableName}.QtyPerCase) + ");
                query.Append($"{SalesOrderLineItemDB.m_sTableName}.SingleQty) ");
                query.Append(") AS AveragePrice, ");
                query.Append($"SUM({SalesOrderLineItemDB.m_sTableName}.Amount) as Amount  ");
            }
            else
            {
                // Without family automation, Quantity is the plain sum of line quantities and
                // AveragePrice is total amount divided by that sum. Rate is not aggregated, so the
                // value comes from one of the grouped lines.
                query.Append("Sum(SalesOrderLineItem.Quantity) as Quantity, ");
                query.Append("SalesOrderLineItem.Rate as Rate, ");
                query.Append("(SUM(SalesOrderLineItem.Amount) / SUM(SalesOrderLineItem.Quantity)) AS AveragePrice, ");
                query.Append("SUM(SalesOrderLineItem.Amount) as Amount  ");
            }

            query.Append(" FROM ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(" JOIN ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(" ON ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".Id=");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".SalesOrderId ");

            query.Append(" JOIN ");
            query.Append(ItemDB.m_sTableName);
            query.Append(" ON ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".Id=");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".ItemId ");

            // The extra condition from GetScriptForNotInSalesTaxAndDiscount is added right after
            // the Item join's ON clause with an AND prefix. It therefore narrows the inner join
            // itself, and lines it excludes never reach the totals.
            query.Append(GetScriptForNotInSalesTaxAndDiscount(" AND ", ""));

            // The ItemSite join is a LEFT JOIN matched on both item and the line's inventory site.
            // Items with no site row for that site are still listed, with null site columns.
            query.Append(" LEFT JOIN ");
            query.Append(ItemSiteDB.m_sTableName);
            query.Append(" ON ");
            query.Append(ItemSiteDB.m_sTableName);
            query.Append(".ItemId =");
            query.Append(ItemDB.m_sTableName);
            query.Append(".Id ");

            query.Append(" And ");
            query.Append(ItemSiteDB.m_sTableName);
            query.Append(".InventorySiteId =");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".InventorySiteId ");

            // The deleted-row condition for ItemSite goes into the LEFT JOIN's ON clause rather
            // than the WHERE. A deleted site row therefore just fails to match, and the item is
            // not dropped.
            query.Append(IsDeleted0Col("And", ItemSiteDB.m_sTableName));

            query.Append(" Where ");
            query.Append(SalesOrderDB.m_sTableName);
            // GetSalesRep() is null-conditional, so with no sales rep the id is empty inside the
            // quotes and the comparison matches only rows with that value.
            query.Append($".SalesRepId='{GetSalesRep()?.ID}' ");

            // The search is applied only when both the text and the field to search by are given.
            // GetLikeQuery builds the condition, and the parentheses keep any OR it contains from
            // escaping the surrounding ANDs.
            if (!string.IsNullOrEmpty(searchText) && !string.IsNullOrEmpty(searchBy))
            {
                query.Append(" And ");
                query.Append(" ( ");
                query.Append(GetLikeQuery(searchText, searchBy, null));
                query.Append(") ");
            }

            query.Append(" And ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".Status In (1,3,5) ");

            query.Append(" And ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".Stage = 1");

            // Grouping by item is what turns each sales order line into one row per item. The SUM
            // expressions above depend on it.
            query.Append(" Group by Item.Id ");

            // The ranking repeats the same quantity expression used in the SELECT, so the order
            // always agrees with the Quantity column shown in each mode.
            if (CommanStatic.GetFamilyAutomation())
            {
                query.Append(" Order by ");
                query.Append($" Sum(({SalesOrderLineItemDB.m_sTableName}.Quantity * {SalesOrderLineItemDB.m_sTableName}.QtyPerCase) + ");
                query.Append($"{SalesOrderLineItemDB.m_sTableName}.SingleQty) ");
                query.Append(" Desc ");
            }
            else
            {
                query.Append(" Order by Sum(SalesOrderLineItem.Quantity)  Desc ");
            }

            // LIMIT and OFFSET must come after ORDER BY for paging to follow the ranking. They are
            // skipped for count queries.
            if (!isCount)
            {
                query.Append(" LIMIT ");
                query.Append(pageSize);
                query.Append(" OFFSET ");
                query.Append(from);
            }

            query.Append(";");

            return SalesOrderDB.ExecuteCommand<TopSellingGridProperty>(query.ToString());
        }

        #endregion

        #region Top Selling Customers

        /// <summary>
        /// Ranks the current rep's customers by total quantity bought across their qualifying
        /// orders, one row per customer. Paging and isCount work as in GetTopSelling. The optional
        /// search is a substring match on the customer name.
        /// </summary>
        internal IEnumerable<TopSellingGridProperty> GetTopSellingCustomers(int from, int pageSize, string searchText, bool isCount = false)
        {

            StringBuilder query = new StringBuilder();

            query.Append("SELECT ");
            query.Append(CustomerDB.m_sTableName);
            query.Append(".ID As  CustomerId, ");
            query.Append(CustomerDB.m_sTableName);
            query.Append(".Name,  ");
            query.Append(CustomerDB.m_sTableName);
            query.Append(".AccountNumber as AcctNumber, ");
            query.Append(SalesOrderDB.m_sTableName);
            // SalesOrderId is not aggregated while rows are grouped by customer, so it holds the
            // id from one of that customer's orders rather than a list.
            query.Append(".ID as SalesOrderId, ");
            if (CommanStatic.GetFamilyAutomation())
            {
                query.Append($"Sum(({SalesOrderLineItemDB.m_sTableName}.Quantity * {SalesOrderLineItemDB.m_sTableName}.QtyPerCase) + ");
                query.Append($"{SalesOrderLineItemDB.m_sTableName}.SingleQty)  ");
                query.Append(" As Quantity  ");
            }
            else
            {
                query.Append($"Sum({SalesOrderLineItemDB.m_sTableName}.Quantity) As Quantity  ");
            }
            query.Append(" FROM ");
            query.Append(SalesOrderDB.m_sTableName);

            query.Append(" JOIN ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(" ON ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".Id=");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".SalesOrderId ");

            query.Append(" JOIN ");
            query.Append(CustomerDB.m_sTableName);
            query.Append(" ON ");
            query.Append(CustomerDB.m_sTableName);
            query.Append(".Id=");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".CustomerId ");

            query.Append(" Where ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append($".SalesRepId='{GetSalesRep()?.ID}' ");

            if (!string.IsNullOrEmpty(searchText))
            {
                query.Append(" And ");
                query.Append(CustomerDB.m_sTableName);
                // Single quotes in the search text are doubled so the value stays inside the SQL
                // string literal. The % on both sides makes it a contains match.
                query.Append($".Name LIKE '%{searchText.Replace("'", "''")}%' ");
            }

            query.Append(" And ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".Status In (1,3,5) ");

            query.Append(" And ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".Stage = 1");
            // Grouping by customer id sums quantities over all of a customer's orders and lines.
            query.Append(" GROUP BY ");
            query.Append(CustomerDB.m_sTableName);
            query.Append(".Id");

            query.Append(" ORDER BY ");
            if (CommanStatic.GetFamilyAutomation())
            {
                query.Append($"Sum(({SalesOrderLineItemDB.m_sTableName}.Quantity * {SalesOrderLineItemDB.m_sTableName}.QtyPerCase) + ");
                query.Append($"{SalesOrderLineItemDB.m_sTableName}.SingleQty) DESC ");
            }
            else
            {
                query.Append($"Sum({SalesOrderLineItemDB.m_sTableName}.Quantity) DESC ");
            }

            if (!isCount)
            {
                query.Append(" LIMIT ");
                query.Append(pageSize);
                query.Append(" OFFSET ");
                query.Append(from);
            }
            query.Append(";");

            return SalesOrderDB.ExecuteCommand<TopSellingGridProperty>(query.ToString());

        }

        #endregion

        #region Top Selling Items By Customer

        /// <summary>
        /// Lists the items one customer has bought from the current rep, with quantity, average
        /// price and amount totals per item, ranked by quantity. Paging and isCount work as in the
        /// other top-selling queries.
        /// </summary>
        internal IEnumerable<TopSellingGridProperty> GetTopSellingItemsByCustomer(int from, int pageSize, string customerId, bool isCount = false)
        {
            StringBuilder query = new StringBuilder();

            query.Append("SELECT ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".ID As ItemId, ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".Name, ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".FullName,  ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".SalesDescription As Description,  ");

            if (CommanStatic.GetFamilyAutomation())
            {
                query.Append($"Sum(({SalesOrderLineItemDB.m_sTableName}.Quantity * {SalesOrderLineItemDB.m_sTableName}.QtyPerCase) + ");
                query.Append($"{SalesOrderLineItemDB.m_sTableName}.SingleQty) As Quantity, ");
                query.Append($"(SUM({SalesOrderLineItemDB.m_sTableName}.Amount) /  ");
                query.Append($"Sum(({SalesOrderLineItemDB.m_sTableName}.Quantity * {SalesOrderLineItemDB.m_sTableName}.QtyPerCase) + ");
                query.Append($"{SalesOrderLineItemDB.m_sTableName}.SingleQty) ");
                query.Append(") AS AveragePrice, ");
                query.Append($"SUM({SalesOrderLineItemDB.m_sTableName}.Amount) As Amount ");
            }
            else
            {
                query.Append($"Sum({SalesOrderLineItemDB.m_sTableName}.Quantity) As Quantity, ");
                // Without family automation, Rate here is computed from one grouped line's Amount
                // divided by its Quantity, while AveragePrice is computed over all the item's
                // lines.
                query.Append($"({SalesOrderLineItemDB.m_sTableName}.Amount / {SalesOrderLineItemDB.m_sTableName}.Quantity) As Rate, ");
                query.Append($"(SUM({SalesOrderLineItemDB.m_sTableName}.Amount) / SUM({SalesOrderLineItemDB.m_sTableName}.Quantity)) As AveragePrice, ");
                query.Append($"SUM({SalesOrderLineItemDB.m_sTableName}.Amount) As Amount ");
            }

            query.Append(" FROM ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(" JOIN ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(" ON ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".SalesOrderId = ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".Id ");

            // Item and Customer are LEFT JOINs, but the WHERE clause requires Customer.ID to equal
            // customerId, so only rows with a matching customer are returned.
            query.Append(" LEFT JOIN ");
            query.Append(ItemDB.m_sTableName);
            query.Append(" ON ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".ID=");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".ItemId ");

            query.Append(" LEFT JOIN ");
            query.Append(CustomerDB.m_sTableName);
            query.Append(" ON ");
            query.Append(CustomerDB.m_sTableName);
            query.Append(".ID=");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".CustomerId ");

            query.Append(" WHERE ");
            query.Append(CustomerDB.m_sTableName);
            // A null customerId becomes an empty quoted value because of the null-conditional
            // Replace. Any quotes in an id are doubled to stay inside the literal.
            query.Append($".ID='{customerId?.Replace("'", "''")}'");
            query.Append(" And ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".Status In (1,3,5) ");

            query.Append(" And ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".Stage = 1");

            query.Append(" And ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append($".SalesRepId='{GetSalesRep()?.ID}'");

            // Here the item exclusion from GetScriptForNotInSalesTaxAndDiscount joins the WHERE
            // conditions with an And prefix, since every join's ON clause is already closed.
            query.Append(GetScriptForNotInSalesTaxAndDiscount(" And ", ""));
            query.Append(" Group by Item.ID ");

            if (CommanStatic.GetFamilyAutomation())
            {
                query.Append(" Order by ");
                query.Append($"Sum(({SalesOrderLineItemDB.m_sTableName}.Quantity * {SalesOrderLineItemDB.m_sTableName}.QtyPerCase) + ");
                query.Append($"{SalesOrderLineItemDB.m_sTableName}.SingleQty) ");
                query.Append(" Desc ");
            }
            else
            {
                query.Append($" Order by Sum({SalesOrderLineItemDB.m_sTableName}.Quantity) Desc ");
            }

            if (!isCount)
            {
                query.Append(" LIMIT ");
                query.Append(pageSize);
                query.Append(" OFFSET ");
                query.Append(from);
            }
            query.Append(";");

            return SalesOrderDB.ExecuteCommand<TopSellingGridProperty>(query.ToString());
        }

        #endregion

        #region Top Selling Items By SalesOrder

        /// <summary>
        /// Returns a customer's qualifying orders with order header fields and line values.
        /// isOrderDetails decides whether rows are grouped per order or returned per line.
        /// salesOrderId, when given, narrows the result to that one order. Paging and isCount
        /// behave as in the other top-selling queries.
        /// </summary>
        internal IEnumerable<TopSellingGridProperty> GetTopSellingItemsBySalesOrder(int from, int pageSize, string customerId, string salesOrderId = "",
            bool isCount = false, bool isOrderDetails = false)
        {

            StringBuilder query = new StringBuilder();

            query.Append("SELECT ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".RadiusOrderNumber,");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".CustomerId, ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".ID As SalesOrderId,");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".ReferenceNumber,");
            // SQLite's strftime formats TimeModified as month/day/year, and the result is returned
            // as CreateDate.
            query.Append("strftime('%m/%d/%Y',");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".TimeModified) As CreateDate,");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".Quantity, ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".Amount, ");
            // Rate is a single line's Amount divided by its Quantity.
            query.Append(" (");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".Amount /");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".Quantity) As Rate, ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".Name, ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".FullName,");
            query.Append(ItemDB.m_sTableName);
            query.Append(".SalesDescription As Description,");
            // In the grouped, non-detail mode an order total is added as Sum(Amount) under the
            // alias Amount. The ungrouped line Amount column above also carries that alias.
            if (!isOrderDetails)
            {
                query.Append(" Sum(SalesOrderLineItem.Amount) As Amount, ");
            }
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".PONumber ");
            query.Append(" FROM ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(" JOIN ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(" ON ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".SalesOrderId =");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".ID");

            query.Append(" JOIN ");
            query.Append(ItemDB.m_sTableName);
            query.Append(" ON ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".ID=");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".ItemId ");

            query.Append(" WHERE ");
            // Client admin users skip the sales-rep filter and see every rep's orders for the
            // customer. For other users the rep condition is written first and ends with And, so
            // the customer condition can follow in either case.
            if (!IsClientAdminUser())
            {
                query.Append(SalesOrderDB.m_sTableName);
                query.Append($".SalesRepId ='{GetSalesRep()?.ID}' ");
                query.Append(" And ");
            }

            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".CustomerId='");
            query.Append(customerId?.Replace("'", "''"));
            query.Append("'");

            query.Append(" And ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".Status In (1,3,5) ");

            query.Append(" And ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".Stage = 1");

            if (!string.IsNullOrEmpty(salesOrderId))
            {
                query.Append(" And ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append($".ID='{salesOrderId.Replace("'", "''")}' ");
            }

            query.Append(GetScriptForNotInSalesTaxAndDiscount(" And ", ""));

            // Without isOrderDetails, lines are grouped per order and orders are ranked by total
            // amount. With it, no grouping or ordering is applied and each line is its own row.
            if (!isOrderDetails)
            {
                query.Append(" Group by SalesOrder.ID ");
                query.Append(" Order by Sum(SalesOrderLineItem.Amount) Desc");
            }

            if (!isCount)
            {
                query.Append(" LIMIT ");
                query.Append(pageSize);
                query.Append(" OFFSET ");
                query.Append(from);
            }

            query.Append(";");

            return SalesOrderLineItemDB.ExecuteCommand<TopSellingGridProperty>(query.ToString());
        }

        #endregion

        #region Top Selling Item Details By SalesOrder

        /// <summary>
        /// Returns one row per qualifying sales order line for a customer, optionally limited to
        /// one order, with no grouping and no ORDER BY. The sales-rep filter is skipped for client
        /// admin users, and paging and isCount work as in the other queries.
        /// </summary>
        internal IEnumerable<TopSellingGridProperty> GetTopSellingItemDetialsBySalesOrder(int from, int pageSize, string customerId, string salesOrderId = "", bool isCount = false)
        {

            StringBuilder query = new StringBuilder();

            query.Append("SELECT ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".RadiusOrderNumber,");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".CustomerId, ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".ID As SalesOrderId,");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".ReferenceNumber,");
            query.Append("strftime('%m/%d/%Y',");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".TimeModified) As CreateDate,");

            // In family automation mode the stored SingleQty, SingleRate and Rate columns are read
            // as they are. Otherwise Rate is derived per line: Amount 60 over Quantity 4 gives a
            // Rate of 15.
            if (CommanStatic.GetFamilyAutomation())
            {
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".SingleQty , ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".SingleRate , ");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".Rate , ");
            }
            else
            {
                query.Append(" (");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".Amount /");
                query.Append(SalesOrderLineItemDB.m_sTableName);
                query.Append(".Quantity) As Rate, ");
            }

            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".Quantity, ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".Amount, ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".Name, ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".FullName,");
            query.Append(ItemDB.m_sTableName);
            query.Append(".SalesDescription As Description,");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".PONumber ");
            query.Append(" FROM ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(" JOIN ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(" ON ");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".SalesOrderId =");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".ID");

            query.Append(" JOIN ");
            query.Append(ItemDB.m_sTableName);
            query.Append(" ON ");
            query.Append(ItemDB.m_sTableName);
            query.Append(".ID=");
            query.Append(SalesOrderLineItemDB.m_sTableName);
            query.Append(".ItemId ");

            // As in GetTopSellingItemsBySalesOrder, the optional rep condition ends with And, so
            // the customer condition that follows is always valid SQL.
            query.Append(" WHERE ");

            if (!IsClientAdminUser())
            {
                query.Append(SalesOrderDB.m_sTableName);
                query.Append($".SalesRepId ='{GetSalesRep()?.ID}' ");
                query.Append(" And ");
            }

            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".CustomerId='");
            query.Append(customerId?.Replace("'", "''"));
            query.Append("'");
            query.Append(" And ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".Status In (1,3,5) ");

            query.Append(" And ");
            query.Append(SalesOrderDB.m_sTableName);
            query.Append(".Stage = 1");

            if (!string.IsNullOrEmpty(salesOrderId))
            {
                query.Append(" And ");
                query.Append(SalesOrderDB.m_sTableName);
                query.Append($".ID='{salesOrderId.Replace("'", "''")}' ");
            }

            query.Append(GetScriptForNotInSalesTaxAndDiscount(" And ", ""));

            if (!isCount)
            {
                query.Append(" LIMIT ");
                query.Append(pageSize);
                query.Append(" OFFSET ");
                query.Append(from);
            }
            query.Append(";");

            return SalesOrderLineItemDB.ExecuteCommand<TopSellingGridProperty>(query.ToString());

        }

        #endregion

        #region IsHaveInventorySite

        /// <summary>
        /// Returns 1 when GetInventorySiteId finds no site id for the item (null), and 0 when it
        /// finds one.
        /// </summary>
        public int IsHaveItemSite(string itemId)
        {
            var siteId = GetInventorySiteId(itemId, "");
            return siteId == null ? 1 : 0;
        }
        #endregion
        /// <summary>
        /// Reads Name and ID from the table whose name is passed in, leaving out deleted rows and,
        /// when isActiveCol is set, inactive ones. Any exception is logged through
        /// BaseViewModel.AppErrorLogs and the method returns null instead of throwing.
        /// </summary>
        internal List<MasterMod> GetCustomerMaster(string m_sTableName, bool isActiveCol = false)
        {
            List<MasterMod> getDatRow = null;
            try
            {
                var query = new StringBuilder();

                query.Append("SELECT ");
                query.Append(m_sTableName);
                query.Append(".Name As Name, ");
                query.Append(m_sTableName);
                query.Append(".ID As Id ");
                query.Append(" FROM ");
                query.Append(m_sTableName);
                query.Append(" Where ");
                // The deleted-row condition comes directly after Where, so it is given an empty
                // prefix. The active-row condition that may follow needs the And prefix.
                query.Append(IsDeleted0Col("", m_sTableName));
                if (isActiveCol)
                {
                    query.Append(IsActive1Col("And", m_sTableName));
                }
                query.Append(";");

                getDatRow = CustomerDB.ExecuteCommand<MasterMod>(query.ToString());

            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");

            }
            return getDatRow;
        }
        /// <summary>
        /// Reads shipping address rows that are not deleted. parentId, when given, takes precedence
        /// and filters by customer alone, ignoring the other two arguments. Otherwise customerId
        /// and customerShippingAddressId each add a filter when non-empty, and with no arguments
        /// every non-deleted address is returned. Errors are logged and return null.
        /// </summary>
        internal List<CustomerShippingAddressMod> GetCustomerShippingAddress(string customerId = "", string customerShippingAddressId = "", string parentId = "")
        {

            List<CustomerShippingAddressMod> getDatRow = null;
            try
            {
                var query = new StringBuilder();

                query.Append("SELECT *");
                query.Append(" FROM ");
                query.Append(CustomerShippingAddressDB.m_sTableName);
                query.Append(" Where ");
                query.Append(IsDeleted0Col("", CustomerShippingAddressDB.m_sTableName));
                if (!string.IsNullOrEmpty(parentId))
                {
                    query.Append(" And ");
                    query.Append(CustomerShippingAddressDB.m_sTableName);
                    query.Append($".CustomerId='{parentId.Replace("'", "''")}' ");
                }
                else
                {

                    if (!string.IsNullOrEmpty(customerId))
                    {
                        query.Append(" And ");
                        query.Append(CustomerShippingAddressDB.m_sTableName);
                        query.Append($".CustomerId='{customerId.Replace("'", "''")}' ");
                    }
                    if (!string.IsNullOrEmpty(customerShippingAddressId))
                    {
                        query.Append(" And ");
                        query.Append(CustomerShippingAddressDB.m_sTableName);
                        query.Append($".ID ='{customerShippingAddressId.Replace("'", "''")}' ");
                    }
                }
                query.Append(";");

                getDatRow = CustomerShippingAddressDB.ExecuteCommand<CustomerShippingAddressMod>(query.ToString());

            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");

            }
            return getDatRow;
        }

        #region Check Exist Shipping name
        /// <summary>
        /// Counts shipping addresses with the same name, so a result above 0 means the name is
        /// already taken. The match ignores case through both ToLower and SQLite's COLLATE NOCASE.
        /// The check is scoped to customerId when one is given.
        /// </summary>
        public int CheckCustomerShippingName(string shippingName, string customerId, string customerShippingAddressId)
        {
            var query = new StringBuilder();

            query.Append("SELECT Count(*) FROM ");
            query.Append(CustomerShippingAddressDB.m_sTableName);
            query.Append(" Where ");
            query.Append(CustomerShippingAddressDB.m_sTableName);
            query.Append($".Name ='{shippingName?.ToLower().Replace("'", "''")}' COLLATE NOCASE ");
            if (!string.IsNullOrEmpty(customerId))
            {
                query.Append(" And ");
                query.Append(CustomerShippingAddressDB.m_sTableName);
                query.Append($".CustomerId = '{customerId.Replace("'", "''")}' ");

                // The address being edited is excluded from the count only when a customerId is
                // also supplied, because this condition sits inside the customer branch.
                if (!string.IsNullOrEmpty(customerShippingAddressId))
                {
                    query.Append(" And ");
                    query.Append(CustomerShippingAddressDB.m_sTableName);
                    query.Append($".ID <> '{customerShippingAddressId.Replace("'", "''")}' ");

                }
            }
            query.Append(";");

            // The column name passed in must match the selected expression text, Count(*), for the
            // single value to be read back.
            return CustomerShippingAddressDB.ExecuteSingleIntColumnRow(query.ToString(), "Count(*)");
        }
        #endregion
    }
    #endregion
}
