/*
 * Command and event handlers for a sales-order entry screen, working on shared view-model state:
 * the grid rows in SalesOrderList, the order in CurrentSo, the family item list ItemsList, and
 * flags such as IsValidQuantity and FamilyAutomationEnabled. Save and Confirm both validate
 * quantities, run the allocation check, rework zero-quantity free rows, pass the positive-quantity
 * order lines to FinalizeSalesOrderAasyncNew, and then run secondary tax, credit limit and credit
 * hold status in that order before navigating back. AddButton_Clicked handles an edit on one grid
 * row. It keeps the paid and free rows of the same item consistent through UpdateSoAndItem, folds
 * loose units into whole packs, checks site stock, and then recalculates totals and the credit
 * limit. Messages sent through the weak-reference messengers drive grid scrolling, row arrangement
 * and quantity refreshes elsewhere.
 */
using AlohaLib;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using static BelraTro.MainLib;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Media;
using Newtonsoft.Json.Linq;
using BelraTro.PopUpPages;
using BelraTro.Template;
using System.Collections.ObjectModel;
using System.Reflection;
namespace BelraTro.Models;

public partial class NewOrderHelper : BBaseViewModel, IStepper
{
    /// <summary>
    /// Proceeds only when confirmCommand and Customer are both set, and otherwise does nothing. It
    /// unloads the current view, asks for the order items to be rearranged, and snapshots the rows
    /// to carry over into ItemList. It then opens the price-level page, passing the order, the
    /// shipping address and the customer as navigation parameters.
    /// </summary>
    [RelayCommand]
    async Task AddItemPriceList()
    {
        try
        {
            if (confirmCommand != null&& Customer!=null)
            {
                Unload();
                // A null or whitespace selection source becomes an empty string, so code that
                // reads it later never gets null from this path.
                if(string.IsNullOrWhiteSpace(Globals.CurrentItemSelectionFrom))
                    Globals.CurrentItemSelectionFrom = System.String.Empty;
                MyWeakReferenceMessenger.Default.Send(new MyMessage("ArrangeOrderItems"));
                // A row is kept when it has a quantity or loose units and is still marked
                // IsNeedToSave. For example, Quantity 0 with SQty 3 and IsNeedToSave true is kept,
                // while Quantity 5 with IsNeedToSave false is dropped.
                ItemList = new ObservableCollection<NewOrderGridProperty>(this.SalesOrderList.Where(x => (x.Quantity > 0 || x.SQty > 0) && x.IsNeedToSave ).ToList());
                await Shell.Current.GoToAsync("SalesOrderAdditemPricelevel",new Dictionary<string, object>
                {
                    {"OrderObject",CurrentSo},
                    {"CurrentShippingAddress", ShippinAddress},
                    { "CurrentCustomer", Customer}
                });
                    
            }
        }
        catch (Exception ex)
        {
            // Every exception from the block shows this same price-level message, whatever its
            // cause, and is then logged.
            await Shell.Current.DisplayAlert("Alert", "Kindly select the price level from Tools option.", "Ok");
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    /// <summary>
    /// Message handler whose sender and payload are ignored; it just reruns the tax detail
    /// calculation.
    /// </summary>
    private void OnTaxDetailMessage(object m, string e)
    {
        TaxDetailCalculation();
    }

    /// <summary>
    /// Sends MasterGridScroll first on every call, even when the search is then cleared. Blank text
    /// resets the search state and closes the panel. Any other text is handed to ArrangeItemSearch,
    /// which fills SearchPopUpConetxt with the matches.
    /// </summary>
    [RelayCommand]
    void Search(string text)
    {
        try
        {
            MyWeakReferenceMessenger.Default.Send(new MyMessage("MasterGridScroll"));
            if (string.IsNullOrWhiteSpace(text))
            {
                // Clearing the text, the results and setting the unload flag before
                // UnloadSearchPanel leaves no stale matches for the next search.
                SearchText = "";
                SearchPopUpConetxt = null;
                SearchPopUpUnloadYesOrNO = true;
                UnloadSearchPanel();
                return;
            }
            ArrangeItemSearch(text);
            // This tests the backing field searchText, not the text argument, so the scroll
            // happens only when that field holds non-blank text after ArrangeItemSearch has run.
            if (string.IsNullOrWhiteSpace(searchText))
            {
                return;
            }
            else
            {
                // If SearchPopUpConetxt is null or empty, null is passed as the key to scroll to.
                CollectionViewScrollToKey(SearchPopUpConetxt?.FirstOrDefault());
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    [RelayCommand]
    async Task Save()
    {
        try
        {
            // Waits 50 ms before any validation or prompt runs.
            await Task.Delay(50);
            #region  QTY Validation 
            // QtyValidation runs before the empty-list check, so it also runs when there is
            // nothing to save.
            QtyValidation();
            #endregion 
            // A null or empty grid ends the command silently, with no prompt and no loader change.
            if (SalesOrderList == null || SalesOrderList.Count <= 0)
                return;

            // Choosing Cancel stops here, before ChangeOrderCompleteStatus and before any
            // signature or line data is touched.
            bool result = await Shell.Current.DisplayAlert("", "Save Sales Order?", "OK", "Cancel");
            if (!result)
                return;
            ChangeOrderCompleteStatus();
            // The first signature document is the one uploaded under its own file name, and its
            // location and user information are copied onto the order.
            if (SOIDocument.FirstOrDefault(x => x.DocumentType == (int)DocumentScheduleEnum.SIGNATURE) != null)
            {
                if (SOIDocument != null)
                    MyDocumentDB.UploadDocument(SOIDocument.FirstOrDefault(x => x.DocumentType == (int)DocumentScheduleEnum.SIGNATURE).OriginalPath, System.IO.Path.GetFileName(SOIDocument.FirstOrDefault(x => x.DocumentType == (int)DocumentScheduleEnum.SIGNATURE).OriginalPath));
                CurrentSo.SignatureLocation = SOIDocument.FirstOrDefault(x => x.DocumentType == (int)DocumentScheduleEnum.SIGNATURE).LocationDescription;
                CurrentSo.SignatureUserInformation = SOIDocument.FirstOrDefault(x => x.DocumentType == (int)DocumentScheduleEnum.SIGNATURE).UserInformation;
               
            }
            // Unlike the fields above, SignatureJson serializes every signature document as a JSON
            // array, so two signatures produce a two-element array.
            if (SOIDocument.Where(x => x.DocumentType == (int)DocumentScheduleEnum.SIGNATURE).ToList().Count > 0)
            {
                CurrentSo.SignatureJson = JToken.FromObject(SOIDocument.Where(x => x.DocumentType == (int)DocumentScheduleEnum.SIGNATURE)).ToString();
            }
            #region Validation for 0 qty item and level of discount 
            // Id of the price level marked selected, or 0 when the list is null or nothing is
            // selected. It drives the switch below and is passed to AddUpdateItem.
            var selectedPriceLevel = PriceLevelList?.Where(x => x.IsSelected).FirstOrDefault()?.Id ?? 0;
            bool Android7 = false;
            // When the device OS major version is 7, the whole allocation and authorization block
            // below is skipped.
            if (DeviceInfo.Version.Major is 7)
            {
                Android7 = true;
            }
            if (!Android7)
            {
                // Rows that have a quantity or are already allocated. For example, a row with
                // Quantity 0 and IsAllocated true is included.
                var UpdatedSalesOrder = SalesOrderList.Where(x => x.Quantity > 0 || x.IsAllocated).ToList();
                List<Allocation> allocation = new List<Allocation>();
                List<SalesOrderLot> salesOrderlot = new List<SalesOrderLot>();

                // Allocation records come from ItemsList when it exists. Otherwise they come from
                // the filtered grid rows, ordered by quantity from largest to smallest.
                if (ItemsList != null)
                {
                    allocation.AddRange(Enumerable.Select(ItemsList, (e => new Allocation()
                    {
                        ItemId = e.ItemId,
                        ItemName = e.Name,
                        ItemDescription = e.Description,
                        AvailableQty = e.QtyAvailable,
                        BomId = e.BomId,
                        BomItemNumber = e.ItemNumber,
                        ComponentQty = e.AssemblyItemQuantity,
                        CustomerId = CurrentSo.CustomerId,
                        InventoryTransactionTypeId = 0,
                        IsComponent = e.IsComponent,
                        IsFree = e.IsFree,
                        ItemMasterId = e.ItemMasterId,
                        ItemNumber = e.ItemNumber,
                        LocationId = Globals.INV_DEFAULT_WAREHOUSE,
                        SalesOrderDetailId = 0,
                        SalesOrderId = e.Id,
                        UnitOfMeasureId = e.UnitOfMeasureId,
                        UnitOfMeasureName = e.UnitOfMeasureName,
                        UnitPrice = e.Price,
                        Uprice = e.UnitPriceFromPriceLevel
                    })));
                }
                else
                {
                    allocation.AddRange(Enumerable.Select(UpdatedSalesOrder.OrderByDescending(rawItem => rawItem.Quantity), (e => new Allocation()
                    {
                        ItemId = e.ItemId,
                        ItemName = e.Name,
                        ItemDescription = e.Description,
                        AvailableQty = e.QtyAvailable,
                        BomId = e.BomId,
                        BomItemNumber = e.ItemNumber,
                        ComponentQty = e.AssemblyItemQuantity,
                        CustomerId = CurrentSo.CustomerId,
                        InventoryTransactionTypeId = 0,
                        IsComponent = e.IsComponent,
                        IsFree = e.IsFree,
                        ItemMasterId = e.ItemMasterId,
                        ItemNumber = e.ItemNumber,
                        LocationId = Globals.INV_DEFAULT_WAREHOUSE,
                        SalesOrderDetailId = 0,
                        SalesOrderId = e.Id,
                        UnitOfMeasureId = e.UnitOfMeasureId,
                        UnitOfMeasureName = e.UnitOfMeasureName,
                        UnitPrice = e.Price,
                        Uprice = e.UnitPriceFromPriceLevel
                    })));
                }
                // Lot records follow the same source choice as the allocations. Each source row's
                // Lot is read for the dates and name, and IsAllocated is copied across.
                if (ItemsList != null)
                {
                    salesOrderlot.AddRange(Enumerable.Select(ItemsList, (e => new SalesOrderLot()
                    {
                        ItemId = e.ItemId,
                        CreatedDate = e.Lot.CreatedDate,
                        ExpiryDate = e.Lot.ExpiryDate,
                        IsComponent = e.IsComponent,
                        IsFree = e.IsFree,
                        ItemMasterId = e.ItemMasterId,
                        ItemNumber = e.ItemNumber,
                        LocationId = Globals.INV_DEFAULT_WAREHOUSE,
                        MasterLotId = e.MasterLotId,
                        Name = e.Lot.Name,
                        SalesOrderDetailId = 0,
                        SalesOrderId = e.Id,
                        IsAllocated = e.IsAllocated
                    })));
                }
                else
                {
                    salesOrderlot.AddRange(Enumerable.Select(UpdatedSalesOrder, (e => new SalesOrderLot()
                    {
                        ItemId = e.ItemId,
                        CreatedDate = e.Lot.CreatedDate,
                        ExpiryDate = e.Lot.ExpiryDate,
                        IsComponent = e.IsComponent,
                        IsFree = e.IsFree,
                        ItemMasterId = e.ItemMasterId,
                        ItemNumber = e.ItemNumber,
                        LocationId = Globals.INV_DEFAULT_WAREHOUSE,
                        MasterLotId = e.MasterLotId,
                        Name = e.Lot.Name,
                        SalesOrderDetailId = 0,
                        SalesOrderId = e.Id,
                        IsAllocated = e.IsAllocated
                    })));
                }
                // The flag passed in is true only when ScheduledDate has a value and its date plus
                // five days is today. For example, scheduled on day 1 and saving on day 6 gives
                // true, and saving on day 7 gives false. A false result from AndroidMinusAuth
                // hides the loader and ends the save before any line is finalized.
                if (!await Radius360XGlobal.AndroidMinusAuth((CurrentSo.ScheduledDate == null || !CurrentSo.ScheduledDate.HasValue) ? false : CurrentSo.ScheduledDate.Value.Date.AddDays(5).Date == DateTime.Now.Date))
                {
                    Radius360XGlobal.Loader(false);
                    return;
                }
            }
            // Only free rows are handled among the zero-quantity rows; paid rows with quantity 0
            // are left as they are.
            var zeroQtyItems = SalesOrderList.Where(x => x.Quantity == 0).ToList();
            foreach (var zeroQtyItem in zeroQtyItems)
            {
                if (zeroQtyItem.IsFree)
                {
                    // Fetches the stored lines for this order and item, keeping only those with
                    // the same ItemMasterId as the grid row.
                    var discountLevel = MainLib.SalesOrderLineItemDB.GetItemsFromIdOfTwoField("SalesOrderId", zeroQtyItem.Id, "ItemId", zeroQtyItem.ItemId)?.Where(x => x.ItemMasterId == zeroQtyItem?.ItemMasterId)?.ToList();
                    // When a stored paid line (IsFree 0) exists, its pricing is refreshed from the
                    // zero-quantity free row, scaled by the unit ratio. For example, Price 1.25
                    // with UnitOfMeasureRatio 12 gives 15.00. The line is then saved.
                    if (discountLevel != null && discountLevel.Any(x => x.IsFree == 0))
                    {
                        var disItem = discountLevel.FirstOrDefault(x => x.IsFree == 0);
                        disItem.Price = Math.Round(zeroQtyItem.Price * zeroQtyItem.UnitOfMeasureRatio, 2);
                        disItem.BaseListPrice = Math.Round(zeroQtyItem.UnitPriceFromPriceLevel * zeroQtyItem.UnitOfMeasureRatio, 2);
                        disItem.DiscountAmount = Math.Round(zeroQtyItem.DiscountAmount * zeroQtyItem.UnitOfMeasureRatio, 2);
                        // Percentages are rounded to whole numbers because Math.Round is called
                        // with no digit count, while the money amounts keep two decimals.
                        disItem.DiscountPercentage = Math.Round(zeroQtyItem.DiscountPercentage);
                        disItem.MarkupAmount = Math.Round(zeroQtyItem.MarkupAmount * zeroQtyItem.UnitOfMeasureRatio, 2);
                        disItem.MarkupPercentage = Math.Round(zeroQtyItem.MarkupPercentage);
                        disItem.PriceLevelId = selectedPriceLevel;
                        // Price levels 1, 2 and 3 take the cost price, the price-level price, or
                        // the special price (falling back to the price-level price). Any other id,
                        // including 0, leaves BasePriceFromPriceLevel as fetched.
                        switch (selectedPriceLevel)
                        {
                            case 1:
                                disItem.BasePriceFromPriceLevel = Math.Round(zeroQtyItem.CostPrice);
                                break;
                            case 2:
                                disItem.BasePriceFromPriceLevel = Math.Round(zeroQtyItem.PriceFromPriceLevel);
                                break;
                            case 3:
                                disItem.BasePriceFromPriceLevel = Math.Round(zeroQtyItem.SpecialPrice.GetValueOrDefault(zeroQtyItem.PriceFromPriceLevel));
                                break;
                        }
                        MainLib.SalesOrderLineItemDB.SaveItem(disItem);
                    }
                    else
                    {
                        // No stored paid line exists for this item, so the free row is reset:
                        // IsVisible is set to 2, the allocation, component and free-selection
                        // flags are cleared, and its codes and allocated items are emptied. It is
                        // then persisted with the selected price level.
                        zeroQtyItem.IsVisible = 2;
                        zeroQtyItem.IsAllocated = false;
                        zeroQtyItem.IsAllocationConfirmed = false;
                        zeroQtyItem.IsComponent = false;
                        zeroQtyItem.IsFreeItemSelected = false;
                        zeroQtyItem.Schedulegroup = "";
                        zeroQtyItem.AutomationFamilyCode = "";
                        zeroQtyItem.AllocatedItems = new List<AllocatedItems>();
                        await NewOrderGridHelper.AddUpdateItem(zeroQtyItem, selectedPriceLevel);
                    }
                }
            }
            // From here on the order's own SalesOrderLines are used, not the grid rows, and only
            // lines with a positive quantity are kept.
            var csoList = Enumerable.Where(this.CurrentSo.SalesOrderLines, (Func<SalesOrderLineItem, bool>)(x => x.Quantity > 0.0)).ToList();
            if (csoList.Any(x => x.IsFree == 1))
            {
                var cut = csoList.Where(x => x.IsFree == 1).ToList();
                // FREE_ITEM_QTY_LIMIT caps the quantity of each free line. With a limit of "3", a
                // free line at 5 becomes 3 and one at 2 stays 2. A non-blank value that does not
                // parse leaves the limit at 0, so every free line is set to 0.
                string FREE_ITEM_QTY_LIMIT = Radius360XGlobal.GetClientOptionData(ClientOptionEnum.FREE_ITEM_QTY_LIMIT);
                if (!string.IsNullOrWhiteSpace(FREE_ITEM_QTY_LIMIT))
                {
                    int outFreeItemsQty = 0;
                    int.TryParse(FREE_ITEM_QTY_LIMIT, out outFreeItemsQty);
                    cut = cut.Where(x => x.Quantity > outFreeItemsQty).ToList();
                    foreach (var x in cut)
                    {
                        x.Quantity = outFreeItemsQty;
                    }
                }
            }
            // Free lines that still have a quantity get Total = Quantity × UnitOfMeasureRatio ×
            // Price, rounded to two decimals. For example, 2 × 12 × 0.50 gives 12.00. Lines capped
            // to 0 above fail the Quantity > 0 test and keep their old Total.
            if (csoList != null && csoList.Any(x => x.Quantity > 0 && x.IsFree == 1))
            {
                var FreeItems = csoList.Where(x => x.Quantity > 0 && x.IsFree == 1).ToList();
                if (FreeItems != null)
                    foreach (var fi in FreeItems)
                    {
                        fi.Total = Math.Round(fi.Quantity * fi.UnitOfMeasureRatio * fi.Price, 2);
                    }
            }
            #endregion
            // OrderSave is set to "from save" before finalizing, again after it, and once more on
            // the view-status path.
            OrderSave = "from save";
            // Passes the positive-quantity lines, ItemsList, and the screen totals cast to double
            // to the order's finalize step.
            var result1 = await this.CurrentSo.FinalizeSalesOrderAasyncNew(csoList, ItemsList, (double)this.SelectedTaxPercentage, (double)this.SubTotal, (double)this.Discount, (double)this.Charges, (double)this.Pay, (double)this.Balance, false);
            OrderSave = "from save";
            // These three must run in this order: CreditHoldStatus, which is read just below, is
            // filled by GetCreditHoldStatus after the credit limit has been recalculated with save
            // set to true.
            await SecondaryTaxCalculation();
            await CreditLimitCalculation(save: true);
            await GetCreditHoldStatus();
            Radius360XGlobal.Loader(false);
            // Either password status ends the command on this page, with the loader already hidden
            // and no status prompt.
            if (CreditHoldStatus=="CustomerPassword")
            {
                return;
            }
            if (CreditHoldStatus == "AdminPassword")
            {
                return;
            }
            // Yes reloads the tax detail and stays on the page. No clears NewOrderISBack and
            // navigates back one level.
            bool currentStatus = await Shell.Current.DisplayAlert("", "Would you like to view the current status?", "Yes", "No");
            if (currentStatus)
            {
                OrderSave = "from save";
                ReloadTaxDetail();
                return;
            }
            Globals.NewOrderISBack = false;
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await Shell.Current.GoToAsync("..");
            });
        }
        catch (Exception ex)
        {
            // Any exception is logged and the loader is hidden, so a failure part-way through does
            // not leave the loader showing.
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            Radius360XGlobal.Loader(false);
        }
    }



    /// <summary>
    /// Commits the order without asking first. It fills empty link fields from the active client
    /// options, marks the order as committed, and runs the same allocation check and zero-quantity
    /// free-row handling as Save. After finalizing, it resyncs the customer's price level and
    /// always navigates back. It does no signature handling, no free-quantity cap and no
    /// credit-hold status check.
    /// </summary>
    [RelayCommand]
    async Task Confirm()
    {
        try
        {
            await Task.Delay(50);
            #region  QTY Validation 
            QtyValidation();
            #endregion
            if (SalesOrderList == null || SalesOrderList.Count <= 0)
                return;
            ChangeOrderCompleteStatus();
            // The serialized ClientLink JSON is what gets stored as CustomerLinkRouteId when that
            // option applies.
            string customerLink = JToken.FromObject(ClientLink).ToString();
            if (!string.IsNullOrWhiteSpace(customerLink))
            {
                // The three flags are taken before any field is assigned, so each active option
                // fills only a field that was empty or 0 on entry. For example, an order with
                // AccountId 0 gets Customer.AccontId, and one with AccountId 5 keeps 5.
                Boolean datefalg = string.IsNullOrWhiteSpace(CurrentSo.CustomerLinkRouteId);
                Boolean accountflag = CurrentSo.AccountId == 0 || CurrentSo.AccountId == null;
                Boolean customerflag = CurrentSo.CustomerId == 0 || CurrentSo.CustomerId == null;
                // Each option applies only when ClientLink holds an active entry whose master
                // option code equals that enum name.
                if (ClientLink.Any(c => c.MasterClientOption.Code == ClientOptionEnum.SO_REP_UPD_CUST_RT.ToString() && c.IsActive) && datefalg)
                {
                    CurrentSo.CustomerLinkRouteId = customerLink;

                }
                if (ClientLink.Any(c => c.MasterClientOption.Code == ClientOptionEnum.SO_REP_UPD_ACCOUNT.ToString() && c.IsActive) && accountflag)
                {
                    CurrentSo.AccountId = Customer.AccontId;
                }
                if (ClientLink.Any(c => c.MasterClientOption.Code == ClientOptionEnum.SO_REP_UPD_CUSTOMER.ToString() && c.IsActive) && customerflag)
                {
                    CurrentSo.CustomerId = Customer.Id;

                }
            }

            // The order is marked as committed and not to redirect before it is finalized below.
            CurrentSo.IsCommit = true;
            CurrentSo.RedirectCurrent = false;
            bool Android7 = false;

            // On OS major version 7 the allocation and authorization block is skipped, as in Save.
            if (DeviceInfo.Version.Major is 7)
            {
                Android7 = true;
            }


            if (!Android7)
            {
                var UpdatedSalesOrder = SalesOrderList.Where(x => x.Quantity > 0 || x.IsAllocated).ToList();
                List<Allocation> allocation = new List<Allocation>();
                List<SalesOrderLot> salesOrderlot = new List<SalesOrderLot>();

                if (ItemsList != null)
                {
                    allocation.AddRange(Enumerable.Select(ItemsList, (e => new Allocation()
                    {
                        ItemId = e.ItemId,
                        ItemName = e.Name,
                        ItemDescription = e.Description,
                        AvailableQty = e.QtyAvailable,
                        BomId = e.BomId,
                        BomItemNumber = e.ItemNumber,
                        ComponentQty = e.AssemblyItemQuantity,
                        CustomerId = CurrentSo.CustomerId,
                        InventoryTransactionTypeId = 0,
                        IsComponent = e.IsComponent,
                        IsFree = e.IsFree,
                        ItemMasterId = e.ItemMasterId,
                        ItemNumber = e.ItemNumber,
                        LocationId = Globals.INV_DEFAULT_WAREHOUSE,
                        SalesOrderDetailId = 0,
                        SalesOrderId = e.Id,
                        UnitOfMeasureId = e.UnitOfMeasureId,
                        UnitOfMeasureName = e.UnitOfMeasureName,
                        UnitPrice = e.Price,
                        Uprice = e.UnitPriceFromPriceLevel
                    })));
                }
                else
                {
                    allocation.AddRange(Enumerable.Select(UpdatedSalesOrder.OrderByDescending(rawItem => rawItem.Quantity), (e => new Allocation()
                    {

                        ItemId = e.ItemId,
                        ItemName = e.Name,
                        ItemDescription = e.Description,
                        AvailableQty = e.QtyAvailable,
                        BomId = e.BomId,
                        BomItemNumber = e.ItemNumber,
                        ComponentQty = e.AssemblyItemQuantity,
                        CustomerId = CurrentSo.CustomerId,
                        InventoryTransactionTypeId = 0,
                        IsComponent = e.IsComponent,
                        IsFree = e.IsFree,
                        ItemMasterId = e.ItemMasterId,
                        ItemNumber = e.ItemNumber,
                        LocationId = Globals.INV_DEFAULT_WAREHOUSE,
                        SalesOrderDetailId = 0,
                        SalesOrderId = e.Id,
                        UnitOfMeasureId = e.UnitOfMeasureId,
                        UnitOfMeasureName = e.UnitOfMeasureName,
                        UnitPrice = e.Price,
                        Uprice = e.UnitPriceFromPriceLevel
                    })));
                }

                if (ItemsList != null)
                {

                    salesOrderlot.AddRange(Enumerable.Select(ItemsList, (e => new SalesOrderLot()
                    {

                        ItemId = e.ItemId,
                        CreatedDate = e.Lot.CreatedDate,
                        ExpiryDate = e.Lot.ExpiryDate,
                        IsComponent = e.IsComponent,
                        IsFree = e.IsFree,
                        ItemMasterId = e.ItemMasterId,
                        ItemNumber = e.ItemNumber,
                        LocationId = Globals.INV_DEFAULT_WAREHOUSE,
                        MasterLotId = e.MasterLotId,
                        Name = e.Lot.Name,
                        SalesOrderDetailId = 0,
                        SalesOrderId = e.Id
                    })));
                }
                else
                {
                    salesOrderlot.AddRange(Enumerable.Select(UpdatedSalesOrder, (e => new SalesOrderLot()
                    {
                        ItemId = e.ItemId,
                        CreatedDate = e.Lot.CreatedDate,
                        ExpiryDate = e.Lot.ExpiryDate,
                        IsComponent = e.IsComponent,
                        IsFree = e.IsFree,
                        ItemMasterId = e.ItemMasterId,
                        ItemNumber = e.ItemNumber,
                        LocationId = Globals.INV_DEFAULT_WAREHOUSE,
                        MasterLotId = e.MasterLotId,
                        Name = e.Lot.Name,
                        SalesOrderDetailId = 0,
                        SalesOrderId = e.Id,
                        IsAllocated = e.IsAllocated
                    })));
                }
                // Same five-day scheduled-date flag as in Save. A false result from
                // AndroidMinusAuth hides the loader and stops the confirm.
                if (!await Radius360XGlobal.AndroidMinusAuth((CurrentSo.ScheduledDate == null || !CurrentSo.ScheduledDate.HasValue) ? false : CurrentSo.ScheduledDate.Value.Date.AddDays(5).Date == DateTime.Now.Date))
                {
                    Radius360XGlobal.Loader(false);
                    return;
                }




            }
            // Zero-quantity free rows are handled differently here than in Save. When a stored
            // paid line exists, only its Price is changed, rounded to a whole number (12.6 becomes
            // 13). Otherwise the free row is reset and passed to AddUpdateItem without a price
            // level, and its IsVisible is left unchanged.
            var zeroQtyItems = SalesOrderList.Where(x => x.Quantity == 0).ToList();
            foreach (var zeroQtyItem in zeroQtyItems)
            {
                if (zeroQtyItem.IsFree)
                {
                    var discountLevel = MainLib.SalesOrderLineItemDB.GetItemsFromIdOfTwoField("SalesOrderId", zeroQtyItem.Id, "ItemId", zeroQtyItem.ItemId)?.Where(x => x.ItemMasterId == zeroQtyItem?.ItemMasterId)?.ToList();
                    if (discountLevel != null && discountLevel.Any(x => x.IsFree == 0))
                    {
                        discountLevel.FirstOrDefault(x => x.IsFree == 0).Price = Math.Round(zeroQtyItem.Price);
                    }
                    else
                    {
                        zeroQtyItem.IsAllocated = false;
                        zeroQtyItem.IsAllocationConfirmed = false;
                        zeroQtyItem.IsComponent = false;
                        zeroQtyItem.IsFreeItemSelected = false;
                        zeroQtyItem.Schedulegroup = "";
                        zeroQtyItem.AutomationFamilyCode = "";
                        zeroQtyItem.AllocatedItems = new List<AllocatedItems>();
                        await NewOrderGridHelper.AddUpdateItem(zeroQtyItem);
                    }
                }
            }
            // Positive-quantity order lines go to finalize as they are; unlike Save, no free-item
            // limit or free-line Total is applied first.
            var csoList = this.CurrentSo.SalesOrderLines.Where(x => x.Quantity > 0).ToList();
            var result = await this.CurrentSo.FinalizeSalesOrderAasyncNew(csoList, ItemsList, (double)this.SelectedTaxPercentage, (double)this.SubTotal, (double)this.Discount, (double)this.Charges, (double)this.Pay, (double)this.Balance, false);
            await SecondaryTaxCalculation();
            await CreditLimitCalculation(save: true);
            await GetCreditHoldStatus();
            Radius360XGlobal.Loader(false);
            // CustomerPriceLevel is re-picked when it is null or its name differs from the
            // customer's price level, ignoring case. If no entry in PriceLevelList matches, it
            // becomes null.
            if (Customer != null)
            {
                if ((CustomerPriceLevel == null || CustomerPriceLevel.Name.ToLower() != Customer.PriceLevel.ToLower()))
                {
                    CustomerPriceLevel = PriceLevelList?.FirstOrDefault(p => p.Name.ToLower() == Customer.PriceLevel.ToLower());
                }
            }

            // Navigation back happens on the main thread after every confirm that gets this far.
            Globals.NewOrderISBack = false;
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await Shell.Current.GoToAsync("..");
            });

        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            Radius360XGlobal.Loader(false);
        }
    }
    /// <summary>
    /// Runs only when an item is selected, and scrolls the grid to it first. With family
    /// automation, each-type rows (unit name "ea", "each" or "item", in any case) that have a
    /// quantity are applied: the first through the family site check, the rest by copying their
    /// quantity onto the matching grid row. Without family automation, the item is added according
    /// to where it was selected from.
    /// </summary>
    [RelayCommand]
    void Submit()
    {

        if (SelectedItem != null)
        {
            try
            {
                MyWeakReferenceMessenger.Default.Send(new MyMessage("MasterGridScroll"));
                CollectionViewScrollToItem(selectedItem);
                if (FamilyAutomationEnabled)
                {
                    int loopCount = 0;
                    if (itemsList?.Count > 0)
                    {
                        // The first matching row goes through
                        // CheckQtyItemSitesWithFamilyAutomation with the selected item's code.
                        // Every later row updates the grid row with the same ItemId.
                        foreach (NewOrderGridProperty itemListMod in itemsList.Where(x => x.Quantity > 0 && (x.UnitOfMeasureName.ToLower() == "ea" || x.UnitOfMeasureName.ToLower() == "each" || x.UnitOfMeasureName.ToLower() == "item")))
                        {
                            if (loopCount == 0)
                            {
                                Radius360XGlobal.CheckQtyItemSitesWithFamilyAutomation(itemListMod.Quantity.ToString(), selectedItem.Code, Customer?.Id, itemListMod, objRadius360XQuery);
                            }
                            else
                            {
                                var itemMod = SalesOrderList.FirstOrDefault(x => x.ItemId == itemListMod.ItemId);
                                if (itemMod != null)
                                {
                                    // Only for a target with ItemCount 0 or 1, loose units, and a
                                    // non-each unit, the loose units are folded into the quantity
                                    // with a divisor of 1. For example, list quantity 2 and SQty 3
                                    // give Quantity 5 and SQty 0. Any other target simply takes
                                    // the list row's quantity.
                                    if ((itemMod.ItemCount == 0 || itemMod.ItemCount == 1) && itemMod.SQty > 0 && itemMod.UnitOfMeasureName.ToLower() != "ea" && itemMod.UnitOfMeasureName.ToLower() != "each" && itemMod.UnitOfMeasureName.ToLower() != "item")
                                    {
                                        itemMod.Quantity = itemListMod.Quantity + itemMod.SQty / (itemMod.ItemCount == 0 ? 1 : itemMod.ItemCount);
                                        itemMod.SQty = itemMod.SQty % (itemMod.ItemCount == 0 ? 1 : itemMod.ItemCount);
                                    }
                                    else
                                        itemMod.Quantity = itemListMod.Quantity;
                                    WeakReferenceMessenger.Default.Send<QuantityChange1>(new QuantityChange1());
                                }
                            } loopCount++;
                        }
                        // The first family row's IsComponent follows whether the order is packed.
                        // The whole family list is then sent as a copy, and the command returns.
                        if (!CurrentSo.IsPacked)
                        {
                            itemsList.FirstOrDefault().IsComponent = false;
                        }
                        else
                        {
                            itemsList.FirstOrDefault().IsComponent = true;
                        }
                        MyWeakReferenceMessenger.Default.Send(new MyMessage(MessageMasterEnum.FAMILYITEMSEND.ToString(), itemsList.ToList()));
                        return;
                    }
                    else
                    {
                        // With family automation on but an empty or null family list, the loose
                        // units are cleared and the normal add-item confirm runs instead.
                        selectedItem.SQty = 0;
                        AddItemConfirmCommand.Execute(null);
                    }
                }
                else
                {
                    // The selection source is compared without regard to case. Search and
                    // "pricelevel" each send their own message and then add the item;
                    // AddUpdateItem is not awaited here. Any other source only triggers the
                    // quantity refresh.
                    if (Globals.SelectedItemFrom.ToLower() == Radius360XGlobalStatic.ItemSearch.ToLower())
                    {
                        MyWeakReferenceMessenger.Default.Send(new MyMessage(MessageMasterEnum.ITEMSELECTIONFROMSEARCH.ToString(), SelectedItem));
                        NewOrderGridHelper.AddUpdateItem(SelectedItem);
                    }
                    else if (Globals.SelectedItemFrom.ToLower() == "pricelevel")
                    {
                        MyWeakReferenceMessenger.Default.Send(new MyMessage(MessageMasterEnum.ITEMSELECTIONFROMPRICELEVEL.ToString(), SelectedItem));
                        NewOrderGridHelper.AddUpdateItem(SelectedItem);
                    }
                    WeakReferenceMessenger.Default.Send<QuantityChange1>(new QuantityChange1());
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
    }

    [RelayCommand]
    void SignaturePopup()
    {
        ToggleSignaturePopup();
    }

    /// <summary>
    /// A null drawing view is ignored.
    /// </summary>
    [RelayCommand]
    void ClearSignature(DrawingView view)
    {
        view?.Clear();
    }

   

    /// <summary>
    /// Returns without output when there is no order or the order has no lines.
    /// </summary>
    [RelayCommand]
    async Task SalesOrderPdf()
    {
        try
        {
            if (this.CurrentSo == null)
            {
                return;
            }
            if (CurrentSo.SalesOrderLines == null || CurrentSo.SalesOrderLines.Count <= 0)
            {
                return;
            }
            // The returned task is kept in a local and not awaited, so the command finishes while
            // the PDF work runs. The catch below sees only exceptions thrown before the task is
            // returned.
            Task task = Utility.SalesOrderPdf("SalesOrder", this.CurrentSo);
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    [RelayCommand]
    void ClearQty()
    {
        // After the helper clears the quantities, IsValidQuantity is flipped rather than set to a
        // fixed value, and ItemList is dropped.
        NewOrderGridHelper.ClearQty();
        IsValidQuantity = !IsValidQuantity;
        ItemList = null;
    }

    /// <summary>
    /// Same effect as the tax detail message handler: it reruns the tax detail calculation.
    /// </summary>
    [RelayCommand]
    async Task TaxDetail()
    {
        TaxDetailCalculation();
    }
    /// <summary>
    /// Keeps a paired row in line with mod and then refreshes totals. The pair is another row with
    /// the same ItemId: a free one when family automation is on, a paid one when it is off. A price
    /// edit copies the price across. A quantity edit, when mod's price differs from its base price,
    /// recomputes the pair's available stock and may set the pair's quantity to it, recursing on
    /// the pair.
    /// </summary>
    void UpdateSoAndItem(NewOrderGridProperty mod, bool isPriceChanged = false)
    {
        if (this.CurrentSo != null)
            CurrentSo.UpdatedDate = DateTime.Now;
        // With family automation on, the lookup picks a free row, which the IsFree check on the
        // next line rejects. So the pairing block acts only when automation is off.
        var item = this.SalesOrderList?.Where(x => x!= mod && (FamilyAutomationEnabled?(x.IsFree && x.ItemId == mod.ItemId):(!x.IsFree && x.ItemId == mod.ItemId))).FirstOrDefault();
        if (item != null&&!item.IsFree)
        {
            bool update = false;
            // For a price edit on a row that is not a selected free item, only a price difference
            // counts; otherwise only a quantity difference counts.
            if (isPriceChanged && item.IsFreeItemSelected == false)
            {
                if(item.Price!=mod.Price)
                {
                    update = true;
                }
            }
            else
            {
                if (item.Quantity != mod.Quantity)
                {
                    update = true;
                }
            }
            if (update)
            {
                // Rows are synced only when both belong to the same lot.
                if (item.SalesOrderLotId == mod.SalesOrderLotId)
                {
                    if (isPriceChanged && item.IsFreeItemSelected == false)
                    {
                        item.Price = mod.Price;
                    }
                    else
                    {
                        if (mod.Price != mod.BasePriceFromPriceLevel)
                        {
                            // Same unit on both rows: the pair's available stock is mod's stock
                            // minus mod's quantity. Different units: convert through base units.
                            // For example, mod Quantity 2 with ratio 12 orders 24 base units; with
                            // BaseAvailableQty 100 and a pair ratio of 1, the pair's stock becomes
                            // 76.
                            if ((item.RelatedUnitOfMeasureId == 0 ? item.UnitOfMeasureId : item.RelatedUnitOfMeasureId) == mod.RelatedUnitOfMeasureId)
                            {
                                item.AvailableQty = mod.AvailableQty - mod.Quantity;

                            }
                            else
                            {
                                double orderedQuantity = mod.Quantity * mod.UnitOfMeasureRatio;
                                item.AvailableQty = (mod.BaseAvailableQty - orderedQuantity) / item.UnitOfMeasureRatio;
                            }
                            // When the pair's quantity differs from its new available stock, the
                            // quantity is set to that stock, recalculated, and the pair is synced
                            // in turn.
                            if (item.Quantity != item.AvailableQty)
                            {
                                item.Quantity = item.AvailableQty;
                                item.Calculation();
                                UpdateSoAndItem(item);
                            }
                        }

                    }
                    // Family schedule group and automation code are copied onto the pair only
                    // where the pair's own values are blank.
                    if(FamilyAutomationEnabled&& mod.IsComponent && mod.MasterItemId==item.MasterItemId)
                    {
                        if(string.IsNullOrWhiteSpace(item.Schedulegroup))
                            item.Schedulegroup =mod.Schedulegroup;
                        if (string.IsNullOrWhiteSpace(item.AutomationFamilyCode))
                            item.AutomationFamilyCode = mod.AutomationFamilyCode;

                    }
                }
            }
        }
        // The lot cleanup runs on the main thread and is not awaited. Calculation() below can run
        // before its saves finish.
        if(IsValidQuantity == true)
            MainThread.InvokeOnMainThreadAsync(async() =>
            {
                // Unlike the lookup above, mod itself is not excluded, and the rows are drawn from
                // RawSource rather than the filtered list.
                var extraLotList = this.SalesOrderList?.RawSource?.Where(x => (FamilyAutomationEnabled ? (x.IsFree && x.ItemId == mod.ItemId) : (!x.IsFree && x.ItemId == mod.ItemId))).ToList();
            // A zero quantity on mod deletes every matching row when the first one shares mod's
            // MasterItemId; mod is among them when it matches the filter.
            if (mod.Quantity == 0 && extraLotList != null&& extraLotList.Count>0 && mod.MasterItemId==extraLotList.FirstOrDefault().MasterItemId)
            {
                foreach (var i in extraLotList)
                {
                    newOrderGridHelper.DeleteItem(i);
                }
            }
            else if (mod.FamilyCode != null)
            {

                // An empty match list makes the MasterItemId test compare mod with itself, so it
                // passes.
                if (FamilyAutomationEnabled && mod.IsComponent && mod.Quantity>0 && mod.MasterItemId == (extraLotList?.FirstOrDefault()?.MasterItemId ?? mod.MasterItemId))
                {
                    // Rows with MasterItemId 0 and the same item number, or with the same
                    // MasterItemId, are matched on FamilyCode, since automation is on in this
                    // branch. Each row gets mod's family and master id and any blank codes filled
                    // in. Paid rows are then persisted when mod.IsDecedent is false.
                    extraLotList = this.SalesOrderList?.RawSource?.Where(x => (x.MasterItemId==0& x.ItemNumber==mod.ItemNumber ||x.MasterItemId==mod.MasterItemId)&&( FamilyAutomationEnabled ? (x.FamilyCode == mod.FamilyCode) : (!x.IsFree && x.ItemId == mod.ItemId))).ToList();
                    foreach (var i in extraLotList)
                    {
                        i.FamilyCode = mod.FamilyCode;
                        i.MasterItemId = mod.MasterItemId;
                        if (string.IsNullOrWhiteSpace(i.Schedulegroup))
                            i.Schedulegroup = mod.Schedulegroup;
                        if (string.IsNullOrWhiteSpace(i.FamilyCode))
                            i.FamilyCode = mod.FamilyCode;
                        if (string.IsNullOrWhiteSpace(i.AutomationFamilyCode))
                            i.AutomationFamilyCode = mod.AutomationFamilyCode;
                        if(!i.IsFree && mod.IsDecedent==false)
                            await MainLib.NewOrderGridHelper.AddUpdateItem(i);
                    }
                }
            }

        });
        Calculation();
    }
    /// <summary>
    /// Handles an edit on a grid row, taking the row from the sender's binding context. A non-row
    /// context skips to the bulk save of pending rows at the end. For a row, the work goes in this
    /// order: sync its pair, guard free and paid quantities, apply limits and pack folding, check
    /// site stock, then recalculate the row, its pair, family items, totals and the credit limit.
    /// </summary>
    private async void AddButton_Clicked(object sender)
    {
        try
        {
            NewOrderGridProperty mod = ((BindableObject)(View)sender).BindingContext as NewOrderGridProperty;
            if (mod != null)
            {
                // Clearing IsNeedToSave first keeps this row out of any later bulk save list.
                mod.IsNeedToSave = false;
                #region Automation Code

                // A price edit on a free row only syncs the price with its pair; no quantity rules
                // run.
                if (mod.IsFree && (sender as Entry).AutomationId == "Price")
                {
                    UpdateSoAndItem(mod, true);
                    return;
                }

                UpdateSoAndItem(mod);
                // A free row is zeroed when every stored paid line for the item has quantity 0.
                // This is also true when there are no stored paid lines, because All returns true
                // on an empty sequence. The alert is queued from a thread-pool thread onto the
                // main thread, so the handler returns before it shows.
                if ((MainLib.SalesOrderLineItemDB.GetItemsFromIdOfTwoField("SalesOrderId", mod.Id, "ItemId", mod.ItemId)).Where(x => x.IsFree == 0).All(x => x.Quantity == 0)&& mod.IsFree)
                {
                    mod.Quantity = 0;
                    mod.Calculation();
                    System.Threading.ThreadPool.QueueUserWorkItem(delegate
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            await Shell.Current.DisplayAlert("Alert!", "Bulk discount item, please enter quantity on " + mod.Name + ".", "Ok");
                        });
                    });
                    return;
                }
                // Clearing a paid row's quantity, when no stored paid line still has a quantity,
                // zeroes and saves every stored free line of that item with a quantity. It also
                // zeroes and recalculates the matching free rows in the grid.
                if (!mod.IsFree && mod.Quantity <= 0)
                {

                    var IsAnyDescendingFree = MainLib.SalesOrderLineItemDB.GetItemsFromIdOfTwoField("SalesOrderId", mod.Id, "ItemId", mod.ItemId);
                    if (!IsAnyDescendingFree.Any(x => x.Quantity > 0 && x.IsFree == 0))
                    {
                        var valueDiscount = IsAnyDescendingFree.Where(x => x.ItemId == mod.ItemId && x.IsFree == 1 && x.Quantity > 0);
                        if (valueDiscount != null && valueDiscount.Count() > 0)
                        {
                            foreach (var item in valueDiscount)
                            {
                                item.Quantity = 0;
                                SalesOrderLineItemDB.SaveItem(item);
                            }
                            var rrr = SalesOrderList.Where(x => x.ItemId == mod.ItemId && x.IsFree && x.Quantity > 0);
                            if (rrr != null && rrr.Count() > 0)
                            {
                                foreach (var rr in rrr)
                                {
                                    rr.Quantity = 0;
                                    rr.Calculation();
                                }
                            }

                        }
                    }

                }

                if (FamilyAutomationEnabled)
                {
                    // With family automation, loose units alone are enough to run the checks
                    // below.
                    if (mod.Quantity > 0 || mod.SQty > 0)
                    {
                        if (mod.IsFree)
                        {
                            string FREE_ITEM_QTY_LIMIT = Radius360XGlobal.GetClientOptionData(ClientOptionEnum.FREE_ITEM_QTY_LIMIT);
                            if (!string.IsNullOrWhiteSpace(FREE_ITEM_QTY_LIMIT))
                            {
                                int outFreeItemsQty = 0;
                                int.TryParse(FREE_ITEM_QTY_LIMIT, out outFreeItemsQty);
                                // The test is >=, so a free quantity equal to the limit is
                                // reassigned the same value. An unparseable limit becomes 0 and
                                // zeroes any positive free quantity.
                                if (mod.Quantity >= outFreeItemsQty)
                                {
                                    mod.Quantity = outFreeItemsQty;
                                }
                            }
                        }
                        if (mod.ItemCount > 0 && mod.SQty >= mod.ItemCount)
                        {
                            // With ItemCount 12, Quantity 2 and SQty 30, this gives 2 + 2 = 4
                            // whole packs, and SQty becomes 6. Whole packs in SQty are folded
                            // into Quantity and only the remainder stays in SQty.
                            mod.Quantity = Math.Round(mod.Quantity + Math.Floor(mod.SQty / mod.ItemCount));
                            mod.SQty = Math.Round(mod.SQty % mod.ItemCount);
                        }
                        // Checks the new quantity against item sites. IsValidQuantity is then set
                        // to the inverse of the row's own IsValidQuantity.
                        Radius360XGlobal.CheckQtyItemSites(mod.Quantity.ToString(), Customer?.Id, mod, objRadius360XQuery);
                        IsValidQuantity = !mod.IsValidQuantity;
                    }
                }
                else
                {

                    // Without family automation, only a positive Quantity triggers the limit, the
                    // pack folding and the site check; loose units alone do not.
                    if (mod.Quantity > 0)
                    {
                       
                        if (mod.IsFree)
                        {
                            string FREE_ITEM_QTY_LIMIT = Radius360XGlobal.GetClientOptionData(ClientOptionEnum.FREE_ITEM_QTY_LIMIT);
                            if (!string.IsNullOrWhiteSpace(FREE_ITEM_QTY_LIMIT))
                            {
                                int outFreeItemsQty = 0;
                                int.TryParse(FREE_ITEM_QTY_LIMIT, out outFreeItemsQty);
                                if (mod.Quantity >= outFreeItemsQty)
                                {
                                    mod.Quantity = outFreeItemsQty;
                                }
                            }
                        }
                        // Same pack folding as above: whole packs in SQty move into Quantity and
                        // the remainder stays in SQty.
                        if (mod.ItemCount > 0 && mod.SQty >= mod.ItemCount)
                        {
                            mod.Quantity = Math.Round(mod.Quantity + Math.Floor(mod.SQty / mod.ItemCount));
                            mod.SQty = Math.Round(mod.SQty % mod.ItemCount);
                        }
                        Radius360XGlobal.CheckQtyItemSites(mod.Quantity.ToString(), Customer?.Id, mod, objRadius360XQuery);
                        IsValidQuantity = !mod.IsValidQuantity; 
                    }


                    // After a paid row changes, the free row of the same item at the same
                    // inventory site is limited to the stock left over. For example, same unit,
                    // mod AvailableQty 10 and Quantity 8 leave 2, so a free quantity of 5 drops to
                    // 2. A negative result is clamped to 0.
                    if (!mod.IsFree)
                    {
                        var item = SalesOrderList.Where(x => x.IsFree && x.ItemId == mod.ItemId).FirstOrDefault();
                        if (item != null && mod.inventorySiteId == item.InventorySiteId && item.ItemId == mod.ItemId)
                        {
                            if ((item.RelatedUnitOfMeasureId == 0 ? item.UnitOfMeasureId : item.RelatedUnitOfMeasureId) == mod.RelatedUnitOfMeasureId)
                            {
                                item.AvailableQty = mod.AvailableQty - mod.Quantity;
                            }
                            else
                            {
                                double orderedQuantity = mod.Quantity * mod.UnitOfMeasureRatio;
                                item.AvailableQty = (mod.BaseAvailableQty - orderedQuantity) / item.UnitOfMeasureRatio;
                            }
                            if (item.Quantity > item.AvailableQty)
                            {
                                item.Quantity = item.AvailableQty;
                                if (item.Quantity < 0)
                                {
                                    item.Quantity = 0;
                                }
                                item.Calculation();
                                UpdateSoAndItem(item);
                            }
                        }
                    }
                }
                #endregion

                // The row is recalculated before its pair is synced, and family items are updated
                // before the order totals and credit limit are refreshed.
                mod.Calculation();
                UpdateSoAndItem(mod);
                if (FamilyAutomationEnabled)
                {
                    UpdateFamilyAutomationItems(mod);
                }
                Calculation();
                CheckCreditLimit();
            }
            else
            {
                // Without a row, every row still marked for saving is saved. With automation, a
                // row needs a quantity or loose units; without it, a quantity. Clearing the flags
                // afterwards keeps the same rows out of the next bulk save.
                if ((FamilyAutomationEnabled ? this.SalesOrderList.Any(x => (x.Quantity > 0 || x.SQty > 0) && x.IsNeedToSave) : this.SalesOrderList.Any(x => x.Quantity > 0 && x.IsNeedToSave)) && SalesOrderList != null)
                {
                    var list = FamilyAutomationEnabled ? new List<NewOrderGridProperty>(SalesOrderList.Where(x => (x.Quantity > 0 || x.SQty > 0) && x.IsNeedToSave)) : new List<NewOrderGridProperty>(SalesOrderList.Where(x => x.Quantity > 0 && x.IsNeedToSave));
                    if (list != null)
                    {
                        SaveData(list);
                        list.ToList().ForEach(x =>
                        {
                            x.IsNeedToSave = false;
                        });
                    }
                    Calculation();
                }
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Lets the user pick a tax code for a tapped row. Free rows that are not taxable are blocked
    /// unless the FREE_ITEM_ST_CALCULATION option allows it. The popup lists the codes from the
    /// query, or two fallback entries named "Tax" and "Non" when that returns null.
    /// </summary>
    private async void TappedTax(object sender, TappedEventArgs e)
    {
        try
        {
            Page page = Shell.Current;
            NewOrderGridProperty mod = (NewOrderGridProperty)((View)sender).BindingContext;
            if (mod.IsFree && mod.Taxable != 1)
            {
                if (!Radius360XGlobal.IsAllow(ClientOptionEnum.FREE_ITEM_ST_CALCULATION))
                {
                    await Shell.Current.DisplayAlert("", "Tax is not applicable on free/bulk discount items.", "OK");
                    return;
                }
            }
            List<SalesTaxCode> tax = objRadius360XQuery.GetTaxType();
            object o = null;
            if (tax == null)
                o = await page.ShowPopupAsync(new DisplayActionPopup(new List<SalesTaxCode>{new SalesTaxCode
                {
                    Name = "Tax"
                }, new SalesTaxCode
                {
                    Name = "Non"
                }}));
            else
                o = await page.ShowPopupAsync(new DisplayActionPopup(tax));
            // Closing the popup without a choice returns null and leaves the row unchanged.
            if (o != null)
            {
                // A non-null result of another type fails this cast, and the exception is logged
                // by the catch below.
                var model = (SalesTaxCode)o;
                if (model != null)
                {
                    // The chosen code's name, taxable flag and id are copied onto the row. The
                    // fallback entries carry only a name, so their taxable flag and id keep the
                    // type's defaults. The row is then synced with its pair, totals are
                    // recalculated and the credit limit is checked.
                    mod.TaxableText = model.Name;
                    mod.Taxable = model.IsTaxable;
                    mod.SalesTaxCode = model.Name;
                    mod.SalesTaxCodeId = model.ID;
                    mod.OnTaxableText();
                    UpdateSoAndItem(mod);
                    Calculation();
                    CheckCreditLimit();
                }
            }

        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
}
