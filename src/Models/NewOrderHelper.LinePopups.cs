/*
 * Handles the per-line actions of the order grid: each handler takes the tapped view, reads the
 * NewOrderGridProperty line from its BindingContext, and then either shows a popup or steps a
 * quantity. Results from the site, price and unit popups are copied onto the line. When the line
 * is a paid one, the first free line in SalesOrderList with the same ItemId gets its available
 * quantity recomputed from what the paid line leaves over. Most paths that change a line end in
 * the same order: the line's Calculation, UpdateSoAndItem to store it, the helper's own
 * Calculation, and then CheckCreditLimit after price, unit and quantity changes. Under family
 * automation a line's quantity is Quantity whole groups of ItemCount plus SQty remaining units.
 */
using CommunityToolkit.Maui.Views;
using BelraTro.PopUpPages;
using System.Reflection;
using BelraTro.Services;
using Microsoft.Maui.ApplicationModel;
namespace BelraTro.Models
{
    public partial class NewOrderHelper : BBaseViewModel, IStepper
    {
        /// <summary>
        /// Shows the product description popup for the tapped line and ignores whatever it returns,
        /// so nothing on the line changes here.
        /// </summary>
        public async void OpenSelectionPopup(object sender)
        {
            // A sender that is not a View bound to a NewOrderGridProperty makes the handler do
            // nothing.
            if (sender is View view && view.BindingContext is NewOrderGridProperty mod)
            {
                var page = Microsoft.Maui.Controls.Application.Current.MainPage;
                await page.ShowPopupAsync(new ProductDescriptionPopup(mod));
            }
        }
        public async void OpenInventorySitePopup(object sender)
        {
            Page mdp = Microsoft.Maui.Controls.Application.Current.MainPage;
            if (sender is View view && view.BindingContext is NewOrderGridProperty mod)
            {
                // A dismissed popup or any result that is not an InventorySiteMod leaves the line
                // untouched; only a chosen site is applied.
                var result = await mdp.ShowPopupAsync(new InventorySitePopup(mod));

                if (result != null && result is InventorySiteMod temp)
                {
                    mod.InventorySite = temp.InventorySiteName;
                    mod.AvailableQty = temp.AvailableQty;
                    // Base availability is kept in the smallest unit so it can be re-expressed in
                    // any other unit later, e.g. 4 available at a ratio of 6 gives 24 base units.
                    mod.BaseAvailableQty = temp.AvailableQty * mod.UnitOfMeasureRatio;
                    mod.TotalAvailableQty = temp.AvailableQty;
                    mod.InventorySiteId = temp.InventorySiteId;

                    // With family automation the ordered amount is Quantity groups plus SQty
                    // units, so both parts are refitted to the new site's stock.
                    if (this.FamilyAutomationEnabled)
                    {
                        // Example: Quantity 3, ItemCount 12, SQty 5 asks for 41 units; with
                        // AvailableQty 30 this becomes Quantity floor(30/12) = 2 and SQty 30 % 12
                        // = 6. Stock of zero or less sets both to 0.
                        if ((mod.Quantity * mod.ItemCount) + mod.SQty > mod.AvailableQty)
                        {
                            mod.Quantity =
                                mod.AvailableQty > 0 ?
                                Math.Floor(mod.AvailableQty / mod.ItemCount) : 0;
                            mod.SQty =
                                mod.AvailableQty > 0 ?
                                Math.Round(mod.AvailableQty % mod.ItemCount) : 0;
                        }
                    }
                    else
                    {
                        // Without family automation only Quantity is compared, and it is lowered
                        // to the stock, or to 0 when the stock is zero or negative.
                        if (mod.Quantity > mod.AvailableQty)
                        {
                            mod.Quantity = mod.AvailableQty > 0 ? mod.AvailableQty : 0;
                        }
                    }
                    // A paid line carries its site choice over to its free line, because both draw
                    // on the same stock.
                    if (!mod.IsFree)
                    {
                        var freeItemGridMod = this.SalesOrderList.Where(x => x.IsFree && x.ItemId == mod.ItemId).FirstOrDefault();
                        if (freeItemGridMod != null)
                        {
                            freeItemGridMod.TotalAvailableQty = temp.AvailableQty;
                            freeItemGridMod.InventorySite = mod.InventorySite;
                            freeItemGridMod.InventorySiteId = mod.InventorySiteId;
                            // When both lines use the same related unit, the free line can use
                            // what the paid line leaves. When they differ, the leftover is worked
                            // out in base units and divided by the free line's ratio, e.g. base 24
                            // minus 2 × 6 = 12, and a free ratio of 1 gives 12.
                            if (mod.RelatedUnitOfMeasureId == freeItemGridMod.RelatedUnitOfMeasureId)
                            {
                                freeItemGridMod.AvailableQty = mod.AvailableQty - mod.Quantity;
                            }
                            else
                            {
                                var convertBaseQty1 = mod.Quantity * mod.UnitOfMeasureRatio;
                                freeItemGridMod.AvailableQty = (mod.BaseAvailableQty - convertBaseQty1) / freeItemGridMod.UnitOfMeasureRatio;
                            }
                            // The free line is recalculated and stored only when its quantity had
                            // to be cut, and a negative leftover is floored at 0.
                            if (freeItemGridMod.Quantity > freeItemGridMod.AvailableQty)
                            {
                                freeItemGridMod.Quantity = freeItemGridMod.AvailableQty;
                                if (freeItemGridMod.Quantity < 0)
                                {
                                    freeItemGridMod.Quantity = 0;
                                }
                                freeItemGridMod.Calculation();
                                this.UpdateSoAndItem(freeItemGridMod);
                            }
                        }
                    }

                    // The edited line is recalculated and stored before the order-level
                    // Calculation so the order totals include its new amount.
                    mod.Calculation();
                    this.UpdateSoAndItem(mod);
                    this.Calculation();
                }

            }
        }
        public async void OpenPricePopup(object sender)
        {
            Page mdp = Microsoft.Maui.Controls.Application.Current.MainPage;
            if (sender is View view && view.BindingContext is NewOrderGridProperty mod)
            {
                var result = await mdp.ShowPopupAsync(new PriceListPopUp(mod));
                // The popup returns either a PriceLevelPerItemModel for a chosen price or the
                // string "OverridePriceCleared". The string is checked first so it never takes the
                // price branch.
                if (result != null && !result.Equals("OverridePriceCleared") && result is PriceLevelPerItemModel temp)
                {
                    mod.ActualRate = temp.CustomPrice;
                    mod.Column8 = temp.PriceLavelPrice;
                    mod.PriceLevelName = temp.PriceLavelName;
                    mod.Rate = temp.CustomPrice;
                    mod.PriceLevelId = temp.PriceLevelId;

                    // With manual price selection on, the single-unit price is derived from the
                    // group rate, e.g. Rate 24 with ItemCount 12 gives SPrice 2. The line is
                    // flagged as manual and coloured dark orange; otherwise the popup's SPrice is
                    // taken.
                    if (this.FamilyAutomationEnabled)
                    {
                        if (this.manualPriceSelectionEnabled)
                        {
                            mod.IsManualPricing = true;
                            mod.SPrice = mod.Rate / mod.ItemCount;
                            mod.TextColor = Colors.DarkOrange;
                        }
                        else
                        {
                            mod.SPrice = temp.SPrice;
                        }
                    }
                    // GetItemPriceByCustomer is passed true here, while the unit popup passes
                    // false. It runs before Calculation, so the totals use whatever it leaves on
                    // the line.
                    GetItemPriceByCustomer(mod, true);
                    mod.Calculation();
                    UpdateSoAndItem(mod);
                    Calculation();
                    this.CheckCreditLimit();
                }
                else if (result != null && result.Equals("OverridePriceCleared"))
                {
                    // Clearing the override restores black text and reprices the family from the
                    // summed Quantity of every line sharing this FamilyCode. This line itself gets
                    // no line Calculation or UpdateSoAndItem in this branch.
                    mod.TextColor = Colors.Black;
                    double totalQty = this.SalesOrderList.Where(x => x.FamilyCode == mod.FamilyCode).Sum(x => x.Quantity);
                    this.UpdateIndividualFamilyItemPrices(mod, totalQty, true);
                    this.Calculation();
                    // Raises the change notification for SalesOrderList so bindings on the grid
                    // re-read the list.
                    OnPropertyChanged("SalesOrderList");
                }
            }
        }

        public async void OpenUomPopup(object sender)
        {
            Page mdp = Microsoft.Maui.Controls.Application.Current.MainPage;
            if (sender is View view && view.BindingContext is NewOrderGridProperty mod)
            {
                var result = await mdp.ShowPopupAsync(new UnitOfMeasurePopup(mod));
                if (result != null && result is UomMod temp)
                {
                    mod.Column5 = temp.UnitName;
                    mod.RelatedUnitOfMeasureId = temp.RelatedUnitId;
                    mod.UnitOfMeasureId = temp.Id;
                    mod.UnitOfMeasureRatio = temp.Ratio;
                    // A ConvertedType of "Qty" means the popup converted the quantity too. The
                    // quantity is replaced and availability is re-expressed in the new unit, e.g.
                    // base 24 at ratio 6 gives 4. Any other type only replaces the rate.
                    if (temp.ConvertedType == "Qty")
                    {
                        mod.Quantity = temp.ConvertedQty;
                        if (!mod.IsFree)
                        {
                            // Free lines keep their own rate when their unit changes.
                            mod.Rate = temp.ConvertedRate;
                        }
                        mod.AvailableQty = mod.BaseAvailableQty / temp.Ratio;
                        mod.TotalAvailableQty = mod.BaseAvailableQty;
                        var qty = mod.Quantity;
                        // The site check receives the quantity as text and a null customer id when
                        // no customer is set.
                        Radius360XGlobal.CheckQtyItemSites(qty.ToString(), Customer?.Id, mod, objRadius360XQuery);
                    }
                    else
                    {
                        mod.Rate = temp.ConvertedRate;
                    }

                    if (!mod.IsFree)
                    {
                        var freeItemGridMod = this.SalesOrderList.Where(x => x.IsFree && x.ItemId == mod.ItemId).FirstOrDefault();
                        if (freeItemGridMod != null)
                        {
                            // The free line is only adjusted when it shares the paid line's site;
                            // the ItemId test repeats the filter above.
                            if (mod.inventorySiteId == freeItemGridMod.InventorySiteId && freeItemGridMod.ItemId == mod.ItemId)
                            {
                                if (mod.RelatedUnitOfMeasureId == freeItemGridMod.RelatedUnitOfMeasureId)
                                {
                                    freeItemGridMod.AvailableQty = mod.AvailableQty - mod.Quantity;
                                }
                                else
                                {
                                    var convertBaseQty1 = mod.Quantity * mod.UnitOfMeasureRatio;
                                    freeItemGridMod.AvailableQty = (mod.BaseAvailableQty - convertBaseQty1) / freeItemGridMod.UnitOfMeasureRatio;
                                }
                                // Unlike the site popup, the free line's total availability here
                                // is the paid line's base stock divided by the free line's ratio.
                                freeItemGridMod.TotalAvailableQty = mod.BaseAvailableQty / freeItemGridMod.UnitOfMeasureRatio;
                                if (freeItemGridMod.Quantity > freeItemGridMod.AvailableQty)
                                {
                                    freeItemGridMod.Quantity = freeItemGridMod.AvailableQty;
                                    freeItemGridMod.Calculation();
                                    this.UpdateSoAndItem(freeItemGridMod);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A free line takes its availability from the first paid line of the same
                        // item, e.g. paid AvailableQty 10 with Quantity 4 in the same unit leaves
                        // 6.
                        var paidItemGridMod = this.SalesOrderList.Where(x => !x.IsFree && x.ItemId == mod.ItemId).FirstOrDefault();
                        if (paidItemGridMod != null)
                        {
                            if (mod.RelatedUnitOfMeasureId == paidItemGridMod.RelatedUnitOfMeasureId)
                            {
                                mod.AvailableQty = paidItemGridMod.AvailableQty - paidItemGridMod.Quantity;
                            }
                            else
                            {
                                var convertBaseQty1 = paidItemGridMod.Quantity * paidItemGridMod.UnitOfMeasureRatio;
                                mod.AvailableQty = (paidItemGridMod.BaseAvailableQty - convertBaseQty1) / mod.UnitOfMeasureRatio;
                            }
                            mod.TotalAvailableQty = paidItemGridMod.BaseAvailableQty / mod.UnitOfMeasureRatio;
                            if (mod.Quantity > mod.AvailableQty)
                            {
                                mod.Quantity = mod.AvailableQty;
                            }
                        }
                    }
                    // The price column is rebuilt from the level name and the possibly converted
                    // rate, e.g. "Retail" and 4.5 give "Retail- $4.5".
                    mod.Column8 = "" + mod.PriceLevelName + "- $" + mod.Rate + "";
                    GetItemPriceByCustomer(mod, false);
                    mod.Calculation();
                    UpdateSoAndItem(mod);
                    Calculation();
                    CheckCreditLimit();
                }
            }
        }

        public ContentPage ContentPageToShow { get; set; }
        /// <summary>
        /// Steps one quantity of the tapped line by Radius360XGlobal.StepQty, picking the field
        /// from the button's AutomationId. Any error is logged and not rethrown.
        /// </summary>
        public async void IncDecQty(object sender)
        {
            try
            {
                if (sender is View element && element.BindingContext is NewOrderGridProperty mod)
                {
                    string limitPerItem = "";
                    // Both plus buttons share these checks, and limitPerItem is only read for
                    // them, so for any other button it stays empty.
                    if (((View)sender)?.AutomationId == "QuantityPlusBtn" || ((View)sender)?.AutomationId == "SQtyPlusBtn")
                    {
                        // A free line that is taxable is refused unless the client option for
                        // free-item tax calculation is on. The alert is posted to the main thread
                        // and the method returns without waiting for it.
                        if (mod.IsFree && mod.Taxable == 1 && !Radius360XGlobal.IsAllow(ClientOptionEnum.FREE_ITEM_ST_CALCULATION))
                        {
                            MainThread.BeginInvokeOnMainThread(async () =>
                            {
                                await ((Page)Microsoft.Maui.Controls.Shell.Current).DisplayAlert("", "Discounted item, please make it non tax.", "OK");
                            });
                            return;
                        }
                        else
                        {
                            // Reads the stored rows matching SalesOrderId = mod.Id and this
                            // ItemId, keeping the paid ones. All() is true on an empty set, so a
                            // free line with no stored paid rows is also refused.
                            var freeItms = MainLib.SalesOrderLineItemDB.GetItemsFromIdOfTwoField("SalesOrderId", mod.Id, "ItemId", mod.ItemId).Where(x => x.IsFree == 0);
                            if (freeItms.All(x => x.Quantity == 0) && mod.IsFree)
                            {
                                MainThread.BeginInvokeOnMainThread(async () =>
                                {
                                    await ((Page)Microsoft.Maui.Controls.Shell.Current).DisplayAlert("Alert!", "Bulk discount item, please enter quantity on " + mod.Name + ".", "Ok");
                                });
                                return;
                            }
                        }
                        limitPerItem = Radius360XGlobal.GetClientOptionData(ClientOptionEnum.FREE_ITEM_QTY_LIMIT);
                    }

                    if (((View)sender)?.AutomationId == "QuantityPlusBtn")
                    {
                        if (!string.IsNullOrWhiteSpace(limitPerItem) && mod.IsFree)
                        {
                            int qtyLimitPerItem = 0;
                            // If the option text does not parse, the limit stays 0, so a free
                            // line's Quantity is then held at 0.
                            int.TryParse(limitPerItem, out qtyLimitPerItem);
                            // The free quantity is stepped first and then capped, e.g. limit 5,
                            // Quantity 4.5 and step 1 gives 5.5, which is cut to 5.
                            mod.Quantity = mod.Quantity + Radius360XGlobal.StepQty;
                            if (mod.Quantity >= qtyLimitPerItem)
                            {
                                mod.Quantity = qtyLimitPerItem;
                            }
                        }
                        else
                        {
                            mod.Quantity = mod.Quantity + Radius360XGlobal.StepQty;
                        }

                        Radius360XGlobal.CheckQtyItemSites(mod.Quantity.ToString(), Customer?.Id, mod, objRadius360XQuery);
                        if (!mod.IsFree)  // if the main item changed then free item also changed 
                        {
                            var freeItemGridMod = this.SalesOrderList.Where(x => x.IsFree && x.ItemId == mod.ItemId).FirstOrDefault();
                            if (freeItemGridMod != null)
                            {
                                if (mod.inventorySiteId == freeItemGridMod.InventorySiteId && freeItemGridMod.ItemId == mod.ItemId)
                                {
                                    // Here the free line's availability is the paid line's
                                    // leftover, converted when the units differ.
                                    if (mod.RelatedUnitOfMeasureId == freeItemGridMod.RelatedUnitOfMeasureId)
                                    {
                                        freeItemGridMod.AvailableQty = mod.AvailableQty - mod.Quantity;
                                    }
                                    else
                                    {
                                        var convertBaseQty1 = mod.Quantity * mod.UnitOfMeasureRatio;
                                        freeItemGridMod.AvailableQty = (mod.BaseAvailableQty - convertBaseQty1) / freeItemGridMod.UnitOfMeasureRatio;
                                    }
                                    if (freeItemGridMod.Quantity > freeItemGridMod.AvailableQty)
                                    {
                                        freeItemGridMod.Quantity = freeItemGridMod.AvailableQty;
                                        if (freeItemGridMod.Quantity < 0)
                                        {
                                            freeItemGridMod.Quantity = 0;
                                        }
                                        freeItemGridMod.Calculation();
                                        this.UpdateSoAndItem(freeItemGridMod);
                                    }
                                }
                            }
                        }
                    }
                    else if (((View)sender)?.AutomationId == "SQtyPlusBtn")
                    {
                        // With a limit set on a free line, this button leaves SQty unchanged; it
                        // only lowers Quantity to the limit once Quantity has reached it.
                        if (!string.IsNullOrWhiteSpace(limitPerItem) && mod.IsFree)
                        {
                            int qtyLimitPerItem = 0;
                            int.TryParse(limitPerItem, out qtyLimitPerItem);
                            if (mod.Quantity >= qtyLimitPerItem)
                            {
                                mod.Quantity = qtyLimitPerItem;
                            }
                        }
                        else
                        {
                            mod.SQty = mod.SQty + Radius360XGlobal.StepQty;
                            // Whole groups roll over into Quantity, e.g. ItemCount 12, Quantity 2
                            // and SQty 11 + 1 = 12 gives Quantity 3 and SQty 0. The ItemCount > 0
                            // guard keeps the division and modulo off zero.
                            if (mod.ItemCount > 0 && mod.SQty >= mod.ItemCount)
                            {
                                mod.Quantity = Math.Round(mod.Quantity + Math.Floor(mod.SQty / mod.ItemCount));
                                mod.SQty = Math.Round(mod.SQty % mod.ItemCount); // Retain remaining fractional value
                            }
                        }

                        Radius360XGlobal.CheckQtyItemSites(mod.Quantity.ToString(), Customer?.Id, mod, objRadius360XQuery);
                        if (!mod.IsFree)
                        {
                            var freeItemGridMod = this.SalesOrderList.Where(x => x.IsFree && x.ItemId == mod.ItemId).FirstOrDefault();
                            if (freeItemGridMod != null)
                            {
                                if (mod.inventorySiteId == freeItemGridMod.InventorySiteId && freeItemGridMod.ItemId == mod.ItemId)
                                {
                                    if (mod.RelatedUnitOfMeasureId == freeItemGridMod.RelatedUnitOfMeasureId)
                                    {
                                        freeItemGridMod.AvailableQty = mod.AvailableQty - mod.Quantity;
                                    }
                                    else
                                    {
                                        var convertBaseQty1 = mod.Quantity * mod.UnitOfMeasureRatio;
                                        freeItemGridMod.AvailableQty = (mod.BaseAvailableQty - convertBaseQty1) / freeItemGridMod.UnitOfMeasureRatio;
                                    }
                                    // As with the main quantity button, the free line is cut to
                                    // the leftover and floored at 0, e.g. a leftover of −2 gives
                                    // 0, and it is stored only when cut.
                                    if (freeItemGridMod.Quantity > freeItemGridMod.AvailableQty)
                                    {
                                        freeItemGridMod.Quantity = freeItemGridMod.AvailableQty;
                                        if (freeItemGridMod.Quantity < 0)
                                        {
                                            freeItemGridMod.Quantity = 0;
                                        }
                                        freeItemGridMod.Calculation();
                                        this.UpdateSoAndItem(freeItemGridMod);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other button steps the back-order quantity, with no site check and
                        // no free-line update.
                        mod.BackOrderQty = mod.BackOrderQty + Radius360XGlobal.StepQty;
                    }
                    IsValidQuantity = false;

                    // The line is stored before the family update, and the order totals and credit
                    // check run last, so they see all earlier changes.
                    mod.Calculation();
                    this.UpdateSoAndItem(mod);
                    if (this.FamilyAutomationEnabled)
                    {
                        this.UpdateFamilyAutomationItems(mod);
                    }
                    this.Calculation();
                    this.CheckCreditLimit();
                }
            }
            catch (Exception ex)
            {
                // The error is logged with the declaring type's name and this method's name; the
                // tap then ends with no message to the user.
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
