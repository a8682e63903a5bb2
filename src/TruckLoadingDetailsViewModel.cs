/*
 * Drives the truck-loading screen for one sales order, which arrives as TodayOrder through a Shell
 * query property. ReloadGrid pages the order's line rows from objRadius360XQuery into
 * OrderDetailsList and converts stored quantities into each row's display unit. Calculation then
 * fills in the order totals. The row handlers called from the view change a row's loaded quantity,
 * unit or note, write it back in base units and store the new totals on the order.
 * ConfirmQtyInTruck opens the close-order popup when every loaded quantity is zero; otherwise it
 * runs CheckDeliveredQty, moves the order to CreatedStop, syncs and opens the pre-invoice view.
 */
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Newtonsoft.Json;
using BelraTro.Generics;
using BelraTro.Helpers;
using BelraTro.Models;
using BelraTro.PopUpPages;
using BelraTro.Services;
using BelraTro.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Telerik.Maui;
using Application = Microsoft.Maui.Controls.Application;
using Color = Microsoft.Maui.Graphics.Color;

namespace BelraTro
{
    [QueryProperty(nameof(TodayOrder), nameof(TodayOrder))]
    public partial class TruckLoadingDetailsViewModel : BBaseViewModel
    {
        /// <summary>
        /// Filled by Shell navigation through the QueryProperty attribute. Its SalesOrderId,
        /// SalesOrderSupId, OrdType, TaxPercent and InvoiceId feed the queries and updates below,
        /// and most of them read it without a null check.
        /// </summary>
        [ObservableProperty]
        TruckLoadingGridProperty todayOrder;
        [ObservableProperty]
        bool isOpenPriceListPopup;
        [ObservableProperty]
        bool isVisibleCloseOrder;
        /// <summary>
        /// Starts from the global step. OnStepQtyChanged pushes edits back to the global, while
        /// PlusBtn_Clicked and MinusBtn_Clicked read the global rather than this property.
        /// </summary>
        [ObservableProperty]
        int stepQty = Radius360XGlobal.StepQty;
        /// <summary>
        /// Rows hold OrderQty, PickingQty and LoadingQty already divided by their unit ratio. Every
        /// write of a loaded quantity back to the database therefore multiplies LoadingQty by
        /// UnitOfMeasureRatio.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<TruckLoadingDetailsGridProperty> orderDetailsList;
        /// <summary>
        /// Set by Calculation. TotalQty sums LoadedQty, Gross sums Gross, ST is the tax on taxable
        /// rows, and Total is the summed row totals plus ST. SaveDataToInvoice copies ST, Gross and
        /// Total into the invoice.
        /// </summary>
        [ObservableProperty]
        double totalQty;
        [ObservableProperty]
        double gross;
        [ObservableProperty]
        double sT;
        [ObservableProperty]
        double total;
        /// <summary>
        /// Turned on when a Note entry loses focus, and turned off again after ReqSaveAll stores
        /// the notes.
        /// </summary>
        [ObservableProperty]
        bool isEnableReqSaveAll;
        /// <summary>
        /// Loaded only when ConfirmQtyInTruck finds all loaded quantities at zero. QtyNote is the
        /// reason picked from this list, and CloseOrder refuses to run unless it has a non-empty
        /// Name.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<MasterMod> qtyNoteList;
        [ObservableProperty]
        MasterMod qtyNote;
        [ObservableProperty]
        bool isDisplayPopup;
        /// <summary>
        /// Every row load assigns it again: the SampleOrderColor resource for sample orders,
        /// transparent otherwise.
        /// </summary>
        [ObservableProperty]
        Color sampleOrderColor;
        /// <summary>
        /// Generated hook that runs after StepQty already holds the new value. It copies that value
        /// into the global only when the two differ, so the global follows the property.
        /// </summary>
        partial void OnStepQtyChanged(int value)
        {
            if (Radius360XGlobal.StepQty != StepQty)
            {
                Radius360XGlobal.StepQty = value;
            }
        }
        public TruckLoadingDetailsViewModel()
        {
            try
            {
                SetDynamicProperty("TruckLoadingDetailView", "TruckLoadingDetailViewGrid");
                // Dispatch queues the first load instead of running it inline, so ReloadGrid runs
                // after the constructor has returned.
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    ReloadGrid();
                });
                ClosePopupCommand = new Microsoft.Maui.Controls.Command(() => ClosePopupExecute());
                // Without the multi-warehouse option, every grid column whose DefaultText is
                // "Warehouse" is hidden by setting PropertyIsVisible to 0.
                IsMultipleWareHouse = Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_MULTI_WARE_HOUSE);
                if (!IsMultipleWareHouse)
                {
                    foreach (var item in GridPropertyList.Where(x => x.DefaultText == "Warehouse"))
                    {
                        item.PropertyIsVisible = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Assigned in the constructor. It only hides the price-list popup through
        /// ClosePopupExecute.
        /// </summary>
        public Microsoft.Maui.Controls.Command ClosePopupCommand { get; set; } = null;
        [RelayCommand]
        public void CustomerInfo()
        {
            try
            {
                // The popup task is not awaited, so the backdrop is hidden as soon as the popup
                // starts to show, not when it closes.
                Shell.Current.ShowPopupAsync(new CustomerDetailInfoPopUp(TodayOrder.CustomerId));
                IsVisibleBackdrop = false;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TruckLoadingDetailsViewModel), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Writes every row's ReqNote, empty ones included, using each row's own order ids.
        /// ReqSaveAll instead skips empty notes, uses TodayOrder's ids and recolours the rows.
        /// </summary>
        [RelayCommand]
        public void RequestSaveAll()
        {
            try
            {
                foreach (var item in OrderDetailsList)
                {
                    objRadius360XQuery.UpdateSOLineItemSupTbNotes(item.SalesOrderId, item.SalesOrderSupId, item.SalesOrderLineItemId, item.ReqNote, "", "");
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TruckLoadingDetailsViewModel), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        [RelayCommand]
        public async void ClearAll()
        {
            if (IsVisibleBackdrop)
            {
                IsVisibleBackdrop = false;
            }
            try
            {
                if (await DisplayAlert.ShowAlertAsync("Confirm", "Do you want to clear all filled Qty in Truck fields?", "Yes", "No"))
                {
                    // Passes zero quantity, zero rate and an empty line-item id, where the row
                    // handlers pass one SalesOrderLineItemId. The reload then shows the cleared
                    // rows, and the totals are stored after it.
                    objRadius360XQuery.UpdateSOLineItemSupTblQty(TodayOrder.SalesOrderId, TodayOrder.SalesOrderSupId, 0, 0, "", "TruckLoadingDetailsViewModel");
                    ReloadGrid();
                    //Update total sql
                    objRadius360XQuery.UpdateSOSupTblTotal(TodayOrder.SalesOrderSupId, TotalQty, Total, "TruckLoadingDetailsViewModel");

                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TruckLoadingDetailsViewModel), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        [RelayCommand]
        public async Task TaxDetail()
        {
            if (IsVisibleBackdrop)
            {
                IsVisibleBackdrop = false;
            }
            try
            {
                // TaxItemId may be null here, so the lookup result and its name are read with
                // null-conditional access.
                var taxDetail = objRadius360XQuery.GetSalesTax(TodayOrder?.TaxItemId)?.FirstOrDefault();
                var taxName = taxDetail?.Name;
                // Shows an alert and stops when no tax record is found or when the order's
                // TaxItemId is an empty string.
                if (taxDetail == null || TodayOrder?.TaxItemId == "")
                {
                    await DisplayAlert.ShowAlertAsync("Alert", "No tax has been applied for this order.", "Ok", "");
                    return;
                }
                // For a tax group, the popup title gains the first group member's rate: a group
                // named County with rate 8.25 shows as "County - 8.25%". Other tax types keep the
                // bare name.
                if (taxDetail.Type == ItemTypeEnum.SalesTaxGroup.ToString())
                {
                    var taxDetailType = objRadius360XQuery.GetSalesTaxGroup(taxDetail.Id, false, "SalesTaxGroup");
                    if (taxDetailType != null && taxDetailType.Count > 0)
                    {
                        taxName = taxDetail.Name + " - " + taxDetailType?.FirstOrDefault().Rate + "%";
                    }
                }
                await Shell.Current.ShowPopupAsync(new TaxDetailPopup(TodayOrder?.SalesOrderSupId, taxName, TodayOrder.TaxPercent, "TruckLoadingDetailsView"));
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TruckLoadingDetailsViewModel), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        [RelayCommand]
        public void FillPickedQty()
        {
            try
            {
                // One query updates the order's line rows. The grid is then reloaded and the new
                // totals stored, the same reload-then-store order as ClearAll.
                objRadius360XQuery.UpdateSOLineItemSupTblFillQty(TodayOrder.SalesOrderId, TodayOrder.SalesOrderSupId);
                ReloadGrid();
                objRadius360XQuery.UpdateSOSupTblTotal(TodayOrder.SalesOrderSupId, TotalQty, Total, "TruckLoadingDetailsViewModel");
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TruckLoadingDetailsViewModel), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        [RelayCommand]
        public async Task ConfirmQtyInTruck()
        {
            try
            {
                // The "ZeorQty" mode returns the rows this check looks at; only their LoadingQty
                // is read here.
                var DataMismatch = objRadius360XQuery.ValidateTruckLoadingItem(TodayOrder.SalesOrderId, "ZeorQty");
                // All is also true for an empty result. An order whose query returns no rows
                // therefore goes to the close-order popup, not to the stop path.
                var ZeroQtyIsPresent = DataMismatch.All(x => x.LoadingQty == 0);
                if (ZeroQtyIsPresent)
                {
                    // The reason list is filled on the dispatcher, while the popup flag is set
                    // straight away.
                    Application.Current.Dispatcher.Dispatch(() =>
                    {
                        QtyNoteList = new ObservableCollection<MasterMod>(objRadius360XQuery.GetClientOptionList(ClientOptionEnum.TRUCKLOADING_QUANTITY_LIST.ToString()));
                    });
                    IsVisibleCloseOrder = true;
                }
                else
                {
                    // CheckDeliveredQty returns false to stop here. That happens when the mismatch
                    // option blocks, or when the user cancels the picked-quantity prompt.
                    bool reslt = await CheckDeliveredQty();
                    if (reslt)
                    {
                        var result = await Application.Current.MainPage.DisplayAlert("", "Are you sure you wish to Proceed?", "Ok", "Cancel");
                        if (result)
                        {
                            // The busy flag is raised, and the 100 ms delay yields the UI thread
                            // before the synchronous status updates run.
                            IsActivityInProgres = true;
                            App.ResetTimer();
                            await Task.Delay(100);

                            // The status change and the delivery unit update are local writes; the
                            // sync below sends them only when online.
                            objRadius360XQuery.UpdateSalesOrderSupStatus(TodayOrder.SalesOrderSupId, SalesOrderBase.OrderStatus.CreatedStop);
                            objRadius360XQuery.UpdateUomIdForDelivery(TodayOrder.SalesOrderSupId);

                            if (Radius360XGlobal.IsConnection())
                            {
                                // Only these four tables are pushed. Wait(5000) blocks for at most
                                // five seconds, then carries on whether or not the push has
                                // finished.
                                GenericItem[] tablesToSync = { new SalesOrder(), new SalesOrderLineItem(), new SalesOrderSupTbl(), new SOLineItemSupTbl() };
                                if (await HttpService.CheckProgramIdFromUserManagmentAndReSetDataBase(true))
                                {
                                    UpdateDataCommon.HTTP_BULK_PUT(tablesToSync).Wait(5000);
                                }
                            }
                            else if(Radius360XGlobal.IsDemoUser)
                            {
                                // The demo-user message is reached only when there is no
                                // connection.
                                Radius360XGlobal.ShowToast("Not Allow with demo user");
                            }
                            else
                            {
                                Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                            }
                            // The busy flag is cleared and "Stops Created." is shown whether or
                            // not the sync ran. Then "../" pops this page and opens
                            // PreInvoicePdfView with the order's SalesOrderId.
                            IsActivityInProgres = false;
                            await Application.Current.MainPage.DisplayAlert("", "Stops Created.", "Ok");
                            await Shell.Current.GoToAsync("../" + nameof(PreInvoicePdfView), new Dictionary<string, object> { { "SalesOrderId", TodayOrder.SalesOrderId } });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TruckLoadingDetailsViewModel), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        [RelayCommand]
        private void CloseOrderPopup()
        {
            IsVisibleCloseOrder = false;
        }
        [RelayCommand]
        private async void CloseOrder()
        {
            try
            {
                // A reason must be chosen from QtyNoteList before anything is written.
                if (QtyNote == null || string.IsNullOrEmpty(QtyNote.Name))
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please select reason for Close Order.", "Ok");
                    return;
                }
                var result = await Application.Current.MainPage.DisplayAlert("Alert!", "Do you really wish to close the order?", "Yes", "No");
                if (!result)
                {
                    return;
                }
                // The popup is hidden and the busy flag raised before the database work. The 10 ms
                // delay lets the UI thread run first.
                IsVisibleCloseOrder = false;
                IsActivityInProgres = true;
                await Task.Delay(10);
                // SaveDataToInvoice must come first. It sets TodayOrder.InvoiceId, which
                // UpdateStatusForCloseOrder uses to mark the invoice and its lines.
                SaveDataToInvoice();
                UpdateStatusForCloseOrder();
                if (Radius360XGlobal.IsConnection())
                {
                    // ShippingMethod is in this set because RadiusInvoiceNumber may have raised a
                    // shipping method's serial and marked it SyncPending.
                    GenericItem[] tablesToSync = {
                        new SalesOrder(),
                        new SalesOrderLineItem(),
                        new SOIDocument(),
                        new SalesOrderSupTbl(),
                        new SOLineItemSupTbl(),
                        new Invoice(),
                        new InvoiceLineItem(),
                        new ShippingMethod()
                    };
                    if (await HttpService.CheckProgramIdFromUserManagmentAndReSetDataBase(true))
                    {
                        UpdateDataCommon.HTTP_BULK_PUT(tablesToSync).Wait(5000);
                    }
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
                // As in ConfirmQtyInTruck, the closing message and the navigation back happen
                // whether or not the sync ran.
                await DisplayAlert.ShowAlertAsync("", "Order Closed with 0 qty.", "Ok", "");
                await Shell.Current.GoToAsync("..");
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        private void UpdateStatusForCloseOrder()
        {
            try
            {
                // The chosen reason is stored through the notes update with an empty line-item id.
                // The status updates then run in the order shown, and the invoice ones rely on the
                // InvoiceId set by SaveDataToInvoice.
                objRadius360XQuery.UpdateSOLineItemSupTbNotes(TodayOrder.SalesOrderId, TodayOrder.SalesOrderSupId, "", QtyNote.Name, "", "");
                //update SOST, SOLIST to PendingUpdate
                objRadius360XQuery.UpdateOrderStatus(TodayOrder.SalesOrderId, MainDefinitions.SalesOrderSupTblDB.m_sTableName, -1, (int)SalesOrderBase.OrderStatus.PendingUpdate, 1, "SalesOrderId");
                objRadius360XQuery.UpdateOrderStatus(TodayOrder.SalesOrderId, MainDefinitions.SOLineItemSupTblDB.m_sTableName, -1, (int)SalesOrderBase.OrderStatus.PendingUpdate, 1, "SalesOrderId");
                // The sales order itself gets Fulfilled in the third argument, while the
                // supplement tables above get PendingUpdate in the fourth.
                objRadius360XQuery.UpdateOrderStatus(TodayOrder.SalesOrderId, MainLib.SalesOrderDB.m_sTableName, (int)SalesOrderBase.OrderStatus.Fulfilled, -1, 1);
                objRadius360XQuery.UpdateOrderStatus(TodayOrder.SalesOrderId, MainLib.SalesOrderLineItemDB.m_sTableName, -1, -1, 1, "SalesOrderId");
                //update Invoice PendingUpdate
                objRadius360XQuery.UpdateOrderStatus(TodayOrder.InvoiceId, MainDefinitions.InvoiceDB.m_sTableName, (int)InvoiceBase.StatusType.PendingUpdate, -1, 1);
                //update Invoice line items
                objRadius360XQuery.UpdateOrderStatus(TodayOrder.InvoiceId, MainDefinitions.InvoiceLineItemDB.m_sTableName, -1, -1, 1, "InvoiceId");
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Acts only on sample orders. It sets the same statuses as UpdateStatusForCloseOrder,
        /// leaving out the invoice, then syncs four tables with SyncTables and waits at most five
        /// seconds. Unlike CloseOrder, it does not check IsConnection first.
        /// </summary>
        private async void CloseSampleOrder()
        {
            try
            {
                if (TodayOrder != null && TodayOrder.OrdType == (int)SalesOrderBase.OrderType.Sample)
                {
                    IsActivityInProgres = true;
                    GenericItem[] sampleOrderTables = { new SalesOrder(), new SalesOrderLineItem(), new SalesOrderSupTbl(), new SOLineItemSupTbl() };
                    await Task.Delay(1);

                    //update SO IPendingUpdate
                    objRadius360XQuery.UpdateOrderStatus(TodayOrder.SalesOrderId, MainDefinitions.SalesOrderSupTblDB.m_sTableName, -1, (int)SalesOrderBase.OrderStatus.PendingUpdate, 1);
                    //update SOLI IPendingUpdate
                    objRadius360XQuery.UpdateOrderStatus(TodayOrder.SalesOrderId, MainDefinitions.SOLineItemSupTblDB.m_sTableName, -1, (int)SalesOrderBase.OrderStatus.PendingUpdate, 1);
                    //update SO
                    objRadius360XQuery.UpdateOrderStatus(TodayOrder.SalesOrderId, MainLib.SalesOrderDB.m_sTableName, (int)SalesOrderBase.OrderStatus.Fulfilled, -1, 1);
                    //update SOSLI
                    objRadius360XQuery.UpdateOrderStatus(TodayOrder.SalesOrderId, MainLib.SalesOrderLineItemDB.m_sTableName, -1, -1, 1);

                    if (await HttpService.CheckProgramIdFromUserManagmentAndReSetDataBase(true))
                    {
                        UpdateDataCommon.SyncTables(sampleOrderTables, true).Wait(5000);
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // The finally block runs for every order type and after errors too. The busy flag
                // is cleared, the timer reset and the page popped even when nothing was closed.
                await Task.Delay(1);
                IsActivityInProgres = false;
                App.ResetTimer();
                await Shell.Current.GoToAsync("..");
            }

        }
        private void SaveDataToInvoice()
        {
            try
            {
                // Payments and invoices already tied to the order are deleted before the new
                // invoice is built.
                objRadius360XQuery.DeleteReceivePayments(TodayOrder.SalesOrderId);
                objRadius360XQuery.DeleteInvoices(TodayOrder.SalesOrderId);
                var modSalesOrderDB = MainLib.SalesOrderDB.GetItem(TodayOrder.SalesOrderId);
                // Nothing is created when the sales order record is not found.
                if (modSalesOrderDB != null)
                {
                    // The header copies the sales order and takes Tax, Subtotal and Amount from
                    // the current ST, Gross and Total, each rounded to two places. The invoice
                    // number is the order number when RADIUS_INO_SAME_AS_RADIUS_SONO is allowed,
                    // otherwise a new serial from RadiusInvoiceNumber. ReferenceNumber stays
                    // "Pending" unless COPY_CLIENTORDERNO_FOR_INVOICE is allowed.
                    Models.Invoice mInvoice = new Models.Invoice()
                    {
                        POnumber = string.IsNullOrEmpty(modSalesOrderDB.PONumber) ? "" : modSalesOrderDB.PONumber,
                        Memo = string.IsNullOrEmpty(modSalesOrderDB.RepNotes) ? "" : modSalesOrderDB.RepNotes,
                        SalesOrderId = modSalesOrderDB.ID,
                        ShipDate = modSalesOrderDB.ShipDate,
                        ShipMethodId = modSalesOrderDB.ShipMethodId,
                        Tax = Math.Round(ST, 2),
                        Subtotal = Math.Round(Gross, 2),
                        Amount = Math.Round(Total, 2),
                        CustomerId = modSalesOrderDB.CustomerId,
                        TaxItemId = modSalesOrderDB.TaxItemId,
                        TaxItem = modSalesOrderDB.TaxItem,
                        TaxPercent = modSalesOrderDB.TaxPercent,
                        TermsId = modSalesOrderDB.TermsId,
                        InvoiceType = modSalesOrderDB.OrdType,
                        ShippingAddress = modSalesOrderDB.ShippingAddress,
                        BillingAddress = modSalesOrderDB.BillingAddress,
                        ShippingAddressId = modSalesOrderDB.ShippingAddressId,
                        Status = 0,//open
                        Balance = 0,
                        SyncPending = 0,
                        TimeCreated = Radius360XGlobal.FormulateDate(),
                        TimeModified = Radius360XGlobal.FormulateDate(),
                        Date = Radius360XGlobal.FormulateDate(),
                        DeliveredShipMethodId = Radius360XGlobal.MapedDriverId,
                        SalesRepId = modSalesOrderDB.SalesRepId,
                        SalesOrderIdentifier = modSalesOrderDB?.Identifier,
                        RadiusInvoiceNumber = Radius360XGlobal.IsAllow(ClientOptionEnum.RADIUS_INO_SAME_AS_RADIUS_SONO) ? modSalesOrderDB.RadiusOrderNumber : RadiusInvoiceNumber(modSalesOrderDB.ShipMethodId),
                        ReferenceNumber = Radius360XGlobal.IsAllow(ClientOptionEnum.COPY_CLIENTORDERNO_FOR_INVOICE) ? modSalesOrderDB.ReferenceNumber : "Pending"
                    };
                    mInvoice.ConvertDates();
                    MainDefinitions.InvoiceDB.SaveItem(mInvoice);
                    // The new invoice's id is kept on TodayOrder for UpdateStatusForCloseOrder.
                    TodayOrder.InvoiceId = mInvoice.ID;
                    foreach (var item in objRadius360XQuery.GetOrderForDeliveryItems(TodayOrder?.SalesOrderId))
                    {
                        // Quantity is the delivered quantity, not the ordered one. Amount uses the
                        // price rounded to roundUpDigit: price 1.234 at two digits with 10
                        // delivered gives rate 1.23 and amount 12.3.
                        Models.InvoiceLineItem invoiceLineItemMod = new Models.InvoiceLineItem()
                        {
                            InvoiceId = mInvoice.ID,
                            SalesTaxCode = item.SalesTaxCode,
                            SalesTaxCodeId = item.SalesTaxCodeId,
                            OverrideUOMSetId = item.OverrideUOMSetId,
                            UnitOfMeasureId = item.UnitOfMeasureId,
                            Quantity = Convert.ToDouble(item.DeliveredQty),
                            SalesOrderQuantity = Convert.ToDouble(item.OrderQty),
                            RadiusLineNumber = item.RadiusLineNumber,
                            Rate = Math.Round(item.Price, Radius360XGlobal.roundUpDigit),
                            Amount = Convert.ToDouble(Math.Round(item.Price, Radius360XGlobal.roundUpDigit) * item.DeliveredQty),
                        };
                        // A line gets no price level when the item has none.
                        if (!string.IsNullOrEmpty(item.PriceLevelId))
                        {
                            // Looks up the non-deleted per-item entry for this price level and
                            // this item.
                            var priceLevelPerItem = MainLib.PriceLevelPerItemDB.GetItemsFromIdOfTwoField(nameof(Models.PriceLevelPerItem.PriceLevelId), item.PriceLevelId, nameof(Models.PriceLevelPerItem.ItemId), item.ItemId).Where(x => x.IsDeleted == 0)?.FirstOrDefault();
                            if (priceLevelPerItem != null)
                            {
                                // When the line's price equals the level's custom price, the line
                                // takes the id of the PriceLevel record. It is left without one if
                                // that record is missing.
                                if (priceLevelPerItem.CustomPrice == item.Price)
                                {
                                    string priceLevelId = MainDefinitions.PriceLevelDB.GetItem(item.PriceLevelId)?.ID;
                                    if (!string.IsNullOrEmpty(priceLevelId))
                                    {
                                        invoiceLineItemMod.PriceLevelId = priceLevelId;
                                    }
                                }
                                else
                                {
                                    // A price that differs from the custom price gets this fixed
                                    // GUID in place of a level id.
                                    invoiceLineItemMod.PriceLevelId = "00000000-0000-0000-0000-000000000000";
                                }
                            }
                            else
                            {
                                // With no per-item entry, the item's own PriceLevelId is copied
                                // unchanged.
                                invoiceLineItemMod.PriceLevelId = item.PriceLevelId;
                            }
                        }
                        invoiceLineItemMod.ItemId = item.ItemId;
                        invoiceLineItemMod.RadiusLineNumber = item.RadiusLineNumber;
                        invoiceLineItemMod.InventorySiteId = item.InventorySiteId;
                        invoiceLineItemMod.InventorySiteIdentifier = item.InventorySiteIdentifier;
                        invoiceLineItemMod.InventorySite = item.InventorySite;
                        invoiceLineItemMod.SyncPending = 0;
                        invoiceLineItemMod.TimeCreated = Radius360XGlobal.FormulateDate();
                        invoiceLineItemMod.TimeModified = Radius360XGlobal.FormulateDate();
                        invoiceLineItemMod.ConvertDates();

                        MainDefinitions.InvoiceLineItemDB.SaveItem(invoiceLineItemMod);
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        [RelayCommand]
        public void ReqSaveAll()
        {

            if (IsVisibleBackdrop)
            {
                IsVisibleBackdrop = false;
            }
            try
            {
                // Only rows with a non-empty note are saved and turned red. If there are none, the
                // user is asked to enter notes and nothing is written.
                if (OrderDetailsList.Any(x => !string.IsNullOrEmpty(x.ReqNote)))
                {
                    foreach (var item in OrderDetailsList.Where(x => !string.IsNullOrEmpty(x.ReqNote)))
                    {
                        if (item != null && !string.IsNullOrEmpty(item.ReqNote))
                        {
                            objRadius360XQuery.UpdateSOLineItemSupTbNotes(TodayOrder.SalesOrderId, TodayOrder.SalesOrderSupId, item.SalesOrderLineItemId, item.ReqNote, "", "");
                            item.RowColorStatus = (int)LoadingEditOperationTypeEnum.NoteChange;//Red
                            item.RowColorStatusChanged();//Red
                        }

                    }
                    // The Save All button stays disabled until another Note entry loses focus. The
                    // alert task is not awaited.
                    IsEnableReqSaveAll = false;
                    Application.Current.MainPage.DisplayAlert("", "Request Saved.", "Ok");
                }
                else
                {
                    Application.Current.MainPage.DisplayAlert("", "Enter request notes.", "Ok");
                }

            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TruckLoadingDetailsViewModel), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        private void ClosePopupExecute()
        {
            IsOpenPriceListPopup = false;
        }
        public void ReloadGrid()
        {
            // The bound collection instance is reused and cleared rather than replaced.
            if (OrderDetailsList == null)
            {
                OrderDetailsList = new ObservableCollection<TruckLoadingDetailsGridProperty>();
            }
            try
            {

                if (OrderDetailsList != null)
                {
                    OrderDetailsList.Clear();
                }
                // Resets the paging state shared with GetMoreItems so the next batch starts at
                // index 0; only the first batch is loaded here.
                loadedItemCount = 0;
                currentCount = 0;
                itemLoadMoreItem = true;
                IsVisibleNoData = false;
                GetMoreItems(OrderDetailsList);
                // Totals are recomputed from the database after the first batch, not summed from
                // the loaded rows.
                Calculation();

            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TruckLoadingDetailsViewModel), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        public void GetMoreItems(ObservableCollection<TruckLoadingDetailsGridProperty> mainItemList)
        {
            if (mainItemList == null)
            {
                mainItemList = new ObservableCollection<TruckLoadingDetailsGridProperty>();
            }
            List<TruckLoadingDetailsGridProperty> loadMoreItemList = null;
            try
            {
                int startIndex = 0;
                if (currentCount > 0)
                {
                    // Loads one batch starting at currentCount times batchCount. With batchCount
                    // 20, the third call (currentCount 2) reads from row 40.
                    startIndex = currentCount * batchCount;
                }
                loadMoreItemList = objRadius360XQuery.GetOrderForTruckLoadingDetails(startIndex, batchCount, TodayOrder?.SalesOrderId);
                foreach (var loadMoreItemListitem in loadMoreItemList)
                {
                    // A request note marks the row NoteChange. Free items are set afterwards, so
                    // FreeItem wins when both apply.
                    if (!string.IsNullOrEmpty(loadMoreItemListitem.ReqNote))
                    {
                        loadMoreItemListitem.RowColorStatus = (int)LoadingEditOperationTypeEnum.NoteChange;//Red
                        loadMoreItemListitem.RowColorStatusChanged();
                    }
                    if (loadMoreItemListitem.IsFree)
                    {
                        loadMoreItemListitem.RowColorStatus = (int)LoadingEditOperationTypeEnum.FreeItem;
                        loadMoreItemListitem.RowColorStatusChanged();
                    }
                    if (TodayOrder.OrdType == (int)SalesOrderBase.OrderType.Sample)
                    {
                        // The sample colour comes from the app resources. It is reassigned for
                        // each row, though it depends only on the order.
                        Application.Current.Resources.TryGetValue("SampleOrderColor", out var bgColor);
                        SampleOrderColor = (Color)bgColor;
                    }
                    else
                    {
                        SampleOrderColor = Colors.Transparent;
                    }
                    //Qty
                    var uomData = new List<UomMod>();
                    // When the row's unit id equals its override set id, the set's default unit is
                    // used; otherwise the named unit is used. An empty result falls back to the
                    // item's units with an empty unit id.
                    if (loadMoreItemListitem.UnitOfMeasureId == loadMoreItemListitem.OverrideUOMSetId)
                    {
                        uomData = objRadius360XQuery.GetDefaultUnitOfMeasureByItemId(loadMoreItemListitem.OverrideUOMSetId);
                    }
                    else
                    {
                        uomData = objRadius360XQuery.GetUnitOfMeasureByItemId(loadMoreItemListitem.ItemId, loadMoreItemListitem.UnitOfMeasureId);
                    }
                    if (uomData == null || uomData.Count() == 0)
                    {
                        uomData = objRadius360XQuery.GetUnitOfMeasureByItemId(loadMoreItemListitem.ItemId, "");
                    }
                    if (uomData.Any())
                    {
                        // OrderQty and PickingQty are divided by the first unit's ratio and
                        // labelled name-quantity. With ratio 12 and displayRoundudDigit 2, an
                        // OrderQty of 24 becomes 2 and a unit named Case shows "Case-2.00".
                        var ratio = uomData.FirstOrDefault().Ratio;
                        loadMoreItemListitem.OrderQty = loadMoreItemListitem.OrderQty / ratio;
                        loadMoreItemListitem.PickingQty = loadMoreItemListitem.PickingQty / ratio;
                        var name = uomData.FirstOrDefault()?.UnitName;
                        loadMoreItemListitem.UomWithPickingQty = string.Join("-", name, loadMoreItemListitem.PickingQty.ToString($"N{Radius360XGlobal.displayRoundudDigit}"));
                        loadMoreItemListitem.UomWithOrderQty = string.Join("-", name, loadMoreItemListitem.OrderQty.ToString($"N{Radius360XGlobal.displayRoundudDigit}"));
                        loadMoreItemListitem.OrderRate = loadMoreItemListitem.OrderRate;
                    }
                    //Uom
                    var uomData1 = new List<UomMod>();
                    // The same lookup and fallback run on the truck-load unit ids. These can
                    // differ from the order unit after TapGestureRecognizer_Tapped stores another
                    // unit.
                    if (loadMoreItemListitem.TruckLoadUnitOfMeasureId == loadMoreItemListitem.TruckLoadOverrideUOMSetId)
                    {
                        uomData1 = objRadius360XQuery.GetDefaultUnitOfMeasureByItemId(loadMoreItemListitem.TruckLoadOverrideUOMSetId);
                    }
                    else
                    {
                        uomData1 = objRadius360XQuery.GetUnitOfMeasureByItemId(loadMoreItemListitem.ItemId, loadMoreItemListitem.TruckLoadUnitOfMeasureId);
                    }
                    if (uomData1 == null || uomData1.Count() == 0)
                    {
                        uomData1 = objRadius360XQuery.GetUnitOfMeasureByItemId(loadMoreItemListitem.ItemId, "");
                    }
                    if (uomData1.Any())
                    {
                        // LoadingQty is shown in the truck-load unit, and the ratio is kept on the
                        // row so saves send LoadingQty * UnitOfMeasureRatio: 3 at ratio 12 is
                        // stored as 36.
                        var ratio = uomData1.FirstOrDefault().Ratio;
                        loadMoreItemListitem.LoadingQty = loadMoreItemListitem.LoadingQty / ratio;
                        loadMoreItemListitem.UOM = uomData1.FirstOrDefault()?.UnitName;
                        loadMoreItemListitem.UnitOfMeasureRatio = uomData1.FirstOrDefault().Ratio;
                    }
                    mainItemList.Add(loadMoreItemListitem);
                }
                // A full batch means more rows may follow and adds batchCount to loadedItemCount.
                // A short batch stops further loading, and an empty first batch shows the no-data
                // state.
                if (loadMoreItemList != null && batchCount == loadMoreItemList.Count)
                {
                    loadedItemCount += batchCount;
                    IsVisibleNoData = false;
                }
                else
                {
                    if (startIndex == 0 && loadMoreItemList.Count() <= 0)
                    {
                        IsVisibleNoData = true;
                    }
                    loadedItemCount += loadMoreItemList.Count();
                    itemLoadMoreItem = false;

                }
                // Advanced after every batch, so the next call starts after the rows just read.
                currentCount++;
            }
            catch (Exception e)
            {
                // Errors are logged, and rows added before the failure stay in the list.
                Logger.LogInfo("TodaysOrderForDeliveryDetailsModel", "TodaysOrderForDeliveryDetailsModel -" + e.Message);
                AppErrorLogs(e, nameof(TruckLoadingDetailsViewModel), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        private async void Calculation()
        {
            try
            {
                // As an async void method, this returns to its caller at the first await that does
                // not complete at once. Callers that store TotalQty and Total right after calling
                // it read whatever those hold at that moment.
                await SetPending();
                var result = objRadius360XQuery.GetTruckLoadingDeliveryTotal(TodayOrder.SalesOrderSupId, nameof(TruckLoadingDetailsView));
                if (result != null)
                {
                    TotalQty = result.Sum(x => x.LoadedQty);
                    // Tax applies TodayOrder.TaxPercent to taxable rows only. Taxable totals of
                    // 100 at 8 percent give ST 8, and Total becomes all row totals plus 8.
                    ST = result.Where(x => x.IsTaxable).Sum(x => (x.Total * TodayOrder.TaxPercent) / 100);
                    Gross = result.Sum(x => x.Gross);
                    Total = result.Sum(x => x.Total) + ST;
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        internal void PlusBtn_Clicked(object sender)
        {
            try
            {
                // The row comes from the button's BindingContext. The global step is added, the
                // row refreshed and the quantity saved in base units: step 1 on 2 loaded at ratio
                // 12 gives 3 and writes 36.
                if (((Microsoft.Maui.Controls.BindableObject)sender).BindingContext is TruckLoadingDetailsGridProperty mod)
                {
                    mod.LoadingQty += Radius360XGlobal.StepQty;
                    mod.LoadingQtyChanged();
                    objRadius360XQuery.UpdateSOLineItemSupTblQty(TodayOrder.SalesOrderId, TodayOrder.SalesOrderSupId, mod.LoadingQty * mod.UnitOfMeasureRatio, mod.OrderRate, mod.SalesOrderLineItemId, "TruckLoadingDetailsViewModel");
                    // Totals are recomputed and then stored on the order's supplement row.
                    Calculation();
                    //Update total sql
                    objRadius360XQuery.UpdateSOSupTblTotal(TodayOrder.SalesOrderSupId, TotalQty, Total, "TruckLoadingDetailsViewModel");
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        internal void MinusBtn_Clicked(object sender)
        {
            try
            {
                if (((Microsoft.Maui.Controls.BindableObject)sender).BindingContext is TruckLoadingDetailsGridProperty mod)
                {
                    // The quantity never drops below zero: with step 5 and 3 loaded it becomes 0,
                    // not -2.
                    if (mod.LoadingQty >= Radius360XGlobal.StepQty)
                    {
                        mod.LoadingQty -= Radius360XGlobal.StepQty;
                    }
                    else
                    {
                        mod.LoadingQty = 0;
                    }
                    mod.LoadingQtyChanged();
                    objRadius360XQuery.UpdateSOLineItemSupTblQty(TodayOrder.SalesOrderId, TodayOrder.SalesOrderSupId, mod.LoadingQty * mod.UnitOfMeasureRatio, mod.OrderRate, mod.SalesOrderLineItemId, "TruckLoadingDetailsViewModel");
                    Calculation();
                    //Update total sql
                    objRadius360XQuery.UpdateSOSupTblTotal(TodayOrder.SalesOrderSupId, TotalQty, Total, "TruckLoadingDetailsViewModel");
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        internal void Button_Clicked(object sender)
        {
            try
            {
                // Saves one row's note from its button and turns the row red; an empty note only
                // prompts the user.
                if (((Microsoft.Maui.Controls.BindableObject)sender).BindingContext is TruckLoadingDetailsGridProperty mod)
                {
                    if (!string.IsNullOrEmpty(mod.ReqNote))
                    {
                        objRadius360XQuery.UpdateSOLineItemSupTbNotes(TodayOrder.SalesOrderId, TodayOrder.SalesOrderSupId, mod.SalesOrderLineItemId, mod.ReqNote, "", "");
                        mod.RowColorStatus = (int)LoadingEditOperationTypeEnum.NoteChange;//Red
                        mod.RowColorStatusChanged();//Red
                        Application.Current.MainPage.DisplayAlert("", "Request Saved.", "Ok");
                    }
                    else
                    {
                        Application.Current.MainPage.DisplayAlert("", "Enter request note.", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        internal void Entry_Unfocused(object sender)
        {
            try
            {
                if (((Microsoft.Maui.Controls.BindableObject)sender).BindingContext is TruckLoadingDetailsGridProperty mod)
                {
                    // AutomationId tells the two entries apart. The quantity entry's value is
                    // already bound to the row, so it is saved in base units, then the row and
                    // order totals are recomputed and stored.
                    if (((Microsoft.Maui.Controls.View)sender).AutomationId == "Qty in Truck")
                    {
                        objRadius360XQuery.UpdateSOLineItemSupTblQty(TodayOrder.SalesOrderId, TodayOrder.SalesOrderSupId, mod.LoadingQty * mod.UnitOfMeasureRatio, mod.OrderRate, mod.SalesOrderLineItemId, "TruckLoadingDetailsViewModel");
                        mod.LoadingQtyChanged();
                        mod.Calculation();
                        Calculation();
                        //Update total sql
                        objRadius360XQuery.UpdateSOSupTblTotal(TodayOrder.SalesOrderSupId, TotalQty, Total, "TruckLoadingDetailsViewModel");
                    }
                    else if (((Microsoft.Maui.Controls.View)sender).AutomationId == "Note")
                    {
                        // A note only enables Save All here. It reaches the database through
                        // ReqSaveAll, RequestSaveAll or Button_Clicked.
                        IsEnableReqSaveAll = true;
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        internal void TapGestureRecognizer_Tapped(object sender)
        {
            try
            {
                var mod = ((Microsoft.Maui.Controls.BindableObject)sender).BindingContext as TruckLoadingDetailsGridProperty;

                // Any view whose AutomationId contains "UOM" opens the unit popup with the row's
                // current truck-load unit, ratio, rate and quantity.
                if (mod != null && ((Microsoft.Maui.Controls.View)sender).AutomationId.Contains("UOM"))
                {
                    // The popup's RelatedUnitOfMeasureId and UnitOfMeasureId take the truck-load
                    // unit id and override set id. The result maps back from its RelatedUnitId and
                    // Id.
                    var mssg = new NewOrderGridProperty()
                    {
                        ItemId = mod.ItemId,
                        RelatedUnitOfMeasureId = mod.TruckLoadUnitOfMeasureId,
                        UnitOfMeasureId = mod.TruckLoadOverrideUOMSetId,
                        Column5 = mod.UOM,
                        UnitOfMeasureRatio = mod.UnitOfMeasureRatio,
                        ActualRate = mod.OrderRate,
                        Rate = mod.OrderRate,
                        Quantity = mod.LoadingQty,
                        PopupType = nameof(UnitOfMeasurePopup),
                    };
                    // Shell.Current is captured before the popup is queued on the dispatcher.
                    // Exceptions inside the queued lambda are not handled by this method's catch.
                    var mdp = Shell.Current;
                    Application.Current.Dispatcher.Dispatch(async () =>
                    {
                        var result = await mdp.ShowPopupAsync(new UnitOfMeasurePopup(mssg));
                        if (result != null)
                        {
                            if (result is UomMod ss)
                            {
                                // Any UomMod result changes the row's unit fields in memory.
                                // Quantity and units are written to the database only when
                                // ConvertedType is "Qty".
                                mod.UOM = ss.UnitName;
                                mod.TruckLoadUnitOfMeasureId = ss.RelatedUnitId;
                                mod.TruckLoadOverrideUOMSetId = ss.Id;
                                mod.UnitOfMeasureRatio = ss.Ratio;
                                if (ss.ConvertedType == "Qty")
                                {
                                    mod.LoadingQty = ss.ConvertedQty;
                                    // The converted quantity is saved times the new ratio, then
                                    // the unit ids are saved, and the row and order totals are
                                    // refreshed and stored.
                                    objRadius360XQuery.UpdateSOLineItemSupTblQty(TodayOrder.SalesOrderId, TodayOrder.SalesOrderSupId, mod.LoadingQty * ss.Ratio, mod.OrderRate, mod.SalesOrderLineItemId, "TruckLoadingDetailsViewModel");
                                    objRadius360XQuery.UpdateSOLineItemSupTblUom(mod.SalesOrderLineItemId, mod.TruckLoadOverrideUOMSetId, mod.TruckLoadUnitOfMeasureId, "TruckLoadingDetailsViewModel");
                                    mod.UOMChanged();
                                    mod.LoadingQtyChanged();
                                    mod.Calculation();
                                    Calculation();
                                    //Update total sql
                                    objRadius360XQuery.UpdateSOSupTblTotal(TodayOrder.SalesOrderSupId, TotalQty, Total, "TruckLoadingDetailsViewModel");
                                }
                            }
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// The parameter receives a ShipMethodId. That shipping method's serial is raised by one
        /// and joined to its prefix, padded to six digits: prefix INV with serial 41 gives
        /// "INV-000042". Longer serials are not cut.
        /// </summary>
        private string RadiusInvoiceNumber(string driverId)
        {
            string result = "";
            try
            {
                var result1 = MainLib.ShippingMethodDB.GetItem(driverId);
                if (result1 != null)
                {
                    result1.InvoiceSerialNumber += 1;
                    result = result1.InvoicePrefix;
                    result += "-";
                    result += result1.InvoiceSerialNumber.ToString().PadLeft(6, '0');
                    result1.TimeModified = Radius360XGlobal.FormulateDate();
                    // The raised serial is saved with SyncPending 1, which is why CloseOrder syncs
                    // ShippingMethod. A missing record or an error returns an empty string.
                    result1.SyncPending = 1;
                    result1.ConvertDates();
                    MainLib.ShippingMethodDB.SaveItem(result1);
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }
        internal async Task<bool> CheckDeliveredQty()
        {
            try
            {
                bool hasQtyMismatch = false;
                // Each row from the "OrderQty" query is matched to its grid row by
                // SalesOrderLineItemId. The query row itself is used when no grid row matches.
                foreach (var misMatch in objRadius360XQuery.ValidateTruckLoadingItem(TodayOrder.SalesOrderId, "OrderQty"))
                {
                    var mod = OrderDetailsList.Where(x => x.SalesOrderLineItemId == misMatch.SalesOrderLineItemId).FirstOrDefault() ?? misMatch;
                    // A row with a request note turns red and is not counted as a mismatch.
                    if (mod != null && !string.IsNullOrEmpty(misMatch.ReqNote))
                    {
                        mod.RowColorStatus = (int)LoadingEditOperationTypeEnum.NoteChange;//Red
                        mod.RowColorStatusChanged();//Red
                    }
                    else if (misMatch.LoadingQty.ToString($"N{Radius360XGlobal.displayRoundudDigit}") != misMatch.OrderQty.ToString($"N{Radius360XGlobal.displayRoundudDigit}"))
                    {
                        // Quantities are compared as strings at display precision, so with two
                        // digits 4.999 and 5 both read "5.00" and match. A real difference turns
                        // the row pink and sets the flag.
                        mod.RowColorStatus = (int)LoadingEditOperationTypeEnum.DataChange;//pink
                        mod.RowColorStatusChanged();//pink
                        hasQtyMismatch = true;
                    }
                    else
                    {
                        // Sets NoChange only on the query row, with no change notification, so a
                        // matching grid row keeps its current colour.
                        misMatch.RowColorStatus = (int)LoadingEditOperationTypeEnum.NoChange;
                    }
                }
                if (hasQtyMismatch)
                {
                    // A mismatch blocks only when the TRUCKLOADINGQTYATERT option exists. Its
                    // message is shown only when AdditionalStatus is 1, but the result is false
                    // either way.
                    var clientOptionMod = MainLib.ClientOptionDB.GetItems().Where(x => x.OptionEnum == ClientOptionEnum.TRUCKLOADINGQTYATERT.ToString());
                    if (clientOptionMod != null && clientOptionMod.Count() > 0)
                    {
                        var result = clientOptionMod.FirstOrDefault();
                        if (result.AdditionalStatus == 1)
                        {
                            await Application.Current.MainPage.DisplayAlert("", result.Message, "Ok");
                        }
                        return false;
                    }
                }

                // Loaded and picked quantities are then compared exactly. The user can cancel,
                // which stops the confirmation, or go on.
                var LoadedQty = objRadius360XQuery.ValidateTruckLoadingItem(TodayOrder.SalesOrderId, "PickingQty");
                bool pickedQtyDiffers = LoadedQty.Any(x => x.PickingQty != x.LoadingQty);
                if (pickedQtyDiffers)
                {
                    var result = await Application.Current.MainPage.DisplayAlert("", "Truck Load Qty is not same as Picked Qty", "Ok", "Cancel");
                    if (!result)
                    {
                        return false;
                    }
                }

            }
            catch (Exception e)
            {
                // An exception is logged and falls through to return true, so the confirmation
                // goes on.
                AppErrorLogs(e, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return true;
        }
    }
}
