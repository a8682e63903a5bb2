/*
 * Records and adjusts the payments collected for one delivered sales order. DeliveredOrder arrives
 * through Shell navigation, and its SalesOrderId keys every query. ReloadGrid fills PaymentList
 * from stored payments and, on init, works out DueAmount. Add stores a payment with its apply-to
 * row and lowers DueAmount; Button_Clicked opens a popup for adjusting a row, and AdjustApply
 * saves that adjustment. Image_Clicked deletes a row or clears its adjustment. DueAmount,
 * PaymentAmount, SrNumber and PaymentList are shared by all these paths, and
 * DeliveryAcceptanceSignature only moves on to the invoice once DueAmount is zero.
 */
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using static BelraTro.MainDefinitions;
using BelraTro.Models;
using BelraTro.PopUpPages;
using System.Collections.ObjectModel;
using System.Reflection;

namespace BelraTro;

[QueryProperty(nameof(DeliveredOrder), "DeliveredOrder")]
public partial class PaymentReceiveViewModel : BBaseViewModel
{
    #region Public

    /// <summary>
    /// Supplied by the "DeliveredOrder" navigation query parameter; its SalesOrderId, CustomerId
    /// and InvoiceId are copied into every saved payment.
    /// </summary>
    [ObservableProperty]
    StopsGridProperty deliveredOrder;

    /// <summary>
    /// Rows shown in the payment grid; ReloadGrid replaces the whole collection.
    /// </summary>
    [ObservableProperty]
    ObservableCollection<PaymentReceiveGridProperty> paymentList;

    /// <summary>
    /// Grid row currently being adjusted; SaveUpdateAdjustAmount reads its ReceivePaymentId and
    /// Amount, so it must be set before that call.
    /// </summary>
    [ObservableProperty]
    PaymentReceiveGridProperty adjPayment;

    [ObservableProperty]
    ObservableCollection<MasterMod> paymentMethods;

    [ObservableProperty]
    MasterMod paymentMethod;

    /// <summary>
    /// Entry text, prefilled with the remaining due in "N" format, e.g. 1234.5 with 2 digits gives
    /// "1,234.50"; double.TryParse accepts the group separator, and unparseable text becomes 0,
    /// which Add rejects.
    /// </summary>
    [ObservableProperty]
    string paymentAmount;

    [ObservableProperty]
    string adjPaymentAmount;

    [ObservableProperty]
    double totalAmount;

    /// <summary>
    /// Order amount minus the sum of Amount plus AdjustAmount over stored payments; forced to 0
    /// while "On Account" is selected.
    /// </summary>
    [ObservableProperty]
    double dueAmount;

    [ObservableProperty]
    bool isAddEnable;

    /// <summary>
    /// Stays false until the first ReloadGrid, so OnPaymentMethodChanged ignores the selection made
    /// while the view model is being built.
    /// </summary>
    [ObservableProperty]
    bool isReloadedGrid;

    /// <summary>
    /// Sequence given to the next apply-to row: the stored payment count plus one.
    /// </summary>
    [ObservableProperty]
    int srNumber;

    [ObservableProperty]
    string refNumber;

    [ObservableProperty]
    string cmNumber;

    [ObservableProperty]
    string adjNote;

    /// <summary>
    /// After confirmation, deletes the order's payments and invoices, zeroes its line item
    /// quantities, then goes back one page; on "No" nothing changes.
    /// </summary>
    [RelayCommand]
    public async void ResetDeliveredQty()
    {
        try
        {
            if (await Application.Current.MainPage.DisplayAlert("Warning!", "Are you sure you wish to reset the deliveries, this will reset delivered quantities to zero and you have to enter delivered quantities again?", "Yes", "No"))
            {
                objRadius360XQuery.DeleteReceivePayments(DeliveredOrder.SalesOrderId);
                objRadius360XQuery.DeleteInvoices(DeliveredOrder.SalesOrderId);
                objRadius360XQuery.UpdateSOLineItemSupTblQty(DeliveredOrder.SalesOrderId, DeliveredOrder.SalesOrderSupId, 0, 0, "", nameof(PaymentReceiveViewModel));
                await Shell.Current.GoToAsync("..");
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    #endregion Public

    #region Constructor

    /// <summary>
    /// Grid column settings load first so the adjust columns can be hidden before the grid binds to
    /// them.
    /// </summary>
    public PaymentReceiveViewModel()
    {
        SetDynamicProperty("PaymentReceiveView", "PaymentReceiveViewGrid");
        // With adjustments disabled, the AdjustNote, AdjustAmount and "Adjust" columns get
        // PropertyIsVisible 0.
        if (!Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_ADJUST_AMOUNT))
        {
            foreach (var item in GridPropertyList.Where(x => x.PropertyName == nameof(PaymentReceiveGridProperty.AdjustNote) || x.PropertyName == nameof(PaymentReceiveGridProperty.AdjustAmount) || x.PropertyName == "Adjust"))
            {
                item.PropertyIsVisible = 0;
            }
        }
        PaymentMethodList();
    }

    /// <summary>
    /// Loads the payment methods sorted by name and picks the order's own method if it has one,
    /// otherwise the first one alphabetically; if the order's method id matches no entry,
    /// PaymentMethod is left unset.
    /// </summary>
    private void PaymentMethodList()
    {
        try
        {
            IsAddEnable = true;
            List<MasterMod> masterMod = objRadius360XQuery.GetPaymentMethod();

            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_ON_ACCOUNT) && masterMod != null && masterMod.Count > 0)
            {
                // "On Account" gets a new Guid on each load, so every other check finds it by
                // Name, not by Id.
                masterMod.Insert(masterMod.Count, new MasterMod { Name = "On Account", Id = Guid.NewGuid().ToString() });
            }

            PaymentMethods = new ObservableCollection<MasterMod>(masterMod.OrderBy(x => x.Name));

            if (PaymentMethods != null && PaymentMethods.Count > 0)
            {
                if (DeliveredOrder != null && !string.IsNullOrEmpty(DeliveredOrder.PaymentMethodId))
                {
                    var payment = PaymentMethods.Where(x => x.Id == DeliveredOrder.PaymentMethodId).FirstOrDefault();
                    if (payment != null && !string.IsNullOrEmpty(payment.Id))
                    {
                        PaymentMethod = payment;
                    }
                }
                else
                {
                    PaymentMethod = PaymentMethods.FirstOrDefault();
                }
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    #endregion Constructor

    #region Public Methods

    /// <summary>
    /// While money is still due this only shows an alert, with a separate message when "On Account"
    /// is selected; otherwise it navigates to the invoice page.
    /// </summary>
    [RelayCommand]
    private async Task DeliveryAcceptanceSignature()
    {
        try
        {
            if (DueAmount != 0)
            {
                if (PaymentMethod != null && PaymentMethod.Name == "On Account")
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Select other payment mode rather than On Account.", "Ok");
                    return;
                }
                await Application.Current.MainPage.DisplayAlert("Alert", "Please Add the collection to complete the delivery.", "Ok");
                return;
            }
            // The navigation runs as dispatched UI work, so the command returns before it
            // finishes, and errors inside it are not caught by the surrounding try.
            Application.Current.Dispatcher.Dispatch(async () =>
            {
                IsActivityInProgres = true;
                // With the PDF option on, the whole order is passed as "Deo" to InvoiceFormView;
                // otherwise only InvoiceId is passed to InvoicePaymentPdfView.
                if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_PDF))
                {
                    await Task.Delay(100);
                    Dictionary<string, object> param = new Dictionary<string, object>
                    {
                        { "Deo", DeliveredOrder }
                    };
                    await Shell.Current.GoToAsync("InvoiceFormView", param);
                }
                else
                {
                    Dictionary<string, object> param = new Dictionary<string, object>
                    {
                        { "InvoiceId", DeliveredOrder.InvoiceId }
                    };
                    await Shell.Current.GoToAsync("InvoicePaymentPdfView", param);
                }
                IsActivityInProgres = false;
                return;
            });
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Returns false only when validation fails, after showing an alert; it also returns true when
    /// an exception was logged.
    /// </summary>
    [RelayCommand]
    public async Task<bool> AdjustApply()
    {
        try
        {
            if (string.IsNullOrEmpty(CmNumber))
            {
                await Application.Current.MainPage.DisplayAlert("", "Please enter CM#. ", "Ok");
                return false;
            }
            if (string.IsNullOrEmpty(AdjNote))
            {
                await Application.Current.MainPage.DisplayAlert("", "Please enter Note. ", "Ok");
                return false;
            }

            // Unparseable text gives 0, which the next check rejects along with any amount above
            // DueAmount. Example: due 50 and adjustment 20 pass, DueAmount becomes 30 and
            // PaymentAmount "30.00".
            double.TryParse(AdjPaymentAmount, out double payment);

            if (payment > DueAmount || payment == 0)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please enter valid amount and try again.", "Ok");
                return false;
            }

            // Saved before DueAmount and PaymentAmount are recomputed. The stored TotalAmount
            // keeps the payment's own amount.
            SaveUpdateAdjustAmount();
            DueAmount = Math.Round(DueAmount - payment, Radius360XGlobal.roundUpDigit);
            PaymentAmount = string.Format("{0:N" + Radius360XGlobal.roundUpDigit.ToString() + "}", Math.Round(DueAmount, Radius360XGlobal.roundUpDigit));

        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
        return true;
    }

    /// <summary>
    /// Overwrites the adjustment fields of the stored payment for AdjPayment and reloads the grid;
    /// does nothing when that record is not found.
    /// </summary>
    private void SaveUpdateAdjustAmount()
    {
        try
        {
            var RPItem = MainLib.ReceivePaymentDB.GetItem(AdjPayment.ReceivePaymentId);
            if (RPItem != null && !string.IsNullOrEmpty(RPItem.ID))
            {
                double.TryParse(AdjPaymentAmount, out double payment);
                RPItem.AdjNote = AdjNote;
                // The CM# is kept in the payment's Memo field.
                RPItem.Memo = CmNumber;
                RPItem.AdjAmount = payment;
                // SyncPending is reset to 0 on every save, the same as for a new payment in Add.
                RPItem.SyncPending = 0;
                RPItem.CustomerId = DeliveredOrder.CustomerId;
                RPItem.SalesOrderId = DeliveredOrder.SalesOrderId;
                double totalPymnt = AdjPayment.Amount;
                RPItem.TotalAmount = totalPymnt;
                RPItem.TimeCreated = Radius360XGlobal.FormulateDate();
                RPItem.TimeModified = Radius360XGlobal.FormulateDate();
                RPItem.ConvertDates();

                MainLib.ReceivePaymentDB.SaveItem(RPItem);
                // Called without isInit, so DueAmount and SrNumber are not recalculated here;
                // callers adjust DueAmount themselves.
                ReloadGrid();
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Checks run in this order: nothing due, "On Account" selected, missing Ref# when the option
    /// requires it, then a method that already has an adjusted payment.
    /// </summary>
    [RelayCommand]
    private async Task Add()
    {
        try
        {
            if (DueAmount == 0)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please select 'Delivery Acceptance Signature' and deliver the order no amount is due for collection.", "Ok");
                PaymentAmount = string.Format("{0:N" + Radius360XGlobal.roundUpDigit.ToString() + "}", Math.Round(DueAmount, Radius360XGlobal.roundUpDigit));
                return;
            }
            double.TryParse(PaymentAmount, out double amount);
            if (PaymentMethod != null && PaymentMethod.Name == "On Account")
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Select other payment mode rather than On Account.", "Ok");
                return;
            }
            if (string.IsNullOrEmpty(RefNumber) && Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_EMPTY_REF_DEFAULT))
            {
                await Application.Current.MainPage.DisplayAlert("", "Please enter Ref#. ", "Ok");
                return;
            }

            // A payment method whose row already carries an adjustment note can't receive another
            // payment.
            if (PaymentList.Where(x => x.PaymentMethodId == PaymentMethod.Id && !string.IsNullOrEmpty(x.AdjustNote)).Count() == 1)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Select other payment mode because of you have adjust pyament with pyament mode.", "Ok");
                return;
            }

            // Example: due 100 and amount 40 store a 40 payment plus a 40 apply-to row with
            // sequence SrNumber, then DueAmount becomes 60, PaymentAmount "60.00" and SrNumber
            // goes up by one.
            if (DueAmount >= amount && amount != 0)
            {
                ReceivePayment receivePayment = new ReceivePayment();
                receivePayment.PaymentMethodId = PaymentMethod.Id;
                receivePayment.SyncPending = 0;
                receivePayment.CustomerId = DeliveredOrder.CustomerId;
                receivePayment.SalesOrderId = DeliveredOrder.SalesOrderId;
                receivePayment.TotalAmount = amount;
                receivePayment.TimeCreated = Radius360XGlobal.FormulateDate();
                receivePayment.TimeModified = Radius360XGlobal.FormulateDate();
                receivePayment.ConvertDates();
                // The payment is stored first; the apply-to row below refers to it by
                // receivePayment.ID.
                MainLib.ReceivePaymentDB.SaveItem(receivePayment);

                ReceivePaymentApplyTo receivePaymentApplyTo = new ReceivePaymentApplyTo();
                receivePaymentApplyTo.ReceivePaymentId = receivePayment.ID;
                receivePaymentApplyTo.Amount = Math.Round(receivePayment.TotalAmount, Radius360XGlobal.roundUpDigit);
                receivePaymentApplyTo.PaymentAmount = Math.Round(receivePayment.TotalAmount, Radius360XGlobal.roundUpDigit);
                receivePaymentApplyTo.TransactionReferenceNumber = DeliveredOrder.ReferenceNumber;
                receivePaymentApplyTo.RefNumber = RefNumber;
                receivePaymentApplyTo.AppliedToTxnId = DeliveredOrder.InvoiceId;
                receivePaymentApplyTo.Sequence = SrNumber;
                receivePaymentApplyTo.TimeModified = Radius360XGlobal.FormulateDate();
                receivePaymentApplyTo.ConvertDates();
                ReceivePaymentApplyToDB.SaveItem(receivePaymentApplyTo);

                // Ref# is cleared so the next payment needs its own reference.
                RefNumber = "";
                DueAmount = Math.Round(DueAmount - amount, Radius360XGlobal.roundUpDigit);
                PaymentAmount = string.Format("{0:N" + Radius360XGlobal.roundUpDigit.ToString() + "}", Math.Round(DueAmount, Radius360XGlobal.roundUpDigit));
                SrNumber = SrNumber + 1;
                ReloadGrid();
            }
            else
            {
                // The amount was zero or above DueAmount; the entry is reset to the full remaining
                // due.
                await Application.Current.MainPage.DisplayAlert("Alert", "Please enter valid amount and try again.", "Ok");
                PaymentAmount = string.Format("{0:N" + Radius360XGlobal.roundUpDigit.ToString() + "}", Math.Round(DueAmount, Radius360XGlobal.roundUpDigit));
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Resets the paging counters and reloads every stored payment of the order; when isInit is
    /// true it also recalculates SrNumber, DueAmount, PaymentAmount and TotalAmount. Example: order
    /// 100 with payments 30 and 20, the second adjusted by 5, gives DueAmount 45 and SrNumber 3.
    /// </summary>
    public async void ReloadGrid(bool isInit = false)
    {
        if (PaymentList == null)
        {
            PaymentList = new ObservableCollection<PaymentReceiveGridProperty>();
        }
        try
        {
            if (PaymentList != null)
            {
                PaymentList.Clear();
            }
            loadedItemCount = 0;
            currentCount = 0;
            this.itemLoadMoreItem = true;
            IsVisibleNoData = false;
            var list = objRadius360XQuery.GetOrderPaymentReceive(0, 0, DeliveredOrder?.SalesOrderId, true);

            if (isInit)
            {
                SrNumber = list.Count + 1;
                // The rounded order amount goes through text and back to a double before the paid
                // sum is subtracted from it.
                PaymentAmount = Math.Round(DeliveredOrder.Amount, Radius360XGlobal.roundUpDigit).ToString();
                double.TryParse(PaymentAmount, out double amount);
                DueAmount = Math.Round(amount - list.Sum(x => x.Amount + x.AdjustAmount), Radius360XGlobal.roundUpDigit);
                PaymentAmount = string.Format("{0:N" + Radius360XGlobal.roundUpDigit.ToString() + "}", Math.Round(DueAmount, Radius360XGlobal.roundUpDigit));
                TotalAmount = DeliveredOrder.Amount;
            }

            // A new collection replaces the cleared one, which raises a property change so the
            // bound grid rebinds.
            PaymentList = new ObservableCollection<PaymentReceiveGridProperty>(list);

            // This runs after the init calculation, so "On Account" always ends with DueAmount 0.
            if (PaymentMethod != null && PaymentMethod.Name == "On Account")
            {
                DueAmount = 0;
            }

            // Set before SetPending, so from now on payment method changes are handled.
            IsReloadedGrid = true;
            await SetPending();
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Loads one page into mainItemList, starting at currentCount * batchCount, e.g. page 2 with
    /// batchCount 20 starts at 40. A full page keeps paging on; a short page turns it off, and an
    /// empty first page shows the no-data view.
    /// </summary>
    public void GetMoreItems(ObservableCollection<PaymentReceiveGridProperty> mainItemList)
    {
        if (mainItemList == null)
        {
            mainItemList = new ObservableCollection<PaymentReceiveGridProperty>();
        }
        List<PaymentReceiveGridProperty> items = null;
        try
        {
            var sorted = 0;
            if (this.currentCount > 0)
            {
                sorted = this.currentCount * batchCount;
            }
            items = objRadius360XQuery.GetOrderPaymentReceive(sorted, batchCount, DeliveredOrder?.SalesOrderId, false);

            foreach (var item in items)
            {
                mainItemList.Add(item);
            }
            if (items != null && batchCount == items.Count())
            {
                this.loadedItemCount = this.loadedItemCount + batchCount;
                IsVisibleNoData = false;
            }
            else
            {
                if (sorted == 0 && items.Count() <= 0)
                {
                    IsVisibleNoData = true;
                }
                this.loadedItemCount = this.loadedItemCount + items.Count();
                this.itemLoadMoreItem = false;
            }
            this.currentCount++;
        }
        catch (Exception ex)
        {
            Logger.LogInfo(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().DeclaringType.Name + " -" + ex.Message);
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    #endregion Public Methods

    #region Private Events
    /// <summary>
    /// Called when [payment method changed].
    /// </summary>
    /// <param name="value">The value.</param>
    partial void OnPaymentMethodChanged(MasterMod value)
    {
        // Change hook generated for PaymentMethod. Choosing "On Account" disables Add; other
        // methods re-enable it and recalculate DueAmount in the same way as ReloadGrid on init,
        // which restores the due after leaving "On Account".
        if (IsReloadedGrid)
        {
            IsAddEnable = true;
            if (value != null && value.Name == "On Account")
            {
                IsAddEnable = false;
                if (PaymentList.Count > 0)
                {
                    // A change hook can't await, so the confirmation alert runs through the
                    // dispatcher.
                    Application.Current.Dispatcher.Dispatch(async () =>
                    {
                        if (await Application.Current.MainPage.DisplayAlert("Warning!", "Are you sure you wish Proceed, if have any payment will be delete?", "Yes", "No"))
                        {
                            // On "Yes" every payment of the order is deleted and the entry shows
                            // the full order amount, but nothing is due while "On Account" stays
                            // selected.
                            objRadius360XQuery.DeleteReceivePayments(DeliveredOrder.SalesOrderId);
                            ReloadGrid();
                            SrNumber = 1;
                            PaymentAmount = string.Format("{0:N" + Radius360XGlobal.roundUpDigit.ToString() + "}", Math.Round(DeliveredOrder.Amount, Radius360XGlobal.roundUpDigit));
                            DueAmount = 0;
                        }
                        else
                        {
                            // On "No", Add is re-enabled, but the existing payments stay and "On
                            // Account" remains selected.
                            this.IsAddEnable = true;
                        }
                        return;
                    });
                }
                else
                {
                    DueAmount = 0;
                }
            }
            else
            {
                var list = objRadius360XQuery.GetOrderPaymentReceive(0, 0, DeliveredOrder?.SalesOrderId, true);
                SrNumber = list.Count + 1;
                PaymentAmount = Math.Round(DeliveredOrder.Amount, Radius360XGlobal.roundUpDigit).ToString();
                double.TryParse(PaymentAmount, out double amount);
                DueAmount = Math.Round(amount - list.Sum(x => x.Amount + x.AdjustAmount), Radius360XGlobal.roundUpDigit);
                PaymentAmount = string.Format("{0:N" + Radius360XGlobal.roundUpDigit.ToString() + "}", Math.Round(DueAmount, Radius360XGlobal.roundUpDigit));
                TotalAmount = DeliveredOrder.Amount;
            }
        }
    }

    #endregion Private Events

    #region Xaml Events

    /// <summary>
    /// Adjust button of a grid row. It refuses when nothing is due, when the row's method appears
    /// on more than one row, or when the row is already adjusted. Otherwise it clears note and CM#,
    /// prefills the amount with the full due, remembers the row and opens the popup with this view
    /// model.
    /// </summary>
    internal async void Button_Clicked(object sender)
    {
        try
        {
            if (((Button)sender).BindingContext is PaymentReceiveGridProperty mod)
            {
                if (DueAmount <= 0)
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Please check amount.", "Ok");
                    return;
                }
                if (PaymentList.Where(x => x.PaymentMethodId == mod.PaymentMethodId).Count() > 1)
                {
                    await Application.Current.MainPage.DisplayAlert("Alert!", "Can't Adjust payment due to take same mode of payment more than one.", "Ok");
                    return;
                }
                if (!string.IsNullOrEmpty(mod.AdjustNote))
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Select other payment mode because of you have adjust pyament with pyament mode.", "Ok");
                    return;
                }
                AdjNote = "";
                CmNumber = "";
                AdjPaymentAmount = string.Format("{0:N" + Radius360XGlobal.roundUpDigit.ToString() + "}", Math.Round(DueAmount, Radius360XGlobal.roundUpDigit));
                AdjPayment = mod;
                Shell.Current.ShowPopup(new PaymentReceivePopup(this));
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Delete icon of a grid row. An unadjusted row with a non-negative AdjustAmount is deleted and
    /// its Amount plus AdjustAmount goes back to the due; example: due 10 and a row of 40 leave due
    /// 50. Any other row keeps its payment and only has its adjustment cleared.
    /// </summary>
    internal void Image_Clicked(object sender)
    {
        try
        {
            if (((View)sender).BindingContext is PaymentReceiveGridProperty mod)
            {
                if (string.IsNullOrEmpty(mod.AdjustNote) && mod.AdjustAmount >= 0)
                {
                    DueAmount = Math.Round(DueAmount + (mod.Amount + mod.AdjustAmount), Radius360XGlobal.roundUpDigit);
                    PaymentAmount = string.Format("{0:N" + Radius360XGlobal.roundUpDigit.ToString() + "}", Math.Round(DueAmount, Radius360XGlobal.roundUpDigit));
                    PaymentList.Remove(mod);
                    objRadius360XQuery.DeleteReceivePayments(DeliveredOrder.SalesOrderId, mod.ReceivePaymentId);
                }
                else
                {
                    // Saving with an empty note and CM# and "0.00" wipes the stored adjustment;
                    // the reload inside does not touch DueAmount, so the old AdjustAmount is added
                    // back from mod afterwards.
                    AdjPayment = mod;
                    AdjNote = "";
                    CmNumber = "";
                    AdjPaymentAmount = "0.00";

                    SaveUpdateAdjustAmount();
                    DueAmount = Math.Round(DueAmount + mod.AdjustAmount, Radius360XGlobal.roundUpDigit);
                    PaymentAmount = string.Format("{0:N" + Radius360XGlobal.roundUpDigit.ToString() + "}", Math.Round(DueAmount, Radius360XGlobal.roundUpDigit));
                }

                // SrNumber only returns to 1 once every row is gone; deleting some rows does not
                // lower it.
                if (PaymentList != null && PaymentList.Count == 0)
                {
                    SrNumber = 1;
                }
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    #endregion Xaml Events
}
