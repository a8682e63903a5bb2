/*
 * Builds SQLite query text by hand and runs it through each table's ExecuteCommand to fill
 * customer grids, list unsent orders and scheduled calls, and delete draft order rows. Each method
 * follows the same pattern: a StringBuilder gets the column list, joins and filters, with table
 * names taken from the MainDefinitions and MainLib table objects, and the finished text is sent to
 * one table object's ExecuteCommand. The readers share one paging rule: unless isCount is true
 * they append LIMIT pageSize OFFSET from, so a count call returns every matching row and the grid
 * can take the list's Count as its total. Three of the readers limit customers to those linked to
 * the rep returned by GetSalesRep. Apart from GetUnsentOrderItem, every method catches its
 * exceptions and sends them to BaseViewModel.AppErrorLogs, so a failed query returns null and a
 * failed delete returns quietly.
 */
using BelraTro.Helpers;
using BelraTro.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace BelraTro
{
    public partial class Radius360Query : DynamicGrid
    {
        /// <summary>
        /// Returns one row per sales order at Stage 0 for an active, undeleted customer, with that
        /// customer's details and the order's TotalAmount as Amount. Rows come newest first by
        /// TimeModified. A customer with several such orders appears once per order. Unlike the
        /// other readers here, this method has no try/catch, so a failing query throws to the
        /// caller and never returns null.
        /// </summary>
        public List<CustomerGridProperty> GetUnsentOrderItem(int from, int pageSize, bool isCount = false)
        {
            // The whole statement is built into one buffer. Every Append after this point adds
            // text in order, so the separators and spaces inside the string literals are what keep
            // the SQL valid.
            StringBuilder commandText = new StringBuilder();
            commandText.Append("SELECT ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".Id As Id, ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".ParentId, ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".AccountNumber As AccountNumber,");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".Name As CustomerName, ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".Contact As Contact, ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".Phone As Phone, ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".Email, ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".BillingCity As City, ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".BillingState As State, ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".Notes, ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".ShippingAddress, ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".BillingAddress As Address, ");
            // When the credit limit is null the column holds the text 'No Limit'. Otherwise
            // SQLite's printf formats it as currency text. For example, with roundUpDigit 2 and a
            // CreditLimit of 1500 the format becomes '$%.2f' and the value becomes '$1500.00'.
            // CreditLimit therefore reaches CustomerGridProperty as text in both cases.
            commandText.Append(" CASE WHEN ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".CreditLimit Is Null ");
            commandText.Append(" THEN ");
            commandText.Append(" 'No Limit' ");
            commandText.Append(" ELSE ");
            // roundUpDigit is written straight into the format string, so it must be a
            // non-negative whole number for the printf pattern to be valid.
            commandText.Append($" Printf('$%.{Radius360XGlobal.roundUpDigit}f', ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".CreditLimit) ");
            commandText.Append(" END CreditLimit, ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".StopTime, ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".SalesRepId As SalesRepId, ");
            commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
            commandText.Append(".ID As SalesRepCustomerRelationId,");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".TermsId As TermsId, ");
            commandText.Append(MainLib.SalesOrderDB.m_sTableName);
            commandText.Append(".TotalAmount As Amount, ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(".Name As CustomerName ");
            // Orders are the driving table. The inner joins drop any order that has no matching
            // customer, no matching sales rep, or no relation row for the customer's own
            // SalesRepId.
            commandText.Append(" FROM ");
            commandText.Append(MainLib.SalesOrderDB.m_sTableName);
            commandText.Append(" Join ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
            commandText.Append(" On ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName); commandText.Append(".ID= ");
            commandText.Append(MainLib.SalesOrderDB.m_sTableName); commandText.Append(".CustomerId ");
            commandText.Append(" Join ");
            commandText.Append(MainLib.SalesRepDB.m_sTableName);
            commandText.Append(" On ");
            commandText.Append(MainLib.SalesRepDB.m_sTableName); commandText.Append(".ID= ");
            commandText.Append(MainLib.SalesOrderDB.m_sTableName); commandText.Append(".SalesRepId ");
            commandText.Append(" Join ");
            commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
            commandText.Append(" On ");
            commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName); commandText.Append(".SalesRepId = ");
            commandText.Append(MainDefinitions.CustomerDB.m_sTableName); commandText.Append(".SalesRepId ");
            commandText.Append(" And ");
            commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
            commandText.Append(".CustomerId = ");
            commandText.Append(MainLib.SalesOrderDB.m_sTableName); commandText.Append(".CustomerId ");
            // These helpers add filter text for the relation table, starting with the given " And
            // " prefix.
            commandText.Append(IsDeleted0Col(" And ", MainDefinitions.SalesRepCustomerRelationDB.m_sTableName));
            commandText.Append(IsDeleted0Col(" And ", MainDefinitions.SalesRepCustomerRelationDB.m_sTableName));
            // The first filter after Where gets an empty prefix and the later ones get " And ", so
            // the clause never starts with a dangling And.
            commandText.Append(" Where ");
            commandText.Append(IsDeleted0Col("", MainLib.SalesOrderDB.m_sTableName));
            commandText.Append(IsDeleted0Col(" And ", MainDefinitions.CustomerDB.m_sTableName));
            commandText.Append(IsActive1Col(" And ", MainDefinitions.CustomerDB.m_sTableName));
            commandText.Append(" And ");
            commandText.Append(MainLib.SalesOrderDB.m_sTableName);
            // Stage 0 is the value this file treats as an order not yet sent. DeleteSOAndSOItems
            // removes orders by the same Stage 0 test.
            commandText.Append(".Stage = 0");
            commandText.Append(" Order By ");
            commandText.Append(MainLib.SalesOrderDB.m_sTableName); commandText.Append(".TimeModified Desc ");
            // Paging: from is the row offset and pageSize the row count. For example, from 40 and
            // pageSize 20 return rows 41 to 60 of the ordered result.
            if (!isCount)
            {
                commandText.Append(" LIMIT "); commandText.Append(pageSize);
                commandText.Append(" OFFSET "); commandText.Append(from);
            }

            // The query runs through the sales order table object and its rows are mapped onto
            // CustomerGridProperty by column alias. That is why the aliases such as CustomerName,
            // City and Amount must match that type's property names.
            return MainLib.SalesOrderDB.ExecuteCommand<CustomerGridProperty>(commandText.ToString());
        }

        /// <summary>
        /// Removes one Stage 0 order for the given customer, together with its line items. The
        /// default empty customerId is passed to the lookup unchanged.
        /// </summary>
        public void DeleteSOAndSOItems(string customerId = "")
        {
            try
            {
                // Finds orders whose CustomerId equals customerId and whose Stage is "0". Only the
                // first match is used, so if the customer has several Stage 0 orders, only one of
                // them is removed per call.
                var args = MainLib.SalesOrderDB.GetItemsFromIdOfTwoField("CustomerId", customerId, "Stage", "0");
                // The ?. lets a null lookup result fall through to the null check below, so
                // nothing is deleted in that case.
                var salesOrder = args?.FirstOrDefault();
                if ((salesOrder != null) && !string.IsNullOrEmpty(salesOrder.ID))
                {
                    // The order row is deleted first. Its Where clause repeats Stage = 0, so an
                    // order that has moved to another stage since the lookup is left in place.
                    StringBuilder commandText1 = new StringBuilder();
                    commandText1.Append("Delete From ");
                    commandText1.Append(MainLib.SalesOrderDB.m_sTableName);
                    commandText1.Append(" Where ");
                    commandText1.Append(MainLib.SalesOrderDB.m_sTableName); commandText1.Append(".Stage = 0 ");
                    commandText1.Append(" And "); commandText1.Append(MainLib.SalesOrderDB.m_sTableName);
                    commandText1.Append($".ID ='{salesOrder.ID}'");
                    commandText1.Append(";");
                    MainLib.SalesOrderDB.ExecuteCommand<GridProperty>(commandText1.ToString());

                    // The line items are then deleted by SalesOrderId, in a separate command, once
                    // the ID has been read from the lookup. The two deletes are not wrapped in one
                    // transaction in this method, so an error between them is logged and the first
                    // delete stays done.
                    commandText1 = new StringBuilder();
                    commandText1.Append("Delete From ");
                    commandText1.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                    commandText1.Append(" Where "); commandText1.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                    commandText1.Append($".SalesOrderId ='{salesOrder.ID}'");
                    commandText1.Append(";");
                    MainLib.SalesOrderLineItemDB.ExecuteCommand<GridProperty>(commandText1.ToString());
                }
            }
            catch (Exception ex)
            {
                // Any error from the lookup or from either delete ends up here. It is logged with
                // this class and method name and not rethrown.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Deletes line items whose Id is in a list. The list arrives as one string with the ids
        /// already joined by the three characters quote-comma-quote, for example A1','B2. An empty
        /// or null string deletes nothing.
        /// </summary>
        public void DeletesalesOrderLineItemById(string salesOrderLineItemIds)
        {
            try
            {
                if (!string.IsNullOrEmpty(salesOrderLineItemIds))
                {
                    StringBuilder commandText1 = new StringBuilder();
                    commandText1.Append("Delete From ");
                    commandText1.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                    commandText1.Append(" Where ");
                    commandText1.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                    // The input is split on quote-comma-quote, each piece has any remaining single
                    // quote doubled for SQL, and the pieces are joined again. For example, A1','B2
                    // splits into A1 and B2 and is rejoined as A1','B2, which the next line wraps
                    // as Id In ('A1','B2'). An input with no separator becomes a single-id list.
                    string idList = string.Join("','", salesOrderLineItemIds
                        .Split(new[] { "','" }, StringSplitOptions.None)
                        .Select(id => id.Replace("'", "''")));
                    // The outer quotes added here finish the first and last literals, so the
                    // caller must not include them.
                    commandText1.Append($".Id In ('{idList}')");
                    commandText1.Append(";");
                    MainLib.SalesOrderLineItemDB.ExecuteCommand<GridProperty>(commandText1.ToString());
                }

            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Removes the line items of one sales order that carry no quantity. The line items are
        /// loaded and filtered in memory, and then only the chosen IDs are deleted with one
        /// statement.
        /// </summary>
        public void DeleteSOItems(string salesOrderId)
        {
            try
            {
                // A null or empty salesOrderId skips all work, so no query or delete runs.
                if (!string.IsNullOrEmpty(salesOrderId))
                {
                    IEnumerable<string> salesOrderLineItemIds = null;
                    // The client option decides which quantities count. With
                    // ENABLE_FAMILY_AUTOMATION on, SingleQty must also be zero or less. For
                    // example, a line with Quantity 0, SingleQty 2 and BackOrderQty 0 is kept when
                    // the option is on and deleted when it is off.
                    if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                    {
                        // ToList makes the list once, so the Count check and the later Join below
                        // both read the same materialised IDs.
                        salesOrderLineItemIds = MainLib.SalesOrderLineItemDB.GetItemsFromIdOfField("SalesOrderId", salesOrderId)
                                       .Where(x => x.Quantity <= 0 && x.SingleQty <= 0 && x.BackOrderQty <= 0).Select(x => x.ID).ToList();
                    }
                    else
                    {
                        // Without family automation, only Quantity and BackOrderQty are tested.
                        // SingleQty is ignored.
                        salesOrderLineItemIds = MainLib.SalesOrderLineItemDB.GetItemsFromIdOfField("SalesOrderId", salesOrderId)
                                        .Where(x => x.Quantity <= 0 && x.BackOrderQty <= 0).Select(x => x.ID).ToList();
                    }

                    // The delete is skipped when no line qualifies, so an empty In () list is
                    // never sent.
                    if (salesOrderLineItemIds != null && (salesOrderLineItemIds?.Count() ?? 0) > 0)
                    {
                        StringBuilder commandText1 = new StringBuilder();
                        commandText1 = new StringBuilder();
                        commandText1.Append("Delete From ");
                        commandText1.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                        commandText1.Append(" Where ");
                        commandText1.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                        // The IDs from the database are joined with quote-comma-quote inside one
                        // pair of outer quotes. For example, IDs X and Y give ID In ('X','Y').
                        commandText1.Append($".ID In ('{string.Join("','", salesOrderLineItemIds)}') ");
                        commandText1.Append(";");
                        MainLib.SalesOrderLineItemDB.ExecuteCommand<GridProperty>(commandText1.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns the customers linked to the current sales rep, one row per customer, with the
        /// date of its last qualifying order and its term name. The optional searchText and
        /// customerId narrow the list, and the isCount, from and pageSize arguments page it. If
        /// anything fails, the result is logged and null is returned.
        /// </summary>
        internal List<CustomerGridProperty> GetAllCustomers(int from, int pageSize, string searchText, bool isCount = false, string customerId = ""
)
        {
            // The result stays null unless the query completes, and that null is what callers
            // receive after an error.
            List<CustomerGridProperty> _Customers = null;
            try
            {
                StringBuilder commandText = new StringBuilder();
                commandText.Append("SELECT ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".Id As Id, ");
                // SQLite's strftime turns the aggregated date into text. When the customer has no
                // joined orders, Max returns null and strftime passes that null on.
                commandText.Append(" strftime('%m-%d-%Y %H:%M:%S', ");
                // LastOrder is the Max of the order dates, formatted afterwards as
                // month-day-year time text. It is null for a customer with no matching orders.
                commandText.Append("Max(  ");
                commandText.Append(MainLib.SalesOrderDB.m_sTableName);
                commandText.Append(".Date)) As LastOrder,  ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".ParentId, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".Name As CustomerName, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".BillingAddress As Address, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".Contact As Contact, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".Phone As Phone, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".Email, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".BillingCity As City, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".BillingState As State, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".Notes, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".ShippingAddress, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".AccountNumber As AccountNumber,");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".SalesRepId, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".PriceLevelId,");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".DefaultShipToId, ");
                // CreditLimit uses the same 'No Limit' or formatted-currency rule as
                // GetUnsentOrderItem, with roundUpDigit as the number of decimals.
                commandText.Append(" CASE WHEN ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".CreditLimit Is Null ");
                commandText.Append(" THEN ");
                commandText.Append(" 'No Limit' ");
                commandText.Append(" ELSE ");
                commandText.Append($" Printf('$%.{Radius360XGlobal.roundUpDigit}f', ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".CreditLimit) ");
                commandText.Append(" END CreditLimit, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".StopTime, ");
                commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
                commandText.Append(".ID As SalesRepCustomerRelationId,");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".TermsId, ");
                commandText.Append(MainDefinitions.TermDB.m_sTableName);
                commandText.Append(".Name as Term ");
                // Customers are the driving table. The inner join to the relation table keeps only
                // customers that have a relation to the current rep. The delete and active filters
                // are placed in the join condition rather than in Where.
                commandText.Append(" FROM ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(" Join ");
                commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
                commandText.Append(" On ");
                commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
                commandText.Append(".CustomerId = ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName); commandText.Append(".ID ");
                commandText.Append(" And ");
                commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
                // The rep ID is written in quotes. If GetSalesRep returns null, the ?. gives null,
                // the interpolation writes an empty string, and only relation rows with an empty
                // SalesRepId would match.
                commandText.Append($".SalesRepId ='{GetSalesRep()?.ID}' ");
                commandText.Append(IsDeleted0Col(" And ", MainDefinitions.SalesRepCustomerRelationDB.m_sTableName));
                commandText.Append(IsActive1Col(" And ", MainDefinitions.SalesRepCustomerRelationDB.m_sTableName));
                // This is a left join, so a customer with no qualifying order still appears once,
                // with a null LastOrder. The Status and Stage tests sit in the On clause so that
                // they limit which orders count toward Max, without removing the customer row.
                commandText.Append(" Left Join ");
                commandText.Append(MainLib.SalesOrderDB.m_sTableName);
                commandText.Append(" On ");
                commandText.Append(MainLib.SalesOrderDB.m_sTableName);
                commandText.Append(".CustomerId = ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".ID ");
                commandText.Append(" And ");
                commandText.Append(MainLib.SalesOrderDB.m_sTableName);
                // Only orders with a non-zero Status and Stage 1 feed the LastOrder date. SQLite
                // reads the trailing '1.' as the number 1.0, which compares equal to an integer
                // Stage of 1.
                commandText.Append(".Status != 0 ");
                commandText.Append(" And ");
                commandText.Append(MainLib.SalesOrderDB.m_sTableName);
                commandText.Append(".Stage = 1. ");
                // Term is joined with a left join, so a customer whose TermsId matches no term
                // still appears, with a null Term.
                commandText.Append("Left Join ");
                commandText.Append(MainDefinitions.TermDB.m_sTableName);
                commandText.Append(" On ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".TermsId = ");
                commandText.Append(MainDefinitions.TermDB.m_sTableName); commandText.Append(".ID ");
                // Only the customer's own delete and active flags are tested in Where. The rep and
                // order conditions were already applied in the joins.
                commandText.Append(" Where ");
                commandText.Append(IsDeleted0Col("", MainDefinitions.CustomerDB.m_sTableName));
                commandText.Append(IsActive1Col(" And ", MainDefinitions.CustomerDB.m_sTableName));
                // The search is a substring match on the customer name. Single quotes are doubled
                // so that a name such as O'Neil stays inside the literal. A % or _ typed by the
                // user is not escaped and acts as a LIKE wildcard.
                if (!string.IsNullOrEmpty(searchText))
                {
                    commandText.Append(" And ");
                    commandText.Append(" ( ");
                    commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                    commandText.Append($".Name LIKE '%{searchText.Replace("'", "''")}%' ");
                    commandText.Append(") ");
                }
                // customerId is also matched with LIKE and surrounding %, so any customer whose ID
                // contains the given text is returned, not only an exact match.
                if (!string.IsNullOrEmpty(customerId))
                {
                    commandText.Append(" And ");
                    commandText.Append(" ( ");
                    commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                    commandText.Append($".ID LIKE '%{customerId.Replace("'", "''")}%' ");
                    commandText.Append(") ");
                }
                // Grouping by customer ID folds the many order rows from the left join into one
                // row per customer, which is what makes Max(Date) the latest order date for each
                // customer.
                commandText.Append(" Group By ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".ID ");
                commandText.Append(" Order By ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".Name ");
                // Paging is applied after grouping and ordering by name, so from and pageSize
                // count customers, not orders.
                if (!isCount)
                {
                    commandText.Append(" LIMIT "); commandText.Append(pageSize);
                    commandText.Append(" OFFSET "); commandText.Append(from);
                }

                // The statement runs through the customer table object, and its columns are mapped
                // to CustomerGridProperty by alias.
                _Customers = MainDefinitions.CustomerDB.ExecuteCommand<CustomerGridProperty>(commandText.ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            // Returns the filled list, or null if an exception was logged above.
            return _Customers;
        }

        /// <summary>
        /// Returns active, undeleted customers whose own Stage is 1, read from the customer table
        /// alone without rep or order joins. searchText and customerId filter the results and
        /// isCount turns paging off, with the same rules as GetAllCustomers.
        /// </summary>
        internal List<CustomerGridProperty> GetDraftCustomers(int from, int pageSize, string searchText, bool isCount = false, string customerId = ""
)
        {
            List<CustomerGridProperty> _Customers = null;
            try
            {
                StringBuilder commandText = new StringBuilder();
                commandText.Append("SELECT ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".Id As Id, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".Name As CustomerName, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".Contact As Contact, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".Phone As Phone, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".Email, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".BillingCity As City, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".BillingState As State, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".Notes, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".ShippingAddress, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".BillingAddress As Address, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".AccountNumber As AccountNumber,");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".SalesRepId, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".PriceLevelId,");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".TermsId ");
                commandText.Append(" FROM ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                // Without a join to the relation table, this list is not limited to the current
                // sales rep.
                commandText.Append(" Where ");
                commandText.Append(IsDeleted0Col("", MainDefinitions.CustomerDB.m_sTableName));
                commandText.Append(IsActive1Col(" And ", MainDefinitions.CustomerDB.m_sTableName));
                commandText.Append(" And ");
                // The Stage = 1 test on the customer row is what separates this list from the full
                // customer list.
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName); commandText.Append(".Stage = 1 ");
                if (!string.IsNullOrEmpty(searchText))
                {
                    commandText.Append(" And ");
                    commandText.Append(" ( ");
                    commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                    commandText.Append($".Name LIKE '%{searchText.Replace("'", "''")}%' ");
                    commandText.Append(") ");
                }
                if (!string.IsNullOrEmpty(customerId))
                {
                    commandText.Append(" And ");
                    commandText.Append(" ( ");
                    commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                    commandText.Append($".ID LIKE '%{customerId.Replace("'", "''")}%' ");
                    commandText.Append(") ");
                }
                commandText.Append(" Order By ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName); commandText.Append(".Name");
                if (!isCount)
                {
                    commandText.Append(" LIMIT "); commandText.Append(pageSize);
                    commandText.Append(" OFFSET "); commandText.Append(from);
                }
                // As in the other readers, a failure is logged and the method returns null instead
                // of an empty list.
                _Customers = MainDefinitions.CustomerDB.ExecuteCommand<CustomerGridProperty>(commandText.ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            return _Customers;
        }

        /// <summary>
        /// Returns the current rep's active customers with their credit limit and relation ID,
        /// ordered by name. These are the columns a call schedule needs to link a customer through
        /// its relation row. Passing customerId narrows the list to one customer.
        /// </summary>
        internal List<CustomerGridProperty> GetScheduleCallCustomers(int from, int pageSize, string searchText, bool isCount = false, string customerId = "")
        {
            List<CustomerGridProperty> _Customers = null;
            try
            {
                StringBuilder commandText = new StringBuilder();
                commandText.Append("SELECT ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".Id As Id, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".Name As CustomerName, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".SalesRepId, ");
                commandText.Append(" CASE WHEN ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".CreditLimit Is Null ");
                commandText.Append(" THEN ");
                commandText.Append(" 'No Limit' ");
                commandText.Append(" ELSE ");
                commandText.Append($" Printf('$%.{Radius360XGlobal.roundUpDigit}f', ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".CreditLimit) ");
                commandText.Append(" END CreditLimit, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(".StopTime, ");
                commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
                commandText.Append(".ID As SalesRepCustomerRelationId ");
                commandText.Append(" FROM ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(" Join ");
                commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
                commandText.Append(" On ");
                commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
                commandText.Append(".CustomerId = ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName); commandText.Append(".ID ");
                commandText.Append(" And ");
                commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
                // As in GetAllCustomers, a null rep gives an empty quoted ID. Here the relation
                // table's delete and active flags are not tested in the join.
                commandText.Append($".SalesRepId ='{GetSalesRep()?.ID}' ");
                commandText.Append(" Where ");
                commandText.Append(IsDeleted0Col("", MainDefinitions.CustomerDB.m_sTableName));
                commandText.Append(IsActive1Col(" And ", MainDefinitions.CustomerDB.m_sTableName));
                // Unlike GetAllCustomers, customerId here is compared with equality, so only the
                // exact ID matches. Its quotes are doubled before it is written into the SQL.
                if (!string.IsNullOrEmpty(customerId))
                {
                    commandText.Append(" And ");
                    commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                    // The quoted literal carries no wildcards, so a partial ID returns no rows.
                    commandText.Append($".ID ='{customerId.Replace("'", "''")}' ");
                }

                commandText.Append(" Order By ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName); commandText.Append(".Name");
                if (!isCount)
                {
                    commandText.Append(" LIMIT "); commandText.Append(pageSize);
                    commandText.Append(" OFFSET "); commandText.Append(from);
                }

                _Customers = MainDefinitions.CustomerDB.ExecuteCommand<CustomerGridProperty>(commandText.ToString());

            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            return _Customers;
        }

        /// <summary>
        /// Returns the current rep's scheduled calls whose start is on or after fromDate, with each
        /// customer's name and weekday columns. The rows can be narrowed by a substring of the
        /// customer name. The query has no Order By or LIMIT, so every matching schedule row comes
        /// back in the order the database yields.
        /// </summary>
        public List<CallPlanGridProperty> GetScheduledCallByCustomer(int from, int pageSize, string searchText, DateTime fromDate, int toDate)
        {
            List<CallPlanGridProperty> callPlanGridProperties = null;

            try
            {
                StringBuilder commandText = new StringBuilder();
                commandText.Append("SELECT ");
                commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName); commandText.Append(".CustomerId, ");
                commandText.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
                commandText.Append(".ToDate, ");
                // FromDate is returned as month-day-year text, such as 03-07-2024, while ToDate is
                // passed through unformatted.
                commandText.Append("strftime('%m-%d-%Y',  ");
                commandText.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
                commandText.Append(".FromDate) As FromDate, ");
                commandText.Append(MainDefinitions.ScheduledCallDB.m_sTableName); commandText.Append(".Mon, ");
                commandText.Append(MainDefinitions.ScheduledCallDB.m_sTableName); commandText.Append(".Tue, ");
                commandText.Append(MainDefinitions.ScheduledCallDB.m_sTableName); commandText.Append(".Wed, ");
                commandText.Append(MainDefinitions.ScheduledCallDB.m_sTableName); commandText.Append(".Thu, ");
                commandText.Append(MainDefinitions.ScheduledCallDB.m_sTableName); commandText.Append(".Fri, ");
                commandText.Append(MainDefinitions.ScheduledCallDB.m_sTableName); commandText.Append(".Sat, ");
                commandText.Append(MainDefinitions.ScheduledCallDB.m_sTableName); commandText.Append(".Sun, ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName); commandText.Append(".Name As CustomerName ");
                commandText.Append(" FROM ");
                // The schedule table is the driving table. Each call reaches its customer through
                // SalesRepCustomerRelationId. The relation join keeps only calls whose relation
                // belongs to the current rep.
                commandText.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
                commandText.Append(" Join ");
                commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
                commandText.Append(" On ");
                commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName); commandText.Append(".ID = ");
                commandText.Append(MainDefinitions.ScheduledCallDB.m_sTableName); commandText.Append(".SalesRepCustomerRelationId ");
                commandText.Append(" And ");
                commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName);
                commandText.Append($".SalesRepId ='{GetSalesRep()?.ID}' ");
                // The customer join supplies the name for the search and the active and delete
                // filters. A call whose customer is missing is dropped by this inner join.
                commandText.Append(" Join ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                commandText.Append(" On ");
                commandText.Append(MainDefinitions.CustomerDB.m_sTableName); commandText.Append(".ID = ");
                commandText.Append(MainDefinitions.SalesRepCustomerRelationDB.m_sTableName); commandText.Append(".CustomerId ");
                // The filters test the customer only. Deleted or inactive flags on the schedule or
                // relation rows are not checked here.
                commandText.Append(" Where ");
                commandText.Append(IsDeleted0Col("", MainDefinitions.CustomerDB.m_sTableName));
                commandText.Append(IsActive1Col(" And ", MainDefinitions.CustomerDB.m_sTableName));
                if (!string.IsNullOrEmpty(searchText))
                {
                    commandText.Append(" And ");
                    commandText.Append(" ( ");
                    commandText.Append(MainDefinitions.CustomerDB.m_sTableName);
                    commandText.Append($".Name LIKE '%{searchText.Replace("'", "''")}%' ");
                    commandText.Append(") ");
                }

                // The date filter compares against IFromDate, a numeric column, rather than the
                // text FromDate. That keeps the comparison numeric and independent of the display
                // format above.
                commandText.Append(" And ");
                commandText.Append(MainDefinitions.ScheduledCallDB.m_sTableName);
                commandText.Append(".IFromDate >= ");
                // fromDate is cut to midnight by .Date and written in the "u" pattern, yyyy-MM-dd
                // HH:mm:ssZ. LQDate then turns that text into the Int64 value stored in IFromDate.
                // So any time of day on the given date gives the same lower bound.
                long fromDateTicks = LQDate.GetInt64TicksFromDateTime(fromDate.Date.ToString("u"));
                // The "D" format writes the ticks as plain digits with no group separators, which
                // keeps the number valid in SQL under any culture.
                commandText.Append(fromDateTicks.ToString("D"));
                // The query is sent through the customer table object, but its rows are mapped to
                // CallPlanGridProperty by the aliases selected above.
                callPlanGridProperties = MainDefinitions.CustomerDB.ExecuteCommand<CallPlanGridProperty>(commandText.ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            // The result is null when the query or the date conversion threw, since both run
            // inside the try.
            return callPlanGridProperties;
        }

    }
}
