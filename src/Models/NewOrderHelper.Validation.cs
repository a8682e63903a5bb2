/*
 * Validates and finalizes the lines of a new sales order and loads them into the order grid. On
 * submit, UpdateAllocationInventoryAndCustomerPriceList goes through each saved line and writes
 * the customer's last-sold price, the site's on-sales-order quantity, the active allocation's sold
 * quantity and the sales rep's next invoice serial. The Check methods scan SalesOrderList, reset
 * RowColorStatus on every row they examine so the grid can highlight offending rows, and return
 * whether any problem was found. GetRadiusOrderNumber and GetNextInvoiceSerialNumber build an
 * "Initial-NNNNNN" order number from the rep's serial and reconcile it with the highest stored
 * order number. LoadData resets the paging counters and calls GetMoreItems, which fetches one
 * batch of rows by offset, decorates them and appends them, then totals are recomputed through
 * Calculation. Most methods catch exceptions and log them through AppErrorLogs rather than letting
 * them propagate.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Input;

namespace BelraTro.Models;

    public partial class NewOrderHelper : BBaseViewModel, IStepper
    {
        #region Methods
        /// <summary>
        /// Update Allocation in Allocation Table to + Quantity and Update inventory in ItemSite Table and Update Price List for selected Customer based on CustomerPriceList Option
        /// </summary>
        private int UpdateAllocationInventoryAndCustomerPriceList(List<SalesOrderLineItem> sOrderLineItem, string rOrderNumber, string salesRepId)
        {
            // The method always returns 0. An exception at any step jumps to the catch, so writes
            // already made for earlier lines stay saved and the remaining lines are skipped.
            try
            {
                // Read once before the loop; when the CUSTOMER_ORDER_HISTORY option isn't allowed,
                // no price-list rows are written for any line.
                bool isVaildCusOrder = Radius360XGlobal.IsAllow(ClientOptionEnum.CUSTOMER_ORDER_HISTORY);
                // Loads every price-list row for this customer and sales rep once. Each line then
                // picks its own row from this set by ItemId, ignoring rows whose IsDeleted isn't
                // 0.
                var SalesRepInstance = MainLib.CustomerPriceListDB.GetItemsFromIdOfTwoField("CustomerId", this.Customer?.Id, "SalesRepId", salesRepId);

                foreach (var item in sOrderLineItem)
                {
                    // Lines with IsFree set and orders whose OrderType id is "2" skip only the
                    // price-list update. The inventory, allocation and serial updates below still
                    // run for them.
                    if (item.IsFree == 0 && this.OrderType?.Id != "2")
                    {
                        #region Update Customer Price List

                        if (isVaildCusOrder)
                        {
                            CustomerPriceList cpl = null;
                            var itemInstance = SalesRepInstance?.Where(x => x.ItemId == item.ItemId && x.IsDeleted == 0);
                            // Reuses the first matching non-deleted row. When there is none, a new
                            // row keyed by customer, sales rep and item is built, so each item
                            // ends up with exactly one row to save.
                            if (SalesRepInstance != null && SalesRepInstance.Count() > 0 && itemInstance != null && itemInstance.Count() > 0)
                            {
                                cpl = itemInstance.FirstOrDefault();
                            }
                            else
                            {
                                cpl = new CustomerPriceList();
                                cpl.CustomerId = this.Customer?.Id;
                                cpl.SalesRepId = salesRepId;
                                cpl.ItemId = item.ItemId;
                            }

                            // The line's current price level, unit, UOM set override and rate
                            // overwrite whatever was stored. The rate becomes
                            // CustomerLastSoldPrice, and the row gets SyncPending = 1 and a fresh
                            // TimeModified before it is saved.
                            cpl.PriceLevelId = item.PriceLevelId;
                            cpl.UnitOfMeasureId = item.UnitOfMeasureId;
                            cpl.OverrideUOMSetId = item.OverrideUOMSetId;
                            cpl.CustomerLastSoldPrice = item.Rate;
                            cpl.SyncPending = 1;
                            cpl.TimeModified = Radius360XGlobal.FormulateDate();
                            cpl.ConvertDates();
                            MainLib.CustomerPriceListDB.SaveItem(cpl);
                        }

                        #endregion End Update Customer Price List
                    }

                    #region Update Item Site

                    // Only the first ItemSite for this item and the line's inventory site is
                    // changed. If no such row exists, no inventory change is recorded for the
                    // line.
                    var itemSites = (List<ItemSite>)MainDefinitions.ItemSiteDB.GetItemsFromIdOfTwoField("ItemId", item.ItemId, "InventorySiteId", item.InventorySiteId);
                    if (itemSites != null && itemSites.Count > 0)
                    {
                        var itemSiteInstance = itemSites.FirstOrDefault();
                        // With family automation, the added amount is cases times QtyPerCase plus
                        // loose singles. For example, Quantity 2, QtyPerCase 12 and SingleQty 3
                        // add 27. Otherwise Quantity is added as it is.
                        if (this.FamilyAutomationEnabled)
                        {
                            itemSiteInstance.QuantityOnSalesOrders += (item.Quantity * item.QtyPerCase) + item.SingleQty;
                        }
                        else
                        {
                            itemSiteInstance.QuantityOnSalesOrders += item.Quantity;
                        }
                       
                        itemSiteInstance.TimeModified = Radius360XGlobal.FormulateDate();
                        itemSiteInstance.ConvertDates();
                        MainDefinitions.ItemSiteDB.SaveItem(itemSiteInstance);
                    }

                    #endregion End Update Item Site

                    #region Update Allocation

                    //Get Allocation Instance based on ItemId
                    var AllocInstance = MainLib.AllocationDB.GetItemsFromIdOfField("ItemId", item.ItemId);
                    // Takes the first allocation for the item whose start and end dates both
                    // bracket today's UTC date. Rows with an empty date are excluded. This row
                    // only decides which narrower lookup follows.
                    Allocation Allocationins = AllocInstance?.Where(x =>
                        (!string.IsNullOrEmpty(x.StartDate) && Convert.ToDateTime(x.StartDate).Date <= DateTime.UtcNow.Date) &&
                        (!string.IsNullOrEmpty(x.EndDate) && Convert.ToDateTime(x.EndDate).Date >= DateTime.UtcNow.Date)
                    ).FirstOrDefault();


                    //Get Customer Allocation based on ItemId and CustomerId
                    if (Allocationins != null)
                    {
                        //Allocation Instance for a specific Customer
                        if (!string.IsNullOrEmpty(Allocationins.CustomerId)
                            && !Allocationins.CustomerId.Contains("00000000-0000-0000-0000-000000000000"))
                        {
                            // When that allocation carries a customer id, the lookup is redone for
                            // this item and this customer. The else branch redoes it for this item
                            // and the sales rep, using the same date filter.
                            var AllocInst = MainLib.AllocationDB.GetItemsFromIdOfTwoField("ItemId", item.ItemId, "CustomerId", this.Customer?.Id);
                            Allocationins =
                           (AllocInst)?.Where(x =>
                               (!string.IsNullOrEmpty(x.StartDate) && Convert.ToDateTime(x.StartDate).Date <= DateTime.UtcNow.Date) &&
                               (!string.IsNullOrEmpty(x.EndDate) && Convert.ToDateTime(x.EndDate).Date >= DateTime.UtcNow.Date)
                           ).FirstOrDefault();
                        }
                        else
                        {
                            // Same date-window filter as above, keyed by sales rep. If no
                            // sales-rep allocation is active today, Allocationins becomes null and
                            // no allocation is touched.
                            var AllocSales = MainLib.AllocationDB.GetItemsFromIdOfTwoField("ItemId", item.ItemId, "SalesRepId", salesRepId);
                            Allocationins =
                         (AllocSales)?.Where(x =>
                             (!string.IsNullOrEmpty(x.StartDate) && Convert.ToDateTime(x.StartDate).Date <= DateTime.UtcNow.Date) &&
                             (!string.IsNullOrEmpty(x.EndDate) && Convert.ToDateTime(x.EndDate).Date >= DateTime.UtcNow.Date)
                         ).FirstOrDefault();
                        }

                        if (Allocationins != null && !string.IsNullOrEmpty(Allocationins.ID))
                        {
                            // The dates are parsed again with TryParse. A value that fails to
                            // parse yields DateTime.MinValue, which passes the start check and
                            // fails the end check.
                            DateTime.TryParse(Allocationins.StartDate, out DateTime start);
                            DateTime.TryParse(Allocationins.EndDate, out DateTime end);
                            if ((start.Date <= DateTime.UtcNow.Date) &&
                                (end.Date >= DateTime.UtcNow.Date))
                            {
                                // The remaining allocation is divided by UnitOfMeasureRatio before
                                // it is compared with the line quantity. For example, AllocatedQty
                                // 100, SoldQty 40 and ratio 12 give 5, so a line of 5 is recorded
                                // and a line of 6 leaves the allocation unchanged.
                                if ((Allocationins.AllocatedQty - Allocationins.SoldQty) / item.UnitOfMeasureRatio >= item.Quantity)
                                {
                                    Allocationins.SyncPending = 1;
                                    Allocationins.TimeModified = Radius360XGlobal.FormulateDate();
                                    Allocationins.ConvertDates();
                                    // SoldQty grows by the raw line Quantity, not by a
                                    // ratio-converted amount.
                                    Allocationins.SoldQty = Allocationins.SoldQty + item.Quantity;
                                    MainLib.AllocationDB.UpdateItem(Allocationins);
                                }
                            }
                        }
                    }

                    #endregion End Update Allocation

                    #region Update Invoice serial number

                    //Get Selected Sales Rep is same as Logged in Sales Rep Id Sale  
                    SalesRep InvoiceSerialNum = objRadius360XQuery.GetSalesRep();
                    // This runs inside the per-line loop, so every line writes the same serial
                    // derived from the same rOrderNumber. The result is one past the order's
                    // number: "AB-000123" gives "000123", then 123, then a stored serial of 124.
                    if (InvoiceSerialNum != null && !string.IsNullOrEmpty(InvoiceSerialNum.ID))
                    {
                        // An rOrderNumber shorter than six characters makes Substring throw, which
                        // ends the whole method through the catch.
                        string sBuffer = rOrderNumber.Substring(rOrderNumber.Length - 6);
                        if (sBuffer.Length > 1)
                        {
                            // If the last six characters aren't numeric, TryParse leaves 0, so the
                            // stored serial becomes 1.
                            int.TryParse(sBuffer, out int iInvoiceNumber);
                            iInvoiceNumber++;
                            InvoiceSerialNum.InvoiceSerialNumber = iInvoiceNumber;
                            InvoiceSerialNum.TimeModified = Radius360XGlobal.FormulateDate();
                            InvoiceSerialNum.SyncPending = 1;
                            MainLib.SalesRepDB.SaveItem(InvoiceSerialNum);
                        }

                    }

                    #endregion End Update Invoice serial number
                }
            }
            catch (Exception eLog)
            {
                this.AppErrorLogs(eLog, "NewOrderConfirmViewModel", "UpdateAllocationInventoryAndCustomerPriceList", "");



            }

            // Callers get 0 whether or not every line was processed.
            return 0;
        }
        /// <summary>
        /// Returns true when any non-free row with a quantity has no positive price. Under family
        /// automation, a positive SPrice also counts as a price, and single quantities count
        /// alongside Quantity and BackOrderQty.
        /// </summary>
        public bool CheckItemRateAnyZero()
        {
            bool ZeroExists = false;
            try
            {
                List<NewOrderGridProperty> data;
                if (this.FamilyAutomationEnabled)
                {
                     // Rows already marked invalid are included even when they have no quantity,
                     // so a row whose problem was fixed gets set back to valid below.
                     data = SalesOrderList.Where(x => x.Quantity > 0 || x.BackOrderQty > 0 || x.SQty > 0 || x.RowColorStatus == (int)RowColorStatus.IsNotValidStatus).Where(x => x.IsFree == false).ToList();
                     ZeroExists = data.Any(x => x.Rate <= 0 && x.SPrice <= 0 && (x.Quantity > 0 || x.SQty > 0 || x.BackOrderQty > 0));
                }
                else
                {
                     data = SalesOrderList.Where(x => x.Quantity > 0 || x.BackOrderQty > 0 ||x.RowColorStatus == (int)RowColorStatus.IsNotValidStatus).Where(x => x.IsFree == false).ToList();
                     ZeroExists = data.Any(x => x.Rate <= 0 && (x.Quantity > 0 || x.BackOrderQty > 0));
                }

                // Every selected row gets its color recomputed, and PChanged refreshes its
                // binding. Because rows flagged by another check are re-evaluated here only on
                // price, the check run last decides a row's color.
                if (data.Count > 0)
                {
                    foreach (var item in data)
                    {
                        if (this.FamilyAutomationEnabled)
                        {
                            if (item.Rate <= 0 && item.SPrice <= 0 && (item.Quantity > 0 || item.SQty > 0 || item.BackOrderQty > 0))
                            {
                                item.RowColorStatus = (int)RowColorStatus.IsNotValidStatus;
                            }
                            else
                            {
                                item.RowColorStatus = (int)RowColorStatus.IsValidStatus;
                            }

                        }
                        else
                        {
                            if (item.Rate <= 0 && (item.Quantity > 0 || item.BackOrderQty > 0))
                            {
                                item.RowColorStatus = (int)RowColorStatus.IsNotValidStatus;
                            }
                            else
                            {
                                item.RowColorStatus = (int)RowColorStatus.IsValidStatus;
                            }
                        }
                        item.PChanged();
                    }
                }
            }
            catch (Exception eLog)
            {
                this.AppErrorLogs(eLog, "NewOrderConfirmViewModel", "CheckItemRateAnyZero", "");
            }
            return ZeroExists;
        }

        /// <summary>
        /// Returns true when a row with a quantity has no available stock. Under family automation,
        /// both Quantity and SQty must be positive, so Quantity 3, SQty 0 and AvailableQty 0
        /// doesn't count.
        /// </summary>
        public bool CheckIAvailQtyAnyZero()
        {
            bool ZeroExists = false;
            try
            {
                List<NewOrderGridProperty> data;

                if (this.FamilyAutomationEnabled)
                {
                    // Previously invalid rows are included so they can be reset to valid when they
                    // pass the availability test.
                    data = SalesOrderList.Where(x => (x.AvailableQty <= 0 && x.Quantity > 0 && x.SQty > 0) 
                    || x.RowColorStatus == (int)RowColorStatus.IsNotValidStatus).ToList();
                
                    ZeroExists = data.Any(x => x.AvailableQty <= 0 && x.Quantity > 0 && x.SQty >0);
                }
                else
                {
                     data = SalesOrderList.Where(x => (x.AvailableQty <= 0 && x.Quantity > 0)
              || x.RowColorStatus == (int)RowColorStatus.IsNotValidStatus).ToList();
                   ZeroExists = data.Any(x => x.AvailableQty <= 0 && x.Quantity > 0);
                }
               
                // Rows flagged invalid by another check, with enough stock, become valid here, so
                // the order of the Check calls matters.
                if (data != null && data.Count() > 0)
                {
                    foreach (var item in data)
                    {
                        if (this.FamilyAutomationEnabled)
                        {
                            if (item.AvailableQty <= 0 && item.Quantity > 0 && item.SQty >0)
                            {
                                item.RowColorStatus = (int)RowColorStatus.IsNotValidStatus;
                            }
                            else
                            {
                                item.RowColorStatus = (int)RowColorStatus.IsValidStatus;
                            }
                        }
                        else
                        {
                            if (item.AvailableQty <= 0 && item.Quantity > 0)
                            {
                                item.RowColorStatus = (int)RowColorStatus.IsNotValidStatus;
                            }
                            else
                            {
                                item.RowColorStatus = (int)RowColorStatus.IsValidStatus;
                            }
                        }
                        item.PChanged();
                    }
                }
            }
            catch (Exception eLog)
            {
                this.AppErrorLogs(eLog, "NewOrderConfirmViewModel", "CheckItemRateAnyZero", "");
            }
            return ZeroExists;
        }

        /// <summary>
        /// Check SalesOrderItemLine Valid Or Not
        /// </summary>
        public bool CheckIsValidInDB(EnumCheckType checkType)
        {
            // Stays false when the query throws.
            bool IsValid = false;
            try
            {
                #region Get Invalid items

                string itmNames = "";
                // The query fills itmNames through ref with the names of the offending items and
                // returns the validity result, which is passed back unchanged.
                IsValid = this.objRadius360XQuery.IsValidSalesOrderItems(this.Customer?.Id, checkType, ref itmNames);

                #endregion End of Get Invalid items

                // Stored for display after the query, so ItmNames is left unchanged when the query
                // throws.
                this.ItmNames = itmNames;
            }
            catch (Exception eLog)
            {
                this.AppErrorLogs(eLog, "NewOrderConfirmViewModel", "CheckItemRateAnyZero", "");
            }
            return IsValid;
        }

        /// <summary>
        /// Does work only when no tax with an Id is selected; otherwise it returns false. It flags
        /// taxable rows that have no TaxItemId. When there are none, it falls back to the database
        /// check for EnumCheckType.TaxableItem.
        /// </summary>
        public bool CheckTaxableItemIfNotSelectTaxPercent()
        {
            bool TaxableExists = false;
            try
            {
                if (Tax == null || string.IsNullOrEmpty(Tax.Id))
                {
                    var data = SalesOrderList.Where(x => string.IsNullOrEmpty(x.TaxItemId) && x.Taxable == (int)Taxable.Taxable).ToList();
                    // The filter already requires Taxable, so this is true exactly when at least
                    // one such row exists.
                    TaxableExists = data.Any(x => x.Taxable == (int)Taxable.Taxable);

                    if (TaxableExists)
                    {
                        foreach (var item in data)
                        {
                            if (this.FamilyAutomationEnabled)
                            {
                                // Within those rows, only a row with a non-negative rate and a
                                // quantity is marked invalid. A taxable row with no quantity is
                                // set valid, even though the method still returns true.
                                if (item.Rate >= 0 && (item.Quantity > 0 || item.SQty >0) && item.Taxable == (int)Taxable.Taxable)
                                {
                                    item.RowColorStatus = (int)RowColorStatus.IsNotValidStatus;
                                }
                                else
                                {
                                    item.RowColorStatus = (int)RowColorStatus.IsValidStatus;
                                }
                            }
                            else
                            {
                                if (item.Rate >= 0 && item.Quantity > 0 && item.Taxable == (int)Taxable.Taxable)
                                {
                                    item.RowColorStatus = (int)RowColorStatus.IsNotValidStatus;
                                }
                                else
                                {
                                    item.RowColorStatus = (int)RowColorStatus.IsValidStatus;
                                }
                            }
                            item.PChanged();
                        }
                    }
                    else
                    {
                        // With no local offenders, the result comes from CheckIsValidInDB, which
                        // also updates ItmNames.
                        TaxableExists = CheckIsValidInDB(EnumCheckType.TaxableItem);
                    }
                }

            }
            catch (Exception eLog)
            {
                this.AppErrorLogs(eLog, "NewOrderConfirmViewModel", "CheckItemRateAnyZero", "");
            }
            return TaxableExists;
        }
        #endregion
        #region Events
        /// <summary>
        /// Hides the backdrop and opens the signature popup. The popup result is handed on as a
        /// string. A null result, or one that isn't a string, never reaches AddSignDocument as
        /// text: null skips the call, and a non-string passes null.
        /// </summary>
        [RelayCommand]
        public async void SignaturePopup()
        {
            IsVisibleBackdrop = false;
            var result = await Shell.Current.ShowPopupAsync(new PopUpPages.SignaturePoup());

            if (result != null)
            {
                await AddSignDocument(result as string);
            }
        }

        /// <summary>
        /// A MemoryStream is copied through ToArray and left open. Any other stream is read from
        /// position 0 for its full Length and then disposed, so it must be seekable and report a
        /// Length. Returns "" on failure.
        /// </summary>
        public string ConvertToBase64(Stream stream)
        {
            try
            {
                if (stream is MemoryStream memoryStream)
                {
                    return Convert.ToBase64String(memoryStream.ToArray());
                }

                var streamBuffer = new byte[(int)stream.Length];
                stream.Seek(0, SeekOrigin.Begin);
                stream.Read(streamBuffer, 0, (int)stream.Length);

                stream.Dispose();

                return Convert.ToBase64String(streamBuffer);
            }
            catch (Exception eLog)
            {
                this.AppErrorLogs(eLog, "NewOrderConfirmViewModel", "ConvertToBase64", "");
            }
            return "";
        }
        /// <summary>
        /// The DrawingView arrives as the command parameter. A null view throws and is only logged.
        /// </summary>
        [RelayCommand]
        public void ClearSignature(CommunityToolkit.Maui.Views.DrawingView dv)
        {
            try
            {
                dv.Clear();
            }
            catch (Exception eLog)
            {
                this.AppErrorLogs(eLog, "NewOrderConfirmViewModel", "ClearSignatureExecute", "");
            }
        }
        /// <summary>
        /// Saves everything first, then navigates. With IS_ALLOW_PDF, it goes to the email view and
        /// passes the Customer. Otherwise it goes to the PDF view and passes the SalesOrderId. Both
        /// paths set ComingFrom to "ConfirmOrder".
        /// </summary>
        [RelayCommand]
        public async Task SalesOrderPdf()
        {
            IsVisibleBackdrop = false;
            this.SaveAll();
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_PDF))
            {
                var ComingFrom = "ConfirmOrder";
                var dic = new Dictionary<string, object>
                {
                    { "ComingFrom", ComingFrom },
                    { "Customer", this.Customer }
                };
                // These flags are cleared before the navigation starts.
                this.IsActivityInProgres = false;
                this.IsGridRefreshRequired = false;
                this.IsPageDispose = false;
                await Shell.Current.GoToAsync(nameof(AfterSubmitViewSalesOrderEmailView), dic);
            }
            else
            {
                var ComingFrom = "ConfirmOrder";
                var dic = new Dictionary<string, object>
                {
                    { "ComingFrom", ComingFrom },
                    { "SalesOrderId", this.SalesOrder.SalesOrderId }
                };
                this.IsActivityInProgres = false;
                this.IsGridRefreshRequired = false;
                this.IsPageDispose = false;
                await Shell.Current.GoToAsync(nameof(SalesOrderPdfView), dic);
            }
           
        }



        /// <summary>
        /// Returns false and alerts only when the IS_PLACE_ORDER_AFTER_TIME option is allowed, has
        /// a value, the current local time of day is past that value's time of day, and the ship
        /// date is not after OffSetDate. For example, with a cutoff of 3:00 PM at 4:00 PM and a
        /// ship date equal to OffSetDate, the order is blocked.
        /// </summary>
        public async Task<bool> CheckIsPlaceOrderAfterTime()
        {
            bool isvalid = true;
            try
            {
                if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_PLACE_ORDER_AFTER_TIME))
                {
                    string s = Radius360XGlobal.GetClientOptionData(ClientOptionEnum.IS_PLACE_ORDER_AFTER_TIME);
                    if (!string.IsNullOrEmpty(s))
                    {
                        // If parsing fails, dd stays DateTime.MinValue with a time of day of 0
                        // ticks, so any moment after midnight counts as past the cutoff.
                        DateTime.TryParse(s, out DateTime dd);
                        if (DateTime.Now.TimeOfDay.Ticks > dd.TimeOfDay.Ticks)
                        {
                            if (OffSetDate.Date >= ShipDate.Date)
                            {
                                await Shell.Current.DisplayAlert("", $"Unable to place order after {s} for {ShipDate.ToString("MM/dd/yyyy")} date.", "Ok");
                                return false;
                            }
                        }
                    }
                }
            }
            catch(Exception ee)
            {
                AppErrorLogs(ee, "NewOrderConfirmViewModel", "CheckIsPlaceOrderAfterTime", "");
            }
            return isvalid;
        }
        /// <summary>
        /// Checks the customer's StopTime against the current local time of day, with no ship-date
        /// condition, so any time past it blocks the order. On the confirm view model it also sets
        /// the submit button color: gray when blocked, the other color otherwise. isNeedAlert
        /// controls only the alert.
        /// </summary>
        public async Task<bool> CheckCustomerIsPlaceOrderAfterTime(bool isNeedAlert)
        {
            bool isvalid = true;
            try
            {
                if (!string.IsNullOrEmpty(this.Customer?.StopTime))
                {
                    // An unparsable StopTime leaves dd at DateTime.MinValue, so any time after
                    // midnight counts as past it.
                    DateTime.TryParse(this.Customer?.StopTime, out DateTime dd);
                    if (DateTime.Now.TimeOfDay.Ticks > dd.TimeOfDay.Ticks)
                    {
                        if (isNeedAlert)
                        {
                            await Shell.Current.DisplayAlert("", $"Unable to place order after {this.Customer?.StopTime} for {ShipDate.ToString("MM/dd/yyyy")} date.", "Ok");
                        }
                        if (IsConfirmVM)
                        {
                            IsSubmitBtnEnableColor = Colors.Gray;
                        }
                       
                        return false;
                    }
                    else
                    {
                        if (IsConfirmVM)
                        {
                            IsSubmitBtnEnableColor = Color.FromArgb("#0B73BA");
                        }
                            
                    }
                }
                else
                {
                    if (IsConfirmVM)
                    {
                        IsSubmitBtnEnableColor = Color.FromArgb("#0B73BA");
                    }
                        
                }

            }
            catch (Exception ee)
            {
                AppErrorLogs(ee, "NewOrderConfirmViewModel", MethodBase.GetCurrentMethod().Name, "");
            }
            return isvalid;
        }
        /// <summary>
        /// Builds the number from the rep's serial, then compares it with the highest stored
        /// RadiusOrderNumber. For admin users, only orders for the rep returned by
        /// GetNextInvoiceSerialNumber are compared; otherwise all local orders are. If the stored
        /// number's last six digits exceed the serial, the serial is raised and saved and the
        /// number is rebuilt.
        /// </summary>
        public string GetRadiusOrderNumber()
        {
            string OrderNumber = "";
            try
            {
                SalesRep InvoiceSerialNum = this.GetNextInvoiceSerialNumber(ref OrderNumber);
                IEnumerable<SalesOrder>? tempOrders = null;
                if (IsClientAdminUser)
                {
                    // Ordering is by the whole RadiusOrderNumber string, prefix included, so the
                    // first row is the highest in string order, not necessarily the highest
                    // number.
                    tempOrders = MainLib.SalesOrderDB.GetItemsFromIdOfField("SalesRepId", InvoiceSerialNum?.ID).OrderByDescending(x => x.RadiusOrderNumber);
                }
                else
                {
                    tempOrders = MainLib.SalesOrderDB.GetItems().OrderByDescending(x => x.RadiusOrderNumber);
                }
                if (tempOrders != null && tempOrders.Count() > 0)
                {
                    var objx = tempOrders.FirstOrDefault();
                    if (objx != null)
                    {
                        // Any error while parsing or saving here is swallowed, and the number
                        // already built is returned.
                        try
                        {
                            string sBuffer = "";
                            if (!string.IsNullOrEmpty(objx.RadiusOrderNumber))
                            {
                                sBuffer = objx.RadiusOrderNumber?.Substring(objx.RadiusOrderNumber.Length - 6);
                            }

                            if (sBuffer.Length > 1)
                            {
                                int.TryParse(sBuffer, out int iInvoiceNumber);
                                // Example: serial 120 and a top stored number ending "000125"
                                // raise the serial to 126, and the rebuilt number ends "-000126".
                                // An equal or larger serial is left as it is.
                                if (InvoiceSerialNum.InvoiceSerialNumber < iInvoiceNumber)
                                {
                                    InvoiceSerialNum.InvoiceSerialNumber = iInvoiceNumber + 1;
                                    InvoiceSerialNum.TimeModified = Radius360XGlobal.FormulateDate();
                                    InvoiceSerialNum.SyncPending = 1;
                                    MainLib.SalesRepDB.SaveItem(InvoiceSerialNum);
                                    InvoiceSerialNum = this.GetNextInvoiceSerialNumber(ref OrderNumber);
                                }
                            }
                        }
                        catch
                        {
                        }

                    }
                }
            }
            catch (Exception eLog)
            {
                this.AppErrorLogs(eLog, "NewOrderConfirmViewModel", "GetRadiusOrderNumber", "");
            }
            return OrderNumber;
        }

        /// <summary>
        /// Admin users take the serial from SRep; others take it from the query. The number is
        /// Initial, a hyphen and the serial padded to six digits, with a serial of 0 shown as 1.
        /// For example, Initial "AB" and serial 42 give "AB-000042". The serial itself is not
        /// changed here.
        /// </summary>
        private SalesRep GetNextInvoiceSerialNumber(ref string sInvoice)
        {
            SalesRep InvoiceSerialNum = new SalesRep();
            if(IsClientAdminUser)
            InvoiceSerialNum = SRep;
            else
            InvoiceSerialNum = objRadius360XQuery.GetSalesRep();
            // With no rep or an empty ID, sInvoice is left as the caller passed it and the
            // returned rep may be null.
            if (InvoiceSerialNum != null && !string.IsNullOrEmpty(InvoiceSerialNum.ID))
            {
                sInvoice = InvoiceSerialNum.Initial;
                sInvoice += "-";
                // PadLeft never truncates, so a serial above 999999 yields seven digits, while the
                // last-six-character parsing in this class reads only the low six.
                sInvoice += ((InvoiceSerialNum.InvoiceSerialNumber == 0) ? (InvoiceSerialNum.InvoiceSerialNumber + 1).ToString().PadLeft(6, '0') : InvoiceSerialNum.InvoiceSerialNumber.ToString().PadLeft(6, '0'));
            }

            return InvoiceSerialNum;
        }
        /// <summary>
        /// Default loadData
        /// </summary>
        public void LoadData()
        {
            // Ensures the grid collection exists and is empty.
            if (this.SalesOrderList == null)
            {
                this.SalesOrderList = new ObservableCollection<NewOrderGridProperty>();
            }
            try
            {
                if (SalesOrderList != null)
                {
                    SalesOrderList.Clear();
                }
                // Resetting both counters makes the next GetMoreItems call start at offset 0.
                this.loadedItemCount = 0;
                this.currentCount = 0;
                this.IsVisibleNoData = false;
                // GetMoreItems contains no await, so although it is async void it runs to
                // completion before Calculation, which it also calls itself.
                this.GetMoreItems(this.SalesOrderList);
                Calculation();

            }
            catch (Exception ex)
            {
                this.AppErrorLogs(ex, "NewOrderViewModel", MethodBase.GetCurrentMethod().Name, "");

            }
        }

        /// <summary>
        /// The lock serializes batch loads. The offset is currentCount times batchCount: with
        /// batchCount 50, the third call has currentCount 2 and starts at 100. Nothing loads, and
        /// the counters stay unchanged, unless both Customer and GridFilter are set.
        /// </summary>
        public async void GetMoreItems(ObservableCollection<NewOrderGridProperty> mainItemList)
        {
            lock (lockObject)
            {
                try
                {
                    if (mainItemList == null)
                    {
                        mainItemList = new ObservableCollection<NewOrderGridProperty>();
                    }
                    List<NewOrderGridProperty> lPropertyList = null;
                    int offset = 0;
                    if (this.currentCount > 0)
                    {
                        offset = this.currentCount * this.batchCount;
                    }
                    if (this.Customer != null && this.GridFilter != null)
                    {
                        lPropertyList = this.objRadius360XQuery.GetSalesOrderItems(offset, this.batchCount, this.SearchBarText, this.SearchBar, false, this.Customer?.Id, this.GridFilter.FilterColumnId, IsConfirmVM);

                        // Without AsOrdered, PLINQ doesn't guarantee that rows reach this loop in
                        // query order. The loop body itself runs on the calling thread.
                        foreach (var item in lPropertyList.AsParallel().WithDegreeOfParallelism(4).WithExecutionMode(ParallelExecutionMode.Default))
                        {
                            // The label for the non-free button comes from the first
                            // MasterButtonCustom row for bulkDiscountFreeItem, falling back to
                            // "Bulk Discount".
                            var masterButtonCustom = (List<MasterButtonCustom>)MainLib.MasterButtonCustomDB.GetItemsFromIdOfField("PropetyName", "bulkDiscountFreeItem");
                            if (masterButtonCustom.Any())
                            {
                                this.BulkDiscountFreeItem = masterButtonCustom.FirstOrDefault().DynamicText;
                            }
                            else
                            {
                                this.BulkDiscountFreeItem = "Bulk Discount";
                            }
                            // Free rows get a fixed color and the "Delete" label. Other rows get
                            // their color from GetFreeBackgroundColor and the bulk-discount label.
                            item.FreeBackgroundColor = item.IsFree ? Color.FromArgb("#0B73BA") : this.GetFreeBackgroundColor(item.Id, item.ItemId);
                            item.Free = item.IsFree ? "Delete" : this.BulkDiscountFreeItem;
                            this.OnPropertyChanged("FreeBackgroundColor");

                            // Result blocks until SetSalesOrderItemInfo finishes. An empty result
                            // sets Column1 to "tab_bg.png".
                            string str = SetSalesOrderItemInfo(item).Result;
                            if (!string.IsNullOrEmpty(str))
                            {
                                item.Column1 = str;
                            }
                            else
                            {
                                item.Column1 = "tab_bg.png";
                            }

                            // Marks manually priced rows only when family automation and manual
                            // price selection are both enabled.
                            if(FamilyAutomationEnabled && manualPriceSelectionEnabled && item.IsManualPricing)
                            {
                                item.textColor = Colors.DarkOrange;
                            }

                            if(salesOrderRemarkEnabled && this.OFlags != null )
                            {
                                // Remark is split on '/', and every flag whose UniqueCode matches
                                // is selected. Flags are never deselected here, so selections
                                // accumulate across rows. A null Remark throws, which stops the
                                // rest of the batch through the catch.
                                var selectedRemark = item.Remark.Split('/').ToList();
                                if (selectedRemark.Any())
                                {
                                    this.OFlags.Where(item => selectedRemark.Contains(item.UniqueCode)).ToList().ForEach(item => item.IsSelected = true);
                                }
                            }
                            mainItemList.Add(item);

                        }

                        //if result from database is equal to batch count then Loaded Item count is += batchCount
                        if (lPropertyList != null && batchCount == lPropertyList.Count())
                        {
                            // A full batch means more rows may exist, so further loading stays
                            // enabled.
                            this.loadedItemCount += this.batchCount;
                            this.IsVisibleNoData = false;
                            this.itemLoadMoreItem = true;
                        }
                        else
                        {
                            //if current count is zero and total count is 0
                            if (offset == 0 && lPropertyList.Count() <= 0)
                            {
                                // Shows the empty state only when the very first page came back
                                // empty.
                                this.IsVisibleNoData = true;
                            }
                            //Loaded Item Count += Total Count from database
                            this.loadedItemCount += lPropertyList.Count();
                            // A short batch means the end was reached, which stops further
                            // loading.
                            this.itemLoadMoreItem = false;
                        }
                        if (lPropertyList != null)
                        {
                            lPropertyList?.Clear();
                            lPropertyList = null;
                        }
                        this.Calculation();
                        // The page counter advances only after a batch has been processed, so a
                        // failed batch is requested again at the same offset.
                        this.currentCount++;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged twice: once through Logger and once through AppErrorLogs.
                    Logger.LogInfo("ItemsViewModel", "ItemsViewModel -" + ex.Message);
                    this.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                }
            }
        }
        /// <summary>
        /// Wraps GetTotal so that a failure while totaling is logged rather than thrown to the
        /// grid-loading code.
        /// </summary>
        public void Calculation()
        {
            try
            {
                GetTotal();
            }
            catch (Exception ex)
            {
                this.AppErrorLogs(ex, "NewOrderViewModel", MethodBase.GetCurrentMethod().Name, "");
            }
        }
        
        #endregion
    }
