/*
 * Runs a truck-loading screen where the signed-in loader maps a driver, lists that driver's orders
 * in a paged grid, and can move selected orders to another driver.
 * GetDriverLstAndSetDriverWithLoader restores a mapping from the local LoaderDriverMap table,
 * StartLoading creates one on the server and RealeaseDriver removes it, and each of them sets
 * DriverMap, SLoaderAccessToken, RefreshLoaderData and IsLoaderLockEnable together.
 * RefreshLoaderData gates the commands and the order query, so the grid is neither listed nor
 * synced until a driver is mapped. ReloadGrid and ReloadTrfGrid reset their paging counters and
 * fetch a first batch, and GetMoreItems and GetMoreTrfItems append later batches. The sync
 * commands push or pull local tables through HttpService and UpdateDataCommon, then reload the
 * grid.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BelraTro.Generics;
using BelraTro.Models;
using BelraTro.Services;
using System.Collections.ObjectModel;
using System.Net;
using System.Text;

namespace BelraTro
{
    public partial class TruckLoadingViewModel : BBaseViewModel
    {
        #region Listing Load
        /// <summary>
        /// Set true only when the first batch of either grid comes back empty, and set false again
        /// whenever a full batch arrives.
        /// </summary>
        [ObservableProperty]
        bool isVisibleNoData;
       
        /// <summary>
        /// Both bounds are one year either side of the moment the view model is built, and they
        /// keep the time of day.
        /// </summary>
        [ObservableProperty]
        private DateTime maximumDate;

        [ObservableProperty]
        private DateTime minimumDate;

        /// <summary>
        /// Start of the window passed, with ToDate, to both order queries; the constructor
        /// truncates both dates to midnight.
        /// </summary>
        [ObservableProperty]
        private DateTime fromDate;

        [ObservableProperty]
        private DateTime toDate;
        [ObservableProperty]
        ColumnDefinition columanDef;

        /// <summary>
        /// Rows of the main grid. ReloadGrid empties this collection in place and GetMoreItems
        /// appends to it, so after the first load the bindings keep the same instance.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<TruckLoadingGridProperty> truckLoadingList;

        /// <summary>
        /// Rows of the transfer grid. Transfer treats a row as chosen only when its Column6 holds
        /// the exact text "True".
        /// </summary>
        [ObservableProperty]
        ObservableCollection<TrfGridProperty> orderTrfList;

        [ObservableProperty]
        TruckLoadingGridProperty orderForDelivery;

        /// <summary>
        /// Every driver returned by GetDriverMap; ShipMethods is derived from it by leaving out the
        /// mapped driver.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<DriverMap> driverMaps;

        /// <summary>
        /// The driver mapped to this loader. Its ShipMethodId is the driver id sent to the server
        /// and used to filter both order queries. It is set to an empty DriverMap, not null, while
        /// a stored mapping is being restored.
        /// </summary>
        [ObservableProperty]
        DriverMap driverMap;

        /// <summary>
        /// Transfer targets: the drivers whose QbMapId differs from DriverMap's.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<DriverMap> shipMethods;

        /// <summary>
        /// Target used by Transfer; ShippingMethod defaults it to the first entry of ShipMethods.
        /// </summary>
        [ObservableProperty]
        DriverMap shipMethod;

        /// <summary>
        /// True while no driver mapping is confirmed for this loader. The paths that confirm a
        /// mapping set it false together with RefreshLoaderData true.
        /// </summary>
        [ObservableProperty]
        bool isLoaderLockEnable;

        /// <summary>
        /// Gate for Refresh, DataSync, Transfer and Update, and for the query inside GetMoreItems.
        /// It starts true in the constructor, turns false as soon as
        /// GetDriverLstAndSetDriverWithLoader runs, and turns true again only if a stored mapping
        /// matches a known driver.
        /// </summary>
        [ObservableProperty]
        bool refreshLoaderData;

        /// <summary>
        /// Access token of the current mapping. StartLoading generates it, a restore reads it from
        /// the stored LoaderDriverMap row, and RealeaseDriver uses it to find that row again.
        /// </summary>
        [ObservableProperty]
        string sLoaderAccessToken = string.Empty;

        /// <summary>
        /// Column layout for the transfer grid, read once in the constructor from the TransferGrid
        /// entry.
        /// </summary>
        [ObservableProperty]
        List<MasterGridCustom> gridPropertyListPopUp;

        /// <summary>
        /// Paging state for the transfer grid, kept apart from the main grid's counters.
        /// trfCurrentCount counts the batches requested, trfLoadedItemCount counts the rows
        /// received, and trfitemLoadMoreItem turns false after a short batch.
        /// </summary>
        public int trfCurrentCount = 0;
        public int trfLoadedItemCount = 0;
        public bool trfitemLoadMoreItem = true;

        /// <summary>
        /// Tables pulled from the server after StartLoading creates a mapping, and bulk-pushed by
        /// RealeaseDriver before the mapping is removed.
        /// </summary>
        GenericItem[] lodingTable = new GenericItem[] {new SalesOrder() ,
                new SalesOrderLineItem(), new SalesOrderSupTbl(),
                new SOIDocument(),new SOLineItemSupTbl(),new LoaderDriverMap(),
                new Invoice(),new InvoiceLineItem(),new ReceivePayment(),
                new ReceivePaymentApplyTo()};



        #endregion Listing Load
        /// <summary>
        /// Sets the main grid layout and the default date window. For example, with neither
        /// TRUCK_LOADING_FROM_DATE nor TRUCK_LOADING_TO_DATE set, FromDate is 30 days ago at
        /// midnight and ToDate is tomorrow at midnight.
        /// </summary>
        public TruckLoadingViewModel()
        {
            SetDynamicProperty("TruckLoadingView", "TruckLoadingViewGrid", "");
            GridPropertyListPopUp = Radius360XGlobal.GetGridPropertyList("TruckLoadingView", "TransferGrid");
            int fDate = -30;
            if (!string.IsNullOrEmpty(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.TRUCK_LOADING_FROM_DATE)))
            {
                // TryParse writes 0 when the text is not a whole number, so a non-numeric option
                // moves FromDate to today rather than keeping the -30 default. An option of "-7"
                // gives midnight seven days back.
                int.TryParse(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.TRUCK_LOADING_FROM_DATE), out fDate);
            }


            int tDate = 1;
            if (!string.IsNullOrEmpty(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.TRUCK_LOADING_TO_DATE)))
            {
                // The same rule applies to the end offset: a non-numeric value yields 0, which
                // makes ToDate today at midnight instead of tomorrow.
                int.TryParse(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.TRUCK_LOADING_TO_DATE), out tDate);
            }
            MaximumDate = DateTime.Now.AddDays(365);
            MinimumDate = DateTime.Now.AddDays(-365);
            FromDate = DateTime.Now.AddDays(fDate).Date;
            // Example: at 15:20 with tDate 1, ToDate is tomorrow at 00:00.
            ToDate = DateTime.Now.Date.AddDays(tDate).Date;
            // Starts true, so the gate stays open until GetDriverLstAndSetDriverWithLoader decides
            // from the stored data.
            RefreshLoaderData = true;
        }
        
        /// <summary>
        /// Rebuilds the driver list and restores this loader's mapping from the local
        /// LoaderDriverMap table. It first puts the screen into the locked, unmapped state. It
        /// unlocks only when a row for the logged-in user with IsDeleted "0" names a DriverID found
        /// in the driver list. Otherwise DriverMap stays an empty object and the lock stays on.
        /// Only the first stored row is considered.
        /// </summary>
        public void GetDriverLstAndSetDriverWithLoader()
        {
            try
            {
                // The work is queued on the UI dispatcher, so this method returns before any of
                // these properties change.
                Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(() =>
                {
                    RefreshLoaderData = false;
                    IsLoaderLockEnable = true;
                    DriverMap = new DriverMap();
                    // Cleared before the lookup so that no previous driver id stays set when no
                    // match is found.
                    Radius360XGlobal.MapedDriverId = "";
                    DriverMaps = new ObservableCollection<DriverMap>(objRadius360XQuery.GetDriverMap());
                    if (DriverMaps != null && DriverMaps.Count > 0)
                    {
                        var loadeDriverMap = MainLib.LoaderDriverMapDB.GetItemsFromIdOfTwoField("LoaderID", Radius360XGlobal.GetLoginUserGUID(), "IsDeleted", "0");
                        if (loadeDriverMap.Any())
                        {
                            // The stored DriverID is matched against ShipMethodId in the driver
                            // list; for example, a row with DriverID D7 restores the driver whose
                            // ShipMethodId is D7.
                            var driver = DriverMaps.Where(x => x.ShipMethodId == loadeDriverMap.FirstOrDefault().DriverID);
                            if (driver.Any())
                            {
                                DriverMap = driver.FirstOrDefault();
                                Radius360XGlobal.MapedDriverId = DriverMap.ShipMethodId;
                                // The token comes from the stored row, so a later RealeaseDriver
                                // can find the same row by it.
                                SLoaderAccessToken = loadeDriverMap.FirstOrDefault().LoaderAccessToken;
                                RefreshLoaderData = true;
                                IsLoaderLockEnable = false;
                            }
                        }

                    }
                });
                
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Restarts the main grid from the first batch. It clears the rows, zeroes loadedItemCount
        /// and currentCount and re-enables paging. It then loads one batch and refreshes pending
        /// counts only when the selected driver has a ShipMethodId. With no driver, the grid ends
        /// up empty and the no-data label hidden. Being async void, it is not awaited by its
        /// callers, and its exceptions are logged here.
        /// </summary>
        public async void ReloadGrid()
        {
            if(TruckLoadingList == null)
            {
                TruckLoadingList = new ObservableCollection<TruckLoadingGridProperty>();
            }
            try
            {
                if (TruckLoadingList != null)
                {
                    TruckLoadingList.Clear();
                }
                loadedItemCount = 0;
                currentCount = 0;
                itemLoadMoreItem = true;
                IsVisibleNoData = false;
                // During a restore DriverMap may be the empty object, whose ShipMethodId is null
                // or empty, and then nothing loads.
                if (DriverMap != null && !string.IsNullOrEmpty(DriverMap?.ShipMethodId))
                {
                    GetMoreItems(TruckLoadingList);
                    // Runs only after the first batch has been added.
                    await SetPending();
                }
                
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "TruckLoadingViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Appends the next batch of the mapped driver's orders to mainItemList. The offset is
        /// currentCount × batchCount; with batchCount 20, the third call (currentCount 2) asks for
        /// rows from 40 onward. A full batch keeps paging on, a short batch turns itemLoadMoreItem
        /// off, and an empty first batch shows the no-data label. currentCount advances on every
        /// call that does not throw, even when the gate blocks the query.
        /// </summary>
        public void GetMoreItems(ObservableCollection<TruckLoadingGridProperty> mainItemList)
        {
            if(mainItemList == null)
            {
                // A null argument is replaced by a local collection, and the rows then go into
                // that collection rather than into any list the caller holds.
                mainItemList = new ObservableCollection<TruckLoadingGridProperty>(); 
            }
            List<TruckLoadingGridProperty>? itemList = null;
            try
            {
                int counter = 0;
                if (currentCount > 0)
                {
                    counter = currentCount * batchCount;
                }
                if (DriverMap != null)
                {
                    // No query runs unless a driver id exists and RefreshLoaderData is on.
                    if (!string.IsNullOrEmpty(DriverMap?.ShipMethodId) && RefreshLoaderData)
                    {
                        itemList = objRadius360XQuery.GetOrderForTruckLoading(counter, batchCount, FromDate, ToDate, SearchBarText, DriverMap?.ShipMethodId);
                        if (itemList != null)
                        {
                            foreach (var item in itemList)
                            {
                                // Each row gets a color status and a total from two further
                                // lookups, so every batch costs two extra queries per order beyond
                                // the page query.
                                SetOrderRowColor(item);
                                // TotalSOQty is the summed OrderQty formatted with
                                // displayRoundudDigit decimals. With 2 digits, 1234.5 becomes
                                // "1,234.50" under a culture that groups with commas.
                                item.TotalSOQty = (objRadius360XQuery.GetTotalQty(item.SalesOrderSupId, "TruckLoadingView").Sum(x => x.OrderQty)).ToString($"N{Radius360XGlobal.displayRoundudDigit}");
                                mainItemList.Add(item); 
                            }
                        }
                        // Only a batch of exactly batchCount rows suggests that more may follow.
                        if (itemList != null && batchCount == itemList.Count())
                        {
                            loadedItemCount += batchCount;
                            IsVisibleNoData = false;
                        }
                        else
                        {
                            // Reached for a short or empty batch. The label shows only when the
                            // very first batch (counter 0) returns no rows.
                            if (counter == 0 && itemList.Count() <= 0)
                            {
                                IsVisibleNoData = true;
                            }

                            loadedItemCount += itemList.Count();
                            itemLoadMoreItem = false;
                        }
                    }
                }
                currentCount++;

            }
            catch (Exception ex)
            {
                Logger.LogInfo("TodaysOrderForDeliveryViewModel", "TodaysOrderForDeliveryViewModel -" + ex.Message);
                AppErrorLogs(ex, "TruckLoadingViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Sets RowColorStatus from the order's line items in the local SOLineItemSupTbl table. It
        /// uses the summed picking, order and loading quantities and whether any line carries
        /// ProcessNotes. When a note exists the result is 6, 7, 8 or 10; without notes it is 8 or
        /// -1. A back order (OrdType 2) with nothing loaded is then forced to 11. An order with no
        /// line items sums to zero everywhere and gets -1, or 11 as a back order.
        /// </summary>
        private static void SetOrderRowColor(TruckLoadingGridProperty item)
        {
            var orderInfo = MainDefinitions.SOLineItemSupTblDB.GetItemsFromIdOfField("SalesOrderSupId", item.SalesOrderSupId);
            var totalPikingQty = orderInfo.Sum(x => x.PickingQty);
            var totalOrderQty = orderInfo.Sum(x => x.OrderQty);
            var totalLoadingQty = orderInfo.Sum(x => x.LoadingQty);
            // Example with a note: order 10, picking 10 and loading 0 gives 6; with picking 7
            // instead, the next branch gives 7.
            if (totalLoadingQty == 0 && totalPikingQty == totalOrderQty && orderInfo.Any(x => !string.IsNullOrEmpty(x.ProcessNotes)))
            {
                item.RowColorStatus = 6;
            }
            else if (totalLoadingQty == 0 && totalPikingQty != totalOrderQty && orderInfo.Any(x => !string.IsNullOrEmpty(x.ProcessNotes)))
            {
                item.RowColorStatus = 7;
            }
            else if (totalLoadingQty == totalPikingQty && orderInfo.Any(x => !string.IsNullOrEmpty(x.ProcessNotes)))
            {
                item.RowColorStatus = 8;
            }
            else if (totalLoadingQty != totalPikingQty && orderInfo.Any(x => !string.IsNullOrEmpty(x.ProcessNotes)))
            {
                item.RowColorStatus = 10;
            }
            else if (orderInfo.All(x => string.IsNullOrEmpty(x.ProcessNotes)))
            {
                if (totalLoadingQty == 0 && totalPikingQty == 0)
                {
                    item.RowColorStatus = -1;
                }
                else if (totalOrderQty != totalLoadingQty && orderInfo.Any(x => x.LoadingQty > 0))
                {
                    item.RowColorStatus = 8;
                }
                else if (totalLoadingQty == totalOrderQty)
                { item.RowColorStatus = 8; }
                else
                {
                    item.RowColorStatus = -1;
                }
            }
            else { item.RowColorStatus = -1; }

            //if it is back orders
            if (item.OrdType == 2 && totalLoadingQty == 0)
            {
                item.RowColorStatus = 11;
            }
        }

        #region General Methods and Commands

        #region Refresh
        /// <summary>
        /// Hides the backdrop and shows an alert instead of reloading while no driver is mapped;
        /// otherwise it restarts the main grid. ReloadGrid is not awaited, so IsActivityInProgres
        /// is cleared before the reload finishes.
        /// </summary>
        [RelayCommand]
        async Task Refresh()
        {
            if(IsVisibleBackdrop)
            {
                IsVisibleBackdrop = false;
            }

            try
            {
                if (!RefreshLoaderData)
                {
                    await DisplayAlert.ShowAlertAsync("Alert", "Please map driver.", "Ok");
                    return;
                }

                ReloadGrid();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "TruckLoadingViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                IsActivityInProgres = false;
            }
        }
        #endregion Refresh

        #region DataSync
        /// <summary>
        /// Re-downloads the item, customer, shipping address and price tables, then restarts the
        /// grid. When offline it only shows a toast, worded either for demo users or for a missing
        /// connection.
        /// </summary>
        [RelayCommand]
        public async Task DataSync()
        {
            if (IsVisibleBackdrop)
            {
                IsVisibleBackdrop = false;
            }

            try
            {
                if (!RefreshLoaderData)
                {
                    await DisplayAlert.ShowAlertAsync("Alert", "Please map driver.", "Ok");
                    return;
                }

                if (Radius360XGlobal.IsConnection())
                {
                    GenericItem[] _rmResetTables = new GenericItem[]{new Item() ,
                new CustomerShippingAddress() ,
                    new Customer(), new PriceLevel(),
                    new PriceLevelPerItem()
                    };
                    IsActivityInProgres = true;
                    // Yields to the UI loop after raising the busy flag, because the calls that
                    // follow hold the thread through .Result and Wait.
                    await Task.Delay(10);
                    if (HttpService.CheckProgramIdFromUserManagmentAndReSetDataBase(true).Result)
                    {
                        // Wait(5000) returns after at most five seconds whether or not the sync
                        // has finished; the sync task keeps running after that.
                        UpdateDataCommon.SyncTables(_rmResetTables, true).Wait(5000);
                    }
                    IsActivityInProgres = false;
                    await Task.Delay(5);
                    App.ResetTimer();
                    ReloadGrid();
                }
                else
                {
                    if (Radius360XGlobal.IsDemoUser)
                    {
                        Radius360XGlobal.ShowToast("Not Allow with demo user");

                    }
                    else
                    {
                        Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");

                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "TruckLoadingViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                IsActivityInProgres = false;
            }
        }
        #endregion DataSync

        #region Transfer
        /// <summary>
        /// Moves the checked transfer-grid orders to the chosen ShipMethod. It first rewrites ship
        /// method and status on the selected SalesOrder and SalesOrderSupTbl rows and their line
        /// items. It then saves a copy of each matching SalesOrderSupTbl row and its lines under
        /// the target, pushes the four tables when online, and reloads the grid. It returns false
        /// on a failed check or a cancelled confirm, and true otherwise, including after a logged
        /// exception.
        /// </summary>
        [RelayCommand]
        public async Task<bool> Transfer()
        {
            try
            {
                if (!RefreshLoaderData)
                {
                    await DisplayAlert.ShowAlertAsync("Alert!", "Please map driver.", "Ok");
                    return false;
                }

                // A target must be chosen before the selection is checked.
                if (ShipMethod == null || string.IsNullOrEmpty(ShipMethod.ShipMethodId))
                {
                    await DisplayAlert.ShowAlertAsync("Alert!", "Select Shipmethod.", "Ok");
                    return false;
                }
                // Checkbox state is stored as text, so only the exact string "True" counts.
                var trfOrder = OrderTrfList.Where(x => x.Column6 == "True");
                if(trfOrder.Any())
                {
                    bool rslt = await DisplayAlert.ShowAlertAsync("Confirm", "Are you sure you wish to transfer to " + ShipMethod.ShipMethod + ".", "OK", "Cancel");
                    if (rslt)
                    {
                        IsActivityInProgres = true;
                        await Task.Delay(1);
                       // Ids are joined with "','" and have no outer quotes; for example, ids A
                       // and B give A','B.
                       string salesOrderIds = string.Join("','", trfOrder.Select(x => x.SalesOrderId));
                       string soorderSupIds = string.Join("','", trfOrder.Select(x => x.SalesOrderSupId));

                        // Four updates run on the original rows: ship method, then status, for
                        // SalesOrder and its lines, and the same two for SalesOrderSupTbl and
                        // SOLineItemSupTbl.
                        objRadius360XQuery.UpdateOrderShipMethod(salesOrderIds, ShipMethod.ShipMethodId,
                                                                          MainLib.SalesOrderDB.m_sTableName, -1, -1, 1, "");
                        objRadius360XQuery.UpdateOrderStatus(salesOrderIds, MainLib.SalesOrderLineItemDB.m_sTableName, -1, -1, 1, "SalesOrderId");

                        objRadius360XQuery.UpdateOrderShipMethod(soorderSupIds, ShipMethod.ShipMethodId,
                                                                          MainDefinitions.SalesOrderSupTblDB.m_sTableName,10,1,1);
                        objRadius360XQuery.UpdateOrderStatus(soorderSupIds, MainDefinitions.SOLineItemSupTblDB.m_sTableName,-1,1,1,"SalesOrderSupId");
                        
                        // Removing the quotes and splitting on commas recovers the ids: A','B
                        // becomes A,B, which splits into A and B.
                        foreach (string item in soorderSupIds.Replace("'", "").Split(","))
                        {
                            // Only a row whose IsDeleted is 1 and Status is 10 is copied, and only
                            // the first such row for the id.
                            var orderData = MainDefinitions.SalesOrderSupTblDB.GetItemsFromIdOfField("ID", item).Where(x => x.IsDeleted == 1 && x.Status == 10).FirstOrDefault();
                            if (orderData != null && !string.IsNullOrEmpty(orderData.ID))
                            {
                                SalesOrderSupTbl order = new SalesOrderSupTbl();
                                // The new instance is replaced by the fetched row, so the fields
                                // below are set on that row object itself. ID is cleared before
                                // SaveItem, and the id SaveItem returns becomes the parent id of
                                // the copied lines.
                                order = orderData;
                                order.ID = "";
                                order.SubmittedShipMethodId = ShipMethod.ShipMethodId;
                                order.ShipMethodId = ShipMethod.ShipMethodId;
                                // SalesRepId of the copy is the driver currently mapped to this
                                // loader, not the transfer target.
                                order.SalesRepId = Radius360XGlobal.MapedDriverId;
                                order.SyncPending = 1;
                                order.TimeCreated = Radius360XGlobal.FormulateDate();
                                order.TimeModified = Radius360XGlobal.FormulateDate();
                                // The copy is saved with Status 12, IsDeleted 0 and SyncPending 1.
                                // SyncPending 1 is the value the Send…OnServer methods select.
                                order.Status = 12;
                                order.IsDeleted = 0;
                                order.ConvertDates();

                                string orderId = MainDefinitions.SalesOrderSupTblDB.SaveItem(order);

                                // Line items of the original order with IsDeleted 1 are copied
                                // under the new parent id, each with IsDeleted 0 and SyncPending
                                // 1.
                                var orderItemList = MainDefinitions.SOLineItemSupTblDB.GetItemsFromIdOfField("SalesOrderSupId", item).Where(x => x.IsDeleted == 1);

                                if (orderItemList != null)
                                {
                                    foreach (var itemData in orderItemList)
                                    {
                                        SOLineItemSupTbl supOrder = new SOLineItemSupTbl();
                                        supOrder = itemData;
                                        supOrder.ID = "";
                                        supOrder.SalesOrderSupId = orderId;
                                        supOrder.IsDeleted = 0;
                                        supOrder.SyncPending = 1;
                                        order.TimeCreated = Radius360XGlobal.FormulateDate();
                                        order.TimeModified = Radius360XGlobal.FormulateDate();
                                        supOrder.ConvertDates();
                                        MainDefinitions.SOLineItemSupTblDB.SaveItem(supOrder);
                                    }
                                }
                            }
                        }
                        

                        // The local changes above are kept even when offline; only the push is
                        // skipped.
                        if (Radius360XGlobal.IsConnection())
                        {
                            GenericItem[] trfTables = new GenericItem[] { new SalesOrder() ,
                new SalesOrderLineItem(), new SalesOrderSupTbl(), new SOLineItemSupTbl() };
                            IsActivityInProgres = true;
                            await Task.Delay(10);
                            if (HttpService.CheckProgramIdFromUserManagmentAndReSetDataBase(true).Result)
                            {
                                // Bounded to five seconds, the same as the waits in DataSync and
                                // Update.
                                UpdateDataCommon.HTTP_BULK_PUT(trfTables).Wait(5000);
                            }

                            await SetPending();
                            IsActivityInProgres = false;
                            await Task.Delay(5);
                            App.ResetTimer();
                        }
                        else if (Radius360XGlobal.IsDemoUser)
                        {
                            Radius360XGlobal.ShowToast("Not Allow with demo user");
                        }
                        else
                        {
                            Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                        }
                        // Shown whether or not the push ran.
                        await DisplayAlert.ShowAlertAsync("Success", "Order transfer successfully.", "Ok");
                        ReloadGrid();
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    await DisplayAlert.ShowAlertAsync("Alert!", "Select order for transfer.", "Ok");
                    return false;
                }
            }
            catch (Exception ec)
            {
                AppErrorLogs(ec, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                IsActivityInProgres = false;
            }
            return true;
        }
        #endregion Transfer

        #region Update
        /// <summary>
        /// Pulls the sales order, line item and supplement tables along with SOPickingStatus, then
        /// reloads the grid. The reload also runs offline, after the toast.
        /// </summary>
        [RelayCommand]
        async Task Update()
        {
            if (IsVisibleBackdrop)
            {
                IsVisibleBackdrop = false;
            }

            try
            {
                if (!RefreshLoaderData)
                {
                    await DisplayAlert.ShowAlertAsync("Alert", "Please map driver.", "Ok");
                    return;
                }

                if (Radius360XGlobal.IsConnection())
                {
                    GenericItem[] _soSoPickingTables = new GenericItem[]{new SalesOrder() ,
                new SalesOrderLineItem(),new SalesOrderSupTbl(), new SOLineItemSupTbl()
                , new SOPickingStatus()
                    };
                    IsActivityInProgres = true;
                    await Task.Delay(10);
                    if (HttpService.CheckProgramIdFromUserManagmentAndReSetDataBase(true).Result)
                    {
                        UpdateDataCommon.SyncTables(_soSoPickingTables, true).Wait(5000);
                    }
                    IsActivityInProgres = false;
                    await Task.Delay(5);
                    App.ResetTimer();
                }
                else
                {
                    if (Radius360XGlobal.IsDemoUser)
                    {
                        Radius360XGlobal.ShowToast("Not Allow with demo user");
                    }
                    else
                    {
                        Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                    }
                }
                // Runs both online and offline.
                ReloadGrid();

            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Update

        #region RealeaseDriver
        /// <summary>
        /// Ends this loader's mapping. After a confirm it pushes every table in lodingTable and
        /// refreshes pending counts. Then, on the UI dispatcher, it proceeds only if SyncCount is
        /// 0: it posts the stored LoaderDriverMap row with IsDeleted 1 to the release endpoint. On
        /// 200 OK it marks the local row deleted and clears DriverMap, SLoaderAccessToken and
        /// MapedDriverId. For any response it then locks the screen and re-reads the mapping
        /// through GetDriverLstAndSetDriverWithLoader.
        /// </summary>
        [RelayCommand]
        async Task RealeaseDriver()
        {

            try
            {
                if (Radius360XGlobal.IsConnection())
                {
                    bool res = await DisplayAlert.ShowAlertAsync("Alert!", "Do you really wish to release the driver? ", "Yes", "No");
                    string sRequestUri = "";
                    if (res)
                    {
                        IsActivityInProgres = true;

                        await Task.Delay(5);

                        // Two program checks run one after the other; the push happens only when
                        // both return true.
                        if (HttpService.CheckProgramIdFromUserManagmentAndReSetDataBase(true).Result)
                        {
                            App.ResetTimer();
                            await Task.Delay(1);

                            if (HttpService.CheckProgramIdFromUserManagmentAndReSetDataBase(true).Result)
                            {
                                UpdateDataCommon.HTTP_BULK_PUT(lodingTable).Wait(5000);
                            }

                            await SetPending();

                            await Task.Delay(100);
                            // The queued lambda runs after this method has returned and its
                            // finally has cleared IsActivityInProgres. The lambda's own finally
                            // clears the flag again and reloads the grid.
                            Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(async () =>
                            {
                                // SyncCount is read on the UI thread after SetPending, and any
                                // pending count stops the release with an alert.
                                if (Radius360XGlobal.SyncCount == 0)
                                {
                                    try
                                    {
                                        LoaderDriverMap loaderDiverMapData = new LoaderDriverMap();

                                        // With no token, no request is sent and only the finally
                                        // block runs.
                                        if (!string.IsNullOrWhiteSpace(SLoaderAccessToken))
                                        {
                                            var loadedriverMap = MainLib.LoaderDriverMapDB.GetItemsFromIdOfField("LoaderAccessToken", SLoaderAccessToken);
                                            if (loadedriverMap.Any())
                                            {
                                                // If no stored row has this token, the new empty
                                                // LoaderDriverMap is kept and its fields are sent as
                                                // they are.
                                                loaderDiverMapData = loadedriverMap.FirstOrDefault();
                                            }
                                            string sID = loaderDiverMapData.ID;
                                            string sLoaderID = loaderDiverMapData.LoaderID;
                                            string sName = loaderDiverMapData.Name;
                                            // This local differs from the SLoaderAccessToken
                                            // property only in case, and holds the token of the
                                            // stored row.
                                            string sLoaderAccessToken = loaderDiverMapData.LoaderAccessToken;
                                            string sProgramId = Radius360XGlobal.GetProgramId();
                                            string data = "";
                                            // Builds
                                            // {"ID","LoaderID","DriverID","Name","LoaderAccessToken","IsActive":1,"IsDeleted":1,"ProgramId"}
                                            // by string concatenation, with DriverID taken from
                                            // the current DriverMap.
                                            data = "{";
                                            data += "\"ID\":\"";
                                            data += sID;
                                            data += "\",";
                                            data += "\"LoaderID\":\"";
                                            data += sLoaderID;
                                            data += "\",";
                                            data += "\"DriverID\":\"";
                                            data += DriverMap.ShipMethodId;
                                            data += "\",";
                                            data += "\"Name\":\"";
                                            data += sName;
                                            data += "\",";
                                            data += "\"LoaderAccessToken\":\"";
                                            data += sLoaderAccessToken;
                                            data += "\",";
                                            data += "\"IsActive\":";
                                            data += "1";
                                            data += ",";
                                            data += "\"IsDeleted\":";
                                            data += "1";
                                            data += ",";
                                            data += "\"ProgramId\":\"";
                                            data += sProgramId;
                                            data += "\"";
                                            data += "}";
                                            // The token is replaced with *** before the body is
                                            // logged.
                                            Logger.LogInfo("Truck LoadingViewModel", "FormulateRequest sJSONData={0}", string.IsNullOrEmpty(sLoaderAccessToken) ? data : data.Replace(sLoaderAccessToken, "***"));
                                            string token = Radius360XGlobal.GetLoginSecurityToken();

                                            var APIName = Radius360XGlobal.GetAPIName();

                                            var completeURl = "https://";
                                            completeURl += Radius360XGlobal.GetAPIName();
                                            var handler = new BelraTro.Helpers.NativeMessageHandler();
                                            using (HttpClient client = new HttpClient(handler))
                                            {
                                                client.BaseAddress = new Uri(completeURl);
                                                // 200000 milliseconds, which is a 200-second
                                                // timeout.
                                                TimeSpan interval = new TimeSpan(0, 0, 0, 0, 200000);
                                                client.Timeout = interval;
                                                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                                                sRequestUri = "/API/LoaderDriverMap/ReleaseDriver";
                                                using (HttpContent content_requested = new StringContent(data, Encoding.UTF8, "application/json"))
                                                {
                                                    using (HttpResponseMessage response = await client.PostAsync(sRequestUri, content_requested))
                                                    {
                                                        if (response != null)
                                                        {
                                                            using (HttpContent content = response.Content)
                                                            {

                                                                string result = await content.ReadAsStringAsync();
                                                                // Only 200 OK clears the local mapping; the body
                                                                // read above is not inspected.
                                                                if (response.StatusCode == HttpStatusCode.OK)
                                                                {
                                                                    loaderDiverMapData.IsDeleted = 1;
                                                                    MainLib.LoaderDriverMapDB.UpdateItem(loaderDiverMapData);
                                                                    // DriverMap becomes null here; the call to
                                                                    // GetDriverLstAndSetDriverWithLoader below then sets
                                                                    // it to either an empty DriverMap or a restored one.
                                                                    DriverMap = null;
                                                                    IsLoaderLockEnable = true;
                                                                    RefreshLoaderData = false;
                                                                    SLoaderAccessToken = "";
                                                                    Radius360XGlobal.MapedDriverId = "";
                                                                }
                                                            }
                                                        }
                                                        // Runs for any received response, success or not,
                                                        // and leaves the final lock state to the
                                                        // stored-mapping lookup.
                                                        RefreshLoaderData = false;
                                                        IsLoaderLockEnable = true;
                                                        GetDriverLstAndSetDriverWithLoader();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (HttpRequestException)
                                    {
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    finally
                                    {
                                        IsActivityInProgres = false;
                                        // When no mapping remains, ReloadGrid finds no
                                        // ShipMethodId and leaves the grid empty.
                                        ReloadGrid();
                                    }
                                }
                                else
                                {
                                    await DisplayAlert.ShowAlertAsync("Alert!", "Ensure there is no pending sync before releasing the driver.", "Ok");
                                }
                            });
                        }
                    }
                }
                else
                {
                    Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "TruckLoadingViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                IsActivityInProgres = false;
            }
        }
        #endregion RealeaseDriver

        #region StartLoading
        /// <summary>
        /// Asks the server to map the selected driver to this loader, using a fresh record id and a
        /// fresh loader token. A 201 Created response keeps the token, opens the gate, pulls and
        /// applies each table in lodingTable, and reloads the grid. On 200 OK it queues a "driver
        /// already mapped" alert, refreshes the LoaderDriverMap table and re-reads the stored
        /// mapping. Other statuses and request errors change nothing except the busy flag.
        /// </summary>
        [RelayCommand]
        async Task StartLoading()
        {
            try
            {
                if (Radius360XGlobal.IsConnection())
                {
                    if (DriverMap != null && !string.IsNullOrWhiteSpace(DriverMap.ShipMethodId))
                    {
                        IsActivityInProgres = true;

                        // When this check returns false, nothing is sent and no message is shown.
                        if (HttpService.CheckProgramIdFromUserManagmentAndReSetDataBase(true).Result)
                        {
                            GenericItem ldm = new LoaderDriverMap();
                            LoaderDriverMap loaderDiverMapData = new LoaderDriverMap();
                            // Both ids are new GUIDs on every call, so each attempt offers a new
                            // record and a new token.
                            string sID = Guid.NewGuid().ToString();
                            string sLoaderID = Radius360XGlobal.GetLoginUserGUID();
                            string sName = Radius360XGlobal.GetLoginUserName();
                            string loaderToken = Guid.NewGuid().ToString();
                            string sProgramId = Radius360XGlobal.GetProgramId();
                            string data = "";
                            data = "{";
                            data += "\"ID\":\"";
                            data += sID;
                            data += "\",";
                            data += "\"LoaderID\":\"";
                            data += sLoaderID;
                            data += "\",";
                            data += "\"DriverID\":\"";
                            data += DriverMap.ShipMethodId;
                            data += "\",";
                            data += "\"Name\":\"";
                            data += sName;
                            data += "\",";
                            data += "\"LoaderAccessToken\":\"";
                            data += loaderToken;
                            data += "\",";
                            data += "\"IsActive\":";
                            data += "1";
                            data += ",";
                            data += "\"ProgramId\":\"";
                            data += sProgramId;
                            data += "\"";
                            data += "}";
                            // Logged with the new token masked.
                            Logger.LogInfo("Truck LoadingViewModel", "FormulateRequest sJSONData={0}", data.Replace(loaderToken, "***"));
                            string token = Radius360XGlobal.GetLoginSecurityToken();
                            string sRequestUri = "";
                            try
                            {
                                Radius360XGlobal.GetAPIName();
                                var completeURl = "";
                                completeURl = "https://";
                                completeURl += Radius360XGlobal.GetAPIName();

                                var handler = new BelraTro.Helpers.NativeMessageHandler();
                                using (HttpClient client = new HttpClient(handler))
                                {
                                    client.BaseAddress = new Uri(completeURl);
                                    // 200000 milliseconds, which is a 200-second timeout.
                                    TimeSpan interval = new TimeSpan(0, 0, 0, 0, 200000);
                                    client.Timeout = interval;
                                    client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                                    sRequestUri = "/API/LoaderDriverMap";
                                    using (HttpContent content_requested = new StringContent(data, Encoding.UTF8, "application/json"))
                                    {
                                        using (HttpResponseMessage response = await client.PostAsync(sRequestUri, content_requested))
                                        {
                                            if (response != null)
                                            {
                                                using (HttpContent content = response.Content)
                                                {
                                                    string result = await content.ReadAsStringAsync();
                                                    if (response.StatusCode == HttpStatusCode.Created)
                                                    {
                                                        // The token is kept only after the server reports
                                                        // creation.
                                                        SLoaderAccessToken = loaderToken;
                                                        RefreshLoaderData = true;
                                                        IsLoaderLockEnable = false;
                                                        await Task.Delay(1);
                                                        // Each table is fetched by its API and sync names,
                                                        // and written into its local table only when the
                                                        // response is non-empty.
                                                        foreach (var target_table in lodingTable)
                                                        {
                                                            var x = await HttpService.HTTP_GET(target_table.m_sAPITableName, target_table.m_sRadiusSyncTableName);

                                                            if (x != null && x.Length > 0)
                                                            {
                                                                UpdateDataCommon.ModifiedDate_Reset(target_table.m_sTableName, x, "Item Changed", false);
                                                            }
                                                        }
                                                        await Task.Delay(1);
                                                        // MapedDriverId is set only after all tables have
                                                        // been pulled.
                                                        if(DriverMap != null && !string.IsNullOrEmpty(DriverMap.ShipMethodId))
                                                        {
                                                            Radius360XGlobal.MapedDriverId = DriverMap.ShipMethodId; 
                                                        }
                                                        ReloadGrid();
                                                    }
                                                    else if (response.StatusCode == HttpStatusCode.OK)
                                                    {
                                                        // The lock and gate are closed while LoaderDriverMap
                                                        // is refreshed and reopened afterwards.
                                                        // GetDriverLstAndSetDriverWithLoader then sets them
                                                        // again from the refreshed rows, locking the screen
                                                        // when no stored row for this user matches a driver.
                                                        IsLoaderLockEnable = true;
                                                        RefreshLoaderData = false;
                                                        Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(async () =>
                                                        {
                                                            // The alert is queued on the dispatcher and not
                                                            // awaited, so the refresh below carries on while it
                                                            // is shown.
                                                            await DisplayAlert.ShowAlertAsync("", "Driver already map with another Loader", "Ok");
                                                        });
                                                        var x = await HttpService.HTTP_GET(ldm.m_sAPITableName, ldm.m_sRadiusSyncTableName);

                                                        if (x != null && x.Length > 0)
                                                        {
                                                            UpdateDataCommon.ModifiedDate_Reset(ldm.m_sTableName, x, "Item Changed", false);
                                                        }
                                                        IsLoaderLockEnable = false;
                                                        RefreshLoaderData = true;
                                                        GetDriverLstAndSetDriverWithLoader();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            catch (HttpRequestException)
                            {
                            }
                            catch (Exception)
                            {
                            }
                            finally
                            {
                                IsActivityInProgres = false;
                            }
                        }
                    }
                    else
                    {
                        await DisplayAlert.ShowAlertAsync("Alert", "Before Start loading Please Select Driver ", "OK");
                    }
                }
                else
                {
                    if (Radius360XGlobal.IsDemoUser)
                    {
                        Radius360XGlobal.ShowToast("Not Allow with demo user");

                    }
                    else
                    {
                        Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");

                    }
                }

            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "TruckLoadingViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                IsActivityInProgres = false;
            }
        }
        #endregion StartLoading
        #endregion General Methods and Commands

        #region Shipp Method Data

        /// <summary>
        /// Fills ShipMethods with every driver except the mapped one, compared by QbMapId, selects
        /// the first and reloads the transfer grid. With no other drivers, ShipMethod and the
        /// transfer grid keep their earlier contents.
        /// </summary>
        internal void ShippingMethod()
        {
            try
            {
                // If DriverMap is null the comparison is against null, which leaves out drivers
                // whose QbMapId is null.
                ShipMethods = new ObservableCollection<DriverMap>(DriverMaps.Where(x => x.QbMapId != DriverMap?.QbMapId));
                if (ShipMethods != null && ShipMethods.Count > 0)
                {
                    ShipMethod = ShipMethods.FirstOrDefault(); 
                    ReloadTrfGrid();
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "TruckLoadingViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Restarts the transfer grid using the trf-prefixed counters and loads its first batch.
        /// </summary>
        public void ReloadTrfGrid()
        {
            if (OrderTrfList == null)
            {
                OrderTrfList = new ObservableCollection<TrfGridProperty>();
            }
            try
            {
                if (OrderTrfList != null)
                {
                    OrderTrfList.Clear();
                }
                trfLoadedItemCount = 0;
                trfCurrentCount = 0;
                trfitemLoadMoreItem = true;
                GetMoreTrfItems(OrderTrfList);

            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "TruckLoadingViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Appends the next batch of transfer candidates for the mapped driver at offset
        /// trfCurrentCount × batchCount. Unlike GetMoreItems, it runs without the RefreshLoaderData
        /// gate and passes the search text after the driver id. It sets the same IsVisibleNoData
        /// flag as the main grid, so the grid that loads last decides whether the label shows.
        /// </summary>
        public void GetMoreTrfItems(ObservableCollection<TrfGridProperty> mainItemList)
        {
            if (mainItemList == null)
            {
                mainItemList = new ObservableCollection<TrfGridProperty>();
            }
            List<TrfGridProperty>? itemList = null;
            try
            {
                int counter = 0;
                if (trfCurrentCount > 0)
                {
                    counter = trfCurrentCount * batchCount;
                }

                itemList = objRadius360XQuery.GetTrfOrder(counter, batchCount,
                    FromDate, ToDate, DriverMap?.ShipMethodId, SearchBarText);
                foreach (var item in itemList)
                {
                    mainItemList.Add(item);
                }

                if (itemList != null && batchCount == itemList.Count())
                {
                    trfLoadedItemCount += batchCount;
                    IsVisibleNoData = false;
                }
                else
                {
                    // Shown only when the first transfer batch is empty.
                    if (counter == 0 && itemList.Count() <= 0)
                    {
                        IsVisibleNoData = true;
                    }

                    trfLoadedItemCount += itemList.Count();
                    trfitemLoadMoreItem = false;
                }
                trfCurrentCount++;

            }
            catch (Exception ex)
            {
                Logger.LogInfo("TodaysOrderForDeliveryViewModel", "TodaysOrderForDeliveryViewModel -" + ex.Message);
                AppErrorLogs(ex, "TruckLoadingViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Shipping Method Data
        #region Update Methods

        /// <summary>
        /// Pushes every SalesOrder row with SyncPending 1 in one bulk PUT keyed by the first row's
        /// ID, and reads the reply as JSON holding the accepted ids. Each returned id has
        /// SyncPending cleared through UpdateEditted, on an object that carries only ID and
        /// SyncPending. It returns "done" when nothing is pending or the reply was applied. It
        /// returns an empty string on a rejected or empty reply, or after a logged exception.
        /// </summary>
        string SendOrderOnServer()
        {
            string result = "";
            try
            {
                var pendingSalesOrderList = (List<SalesOrder>)MainLib.SalesOrderDB.GetItemsFromIdOfField("SyncPending", "1");
                // Nothing pending counts as success.
                if (pendingSalesOrderList.Count == 0)
                {
                    return "done";
                }

                // .Result holds the thread until the upload completes.
                string lstIds = HttpService.HTTP_BULK_PUT(pendingSalesOrderList[0].ID, "SalesOrder", Newtonsoft.Json.JsonConvert.SerializeObject(pendingSalesOrderList)).Result;

                // Either of these two reply texts, or an empty reply, leaves every row pending and
                // the result empty.
                if (lstIds != "Bad Request" && lstIds != "Duplicate Device" && !string.IsNullOrEmpty(lstIds))
                {
                    // Each element is turned back into an id with ToString; a reply of ["a1","b2"]
                    // clears SyncPending on a1 and b2.
                    var lstIdsData = Newtonsoft.Json.JsonConvert.DeserializeObject(lstIds) as System.Collections.IEnumerable;
                    if (lstIdsData != null)
                    {
                        foreach (var item in lstIdsData)
                        {
                            SalesOrder obj = new SalesOrder();
                            obj.ID = item.ToString();
                            obj.SyncPending = 0;
                            MainLib.SalesOrderDB.UpdateEditted(obj);
                        }
                        result = "done";
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// Same push-and-acknowledge sequence as SendOrderOnServer, for SalesOrderLineItem rows
        /// with SyncPending 1. Ids returned by the server are cleared one by one, and "done" means
        /// nothing was pending or the reply was applied.
        /// </summary>
        string SendOrderItemOnServer()
        {
            string result = "";
            try
            {
                var pendingSalesOrderList = (List<SalesOrderLineItem>)MainLib.SalesOrderLineItemDB.GetItemsFromIdOfField("SyncPending", "1");
                if (pendingSalesOrderList.Count == 0)
                {
                    return "done";
                }
                // Keyed by the first pending line item's ID; the whole pending list goes in one
                // serialized body.
                string lstIds = HttpService.HTTP_BULK_PUT(pendingSalesOrderList[0].ID, "SalesOrderLineItem", Newtonsoft.Json.JsonConvert.SerializeObject(pendingSalesOrderList)).Result;
                if (lstIds != "Bad Request" && lstIds != "Duplicate Device" && !string.IsNullOrEmpty(lstIds))
                {
                    var lstIdsData = Newtonsoft.Json.JsonConvert.DeserializeObject(lstIds) as System.Collections.IEnumerable;
                    if (lstIdsData != null)
                    {
                        foreach (var item in lstIdsData)
                        {
                            SalesOrderLineItem obj = new SalesOrderLineItem();
                            obj.ID = item.ToString();
                            obj.SyncPending = 0;
                            MainLib.SalesOrderLineItemDB.UpdateEditted(obj);
                        }
                        result = "done";
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "TruckLoadingViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// Same sequence for SalesOrderSupTbl rows with SyncPending 1, which include the copies
        /// Transfer saves. It returns "done" when nothing is pending or the returned ids were
        /// cleared, and an empty string otherwise.
        /// </summary>
        string SendSalesOrderSupTblOnServer()
        {
            string result = "";
            try
            {
                var pendingSalesOrderList = (List<SalesOrderSupTbl>)MainDefinitions.SalesOrderSupTblDB.GetItemsFromIdOfField("SyncPending", "1");
                if (pendingSalesOrderList.Count == 0)
                {
                    return "done";
                }

                string lstIds = HttpService.HTTP_BULK_PUT(pendingSalesOrderList[0].ID, "SalesOrderSupTbl", Newtonsoft.Json.JsonConvert.SerializeObject(pendingSalesOrderList)).Result;

                // A rejected reply leaves the copies pending for a later push.
                if (lstIds != "Bad Request" && lstIds != "Duplicate Device" && !string.IsNullOrEmpty(lstIds))
                {
                    var lstIdsData = Newtonsoft.Json.JsonConvert.DeserializeObject(lstIds) as System.Collections.IEnumerable;
                    if (lstIdsData != null)
                    {
                        foreach (var item in lstIdsData)
                        {
                            SalesOrderSupTbl obj = new SalesOrderSupTbl();
                            obj.ID = item.ToString();
                            obj.SyncPending = 0;
                            MainDefinitions.SalesOrderSupTblDB.UpdateEditted(obj);
                        }
                        result = "done";
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "TruckLoadingViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// Same sequence for SOLineItemSupTbl rows with SyncPending 1, which include the line
        /// copies Transfer saves under a new parent id.
        /// </summary>
        string SendSOLineItemSupTblOnServer()
        {
            string result = "";
            try
            {
                var pendingSalesOrderList = (List<SOLineItemSupTbl>)MainDefinitions.SOLineItemSupTblDB.GetItemsFromIdOfField("SyncPending", "1");
                if (pendingSalesOrderList.Count == 0)
                {
                    return "done";
                }
                string lstIds = HttpService.HTTP_BULK_PUT(pendingSalesOrderList[0].ID, "SOLineItemSupTbl", Newtonsoft.Json.JsonConvert.SerializeObject(pendingSalesOrderList)).Result;
                // Rows are cleared only for ids the server returns, so any line the server left
                // out stays pending.
                if (lstIds != "Bad Request" && lstIds != "Duplicate Device" && !string.IsNullOrEmpty(lstIds))
                {
                    var lstIdsData = Newtonsoft.Json.JsonConvert.DeserializeObject(lstIds) as System.Collections.IEnumerable;
                    if (lstIdsData != null)
                    {
                        foreach (var item in lstIdsData)
                        {
                            SOLineItemSupTbl obj = new SOLineItemSupTbl();
                            obj.ID = item.ToString();
                            obj.SyncPending = 0;
                            MainDefinitions.SOLineItemSupTblDB.UpdateEditted(obj);
                        }
                        result = "done";
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "TruckLoadingViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }
        #endregion Update Methods
    }

}
