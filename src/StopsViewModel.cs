using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BelraTro.Generics;
using BelraTro.Models;
using BelraTro.Services;
using BelraTro.Views;
using System.Collections.ObjectModel;

namespace BelraTro
{
    /// <summary>
    /// View model of StopsView and StopTransferPopup: the stops of the driver's ship method within
    /// the STOPS_D (driver) or STOPS_L (loader) date options, sync of the delivery tables, and the
    /// transfer of stops to another ship method.
    /// </summary>
    public partial class StopsViewModel : BBaseViewModel
    {
        #region Listing Load
        [ObservableProperty]
        ObservableCollection<StopsGridProperty> stopList;

        [ObservableProperty]
        ObservableCollection<TrfGridProperty> orderTrfList;

        [ObservableProperty]
        int totalItemCount;

        [ObservableProperty]
        ObservableCollection<DriverMap> shipMethods;

        [ObservableProperty]
        DriverMap shipMethod;

        [ObservableProperty]
        List<MasterGridCustom> gridPropertyListPopUp;

        /// <summary>
        /// Paging state for the transfer grid, kept apart from the main grid's counters.
        /// </summary>
        int trfCurrentCount = 0;
        public bool trfitemLoadMoreItem = true;

        /// <summary>
        /// The stops' own ship method (the driver's), every driver's ship method, and the ship-date
        /// window; all set by SetStopsFilter.
        /// </summary>
        DriverMap driverMap;
        List<DriverMap> driverMaps = new List<DriverMap>();
        DateTime fromDate = DateTime.Now.Date;
        DateTime toDate = DateTime.Now.Date;

        /// <summary>
        /// Masters checked by a row tap (customer, product, price list) and the order, delivery and
        /// payment tables a driver writes.
        /// </summary>
        GenericItem[] deliveryTables = new GenericItem[] { new Customer(), new CustomerShippingAddress(),
                new Item(), new PriceLevel(), new PriceLevelPerItem(), new BelraTro.Models.ShippingMethod(),
                new SalesOrder(), new SalesOrderLineItem(), new SalesOrderSupTbl(), new SOLineItemSupTbl(),
                new SOIDocument(), new Invoice(), new InvoiceLineItem(), new ReceivePayment(),
                new ReceivePaymentApplyTo() };
        #endregion Listing Load

        public StopsViewModel()
        {
            SetDynamicProperty("StopsView", "StopsViewGrid", "");
            GridPropertyListPopUp = Radius360XGlobal.GetGridPropertyList("StopsView", "TransferGrid");
        }

        /// <summary>
        /// Finds the ship method whose stops are listed and the date window. A driver's is the
        /// Driver role of the signed-in user (its QbMapId), which also becomes MapedDriverId for
        /// the delivery screens; a loader's is the driver it has mapped.
        /// </summary>
        void SetStopsFilter()
        {
            bool isLoader = App.SelectedApp == AppType.LOADER;
            driverMaps = objRadius360XQuery.GetDriverMap().ToList();
            if (isLoader)
            {
                driverMap = driverMaps.FirstOrDefault(x => !string.IsNullOrEmpty(Radius360XGlobal.MapedDriverId) && x.ShipMethodId == Radius360XGlobal.MapedDriverId);
            }
            else
            {
                string tmId = Radius360XGlobal.GetLoginUser()?.TMID.ToString();
                driverMap = driverMaps.FirstOrDefault(x => !string.IsNullOrEmpty(tmId) && x.TMID == tmId);
                Radius360XGlobal.MapedDriverId = driverMap?.ShipMethodId ?? "";
            }
            // Unset or non-numeric options mean today only.
            int.TryParse(Radius360XGlobal.GetClientOptionData(isLoader ? ClientOptionEnum.STOPS_L_FROM_DATE : ClientOptionEnum.STOPS_D_FROM_DATE), out int fDate);
            int.TryParse(Radius360XGlobal.GetClientOptionData(isLoader ? ClientOptionEnum.STOPS_L_TO_DATE : ClientOptionEnum.STOPS_D_TO_DATE), out int tDate);
            fromDate = DateTime.Now.Date.AddDays(fDate);
            toDate = DateTime.Now.Date.AddDays(tDate);
        }

        /// <summary>
        /// Resets paging to the first page and reloads. TotalItemCount counts every stop in the
        /// window, not only the loaded pages.
        /// </summary>
        public async void ReloadGrid()
        {
            if (StopList == null)
            {
                StopList = new ObservableCollection<StopsGridProperty>();
            }
            try
            {
                StopList.Clear();
                loadedItemCount = 0;
                currentCount = 0;
                itemLoadMoreItem = true;
                IsVisibleNoData = false;
                SetStopsFilter();
                if (string.IsNullOrEmpty(driverMap?.ShipMethodId))
                {
                    TotalItemCount = 0;
                    itemLoadMoreItem = false;
                    IsVisibleNoData = true;
                    return;
                }
                TotalItemCount = objRadius360XQuery.GetOrderForStops(0, 0, fromDate, toDate, "", driverMap.ShipMethodId, true).Count;
                GetMoreItems(StopList);
                await SetPending();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "StopsViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Appends one page of stops, batchCount rows from currentCount × batchCount.
        /// </summary>
        public void GetMoreItems(ObservableCollection<StopsGridProperty> mainItemList)
        {
            if (mainItemList == null)
            {
                mainItemList = new ObservableCollection<StopsGridProperty>();
            }
            try
            {
                if (string.IsNullOrEmpty(driverMap?.ShipMethodId))
                {
                    itemLoadMoreItem = false;
                    return;
                }
                int counter = currentCount * batchCount;
                var itemList = objRadius360XQuery.GetOrderForStops(counter, batchCount, fromDate, toDate, "", driverMap.ShipMethodId) ?? new List<StopsGridProperty>();
                foreach (var item in itemList)
                {
                    item.ShipMethod = driverMap.ShipMethod;
                    item.TotalSOQty = (objRadius360XQuery.GetTotalQty(item.SalesOrderSupId, "StopsView").Sum(x => x.OrderQty)).ToString($"N{Radius360XGlobal.displayRoundudDigit}");
                    mainItemList.Add(item);
                }
                // A full page keeps load-more on; a short page ends paging, and an empty first
                // page shows the no-data view.
                if (batchCount == itemList.Count)
                {
                    loadedItemCount += batchCount;
                    IsVisibleNoData = false;
                }
                else
                {
                    if (counter == 0 && itemList.Count == 0)
                    {
                        IsVisibleNoData = true;
                    }
                    loadedItemCount += itemList.Count;
                    itemLoadMoreItem = false;
                }
                currentCount++;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "StopsViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The rows of the given list whose customer name, account, reference or PO number holds
        /// SearchBarText (any case). An empty search returns the list as it is.
        /// </summary>
        public ObservableCollection<StopsGridProperty> FilterItems(ObservableCollection<StopsGridProperty> items)
        {
            try
            {
                if (items == null || string.IsNullOrEmpty(SearchBarText))
                {
                    return items;
                }
                string text = SearchBarText.Trim();
                return new ObservableCollection<StopsGridProperty>(items.Where(x =>
                    (x.CustomerName ?? "").Contains(text, StringComparison.OrdinalIgnoreCase) ||
                    (x.CustomerAccount ?? "").Contains(text, StringComparison.OrdinalIgnoreCase) ||
                    (x.ReferenceNumber ?? "").Contains(text, StringComparison.OrdinalIgnoreCase) ||
                    (x.PONumber ?? "").Contains(text, StringComparison.OrdinalIgnoreCase)));
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "StopsViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return items;
        }

        /// <summary>
        /// Action icons of the grid (DynamicGrid LabelImage columns, keyed by their text): Print
        /// opens the pre-invoice of the stop's order.
        /// </summary>
        public void Image_Clicked(View sender)
        {
            try
            {
                if (sender?.BindingContext is StopsGridProperty mod && sender.AutomationId == "Print")
                {
                    var param = new Dictionary<string, object> { { "SalesOrderId", mod.SalesOrderId } };
                    Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(async () =>
                    {
                        await Shell.Current.GoToAsync(nameof(PreInvoicePdfView), param);
                    });
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "StopsViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #region DataSync
        /// <summary>
        /// Sends the driver's pending rows and pulls the delivery tables, then reloads.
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
                if (Radius360XGlobal.IsConnection())
                {
                    IsActivityInProgres = true;
                    // The short delay lets the busy indicator show before the blocking calls.
                    await Task.Delay(10);
                    if (HttpService.CheckProgramIdFromUserManagmentAndReSetDataBase(true).Result)
                    {
                        UpdateDataCommon.SyncTables(deliveryTables, true).Wait(5000);
                    }
                    IsActivityInProgres = false;
                    await Task.Delay(5);
                    App.ResetTimer();
                    ReloadGrid();
                }
                else if (Radius360XGlobal.IsDemoUser)
                {
                    Radius360XGlobal.ShowToast("Not Allow with demo user");
                }
                else
                {
                    Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "StopsViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                IsActivityInProgres = false;
            }
        }
        #endregion DataSync

        #region Transfer
        /// <summary>
        /// Moves the selected stops (Column6 "True") to ShipMethod: the orders get the new ship
        /// method, their sup rows and sup lines are marked Transfer and deleted, and copies of them
        /// (same status) are made under the new ship method; then the tables are PUT. Returns false
        /// when a guard fails or the user cancels.
        /// </summary>
        public async Task<bool> Transfer()
        {
            try
            {
                if (string.IsNullOrEmpty(driverMap?.ShipMethodId))
                {
                    await DisplayAlert.ShowAlertAsync("Alert!", "No ship method is mapped to this driver.", "Ok");
                    return false;
                }
                if (ShipMethod == null || string.IsNullOrEmpty(ShipMethod.ShipMethodId))
                {
                    await DisplayAlert.ShowAlertAsync("Alert!", "Select Shipmethod.", "Ok");
                    return false;
                }
                var trfOrder = (OrderTrfList ?? new ObservableCollection<TrfGridProperty>()).Where(x => x.Column6 == "True").ToList();
                if (!trfOrder.Any())
                {
                    await DisplayAlert.ShowAlertAsync("Alert!", "Select order for transfer.", "Ok");
                    return false;
                }
                if (!await DisplayAlert.ShowAlertAsync("Confirm", "Are you sure you wish to transfer to " + ShipMethod.ShipMethod + ".", "OK", "Cancel"))
                {
                    return false;
                }
                IsActivityInProgres = true;
                await Task.Delay(1);
                // The rows to copy are read before the update deletes them.
                var supOrders = trfOrder.Select(x => MainDefinitions.SalesOrderSupTblDB.GetItemsFromIdOfField("ID", x.SalesOrderSupId).FirstOrDefault(s => s.IsDeleted == 0))
                    .Where(s => s != null).ToList();
                var supLines = supOrders.ToDictionary(s => s.ID, s => MainDefinitions.SOLineItemSupTblDB.GetItemsFromIdOfField("SalesOrderSupId", s.ID).Where(l => l.IsDeleted == 0).ToList());

                // The helpers take several ids joined as A','B.
                string salesOrderIds = string.Join("','", trfOrder.Select(x => x.SalesOrderId));
                string soorderSupIds = string.Join("','", trfOrder.Select(x => x.SalesOrderSupId));
                objRadius360XQuery.UpdateOrderShipMethod(salesOrderIds, ShipMethod.ShipMethodId, MainLib.SalesOrderDB.m_sTableName, -1, -1, 1, "");
                objRadius360XQuery.UpdateOrderStatus(salesOrderIds, MainLib.SalesOrderLineItemDB.m_sTableName, -1, -1, 1, "SalesOrderId");
                objRadius360XQuery.UpdateOrderShipMethod(soorderSupIds, ShipMethod.ShipMethodId, MainDefinitions.SalesOrderSupTblDB.m_sTableName, (int)SalesOrderBase.OrderStatus.Transfer, 1, 1);
                objRadius360XQuery.UpdateOrderStatus(soorderSupIds, MainDefinitions.SOLineItemSupTblDB.m_sTableName, -1, 1, 1, "SalesOrderSupId");

                foreach (var order in supOrders)
                {
                    var lines = supLines[order.ID];
                    order.ID = "";
                    order.SubmittedShipMethodId = ShipMethod.ShipMethodId;
                    order.ShipMethodId = ShipMethod.ShipMethodId;
                    order.SalesRepId = Radius360XGlobal.MapedDriverId;
                    order.SyncPending = 1;
                    order.TimeCreated = Radius360XGlobal.FormulateDate();
                    order.TimeModified = Radius360XGlobal.FormulateDate();
                    order.IsDeleted = 0;
                    order.ConvertDates();
                    string orderId = MainDefinitions.SalesOrderSupTblDB.SaveItem(order);
                    foreach (var line in lines)
                    {
                        line.ID = "";
                        line.SalesOrderSupId = orderId;
                        line.IsDeleted = 0;
                        line.SyncPending = 1;
                        line.TimeCreated = Radius360XGlobal.FormulateDate();
                        line.TimeModified = Radius360XGlobal.FormulateDate();
                        line.ConvertDates();
                        MainDefinitions.SOLineItemSupTblDB.SaveItem(line);
                    }
                }

                // Offline, the rows stay SyncPending for the next sync.
                if (Radius360XGlobal.IsConnection())
                {
                    GenericItem[] trfTables = new GenericItem[] { new SalesOrder(), new SalesOrderLineItem(), new SalesOrderSupTbl(), new SOLineItemSupTbl() };
                    await Task.Delay(10);
                    if (HttpService.CheckProgramIdFromUserManagmentAndReSetDataBase(true).Result)
                    {
                        UpdateDataCommon.HTTP_BULK_PUT(trfTables).Wait(5000);
                    }
                    await SetPending();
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
                IsActivityInProgres = false;
                await DisplayAlert.ShowAlertAsync("Success", "Order transfer successfully.", "Ok");
                ReloadGrid();
            }
            catch (Exception ec)
            {
                AppErrorLogs(ec, "StopsViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                IsActivityInProgres = false;
            }
            return true;
        }
        #endregion Transfer

        #region Shipp Method Data
        /// <summary>
        /// Transfer targets are every driver's ship method except this one; the first is
        /// preselected and the transfer grid is loaded.
        /// </summary>
        internal void ShippingMethod()
        {
            try
            {
                ShipMethods = new ObservableCollection<DriverMap>(driverMaps.Where(x => x.QbMapId != driverMap?.QbMapId));
                ShipMethod = ShipMethods.FirstOrDefault();
                if (OrderTrfList == null)
                {
                    OrderTrfList = new ObservableCollection<TrfGridProperty>();
                }
                OrderTrfList.Clear();
                trfCurrentCount = 0;
                trfitemLoadMoreItem = true;
                GetMoreTrfItems(OrderTrfList);
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "StopsViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Appends one page of this ship method's transferable stops, with the trf counters. It
        /// leaves IsVisibleNoData alone, since that flag hides the main grid.
        /// </summary>
        public void GetMoreTrfItems(ObservableCollection<TrfGridProperty> mainItemList)
        {
            if (mainItemList == null)
            {
                mainItemList = new ObservableCollection<TrfGridProperty>();
            }
            try
            {
                if (string.IsNullOrEmpty(driverMap?.ShipMethodId))
                {
                    trfitemLoadMoreItem = false;
                    return;
                }
                var itemList = objRadius360XQuery.GetTrfOrder(trfCurrentCount * batchCount, batchCount,
                    fromDate, toDate, driverMap.ShipMethodId, SearchBarText, "StopsView") ?? new List<TrfGridProperty>();
                foreach (var item in itemList)
                {
                    mainItemList.Add(item);
                }
                if (itemList.Count < batchCount)
                {
                    trfitemLoadMoreItem = false;
                }
                trfCurrentCount++;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "StopsViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Shipp Method Data
    }
}
