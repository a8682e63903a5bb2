/*
 * Adds delete and paged-read helpers to Radius360Query, each of which assembles a raw SQL
 * statement in a StringBuilder from the tables' m_sTableName values and runs it through a DB
 * accessor's ExecuteCommand<T>, which returns the rows typed as the given grid or model class. The
 * two delete methods first read the rows to be removed so they can collect their IDs, then delete
 * the parent rows and the rows tied to those IDs; any exception there is logged and not rethrown.
 * The read methods page with LIMIT/OFFSET, format dates for display with SQLite's strftime, and
 * some of them recolor bill-only rows after the query returns. Caller-supplied strings placed
 * between quotes go through EscapeSqlLiteral first.
 */
using BelraTro.Models;
using System.Text;
using System.Reflection;
using Newtonsoft.Json;
using CommunityToolkit.Mvvm.Messaging.Messages;
using static BelraTro.MainDefinitions;
using static BelraTro.MainLib;
using Microsoft.Maui.ApplicationModel.Communication;

namespace BelraTro
{
    public partial class Radius360Query : DynamicGrid
    {
        /// <summary>
        /// Deletes receive payments of a sales order and their apply-to rows. With an empty
        /// receivePaymentId every payment of the order is targeted; with an ID, only that payment,
        /// and only if its SalesOrderId matches, so an ID belonging to another order leaves the
        /// list empty and deletes nothing.
        /// </summary>
        internal void DeleteReceivePayments(string salesOrderId, string receivePaymentId = "")
        {
            try
            {
                IEnumerable<ReceivePayment>? list = null;
                if (string.IsNullOrEmpty(receivePaymentId))
                { list = ReceivePaymentDB.GetItemsFromIdOfField(nameof(ReceivePayment.SalesOrderId), salesOrderId); }
                else
                { list = ReceivePaymentDB.GetItemsFromIdOfField(nameof(ReceivePayment.ID), receivePaymentId)?.Where(x => x.SalesOrderId == salesOrderId); }

                // Nothing is deleted when the lookup returns null or no rows.
                if (list != null && list.Count() > 0)
                {
                    // IDs are joined with "','" so that wrapping the result in single quotes gives
                    // a full SQL list: IDs A1 and B2 give A1','B2, which becomes In ('A1','B2').
                    // The string is built before any delete runs, so the IDs are still available
                    // for the apply-to delete after the payment rows are gone.
                    string s1 = string.Join("','", list.ToList().Select(x => EscapeSqlLiteral(x.ID)));

                    StringBuilder sBuilder = new StringBuilder();
                    sBuilder.Append("Delete ");
                    sBuilder.Append(" FROM ");
                    sBuilder.Append(ReceivePaymentDB.m_sTableName);
                    sBuilder.Append(" Where ");
                    // The SalesOrderId condition is always present; the ID list only narrows it
                    // further, which keeps a payment ID from deleting a row of a different order.
                    sBuilder.Append($"{ReceivePaymentDB.m_sTableName}.SalesOrderId = '{EscapeSqlLiteral(salesOrderId)}' ");
                    if (!string.IsNullOrEmpty(s1))
                    {
                        sBuilder.Append(" And ");
                        sBuilder.Append($"{ReceivePaymentDB.m_sTableName}.ID In ('{s1}') ");
                    }
                    sBuilder.Append(";");
                    // Payment rows are removed first; the apply-to rows are then removed by the
                    // IDs captured in s1, not by a join on the now-deleted payments.
                    PaymentMethodDB.ExecuteCommand<MasterMod>(sBuilder.ToString());

                    // The list was already checked to be non-empty, so this branch is taken
                    // whenever the method gets this far.
                    if (list.Any())
                    {
                        sBuilder = new StringBuilder();
                        sBuilder.Append("Delete ");
                        sBuilder.Append(" FROM ");
                        sBuilder.Append(ReceivePaymentApplyToDB.m_sTableName);
                        sBuilder.Append(" Where ");
                        sBuilder.Append($"{ReceivePaymentApplyToDB.m_sTableName}.ReceivePaymentId In ('{s1}')");
                        sBuilder.Append(";");

                    }
                    // This call sits outside the Any block, but because the list is known to be
                    // non-empty, sBuilder here holds the apply-to delete built just above.
                    ReceivePaymentApplyToDB.ExecuteCommand<MasterMod>(sBuilder.ToString());
                }
            }
            catch (Exception exc)
            {
                // Exceptions are logged with the declaring class and method name and then
                // swallowed, so callers get no signal that a delete failed.
                BaseViewModel.AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Deletes all invoices of a sales order, then the line items of those invoices. An empty
        /// or null salesOrderId, or a null lookup result, does nothing; an empty lookup result
        /// still runs the invoice delete but skips the line-item delete.
        /// </summary>
        internal void DeleteInvoices(string salesOrderId)
        {
            try
            {

                IEnumerable<Invoice>? list = null;
                if (!string.IsNullOrEmpty(salesOrderId))
                {
                    // The invoices are read before being deleted so their IDs can drive the
                    // line-item delete afterwards.
                    list = InvoiceDB.GetItemsFromIdOfField(nameof(Invoice.SalesOrderId), salesOrderId);
                    if (list != null)
                    {
                        StringBuilder sBuilder = new StringBuilder();
                        sBuilder.Append("Delete ");
                        sBuilder.Append(" FROM ");
                        sBuilder.Append(InvoiceDB.m_sTableName);
                        sBuilder.Append(" Where ");
                        sBuilder.Append($"{InvoiceDB.m_sTableName}.SalesOrderId = '{EscapeSqlLiteral(salesOrderId)}' ");
                        sBuilder.Append(";");
                        InvoiceDB.ExecuteCommand<MasterMod>(sBuilder.ToString());

                        if (list.Any())
                        {
                            // Invoice IDs are joined with "','" for an In list, for example two
                            // invoices I1 and I2 give In ('I1','I2').
                            var s1 = string.Join("','", list.ToList().Select(x => EscapeSqlLiteral(x.ID)));
                            sBuilder = new StringBuilder();
                            sBuilder.Append("Delete ");
                            sBuilder.Append(" FROM ");
                            sBuilder.Append(InvoiceLineItemDB.m_sTableName);
                            sBuilder.Append(" Where ");
                            sBuilder.Append($"{InvoiceLineItemDB.m_sTableName}.InvoiceId In ('{s1}')");
                            sBuilder.Append(";");
                            InvoiceLineItemDB.ExecuteCommand<MasterMod>(sBuilder.ToString());
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Same logging as the payment delete: the exception is recorded and not rethrown.
                BaseViewModel.AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Returns one page of invoiced stops for a ship method, joining sales order, customer,
        /// supplementary row and invoice. Each row carries display strings for reference, picking
        /// and sync state, plus a row color that is set in SQL and then overridden for bill-only
        /// orders.
        /// </summary>
        internal IEnumerable<StopsGridProperty> GetDeliveredStops(int from, int pageSize, string shipMethodId)
        {
            StringBuilder sBuilder = new StringBuilder();
            // DISTINCT collapses only rows identical in every selected column; since InvoiceId is
            // selected, an order with two invoices still yields two rows.
            sBuilder.Append("SELECT Distinct ");
            sBuilder.Append(InvoiceDB.m_sTableName);
            sBuilder.Append(".ID As InvoiceId, ");
            sBuilder.Append(InvoiceDB.m_sTableName);
            sBuilder.Append(".TaxItemId,");
            sBuilder.Append(InvoiceDB.m_sTableName);
            sBuilder.Append(".Status As InvoiceStatus, ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".RadiusOrderNumber,");
            // An empty ReferenceNumber shows as 'Pending'. A NULL value does not equal '' in SQL,
            // so it falls to the ELSE branch and stays NULL.
            sBuilder.Append(" CASE WHEN ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".ReferenceNumber='' THEN 'Pending' ELSE ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".ReferenceNumber END ReferenceNumber, ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".CustomerId, ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".ID As SalesOrderId,");
            // Only Stage 2 reads as 'Picked'; every other stage, including NULL, reads as
            // 'Pending'.
            sBuilder.Append(" CASE WHEN ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".Stage = 2 THEN 'Picked' ELSE 'Pending' END PickingStatus,");
            sBuilder.Append(" CASE WHEN ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".SyncPending = 1 THEN 'Pending' ELSE 'Synced' END SyncStatus,");
            // The color is Delivered when the supplementary status is OrderDelivered and Normal
            // otherwise; the loop after the query can still replace it with BillOnly.
            sBuilder.Append(" CASE WHEN ");
            sBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            sBuilder.Append($".Status = {(int)OrderStatusEnum.OrderDelivered} THEN {(int)RowColorStatusEnum.DeliveredRow} ELSE {(int)RowColorStatusEnum.Normal} END RowColorStatus,");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".ItemCount,");
            sBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            sBuilder.Append(".ID As SalesOrderSupId,");
            sBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            // Quantity and Amount come from the supplementary row's delivered totals, while Total
            // further down is the sales order's own TotalAmount, so the two can differ.
            sBuilder.Append(".DeliveredTotalQuantity As TotalSOQty,");
            sBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            sBuilder.Append(".DeliveredTotalAmount As Amount,");
            sBuilder.Append(CustomerDB.m_sTableName);
            sBuilder.Append(".Name As CustomerName,");
            sBuilder.Append(CustomerDB.m_sTableName);
            sBuilder.Append(".AccountNumber As CustomerAccount, ");
            sBuilder.Append(CustomerDB.m_sTableName);
            sBuilder.Append(".ShippingAddress As CustomerAddress, ");
            sBuilder.Append(CustomerDB.m_sTableName);
            sBuilder.Append(".PreferredPaymentMethodId As PaymentMethodId,");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".PONumber as PONumber, ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".RepNotes, ");
            // Dates are returned as display strings in month-day-year form; SQLite's strftime
            // yields NULL when the stored value cannot be parsed as a date.
            sBuilder.Append("strftime('%m-%d-%Y',  ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".ShipDate) As ShipDate, ");
            sBuilder.Append("strftime('%m-%d-%Y %H:%M:%S',  ");
            sBuilder.Append(InvoiceDB.m_sTableName);
            sBuilder.Append(".Date) As TxnDate, ");
            sBuilder.Append("strftime('%m-%d-%Y %H:%M:%S',  ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".Date) As CreateDate, ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".SalesRepId, ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".TotalAmount As Total, ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".OrdType ");
            sBuilder.Append(" FROM ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(" JOIN ");
            sBuilder.Append(CustomerDB.m_sTableName);
            sBuilder.Append(" ON ");
            sBuilder.Append(CustomerDB.m_sTableName);
            sBuilder.Append(".ID=");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".CustomerId ");
            // The conditions from IsDeleted0Col and IsActive1Col are appended to the ON clause of
            // an inner join, so orders whose customer fails them drop out of the result entirely.
            sBuilder.Append(IsDeleted0Col("And", CustomerDB.m_sTableName));
            sBuilder.Append(IsActive1Col(" And ", CustomerDB.m_sTableName));
            sBuilder.Append(" JOIN ");
            sBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            sBuilder.Append(" ON ");
            sBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            sBuilder.Append(".SalesOrderId =");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".ID ");
            sBuilder.Append(" And ");
            sBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            // Supplementary rows in the transferred state are excluded here; GetTransfered lists
            // exactly those rows.
            sBuilder.Append($".Status != {(int)OrderStatusEnum.OrderTransfered} ");
            sBuilder.Append(IsActive1Col(" And ", SalesOrderSupTblDB.m_sTableName));
            sBuilder.Append(" JOIN ");
            sBuilder.Append(InvoiceDB.m_sTableName);
            sBuilder.Append(" ON ");
            sBuilder.Append(InvoiceDB.m_sTableName);
            sBuilder.Append(".SalesOrderId = ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".ID ");
            sBuilder.Append(" And ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            // The ship-method filter sits in the invoice join's ON clause; with inner joins this
            // has the same effect as putting it in the WHERE clause.
            sBuilder.Append($".ShipMethodId ='{EscapeSqlLiteral(shipMethodId)}' ");
            sBuilder.Append(" WHERE ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            sBuilder.Append(".IsDeleted = 0 ");
            sBuilder.Append(" And ");
            sBuilder.Append(SalesOrderDB.m_sTableName);
            // The order status must equal one of two values: the first taken from SyncStatusEnum,
            // the second from OrderStatusEnum.
            sBuilder.Append(".Status In (");
            int field1 = (int)SyncStatusEnum.SalesOrderSynced;
            sBuilder.Append(field1);
            sBuilder.Append(", ");
            field1 = (int)OrderStatusEnum.Invoiced;
            // Formatting with "D" writes the integer as plain decimal digits, the same text the
            // Append(int) call above produces.
            sBuilder.Append(field1.ToString("D"));
            sBuilder.Append(")");
            sBuilder.Append(" Order By ");
            // Sorting goes through a year-first format so that string order matches time order;
            // the month-first display format would sort by month before year.
            sBuilder.Append("strftime('%Y-%m-%d %H:%M:%S',  ");
            sBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            sBuilder.Append(".TimeModified) Desc ");
            // from is a row offset, not a page number: from 40 with pageSize 20 returns rows 41 to
            // 60 of the sorted result.
            sBuilder.Append(" LIMIT ");
            sBuilder.Append(pageSize);
            sBuilder.Append(" OFFSET ");
            sBuilder.Append(from);
            sBuilder.Append(";");
            List<StopsGridProperty> list = SalesOrderDB.ExecuteCommand<StopsGridProperty>(sBuilder.ToString());
            List<StopsGridProperty> arr = new List<StopsGridProperty>();
            // Bill-only orders get the BillOnly color regardless of the delivered or normal value
            // computed in SQL.
            foreach (StopsGridProperty list_bin in list)
            {
                StopsGridProperty lb = list_bin;
                if (lb.OrdType == (int)SalesOrderTypeEnum.BillOnly)
                { lb.RowColorStatus = (int)RowColorStatusEnum.BillOnly; }
                arr.Add(lb);
            }
            return arr;
        }
        /// <summary>
        /// Returns one page of orders transferred to or from the current driver, with the submitted
        /// and current ship method names, optionally filtered by a search text.
        /// </summary>
        internal List<TransferStopGridProperty> GetTransfered(int from, int pageSize, string? searchBarText)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("SELECT ");
            stringBuilder.Append(SalesOrderDB.m_sTableName);
            stringBuilder.Append(".ID As SalesOrderId,");
            stringBuilder.Append(SalesOrderDB.m_sTableName);
            stringBuilder.Append(".OrdType As OrderType,");
            stringBuilder.Append(SalesOrderDB.m_sTableName);
            stringBuilder.Append(".RadiusOrderNumber,");
            stringBuilder.Append(SalesOrderDB.m_sTableName);
            stringBuilder.Append(".ReferenceNumber,");
            stringBuilder.Append(SalesOrderDB.m_sTableName);
            stringBuilder.Append(".CustomerId, ");
            stringBuilder.Append(CustomerDB.m_sTableName);
            stringBuilder.Append(".Name As CustomerName, ");
            stringBuilder.Append(" CASE WHEN ");
            stringBuilder.Append(SalesOrderDB.m_sTableName);
            stringBuilder.Append(".SyncPending = 1 THEN 'Pending' ELSE 'Synced' END SyncStatus,");
            stringBuilder.Append(CustomerDB.m_sTableName);
            stringBuilder.Append(".Name As CustomerName,");
            stringBuilder.Append(CustomerDB.m_sTableName);
            stringBuilder.Append(".AccountNumber As CustomerAccount, ");
            stringBuilder.Append(CustomerDB.m_sTableName);
            stringBuilder.Append(".ShippingAddress As CustomerAddress, ");
            stringBuilder.Append(CustomerDB.m_sTableName);
            stringBuilder.Append(".PreferredPaymentMethodId As PaymentMethodId,");
            stringBuilder.Append(SalesOrderDB.m_sTableName);
            stringBuilder.Append(".PONumber as PONumber, ");
            stringBuilder.Append(SalesOrderDB.m_sTableName);
            stringBuilder.Append(".RepNotes, ");
            stringBuilder.Append("strftime('%m-%d-%Y',  ");
            stringBuilder.Append(SalesOrderDB.m_sTableName);
            stringBuilder.Append(".ShipDate) As ShipDate, ");
            stringBuilder.Append("strftime('%m-%d-%Y %H:%M:%S',  ");
            stringBuilder.Append(SalesOrderDB.m_sTableName);
            stringBuilder.Append(".Date) As TxnDate, ");
            stringBuilder.Append("strftime('%m-%d-%Y %H:%M:%S',  ");
            stringBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            stringBuilder.Append(".TimeModified) As TrfDate, ");
            // ShippingMethod is joined twice under aliases: R resolves SubmittedShipMethodId and T
            // resolves ShipMethodId, so both names appear on one row.
            stringBuilder.Append("R.Name As ShipMethod, ");
            stringBuilder.Append("T.Name As TrfShipMethod, ");
            stringBuilder.Append(SalesOrderDB.m_sTableName);
            stringBuilder.Append(".TotalAmount As Total ");
            stringBuilder.Append(" FROM ");
            stringBuilder.Append(SalesOrderDB.m_sTableName);
            stringBuilder.Append(" JOIN ");
            stringBuilder.Append(CustomerDB.m_sTableName);
            stringBuilder.Append(" ON ");
            stringBuilder.Append(CustomerDB.m_sTableName);
            stringBuilder.Append(".ID=");
            stringBuilder.Append(SalesOrderDB.m_sTableName);
            stringBuilder.Append(".CustomerId ");
            stringBuilder.Append(IsDeleted0Col("And", CustomerDB.m_sTableName));
            stringBuilder.Append(IsActive1Col(" And ", CustomerDB.m_sTableName));
            stringBuilder.Append(" JOIN ");
            stringBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            stringBuilder.Append(" ON ");
            stringBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            stringBuilder.Append(".SalesOrderId =");
            stringBuilder.Append(SalesOrderDB.m_sTableName);
            stringBuilder.Append(".ID ");
            stringBuilder.Append(" And ");
            stringBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            // Only supplementary rows that are both in the transferred state and flagged IsDeleted
            // = 1 qualify.
            stringBuilder.Append($".Status = {(int)OrderStatusEnum.OrderTransfered} ");
            stringBuilder.Append(" And ");
            stringBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            stringBuilder.Append(".IsDeleted = 1 ");
            stringBuilder.Append(" JOIN ");
            stringBuilder.Append(ShippingMethodDB.m_sTableName);
            stringBuilder.Append(" R ");
            stringBuilder.Append(" ON ");
            stringBuilder.Append("R.ID =");
            stringBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            stringBuilder.Append(".SubmittedShipMethodId  ");
            // Both ship methods must pass the IsDeleted0Col and IsActive1Col conditions; if either
            // one fails, the inner join drops the order.
            stringBuilder.Append(IsDeleted0Col("And", "R"));
            stringBuilder.Append(IsActive1Col(" And ", "R"));
            stringBuilder.Append(" JOIN ");
            stringBuilder.Append(ShippingMethodDB.m_sTableName);
            stringBuilder.Append(" T ");
            stringBuilder.Append(" ON ");
            stringBuilder.Append("T.ID =");
            stringBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            stringBuilder.Append(".ShipMethodId ");
            stringBuilder.Append(IsDeleted0Col("And", "T"));
            stringBuilder.Append(IsActive1Col(" And ", "T"));
            stringBuilder.Append(" WHERE ");
            // The parentheses keep the Or limited to the two driver conditions; without them it
            // would bind with the And filters that follow.
            stringBuilder.Append(" ( ");
            stringBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            stringBuilder.Append($".ShipMethodId = '{Radius360XGlobal.MapedDriverId}'");
            stringBuilder.Append(" Or ");
            stringBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            stringBuilder.Append($".SubmittedShipMethodId = '{Radius360XGlobal.MapedDriverId}'");
            stringBuilder.Append(" ) ");
            stringBuilder.Append(" And ");
            stringBuilder.Append(SalesOrderDB.m_sTableName);
            stringBuilder.Append(".IsDeleted = 0 ");
            stringBuilder.Append(" And ");
            stringBuilder.Append(SalesOrderDB.m_sTableName);
            // Orders with Status 0 are left out.
            stringBuilder.Append(".Status Not In (0) ");
            // Blank or whitespace-only text adds no filter. Otherwise the text is matched anywhere
            // in the customer name, order number or reference number; "ab" becomes LIKE '%ab%'.
            if (!string.IsNullOrWhiteSpace(searchBarText))
            {
                string safeSearch = EscapeSqlLiteral(searchBarText);
                stringBuilder.Append("AND ( ");
                stringBuilder.Append(CustomerDB.m_sTableName);
                stringBuilder.Append(".Name LIKE '%");
                stringBuilder.Append(safeSearch);
                stringBuilder.Append("%' OR ");
                stringBuilder.Append(SalesOrderDB.m_sTableName);
                stringBuilder.Append(".RadiusOrderNumber LIKE '%");
                stringBuilder.Append(safeSearch);
                stringBuilder.Append("%' OR ");
                stringBuilder.Append(SalesOrderDB.m_sTableName);
                stringBuilder.Append(".ReferenceNumber LIKE '%");
                stringBuilder.Append(safeSearch);
                stringBuilder.Append("%' ) ");
            }
            // Ordered by supplementary TimeModified, newest first, using the same year-first sort
            // format as GetDeliveredStops.
            stringBuilder.Append(" Order By ");
            stringBuilder.Append("strftime('%Y-%m-%d %H:%M:%S',  ");
            stringBuilder.Append(SalesOrderSupTblDB.m_sTableName);
            stringBuilder.Append(".TimeModified) Desc ");
            stringBuilder.Append(" LIMIT ");
            stringBuilder.Append(pageSize);
            stringBuilder.Append(" OFFSET ");
            stringBuilder.Append(from);
            stringBuilder.Append(";");

            List<TransferStopGridProperty> list1 = SalesOrderDB.ExecuteCommand<TransferStopGridProperty>(stringBuilder.ToString());
            List<TransferStopGridProperty> list = new List<TransferStopGridProperty>();
            // The query selects no RowColorStatus column, so this loop is the only place it is
            // set, and only for bill-only orders.
            foreach (TransferStopGridProperty x in list1)
            {
                if (x.OrderType == (int)SalesOrderTypeEnum.BillOnly)
                { x.RowColorStatus = (int)RowColorStatusEnum.BillOnly; }
                list.Add(x);
            }

            return list;
        }
        /// <summary>
        /// Returns one page of a sales order's line items with each item's Name and FullName, typed
        /// as TransferStopGridProperty.
        /// </summary>
        internal List<TransferStopGridProperty> GetTransferedLineItems(int from, int pageSize, string salesOrderId)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("SELECT ");
            stringBuilder.Append(SalesOrderLineItemDB.m_sTableName);
            stringBuilder.Append(".SalesOrderId,");
            stringBuilder.Append(SalesOrderLineItemDB.m_sTableName);
            stringBuilder.Append(".Rate,");
            stringBuilder.Append(SalesOrderLineItemDB.m_sTableName);
            stringBuilder.Append(".Quantity,");
            stringBuilder.Append(SalesOrderLineItemDB.m_sTableName);
            stringBuilder.Append(".Amount,");
            stringBuilder.Append(ItemDB.m_sTableName);
            stringBuilder.Append(".Name,");
            stringBuilder.Append(ItemDB.m_sTableName);
            stringBuilder.Append(".FullName ");

            stringBuilder.Append(" FROM ");
            stringBuilder.Append(SalesOrderLineItemDB.m_sTableName);
            // An inner join, so line items whose ItemId has no matching Item row are left out.
            stringBuilder.Append(" JOIN ");
            stringBuilder.Append(ItemDB.m_sTableName);
            stringBuilder.Append(" ON ");
            stringBuilder.Append(ItemDB.m_sTableName);
            stringBuilder.Append(".ID=");
            stringBuilder.Append(SalesOrderLineItemDB.m_sTableName);
            stringBuilder.Append(".ItemId ");

            stringBuilder.Append(" WHERE ");
            stringBuilder.Append(SalesOrderLineItemDB.m_sTableName);
            stringBuilder.Append($".SalesOrderId = '{EscapeSqlLiteral(salesOrderId)}' ");
            // Ordering by LineNumber keeps pages in document order, so consecutive offsets do not
            // repeat or skip lines.
            stringBuilder.Append(" Order By ");
            stringBuilder.Append(SalesOrderLineItemDB.m_sTableName);
            stringBuilder.Append(".LineNumber ");


            stringBuilder.Append(" LIMIT ");
            stringBuilder.Append(pageSize);
            stringBuilder.Append(" OFFSET ");
            stringBuilder.Append(from);
            stringBuilder.Append(";");

            return SalesOrderLineItemDB.ExecuteCommand<TransferStopGridProperty>(stringBuilder.ToString());
        }
        /// <summary>
        /// Lists the non-deleted client options for one OptionEnum value. Name is returned as both
        /// Name and Id, so the chosen entry's key is its name, and options sharing a name produce
        /// duplicate keys.
        /// </summary>
        internal List<MasterMod> GetClientOptionList(string optionEnum)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("SELECT ");
            stringBuilder.Append("Name As Name, ");
            stringBuilder.Append("Name As Id ");

            stringBuilder.Append(" FROM ");
            stringBuilder.Append(ClientOptionDB.m_sTableName);

            stringBuilder.Append(" WHERE ");
            stringBuilder.Append(ClientOptionDB.m_sTableName);
            stringBuilder.Append($".OptionEnum ='{EscapeSqlLiteral(optionEnum)}'");

            // IsDeleted is left unqualified, which is unambiguous because only one table is
            // queried.
            stringBuilder.Append(" And IsDeleted= 0;");

            return SalesCallsDB.ExecuteCommand<MasterMod>(stringBuilder.ToString());
        }
        /// <summary>
        /// Returns one page of invoices with customer details, optionally narrowed by sales rep,
        /// search text, customer and paid state, ordered by RadiusInvoiceNumber. Each row's TaxType
        /// is filled in after the query returns.
        /// </summary>
        public List<InvoiceGridProperty> GetInvoices(int from, int pageSize, string searchText, string customerId, bool isAllOpen = true, bool isAllClose = true)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("SELECT ");
            stringBuilder.Append(CustomerDB.m_sTableName);

            stringBuilder.Append(".Name As CustomerName,");
            stringBuilder.Append(CustomerDB.m_sTableName);
            stringBuilder.Append(".AccountNumber ,");

            stringBuilder.Append(InvoiceDB.m_sTableName);
            stringBuilder.Append(".RadiusInvoiceNumber,");
            stringBuilder.Append(InvoiceDB.m_sTableName);
            stringBuilder.Append(".Amount,");
            stringBuilder.Append(InvoiceDB.m_sTableName);
            stringBuilder.Append(".Balance,");
            stringBuilder.Append(InvoiceDB.m_sTableName);
            stringBuilder.Append(".Id As InvoiceId,");
            stringBuilder.Append(InvoiceDB.m_sTableName);
            stringBuilder.Append(".TaxItemId,");
            stringBuilder.Append(InvoiceDB.m_sTableName);
            stringBuilder.Append(".ReferenceNumber As InvoiceReferenceNumber,");

            stringBuilder.Append("strftime('%m-%d-%Y %H:%M:%S',  ");
            stringBuilder.Append(InvoiceDB.m_sTableName);
            stringBuilder.Append(".Date) As TxnDate, ");
            stringBuilder.Append("strftime('%m-%d-%Y %H:%M:%S',  ");
            stringBuilder.Append(InvoiceDB.m_sTableName);
            stringBuilder.Append(".ConfirmationDate) As ConfirmationDate, ");

            // DueDate, Age and AmountPaid are selected only when the ENABLE_FAMILY_AUTOMATION
            // option is allowed; otherwise they are absent from the query.
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
            {
                stringBuilder.Append("strftime('%m-%d-%Y ', ");
                stringBuilder.Append(InvoiceDB.m_sTableName);
                stringBuilder.Append(".DueDate) AS DueDate, ");

                // Age is the whole number of days past due: an invoice due 10.4 days ago gives 10,
                // because CAST to INTEGER truncates, and one that is not yet past due gives 0.
                stringBuilder.Append("CASE WHEN date('now') > Invoice.DueDate ");
                stringBuilder.Append("THEN CAST(julianday('now') - julianday(Invoice.DueDate) AS INTEGER) ");
                stringBuilder.Append("ELSE 0 END AS Age, ");

                stringBuilder.Append(InvoiceDB.m_sTableName);
                stringBuilder.Append(".AmountPaid As AmountPaid,");
            }

            stringBuilder.Append(InvoiceDB.m_sTableName);
            stringBuilder.Append(".PONumber,");

            stringBuilder.Append(" CASE WHEN ");
            stringBuilder.Append(InvoiceDB.m_sTableName);
            // Only SyncPending = 0 reads as 'Synced'; any other value, including NULL, reads as
            // 'Pending'.
            stringBuilder.Append(".SyncPending = 0 THEN 'Synced' ELSE 'Pending' END Synced,");

            stringBuilder.Append(InvoiceDB.m_sTableName);
            stringBuilder.Append(".Status As Status ,");
            stringBuilder.Append(InvoiceDB.m_sTableName);
            stringBuilder.Append(".SalesRepId ");

            stringBuilder.Append(" FROM ");
            stringBuilder.Append(InvoiceDB.m_sTableName);
            stringBuilder.Append(" JOIN ");
            stringBuilder.Append(CustomerDB.m_sTableName);
            stringBuilder.Append(" ON ");
            stringBuilder.Append(CustomerDB.m_sTableName);
            stringBuilder.Append(".Id=");
            stringBuilder.Append(InvoiceDB.m_sTableName);
            stringBuilder.Append(".CustomerId ");

            stringBuilder.Append(" Where ");
            // WHERE opens with the deleted-row condition, so every optional filter below can
            // safely begin with AND.
            stringBuilder.Append(IsDeleted0Col(" ", InvoiceDB.m_sTableName));

            // Users who are not client admins see only invoices of their own sales rep. If
            // GetSalesRep returns null, the ?. yields an empty string and the filter compares
            // SalesRepId against ''.
            if (!IsClientAdminUser())
            {
                stringBuilder.Append(" AND ");
                stringBuilder.Append(InvoiceDB.m_sTableName);
                stringBuilder.Append($".SalesRepId ='{GetSalesRep()?.ID}'");
            }

            if (!string.IsNullOrWhiteSpace(searchText))
            {
                string safeSearch = EscapeSqlLiteral(searchText);
                stringBuilder.Append(" AND ");
                stringBuilder.Append(" ( ");
                stringBuilder.Append(CustomerDB.m_sTableName);
                stringBuilder.Append(".Name LIKE '%");
                stringBuilder.Append(safeSearch);
                stringBuilder.Append("%' OR ");
                stringBuilder.Append(InvoiceDB.m_sTableName);
                stringBuilder.Append(".RadiusInvoiceNumber LIKE '%");
                stringBuilder.Append(safeSearch);
                stringBuilder.Append("%' OR ");
                stringBuilder.Append(InvoiceDB.m_sTableName);
                stringBuilder.Append(".ReferenceNumber LIKE '%");
                stringBuilder.Append(safeSearch);
                stringBuilder.Append("%' ) ");
            }

            // A blank or whitespace-only customerId adds no customer filter.
            if (!string.IsNullOrWhiteSpace(customerId))
            {
                stringBuilder.Append(" And ");
                stringBuilder.Append(CustomerDB.m_sTableName);
                stringBuilder.Append($".Id = '{EscapeSqlLiteral(customerId)}' ");
            }

            // With both flags true or both false, no IsPaid filter is added. Open only gives
            // IsPaid = InvoiceOpen, and closed only gives IsPaid = InvoiceClose.
            if (!(isAllClose && isAllOpen))
            {
                if ((isAllClose || isAllOpen))
                {
                    if (isAllOpen)
                    {
                        stringBuilder.Append(" And ");
                        stringBuilder.Append(InvoiceDB.m_sTableName);
                        stringBuilder.Append($".IsPaid={(int)PaidEnum.InvoiceOpen} ");
                    }
                    else if (isAllClose)
                    {
                        stringBuilder.Append(" And ");
                        stringBuilder.Append(InvoiceDB.m_sTableName);
                        stringBuilder.Append($".IsPaid={(int)PaidEnum.InvoiceClose} ");
                    }
                }
            }

            // Paging follows RadiusInvoiceNumber order; from is a row offset, as in the other
            // paged queries.
            stringBuilder.Append(" Order By ");
            stringBuilder.Append(InvoiceDB.m_sTableName);
            stringBuilder.Append(".RadiusInvoiceNumber ");
            stringBuilder.Append(" LIMIT ");
            stringBuilder.Append(pageSize);
            stringBuilder.Append(" OFFSET ");
            stringBuilder.Append(from);
            stringBuilder.Append(";");

            List<InvoiceGridProperty> result = InvoiceDB.ExecuteCommand<InvoiceGridProperty>(stringBuilder.ToString());

            // Each row triggers its own sales-tax lookup; TaxType takes the Type of the first
            // match, or null when there is no match.
            foreach (var item in result)
            { item.TaxType = GetSalesTax(item.TaxItemId)?.FirstOrDefault()?.Type; }

            return result;
        }
    }
}
