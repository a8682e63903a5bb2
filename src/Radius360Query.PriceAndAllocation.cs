/*
 * Computes and stores money and quantity totals for sales orders, looks up customer price lists
 * and catalog prices, works out how many units a rep may sell under allocation rules, and fills in
 * tax lines. Most of this is done by building SQL text, which uses SQLite functions such as
 * strftime and printf, and running it through the shared table objects on MainLib and
 * MainDefinitions. Every id this code places into query text has its single quotes doubled before
 * it is wrapped in quotes. GetAllocatedQty drives the allocation path: it calls GetAllocation to
 * decide between a customer allocation and a rep allocation, then calls CheckAllocateQty for one
 * allocation or GetTotalAllocatedQtyByProduct for the pooled case. The tax methods write their
 * results into the SalesTax objects they are given and return the enlarged subtotal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text;

using Microsoft.Maui.Controls;
using BelraTro.Helpers;
using BelraTro.Models;

/// <summary>
/// Summary description for Radius360Query
/// </summary>
namespace BelraTro
{
    public partial class Radius360Query : DynamicGrid
    {
        #region Public Methods

        /// <summary>
        /// Method to Update the Order Record TotalAmount
        /// </summary>
        /// <param name="salesOrder"></param>
        public void UpdateSalesOrderTotalAmount(SalesOrder salesOrder, double sT, double taxPercent)
        {
            // Only this order's lines with IsDeleted 0 are read; a null order ID leaves the quoted
            // literal empty.
            string sSQL = $"SELECT Rate , Quantity, BackOrderQty, SingleRate, SingleQty, QtyPerCase  From SalesOrderLineItem Where SalesOrderId='{salesOrder.ID?.Replace("'", "''")}' And IsDeleted= 0;";

            IEnumerable<SalesOrderLineItem>? lstLineItem = null;
            // With ENABLE_FAMILY_AUTOMATION on, a line also qualifies when only loose single units
            // were ordered; otherwise it needs a case quantity or back-order quantity above zero.
            // Back-order-only lines are kept, so they add to ItemCount but add Rate x 0 to the
            // subtotal.
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
            {
                // The Where is deferred, so each Sum and Count below re-applies the filter to what
                // ExecuteCommand returned rather than issuing a new query.
                lstLineItem = MainLib.SalesOrderLineItemDB.ExecuteCommand<SalesOrderLineItem>(sSQL).Where(x => x.Quantity > 0 || x.BackOrderQty > 0 || x.SingleQty > 0);
            }
            else
            {
                lstLineItem = MainLib.SalesOrderLineItemDB.ExecuteCommand<SalesOrderLineItem>(sSQL).Where(x => x.Quantity > 0 || x.BackOrderQty > 0);
            }

            if (lstLineItem != null)
            {
                double subTotal;
                if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                {
                    // Example: Rate 10, Quantity 3, SingleRate 1.5 and SingleQty 4 give 30 + 6 =
                    // 36 for that line.
                    subTotal = lstLineItem.Sum(x => (x.Rate * x.Quantity) + (x.SingleRate * x.SingleQty));
                }
                else
                {
                    subTotal = lstLineItem.Sum(x => (x.Rate * x.Quantity));
                }

                // Subtotal and tax are rounded separately first, and the total is the rounded sum
                // of those rounded parts, so the stored total matches the two stored values.
                salesOrder.Subtotal = Math.Round(subTotal, Radius360XGlobal.GetTotalRoundUpDigit());
                // sT is tax the caller has already worked out; it is only rounded here and is not
                // recomputed from the lines.
                salesOrder.Tax = Math.Round(sT, Radius360XGlobal.GetTotalRoundUpDigit());
                salesOrder.TotalAmount = Math.Round(salesOrder.Subtotal + salesOrder.Tax, Radius360XGlobal.GetTotalRoundUpDigit());
                salesOrder.TaxPercent = taxPercent;
                salesOrder.ItemCount = lstLineItem.Count();

                if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                {
                    // Cases are converted to units, so Quantity 3 with QtyPerCase 12 plus
                    // SingleQty 4 stores 40; without the option only the case quantities are
                    // summed.
                    salesOrder.ItemQuantity = lstLineItem.Sum(x => (x.Quantity * x.QtyPerCase + x.SingleQty));
                }
                else
                {
                    salesOrder.ItemQuantity = lstLineItem.Sum(x => x.Quantity);
                }

                // update record
                MainLib.SalesOrderDB.UpdateItem(salesOrder);
            }
        }

        /// <summary>
        /// Counts the line-item rows for one order. No IsDeleted condition is added, so flagged
        /// rows are counted as well, unlike in UpdateSalesOrderTotalAmount.
        /// </summary>
        public int GetSalesOrderItemCount(string salesOrderId)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("SELECT Count(ID) FROM ");
            sb.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
            sb.Append(" Where ");
            if (!string.IsNullOrEmpty(salesOrderId))
            {
                sb.Append(MainLib.SalesOrderLineItemDB.m_sTableName);
                sb.Append($".SalesOrderId = '{salesOrderId.Replace("'", "''")}' ");
            }
            sb.Append(";");

            // The second argument repeats the selected expression text Count(ID); keep the two in
            // step if the SELECT changes.
            return MainLib.SalesOrderLineItemDB.ExecuteSingleIntColumnRow(sb.ToString(), "Count(ID)");
        }

        /// <summary>
        /// Method to Update the SOSupTbl Record TotalAmount
        /// </summary>
        /// <param name="salesOrderSupTblId"></param>
        public void UpdateSalesOrderSupTblTotalAmount(string salesOrderSupTblId)
        {
            // A null or empty id does nothing; the header is neither loaded nor saved.
            if (!string.IsNullOrEmpty(salesOrderSupTblId))
            {
                SalesOrderSupTbl salesOrderSupTbl = MainDefinitions.SalesOrderSupTblDB.GetItem(salesOrderSupTblId);

                // Only line rows linked to this header whose IsDeleted equals "0" are used.
                IEnumerable<SOLineItemSupTbl>? lstSupTblLineItems = MainDefinitions.SOLineItemSupTblDB.GetItemsFromIdOfTwoField("SalesOrderSupId", salesOrderSupTblId, "IsDeleted", "0");
                if (lstSupTblLineItems != null)
                {
                    // Each line adds DeliveredQty x DeliveredRate, e.g. 5 x 2.4 = 12; if an empty
                    // sequence comes back, both delivered totals become 0 and are saved.
                    double subTotal = lstSupTblLineItems.Sum(x => (x.DeliveredQty * x.DeliveredRate));

                    salesOrderSupTbl.DeliveredTotalAmount = Math.Round((subTotal), Radius360XGlobal.GetTotalRoundUpDigit());
                    // The delivered quantity is stored as the plain sum, without the rounding
                    // applied to the amount.
                    salesOrderSupTbl.DeliveredTotalQuantity = lstSupTblLineItems.Sum(x => x.DeliveredQty);

                    // update record
                    MainDefinitions.SalesOrderSupTblDB.UpdateItem(salesOrderSupTbl);
                }
            }
        }

        /// <summary>
        /// Method to Get the customer's price list
        /// </summary>
        /// <returns></returns>
        public List<GridProperty> GetCustomerPriceList(string customerId)
        {
            // Builds one joined query whose column aliases are what ExecuteCommand<GridProperty>
            // receives, so renaming an alias changes which result column reaches the grid rows.
            StringBuilder sb = new StringBuilder();

            sb.Append("SELECT ");
            sb.Append(MainDefinitions.PriceLevelDB.m_sTableName);
            sb.Append(".Name As PriceLevelName, ");
            sb.Append(MainLib.CustomerPriceListDB.m_sTableName);
            sb.Append(".CustomerLastSoldPrice As Rate, ");
            // Column6 shows the last modification time as month/day/year text.
            sb.Append("strftime('%m/%d/%Y',");
            sb.Append(MainLib.CustomerPriceListDB.m_sTableName);
            sb.Append(".TimeModified) As Column6, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".Name, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".FullName As Column2, ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".SalesDescription As ProductInfo, ");
            // Column4 is made of the unit text, then "- $", then the last sold price printed with
            // roundUpDigit decimals. It uses the related-unit abbreviation unless that is null or
            // empty, in which case it falls back to the unit-of-measure name. Example:
            // abbreviation CS, price 12.5 and two digits give CS- $12.50.
            sb.Append(" CASE WHEN ");
            sb.Append(MainDefinitions.UnitOfMeasureRelatedUnitDB.m_sTableName);
            sb.Append(".Abbreviation IsNull Or UnitOfMeasureRelatedUnit.Abbreviation = '' ");
            sb.Append(" THEN ");
            sb.Append(MainDefinitions.UnitOfMeasureDB.m_sTableName);
            sb.Append(".Name ");
            sb.Append(" ||");
            sb.Append("'- $'");
            sb.Append("|| ");
            sb.Append($" Printf('%.{Radius360XGlobal.roundUpDigit}f',");
            sb.Append(MainLib.CustomerPriceListDB.m_sTableName);
            sb.Append(".CustomerLastSoldPrice) ");
            sb.Append(" ELSE ");
            sb.Append(MainDefinitions.UnitOfMeasureRelatedUnitDB.m_sTableName);
            sb.Append(".Abbreviation ");
            sb.Append(" ||");
            sb.Append("'- $'");
            sb.Append("|| ");
            sb.Append($" Printf('%.{Radius360XGlobal.roundUpDigit}f',");
            sb.Append(MainLib.CustomerPriceListDB.m_sTableName);
            sb.Append(".CustomerLastSoldPrice ) ");
            sb.Append(" END Column4 ");
            sb.Append(" FROM  ");
            sb.Append(MainLib.CustomerPriceListDB.m_sTableName);
            sb.Append(" JOIN ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(" On ");
            sb.Append(MainDefinitions.ItemDB.m_sTableName);
            sb.Append(".Id = ");
            sb.Append(MainLib.CustomerPriceListDB.m_sTableName);
            sb.Append(".ItemId");

            // These helper conditions follow the ON clause directly, so they become part of the
            // Item join condition, and price rows whose item fails them drop out of the result.
            sb.Append(IsDeleted0Col("And", MainDefinitions.ItemDB.m_sTableName));
            sb.Append(IsActive1Col("And", MainDefinitions.ItemDB.m_sTableName));

            sb.Append(" JOIN ");
            sb.Append(MainDefinitions.PriceLevelDB.m_sTableName);
            sb.Append(" On ");
            sb.Append(MainDefinitions.PriceLevelDB.m_sTableName);
            sb.Append(".Id = ");
            sb.Append(MainLib.CustomerPriceListDB.m_sTableName);
            sb.Append(".PriceLevelId");

            // This is an inner join on OverrideUOMSetId, so a price row with no matching
            // unit-of-measure record is left out entirely.
            sb.Append(" JOIN ");
            sb.Append(MainDefinitions.UnitOfMeasureDB.m_sTableName);
            sb.Append(" On ");
            sb.Append(MainDefinitions.UnitOfMeasureDB.m_sTableName);
            sb.Append(".Id = ");
            sb.Append(MainLib.CustomerPriceListDB.m_sTableName);
            sb.Append(".OverrideUOMSetId");

            // The left join keeps rows that have no related unit; their Abbreviation is then NULL,
            // which sends Column4 to the unit-of-measure name branch.
            sb.Append(" Left JOIN ");
            sb.Append(MainDefinitions.UnitOfMeasureRelatedUnitDB.m_sTableName);
            sb.Append(" On ");
            sb.Append(MainDefinitions.UnitOfMeasureRelatedUnitDB.m_sTableName);
            sb.Append(".Id = ");
            sb.Append(MainLib.CustomerPriceListDB.m_sTableName);
            sb.Append(".UnitOfMeasureId");

            sb.Append(" Where ");
            // The empty connector makes this the first WHERE condition, so each later filter can
            // begin with And.
            sb.Append(IsDeleted0Col(LQConstants.STR_EMPTY, MainLib.CustomerPriceListDB.m_sTableName));

            // With no customer id, rows for every customer of this rep are returned.
            if (!string.IsNullOrEmpty(customerId))
            {
                sb.Append(" And ");
                sb.Append(MainLib.CustomerPriceListDB.m_sTableName);
                sb.Append($".CustomerId = '{customerId.Replace("'", "''")}' ");
            }

            sb.Append(" And ");
            sb.Append(MainLib.CustomerPriceListDB.m_sTableName);
            // The rep filter is applied on every call; with no current rep, or a rep without an
            // ID, the literal is empty.
            sb.Append($".SalesRepId = '{GetSalesRep()?.ID?.Replace("'", "''")}' ");

            sb.Append(" Order By ");
            // Rows are sorted newest first by modified time, formatted year first so the text
            // sorts in true time order.
            sb.Append("strftime('%Y-%m-%d %H:%M:%S',  ");
            sb.Append(MainLib.CustomerPriceListDB.m_sTableName);
            sb.Append(".TimeModified) Desc ");
            sb.Append(";");

            return MainDefinitions.ItemDB.ExecuteCommand<GridProperty>(sb.ToString());
        }

        /// <summary>
        /// Returns the first non-deleted allocation row that matches the filters, or null when none
        /// match. An empty customer, item or rep argument drops that filter.
        /// </summary>
        public Allocation? GetAllocation(DateTime fromDate, DateTime toDate, string itemId, string customerId = LQConstants.STR_EMPTY, string salesRepId = LQConstants.STR_EMPTY)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("SELECT ");
            sb.Append(MainLib.AllocationDB.m_sTableName);
            sb.Append(".CustomerId, ");
            sb.Append(MainLib.AllocationDB.m_sTableName);
            sb.Append(".InventorySiteId, ");
            sb.Append(MainLib.AllocationDB.m_sTableName);
            sb.Append(".SalesRepId, ");
            sb.Append(MainLib.AllocationDB.m_sTableName);
            sb.Append(".ItemId, ");
            sb.Append(MainLib.AllocationDB.m_sTableName);
            sb.Append(".AllocatedQty, ");
            sb.Append(MainLib.AllocationDB.m_sTableName);
            sb.Append(".Identifier, ");
            sb.Append(MainLib.AllocationDB.m_sTableName);
            sb.Append(".StartDate, ");
            sb.Append(MainLib.AllocationDB.m_sTableName);
            sb.Append(".EndDate, ");
            sb.Append(MainLib.AllocationDB.m_sTableName);
            sb.Append(".SoldQty, ");
            sb.Append(MainLib.AllocationDB.m_sTableName);
            sb.Append(".IsDeleted, ");
            sb.Append(MainLib.AllocationDB.m_sTableName);
            sb.Append(".SyncPending ");
            sb.Append(" FROM  ");
            sb.Append(MainLib.AllocationDB.m_sTableName);
            sb.Append(" Where ");
            sb.Append(IsDeleted0Col(LQConstants.STR_EMPTY, MainLib.AllocationDB.m_sTableName));

            if (!string.IsNullOrEmpty(customerId))
            {
                sb.Append(" And ");
                sb.Append(MainLib.AllocationDB.m_sTableName);
                sb.Append($".CustomerId = '{customerId.Replace("'", "''")}' ");
            }

            if (!string.IsNullOrEmpty(itemId))
            {
                sb.Append(" And ");
                sb.Append(MainLib.AllocationDB.m_sTableName);
                sb.Append($".ItemId = '{itemId.Replace("'", "''")}' ");
            }

            if (!string.IsNullOrEmpty(salesRepId))
            {
                sb.Append(" And ");
                sb.Append(MainLib.AllocationDB.m_sTableName);
                sb.Append($".SalesRepId = '{salesRepId.Replace("'", "''")}' ");
            }

            sb.Append(" And ");
            sb.Append(MainLib.AllocationDB.m_sTableName);
            // Dates are compared as long values produced by LQDate.GetInt64TicksFromDateTime from
            // the universal sortable "u" text. They are matched against the lStartDate and
            // lEndDate columns, and a row matches only if it starts no earlier than fromDate and
            // ends no later than toDate.
            sb.Append(".lStartDate >= ");
            long fromData = LQDate.GetInt64TicksFromDateTime(fromDate.ToString("u"));
            sb.Append(fromData.ToString("D"));

            sb.Append(" And ");
            sb.Append(MainLib.AllocationDB.m_sTableName);
            sb.Append(".lEndDate <= ");
            long toData = LQDate.GetInt64TicksFromDateTime(toDate.ToString("u"));
            sb.Append(toData.ToString("D"));
            sb.Append(";");

            // When several rows match, only the first one the query yields is used.
            List<Allocation> lstAll = MainLib.AllocationDB.ExecuteCommand<Allocation>(sb.ToString());
            if (lstAll == null) return null;

            return lstAll.FirstOrDefault();
        }

        /// <summary>
        /// Returns how many units of the item may be sold: either what remains on a single
        /// allocation or the stock left over after all current allocations, in both cases capped by
        /// real stock. Exceptions that reach this level are swallowed, and the starting FLOAT_ZERO
        /// value is returned.
        /// </summary>
        internal double GetAllocatedQty(string itemId, string customerId, double qtyOnHand, double qtyOnSalesOrder, double reserveQty)
        {
            double allocatedQty = LQConstants.FLOAT_ZERO;
            try
            {
                Allocation? allocation = new Allocation();

                // Real stock is on-hand less what open orders and reserves already hold, e.g. 100
                // - 30 - 10 = 60; it may be negative and is passed on unchanged.
                double qtyReal = qtyOnHand - qtyOnSalesOrder - reserveQty;

                // The first lookup uses the item only, with today's UTC date as both bounds, to
                // learn whether its allocation belongs to a customer or to a rep.
                allocation = GetAllocation(DateTime.UtcNow.Date, DateTime.UtcNow.Date, itemId);

                if (allocation != null && !string.IsNullOrEmpty(allocation.ID))
                {
                    // A customer id that is set and does not contain the empty GUID marks a
                    // customer allocation, so the lookup is repeated for this customer; otherwise
                    // it is repeated for the current sales rep with no customer filter.
                    if (!string.IsNullOrEmpty(allocation.CustomerId) && !allocation.CustomerId.Contains(LQGuids.GUID_EMPTY))
                    {
                        allocation = GetAllocation(DateTime.UtcNow.Date, DateTime.UtcNow.Date, itemId, customerId);
                    }
                    else
                    {
                        allocation = GetAllocation(DateTime.UtcNow.Date, DateTime.UtcNow.Date, itemId, LQConstants.STR_EMPTY, GetSalesRep()?.ID);
                    }
                }

                // If either lookup finds nothing, the item falls back to the pooled calculation
                // across all of its allocations.
                if (allocation != null && !string.IsNullOrEmpty(allocation.ID))
                {
                    allocatedQty = CheckAllocateQty(allocation, qtyReal);
                }
                else
                {
                    allocatedQty = GetTotalAllocatedQtyByProduct(itemId, qtyReal);
                }
            }
            catch
            {

            }

            return allocatedQty;
        }

        /// <summary>
        /// Starts from the available quantity and replaces it only when today (UTC) lies within the
        /// allocation's start and end dates. The result is then what remains on the allocation,
        /// capped at what is available: allocated 50 and sold 20 leave 30, which is returned as 30
        /// when 60 are available and as 25 when only 25 are.
        /// </summary>
        private double CheckAllocateQty(Allocation allocation, double availableQtyAfterRes)
        {
            double allocatedQty = availableQtyAfterRes;
            try
            {
                if (allocation != null && !string.IsNullOrEmpty(allocation.ID))
                {
                    // TryParse failures leave DateTime.MinValue. An unparsable end date therefore
                    // fails the range test and returns the available quantity unchanged, while an
                    // unparsable start date on its own passes its half of the test.
                    DateTime.TryParse(allocation.StartDate, out DateTime sDate);
                    DateTime.TryParse(allocation.EndDate, out DateTime eDate);
                    if (sDate.Date <= DateTime.UtcNow.Date &&
                        eDate.Date >= DateTime.UtcNow.Date)
                    {
                        // The remainder is negative when more was sold than allocated, and it is
                        // then returned as is, because the cap below only lowers the value.
                        allocatedQty = allocation.AllocatedQty - allocation.SoldQty;
                        if (allocatedQty >= availableQtyAfterRes)
                        {
                            allocatedQty = availableQtyAfterRes;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Log exception
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod()?.DeclaringType?.Name ?? LQConstants.STR_EMPTY, MethodBase.GetCurrentMethod()?.Name ?? LQConstants.STR_EMPTY, LQConstants.STR_EMPTY);
            }
            return allocatedQty;
        }

        /// <summary>
        /// Treats the item's current allocations as stock set aside and returns the real stock left
        /// outside them. Example: 60 available, with current allocations holding 30 and 10 unsold,
        /// gives 60 - 40 = 20; an unsold total of 60 or more gives FLOAT_ZERO, and with no current
        /// allocation all 60 are returned.
        /// </summary>
        private double GetTotalAllocatedQtyByProduct(string itemId, double availableQtyAfterRes)
        {
            double allocatedQty = LQConstants.FLOAT_ZERO;
            try
            {
                // Every allocation row for the item is read, whatever its customer or rep, and the
                // date filtering happens in memory rather than in SQL.
                IEnumerable<Allocation>? lstAllocation = MainLib.AllocationDB.GetItemsFromIdOfField("ItemId", itemId);

                // A null result from the lookup leaves the answer at FLOAT_ZERO.
                if (lstAllocation != null)
                {
                    // An allocation counts only if both dates are present and today (UTC) falls
                    // between them inclusive. Convert.ToDateTime throws on text it cannot parse;
                    // the catch then logs the error and FLOAT_ZERO is returned.
                    lstAllocation = lstAllocation.Where(x =>
                        !string.IsNullOrEmpty(x.StartDate)
                        && Convert.ToDateTime(x.StartDate).Date <= DateTime.UtcNow.Date
                        && !string.IsNullOrEmpty(x.EndDate)
                        && Convert.ToDateTime(x.EndDate).Date >= DateTime.UtcNow.Date);

                    if (lstAllocation != null && lstAllocation.Any() && lstAllocation.Count() > LQConstants.INT_ZERO)
                    {
                        allocatedQty = lstAllocation.Sum(x => x.AllocatedQty - x.SoldQty);

                        if (allocatedQty >= availableQtyAfterRes)
                        {
                            allocatedQty = LQConstants.FLOAT_ZERO;
                        }
                        else
                        {
                            allocatedQty = availableQtyAfterRes - allocatedQty;
                        }
                    }
                    else
                    {
                        allocatedQty = availableQtyAfterRes;
                    }
                }
            }
            catch (Exception ex)
            {
                // Log exception
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod()?.DeclaringType?.Name ?? LQConstants.STR_EMPTY, MethodBase.GetCurrentMethod()?.Name ?? LQConstants.STR_EMPTY, LQConstants.STR_EMPTY);
            }
            return allocatedQty;
        }

        /// <summary>
        /// Returns subTotal plus totalPrice. As a side effect it writes tax totals and display text
        /// into the SalesTax objects of lstSalesTax, and the caller sees those changes afterwards.
        /// </summary>
        public double GetTaxCalculation(double subTotal, ObservableCollection<SalesTax> lstSalesTax, double qty, double totalPrice, string productId, string shipToCity, string shipToCounty)
        {
            subTotal = subTotal + totalPrice;//set subtotal from the caller
            try
            {
                if (Radius360XGlobal.IsAllow(ClientOptionEnum.TAX_DOLLER_OR_PERCENTAGE))
                {
                    double apRate = 0.0;

                    double apRateTemp = LQConstants.FLOAT_ZERO;
                    double gallonPerAcre = 0.0;

                    double taxCalculation = qty * apRate * 0.000264172; //to acre/Gal
                    if (gallonPerAcre <= LQConstants.FLOAT_14)
                    {
                        IEnumerable<SalesTax>? taxList = lstSalesTax.Where(x => x.Name.Contains("14% or less"));
                        if (taxList != null)
                        {
                            foreach (SalesTax tax in taxList)
                            {
                                if ((!string.IsNullOrWhiteSpace(shipToCity) && tax.Name.Contains(shipToCity)) || (!string.IsNullOrWhiteSpace(shipToCounty) && tax.Name.Contains(shipToCounty.Trim())))
                                {
                                    double tTaxCalculation = taxCalculation * tax.TaxRate;
                                    tax.Total += Math.Round(tTaxCalculation, 2);
                                    tax.SalesTaxDisplay = tax.Name + "--- Rate - " + tax.TaxRate.ToString() + "% - Tax Amt- " + tax.Total.ToString("F2");
                                }
                            }
                        }
                    }
                    else
                    {
                        apRateTemp = gallonPerAcre;
                        if (apRateTemp > LQConstants.FLOAT_14 && apRateTemp < LQConstants.FLOAT_20)
                        {
                            IEnumerable<SalesTax>? taxList = lstSalesTax.Where(x => x.Name.Contains("> 14% - < 20%"));
                            if (taxList != null)
                            {
                                foreach (SalesTax tax in taxList)
                                {
                                    if ((!string.IsNullOrWhiteSpace(shipToCity) && tax.Name.Contains(shipToCity)) || (!string.IsNullOrWhiteSpace(shipToCounty) && tax.Name.Contains(shipToCounty.Trim())))
                                    {
                                        double tTaxCalculation = taxCalculation * tax.TaxRate;
                                        tax.Total += Math.Round(tTaxCalculation, 2);
                                        tax.SalesTaxDisplay = tax.Name + "--- Rate - " + tax.TaxRate.ToString() + "% - Tax Amt- " + tax.Total.ToString("F2");
                                    }
                                }
                            }
                        }
                        else if (gallonPerAcre >= LQConstants.FLOAT_20)
                        {
                            IEnumerable<SalesTax>? taxList = lstSalesTax.Where(x => x.Name.Contains("20% or more"));
                            if (taxList != null)
                            {
                                foreach (SalesTax tax in taxList)
                                {
                                    if ((!string.IsNullOrWhiteSpace(shipToCity) && tax.Name.Contains(shipToCity)) || (!string.IsNullOrWhiteSpace(shipToCounty) && tax.Name.Contains(shipToCounty.Trim())))
                                    {
                                        double tTaxCalculation = taxCalculation * tax.TaxRate;
                                        tax.Total += Math.Round(tTaxCalculation, 2);
                                        tax.SalesTaxDisplay = tax.Name + "--- Rate - " + tax.TaxRate.ToString() + "% - Tax Amt- " + tax.Total.ToString("F2");
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // In percentage mode every entry is recomputed from the new subtotal and
                    // overwritten, e.g. subTotal 200 at rate 7.5 gives a Total of 15.00 and
                    // display text ending in "Tax Amt- 15.00".
                    foreach (var Tax in lstSalesTax)
                    {
                        Tax.Total = Math.Round((subTotal * Tax.TaxRate / 100), 2);
                        Tax.SalesTaxDisplay = Tax.Name + "--- Rate - " + Tax.TaxRate + "% - Tax Amt- " + Tax.Total.ToString("F2");
                    }
                }
            }
            catch (Exception ex)
            {
                // Log exception
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod()?.DeclaringType?.Name ?? LQConstants.STR_EMPTY, MethodBase.GetCurrentMethod()?.Name ?? LQConstants.STR_EMPTY, LQConstants.STR_EMPTY);
            }
            // The subtotal is returned even if the tax step failed and was logged.
            return subTotal;
        }

        /// <summary>
        /// Method to get tax calculation
        /// </summary>
        /// <param name="subTotal"></param>
        /// <param name="lstSalesTax"></param>
        /// <returns></returns>
        public double GetTaxCalculationNew(double subTotal, ObservableCollection<SalesTax> lstSalesTax, double qty, double totalPrice, string productId, string shipToCity, string shipToCounty)
        {
            // The returned subtotal includes totalPrice whatever the option; when
            // TAX_DOLLER_OR_PERCENTAGE is allowed, the tax entries are left as they came in.
            subTotal = subTotal + totalPrice;//set subtotal from the caller
            try
            {
                if (!Radius360XGlobal.IsAllow(ClientOptionEnum.TAX_DOLLER_OR_PERCENTAGE))
                {
                    // Each entry's Total is replaced rather than added to, so calling this again
                    // after a line change gives totals for the new subtotal only.
                    foreach (var Tax in lstSalesTax)
                    {
                        Tax.Total = Math.Round((subTotal * Tax.TaxRate / 100), 2);
                        Tax.SalesTaxDisplay = Tax.Name + "--- Rate - " + Tax.TaxRate + "% - Tax Amt- " + Tax.Total.ToString("F2");
                    }
                }
            }
            catch (Exception ex)
            {
                // Log exception
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod()?.DeclaringType?.Name ?? LQConstants.STR_EMPTY, MethodBase.GetCurrentMethod()?.Name ?? LQConstants.STR_EMPTY, LQConstants.STR_EMPTY);
            }
            return subTotal;
        }

        /// <summary>
        /// Method to get GridFilter List
        /// </summary>
        /// <param name="GridPropertyList"></param>
        /// <returns></returns>
        public List<GridFilter> GetGridFilterList(List<MasterGridCustom> GridPropertyList)
        {
            // Keeps the grid's column order and picks only columns whose DefaultText is one of six
            // fixed keys, with duplicates kept. FilterColumnId holds that key and FilterColumnName
            // holds the DynamicText caption. A null list throws, the error is logged, and the
            // empty list is returned.
            List<GridFilter> lstFilter = new List<GridFilter>();
            try
            {
                foreach (var obj in GridPropertyList.Where(x => x.DefaultText == "Name" || x.DefaultText == "FullName" || x.DefaultText == "Description" ||
                                                            x.DefaultText == "PrefVendor" || x.DefaultText == "QTH" || x.DefaultText == "Family"))
                {
                    lstFilter.Add(new GridFilter() { FilterColumnId = obj.DefaultText, FilterColumnName = obj.DynamicText });
                }
            }
            catch (Exception ex)
            {
                // Log exception
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod()?.DeclaringType?.Name ?? LQConstants.STR_EMPTY, MethodBase.GetCurrentMethod()?.Name ?? LQConstants.STR_EMPTY, LQConstants.STR_EMPTY);
            }
            return lstFilter;
        }

        /// <summary>
        /// Chooses the pricing rule from the client option: the values INT_ONE, INT_TWO and
        /// INT_THREE go straight to GetPriceQuery, and any other value is treated as INT_THREE. The
        /// result is null when GetPriceQuery finds no row or fails; the starting empty model is
        /// returned only if the option lookup itself throws.
        /// </summary>
        internal PriceLevelPerItem GetPriceByItemId(string itemId)
        {
            PriceLevelPerItem model = new PriceLevelPerItem();
            try
            {
                int enumValue = Radius360XGlobal.GetAllProductPriceFromOption();
                switch (enumValue)
                {
                    case LQConstants.INT_ONE:
                        model = GetPriceQuery(LQConstants.INT_ONE, itemId);
                        break;
                    case LQConstants.INT_TWO:
                        model = GetPriceQuery(LQConstants.INT_TWO, itemId);
                        break;
                    case LQConstants.INT_THREE:
                        model = GetPriceQuery(LQConstants.INT_THREE, itemId);
                        break;
                    default:
                        model = GetPriceQuery(LQConstants.INT_THREE, itemId);
                        break;
                }
                return model;
            }
            catch (Exception ex)
            {
                // Log exception
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod()?.DeclaringType?.Name ?? LQConstants.STR_EMPTY, MethodBase.GetCurrentMethod()?.Name ?? LQConstants.STR_EMPTY, LQConstants.STR_EMPTY);
                return model;
            }
        }

        /// <summary>
        /// For option 3 this reads the item's own SalesPrice. For options 1 and 2 it takes the
        /// lowest or highest CustomPrice among the item's price-level rows, filtered through the
        /// IsDeleted0Col and IsActive1Col helpers on both tables. With ENABLE_FAMILY_AUTOMATION on,
        /// CPrice and SPrice columns are added alongside CustomPrice.
        /// </summary>
        private PriceLevelPerItem GetPriceQuery(int option, string itemId)
        {
            try
            {
                bool isAutoFamily = Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION);
                StringBuilder sb = new StringBuilder();
                sb.Append(" SELECT ");
                switch (option)
                {
                    case 1:
                        sb.Append(" MIN(CustomPrice) As CustomPrice ");
                        if (isAutoFamily)
                        {
                            // STR_Comma separates the extra columns; in the aggregate cases CPrice
                            // repeats the CustomPrice aggregate.
                            sb.Append(LQConstants.STR_Comma);
                            sb.Append(" MIN(CustomPrice) As CPrice, ");
                            sb.Append(" MIN(SPrice) As SPrice ");
                        }
                        break;
                    case 2:
                        sb.Append(" Max(CustomPrice) As CustomPrice ");
                        if (isAutoFamily)
                        {
                            sb.Append(LQConstants.STR_Comma);
                            sb.Append(" Max(CustomPrice) As CPrice, ");
                            sb.Append(" Max(SPrice) As SPrice ");
                        }
                        break;
                    case 3:
                        sb.Append(" SalesPrice As CustomPrice ");
                        if (isAutoFamily)
                        {
                            sb.Append(LQConstants.STR_Comma);
                            sb.Append(MainDefinitions.ItemDB.m_sTableName);
                            sb.Append(".SalesPrice As SPrice,");
                            sb.Append(MainDefinitions.ItemDB.m_sTableName);
                            sb.Append(".SalesPrice As CPrice ");
                        }
                        break;
                    default:
                        sb.Append(" SalesPrice As CustomPrice ");
                        if (isAutoFamily)
                        {
                            sb.Append(LQConstants.STR_Comma);
                            sb.Append(MainDefinitions.ItemDB.m_sTableName);
                            sb.Append(".SalesPrice As SPrice,");
                            sb.Append(MainDefinitions.ItemDB.m_sTableName);
                            sb.Append(".SalesPrice As CPrice ");
                        }
                        break;
                }

                // This query reads SalesPrice straight from the item row with the given ID,
                // subject to the deleted filter.
                if (option == 3)
                {
                    sb.Append(" FROM ");
                    sb.Append(MainDefinitions.ItemDB.m_sTableName);
                    sb.Append(" Where ");
                    sb.Append(IsDeleted0Col(LQConstants.STR_EMPTY, MainDefinitions.ItemDB.m_sTableName));
                    sb.Append(" And ");
                    sb.Append(MainDefinitions.ItemDB.m_sTableName);
                    sb.Append($".ID = '{itemId?.Replace("'", "''")}'");
                    var items = MainDefinitions.ItemDB.ExecuteCommand<PriceLevelPerItem>(sb.ToString());
                    // No matching item gives null rather than an empty model.
                    return items.Any() ? items.FirstOrDefault() : null;
                }
                else
                {
                    // This query aggregates without GROUP BY, so SQLite returns one row even when
                    // no price-level rows match, with NULL aggregates; the null return below then
                    // applies only if the command returns no rows at all.
                    sb.Append(" FROM ");
                    sb.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                    sb.Append(" JOIN ");
                    sb.Append(MainDefinitions.PriceLevelDB.m_sTableName);
                    sb.Append(" ON ");
                    sb.Append(MainDefinitions.PriceLevelDB.m_sTableName);
                    sb.Append(".ID =");
                    sb.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                    sb.Append(".PriceLevelId ");

                    sb.Append(" Where ");
                    sb.Append(IsDeleted0Col(LQConstants.STR_EMPTY, MainLib.PriceLevelPerItemDB.m_sTableName));
                    sb.Append(IsDeleted0Col(" And ", MainDefinitions.PriceLevelDB.m_sTableName));
                    sb.Append(IsActive1Col(" And ", MainDefinitions.PriceLevelDB.m_sTableName));
                    sb.Append(" And ");
                    sb.Append(MainLib.PriceLevelPerItemDB.m_sTableName);
                    sb.Append($".ItemId = '{itemId?.Replace("'", "''")}'");
                    sb.Append(";");

                    var items = MainLib.PriceLevelPerItemDB.ExecuteCommand<PriceLevelPerItem>(sb.ToString());
                    return items.Any() ? items.FirstOrDefault() : null;
                }

            }
            catch (Exception ex)
            {
                // Log exception
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod()?.DeclaringType?.Name ?? LQConstants.STR_EMPTY, MethodBase.GetCurrentMethod()?.Name ?? LQConstants.STR_EMPTY, LQConstants.STR_EMPTY);
                // Any failure while building or running the query is logged and reported as null,
                // so callers must handle a missing price.
                return null;
            }
        }

        #endregion Public Methods
    }
}
