/*
 * Runs the delivery screen for one stop's sales order, which Shell navigation passes in as
 * StopsOrder. ReloadGrid and GetMoreItems load the order's lines from objRadius360XQuery into
 * DeliveryList in batches, and SetImage and SetItemPriceList prepare each row before it is shown.
 * Each change to a row's quantity, price, price level or unit of measure follows the same order:
 * write the row to the line-item sup table, run Calculation to refresh the totals, then store
 * those totals with UpdateSOSupTblTotal. ConfirmQtyDelivered checks the order and builds an
 * invoice before moving on to payment, while CloseOrder and CloseSampleOrder finish an order with
 * nothing delivered and sync it.
 */
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Graphics.Platform;
using BelraTro.Generics;
using BelraTro.Helpers;
using BelraTro.Models;
using BelraTro.PopUpPages;
using BelraTro.Services;
using System.Collections.ObjectModel;
using System.Reflection;

namespace BelraTro
{
    [QueryProperty(nameof(StopsOrder), nameof(StopsOrder))]
    public partial class DeliveryListViewModel : BBaseViewModel
    {
        public DeliveryListViewModel()
        {
            // Assigning StepQty runs OnStepQtyChanged, which writes the same value back to
            // Radius360XGlobal.StepQty, so the bound property and the global start out equal.
            StepQty = Radius360XGlobal.StepQty;
            SetDynamicProperty("DeliveryView", "DeliveryViewGrid");
            EnableProductImages = Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_PRODUCT_IMAGES);
            // Each grid column named "Image" gets visibility 1 or 0 from the client option; with
            // the option off, SetImage also keeps every row on the placeholder picture.
            foreach (var item in GridPropertyList.Where(x => x.PropertyName == "Image"))
                item.PropertyIsVisible = EnableProductImages ? 1 : 0;
        }

        #region Properties
        /// <summary>
        /// Set true by TapGestureRecognizer_Tapped only when the item has price levels; set false
        /// by ClosePrciePopup or after a level is picked in OnPriceLevelPerItemChanged.
        /// </summary>
        [ObservableProperty]
        private bool isOpenPriceListPopup;

        [ObservableProperty]
        private bool isOpenRepNotePopup;
        /// <summary>
        /// Set true by ConfirmQtyDelivered when no line has a delivered quantity, which shows the
        /// close-order reason popup; set false by CloseOrderPopup or when CloseOrder goes ahead.
        /// </summary>
        [ObservableProperty]
        private bool isVisibleCloseOrder;

        /// <summary>
        /// Filled by Shell through the QueryProperty key "StopsOrder"; almost every database call
        /// here reads its SalesOrderId or SalesOrderSupId, so it must be set before ReloadGrid or
        /// any command runs.
        /// </summary>
        [ObservableProperty]
        StopsGridProperty stopsOrder;

        /// <summary>
        /// Minus and plus buttons read Radius360XGlobal.StepQty rather than this property, so the
        /// change hook below is what makes a new step take effect.
        /// </summary>
        [ObservableProperty]
        private int stepQty;

        /// <summary>
        /// Holds only the batches loaded so far, not every line of the order; SaveDataToInvoice and
        /// the validation checks read the database again rather than this list.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<DeliveryGridProperty>? deliveryList;

        [ObservableProperty]
        private double gross;

        /// <summary>
        /// Calculation sets this to the sum of LoadedQty, and Scanned below to the sum of
        /// DeliveredQty; ConfirmQtyDelivered compares the two.
        /// </summary>
        [ObservableProperty]
        private double quantity;

        [ObservableProperty]
        private double scanned;

        /// <summary>
        /// The generated property is ST and holds the sales tax total computed in Calculation.
        /// </summary>
        [ObservableProperty]
        private double _sT;

        /// <summary>
        /// Set to the item name when the price list popup opens.
        /// </summary>
        [ObservableProperty]
        private string productDet;

        /// <summary>
        /// The generated TotalPrice is the sum of line totals plus ST; it is written to the sup
        /// table and becomes the invoice Amount.
        /// </summary>
        [ObservableProperty]
        private double _totalPrice;

        partial void OnStepQtyChanged(int value)
        {
            Radius360XGlobal.StepQty = value;
        }
        /// <summary>
        /// Rounds the tax to GetTotalRoundUpDigit places by assigning ST again. The generated
        /// setter raises a change only for a different value, so the chain ends: with 2 digits,
        /// 1.23456 becomes 1.23, the hook runs once more with 1.23, rounding gives 1.23 again, and
        /// nothing further fires.
        /// </summary>
        partial void OnSTChanged(double value)
        {
            ST = Math.Round(value, Radius360XGlobal.GetTotalRoundUpDigit());
        }

        /// <summary>
        /// Same rounding as OnSTChanged; for example, with 2 digits 192.006 is stored as 192.01
        /// after one extra pass through this hook.
        /// </summary>
        partial void OnTotalPriceChanged(double value)
        {
            TotalPrice = Math.Round(value, Radius360XGlobal.GetTotalRoundUpDigit());
        }

        /// <summary>
        /// Replaced on the UI thread each time the price list popup opens, with the levels for the
        /// tapped row's item.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<PriceLevelPerItemModel> _priceLevelPerItems;

        /// <summary>
        /// Selecting an entry in the popup runs OnPriceLevelPerItemChanged, which applies the level
        /// to OrderPriceLavel.
        /// </summary>
        [ObservableProperty]
        PriceLevelPerItemModel _priceLevelPerItem;

        /// <summary>
        /// Filled from the DELIVERY_QUANTITY_LIST client option when the close-order popup is about
        /// to open.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<MasterMod> qtyNoteList;

        /// <summary>
        /// CloseOrder refuses to go on while this is null or has an empty Name.
        /// </summary>
        [ObservableProperty]
        private MasterMod qtyNote;

        /// <summary>
        /// The row whose price list popup is open. TapGestureRecognizer_Tapped sets it before the
        /// popup shows, because OnPriceLevelPerItemChanged writes to it without a null check.
        /// </summary>
        [ObservableProperty]
        private DeliveryGridProperty orderPriceLavel;

        [ObservableProperty]
        private bool isDisplayPopup;

        /// <summary>
        /// Filled from the application resource "SampleOrderColor" while rows of an OrdType 2 order
        /// load.
        /// </summary>
        [ObservableProperty]
        private Microsoft.Maui.Graphics.Color sampleOrderColor;

        /// <summary>
        /// Read once in the constructor; it decides both the Image column's visibility and whether
        /// SetImage looks for a stored picture.
        /// </summary>
        private bool EnableProductImages;

        /// <summary>
        /// Applies a chosen price level to OrderPriceLavel. The row shows CustomPrice, rounded, as
        /// the price of its current unit, while the stored rate is per base unit: CustomPrice 24.00
        /// with UnitOfMeasureRatio 12 shows 24.00 and stores 2.00. The totals are then recomputed
        /// and saved, and the popup closes on the UI thread.
        /// </summary>
        partial void OnPriceLevelPerItemChanged(PriceLevelPerItemModel value)
        {
            // A null value arrives when the selection is cleared, for example when the list is
            // replaced; it is ignored so OrderPriceLavel keeps its price.
            if (value != null)
            {
                OrderPriceLavel.Price = Math.Round(value.CustomPrice, Radius360XGlobal.roundUpDigit);
                OrderPriceLavel.SupPriceLevelId = value.PriceLevelId;
                OrderPriceLavel.PriceList = value.Name + " -$" + OrderPriceLavel.Price.ToString();
                OrderPriceLavel.PriceLevelName = value.Name;
                OrderPriceLavel.PriceListPropertyChanged();
                // Dividing by UnitOfMeasureRatio turns the unit price shown on screen back into
                // the base-unit rate that the sup table holds.
                objRadius360XQuery.UpdateSOLineItemSupTblRete(StopsOrder.SalesOrderId, StopsOrder.SalesOrderSupId, OrderPriceLavel.Price / OrderPriceLavel.UnitOfMeasureRatio, OrderPriceLavel.SupPriceLevelId, OrderPriceLavel.SalesOrderLineItemId, nameof(DeliveryListViewModel));
                OrderPriceLavel.PriceListPropertyChanged();
                // Calculation must run before UpdateSOSupTblTotal, which reads the Scanned and
                // TotalPrice values it has just refreshed.
                Calculation();
                objRadius360XQuery.UpdateSOSupTblTotal(StopsOrder.SalesOrderSupId, Scanned, TotalPrice);
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    IsOpenPriceListPopup = false;
                });
            }
        }

        #endregion Properties


        [RelayCommand]
        private void RepNotePopup()
        {
            IsOpenRepNotePopup = false;
        }

        /// <summary>
        /// Takes one of three paths. If nothing is delivered, it offers the close-order popup. A
        /// sample order for the "SampleCustomer" customer is closed without an invoice. Any other
        /// order passes CheckDeliveredQtyPrice, two confirmations, status and invoice saving, and
        /// then goes to PaymentReceiveView.
        /// </summary>
        [RelayCommand]
        private async Task ConfirmQtyDelivered()
        {
            try
            {
                // All returns true on an empty result too, so an order with no rows from
                // ValidateDeliverItem for "ZeorQty" is also treated as fully undelivered and sent
                // to the close-order popup.
                if (objRadius360XQuery.ValidateDeliverItem(StopsOrder.SalesOrderId, "ZeorQty").All(x => x.DeliveredQty == 0))
                {
                    Application.Current.Dispatcher.Dispatch((Action)delegate
                    {
                        QtyNoteList = new ObservableCollection<MasterMod>(objRadius360XQuery.GetClientOptionList(ClientOptionEnum.DELIVERY_QUANTITY_LIST.ToString()));
                    });
                    IsVisibleCloseOrder = true;
                    return;
                }
                // A sample order that fails CheckIsZeroPriceAllow falls out of this block, and
                // because of the else-if it never reaches CheckDeliveredQtyPrice; the method just
                // ends with the alert already shown.
                if (StopsOrder.OrdType == 2 && StopsOrder.CustomerName == "SampleCustomer")
                {
                    if (await CheckIsZeroPriceAllow())
                    {
                        CloseSampleOrder();
                        return;
                    }
                }
                else if (await CheckDeliveredQtyPrice())
                {
                    // The async lambda runs as a fire-and-forget action on the UI thread, so the
                    // command returns before the dialogs are answered, and exceptions raised
                    // inside the lambda do not reach the catch below.
                    Application.Current.Dispatcher.Dispatch(async () =>
                    {
                        var result = true;
                        // This is an exact double comparison: Quantity 10 and Scanned 9.5 bring up
                        // the extra prompt, and so does any tiny difference left over from adding
                        // up fractions.
                        if (Quantity != Scanned)
                            result = await Application.Current.MainPage.DisplayAlert("", "Quantity delivered is less/over than Quantity per sales order, do you wish to still continue?", "Ok", "Cancel");

                        if (result)
                        {
                            result = await Application.Current.MainPage.DisplayAlert("", "Are you sure you wish to Proceed?", "Ok", "Cancel");

                            if (result)
                            {
                                // Order matters: the status and totals are written first, then
                                // SaveDataToInvoice sets StopsOrder.InvoiceId, Amount and TxnDate,
                                // and only then is StopsOrder handed to the payment page.
                                IsActivityInProgres = true;
                                objRadius360XQuery.UpdateSalesOrderSupStatus(StopsOrder.SalesOrderSupId, SalesOrderBase.OrderStatus.Delivery);
                                objRadius360XQuery.UpdateSOSupTblTotal(StopsOrder.SalesOrderSupId, Scanned, TotalPrice);
                                SaveDataToInvoice();
                                await Task.Delay(100);
                                // PaymentReceiveView reads the order under the key
                                // "DeliveredOrder".
                                var navigationParameter = new Dictionary<string, object>
                            {
                                { "DeliveredOrder", StopsOrder }
                            };
                                await Shell.Current.GoToAsync(nameof(PaymentReceiveView), navigationParameter);
                                IsActivityInProgres = false;
                            }
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, with the class and method name; the user sees no
                // message.
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        private void CloseOrderPopup()
        {
            IsVisibleCloseOrder = false;
        }

        /// <summary>
        /// Needs a reason and a Yes answer. Sample orders are passed to CloseSampleOrder, which
        /// navigates back by itself. Other orders hide the popup, save an invoice and update
        /// statuses locally, sync only when online, then show the closed message and go back even
        /// if the sync did not run.
        /// </summary>
        [RelayCommand]
        private async void CloseOrder()
        {
            try
            {
                if (QtyNote == null || string.IsNullOrEmpty(QtyNote.Name))
                {
                    await Application.Current.MainPage.DisplayAlert("", "Please select reason for Close Order.", "Ok");
                    return;
                }
                if (!await Application.Current.MainPage.DisplayAlert("Alert!", "Do you really wish to close the order?", "Yes", "No"))
                    return;
                if (StopsOrder.OrdType == 2 && StopsOrder.CustomerName == "SampleCustomer")
                {
                    CloseSampleOrder();
                    return;
                }
                IsVisibleCloseOrder = false;
                IsActivityInProgres = true;
                // The short await hands control back so the busy indicator can appear before the
                // synchronous database work below holds the thread.
                await Task.Delay(10);
                // SaveDataToInvoice must come first, because UpdateStatusForCloseOrder reads
                // StopsOrder.InvoiceId, which SaveDataToInvoice assigns.
                SaveDataToInvoice();
                UpdateStatusForCloseOrder();
                if (Radius360XGlobal.IsConnection())
                {
                    // These are the tables this close touches, including the new invoice, its
                    // lines and the shipping method whose invoice serial RadiusInvoiceNumber may
                    // have advanced.
                    GenericItem[] guSync = [new SalesOrder(), new SalesOrderLineItem(), new SOIDocument(), new SalesOrderSupTbl(), new SOLineItemSupTbl(), new Invoice(), new InvoiceLineItem(), new ShippingMethod()];
                    // Blocks until the program check finishes; the bulk push runs only when it
                    // returns true, and Wait(5000) moves on after at most five seconds whether or
                    // not the push has finished.
                    if (HttpService.CheckProgramIdFromUserManagment(true).Result)
                        UpdateDataCommon.HTTP_BULK_PUT(guSync, false).Wait(5000);
                }
                else if (Radius360XGlobal.IsDemoUser)
                    Radius360XGlobal.ShowToast("Not Allow with demo user");
                else
                    Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");

                IsActivityInProgres = false;
                await DisplayAlert.ShowAlertAsync("", "Order Closed with 0 qty.", "Ok");
                await Shell.Current.GoToAsync("..");
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Updates six tables with UpdateOrderStatus. The sales order, its lines and both sup
        /// tables are keyed by StopsOrder.SalesOrderId, and the invoice and its lines by
        /// StopsOrder.InvoiceId. SalesOrder gets the Delivery status value and Invoice gets 1 in
        /// the same argument. The line and sup tables also pass a column name as the final
        /// argument, which the two header tables do not.
        /// </summary>
        private void UpdateStatusForCloseOrder()
        {
            try
            {
                objRadius360XQuery.UpdateOrderStatus(StopsOrder.SalesOrderId, MainDefinitions.SalesOrderSupTblDB.m_sTableName, -1, 1, 1, "SalesOrderId");
                objRadius360XQuery.UpdateOrderStatus(StopsOrder.SalesOrderId, MainDefinitions.SOLineItemSupTblDB.m_sTableName, -1, 1, 1, "SalesOrderId");
                objRadius360XQuery.UpdateOrderStatus(StopsOrder.SalesOrderId, MainLib.SalesOrderDB.m_sTableName, (int)SalesOrderBase.OrderStatus.Delivery, -1, 1);
                objRadius360XQuery.UpdateOrderStatus(StopsOrder.SalesOrderId, MainLib.SalesOrderLineItemDB.m_sTableName, -1, -1, 1, "SalesOrderId");
                objRadius360XQuery.UpdateOrderStatus(StopsOrder.InvoiceId, MainDefinitions.InvoiceDB.m_sTableName, 1, -1, 1);
                objRadius360XQuery.UpdateOrderStatus(StopsOrder.InvoiceId, MainDefinitions.InvoiceLineItemDB.m_sTableName, -1, -1, 1, "InvoiceId");
            }
            catch (Exception ex) { AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name); }
        }

        /// <summary>
        /// Closes a sample order without creating an invoice. It updates four order tables, pushes
        /// them when the program check passes, and in finally always clears the busy flag, resets
        /// the timer and navigates back, even after an exception or when StopsOrder is not a sample
        /// order. As an async void method its callers return before this work is done.
        /// </summary>
        private async void CloseSampleOrder()
        {
            try
            {
                if (StopsOrder != null && StopsOrder.OrdType == 2)
                {
                    IsActivityInProgres = true;
                    GenericItem[] sampleOrderTables = [new SalesOrder(), new SalesOrderLineItem(), new SalesOrderSupTbl(), new SOLineItemSupTbl()];
                    await Task.Delay(1);
                    // Unlike UpdateStatusForCloseOrder, these calls pass no column name as the
                    // final argument.
                    objRadius360XQuery.UpdateOrderStatus(StopsOrder.SalesOrderId, MainDefinitions.SalesOrderSupTblDB.m_sTableName, -1, 1, 1);
                    objRadius360XQuery.UpdateOrderStatus(StopsOrder.SalesOrderId, MainDefinitions.SOLineItemSupTblDB.m_sTableName, -1, 1, 1);
                    objRadius360XQuery.UpdateOrderStatus(StopsOrder.SalesOrderId, MainLib.SalesOrderDB.m_sTableName, (int)SalesOrderBase.OrderStatus.Delivery, -1, 1);
                    objRadius360XQuery.UpdateOrderStatus(StopsOrder.SalesOrderId, MainLib.SalesOrderLineItemDB.m_sTableName, -1, -1, 1);

                    // SyncTables is given only the four order tables; Wait(5000) waits at most
                    // five seconds before the finally block navigates away.
                    if (HttpService.CheckProgramIdFromUserManagment(true).Result)
                        UpdateDataCommon.SyncTables(sampleOrderTables, true).Wait(5000);
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                await Task.Delay(1);
                IsActivityInProgres = false;
                App.ResetTimer();
                await Shell.Current.GoToAsync("..");
            }
        }

        /// <summary>
        /// Rebuilds the order's invoice from the current screen totals and the delivered lines.
        /// Earlier receive payments and invoices for the order are deleted first, so running it
        /// again replaces them rather than adding more. Tax, Subtotal and Amount come from ST,
        /// Gross and TotalPrice, so Calculation must already have run. If the sales order is not
        /// found, nothing is saved and StopsOrder.InvoiceId is left as it was.
        /// </summary>
        private void SaveDataToInvoice()
        {
            try
            {
                objRadius360XQuery.DeleteReceivePayments(StopsOrder.SalesOrderId);
                objRadius360XQuery.DeleteInvoices(StopsOrder.SalesOrderId);

                var salesOrder = MainLib.SalesOrderDB.GetItem(StopsOrder.SalesOrderId);

                if (salesOrder != null)
                {
                    var invoiceMod = new Invoice()
                    {
                        POnumber = string.IsNullOrEmpty(salesOrder.PONumber) ? "" : salesOrder.PONumber,
                        Memo = string.IsNullOrEmpty(salesOrder.RepNotes) ? "" : salesOrder.RepNotes,
                        ProcessNotes = string.IsNullOrEmpty(salesOrder.Memo) ? "" : salesOrder.Memo,
                        SalesOrderId = salesOrder.ID,
                        SalesOrderIdentifier = salesOrder.Identifier,
                        ShipDate = salesOrder.ShipDate,
                        ShipMethodId = salesOrder.ShipMethodId,
                        TaxItem = salesOrder.TaxItem,
                        Tax = Math.Round(ST, 2),
                        Subtotal = Math.Round(Convert.ToDouble(Gross), 2),
                        Amount = Math.Round(TotalPrice, 2),
                        CustomerId = salesOrder.CustomerId,
                        TermsId = salesOrder.TermsId,
                        InvoiceType = salesOrder.OrdType,
                        TaxItemId = salesOrder.TaxItemId,
                        TaxPercent = salesOrder.TaxPercent,
                        ShippingAddress = salesOrder.ShippingAddress,
                        BillingAddress = salesOrder.BillingAddress,
                        ShippingAddressId = salesOrder.ShippingAddressId,
                        Status = 0,
                        Balance = 0,
                        SyncPending = 0,
                        TimeCreated = Radius360XGlobal.FormulateDate(),
                        TimeModified = Radius360XGlobal.FormulateDate(),
                        ConfirmationDate = Radius360XGlobal.FormulateDate(),
                        Date = Radius360XGlobal.FormulateDate(),
                    };

                    // StopsOrder is updated here because ConfirmQtyDelivered passes it on to the
                    // payment page.
                    StopsOrder.Amount = Math.Round(TotalPrice, 2);
                    StopsOrder.TaxItemId = salesOrder.TaxItemId;
                    StopsOrder.TxnDate = Radius360XGlobal.FormulateDate();
                    invoiceMod.ConvertDates();
                    invoiceMod.DeliveredShipMethodId = Radius360XGlobal.MapedDriverId;
                    invoiceMod.SalesRepId = salesOrder.SalesRepId;
                    invoiceMod.SalesOrderIdentifier = salesOrder?.Identifier;

                    // The invoice number is either the order's RadiusOrderNumber or a new serial
                    // from RadiusInvoiceNumber; each call of the latter uses up one serial on the
                    // shipping method.
                    string rinoNumber = "";
                    if (Radius360XGlobal.IsAllow(ClientOptionEnum.RADIUS_INO_SAME_AS_RADIUS_SONO))
                    {
                        rinoNumber = salesOrder.RadiusOrderNumber;
                    }
                    else
                    {
                        rinoNumber = RadiusInvoiceNumber(salesOrder.ShipMethodId);
                    }
                    invoiceMod.RadiusInvoiceNumber = rinoNumber;
                    // Either copies the order's ReferenceNumber or stores the literal "Pending".
                    invoiceMod.ReferenceNumber = Radius360XGlobal.IsAllow(ClientOptionEnum.COPY_CLIENTORDERNO_FOR_INVOICE) ? salesOrder.ReferenceNumber : "Pending";
                    MainDefinitions.InvoiceDB.SaveItem(invoiceMod);

                    // Read after SaveItem; it becomes the parent id of every line item below and
                    // is used later by UpdateStatusForCloseOrder.
                    StopsOrder.InvoiceId = invoiceMod.ID;

                    // This query takes only the order id and is not paged like
                    // GetOrderForDelivery, so lines that were never loaded on screen are invoiced
                    // as well.
                    var itemList = objRadius360XQuery.GetOrderForDeliveryItems(StopsOrder?.SalesOrderId);

                    foreach (var item in itemList)
                    {
                        // Amount is the price rounded to roundUpDigit places times the delivered
                        // quantity; with 2 digits, price 2.346 and quantity 4 give 2.35 × 4 =
                        // 9.40, while Rate keeps the unrounded 2.346.
                        var lineItemMod = new InvoiceLineItem()
                        {
                            InvoiceId = invoiceMod.ID,
                            SalesTaxCode = item.SalesTaxCode,
                            SalesTaxCodeId = item.SalesTaxCodeId,
                            OverrideUOMSetId = item.DeliveryOverrideUOMSetId,
                            UnitOfMeasureId = item.DeliveryUnitOfMeasureId,
                            Quantity = item.DeliveredQty,
                            SalesOrderQuantity = item.OrderQty,
                            Rate = item.Price,
                            Amount = Convert.ToDouble(Math.Round(item.Price, Radius360XGlobal.roundUpDigit) * item.DeliveredQty),
                        };

                        // A price level is stored only for lines that have SupPriceLevelId. When
                        // OrderRate equals Price, the order's own PriceLevelId is kept, or a fixed
                        // id when it is empty. When they differ, the line takes SupPriceLevelId
                        // and Other1 is set to "Override": OrderRate 2.00 and Price 2.50 give
                        // "Override".
                        if (!string.IsNullOrEmpty(item.SupPriceLevelId))
                        {
                            if (item.OrderRate == item.Price)
                            {
                                if (!string.IsNullOrEmpty(item.PriceLevelId))
                                {
                                    lineItemMod.PriceLevelId = item.PriceLevelId;
                                }
                                else
                                {
                                    lineItemMod.PriceLevelId = "00000000-0000-0000-0000-000000000000";
                                }

                            }
                            else
                            {
                                lineItemMod.PriceLevelId = item.SupPriceLevelId;
                                lineItemMod.Other1 = "Override";
                            }
                        }
                        lineItemMod.ItemId = item.ItemId;
                        lineItemMod.RadiusLineNumber = item.RadiusLineNumber;
                        // Both LineNumber and RadiusLineNumber are taken from the delivery row's
                        // RadiusLineNumber.
                        lineItemMod.LineNumber = item.RadiusLineNumber;
                        lineItemMod.InventorySiteId = item.InventorySiteId;
                        lineItemMod.InventorySiteIdentifier = item.InventorySiteIdentifier;
                        lineItemMod.InventorySite = item.InventorySite;
                        lineItemMod.SyncPending = 0;
                        lineItemMod.TimeCreated = Radius360XGlobal.FormulateDate();
                        lineItemMod.TimeModified = Radius360XGlobal.FormulateDate();
                        lineItemMod.ConvertDates();
                        MainDefinitions.InvoiceLineItemDB.SaveItem(lineItemMod);
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// After confirmation, calls UpdateSOLineItemSupTblQty with quantity 0, rate 0 and an empty
        /// line item id, where other callers pass one row's id, then reloads. ReloadGrid runs
        /// Calculation before its first await, so Scanned and TotalPrice are already fresh when the
        /// totals are saved.
        /// </summary>
        [RelayCommand]
        private async void ClearAllQty()
        {
            try
            {
                if (IsVisibleBackdrop)
                {
                    IsVisibleBackdrop = false;
                }

                if (await DisplayAlert.ShowAlertAsync("Confirm", "Do you want to clear all filled Deliver Qty fields?", "Yes", "No"))
                {
                    objRadius360XQuery.UpdateSOLineItemSupTblQty(StopsOrder.SalesOrderId, StopsOrder.SalesOrderSupId, 0, 0, "", nameof(DeliveryListViewModel));
                    ReloadGrid();
                    objRadius360XQuery.UpdateSOSupTblTotal(StopsOrder.SalesOrderSupId, Scanned, TotalPrice);
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Saves quantity and price notes for loaded rows that have either note and colors them as
        /// Note. Rows in batches not yet loaded are not covered. The alerts are not awaited, so the
        /// method returns while they are still showing.
        /// </summary>
        [RelayCommand]
        private void ReqSaveAll()
        {
            try
            {
                if (IsVisibleBackdrop)
                {
                    IsVisibleBackdrop = false;
                }
                if (DeliveryList.Any(x => !string.IsNullOrEmpty(x.DeliveryQuantityNotes) || !string.IsNullOrEmpty(x.DeliveryPriceNotes)))
                {
                    foreach (var mod in DeliveryList.Where(x => !string.IsNullOrEmpty(x.DeliveryQuantityNotes) || !string.IsNullOrEmpty(x.DeliveryPriceNotes)))
                    {
                        if (mod != null && (!string.IsNullOrEmpty(mod.DeliveryQuantityNotes) || !string.IsNullOrEmpty(mod.DeliveryPriceNotes)))
                        {
                            objRadius360XQuery.UpdateSOLineItemSupTbNotes(mod.SalesOrderId, mod.SalesOrderSupId, mod.SalesOrderLineItemId, mod.DeliveryQuantityNotes, mod.DeliveryPriceNotes, nameof(DeliveryListViewModel));
                            mod.RowColorStatus = (int)OrderLoadingStatus.Note;
                            mod.RowColorStatusChanged();
                        }
                    }
                    Application.Current.MainPage.DisplayAlert("", "Request Saved.", "Ok");
                }
                else
                {
                    Application.Current.MainPage.DisplayAlert("", "Enter request notes.", "Ok");
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The database fills the delivered quantities in a single call; the grid is then reloaded
        /// from the database so the rows show the filled values before the totals are saved.
        /// </summary>
        [RelayCommand]
        private void FillDeliverQty()
        {
            try
            {
                objRadius360XQuery.UpdateSOLineItemSupTblFillQty(StopsOrder.SalesOrderId, StopsOrder.SalesOrderSupId, nameof(DeliveryListViewModel));
                ReloadGrid();
                objRadius360XQuery.UpdateSOSupTblTotal(StopsOrder.SalesOrderSupId, Scanned, TotalPrice);
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// When online, shows the busy flag while it blocks on the program check, then resets the
        /// app timer; when offline it shows a toast that depends on demo status. In every case,
        /// errors aside, the grid is reloaded from the local database afterwards.
        /// </summary>
        [RelayCommand]
        private async Task Update()
        {
            try
            {
                if (IsVisibleBackdrop)
                {
                    IsVisibleBackdrop = false;
                }
                if (Radius360XGlobal.IsConnection())
                {
                    IsActivityInProgres = true;
                    await Task.Delay(10);
                    _ = HttpService.CheckProgramIdFromUserManagment(true).Result;
                    IsActivityInProgres = false;
                    await Task.Delay(5);
                    App.ResetTimer();
                }
                else if (Radius360XGlobal.IsDemoUser)
                    Radius360XGlobal.ShowToast("Not Allow with demo user");
                else
                    Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");

                ReloadGrid();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        private void ClosePrciePopup()
        {
            IsOpenPriceListPopup = false;
        }

        /// <summary>
        /// Advances the shipping method's InvoiceSerialNumber, saves it with SyncPending 1, and
        /// returns the prefix, a dash and the serial padded to six digits: prefix "TR" with serial
        /// 41 becomes 42 and gives "TR-000042". A serial with more than six digits is not cut, so
        /// 1234567 gives "TR-1234567". An unknown id or an error gives an empty string.
        /// </summary>
        private string RadiusInvoiceNumber(string driverId)
        {
            string result = "";
            try
            {
                var dirverDet = MainLib.ShippingMethodDB.GetItem(driverId);

                if (dirverDet != null)
                {
                    dirverDet.InvoiceSerialNumber += 1;
                    result = dirverDet.InvoicePrefix;
                    result += "-";
                    result += dirverDet.InvoiceSerialNumber.ToString().PadLeft(6, '0');
                    dirverDet.TimeModified = Radius360XGlobal.FormulateDate();
                    dirverDet.SyncPending = 1;
                    dirverDet.ConvertDates();
                    MainLib.ShippingMethodDB.SaveItem(dirverDet);
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// Starts paging over: clears the list, resets the counters, loads only the first batch,
        /// recomputes totals, then awaits SetPending. Because it is async void, callers go on after
        /// the first await, but by then the first batch and the totals are already set.
        /// </summary>
        public async void ReloadGrid()
        {
            if (DeliveryList == null)
            {
                DeliveryList = [];
            }
            try
            {
                // Always true after the null check above; Clear keeps the same collection instance
                // the view is bound to.
                if (DeliveryList != null)
                {
                    DeliveryList.Clear();
                }
                // Resetting currentCount makes GetMoreItems start again at skip 0, and
                // itemLoadMoreItem true allows later batches to load.
                loadedItemCount = 0;
                currentCount = 0;
                itemLoadMoreItem = true;
                IsVisibleNoData = false;
                GetMoreItems(DeliveryList);

                Calculation();
                await SetPending();

            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Loads the next page. The skip is currentCount × batchCount: with batchCount 20 and
        /// currentCount 2, rows 40 to 59 are requested. A full batch adds batchCount to
        /// loadedItemCount; a short batch adds its size and sets itemLoadMoreItem false; an empty
        /// first page shows no data. currentCount goes up by one on every successful call.
        /// </summary>
        public void GetMoreItems(ObservableCollection<DeliveryGridProperty> mainItemList)
        {
            if (mainItemList == null)
            {
                // Replacing a null argument here creates a list the caller never sees, so rows
                // added to it do not reach DeliveryList.
                mainItemList = [];
            }

            List<DeliveryGridProperty> itemList = null;
            try
            {
                int skipItems = 0;

                if (currentCount > 0)
                    skipItems = currentCount * batchCount;

                itemList = objRadius360XQuery.GetOrderForDelivery(skipItems, batchCount, StopsOrder?.SalesOrderId);

                foreach (var item in itemList)
                {
                    // Free rows are marked FreeGoods, but a row with a note ends up as Note,
                    // because the check below runs afterwards and overwrites it.
                    if (item.IsFree)
                    {
                        item.RowColorStatus = (int)OrderLoadingStatus.FreeGoods;
                        item.RowColorStatusChanged();
                    }
                    if (!string.IsNullOrEmpty(item.DeliveryQuantityNotes)
                        || !string.IsNullOrEmpty(item.DeliveryPriceNotes))
                    {
                        item.RowColorStatus = (int)OrderLoadingStatus.Note;
                        item.RowColorStatusChanged();
                    }

                    if (StopsOrder.OrdType == 2)
                    {
                        Application.Current.Resources.TryGetValue("SampleOrderColor", out object color);
                        SampleOrderColor = (Microsoft.Maui.Graphics.Color)color;
                    }

                    // Both helpers run before Add, so the row enters the bound collection with its
                    // image, unit and price already set.
                    SetImage(item);
                    SetItemPriceList(item);
                    mainItemList.Add(item);
                }
                if (itemList != null && batchCount == itemList.Count())
                {
                    loadedItemCount = loadedItemCount + batchCount;
                    IsVisibleNoData = false;
                }
                else
                {
                    if (skipItems == 0 && itemList.Count() <= 0)
                    {
                        IsVisibleNoData = true;
                    }
                    loadedItemCount = loadedItemCount + itemList.Count();
                    itemLoadMoreItem = false;
                }
                currentCount = currentCount + 1;
            }
            catch (Exception ex)
            {
                Logger.LogInfo(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().DeclaringType.Name + " -" + ex.Message);
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Method to Change Image
        /// </summary>
        private void SetImage(DeliveryGridProperty item)
        {
            var filepath = string.Empty;
            item.Image = "tab_bg.png";
            if (EnableProductImages)
            {
                var imageMod = MainDefinitions.ItemImageDB.GetItemsFromIdOfField("ItemId", item.ItemId).FirstOrDefault();
                if (imageMod != null)
                {
                    var folderPath = Path.Combine(new NativeService().GetPath(), "Images");
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    filepath = Path.Combine(folderPath, imageMod.FileName);

                    if (File.Exists(filepath))
                    {
                        item.Image = filepath;
                    }
                }
            }
            item.ImageChanged();
        }

        /// <summary>
        /// Method for Adding item price list
        /// </summary>
        private void SetItemPriceList(DeliveryGridProperty item)
        {
            List<PriceLevelPerItemModel> defaultItemList = null;
            if (!string.IsNullOrEmpty(item.SupPriceLevelId))
            {
                var uomList = new List<UomMod>();
                // When the unit id equals the override set id, the default unit of that set is
                // used; otherwise the specific unit of the item is looked up.
                if (item.UnitOfMeasureId == item.OverrideUOMSetId)
                {
                    uomList = objRadius360XQuery.GetDefaultUnitOfMeasureByItemId(item.OverrideUOMSetId);
                }
                else
                {
                    uomList = objRadius360XQuery.GetUnitOfMeasureByItemId(item.ItemId, item.UnitOfMeasureId);
                }
                if (uomList.Any())
                {
                    item.UnitOfMeasureRatio = uomList.FirstOrDefault().Ratio;
                    item.UOM = uomList?.FirstOrDefault()?.UnitName;
                    // The loading quantity is shown in the row's unit: UOM "Case", LoadingQty 36,
                    // ratio 12 and 2 display digits give "Case-3.00".
                    item.UomWithLoadingQty = string.Join("-", item?.UOM, (item.LoadingQty / item.UnitOfMeasureRatio).ToString($"N{Radius360XGlobal.displayRoundudDigit}"));
                    item.BaseRate = item.DeliveredRate;
                }
                // Empty delivery unit ids fall back to the order's unit ids, so a row that was
                // never re-united shows the ordered unit.
                item.DeliveryOverrideUOMSetId = string.IsNullOrEmpty(item.DeliveryOverrideUOMSetId) ? item.OverrideUOMSetId : item.DeliveryOverrideUOMSetId;
                item.DeliveryUnitOfMeasureId = string.IsNullOrEmpty(item.DeliveryUnitOfMeasureId) ? item.UnitOfMeasureId : item.DeliveryUnitOfMeasureId;
                if (item.DeliveryUnitOfMeasureId == item.DeliveryOverrideUOMSetId)
                {
                    uomList = objRadius360XQuery.GetDefaultUnitOfMeasureByItemId(item.DeliveryOverrideUOMSetId);
                }
                else
                {
                    uomList = objRadius360XQuery.GetUnitOfMeasureByItemId(item.ItemId, item.DeliveryUnitOfMeasureId);
                }

                if (uomList == null || uomList.Count() == 0)
                {
                    // Called with an empty unit id as a last fallback, so an item whose chosen
                    // unit cannot be found still gets a unit and a ratio.
                    uomList = objRadius360XQuery.GetUnitOfMeasureByItemId(item.ItemId, "");

                    if (uomList.Any())
                    {
                        item.UnitOfMeasureRatio = uomList.FirstOrDefault().Ratio;
                        item.UOM = uomList?.FirstOrDefault()?.UnitName;
                        item.UomWithLoadingQty = string.Join("-", item?.UOM, (item.LoadingQty / item.UnitOfMeasureRatio).ToString($"N{Radius360XGlobal.displayRoundudDigit}"));
                        item.BaseRate = item.DeliveredRate;
                    }
                }

                if (uomList.Any())
                {

                    item.UOM = uomList?.FirstOrDefault()?.UnitName;
                    item.UnitOfMeasureRatio = uomList.FirstOrDefault().Ratio;
                    // The database holds DeliveredQty in base units; 24 base units with ratio 12
                    // show as 2 on screen. Every save divides back by multiplying with
                    // UnitOfMeasureRatio.
                    item.DeliveredQty = item.DeliveredQty / item.UnitOfMeasureRatio;
                }
                defaultItemList = objRadius360XQuery.GetPriceLevelPerItemByItemId(item.ItemId, item.SalesPrice, item.UnitOfMeasureRatio, item.SupPriceLevelId);
                if (defaultItemList.Any())
                {
                    item.PriceList = defaultItemList.FirstOrDefault().PriceLavelPrice;
                    // DeliveredRate is per base unit, so the price per unit is the rate times the
                    // ratio: 2.00 × 12 = 24.00.
                    item.Price = item.DeliveredRate * item.UnitOfMeasureRatio;
                }
            }
        }

        /// <summary>
        /// Minus button clicked event
        /// </summary>
        internal void MinusBtn_Clicked(object sender)
        {
            // Subtracts the global step but never goes below zero: with step 5, a quantity of 7
            // becomes 2 and a quantity of 3 becomes 0. The saved quantity is converted to base
            // units by multiplying with UnitOfMeasureRatio.
            try
            {
                if ((sender as View).BindingContext is DeliveryGridProperty Property)
                {
                    if (Property.DeliveredQty >= Radius360XGlobal.StepQty)
                    {
                        Property.DeliveredQty = (Property.DeliveredQty - Radius360XGlobal.StepQty);
                    }
                    else
                    {
                        Property.DeliveredQty = 0;
                    }
                    Property.DeliveredQtyChanged();
                    objRadius360XQuery.UpdateSOLineItemSupTblQty(StopsOrder.SalesOrderId, StopsOrder.SalesOrderSupId, Property.DeliveredQty * Property.UnitOfMeasureRatio, Property.BaseRate, Property.SalesOrderLineItemId, nameof(DeliveryListViewModel));
                    Calculation();
                    objRadius360XQuery.UpdateSOSupTblTotal(StopsOrder.SalesOrderSupId, Scanned, TotalPrice);
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds the global step with no upper limit, then saves in base units, recomputes and
        /// stores the totals in the same order as MinusBtn_Clicked.
        /// </summary>
        internal void PlusBtn_Clicked(object sender)
        {
            try
            {
                if ((sender as View).BindingContext is DeliveryGridProperty Property)
                {
                    Property.DeliveredQty = (Property.DeliveredQty + Radius360XGlobal.StepQty);
                    Property.DeliveredQtyChanged();
                    objRadius360XQuery.UpdateSOLineItemSupTblQty(StopsOrder.SalesOrderId, StopsOrder.SalesOrderSupId, Property.DeliveredQty * Property.UnitOfMeasureRatio, Property.BaseRate, Property.SalesOrderLineItemId, nameof(DeliveryListViewModel));
                    Calculation();
                    objRadius360XQuery.UpdateSOSupTblTotal(StopsOrder.SalesOrderSupId, Scanned, TotalPrice);
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The entry has already written the typed value into the row through binding; this only
        /// saves it. AutomationId selects the field: "Deliver Quantity" saves the quantity times
        /// the ratio, "Price" saves the price divided by the ratio. Any other id does nothing.
        /// </summary>
        internal void Entry_Unfocused(object sender)
        {
            try
            {
                if ((sender as View).BindingContext is DeliveryGridProperty Property)
                {
                    if ((sender as View).AutomationId == "Deliver Quantity")
                    {
                        objRadius360XQuery.UpdateSOLineItemSupTblQty(StopsOrder.SalesOrderId, StopsOrder.SalesOrderSupId, Property.DeliveredQty * Property.UnitOfMeasureRatio, Property.BaseRate, Property.SalesOrderLineItemId, nameof(DeliveryListViewModel));
                        Property.DeliveredQtyChanged();
                        Calculation();
                        objRadius360XQuery.UpdateSOSupTblTotal(StopsOrder.SalesOrderSupId, Scanned, TotalPrice);
                    }
                    else if ((sender as View).AutomationId == "Price")
                    {
                        objRadius360XQuery.UpdateSOLineItemSupTblPrice(StopsOrder.SalesOrderId, StopsOrder.SalesOrderSupId, Property.Price / Property.UnitOfMeasureRatio, Property.SalesOrderLineItemId, nameof(DeliveryListViewModel));
                        Property.DeliveredPriceChanged();
                        Calculation();
                        objRadius360XQuery.UpdateSOSupTblTotal(StopsOrder.SalesOrderSupId, Scanned, TotalPrice);
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Reads per-line totals for the sup order and sums them. Tax is Total × TaxPercent / 100
        /// over taxable lines only: taxable totals 100 and 50 at 8 percent give ST 12. Assigning ST
        /// rounds it at once through OnSTChanged, so adding 30 of untaxed lines gives TotalPrice
        /// 180 + 12 = 192.
        /// </summary>
        private void Calculation()
        {
            try
            {
                var customerTotal = objRadius360XQuery.GetTruckLoadingDeliveryTotal(StopsOrder.SalesOrderSupId, "DeliveryListView");
                Quantity = customerTotal.Sum(x => x.LoadedQty);
                Scanned = customerTotal.Sum(x => x.DeliveredQty);
                ST = customerTotal.Where(x => x.IsTaxable).Sum(x => (x.Total) * StopsOrder.TaxPercent / 100);
                Gross = customerTotal.Sum(x => x.Gross);
                TotalPrice = customerTotal.Sum(x => x.Total) + ST;

            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Saves one row's notes and colors the row as Note. It uses StopsOrder.SalesOrderId with
        /// the row's own SalesOrderSupId, and recomputes the totals without writing them back with
        /// UpdateSOSupTblTotal. Both alerts are started without being awaited.
        /// </summary>
        internal void Button_Clicked(object sender)
        {
            try
            {
                if ((sender as Button).BindingContext is DeliveryGridProperty Property)
                {
                    if (!string.IsNullOrEmpty(Property.DeliveryPriceNotes) || !string.IsNullOrEmpty(Property.DeliveryQuantityNotes))
                    {
                        objRadius360XQuery.UpdateSOLineItemSupTbNotes(StopsOrder.SalesOrderId, Property.SalesOrderSupId, Property.SalesOrderLineItemId, Property.DeliveryQuantityNotes, Property.DeliveryPriceNotes, nameof(DeliveryListViewModel));
                        Property.RowColorStatus = (int)OrderLoadingStatus.Note;
                        Property.RowColorStatusChanged();
                        Calculation();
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
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The two AutomationId checks are independent. "Price List" fetches the item's price
        /// levels without SupPriceLevelId and opens the popup only when some exist. An id
        /// containing "UOM" opens the unit popup, applies the returned unit, and saves the quantity
        /// in base units along with the new unit ids.
        /// </summary>
        internal void TapGestureRecognizer_Tapped(object sender)
        {
            DeliveryGridProperty mod;
            try
            {
                mod = (sender as View).BindingContext as DeliveryGridProperty;
                if (mod != null)
                {
                    if ((sender as View).AutomationId == "Price List")
                    {
                        var list = objRadius360XQuery.GetPriceLevelPerItemByItemId(mod.ItemId, mod.SalesPrice, mod.UnitOfMeasureRatio);
                        if (list != null && list.Count > 0)
                        {
                            // OrderPriceLavel must be set before the popup opens, because a
                            // selection there writes straight to it.
                            OrderPriceLavel = mod;
                            Application.Current.Dispatcher.Dispatch(() =>
                            {
                                PriceLevelPerItems = new ObservableCollection<PriceLevelPerItemModel>(list);
                            });
                            ProductDet = mod.Name;
                            IsOpenPriceListPopup = true;
                        }
                    }

                    if ((sender as View).AutomationId.Contains("UOM"))
                    {
                        var newOrderMod = new NewOrderGridProperty
                        {
                            ItemId = mod.ItemId,
                            RelatedUnitOfMeasureId = mod.DeliveryUnitOfMeasureId,
                            UnitOfMeasureId = mod.DeliveryOverrideUOMSetId,
                            Column5 = mod.UOM,
                            UnitOfMeasureRatio = mod.UnitOfMeasureRatio,
                            ActualRate = mod.BaseRate,
                            Rate = mod.Price,
                            Quantity = mod.DeliveredQty,
                            PopupType = nameof(UnitOfMeasurePopup),
                        };

                        // Shell.Current is captured before dispatching, so the popup is shown from
                        // the shell that was current at tap time.
                        var mdp = Shell.Current;
                        Application.Current.Dispatcher.Dispatch(async () =>
                        {
                            var CustomPopUp = await mdp.ShowPopupAsync(new UnitOfMeasurePopup(newOrderMod));
                            if (CustomPopUp != null)
                            {
                                if (CustomPopUp is UomMod unitOfMeasure)
                                {
                                    mod.UOM = unitOfMeasure.UnitName;
                                    mod.DeliveryUnitOfMeasureId = unitOfMeasure.RelatedUnitId;
                                    mod.DeliveryOverrideUOMSetId = unitOfMeasure.Id;
                                    mod.UnitOfMeasureRatio = unitOfMeasure.Ratio;
                                    // Free rows keep their price on this step, but when
                                    // ConvertedType is not "Qty" the else branch below still sets
                                    // Price from ConvertedRate.
                                    if (!mod.IsFree)
                                    {
                                        mod.Price = unitOfMeasure.ConvertedRate;
                                    }

                                    if (unitOfMeasure.ConvertedType == "Qty")
                                    {
                                        mod.DeliveredQty = unitOfMeasure.ConvertedQty;
                                    }
                                    else
                                    {
                                        mod.Price = unitOfMeasure.ConvertedRate;
                                    }

                                    mod.PriceList = mod.PriceLevelName + "- $" + mod.Price;
                                    mod.DeliveredQtyChanged();

                                    objRadius360XQuery.UpdateSOLineItemSupTblQty(StopsOrder.SalesOrderId, StopsOrder.SalesOrderSupId, mod.DeliveredQty * mod.UnitOfMeasureRatio, mod.BaseRate, mod.SalesOrderLineItemId, nameof(DeliveryListViewModel));
                                    objRadius360XQuery.UpdateSOLineItemSupTblUom(mod.SalesOrderLineItemId, mod.DeliveryOverrideUOMSetId, mod.DeliveryUnitOfMeasureId, nameof(DeliveryListViewModel));
                                    Calculation();
                                    objRadius360XQuery.UpdateSOSupTblTotal(StopsOrder.SalesOrderSupId, Scanned, TotalPrice);
                                }
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Runs a quantity pass and then a price pass over ValidateDeliverItem. Lines with a note
        /// are colored Note, and mismatched lines are colored Error. A matching client option with
        /// AdditionalStatus 1 blocks with its message; otherwise the user may confirm a quantity
        /// difference. Zero prices are checked last. Names are collected only for lines not found
        /// in DeliveryList, meaning those not loaded on screen.
        /// </summary>
        internal async Task<bool> CheckDeliveredQtyPrice()
        {
            try
            {
                bool isMisMatch = false;
                bool addedItem = false;
                string misMatchItems = "";
                foreach (var misMatch in objRadius360XQuery.ValidateDeliverItem(StopsOrder.SalesOrderId, "DeliveryQuantityNotes"))
                {
                    addedItem = false;
                    var currentLineItem = DeliveryList.Where(x => x.SalesOrderLineItemId == misMatch.SalesOrderLineItemId)?.FirstOrDefault();
                    if (currentLineItem == null)
                    {
                        currentLineItem = misMatch;
                        addedItem = true;
                    }
                    if (currentLineItem != null && !string.IsNullOrEmpty(misMatch.DeliveryQuantityNotes))
                    {
                        currentLineItem.RowColorStatus = (int)OrderLoadingStatus.Note;
                        currentLineItem.RowColorStatusChanged();
                    }
                    else if (misMatch.LoadingQty.ToString($"N{Radius360XGlobal.displayRoundudDigit}") != misMatch.DeliveredQty.ToString($"N{Radius360XGlobal.displayRoundudDigit}"))
                    {
                        currentLineItem.RowColorStatus = (int)OrderLoadingStatus.Error;
                        currentLineItem.RowColorStatusChanged();
                        if (addedItem)
                        {
                            misMatchItems += string.IsNullOrEmpty(misMatchItems) ? misMatch.Name : ", " + misMatch.Name;
                        }
                        isMisMatch = true;
                    }
                    else
                    {
                        misMatch.RowColorStatus = (int)OrderLoadingStatus.Normal;
                    }
                }
                // Blocks only when the DELIVERYQTYATERT option exists with AdditionalStatus 1;
                // otherwise the mismatch is remembered and the price pass goes on.
                if (isMisMatch)
                {
                    var option = MainLib.ClientOptionDB.GetItems().Where(x => x.OptionEnum == ClientOptionEnum.DELIVERYQTYATERT.ToString());
                    if (option != null && option.Count() > 0)
                    {
                        var item = option.FirstOrDefault();
                        if (item.AdditionalStatus == 1)
                        {
                            await Application.Current.MainPage.DisplayAlert("", item.Message + "\n" + misMatchItems, "Ok");
                            return false;
                        }
                    }
                }
                // isMisMatch is not reset before this pass, so a quantity mismatch found above
                // also reaches the price-option check below.
                foreach (var misMatch in objRadius360XQuery.ValidateDeliverItem(StopsOrder.SalesOrderId, "DeliveryPriceNotes"))
                {
                    addedItem = false;
                    var currentLineItem = DeliveryList.Where(x => x.SalesOrderLineItemId == misMatch.SalesOrderLineItemId)?.FirstOrDefault();
                    if (currentLineItem == null)
                    {
                        currentLineItem = misMatch;
                        addedItem = true;
                    }
                    if (currentLineItem != null && !string.IsNullOrEmpty(misMatch.DeliveryPriceNotes))
                    {
                        currentLineItem.RowColorStatus = (int)OrderLoadingStatus.Note;
                        currentLineItem.RowColorStatusChanged();
                    }
                    else if (currentLineItem.OrderRate != currentLineItem.Price / currentLineItem.UnitOfMeasureRatio)
                    {
                        currentLineItem.RowColorStatus = (int)OrderLoadingStatus.Error;
                        currentLineItem.RowColorStatusChanged();
                        if (addedItem)
                        {
                            misMatchItems += string.IsNullOrEmpty(misMatchItems) ? misMatch.Name : ", " + misMatch.Name;
                        }
                        isMisMatch = true;
                    }
                    else
                    {
                        misMatch.RowColorStatus = (int)OrderLoadingStatus.Normal;
                    }
                }
                if (isMisMatch)
                {
                    var option = MainLib.ClientOptionDB.GetItems().Where(x => x.OptionEnum == ClientOptionEnum.DELIVERY_PRICE_ALERT.ToString());
                    if (option != null && option.Count() > 0)
                    {
                        var item = option.FirstOrDefault();
                        if (item.AdditionalStatus == 1)
                        {
                            await Application.Current.MainPage.DisplayAlert("", item.Message + "\n" + misMatchItems, "Ok");
                            return false;
                        }
                    }

                    // With no blocking option, the user is asked once more whenever any line's
                    // delivered and loaded quantities differ after formatting; choosing Cancel
                    // stops the delivery.
                    if (objRadius360XQuery.ValidateDeliverItem(StopsOrder.SalesOrderId, "DeliveryQuantityNotes").Any(x => x.DeliveredQty.ToString($"N{Radius360XGlobal.displayRoundudDigit}") != x.LoadingQty.ToString($"N{Radius360XGlobal.displayRoundudDigit}")))
                    {
                        if (!await Application.Current.MainPage.DisplayAlert("", "Deliver Qty is not same as Load Qty", "Ok", "Cancel"))
                            return false;
                    }
                }
                var isZero = await CheckIsZeroPriceAllow();
                return isZero;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            // Reached only after an exception, so an error during validation lets the confirmation
            // go on.
            return true;
        }

        /// <summary>
        /// Finds lines with Price at or below zero, a delivered quantity above zero and IsFree
        /// false, and lists their names in quotes, such as 'Apples, Pears'. The order is blocked
        /// only while the matching client option is on: ALLOW_IS_DELIVERY_ZERO_PRICE for other
        /// orders, ALLOW_IS_SAMPLE_ORDER_ZERO_PRICE for OrdType 2. Otherwise, and after an
        /// exception, it returns true.
        /// </summary>
        public async Task<bool> CheckIsZeroPriceAllow()
        {
            try
            {
                var deliverItems = objRadius360XQuery.ValidateDeliverItem(StopsOrder.SalesOrderId, "DeliveryPriceNotes").Where(x => x.Price <= 0 && x.DeliveredQty > 0 && x.IsFree == false);

                if (deliverItems.Any())
                {
                    string itemName = "";
                    itemName = "'"+string.Join(", ",  deliverItems.Select(x => x.Name).ToArray())+"'";
                    if (StopsOrder.OrdType != 2)
                    {
                        if (Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_DELIVERY_ZERO_PRICE))
                        {
                            await Application.Current.MainPage.DisplayAlert("", "Unable to deliver/close order for " + itemName + " as it contains items with zero price.\nNeed to make Deliver Quantity to 0 with Quantity Note.", "Ok");
                            return false;
                        }
                    }
                    else if (StopsOrder.OrdType == 2)
                    {
                        if (Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_SAMPLE_ORDER_ZERO_PRICE))
                        {
                            await Application.Current.MainPage.DisplayAlert("", "Unable to close order for " + itemName + " as it contains items with zero price.\nNeed to make Deliver Quantity to 0 with Quantity Note.", "Ok");
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            return true;
        }

        /// <summary>
        /// Opens the image viewer for the row's item on the UI thread and, once the popup closes,
        /// runs SetImage again so the row shows whatever file exists at that point.
        /// </summary>
        public void Image_Clicked(View sender)
        {
            DeliveryGridProperty mod = (sender).BindingContext as DeliveryGridProperty;
            if (mod != null)
            {
                mod.PopupType = nameof(ViewImagePopUp);
                var mdp = Shell.Current;
                Application.Current.Dispatcher.Dispatch(async () =>
                {
                    await mdp.ShowPopupAsync(new ViewImagePopUp(mod.ItemId, mod.Name));
                    SetImage(mod);
                });
            }
        }
    }
}
