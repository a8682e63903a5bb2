/*
 * Validates a sales order on submit, saves it and its lines to the local database, and starts the
 * uploads. Submit runs a chain of checks, each of which shows an alert, re-enables the button and
 * returns when it fails. If the user confirms, it sets ButtonClick to Submitted and calls SaveAll,
 * which calls SaveData. SaveData upserts the customer's draft order header and each line, and on a
 * confirmed submit also writes supplementary rows and updates allocations. ButtonClick and
 * IsConfirmVM are shared state that decide whether SaveData writes a draft or a submitted order.
 * UpdateSoAndItem saves one grid row into the draft and recomputes tax and totals.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using BelraTro.Helpers;
using BelraTro.PopUpPages;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Reflection;

namespace BelraTro.Models;

public partial class NewOrderHelper : BBaseViewModel, IStepper
{

    #region Atomic members
    #endregion

    #region IStepper

    #endregion

    #region Private Methods
   #endregion

    #region Collections
   

    #endregion
    #region Command Actions

    #region Submit

    /// <summary>
    /// As a relay command it is bound to the submit button. Every early exit sets IsSubmitBtnEnable
    /// back to true, so a failed check never leaves the button disabled.
    /// </summary>
    [RelayCommand]
    public async void Submit()
    {
        // Disabling the button first stops a second tap from starting another submit while the
        // awaited checks and dialogs run.
        IsSubmitBtnEnable = false;
        if(IsVisibleBackdrop)
        {
            IsVisibleBackdrop = false;
        }
        try
        {
            // A set IsValidQuantity flag consumes this tap: the flag is cleared and the submit
            // ends without any further checks.
            if (IsValidQuantity)
            {
                IsValidQuantity = false;
                IsSubmitBtnEnable = true;
                return;
            }
            // The argument 1 is passed as shown; a true result means the credit check blocks the
            // order.
            if (CheckCreditLimit(1))
            {
                IsSubmitBtnEnable = true;
                return;
            }
            // The two cut-off-time checks are awaited in turn. The customer-level check runs only
            // after the general one has passed.
            if (!await CheckIsPlaceOrderAfterTime())
            {
                IsSubmitBtnEnable = true;
                return;
            }
            if (!await CheckCustomerIsPlaceOrderAfterTime(true))
            {
                IsSubmitBtnEnable = true;
                return;
            }
            // Totals above this limit are refused, and the user is asked to split the order into
            // two.
            if (Total > 9999999999999)
            {

                await Shell.Current.DisplayAlert("Alert", "Total amount is max,Please create two sales order", "OK");
                IsSubmitBtnEnable = true;
                return;
            }
            if (!CheckAtLeatOneItemQty())
            {
                await Shell.Current.DisplayAlert("Alert", "Please enter at least one quantity", "OK");
                IsSubmitBtnEnable = true;

                IsActivityInProgres = false;
                return;
            }
            // Order type id "2" is handled as a sample order here and again when choosing the
            // confirmation prompt. It reads the sample zero-price client option, while every other
            // type reads the general zero-price option.
            var isCheckZeroPriceEnable = false;
            if (OrderType?.Id == "2")
            {
                isCheckZeroPriceEnable = Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_SAMPLE_ORDER_ZERO_PRICE);
            }
            else
            {
                isCheckZeroPriceEnable = Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_ZERO_PRICE_ITEM);
            }

            // When the option is on, the order is blocked if any line has a zero rate or the
            // database price check fails. ItmNames, when not empty, is appended to the alert.
            if (isCheckZeroPriceEnable && (CheckItemRateAnyZero() || CheckIsValidInDB(EnumCheckType.Price)))
            {
                var itemNamesCombo = string.IsNullOrEmpty(ItmNames) ? "" : "\nItems are " + ItmNames + ".";
                await Shell.Current.DisplayAlert("Alert", "Order for Product with zero price not allowed. Please select other price list or make the quantity zero." + itemNamesCombo, "OK");
                IsActivityInProgres = false;
                IsSubmitBtnEnable = true;
                return;
            }
            if (isCheckZeroPriceEnable && (CheckIsValidInDB(EnumCheckType.Price)))
            {
                await Shell.Current.DisplayAlert("Alert", "Order for Product with zero price not allowed. Please select other price list or make the quantity zero.", "OK");
                IsActivityInProgres = false;
                IsSubmitBtnEnable = true;
                return;
            }
            // The warehouse block needs both the database warehouse check and a line with zero
            // available quantity. The item alert is shown only when ItmNames has content, but the
            // submit is stopped either way.
            if (CheckIsValidInDB(EnumCheckType.WareHouse) && CheckIAvailQtyAnyZero())
            {
                if (!string.IsNullOrEmpty(ItmNames))
                {
                    await Shell.Current.DisplayAlert("Alert", "Please check warehouse for these items " + ItmNames + ".", "OK");
                }
                IsActivityInProgres = false;
                IsSubmitBtnEnable = true;
                return;
            }
            if (CheckIsValidInDB(EnumCheckType.Uom))
            {
                if (!string.IsNullOrEmpty(ItmNames))
                {
                    await Shell.Current.DisplayAlert("Alert", "Please check uom for these items - " + ItmNames + ".", "OK");

                }

                IsActivityInProgres = false;
                IsSubmitBtnEnable = true;
                return;
            }

            if (CheckIsValidInDB(EnumCheckType.PriceLevel))
            {
                if (!string.IsNullOrEmpty(ItmNames))
                {
                    await Shell.Current.DisplayAlert("Alert", "Please check price for these items - " + ItmNames + ".", "OK");
                }

                IsActivityInProgres = false;
                IsSubmitBtnEnable = true;
                return;
            }
            // Both tax checks run only when the sales-tax client option is on. The
            // missing-tax-percentage check is reached only when the tax-code check passes.
            var isAllowSalesTax = Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_SALES_TAX);
            if (isAllowSalesTax && CheckIsValidInDB(EnumCheckType.SalesTaxCode))
            {
                if (!string.IsNullOrEmpty(ItmNames))
                {
                    await Shell.Current.DisplayAlert("Alert", "Please check tax for these items - " + ItmNames + ".", "OK");
                }
                IsActivityInProgres = false;
                IsSubmitBtnEnable = true;
                return;
            }
            else if (isAllowSalesTax && CheckTaxableItemIfNotSelectTaxPercent())
            {
                var itemNamesCombo = string.IsNullOrEmpty(ItmNames) ? "" : "\nItems are " + ItmNames + ".";
                await Shell.Current.DisplayAlert("Alert", "Order for Product with tax not allowed without selecting a tax percentage. Please select the tax percentage or make it non-taxable."+ itemNamesCombo, "OK");
                IsActivityInProgres = false;
                IsSubmitBtnEnable = true;
                return;
            }

            var response = false;
            if (OrderType?.Id == "2")
            {
                // Sample orders confirm through a custom popup whose result is cast to bool. Other
                // orders use a plain Yes/No alert.
                response = (bool)await Shell.Current.ShowPopupAsync(new SampleAlertPopUp());
            }
            else
            {
                response = await Shell.Current.DisplayAlert("Alert!", "Do you really want to submit the order?", "Yes", "No");
            }

            if (response)
            {
                // The short await yields before the synchronous save and send calls, so the busy
                // state set just above can be rendered first.
                IsActivityInProgres = true;
                await Task.Delay(100);
                // ButtonClick must be Submitted before SaveAll. SaveData reads it to set Stage 1,
                // set SyncPending, generate the order number and write the supplementary rows.
                ButtonClick = (int)SalesOrderStage.Submitted;

                SaveAll();

                // The dependent uploads run only when the order send returns exactly "done".
                var isDoneSalesOrder = SendOrderOnServer();

                if (isDoneSalesOrder == "done")
                {
                    SendSalesOrderSupTblOnServer();
                    SendOrderItemOnServer();
                    SendSOLineItemSupTblOnServer();
                    SendAllocationOnServer();
                    SendOrderGuideOnServer();
                    SendCustomerPriceListOnServer();
                    SendSalesOrederDocumentsOnServer();
                    SendSalesRepOnServer();
                }
               
                // The reset, success alert and navigation are dispatched to the UI thread.
                // "../../" moves back two levels in the Shell navigation stack.
                Application.Current.Dispatcher.Dispatch(async () =>
                {
                    IsActivityInProgres = false;
                    IsSubmitBtnEnable = true;
                    await Application.Current.MainPage.DisplayAlert("Success", $" {Customer?.CustomerName} Order submitted with item count {ItemCountSalesOrderInserted}.", "OK");
                    await Shell.Current.GoToAsync("../../");

                });

            }
            else
            {
                IsSubmitBtnEnable = true;

            }
        }
        catch (Exception ex)
        {
            // Any exception, including one that SaveData rethrows on submit, ends up here. The
            // busy state and button are reset on the UI thread, and nothing is sent afterwards.
            Application.Current.Dispatcher.Dispatch(() =>
            {

                IsActivityInProgres = false;
                IsSubmitBtnEnable = true;
            });
            AppErrorLogs(ex, "NewOrderConfirmViewModel", "SubmitExecute", "");
        }
    }
    #endregion

    #endregion
    #region Event & Delegates
    #endregion

    #region Methods

    /// <summary>
    /// Saving is skipped entirely when SalesOrderList is null or empty.
    /// </summary>
    public void SaveAll()
    {
        try
        {
            

            if (SalesOrderList != null && SalesOrderList.Count() > 0)
            {
                SaveData(SalesOrderList.ToList());
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(NewOrderViewModel), MethodBase.GetCurrentMethod().Name, "");
            // The exception is rethrown only for a confirmed submit, so Submit's catch stops
            // before the uploads. In draft saves it is only logged.
            if (IsConfirmVM && ButtonClick == (int)SalesOrderStage.Submitted)
                throw;
        }
    }

    /// <summary>
    /// The customer's existing order with Stage "0" is reused as the header, so repeated draft
    /// saves update one record. When none exists, a new SalesOrder is used.
    /// </summary>
    public void SaveData(List<NewOrderGridProperty> products)
    {
        try
        {
            var salesOrders = new List<SalesOrderLineItem>();
            var a = MainLib.SalesOrderDB.GetItemsFromIdOfTwoField("CustomerId", Customer?.Id, "Stage", "0")?.FirstOrDefault();
            var e = new SalesOrder();
            if (a != null && !string.IsNullOrEmpty(a.ID))
            {
                e = a;
            }

            // Admin users outside the confirm screen get the selected sales rep. When no rep is
            // chosen or its ID is empty, the rep from objRadius360XQuery.GetSalesRep is used
            // instead.
            if (IsClientAdminUser && !IsConfirmVM)
            {
                e.SalesRepId = SRep == null || string.IsNullOrEmpty(SRep.ID) ? objRadius360XQuery.GetSalesRep().ID : SRep.ID;
            }
            e.CustomerId = Customer?.Id;
            // ItemCount is the number of grid rows passed in, whatever their quantities.
            e.ItemCount = products.Count;
            if (FamilyAutomationEnabled)
            {
                // With family automation, quantity counts cases times units per case plus single
                // units. For example, Quantity 2, ItemCount 12 and SQty 3 give 27.
                e.ItemQuantity = products.Sum(x => (x.Quantity * x.ItemCount) + x.SQty);
            }
            else
            {
                e.ItemQuantity = products.Select(x => x.Quantity).Sum();
            }
            if (SelectedShippingAddress != null && !string.IsNullOrEmpty(SelectedShippingAddress.Id))
            {
                e.ShippingAddressId = SelectedShippingAddress.Id;
                e.ShippingAddress = GetStringAddress(SelectedShippingAddress);
            }
            var billAddress = GetCustomerBillingAddress();
            if (billAddress != null)
                e.BillingAddress = billAddress;
            Customer.ShippingAddress = e.ShippingAddress;

            // Shipping method, ship dates, notes, memo and PO number are written only on the
            // confirm screen. Draft saves from other screens leave the stored values unchanged.
            if (IsConfirmVM)
            {
                e.ShipMethodId = ShippingMethod.ID;
                e.ShipDate = LQDate.GetStringFromDateTime(ShipDate.Date);
                e.SubmittedShipDate = LQDate.GetStringFromDateTime(ShipDate.Date);
                e.RepNotes = RepNotes;
                e.Memo = Memo;
                e.PONumber = PoNumber;
            }
            e.TermsId = Customer?.TermsId;
            
            // A Radius order number is generated only for a confirmed submit; otherwise it is
            // cleared. The reference number copies it when the client option allows, so drafts get
            // an empty reference too.
            e.RadiusOrderNumber = IsConfirmVM && ButtonClick == (int)SalesOrderStage.Submitted ? GetRadiusOrderNumber() : "";
            e.ReferenceNumber = Radius360XGlobal.IsAllow(ClientOptionEnum.COPY_CLIENTORDERNO_FOR_SALESORDER) ? e.RadiusOrderNumber : "";
            // Stage 1 marks the order as submitted, which also takes it out of the Stage "0"
            // lookup used for drafts.
            e.Stage = IsConfirmVM && ButtonClick == (int)SalesOrderStage.Submitted ? 1 : 0;
            e.SyncPending = IsConfirmVM && ButtonClick == (int)SalesOrderStage.Submitted ? (int)BoolEnum.Yes : (int)BoolEnum.No;
            if (OrderType != null && !string.IsNullOrEmpty(OrderType.Id))
            {
                // An Id that doesn't parse, or parses to 0, falls back to Standard. For example,
                // "2" gives 2 and "x" gives Standard.
                int.TryParse(OrderType.Id, out var typeID);
                e.OrdType = typeID == 0 ? typeID = (int)EnumOrderType.Standard : typeID;
            }
            else
            {
                e.OrdType = (int)EnumOrderType.Standard;
            }
            e.Status = SalesOrderBase.OrderStatus.Submitted;

            e.TimeModified = Radius360XGlobal.FormulateServerDate();
            e.Date = Radius360XGlobal.FormulateServerDate();

            e.ConvertDates();
            if (salesOrderRemarkEnabled && OFlags != null)
            {
                // The remark joins the unique codes of the selected flags, ordered by Index, with
                // "/". For example, selected codes A and C give "A/C".
                e.Remark = string.Join("/", OFlags.Where(item => item.IsSelected).OrderBy(item => item.Index).Select(item => item.UniqueCode).ToList());

            }
            // The header is saved before the line loop, which stamps each line with e.ID.
            MainLib.SalesOrderDB.SaveItem(e);

            var siCount = 0;
            var salesOrderSupId = "";
            // The supplementary order row is written only on a confirmed submit. Its id comes back
            // through the ref parameter and is passed to every supplementary line row.
            if (IsConfirmVM && ButtonClick == (int)SalesOrderStage.Submitted)
            {
                SaveToSalesOrderSupTblTbl(e,ref salesOrderSupId);
            }
               
            foreach (var item in products)
            {
                // A line is reused when the grid row's SalesOrderLineItemId matches a stored row.
                // TimeModified is refreshed only for submitted lines that carry a quantity, and
                // otherwise kept.
                var a1 = MainLib.SalesOrderLineItemDB.GetItem(item.SalesOrderLineItemId);
                var s = new SalesOrderLineItem();
                if (a1 != null && !string.IsNullOrEmpty(a1.ID))
                {
                    s = a1;
                    if (FamilyAutomationEnabled)
                    {
                        s.TimeModified = IsConfirmVM && ButtonClick == (int)SalesOrderStage.Submitted && (item.Quantity > 0 || item.SQty > 0) ? Radius360XGlobal.FormulateServerDate() : s.TimeModified;
                    }
                    else
                    {
                        s.TimeModified = IsConfirmVM && ButtonClick == (int)SalesOrderStage.Submitted && item.Quantity > 0 ? Radius360XGlobal.FormulateServerDate() : s.TimeModified;
                    }
                    
                }
                s.SalesOrderId = e.ID;
                s.ItemId = item.ItemId;
                s.UnitOfMeasureId = item.RelatedUnitOfMeasureId ?? "";
                s.OverrideUOMSetId = item.UnitOfMeasureId ?? "";
                s.Rate = item.Rate;
                s.Quantity = item.Quantity;
                if (FamilyAutomationEnabled)
                {
                    // Lines are flagged for sync only on a confirmed submit and only when they
                    // carry a quantity. With family automation, a single-unit quantity also
                    // counts.
                    s.SyncPending = IsConfirmVM && ButtonClick == (int)SalesOrderStage.Submitted && (item.Quantity > 0 || item.SQty > 0) ? (int)BoolEnum.Yes : (int)BoolEnum.No;
                }
                else
                {
                    s.SyncPending = IsConfirmVM && ButtonClick == (int)SalesOrderStage.Submitted && item.Quantity > 0 ? (int)BoolEnum.Yes : (int)BoolEnum.No;
                }
                s.BackOrderQty = item.BackOrderQty;
                s.BackQtyResposeNote = item.BackQtyResposeNote;
                s.InventorySite = item.InventorySite;
                s.InventorySiteId = item.InventorySiteId;

                if (FamilyAutomationEnabled)
                {
                    s.SingleRate = item.SPrice;
                    s.SingleQty = item.SQty;
                    s.Family = item.FamilyCode;
                    s.QtyPerCase = item.ItemCount;
                }

                if (IsConfirmVM)
                {
                    #region UOM
                    // On submit, quantities are converted to base units and the rate to a per-unit
                    // rate. For example, Quantity 2 with ratio 12 gives 24, and Rate 120 gives 10.
                    // Amount is copied unchanged from the grid.
                    if (ButtonClick == (int)SalesOrderStage.Submitted && item.Quantity > 0)
                    {
                        s.Quantity = item.Quantity * item.UnitOfMeasureRatio;
                        s.BackOrderQty = item.BackOrderQty * item.UnitOfMeasureRatio;
                        s.Rate = item.Rate / item.UnitOfMeasureRatio;
                    }
                    #endregion

                    #region Tax
                    // Lines without their own tax code get the first active, non-deleted,
                    // non-taxable code. Lines that have one keep it.
                    if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_SALES_TAX))
                    {
                        var tax = MainDefinitions.SalesTaxCodeDB.GetItemsFromIdOfTwoField(nameof(SalesTaxCode.IsDeleted),
                            ((int)BoolEnum.No).ToString(), nameof(SalesTaxCode.IsActive), ((int)BoolEnum.Yes).ToString()).Where(x => x.IsTaxable == (int)BoolEnum.No).FirstOrDefault();
                        if (tax != null && !string.IsNullOrEmpty(tax.ID))
                        {
                            s.SalesTaxCode = string.IsNullOrEmpty(item.SalesTaxCode) ? tax.Name : item.SalesTaxCode;
                            s.SalesTaxCodeId = string.IsNullOrEmpty(item.SalesTaxCodeId) ? tax.ID : item.SalesTaxCodeId;
                        }
                    }
                    #endregion
                }

                s.InventorySiteIdentifier = item.InventorySiteIdentifier;

                s.PriceLevelId = item.PriceLevelId ?? "";
                s.IsFree = item.IsFree ? (int)BoolEnum.Yes : (int)BoolEnum.No;
                s.Amount = item.Amount;
                s.ItemTypeId = item.TypeId;
                // Line numbers are assigned 1, 2, 3 and so on in the order of the products list,
                // and restart on every save.
                ++siCount;
                s.RadiusLineNumber = siCount;
                s.LineNumber = siCount;
                s.UnitOfMeasureRatio = item.UnitOfMeasureRatio ;
                // Draft and Submitted clear Other2. ToBeSubmitted stores its own stage number only
                // for lines with quantity, and Edit always stores the ToBeSubmitted number.
                s.Other2 = ButtonClick == (int)SalesOrderStage.Draft || ButtonClick == (int)SalesOrderStage.Submitted ? ""
                    : (ButtonClick == (int)SalesOrderStage.ToBeSubmitted && item.Quantity > 0) ? ((int)SalesOrderStage.ToBeSubmitted).ToString()
                    : ButtonClick == (int)SalesOrderStage.Edit ? ((int)SalesOrderStage.ToBeSubmitted).ToString() : "";
                s.ConvertDates();
                salesOrders.Add(s);
                MainLib.SalesOrderLineItemDB.SaveItem(s);
                // Supplementary line rows are written only for submitted lines with quantity. They
                // read s.Quantity, which by now is already in base units.
                if (FamilyAutomationEnabled)
                {
                    if (IsConfirmVM && ButtonClick == (int)SalesOrderStage.Submitted && (s.Quantity > 0 || s.SingleQty > 0))
                        SaveToSOLineItemSupTbl(s.SalesOrderId, s, salesOrderSupId);

                }
                else
                {
                    if (IsConfirmVM && ButtonClick == (int)SalesOrderStage.Submitted && s.Quantity > 0)
                        SaveToSOLineItemSupTbl(s.SalesOrderId, s, salesOrderSupId);

                }
            }

            // Order totals are recomputed from the saved lines, using the current ST tax amount
            // and the tax group rate.
            objRadius360XQuery.UpdateSalesOrderTotalAmount(e, ST,GetSalesTaxGroupRate());
          
            if (IsConfirmVM && ButtonClick == (int)SalesOrderStage.Submitted)
            {
                // The item count recorded here appears in Submit's success alert. The header's
                // items are then passed to DeleteSOItems, and the allocation, inventory and
                // price-list update receives the new order number and rep.
                ItemCountSalesOrderInserted = e.ItemCount;
                objRadius360XQuery.DeleteSOItems(e.ID);
                UpdateAllocationInventoryAndCustomerPriceList(salesOrders, e.RadiusOrderNumber, e.SalesRepId);
            }

        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(NewOrderConfirmViewModel), nameof(SaveData), "");
            // The same rethrow rule as in SaveAll applies, so a submit failure reaches Submit's
            // catch.
            if (IsConfirmVM && ButtonClick == (int)SalesOrderStage.Submitted)
                throw;
        }
    }

    /// <summary>
    /// Returns an empty string, not null, when there is no customer, no Id, or the lookup finds
    /// nothing.
    /// </summary>
    private string GetCustomerBillingAddress()
    {   
        var billAddre="";
        if (Customer != null)
        {
            if (!string.IsNullOrEmpty(Customer?.Id))
            {
                var searchCustomer = objRadius360XQuery.GetCustomerById(Customer?.Id);
                if (searchCustomer != null)
                {
                    billAddre = GetBillAddress(searchCustomer);
                }
            }
        }
        return billAddre;
    }

    /// <summary>
    /// Upserts one supplementary row, keyed by order id and line id. Order and submitted values
    /// start equal to the line's values. Picking, loading and delivered quantities start at 0,
    /// while their rates copy the line rate.
    /// </summary>
    private void SaveToSOLineItemSupTbl(string sOId, SalesOrderLineItem soLineItem, string salesOrderSupId)
    {// Save on SOLineItemSupTbl for sales order
        var a11 = MainDefinitions.SOLineItemSupTblDB.GetItemsFromIdOfTwoField(nameof(SOLineItemSupTbl.SalesOrderId), sOId, nameof(SOLineItemSupTbl.SalesOrderLineItemId), soLineItem.ID)?.FirstOrDefault();
        var ss = new SOLineItemSupTbl();
        if (a11 != null && !string.IsNullOrEmpty(a11.ID))
        {
            ss = a11;
        }
        ss.SalesOrderId = sOId;
        ss.SalesOrderSupId = salesOrderSupId;
        ss.SalesOrderLineItemId = soLineItem.ID;
        ss.ItemId = (soLineItem.ItemId);
        ss.PickingQty = 0;
        ss.OrderQty = soLineItem.Quantity;
        ss.OrderRate = soLineItem.Rate;
        ss.SubmittedQty = soLineItem.Quantity;
        ss.SubmittedRate = soLineItem.Rate;
        ss.PriceLevelId = (soLineItem.PriceLevelId);
        ss.LoadingQty = 0;
        ss.LoadingRate = soLineItem.Rate;
        ss.UnitOfMeasureId = (soLineItem.UnitOfMeasureId);
        ss.OverrideUOMSetId = (soLineItem.OverrideUOMSetId);
        ss.LoadingRate = soLineItem.Rate;
        ss.DeliveredQty = 0;
        ss.DeliveredRate = soLineItem.Rate;
        ss.SyncPending = 1;
        ss.IsDeleted = 0;
        ss.IsActive = 1;
        // These timestamps come from FormulateDate, while the order and line rows use
        // FormulateServerDate.
        ss.TimeCreated = Radius360XGlobal.FormulateDate();
        ss.TimeModified = Radius360XGlobal.FormulateDate();
        ss.ConvertDates();
        MainDefinitions.SOLineItemSupTblDB.SaveItem(ss);
    }

    /// <summary>
    /// Upserts the order's single supplementary row, keyed by SalesOrderId. The ship method id also
    /// fills SubmittedShipMethodId and DriverId.
    /// </summary>
    private void SaveToSalesOrderSupTblTbl(SalesOrder sOrder, ref string salesOrderSupId)
    {// Save on SalesOrderSupTbl for sales order
        var a11 = MainDefinitions.SalesOrderSupTblDB.GetItemsFromIdOfField(nameof(SalesOrderSupTbl.SalesOrderId), sOrder.ID)?.FirstOrDefault();
        var ss = new SalesOrderSupTbl();
        if (a11 != null && !string.IsNullOrEmpty(a11.ID))
        {
            ss = a11;
        }
        ss.SalesOrderId = sOrder.ID;
        ss.SubmittedShipDate = sOrder.SubmittedShipDate;
        ss.SubmittedShipMethodId = (sOrder.ShipMethodId);
        ss.ShipMethodId = (sOrder.ShipMethodId);
        ss.SalesRepId = (sOrder.SalesRepId);
        ss.DriverId = (sOrder.ShipMethodId);
        ss.SyncPending = 1;
        ss.IsDeleted = 0;
        ss.IsActive = 1;
        ss.Status = 1;
        ss.TimeCreated = Radius360XGlobal.FormulateDate();
        ss.TimeModified = Radius360XGlobal.FormulateDate();
        ss.ConvertDates();
        // The value returned by SaveItem is handed back to SaveData through the ref parameter as
        // the supplementary id.
        salesOrderSupId = MainDefinitions.SalesOrderSupTblDB.SaveItem(ss);
    }

    /// <summary>
    /// Acts only while the customer has a Stage "0" draft order; otherwise nothing is saved or
    /// recalculated.
    /// </summary>
    public void UpdateSoAndItem(NewOrderGridProperty item)
    { // Update SO And Item
        try
        {

            var a = MainLib.SalesOrderDB.GetItemsFromIdOfTwoField("CustomerId", Customer?.Id, "Stage", "0")?.FirstOrDefault();
            if (a != null && !string.IsNullOrEmpty(a.ID))
            {
                var z = MainLib.SalesOrderLineItemDB.GetItem(item.SalesOrderLineItemId);
                var s = new SalesOrderLineItem();
                if ((z != null && !string.IsNullOrEmpty(z.ID)) || item.IsFree)
                {
                    s = z ?? s;
                    // SalesOrderId is taken from the grid row's Id, not from the draft's ID.
                    s.SalesOrderId = item.Id;
                    s.ItemId = item.ItemId;
                    s.UnitOfMeasureId = item.RelatedUnitOfMeasureId ?? "";
                    s.OverrideUOMSetId = item.UnitOfMeasureId ?? "";
                    s.Quantity = item.Quantity;
                    s.BackOrderQty = item.BackOrderQty;
                    s.BackQtyResposeNote = item.BackQtyResposeNote;
                    s.InventorySite = item.InventorySite;
                    s.InventorySiteId = item.InventorySiteId;
                    s.InventorySiteIdentifier = item.InventorySiteIdentifier;
                    s.PriceLevelId = item.PriceLevelId ?? "";
                    s.IsFree = item.IsFree ? (int)BoolEnum.Yes : (int)BoolEnum.No;
                    s.SalesTaxCode = item.SalesTaxCode ?? "";
                    s.SalesTaxCodeId = item.SalesTaxCodeId ?? "";
                    s.ID = item.IsFree ? item.SalesOrderLineItemId : s.ID;
                    s.Rate = item.Rate;
                    s.Amount = item.Amount;
                    // On the confirm screen, each edited line is marked with the ToBeSubmitted
                    // stage number.
                    s.Other2 = IsConfirmVM ? ((int)SalesOrderStage.ToBeSubmitted).ToString() : "";
                    s.ItemTypeId = item.TypeId;
                    // Free items take TimeModified from the grid row. Other lines keep the stored
                    // row's timestamp.
                    s.TimeModified = item.IsFree ? item.TimeModified : z.TimeModified;
                    if (FamilyAutomationEnabled)
                    {
                        s.SingleRate = item.SPrice;
                        s.SingleQty = item.SQty;
                        s.Family = item.FamilyCode;
                        s.QtyPerCase = item.ItemCount;
                        if(manualPriceSelectionEnabled)
                        {
                            s.IsManualPricing = item.IsManualPricing;
                        }
                    }
                    s.ConvertDates();
                    MainLib.SalesOrderLineItemDB.SaveItem(s);
                }
                // ST is rebuilt as the sum of the draft's per-line tax amounts before the totals
                // are updated. Submit's save later reads this value.
                ST = objRadius360XQuery.GetTaxDetailsBySalesOrderId(a.ID, GetSalesTaxGroupRate(), false)
                            .Sum(x => x.TaxAmount);

                objRadius360XQuery.UpdateSalesOrderTotalAmount(a, ST, GetSalesTaxGroupRate());
            }

        }
        catch (Exception ex)
        {
            // Errors here are only logged and never rethrown, so a failed row update leaves the
            // grid unchanged and gives the caller no signal.
            AppErrorLogs(ex, nameof(NewOrderConfirmViewModel), nameof(SaveData), "");
        }
    }

    #endregion
}
