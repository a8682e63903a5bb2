/*
 * Builds SQL text with a StringBuilder, taking table names from the m_sTableName fields of the DB
 * definitions. It runs the text through those definitions' ExecuteCommand, which maps rows to a
 * model list, or ExecuteNonQuery. The read methods supply invoice printouts, payment lists,
 * per-table sync status and custom field filters. The write methods delete order guide rows and
 * zero sales order quantities. Client option flags read through Radius360XGlobal.IsAllow change
 * several results: they add tax rows, a SingleQty column or an any-site warehouse.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Maui.Storage;
using BelraTro.Helpers;
using BelraTro.Models;
using static BelraTro.MainDefinitions;
using static BelraTro.MainLib;
using BelraTro.ViewModels;

namespace BelraTro;

public partial class Radius360Query : DynamicGrid
{
    /// <summary>
    /// Returns one page of an invoice's line items joined to their items. When the sales tax option
    /// is on, it then appends one summary row per tax group returned for taxItemId and taxType.
    /// from is a row offset and pageSize a row count, and both apply only when invoiceId is given.
    /// </summary>
    public List<BelraTro.Models.InvoiceGridProperty> GetInvoiceItems(int from, int pageSize, string invoiceId, string taxItemId, string taxType)
    {
        var sql = new StringBuilder();
        sql.Append("SELECT ");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".Id,");
        sql.Append(ItemDB.m_sTableName);
        sql.Append(".FullName,");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".ItemId,");
        sql.Append(ItemDB.m_sTableName);
        sql.Append(".Name,");
        sql.Append(ItemDB.m_sTableName);
        sql.Append(".SalesDescription As Description,");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".Rate,");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".Quantity, ");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".OverrideUOMSetId, ");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".UnitOfMeasureId, ");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".Amount ");
        sql.Append(" FROM ");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(" JOIN ");
        sql.Append(ItemDB.m_sTableName);
        sql.Append(" ON ");
        sql.Append(ItemDB.m_sTableName);
        sql.Append(".Id = ");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".ItemId ");
        // The IsDeleted0Col fragment is appended right after the ON condition, so it narrows the
        // join itself; the WHERE clause comes after it.
        sql.Append(IsDeleted0Col("And", InvoiceLineItemDB.m_sTableName));
        // With a null or empty invoiceId, no WHERE, LIMIT or OFFSET is added, so every joined line
        // of every invoice comes back. For example, from 20 and pageSize 10 give LIMIT 10 OFFSET
        // 20, which is rows 21 to 30.
        if (!string.IsNullOrEmpty(invoiceId))
        {
            sql.Append(" WHERE ");
            sql.Append(InvoiceLineItemDB.m_sTableName);
            // Doubling single quotes keeps the ID inside the literal: an ID a'b is written as
            // 'a''b'.
            sql.Append($".InvoiceId = '{invoiceId.Replace("'", "''")}' ");
            sql.Append(" LIMIT ");
            sql.Append(pageSize);
            sql.Append(" OFFSET ");
            sql.Append(from);
            sql.Append(";");
        }
        sql.Append(";");
        var invoiceLines = InvoiceLineItemDB.ExecuteCommand<InvoiceGridProperty>(sql.ToString());
        // Tax rows are added only when the option is on, at least one tax group comes back, and
        // the tax detail query called with rate 0 and true returns any row.
        if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_SALES_TAX))
        {
            var salesTaxGroupMods = GetSalesTaxGroup(taxItemId, true, taxType);
            if (salesTaxGroupMods != null && salesTaxGroupMods.Count > 0 && GetTaxDetailsByInvoiceId(invoiceId, 0d, true).Any())
            {
                foreach (var salesTaxGroupMod in salesTaxGroupMods)
                {
                    // Description holds the group name and Rate holds the rate with a percent
                    // sign, so 8.25 becomes "8.25%". Amount is the summed TaxAmount of the
                    // invoice's tax details returned for that rate. Id, ItemId and Quantity are
                    // not set.
                    var item = new InvoiceGridProperty
                    {
                        Description = salesTaxGroupMod.Name,
                        Rate = string.Format("{0}%", salesTaxGroupMod.Rate),
                        Amount = GetTaxDetailsByInvoiceId(invoiceId, salesTaxGroupMod.Rate, false).Sum(x => x.TaxAmount),
                    };
                    invoiceLines.Add(item);
                }
            }
        }

        // The tax rows are added after whatever page was read, so a caller paging this list gets
        // them on every page.
        return invoiceLines;
    }

    /// <summary>
    /// The invoice is joined to payment applications by AppliedToTxnId, each application to its
    /// payment, and each payment to its method. This gives one row per application, holding the
    /// method name and the applied Amount as TotalAmount.
    /// </summary>
    public List<PaymentGridProperty> GetPaymentInfo(string invoiceId)
    {
        var sql = new StringBuilder();
        sql.Append("SELECT ");
        sql.Append(MainDefinitions.PaymentMethodDB.m_sTableName);
        sql.Append(".Name, ");
        sql.Append(MainDefinitions.ReceivePaymentApplyToDB.m_sTableName);
        sql.Append(".Amount As TotalAmount ");
        sql.Append(" FROM ");
        sql.Append(MainDefinitions.InvoiceDB.m_sTableName);
        sql.Append(" JOIN ");
        sql.Append(ReceivePaymentApplyTODB.m_sTableName);
        sql.Append(" ON ");
        sql.Append(ReceivePaymentApplyTODB.m_sTableName);
        sql.Append(".AppliedToTxnId=");
        sql.Append(MainDefinitions.InvoiceDB.m_sTableName);
        sql.Append(".ID ");
        sql.Append(" JOIN ");
        sql.Append(ReceivePaymentDB.m_sTableName);
        sql.Append(" ON ");
        sql.Append(ReceivePaymentDB.m_sTableName);
        sql.Append(".ID=");
        sql.Append(ReceivePaymentApplyTODB.m_sTableName);
        sql.Append(".ReceivePaymentId ");
        sql.Append(" JOIN ");
        sql.Append(MainDefinitions.PaymentMethodDB.m_sTableName);
        sql.Append(" ON ");
        sql.Append(MainDefinitions.PaymentMethodDB.m_sTableName);
        sql.Append(".ID=");
        sql.Append(ReceivePaymentDB.m_sTableName);
        sql.Append(".PaymentMethodId ");
        sql.Append(" WHERE ");
        sql.Append(MainDefinitions.InvoiceDB.m_sTableName);
        // A null invoiceId interpolates as an empty string, so the filter becomes ID = '' instead
        // of failing.
        sql.Append($".ID = '{invoiceId?.Replace("'", "''")}' ");
        sql.Append(";");
        return MainDefinitions.InvoiceDB.ExecuteCommand<Models.PaymentGridProperty>(sql.ToString());
    }

    /// <summary>
    /// With no WHERE clause, the statement deletes every order guide item row. An exception is
    /// logged through AppErrorLogs with this class and method name and then swallowed, so callers
    /// can't tell whether the delete ran.
    /// </summary>
    internal void DeleteOrderGuide()
    {
        try
        {
            var sql = new StringBuilder();
            sql.Append("Delete ");
            sql.Append(" FROM ");
            sql.Append(OrderGuideItemDB.m_sTableName);
            sql.Append(";");
            OrderGuideItemDB.ExecuteNonQuery(sql.ToString());
            return;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Turns each stored sync status entry, except the one whose TableName is Client, into a row
    /// through AddList. Catches at three levels mean a failure on one table drops only that table's
    /// row. A failure reading the status entries yields an empty list. The result is sorted
    /// ascending by Name.
    /// </summary>
    internal List<ViewModels.TableSyncDate> TableSyncDates()
    {
        var listTableSyncDate = new List<ViewModels.TableSyncDate>();

        try
        {
            var radius360SyncStatusArrayList = Radius360SyncStatusLocalDB.GetItems();
            foreach (var item in radius360SyncStatusArrayList)
            {
                try
                {
                    if (item.TableName == "Client")
                    {
                        continue;
                    }
                    else
                    {
                        try
                        {
                            AddList(listTableSyncDate, item);
                        }
                        catch
                        {
                        }


                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        catch (Exception ex)
        {
        }

        var sortedList = listTableSyncDate.OrderBy(x => x.Name);
        return sortedList?.ToList();
    }

    /// <summary>
    /// Reads the row of the table named by item.TableName with the latest TimeModified, maps it to
    /// a TableSyncDate, fills it from the status entry and adds it. Nothing is added for an empty
    /// table. The name goes into the SQL unquoted, so it must be a table the query can reach.
    /// </summary>
    private static void AddList(List<ViewModels.TableSyncDate> tableSyncDates, BelraTro.Models.Radius360SyncStatusLocal item)
    {
        var sql = new StringBuilder();
        sql.Append("SELECT * From ");
        sql.Append(item.TableName);
        sql.Append(" ORDER BY DateTime(TimeModified) DESC LIMIT 1 ");
        sql.Append(";");
        List<ViewModels.TableSyncDate> tableSyncDateList = Radius360SyncStatusLocalDB.ExecuteCommand<ViewModels.TableSyncDate>(sql.ToString());

        if (tableSyncDateList != null && tableSyncDateList.Count > 0)
        {
            // LIMIT 1 leaves at most one row, so the descending sort just returns that row.
            var tableSyncDate = tableSyncDateList.OrderByDescending(x => x.TimeModified)?.FirstOrDefault();

            if (tableSyncDate != null)
            {
                // Dates are rewritten as MM-dd-yyyy HH:mm:ss, and null or empty values become "".
                // Convert.ToDateTime uses the current culture and throws FormatException on
                // unreadable text. TableSyncDates catches that, which leaves this table out.
                string lastModified = (string.IsNullOrEmpty(item.LastModified)) ? "" : Convert.ToDateTime(item.LastModified).ToString("MM-dd-yyyy HH:mm:ss");
                tableSyncDate.Name = item.TableName;
                tableSyncDate.SyncIsVisible = true;
                tableSyncDate.PendingCount = GetPendingCount(item.TableName);
                tableSyncDate.LastModified = lastModified;
                tableSyncDate.LastRun = (string.IsNullOrEmpty(item.LastRun)) ? "" : Convert.ToDateTime(item.LastRun).ToString("MM-dd-yyyy HH:mm:ss");
                // TimeModified is reformatted before Date copies it, so both share the display
                // format. Swapping these lines would give Date the raw value.
                tableSyncDate.TimeModified = string.IsNullOrEmpty(tableSyncDate.TimeModified) ? "" : Convert.ToDateTime(tableSyncDate.TimeModified).ToString("MM-dd-yyyy HH:mm:ss");
                tableSyncDate.Date = tableSyncDate.TimeModified;
                tableSyncDate.Message = item.Info;
                tableSyncDates.Add(tableSyncDate);
            }
        }
    }

    /// <summary>
    /// Counts the rows whose SyncPending is '1' by selecting them all and taking the list size; a
    /// null or empty result gives 0. Rows are mapped to Customer whatever the table is, and only
    /// the count is used.
    /// </summary>
    public static int GetPendingCount(string tableName)
    {
        int pendingCount = 0;

        var sql = new StringBuilder();
        sql.Append("SELECT ");
        sql.Append(" * ");
        sql.Append(" FROM ");
        sql.Append(tableName);
        sql.Append(" WHERE SyncPending='1';");

        var customerModel = SalesCallsDB.ExecuteCommand<Models.Customer>(sql.ToString());

        if (customerModel != null && customerModel.Count > 0)
        {
            pendingCount = customerModel.Count;
        }
        return pendingCount;
    }

    /// <summary>
    /// Replaces only the last match. For example, "a, b, c" with Find ", " and Replace " and "
    /// gives "a, b and c". When Find doesn't occur, Source comes back unchanged.
    /// </summary>
    public static string ReplaceLastOccurrence(string Source, string Find, string Replace)
    {
        int Place = Source.LastIndexOf(Find);

        if (Place == -1)
            return Source;

        string result = Source.Remove(Place, Find.Length).Insert(Place, Replace);
        return result;
    }

    /// <summary>
    /// Zeroes every line of one order, then the order's totals, as two separate statements. If the
    /// first throws, the totals stay as they were. A null or empty ID does nothing.
    /// </summary>
    internal void ClearAllSalesOrderQty(string salesOrderId)
    {
        if (string.IsNullOrEmpty(salesOrderId) == false)
        {
            var sql = new StringBuilder();
            sql.Append("UPDATE ");
            sql.Append(SalesOrderLineItemDB.m_sTableName);
            sql.Append(" Set ");
            sql.Append("Quantity = '0.00', ");
            // Every SET item except the last ends in a comma, so the optional SingleQty item fits
            // in without leaving a trailing comma.
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
            {
                sql.Append("SingleQty = '0.00', ");
            }
            sql.Append("BackOrderQty = '0.00', ");
            sql.Append("BackQtyResposeNote = '', ");
            sql.Append("Amount = '0.00' ");
            sql.Append("Where ");
            sql.Append(SalesOrderLineItemDB.m_sTableName);
            sql.Append($".SalesOrderId='{salesOrderId.Replace("'", "''")}' ");
            sql.Append(";");
            SalesOrderLineItemDB.ExecuteNonQuery(sql.ToString());

            sql = new StringBuilder();
            sql.Append("UPDATE ");
            sql.Append(SalesOrderDB.m_sTableName);
            sql.Append(" Set ");
            sql.Append("TotalAmount = '0.00', ");
            sql.Append("Subtotal = '0.00', ");
            sql.Append("ItemQuantity = '0.00' ");
            sql.Append("Where ");
            sql.Append(SalesOrderDB.m_sTableName);
            sql.Append($".ID='{salesOrderId.Replace("'", "''")}' ");
            sql.Append(";");
            SalesOrderDB.ExecuteNonQuery(sql.ToString());
        }
    }

    /// <summary>
    /// Zeroes the same line fields as ClearAllSalesOrderQty, but for a single line chosen by ID. It
    /// leaves the order's TotalAmount, Subtotal and ItemQuantity untouched. A null or empty ID does
    /// nothing.
    /// </summary>
    internal void ClearSelectedSalesOrderLineItemQty(string salesOrderLineItemId)
    {
        if (string.IsNullOrEmpty(salesOrderLineItemId) == false)
        {
            var sql = new StringBuilder();
            sql.Append("UPDATE ");
            sql.Append(SalesOrderLineItemDB.m_sTableName);
            sql.Append(" Set ");
            sql.Append("Quantity = '0.00', ");
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
            {
                sql.Append("SingleQty = '0.00', ");
            }
            sql.Append("BackOrderQty = '0.00', ");
            sql.Append("BackQtyResposeNote = '', ");
            sql.Append("Amount = '0.00' ");
            sql.Append("Where ");
            sql.Append(SalesOrderLineItemDB.m_sTableName);
            sql.Append($".ID In ('{salesOrderLineItemId}') ");
            sql.Append(";");
            SalesOrderLineItemDB.ExecuteNonQuery(sql.ToString());
        }
    }

    internal bool IsAllowAnyWareHouse()
    {
        if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_ANY_SITE))
            return true;
        return false;
    }

    /// <summary>
    /// Needs both options; IS_DEFAULT_SELECTION_ANY_SITE on its own returns false.
    /// </summary>
    internal bool IsDefaultSelAnyWareHouse()
    {
        if (IsAllowAnyWareHouse() && Radius360XGlobal.IsAllow(ClientOptionEnum.IS_DEFAULT_SELECTION_ANY_SITE))
            return true;
        return false;
    }

    /// <summary>
    /// Returns null when any-site isn't allowed or when GetUnspecifiedSite returns nothing.
    /// </summary>
    internal InventorySite? GetAnyWareHouse()
    {
        if (IsAllowAnyWareHouse())
        {
            var unspecifiedSite = GetUnspecifiedSite();
            if (unspecifiedSite != null)
                return unspecifiedSite;
        }
        return null;
    }

    /// <summary>
    /// Keeps the assignments whose AssignToObject equals tableName and inner-joins them to fields
    /// on CustomFieldId = ID. Only each field's ID and DataExtName are kept. Unmatched assignments
    /// are dropped, and a field assigned twice appears twice. AsOrdered keeps the DataExtName sort
    /// through the parallel query.
    /// </summary>
    internal ObservableCollection<CustomField> GetCustomFieldFilterList(string tableName)
    {
        var customeFieldsList = CustomFieldsAssignToDB.GetItems().Where(x => x.AssignToObject == tableName)
        .Join(CustomFieldDB.GetItems(),
            assigned => assigned.CustomFieldId,
            field => field.ID,
            (assigned, field) =>
                new CustomField
                {
                    ID = field.ID,
                    DataExtName = field.DataExtName,
                }).ToList().OrderBy(x => x.DataExtName).AsParallel().AsOrdered().ToObservableCollection();

        return customeFieldsList;
    }

    /// <summary>
    /// Returns demoimg.png for the DEMO login, when there is no client row, or when no logo folder
    /// exists. Otherwise it returns LandingPageLogo.png inside CompanyLogo/&lt;first client's
    /// upper-cased ID&gt; under the NativeService path. Only the folder is checked, not the file.
    /// </summary>
    public string GetLogoPath()
    {
        var service = new NativeService();
        string logoPath = "";
        var userName = Radius360XGlobal.GetLoginUserName();
        var clientObj = ClientDB.GetItems()?.FirstOrDefault();
        if (userName.Equals("DEMO"))
        {
            logoPath = "demoimg.png";
        }
        else if (clientObj != null)
        {
            if (service == null)
                service = new NativeService();
            var customLogoPath = Path.Combine(service.GetPath(), "CompanyLogo");
            string path = Path.Combine(customLogoPath, clientObj.ID.ToUpper());

            if (Directory.Exists(path))
            {
                logoPath = Path.Combine(path, "LandingPageLogo.png");
            }
            else
            {
                logoPath = "demoimg.png";
            }
        }
        else
        {
            logoPath = "demoimg.png";
        }
        return logoPath;
    }

    /// <summary>
    /// Loads one invoice header as a single flat row, with dates preformatted by strftime as
    /// MM-DD-YYYY. Shipping method, sales order, signature document and terms use left joins, so a
    /// missing match gives null columns. Customer and sales rep use inner joins, so an invoice
    /// missing either yields no row and the method returns null.
    /// </summary>
    internal SalesOrderPdf? GetInvoiceById(string invoiceId)
    {
        var sql = new StringBuilder();
        sql.Append("SELECT ");

        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".ID As InvoiceId, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".SalesOrderId As SalesOrderId, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".SalesRepId, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".CustomerId, ");
        sql.Append(CustomerDB.m_sTableName);
        sql.Append(".Name As CustomerName, ");
        sql.Append("strftime('%m-%d-%Y',  ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".Date) As Date,  ");
        sql.Append(ShippingMethodDB.m_sTableName);
        sql.Append(".Name As ShipMethodName, ");
        sql.Append(CustomerTermsDB.m_sTableName);
        sql.Append(".Name As TermName, ");
        sql.Append(SalesRepDB.m_sTableName);
        sql.Append(".SalesRepEntity As SalesRepEntity, ");
        sql.Append(SOIDocumentDB.m_sTableName);
        sql.Append(".SignatureBase64, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".PONumber As PONumber, ");
        sql.Append(SalesOrderDB.m_sTableName);
        sql.Append(".ReferenceNumber As SONumber, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".ReferenceNumber, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".AckNumber, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".RadiusInvoiceNumber As RadiusOrderNumber, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".ShippingAddress, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".BillingAddress, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".Amount As TotalAmount, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".Balance, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".Tax, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".TaxPercent, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".TaxItemId, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".TaxItem, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".Memo As RepNotes, ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".ProcessNotes, ");
        sql.Append("strftime('%m-%d-%Y',  ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".ShipDate) As ShipDate ");

        sql.Append(" FROM ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(" Left Join ");
        sql.Append(ShippingMethodDB.m_sTableName);
        sql.Append(" On ");
        sql.Append(ShippingMethodDB.m_sTableName);
        sql.Append(".ID= ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".ShipMethodId ");

        sql.Append(" Left Join ");
        sql.Append(SalesOrderDB.m_sTableName);
        sql.Append(" On ");
        sql.Append(SalesOrderDB.m_sTableName);
        sql.Append(".ID= ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".SalesOrderId ");

        sql.Append(" Left Join ");
        sql.Append(SOIDocumentDB.m_sTableName);
        sql.Append(" On ");
        sql.Append(SOIDocumentDB.m_sTableName);
        sql.Append(".ReferenceId = ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".Id ");

        sql.Append(" Left Join ");
        sql.Append(CustomerTermsDB.m_sTableName);
        sql.Append(" On ");
        sql.Append(CustomerTermsDB.m_sTableName);
        sql.Append(".Id = ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".TermsId ");


        sql.Append(" Join ");
        sql.Append(CustomerDB.m_sTableName);
        sql.Append(" On ");
        sql.Append(CustomerDB.m_sTableName);
        sql.Append(".ID= ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".CustomerId ");


        sql.Append(" Join ");
        sql.Append(SalesRepDB.m_sTableName);
        sql.Append(" On ");
        sql.Append(SalesRepDB.m_sTableName);
        sql.Append(".ID= ");
        sql.Append(InvoiceDB.m_sTableName);
        sql.Append(".SalesRepId ");

        sql.Append(" Where ");
        // The prefix is empty because this is the first WHERE condition; the ID filter follows
        // with And.
        sql.Append(IsDeleted0Col("", InvoiceDB.m_sTableName));

        // With an empty invoiceId there is no ID filter, and LIMIT 1 returns the first row that
        // passes IsDeleted0Col. LIMIT 1 also keeps a single row when several signature documents
        // match.
        if (!string.IsNullOrEmpty(invoiceId))
        {
            sql.Append(" And ");
            sql.Append(InvoiceDB.m_sTableName);
            sql.Append($".ID='{invoiceId.Replace("'", "''")}' ");
        }
        sql.Append(" LIMIT 1 ");
        sql.Append(";");
        return InvoiceDB.ExecuteCommand<SalesOrderPdf>(sql.ToString())?.FirstOrDefault();
    }

    /// <summary>
    /// Lists an invoice's lines in LineNumber order. The invoice ID and the IsDeleted0Col and
    /// IsActive1Col item conditions sit in the inner join's ON clause, so lines whose item fails
    /// them are dropped. A null invoiceId filters on InvoiceId = ''.
    /// </summary>
    internal List<BelraTro.Models.InvoiceFormGridProperty> GetInvoiceItemsByInvoiceId(string invoiceId)
    {
        var sql = new StringBuilder();
        sql.Append("SELECT ");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".ItemId As ItemId ,");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".Rate As Rate ,");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".Amount As Amount ,");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".Quantity As Quantity ,");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".LineNumber ,");
        sql.Append(UnitOfMeasureDB.m_sTableName);
        sql.Append(".Name As UOM ,");
        sql.Append(ItemDB.m_sTableName);
        sql.Append(".Name As Name ,");

        // When PartNumber is set, a description Widget with PartNumber A12 becomes "Widget BIN#
        // A12"; when it is null or empty, the description is left alone.
        sql.Append(" CASE WHEN ");
        sql.Append(ItemDB.m_sTableName);
        sql.Append(".PartNumber IsNull Or Item.PartNumber = '' ");
        sql.Append(" THEN ");
        sql.Append(ItemDB.m_sTableName);
        sql.Append(".SalesDescription ");
        sql.Append(" ELSE ");
        sql.Append(ItemDB.m_sTableName);
        sql.Append(".SalesDescription ");
        sql.Append(" || ' BIN# ' || ");
        sql.Append(ItemDB.m_sTableName);
        sql.Append(".PartNumber ");
        sql.Append(" END Description, ");

        // A line with no tax code gets null from the left join, and CASE on null falls to ELSE,
        // giving ''.
        sql.Append(" CASE WHEN ");
        sql.Append(SalesTaxCodeDB.m_sTableName);
        sql.Append(".IsTaxable ");
        sql.Append(" THEN ");
        sql.Append(" 'T' ");
        sql.Append(" ELSE ");
        sql.Append(" '' ");
        sql.Append(" END SalesTax, ");

        sql.Append(SalesTaxCodeDB.m_sTableName);
        sql.Append(".IsTaxable ");


        sql.Append(" FROM ");

        sql.Append(InvoiceLineItemDB.m_sTableName);

        sql.Append(" Join ");
        sql.Append(ItemDB.m_sTableName);
        sql.Append(" On ");
        sql.Append(ItemDB.m_sTableName);
        sql.Append(".Id = ");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".ItemId");
        sql.Append(" And ");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append($".InvoiceId ='{invoiceId?.Replace("'", "''")}'");
        sql.Append(IsDeleted0Col(" And ", ItemDB.m_sTableName));
        sql.Append(IsActive1Col(" And ", ItemDB.m_sTableName));

        // The unit of measure is matched on OverrideUOMSetId, not UnitOfMeasureId, and unmatched
        // lines keep a null UOM.
        sql.Append(" Left Join ");
        sql.Append(UnitOfMeasureDB.m_sTableName);
        sql.Append(" On ");
        sql.Append(UnitOfMeasureDB.m_sTableName);
        sql.Append(".ID = ");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".OverrideUOMSetId ");

        sql.Append(" Left Join ");
        sql.Append(SalesTaxCodeDB.m_sTableName);
        sql.Append(" On ");
        sql.Append(SalesTaxCodeDB.m_sTableName);
        sql.Append(".Id = ");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".SalesTaxCodeId");
        sql.Append(" Order By ");
        sql.Append(InvoiceLineItemDB.m_sTableName);
        sql.Append(".LineNumber ");

        sql.Append(";");
        return InvoiceLineItemDB.ExecuteCommand<InvoiceFormGridProperty>(sql.ToString());
    }
}
