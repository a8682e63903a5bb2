/*
 * Records a customer's signature, lowers row quantities, and adds or removes bulk-discount (free)
 * rows for an order being built, keeping the in-memory SalesOrderList grid and the locally stored
 * sales order line items in step. A free row is a grid row with IsFree set that shares ItemId with
 * a paid row. Its AvailableQty is derived from what the paid row leaves, so lowering a paid row
 * can shrink or zero the free row. After a change the row's Calculation, UpdateSoAndItem and the
 * helper-wide Calculation run in that order to refresh row and order totals. A messenger
 * registration recomputes tax details, NonIdItem wraps inherited string accessors, and OrderFlag
 * is a selectable flag model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace BelraTro.Models;

public partial class NewOrderHelper : BBaseViewModel, IStepper
{
    /// <summary>
    /// Saves the signature as one SIGNATURE document per customer and reference, where the
    /// reference is the Id of the first grid row. A null or empty b64 does nothing. An empty
    /// SalesOrderList makes the index throw, and that error is caught and logged below.
    /// </summary>
    async Task AddSignDocument(string b64)
    {
        try
        {
            if (!string.IsNullOrEmpty(b64))
            {
                var signModel = new SOIDocument();
                // Looks up stored documents by CustomerId and ReferenceId and keeps the first one
                // whose DocumentType is SIGNATURE.
                var getAllSin = MainDefinitions.SOIDocumentDB.GetItemsFromIdOfTwoField("CustomerId", Customer?.Id, "ReferenceId", SalesOrderList[0].Id)?.Where(x => x.DocumentType == (int)SOIDocumentType.SIGNATURE)?.FirstOrDefault();

                // A found record with an ID replaces the fresh model, so SaveItem writes over the
                // existing signature instead of adding a second one.
                if (getAllSin is not null && !string.IsNullOrEmpty(getAllSin.ID))
                {
                    signModel = getAllSin;
                }
                signModel.CustomerId = Customer?.Id;
                signModel.ReferenceId = SalesOrderList[0].Id;
                signModel.DocumentType = (int)SOIDocumentType.SIGNATURE;
                signModel.Name = "";
                signModel.SignatureBase64 = b64;
                // SyncPending 1 flags the record for upload, and IsDeleted 0 brings back a record
                // that was marked deleted.
                signModel.SyncPending = 1;
                signModel.IsDeleted = 0;
                signModel.TimeModified = Radius360XGlobal.FormulateDate();
                signModel.TimeCreated = Radius360XGlobal.FormulateDate();
                // ConvertDates runs only after both timestamps are set, so it works on the new
                // values.
                signModel.ConvertDates();
                MainDefinitions.SOIDocumentDB.SaveItem(signModel);
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, "NewOrderConfirmViewModel", "SaveSignatureExecute");
        }
    }

    /// <summary>
    /// The sender's BindingContext is the grid row. Its AutomationId chooses the field:
    /// QuantityMinusBtn lowers Quantity, SQtyMinusBtn lowers SQty, and any other id lowers
    /// BackOrderQty. Each step subtracts StepQty and stops at zero; with StepQty 1 and Quantity
    /// 0.5, Quantity becomes 0, not -0.5.
    /// </summary>
    async Task QuantityMinusExecute(object sender)
    {
        try
        {
            if ((sender as Microsoft.Maui.Controls.View).BindingContext is NewOrderGridProperty mod)
            {
                if (mod.IsFree == true)
                {
                    // A free row that is taxable can't change unless the client option allows it.
                    // The alert is posted to the main thread and the method returns with nothing
                    // changed.
                    if (mod.Taxable == 1 && !Radius360XGlobal.IsAllow(ClientOptionEnum.FREE_ITEM_ST_CALCULATION))
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            await Shell.Current.DisplayAlert("", "Discounted item, please make it non tax.", "OK");
                        });
                        return;
                    }
                }

                if ((sender as Microsoft.Maui.Controls.View).AutomationId == "QuantityMinusBtn")
                {
                    if (mod.Quantity >= Radius360XGlobal.StepQty)
                    {
                        mod.Quantity -= Radius360XGlobal.StepQty;
                    }
                    else
                    {
                        mod.Quantity = 0;
                    }
                    // For a paid row, the first free row with the same ItemId gets its
                    // availability recomputed from what the paid row now leaves.
                    if (mod.IsFree == false)
                    {
                        ////// reduce free item qty also
                        NewOrderGridProperty? getFreeItem = SalesOrderList.Where(x => x.IsFree == true && x.ItemId == mod.ItemId)?.FirstOrDefault();
                        if (getFreeItem is not null)
                        {
                            // Availability is only shared when the inventory site also matches.
                            if (mod.ItemId == getFreeItem.ItemId && mod.inventorySiteId == getFreeItem.InventorySiteId)
                            {
                                if (mod.RelatedUnitOfMeasureId == getFreeItem.RelatedUnitOfMeasureId)
                                {
                                    // Same unit of measure: plain subtraction, so AvailableQty 10
                                    // with Quantity 4 leaves 6 for the free row.
                                    getFreeItem.AvailableQty = mod.AvailableQty - mod.Quantity;
                                }
                                else
                                {
                                    // Different units: the paid quantity is turned into base units
                                    // and taken from BaseAvailableQty, then the rest is converted
                                    // back with the free row's ratio. For example, 2 at ratio 12
                                    // is 24, 120 - 24 = 96, and 96 / 1 gives 96.
                                    double givenQty = mod.Quantity * mod.UnitOfMeasureRatio;
                                    getFreeItem.AvailableQty = ((mod.BaseAvailableQty - givenQty) / getFreeItem.UnitOfMeasureRatio);
                                }
                                // Only when the free row now asks for more than is available is it
                                // recalculated and passed to UpdateSoAndItem. Otherwise only its
                                // in-memory AvailableQty changes.
                                if (getFreeItem.Quantity > getFreeItem.AvailableQty)
                                {
                                    getFreeItem.AvailableQty = mod.AvailableQty - mod.Quantity;
                                    getFreeItem.Calculation();
                                    UpdateSoAndItem(getFreeItem);
                                }
                            }
                        }
                    }
                }
                else if ((sender as Microsoft.Maui.Controls.View).AutomationId == "SQtyMinusBtn")
                {
                    if (mod.SQty >= Radius360XGlobal.StepQty)
                    {
                        mod.SQty -= Radius360XGlobal.StepQty;
                    }
                    else
                    {
                        mod.SQty = 0;
                    }
                    if (mod.IsFree == false)
                    {
                        //// reduce free item qty also
                        NewOrderGridProperty? getFreeItem = SalesOrderList.Where(x => x.IsFree == true && x.ItemId == mod.ItemId)?.FirstOrDefault();
                        if (getFreeItem is not null)
                        {
                            if (mod.ItemId == getFreeItem.ItemId && mod.inventorySiteId == getFreeItem.InventorySiteId)
                            {
                                // In this branch the free row's availability is worked out from
                                // the paid row's Quantity by plain subtraction.
                                getFreeItem.AvailableQty = mod.AvailableQty - mod.Quantity;
                                if (getFreeItem.Quantity > getFreeItem.AvailableQty)
                                {
                                    getFreeItem.AvailableQty = mod.AvailableQty - mod.Quantity;
                                    getFreeItem.Calculation();
                                    UpdateSoAndItem(getFreeItem);
                                }
                            }
                        }
                    }
                }
                else if (mod.BackOrderQty >= Radius360XGlobal.StepQty)
                {
                    mod.BackOrderQty -= Radius360XGlobal.StepQty;
                }
                else
                {
                    mod.BackOrderQty = 0;
                }
                // Once any of the three fields has changed, the row is recalculated and handed to
                // UpdateSoAndItem before the free-line cleanup below.
                IsValidQuantity = false;
                mod.Calculation();
                UpdateSoAndItem(mod);

                // When the Quantity or SQty button brings a paid row to zero or below, its free
                // lines lose their basis.
                if (mod.IsFree == false && mod.Quantity <= 0)
                {
                    if ((sender as Microsoft.Maui.Controls.View).AutomationId == "QuantityMinusBtn" || (sender as Microsoft.Maui.Controls.View).AutomationId == "SQtyMinusBtn")
                    {
                        ////// checking free items
                        IEnumerable<SalesOrderLineItem> getLineList = MainLib.SalesOrderLineItemDB.GetItemsFromIdOfTwoField("SalesOrderId", mod.Id, "ItemId", mod.ItemId);

                        var getItems = getLineList.Where(x => x.Quantity > 0 && x.IsFree == 0).Any();
                        // Free lines are cleared only when no stored paid line of that item still
                        // has a quantity above zero.
                        if (getItems == false)
                        {
                            ///// find Free item
                            IEnumerable<SalesOrderLineItem> getFreeItemLine = getLineList.Where(x => x.ItemId == mod.ItemId && x.IsFree == 1 && x.Quantity > 0);
                            // Each matching stored free line is set to quantity 0 and saved.
                            // Matching free grid rows are also set to 0 and recalculated, but are
                            // not passed to UpdateSoAndItem.
                            if (getFreeItemLine is not null && getFreeItemLine.Count() > 0)
                            {
                                foreach (SalesOrderLineItem line in getFreeItemLine)
                                {
                                    line.Quantity = 0;

                                    MainLib.SalesOrderLineItemDB.SaveItem(line);
                                }
                                IEnumerable<NewOrderGridProperty>? getFreeItems = SalesOrderList.Where(x => x.ItemId == mod.ItemId && x.IsFree == true && x.Quantity > 0);
                                if (getFreeItems is not null && getFreeItems.Count() > 0)
                                {
                                    foreach (var gp in getFreeItems)
                                    {
                                        gp.Quantity = 0;
                                        gp.Calculation();
                                    }
                                }
                            }
                        }
                    }
                }
                if (FamilyAutomationEnabled)
                {
                    UpdateFamilyAutomationItems(mod);
                }
                // Order totals are refreshed last, after every row change, and then the credit
                // limit is checked.
                Calculation();
                CheckCreditLimit(2);
            }
        }
        catch (Exception ex)
        {
            // Any error is logged with the declaring type and method name and is not rethrown.
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Works as a toggle for the button on a row. On a free row it deletes that row after the user
    /// confirms. On a paid row it adds a free row for the same item just below it.
    /// </summary>
    async void BulkDiscountRemove(object sender)
    {
        try
        {
            if ((sender as Button).BindingContext is NewOrderGridProperty mod)
            {
                if (mod.IsFree)
                {
                    bool response = await Shell.Current.DisplayAlert("Alert!", $"Are you sure, you want to delete bulk discount item - {mod.Name}?", "Yes", "No");
                    if (response)
                    {
                        // The stored line is deleted by its SalesOrderLineItemId first, then the
                        // grid row is removed, and the button colour on the paid rows of that item
                        // is reset.
                        objRadius360XQuery.DeletesalesOrderLineItemById(mod.SalesOrderLineItemId);
                        SalesOrderList.Remove(mod);
                        foreach (var item in SalesOrderList.Where(x => x.ItemId == mod.ItemId && !x.IsFree))
                        {
                            item.FreeBackgroundColor = Color.FromArgb("#0B73BA");
                        }

                        OnPropertyChanged(nameof(SalesOrderList));
                        // Finds the customer's order with Stage "0" and rewrites its stored total
                        // using ST and the tax group rate before the on-screen totals are
                        // recalculated.
                        SalesOrder so = MainLib.SalesOrderDB.GetItemsFromIdOfTwoField("CustomerId", Customer?.Id, "Stage", "0")?.FirstOrDefault();
                        if (so is not null && !string.IsNullOrEmpty(so.ID))
                        {
                            objRadius360XQuery.UpdateSalesOrderTotalAmount(so, ST, GetSalesTaxGroupRate());
                        }
                        Calculation();
                        await Task.Delay(1000);
                    }
                }
                else
                {
                    // Adding needs the ALLOW_IS_FREE_ITEM client option and a nonzero paid
                    // quantity. Each failed check shows an alert and stops.
                    if (!Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_FREE_ITEM))
                    {
                        await Shell.Current.DisplayAlert("", "Not allowed.", "OK");
                        return;
                    }
                    if (mod.Quantity == 0)
                    {
                        await Shell.Current.DisplayAlert("", "Please enter the quantity first.", "OK");
                        return;
                    }
                    NewOrderGridProperty op = new NewOrderGridProperty();
                    var getItemExit = MainLib.SalesOrderLineItemDB.GetItemsFromIdOfTwoField("SalesOrderId", mod.Id, "ItemId", mod.ItemId);
                    // Looks for a free line already stored for this order and item.
                    var getFreeItem = getItemExit.Where(x => x.IsFree == 1)?.FirstOrDefault();
                    // Outside the confirm view model, any stored free line blocks adding. In the
                    // confirm view model only a free line with quantity above zero blocks it, so a
                    // line that was zeroed can be added again.
                    if (!IsConfirmVM)
                    {
                        if (getFreeItem?.IsFree == 1)
                        {
                            await Shell.Current.DisplayAlert("Alert!", $"Bulk discount item - {mod.Name} already added.", "Ok");
                            return;
                        }
                    }
                    else
                    {
                        if (getFreeItem?.IsFree == 1 && getFreeItem is not null && getFreeItem.Quantity > 0)
                        {
                            await Shell.Current.DisplayAlert("Alert!", $"Bulk discount item - {mod.Name} already added.", "Ok");
                            return;
                        }
                    }

                    (sender as Button).BackgroundColor = Colors.Gray;

                    // Stored now, so the new row can be inserted just after the paid row.
                    var currentIndex = SalesOrderList.IndexOf(mod);
                    // A stored free line's ID is reused when one exists, so the new row points at
                    // that line. Otherwise a new GUID is issued.
                    op.SalesOrderLineItemId = getFreeItem == null ? Guid.NewGuid().ToString() : getFreeItem.ID;
                    op.IsFree = true;
                    op.Free = "Delete";
                    op.FreeBackgroundColor = Color.FromArgb("#0B73BA");
                    op.Column1 = mod.Column1;
                    op.SalesOrderId = mod.SalesOrderId;
                    // Id carries the value that the lookups above query as SalesOrderId, so this
                    // row is found with the paid row's order.
                    op.Id = mod.Id;
                    op.SalesPrice = 0;
                    op.RowColorStatus = 2;
                    op.TextColor = mod.TextColor;
                    op.ItemId = mod.ItemId;
                    op.TypeId = mod.TypeId;
                    op.Name = mod.Name;
                    op.InventorySiteIdentifier = mod.InventorySiteIdentifier;
                    op.FullName = mod.FullName;
                    op.FullName = mod.FullName;
                    op.Description = mod.Description;
                    op.UnitOfMeasureId = mod.UnitOfMeasureId;
                    op.UnitOfMeasureRatio = mod.UnitOfMeasureRatio;
                    op.RelatedUnitOfMeasureId = mod.RelatedUnitOfMeasureId;
                    op.PriceLevelName = mod.PriceLevelName;
                    op.PriceLevelId = mod.PriceLevelId;
                    // The free row's availability is what the paid row leaves: AvailableQty 10
                    // with Quantity 4 gives 6, and the free quantity starts at 1. If the result is
                    // 0 or less, Quantity is not set here.
                    op.AvailableQty = mod.AvailableQty - mod.Quantity;
                    if (op.AvailableQty > 0)
                    {
                        op.Quantity = 1;
                    }
                    op.TotalAvailableQty = mod.TotalAvailableQty;
                    op.BaseAvailableQty = mod.BaseAvailableQty;
                    op.QuantityOnPurchaseOrders = mod.QuantityOnPurchaseOrders;
                    // A free row is always non-taxable, and its rate, amount and discount price
                    // are zero.
                    op.TaxableText = "Non";
                    op.Taxable = 0;
                    op.Rate = 0;
                    op.Amount = 0;
                    op.DiscountPrice = 0;
                    op.PrefVendor = mod.PrefVendor;
                    op.BackOrderQty = 0;
                    op.BackQtyResposeNote = "";
                    op.InventorySite = mod.InventorySite;
                    op.InventorySiteId = mod.InventorySiteId;
                    op.SalesPrice = mod.SalesPrice;
                    op.Column5 = mod.Column5;
                    op.Column8 = mod.Column8;
                    op.Column13 = mod.Column13;
                    op.Column14 = mod.Column14;
                    op.TimeModified = mod.TimeModified;
                    // Family fields are copied only when family automation is on, which matches
                    // the update done in QuantityMinusExecute.
                    if (FamilyAutomationEnabled)
                    {
                        op.FamilyCode = mod.FamilyCode;
                        op.SPrice = mod.SPrice;
                        op.SQty = mod.SQty;
                    }
                    // If mod is not in the list, IndexOf returns -1 and the row is inserted at the
                    // top.
                    SalesOrderList.Insert(currentIndex + 1, op);
                    OnPropertyChanged(nameof(SalesOrderList));
                    // Order: the row computes its own values, its availability change is applied,
                    // it is saved through UpdateSoAndItem, and then order totals are refreshed.
                    op.Calculation();
                    op.AvailableQtyOrgChanged();
                    UpdateSoAndItem(op);
                    Calculation();

                    await Task.Delay(500);
                }
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }




    /// <summary>
    /// Unregistering first keeps a second call from registering the same recipient twice, which
    /// WeakReferenceMessenger rejects with an exception. The recipient is the string "Close" itself
    /// and the message type is string, so any string message sent through the default messenger
    /// runs TaxDetailCalculation. The tax details are also computed once right away.
    /// </summary>
    private async Task RegisterMessengers()
    {
        try
        {
            WeakReferenceMessenger.Default.Unregister<string>("Close");
            WeakReferenceMessenger.Default.Register<string>("Close", (m, e) =>
            {
                TaxDetailCalculation();
            });
            TaxDetailCalculation();
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }
}

/// <summary>
/// Makes the inherited string value accessors public through virtual methods that pass straight to
/// SetStringValueInh and GetStringValueInh, so a subclass can override either side.
/// </summary>
public class NonIdItem: GenericItemBase
{
    /// <summary>
    /// Adds nothing beyond the base constructor.
    /// </summary>
    public NonIdItem( )
        :base()
    {

    }

    public virtual void SetStringValue(string sName, string sValue)
    {
        SetStringValueInh(sName, sValue);
    }

    public virtual string GetStringValue(string sName)
    {
        return GetStringValueInh(sName);
    }
}

/// <summary>
/// OrderFlag view model class
/// </summary>
public partial class OrderFlag : ObservableObject
{
    /// <summary>
    /// Flag index
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// Flag text
    /// </summary>
    public string FlagText { get; set; }

    /// <summary>
    /// Unique code
    /// </summary>
    public string UniqueCode { get; set; }

    /// <summary>
    /// Is selected
    /// </summary>
    [ObservableProperty]
    public bool isSelected;

    /// <summary>
    /// color text
    /// </summary>
    public Color Text_Color { get; set; } = Color.FromArgb("#0B73BA");
}
