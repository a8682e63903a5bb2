/*
 * Builds SQLite SELECT statements for invoice and sales order data, runs each one through a table
 * class's ExecuteCommand, and returns the rows mapped onto the model type the caller asks for.
 * Every method assembles its SQL in a StringBuilder, mostly from each table class's m_sTableName,
 * and then executes it in one call. Caller-supplied ids go into the SQL as quoted literals with
 * any single quotes doubled; they are not passed as parameters. The methods share no state and
 * need no call order. The sales order header query and the sales order line queries are separate
 * calls keyed by the same id.
 */
using static BelraTro.MainDefinitions;
using static BelraTro.MainLib;
using SQLite;
using BelraTro.Models;
namespace BelraTro
{
    public partial class Radius360Query : DynamicGrid
    {
        #region GET TABLE FUNCTIONS
        /// <summary>
        /// Returns the line items of one invoice, each with its item name, a display description
        /// and a tax flag. The query starts from the invoice line table and inner-joins Item, so a
        /// line is left out when its ItemId matches no Item row or the item fails the IsDeleted0Col
        /// and IsActive1Col fragments. When shouldPriceJoin is false, the PriceLevel and
        /// InventorySite joins are skipped, so lines are kept even when their PriceLevelId matches
        /// no price level.
        /// </summary>
        internal List<InvoiceFormGridProperty> GetInvoicesItem(string invoiceId, bool shouldPriceJoin = true)
        {
            System.Text.StringBuilder lStrQry = new System.Text.StringBuilder();
            // Each appended fragment carries its own leading or trailing spaces and commas. If one
            // is dropped while editing, two tokens fuse, for example a table name and a column,
            // and the statement fails to parse.
            lStrQry.Append("SELECT ");
            lStrQry.Append(InvoiceLineItemDB.m_sTableName);
            // Aliased columns reach the result under their alias. LineNumber, OverrideUOMSetId and
            // UnitOfMeasureId are not aliased, so they keep their plain column names.
            lStrQry.Append(".ItemId As ItemId ,");
            lStrQry.Append(InvoiceLineItemDB.m_sTableName);
            lStrQry.Append(".Rate As Rate ,");
            lStrQry.Append(InvoiceLineItemDB.m_sTableName);
            lStrQry.Append(".Amount As Amount ,");
            lStrQry.Append(InvoiceLineItemDB.m_sTableName);
            lStrQry.Append(".Quantity As Quantity ,");
            lStrQry.Append(InvoiceLineItemDB.m_sTableName);
            lStrQry.Append(".LineNumber ,");
            lStrQry.Append(InvoiceLineItemDB.m_sTableName);
            lStrQry.Append(".OverrideUOMSetId, ");
            lStrQry.Append(InvoiceLineItemDB.m_sTableName);
            lStrQry.Append(".UnitOfMeasureId, ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".Name As Name ,");
            // Description is SalesDescription alone when PartNumber is null or empty. Otherwise
            // the part number is appended after " BIN# ", so SalesDescription "Hex bolt" with
            // PartNumber "A12" becomes "Hex bolt BIN# A12". In SQLite, a NULL SalesDescription
            // makes the concatenated result NULL as well.
            lStrQry.Append(" CASE WHEN ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".PartNumber IsNull Or Item.PartNumber = '' ");
            lStrQry.Append(" THEN ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".SalesDescription ");
            lStrQry.Append(" ELSE ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".SalesDescription ");
            lStrQry.Append(" || ' BIN# ' || ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".PartNumber ");
            lStrQry.Append(" END Description, ");
            // SalesTax is 'T' only when the joined tax code's IsTaxable is true. A false value, or
            // a line with no matching tax code (the left join then yields NULL), falls to the ELSE
            // branch and gives ''. The raw IsTaxable value is selected next to it, so each row
            // carries both the letter and the value.
            lStrQry.Append(" CASE WHEN ");
            lStrQry.Append(SalesTaxCodeDB.m_sTableName);
            lStrQry.Append(".IsTaxable ");
            lStrQry.Append(" THEN ");
            lStrQry.Append(" 'T' ");
            lStrQry.Append(" ELSE ");
            lStrQry.Append(" '' ");
            lStrQry.Append(" END SalesTax, ");
            lStrQry.Append(SalesTaxCodeDB.m_sTableName);
            lStrQry.Append(".IsTaxable ");
            lStrQry.Append(" FROM ");
            lStrQry.Append(InvoiceLineItemDB.m_sTableName);
            lStrQry.Append(" Join ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".Id = ");
            lStrQry.Append(InvoiceLineItemDB.m_sTableName);
            lStrQry.Append(".ItemId");
            // The invoice filter sits in the ON clause of an inner join, so it limits the result
            // just as a WHERE condition would. Quotes in the id are doubled to keep the literal
            // closed, so ab'c is written as 'ab''c'. A null id is interpolated as nothing, so it
            // does not throw.
            lStrQry.Append(" And ");
            lStrQry.Append(InvoiceLineItemDB.m_sTableName);
            lStrQry.Append($".InvoiceId ='{invoiceId?.Replace("'", "''")}'");
            // Both fragments are appended with " And " into the Item join condition, so they
            // decide which lines survive the join.
            lStrQry.Append(IsDeleted0Col(" And ", ItemDB.m_sTableName));
            lStrQry.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
            // The left join keeps lines whose SalesTaxCodeId matches no tax code; their tax
            // columns come back NULL.
            lStrQry.Append(" Left Join ");
            lStrQry.Append(SalesTaxCodeDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(SalesTaxCodeDB.m_sTableName);
            lStrQry.Append(".Id = ");
            lStrQry.Append(InvoiceLineItemDB.m_sTableName);
            lStrQry.Append(".SalesTaxCodeId");
            // None of the selected columns come from PriceLevel or InventorySite. The inner join
            // on PriceLevel drops lines whose PriceLevelId matches no row. The left join on
            // InventorySite keeps each line, because its filter fragments sit inside the ON
            // clause.
            if (shouldPriceJoin)
            {
                lStrQry.Append(" Join ");
                lStrQry.Append(PriceLevelDB.m_sTableName);
                lStrQry.Append(" On ");
                lStrQry.Append(PriceLevelDB.m_sTableName);
                lStrQry.Append(".ID = ");
                lStrQry.Append(InvoiceLineItemDB.m_sTableName);
                lStrQry.Append(".PriceLevelId ");
                lStrQry.Append(" Left Join ");
                lStrQry.Append(InventorySiteDB.m_sTableName);
                lStrQry.Append(" On ");
                lStrQry.Append(InventorySiteDB.m_sTableName);
                lStrQry.Append(".ID= ");
                lStrQry.Append(InvoiceLineItemDB.m_sTableName);
                lStrQry.Append(".InventorySiteId");
                lStrQry.Append(IsDeleted0Col(" And ", InventorySiteDB.m_sTableName));
                lStrQry.Append(IsActive1Col(" And ", InventorySiteDB.m_sTableName));
            }
            // Without an Order By, SQLite gives no guaranteed row order, so sorting on LineNumber
            // is what fixes the order of the returned lines.
            lStrQry.Append(" Order By ");
            lStrQry.Append(InvoiceLineItemDB.m_sTableName);
            lStrQry.Append(".LineNumber ");
            lStrQry.Append(";");
            return InvoiceLineItemDB.ExecuteCommand<InvoiceFormGridProperty>(lStrQry.ToString());
        }

        /// <summary>
        /// Returns the line items of one sales order in the same InvoiceFormGridProperty shape that
        /// GetInvoicesItem uses, with the same Description and SalesTax expressions. Unlike that
        /// method, it also selects SalesOrderId, does not select LineNumber, always joins
        /// PriceLevel and InventorySite, and runs through SalesOrderDB.ExecuteCommand.
        /// </summary>
        internal List<InvoiceFormGridProperty> GetPreInvoicesItem(string salesOrderId)
        {
            System.Text.StringBuilder lStrQry = new System.Text.StringBuilder();
            lStrQry.Append("SELECT ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".ItemId As ItemId ,");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".SalesOrderId, ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".Rate As Rate ,");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".Amount As Amount ,");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".Quantity As Quantity ,");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".UnitOfMeasureId ,");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".OverrideUOMSetId,");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".Name As Name ,");
            // These CASE expressions match those in GetInvoicesItem, so a given item gets the same
            // description and tax letter in both result sets.
            lStrQry.Append(" CASE WHEN ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".PartNumber IsNull Or Item.PartNumber = '' ");
            lStrQry.Append(" THEN ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".SalesDescription ");
            lStrQry.Append(" ELSE ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".SalesDescription ");
            lStrQry.Append(" || ' BIN# ' || ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".PartNumber ");
            lStrQry.Append(" END Description, ");
            lStrQry.Append(" CASE WHEN ");
            lStrQry.Append(SalesTaxCodeDB.m_sTableName);
            lStrQry.Append(".IsTaxable ");
            lStrQry.Append(" THEN ");
            lStrQry.Append(" 'T' ");
            lStrQry.Append(" ELSE ");
            lStrQry.Append(" '' ");
            lStrQry.Append(" END SalesTax, ");
            lStrQry.Append(SalesTaxCodeDB.m_sTableName);
            lStrQry.Append(".IsTaxable ");
            lStrQry.Append(" FROM ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(" Join ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".Id = ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".ItemId");
            // Item filters go into the Item join condition here too. The sales order filter itself
            // comes later, in the PriceLevel join.
            lStrQry.Append(IsDeleted0Col(" And ", ItemDB.m_sTableName));
            lStrQry.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
            lStrQry.Append(" Left Join ");
            lStrQry.Append(SalesTaxCodeDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(SalesTaxCodeDB.m_sTableName);
            lStrQry.Append(".Id = ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".SalesTaxCodeId");

            lStrQry.Append(" Left Join ");
            lStrQry.Append(UnitOfMeasureDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(UnitOfMeasureDB.m_sTableName);
            lStrQry.Append(".ID = ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".UnitOfMeasureId ");

            // The sales order filter is attached to this inner PriceLevel join. With inner joins,
            // the effect is the same as a WHERE condition, and a line whose PriceLevelId matches
            // no price level is dropped.
            lStrQry.Append(" Join ");
            lStrQry.Append(PriceLevelDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(PriceLevelDB.m_sTableName);
            lStrQry.Append(".ID = ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".PriceLevelId ");
            lStrQry.Append(" And ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append($".SalesOrderId ='{salesOrderId?.Replace("'", "''")}'");
            lStrQry.Append(" Left Join ");
            lStrQry.Append(InventorySiteDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(InventorySiteDB.m_sTableName);
            lStrQry.Append(".ID= ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".InventorySiteId");
            lStrQry.Append(IsDeleted0Col(" And ", InventorySiteDB.m_sTableName));
            lStrQry.Append(IsActive1Col(" And ", InventorySiteDB.m_sTableName));
            // The rows are ordered by LineNumber even though that column is not selected; SQLite
            // allows this.
            lStrQry.Append(" Order By ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".LineNumber ");
            lStrQry.Append(";");
            return SalesOrderDB.ExecuteCommand<InvoiceFormGridProperty>(lStrQry.ToString());
        }

        /// <summary>
        /// Reads the header of one sales order. This covers customer and rep, formatted dates,
        /// shipping method, terms, order and reference numbers, addresses, tax fields, notes, and a
        /// total taken from the supplementary table. It returns null when ExecuteCommand yields no
        /// list or no order qualifies.
        /// </summary>
        internal SalesOrderPdf GetPreInvoiceOrderPdf(string SalesOrderId)
        {
            System.Text.StringBuilder lStrQry = new System.Text.StringBuilder();
            lStrQry.Append("SELECT ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".ID As SalesOrderId, ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".SalesRepId, ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".CustomerId, ");
            lStrQry.Append(CustomerDB.m_sTableName);
            lStrQry.Append(".Name As CustomerName, ");
            // strftime rewrites the stored Date as month-day-year separated by dashes and keeps
            // the alias Date. SQLite returns NULL for a stored value it cannot read as a date, and
            // ShipDate below is formatted the same way.
            lStrQry.Append("strftime('%m-%d-%Y',  ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".Date) As Date,  ");
            lStrQry.Append(ShippingMethodDB.m_sTableName);
            lStrQry.Append(".Name As ShipMethodName, ");
            lStrQry.Append(CustomerTermsDB.m_sTableName);
            lStrQry.Append(".Name As TermName, ");
            lStrQry.Append(SalesRepDB.m_sTableName);
            lStrQry.Append(".SalesRepEntity As SalesRepEntity, ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".PONumber As PONumber , ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".ReferenceNumber As SONumber, ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".RadiusOrderNumber, ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".ShippingAddress, ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".BillingAddress, ");
            // TotalAmount is LoadedTotalAmount from SalesOrderSupTbl, not a column of the sales
            // order itself. Because that table is left-joined, an order with no matching
            // supplementary row is still returned, with TotalAmount NULL.
            lStrQry.Append(SalesOrderSupTblDB.m_sTableName);
            lStrQry.Append(".LoadedTotalAmount As TotalAmount, ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".Tax, ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".TaxPercent, ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".TaxItemId, ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".TaxItem, ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".RepNotes, ");
            lStrQry.Append("strftime('%m-%d-%Y',  ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".ShipDate) As ShipDate ");
            lStrQry.Append(" FROM ");
            lStrQry.Append(SalesOrderDB.m_sTableName);

            lStrQry.Append(" Left Join ");
            lStrQry.Append(ShippingMethodDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(ShippingMethodDB.m_sTableName);
            lStrQry.Append(".ID= ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".ShipMethodId "); 
            lStrQry.Append(" Left Join ");
            lStrQry.Append(SalesOrderSupTblDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(SalesOrderSupTblDB.m_sTableName);
            lStrQry.Append(".SalesOrderId = ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".Id "); 
            // This IsDeleted0Col fragment belongs to the left join's ON clause. It decides whether
            // a supplementary row is matched, but it never removes the order.
            lStrQry.Append(IsDeleted0Col(" And ", SalesOrderSupTblDB.m_sTableName));

            lStrQry.Append(" Left Join ");
            lStrQry.Append(CustomerTermsDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(CustomerTermsDB.m_sTableName);
            lStrQry.Append(".Id = ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".TermsId ");

            // Customer and SalesRep are inner joins. An order whose CustomerId or SalesRepId
            // matches no row is not returned, so the method gives null for that id.
            lStrQry.Append(" Join ");
            lStrQry.Append(CustomerDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(CustomerDB.m_sTableName);
            lStrQry.Append(".ID= ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".CustomerId ");

            lStrQry.Append(" Join ");
            lStrQry.Append(SalesRepDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(SalesRepDB.m_sTableName);
            lStrQry.Append(".ID= ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".SalesRepId ");
            // IsDeleted0Col gets an empty prefix because it is the first condition after Where;
            // the id condition that may follow supplies its own " And ".
            lStrQry.Append(" Where ");
            lStrQry.Append(IsDeleted0Col("", SalesOrderDB.m_sTableName));
            // With a null or empty id, no id condition is added. LIMIT 1 then returns whichever
            // qualifying order SQLite reads first, since the query has no Order By.
            if (!string.IsNullOrEmpty(SalesOrderId))
            {
                lStrQry.Append(" And ");
                lStrQry.Append(SalesOrderDB.m_sTableName);
                lStrQry.Append($".Id='{SalesOrderId.Replace("'", "''")}' ");
            }
            lStrQry.Append(" LIMIT 1 ");
            lStrQry.Append(";");
            List<SalesOrderPdf> lLstSalesOrder = SalesOrderDB.ExecuteCommand<SalesOrderPdf>(lStrQry.ToString());
            // This check covers ExecuteCommand giving back no list at all. An empty list is
            // handled by FirstOrDefault, which then returns null.
            if (lLstSalesOrder == null)
            {
                return null;
            }
            return lLstSalesOrder.FirstOrDefault();
        }

        /// <summary>
        /// Returns a sales order's lines as recorded in SOLineItemSupTbl, using loaded quantities
        /// and rates, with names, descriptions and tax flags built as in the other line queries,
        /// mapped onto SalesOrderInvoice.
        /// </summary>
        internal List<SalesOrderInvoice> GetPreInvoicesItemPdf(string salesOrderId)
        {
            System.Text.StringBuilder lStrQry = new System.Text.StringBuilder();
            lStrQry.Append("SELECT ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".ItemId As ItemId ,");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".SalesOrderId, ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            // Rate and Amount come from the loading columns, not from the order line. Amount is
            // computed here as LoadingRate times LoadingQty, so a rate of 2.5 and a quantity of 4
            // give 10.
            lStrQry.Append(".LoadingRate As Rate ,");
            lStrQry.Append(" (");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".LoadingRate * ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".LoadingQty ) As Amount ,");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".LoadingQty As Quantity ,");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            // The delivery unit columns are aliased to UnitOfMeasureId and OverrideUOMSetId, so
            // these rows use the same column names as the other line queries.
            lStrQry.Append(".DeliveryUnitOfMeasureId As UnitOfMeasureId ,");

            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".DeliveryOverrideUOMSetId As OverrideUOMSetId,");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".Name As Name ,");

            // UOMName comes from the left join on DeliveryUnitOfMeasureId further down. It is NULL
            // when that id matches no unit.
            lStrQry.Append(UnitOfMeasureDB.m_sTableName);
            lStrQry.Append(".Name As UOMName ,");
            lStrQry.Append(" CASE WHEN ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".PartNumber IsNull Or Item.PartNumber = '' ");
            lStrQry.Append(" THEN ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".SalesDescription ");
            lStrQry.Append(" ELSE ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".SalesDescription ");
            lStrQry.Append(" || ' BIN# ' || ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".PartNumber ");
            lStrQry.Append(" END Description, ");
            lStrQry.Append(" CASE WHEN ");
            lStrQry.Append(SalesTaxCodeDB.m_sTableName);
            lStrQry.Append(".IsTaxable ");
            lStrQry.Append(" THEN ");
            lStrQry.Append(" 'T' ");
            lStrQry.Append(" ELSE ");
            lStrQry.Append(" '' ");
            lStrQry.Append(" END SalesTax, ");
            lStrQry.Append(SalesTaxCodeDB.m_sTableName);
            lStrQry.Append(".IsTaxable ");
            lStrQry.Append(" FROM ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(" Join ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".Id = ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".ItemId");
            lStrQry.Append(IsDeleted0Col(" And ", ItemDB.m_sTableName));
            lStrQry.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
            // Each supplementary row is matched to its sales order line on three columns at once:
            // SalesOrderId, ItemId and SalesOrderLineItemId. A row whose ItemId differs from its
            // linked line's ItemId finds no match and is dropped. So is any row that fails either
            // IsDeleted0Col fragment.
            lStrQry.Append(" Join ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".SalesOrderId = ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".SalesOrderId");
            lStrQry.Append(" And ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".ItemId = ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".ItemId");
            lStrQry.Append(" And ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".Id = ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".SalesOrderLineItemId");
            lStrQry.Append(IsDeleted0Col(" And ", SOLineItemSupTblDB.m_sTableName));
            lStrQry.Append(IsDeleted0Col(" And ", SalesOrderLineItemDB.m_sTableName));
            // The tax code and the inventory site are looked up through the sales order line, not
            // the supplementary row.
            lStrQry.Append(" Left Join ");
            lStrQry.Append(SalesTaxCodeDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(SalesTaxCodeDB.m_sTableName);
            lStrQry.Append(".Id = ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".SalesTaxCodeId");

            lStrQry.Append(" Left Join ");
            lStrQry.Append(UnitOfMeasureDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(UnitOfMeasureDB.m_sTableName);
            lStrQry.Append(".ID = ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".DeliveryUnitOfMeasureId ");

            // The PriceLevel join uses the supplementary row's PriceLevelId and carries the sales
            // order filter. As inner join conditions, both act like WHERE conditions.
            lStrQry.Append(" Join ");
            lStrQry.Append(PriceLevelDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(PriceLevelDB.m_sTableName);
            lStrQry.Append(".ID = ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".PriceLevelId ");
            lStrQry.Append(" And ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append($".SalesOrderId ='{salesOrderId?.Replace("'", "''")}'");
            lStrQry.Append(" Left Join ");
            lStrQry.Append(InventorySiteDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(InventorySiteDB.m_sTableName);
            lStrQry.Append(".ID= ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".InventorySiteId");
            lStrQry.Append(IsDeleted0Col(" And ", InventorySiteDB.m_sTableName));
            lStrQry.Append(IsActive1Col(" And ", InventorySiteDB.m_sTableName));
            // Rows follow the sales order line's LineNumber, the same ordering column that
            // GetPreInvoicesItem uses for that order.
            lStrQry.Append(" Order By ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".LineNumber ");
            lStrQry.Append(";");
            return SOLineItemSupTblDB.ExecuteCommand<SalesOrderInvoice>(lStrQry.ToString());
        }

        /// <summary>
        /// Returns the payment applications recorded against one sales order. There is one row per
        /// ReceivePaymentApplyTo entry, carrying its sequence, reference and amount together with
        /// the parent payment's method name and adjustment fields. A payment with several apply-to
        /// entries appears once per entry, and a payment with none is not listed, because that join
        /// is inner.
        /// </summary>
        internal List<PaymentReceiveGridProperty> GetOrderPaymentReceive(int from, int pageSize, string salesOrderId, bool isAll = false)
        {
            System.Text.StringBuilder lStrQry = new System.Text.StringBuilder();
            lStrQry.Append("SELECT ");
            lStrQry.Append(ReceivePaymentDB.m_sTableName);
            lStrQry.Append(".Id As ReceivePaymentId, ");
            lStrQry.Append(ReceivePaymentDB.m_sTableName);
            lStrQry.Append(".PaymentMethodId, ");
            lStrQry.Append(ReceivePaymentDB.m_sTableName);
            lStrQry.Append(".CustomerId, ");
            lStrQry.Append(ReceivePaymentApplyToDB.m_sTableName);
            lStrQry.Append(".Sequence As SrNumber, ");
            lStrQry.Append(ReceivePaymentApplyToDB.m_sTableName);
            lStrQry.Append(".RefNumber As Ref, ");
            lStrQry.Append(ReceivePaymentDB.m_sTableName);
            lStrQry.Append(".AdjNote As AdjustNote, ");
            lStrQry.Append(ReceivePaymentDB.m_sTableName);
            lStrQry.Append(".AdjAmount As AdjustAmount, ");
            lStrQry.Append(PaymentMethodDB.m_sTableName);
            lStrQry.Append(".Name As ModeOfPayment, ");
            lStrQry.Append(ReceivePaymentApplyToDB.m_sTableName);
            lStrQry.Append(".Amount As Amount ");
            lStrQry.Append(" FROM ");
            lStrQry.Append(ReceivePaymentDB.m_sTableName);

            lStrQry.Append(" Join ");
            lStrQry.Append(ReceivePaymentApplyToDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(ReceivePaymentApplyToDB.m_sTableName);
            lStrQry.Append(".ReceivePaymentId= ");
            lStrQry.Append(ReceivePaymentDB.m_sTableName);
            lStrQry.Append(".ID ");

            // The inner join on PaymentMethod drops payments whose PaymentMethodId matches no
            // method or whose method fails the appended fragments.
            lStrQry.Append(" Join ");
            lStrQry.Append(PaymentMethodDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(PaymentMethodDB.m_sTableName);
            lStrQry.Append(".ID= ");
            lStrQry.Append(ReceivePaymentDB.m_sTableName);
            lStrQry.Append(".PaymentMethodId ");
            lStrQry.Append(IsDeleted0Col(" And ", PaymentMethodDB.m_sTableName));
            lStrQry.Append(IsActive1Col(" And ", PaymentMethodDB.m_sTableName));
            lStrQry.Append(IsActive1Col(" And ", PaymentMethodDB.m_sTableName));
            // The filter is on the payment row's own SalesOrderId, not on the apply-to entries.
            // Quotes in the id are doubled as in the other queries.
            lStrQry.Append(" Where ");
            lStrQry.Append(ReceivePaymentDB.m_sTableName);
            lStrQry.Append($".SalesOrderId = '{salesOrderId?.Replace("'", "''")}' ");
            // Unless isAll is set, the result is one page. from is a row offset, not a page
            // number, so from 20 with pageSize 10 returns the 21st to 30th rows. Both values are
            // ints appended as text, so they need no quoting. When isAll is true, from and
            // pageSize are ignored.
            if (!isAll)
            {
                lStrQry.Append(" LIMIT ");
                lStrQry.Append(pageSize);
                lStrQry.Append(" OFFSET ");
                lStrQry.Append(from);
            }
            lStrQry.Append(";");
            return ReceivePaymentDB.ExecuteCommand<PaymentReceiveGridProperty>(lStrQry.ToString());
        }

        /// <summary>
        /// Lists sales order lines together with their supplementary delivery rows and item names.
        /// validateType chooses which lines count as needing a quantity or price note.
        /// </summary>
        public List<DeliveryGridProperty> ValidateDeliverItem(string salesOrderId, string validateType)
        {
            System.Text.StringBuilder lStrQry = new System.Text.StringBuilder();
            lStrQry.Append("SELECT ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".Id As Id, ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".IsFree, ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".Name, ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);

            // Price and DeliveredRate both read DeliveredRate, while OrderRate reads LoadingRate,
            // so a row carries both the loaded rate and the delivered rate for comparison.
            lStrQry.Append(".SalesOrderLineItemId As SalesOrderLineItemId, ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".DeliveryQuantityNotes, ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".DeliveryPriceNotes, ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".OrderQty, ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".LoadingQty, ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".DeliveredRate As Price, ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".LoadingRate As OrderRate, ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".DeliveredRate, ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".DeliveredQty ");
            lStrQry.Append(" FROM ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(" Join ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".SalesOrderId= ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".ID ");
            lStrQry.Append(" Join ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".SalesOrderId= ");
            lStrQry.Append(SalesOrderDB.m_sTableName);
            lStrQry.Append(".ID ");
            lStrQry.Append(" And ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".SalesOrderLineItemId= ");
            lStrQry.Append(SalesOrderLineItemDB.m_sTableName);
            lStrQry.Append(".ID ");
            // These fragments and the optional order id are all part of the supplementary join's
            // ON clause. Because the join is inner, they filter the result as WHERE conditions
            // would.
            lStrQry.Append(IsDeleted0Col(" And ", SOLineItemSupTblDB.m_sTableName));
            lStrQry.Append(IsActive1Col(" And ", SOLineItemSupTblDB.m_sTableName));
            // With a null or empty salesOrderId, no order condition is added and lines of every
            // sales order are returned.
            if (!string.IsNullOrEmpty(salesOrderId))
            {
                lStrQry.Append(" And ");
                lStrQry.Append(SalesOrderDB.m_sTableName);
                lStrQry.Append($".ID = '{salesOrderId.Replace("'", "''")}'");
            }

            lStrQry.Append(" Join ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(" On ");
            lStrQry.Append(ItemDB.m_sTableName);
            lStrQry.Append(".ID= ");
            lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
            lStrQry.Append(".ItemId ");
            // "DeliveryQuantityNotes" keeps rows that already have a quantity note or whose
            // delivered quantity differs from the loaded one. LoadingQty 10 with DeliveredQty 8
            // qualifies; 10 with 10 and no note does not. The note test needs text that is neither
            // NULL nor ''. In SQLite, a NULL on either side of != makes that comparison NULL, so
            // such a row is kept only when it has a note.
            if (validateType == "DeliveryQuantityNotes")
            {
                lStrQry.Append(" Where ");
                lStrQry.Append(" ( ");
                lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
                lStrQry.Append(".DeliveryQuantityNotes <> '' ");
                lStrQry.Append(" And ");
                lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
                lStrQry.Append(".DeliveryQuantityNotes IS NOT NULL ");
                lStrQry.Append(" ) ");
                lStrQry.Append(" Or ");
                lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
                lStrQry.Append(".DeliveredQty != ");
                lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
                lStrQry.Append(".LoadingQty ");
            }
            else if (validateType == "DeliveryPriceNotes")
            {
                // "DeliveryPriceNotes" applies the same test to the price note and to
                // DeliveredRate against LoadingRate. Any other validateType, compared
                // case-sensitively, adds no Where, so every joined line is returned.
                lStrQry.Append(" Where ");
                lStrQry.Append(" ( ");
                lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
                lStrQry.Append(".DeliveryPriceNotes <> '' ");
                lStrQry.Append(" And ");
                lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
                lStrQry.Append(".DeliveryPriceNotes IS NOT NULL ");
                lStrQry.Append(" ) ");
                lStrQry.Append(" Or ");
                lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
                lStrQry.Append(".DeliveredRate != ");
                lStrQry.Append(SOLineItemSupTblDB.m_sTableName);
                lStrQry.Append(".LoadingRate ");
            }

            lStrQry.Append(";");
            return SOLineItemSupTblDB.ExecuteCommand<DeliveryGridProperty>(lStrQry.ToString());
        }

        /// <summary>
        /// Returns the id and name of each payment method that passes the IsDeleted0Col and
        /// IsActive1Col fragments. The order is whatever SQLite reads first, since no Order By is
        /// given.
        /// </summary>
        public List<MasterMod> GetPaymentMethod()
        {
            System.Text.StringBuilder lStrQry = new System.Text.StringBuilder();
            lStrQry.Append("SELECT ");
            lStrQry.Append(PaymentMethodDB.m_sTableName);
            lStrQry.Append(".ID As Id, ");
            lStrQry.Append(PaymentMethodDB.m_sTableName);
            lStrQry.Append(".Name ");
            lStrQry.Append(" FROM ");
            lStrQry.Append(PaymentMethodDB.m_sTableName);

            lStrQry.Append(" Where ");
            // The first condition after Where takes an empty prefix so the clause does not begin
            // with And; the next one adds its own.
            lStrQry.Append(IsDeleted0Col("", PaymentMethodDB.m_sTableName));
            lStrQry.Append(IsActive1Col(" And ", PaymentMethodDB.m_sTableName));
            lStrQry.Append(";");
            return PaymentMethodDB.ExecuteCommand<MasterMod>(lStrQry.ToString());
        }
        #endregion
    }
}
