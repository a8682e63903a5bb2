/*
 * Prices sales-order lines and uploads locally pending records for the new-order screen model. A
 * line is normally priced by GetItemPriceByCustomer, which uses the customer's last sold price
 * when history exists and otherwise falls back to SetPrices; when family automation is on,
 * UpdateFamilyAutomationItems instead re-tiers every line sharing a FamilyCode from the family's
 * combined quantity. Each pricing path writes the rate, price level, display text and colour onto
 * the line and ends by recalculating it. Tap, checkbox and plus/minus handlers route the user's
 * actions to popups, the selected-lines list and totals, and CheckCreditLimit sets the flags and
 * colours the confirm view shows. The private Send methods all push every row whose SyncPending is
 * 1 for one table and clear that flag for each ID the server returns.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using BelraTro.PopUpPages;
using Application = Microsoft.Maui.Controls.Application;
using Color = Microsoft.Maui.Graphics.Color;
using Microsoft.AppCenter.Crashes; 
using CommunityToolkit.Maui.Alerts;
using BelraTro.Services;
using System.Collections;
using System;

namespace BelraTro.Models
{
	public partial class NewOrderHelper : BBaseViewModel, IStepper
    {
        #region Functions Use In C#

       /// <summary>
       /// Updates the family automation items based on the specified item.
       /// </summary>
       /// <param name="mod">The item for which to update the family automation items.</param>
        public void UpdateFamilyAutomationItems(NewOrderGridProperty mod)
        {
            // Without family automation this method does nothing, so lines keep whatever tier they
            // were already given.
            if (FamilyAutomationEnabled)
            {
                // Family pricing is chosen from the combined quantity of every line in the same
                // family, not from the edited line alone, so all lines sharing mod's FamilyCode
                // are collected first.
                ObservableCollection<NewOrderGridProperty> FamilyList = SalesOrderList.Where(x => x.FamilyCode == mod.FamilyCode).ToObservableCollection();
                if (FamilyList.Any())
                {
                    // Worked example: two lines of one family with quantities 4 and 6 give a total
                    // of 10, and that same 10 is passed for each line so both land on the tier for
                    // 10 units.
                    double totalFamilyQty = FamilyList.Sum(x => x.Quantity);
                    foreach (NewOrderGridProperty item in FamilyList)
                    {
                        UpdateIndividualFamilyItemPrices(item, totalFamilyQty);
                    }
                    // Raised once after the loop, so the grid refreshes a single time however many
                    // family lines were re-priced.
                    OnPropertyChanged("SalesOrderList");
                }
            }

        }

       /// <summary>
       /// Updates the prices of an individual family item based on the total family quantity.
       /// </summary>
       /// <param name="item">The family item to update.</param>
       /// <param name="totalFamilyQty">The total quantity of the family.</param>
       /// <param name="reassignPrices">Indicates whether to reassign the prices.</param>
        public void UpdateIndividualFamilyItemPrices(NewOrderGridProperty item,double totalFamilyQty,bool reassignPrices = false)
        {
            // Lines the user priced by hand are left untouched; only automatically priced lines
            // move between tiers.
            if (!item.IsManualPricing)
            {
                // The query gets the line's item, base price, current level, SPrice, the family
                // total and the line's ItemCount, and only its first row is used as the tier for
                // this quantity.
                PriceLevelPerItemModel PriceList = objRadius360XQuery.GetPriceLevelPerItemByFamily(item.ItemId, item.SalesPrice, item.PriceLevelId, item.SPrice, totalFamilyQty, item.ItemCount).FirstOrDefault();

                // An empty result leaves the line exactly as it was.
                if (PriceList != null)
                {
                    // Re-pricing happens only when the tier actually changes or the caller forces
                    // it through reassignPrices, which keeps UpdateSoAndItem from running on lines
                    // whose price did not move.
                    if (item.PriceLevelId != PriceList.PriceLevelId || reassignPrices)
                    {
                        // The display text takes the form "<tier name>- $<price>", and the same
                        // text is stored as the line's price level name.
                        item.Column8 = PriceList.Name + "- $" + PriceList.CustomPrice.ToString();
                        item.PriceLevelName = item.Column8;
                        item.Rate = PriceList.CustomPrice;
                        item.PriceLevelId = PriceList.PriceLevelId;
                        item.SPrice = PriceList.SPrice;
                        // Amount adds the main quantity at Rate and the SQty at SPrice; for
                        // example Quantity 3 at Rate 2.5 plus SQty 2 at SPrice 1 gives 7.5 + 2 =
                        // 9.5.
                        item.Amount = (item.Quantity * item.Rate) + (item.SQty * item.SPrice);
                        // Pushes the re-priced line on through UpdateSoAndItem once its new values
                        // are set.
                        UpdateSoAndItem(item);
                    }
                }
            }
        }
        #endregion

        #region Actions

        /// <summary>
        /// Handles the CheckedChanged event of the CheckBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        internal void CheckBox_CheckedChanged(object sender)
		{
			try
			{
				// The tapped checkbox's BindingContext is the grid line; other binding contexts
				// are ignored.
				NewOrderGridProperty mod = ((View)sender).BindingContext as NewOrderGridProperty;
                if (mod != null)
                {
                    // IsSelectItem already holds the new checked state when this runs, so it
                    // decides whether the line joins or leaves the selected list.
                    if (mod.IsSelectItem)
                    {
                        SalesOrderCheckBoxList.Add(mod);
                    }
                    else
                    {
                        // Removal matches on SalesOrderLineItemId rather than on the object
                        // itself, so a different instance standing for the same line is still
                        // removed.
                        var itemToRemove = SalesOrderCheckBoxList.FirstOrDefault(x => x.SalesOrderLineItemId == mod.SalesOrderLineItemId);
                        SalesOrderCheckBoxList.Remove(itemToRemove);
                    }
                }
            }
			catch (Exception ex)
			{
                // Failures are logged with the declaring type and method name found by reflection,
                // and the event is swallowed.
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
			}
		}

       /// <summary>
       /// Retrieves the item price by customer.
       /// </summary>
       /// <param name="sOrderLineItem">The sales order line item.</param>
       /// <param name="isPriceChenged">Indicates whether the price has changed.</param>
        public void GetItemPriceByCustomer(NewOrderGridProperty sOrderLineItem, bool isPriceChenged = false)
        {
            try
            {
                // Free lines skip the customer's price history and go straight to SetPrices.
                if (sOrderLineItem.IsFree == false)
                {
                    // An order type whose Id is "2" is also priced by SetPrices instead of from
                    // the customer's history.
                    if (OrderType?.Id != "2")
                    {
                        List<CustomerPriceMod> objCustomerPriceList = null;
                        // History prices are only looked up when the client option
                        // CUSTOMER_ORDER_HISTORY is on; otherwise the list stays null and
                        // SetPrices is used.
                        if (Radius360XGlobal.IsAllow(ClientOptionEnum.CUSTOMER_ORDER_HISTORY))
                        {
                            // The lookup is keyed on customer, current sales rep, item, price
                            // level and unit of measure.
                            objCustomerPriceList = objRadius360XQuery.GetCustomerPriceList(Customer?.Id, objRadius360XQuery?.GetSalesRep()?.ID, sOrderLineItem.ItemId, sOrderLineItem.PriceLevelId, sOrderLineItem.UnitOfMeasureId, "", 1).ToList();
                        }

                        // With at least one history row, the first row supplies the price level
                        // and, when the line has no rate yet, the last sold price.
                        if (objCustomerPriceList != null && objCustomerPriceList.Count() > 0)
                        {
                            sOrderLineItem.Column8 = "";
                            sOrderLineItem.PriceLevelId = objCustomerPriceList.FirstOrDefault().PriceLevelId;
                            sOrderLineItem.PriceLevelName = objCustomerPriceList.FirstOrDefault()?.PriceLevelName;
                            if (sOrderLineItem.IsFree == false)
                            {
                                // A rate already above zero is kept; only a zero or negative rate
                                // takes the customer's last sold price.
                                var rate = (sOrderLineItem.Rate > 0) ? sOrderLineItem.Rate : objCustomerPriceList.FirstOrDefault().CustomerLastSoldPrice;
                                sOrderLineItem.Rate = rate;
                            }
                            // The display text uses the configured rate digits; with 2 digits, a
                            // rate of 3.5 is shown as "<level>- $3.50".
                            sOrderLineItem.Column8 = sOrderLineItem.PriceLevelName + "- $" + sOrderLineItem.Rate.ToString("N" + Radius360XGlobal.itemRateRoundUpDigit);
                            // Green marks a price that came from the customer's history, while
                            // SetPrices uses black or dark orange.
                            sOrderLineItem.TextColor = Colors.Green;
                            if (FamilyAutomationEnabled)
                            {
                                sOrderLineItem.SPrice = sOrderLineItem.SPrice;
                            }

                            // Recalculates the line's own totals from the rate just set.
                            sOrderLineItem.Calculation();
                        }
                        else
                        {
                            // No history rows, or the option is off, so the line falls back to the
                            // price-level table.
                            SetPrices(sOrderLineItem, isPriceChenged);
                        }
                    }
                    else
                    {
                        SetPrices(sOrderLineItem, isPriceChenged);
                    }
                }
                else
                {
                    SetPrices(sOrderLineItem, isPriceChenged);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the lookup is logged and the line keeps whatever values it had
                // reached.
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

       /// <summary>
       /// Sets the prices for the given item.
       /// </summary>
       /// <param name="item">The new order grid property.</param>
       /// <param name="isPriceChanged">Indicates whether the price has changed.</param>
        public void SetPrices(NewOrderGridProperty item, bool isPriceChanged = false)
        {
            List<PriceLevelPerItemModel> objPriceLevelPerItem = null;

            // The customer's default price level is used only when the customer has one, the
            // caller did not flag a price change and the line has no level yet; that query passes
            // 0.0 as the unit-of-measure ratio.
            if (!string.IsNullOrEmpty(Customer?.PriceLevelId) && !isPriceChanged && string.IsNullOrEmpty(item.PriceLevelId))
            {
                objPriceLevelPerItem = objRadius360XQuery.GetPriceLevelPerItemByItemId(item.ItemId, item.SalesPrice, 0.0, Customer?.PriceLevelId, 0.0);
            }
            else
            {
                // Otherwise the line's own price level and unit-of-measure ratio select the price
                // rows.
                objPriceLevelPerItem = objRadius360XQuery.GetPriceLevelPerItemByItemId(item.ItemId, item.SalesPrice, item.UnitOfMeasureRatio, item.PriceLevelId, 0.0);
            }

            // With no price rows the rate and level are left alone, but the colour is still set
            // and the line is still recalculated.
            if (objPriceLevelPerItem != null && objPriceLevelPerItem.Count > 0)
            {
                if (FamilyAutomationEnabled)
                {
                    // With CONVERT_PRICE_RANGE_PER_CASE on, each tier's Name is read as a number
                    // and divided by the case count; for example Name "24" with ItemCount 12
                    // becomes "2", and its display text is rebuilt from that.
                    if (Radius360XGlobal.IsAllow(ClientOptionEnum.CONVERT_PRICE_RANGE_PER_CASE))
                    {
                        objPriceLevelPerItem = objPriceLevelPerItem.Select(model =>
                        {
                            // Math.Round uses banker's rounding here, so Name "30" with ItemCount
                            // 12 gives 2.5, which rounds to "2".
                            model.Name = Math.Round(double.Parse(model.Name) / item.ItemCount).ToString();
                            model.PriceLavelPrice = model.Name + "- $" + model.CustomPrice.ToString();
                            return model;
                        }).ToList();
                    }

                    // Sorting descending by the numeric Name and taking the last row picks the
                    // tier with the smallest Name; for example "1", "5" and "10" sort to 10, 5, 1
                    // and give the tier named "1".
                    item.PriceLevelId = (item.Rate > 0) ? item.PriceLevelId : objPriceLevelPerItem.OrderByDescending(x => double.Parse(x.Name)).LastOrDefault().PriceLevelId;

                }
                else
                {
                    // Without family automation the first row's level is used when the line has no
                    // rate yet.
                    item.PriceLevelId = (item.Rate > 0) ? item.PriceLevelId : objPriceLevelPerItem.FirstOrDefault().PriceLevelId;
                }
                // The display text always comes from the first row, even when the line keeps its
                // existing level and rate.
                item.Column8 = objPriceLevelPerItem.FirstOrDefault().PriceLavelPrice;
                // A rate above zero means the line was already priced, so its existing level name,
                // rate and SPrice are kept; only a zero rate takes them from the first row.
                item.PriceLevelName = (item.Rate > 0) ? item.PriceLevelName : objPriceLevelPerItem.FirstOrDefault().PriceLavelPrice;
                // Free lines keep their rate, whatever the tier says.
                if (item.IsFree == false)
                {
                    item.Rate = (item.Rate > 0) ? item.Rate : objPriceLevelPerItem.FirstOrDefault().CustomPrice;
                }
                if (FamilyAutomationEnabled)
                {
                    // SPrice is only filled in for family automation, and only when the line has
                    // none yet.
                    var sPrice = item.SPrice;
                    item.SPrice = sPrice > 0 ? item.SPrice : objPriceLevelPerItem.FirstOrDefault().SPrice;
                }
            }
            // Dark orange marks hand-priced lines only when both family automation and manual
            // price selection are on; in every other case the text is black.
            if (FamilyAutomationEnabled && manualPriceSelectionEnabled)
            {
                item.TextColor = item.IsManualPricing ? Colors.DarkOrange : Colors.Black;
            }
            else
            {
                item.TextColor = Colors.Black;
            }

            // The line's totals are always recalculated at the end, whichever branch ran.
            item.Calculation();
        }

        /// <summary>
        /// Handles the Tapped event of the TapGestureRecognizer
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        public void TapGestureRecognizer_Tapped(object sender)
        {
            try
            {
                // Every branch below reads the tapped view's AutomationId, and the branches are
                // tested in order, so an id containing more than one keyword goes to the first one
                // that matches.
                NewOrderGridProperty mod = ((View)sender).BindingContext as NewOrderGridProperty;
                if (mod != null)
                {
					// The current customer's Id is stamped on the line before any popup opens, so
					// the popup can use it.
					mod.CustomerId = Customer?.Id;

					if (((View)sender).AutomationId.Contains("Ware"))
					{
						// Tapping the warehouse cell of a free line does nothing.
						if (mod.IsFree == false)
						{
							// PopupType is set on the line before the popup is queued, so the
							// popup can tell which kind it was opened as.
							mod.PopupType = "InventorySitePopup";
							Page mdp = Shell.Current;
							// Popups are queued onto the UI dispatcher rather than opened inline,
							// so the tap handler returns first.
							Application.Current.Dispatcher.Dispatch(() => OpenInventorySitePopup(sender));
						}
					}
					else if (((View)sender).AutomationId.Contains("Price"))
					{
						mod.PopupType = "PriceListPopUp";
						Page mdp = Shell.Current;
						Application.Current.Dispatcher.Dispatch(() => OpenPricePopup(sender));
					}
					else if (((View)sender).AutomationId.Contains("UOM"))
					{
						mod.PopupType = "UnitOfMeasurePopup";
						Page mdp = Shell.Current;
						// The unit-of-measure popup needs the line's ActualRate, taken from the
						// first price row for its current level and ratio; if the query returns
						// nothing, the error is caught and logged and the popup does not open.
						mod.ActualRate = objRadius360XQuery.GetPriceLevelPerItemByItemId(mod.ItemId, mod.SalesPrice, mod.UnitOfMeasureRatio, mod.PriceLevelId, 0.0).FirstOrDefault().ActualRate;
						Application.Current.Dispatcher.Dispatch(() => OpenUomPopup(sender));
					}
					else if (((View)sender).AutomationId.Contains("Name") || ((View)sender).AutomationId.Contains("FullName") || ((View)sender).AutomationId.Contains("Description"))
					{
						mod.PopupType = "ProductDescriptionPopup";
						Page mdp = Shell.Current;
						Application.Current.Dispatcher.Dispatch(() => OpenSelectionPopup(sender));
					}
					else if (((View)sender).AutomationId.Contains("Image"))
					{
						mod.PopupType = "ViewImagePopUp";
						Page mdp = Shell.Current;
						Application.Current.Dispatcher.Dispatch(async () =>
						{
							// The image popup opens with empty arguments and nothing from the
							// tapped line.
							await mdp.ShowPopupAsync(new ViewImagePopUp("", "", null, null));
						});
					}
					else if (((View)sender).AutomationId.Contains("Save"))
					{
						List<NewOrderGridProperty> newOrderGridPropertiesForSave = new List<NewOrderGridProperty>
						{
							mod
						};
						// Saves only the tapped line, then shows a short toast on the UI thread.
						SaveData(newOrderGridPropertiesForSave);
						Application.Current.Dispatcher.Dispatch(async () =>
						{
							await Toast.Make("Saved successfully.", duration: CommunityToolkit.Maui.Core.ToastDuration.Short, textSize: 10).Show();
						});
					}
					else if (((View)sender).AutomationId.Contains("Tax"))
					{
						// The tax branch runs TaxDetailCalculation on the dispatcher without
						// setting a PopupType.
						Application.Current.Dispatcher.Dispatch(TaxDetailCalculation);
					}
				}
            }
            catch (Exception ex)
            {
                // Any failure while routing the tap is logged and swallowed.
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

       /// <summary>
       /// Handles the PlusBtn_Clicked event.
       /// </summary>
       /// <param name="sender">The sender object.</param>
        public async void PlusBtn_Clicked(object sender)
        {
            // The work runs inside Task.Run, so the line update and the order-level Calculation
            // both happen off the UI thread.
            await Task.Run(async () =>
            {                         
                NewOrderGridProperty mod = ((View)sender).BindingContext as NewOrderGridProperty;
                if (mod != null)
                {
                    // The quantity is first rounded up to a whole number and then stepped by 1 /
                    // ItemCount (1 with no case count). This runs on a worker thread through Task.Run.
                    mod.Quantity = Math.Ceiling(mod.Quantity) + (1 / Math.Max(mod.ItemCount, 1));
                    // The line is recalculated first, then handed to UpdateSoAndItem, and only
                    // then are the order totals recomputed, so the totals see the new line amount.
                    mod.Calculation();
                    UpdateSoAndItem(mod);
                    Calculation();
                }
            });
        }

       /// <summary>
       /// Handles the click event of the minus button.
       /// </summary>
       /// <param name="sender">The sender of the event.</param>
        public async void MinusBtn_Clicked(object sender)
        {
            await Task.Run(async () =>
            {              
                NewOrderGridProperty mod = ((View)sender).BindingContext as NewOrderGridProperty;
                if (mod != null)
                {
                    // Quantity is rounded up to a whole number before stepping down, the same way
                    // the plus button does it.
                    mod.Quantity = Math.Ceiling(mod.Quantity) - (1 / Math.Max(mod.ItemCount, 1));
                    // A negative quantity is clamped to zero, so pressing minus on an empty line
                    // leaves it at 0.
                    if (mod.Quantity < 0)
                    {
                        mod.Quantity = 0;
                    }
                    mod.Calculation();
                    UpdateSoAndItem(mod);
                    Calculation();
                }
            });
        }

       /// <summary>
       /// Checks the credit limit and performs certain actions based on the result.
       /// </summary>
       /// <param name="isNeedAlert">Indicates whether an alert should be displayed if the credit limit is exceeded.</param>
       /// <returns>True if the credit limit is exceeded, false otherwise.</returns>
        public bool CheckCreditLimit(int isNeedAlert = 0)
		{
			try
			{
				// The open total is refreshed from the database on every call, so the check always
				// uses the customer's current open orders.
				this.OpenSalesOrderTotal = objRadius360XQuery.GetOpenSalesOrderTotal(this.Customer?.Id);
				// A missing limit, or one containing "No Limit", never counts as exceeded; a null
				// Customer throws here, and the catch below then returns false.
				if (string.IsNullOrEmpty(this.Customer.CreditLimit) || this.Customer.CreditLimit.Contains("No Limit"))
				{
					// On the confirm view, passing the check restores the blue submit colour and
					// then runs the place-order-after-time check.
					if (IsConfirmVM)
					{
						IsSubmitBtnEnableColor = Color.FromArgb("#0B73BA");
						CheckCustomerIsPlaceOrderAfterTime(false);
					}

					CreditLimitExceedColor = Colors.Black;
					IsExceedCreditLimit = false;
					return false;
				}
				double currentCreLimit = 0.0;

				// The "$" is stripped before parsing; if the text still does not parse, the limit
				// stays 0.0, so any positive open total counts as over the limit.
				double.TryParse(this.Customer?.CreditLimit.Replace("$", ""), out currentCreLimit);
				// Worked example: a limit of "$1000" and an open total of 1250 fail the check, and
				// the message reports an excess of 250 formatted as currency with the configured
				// digits.
				if (OpenSalesOrderTotal > currentCreLimit)
				{
					string msg = $"Customer open order Total {OpenSalesOrderTotal.ToString("C"+ Radius360XGlobal.totalRoundUpDigit)}.\nCredit limit has been exceeded by {(this.OpenSalesOrderTotal - currentCreLimit).ToString("C" + Radius360XGlobal.totalRoundUpDigit)}.";
					// isNeedAlert 1 shows a modal alert, 0 shows a toast, and any other value
					// shows nothing while still setting the flags and colours.
					if (isNeedAlert == 1)
					{
						Application.Current.Dispatcher.Dispatch(async () =>
						{
							await Shell.Current.DisplayAlert("Alert", msg, "OK");
						});
					}
					else if(isNeedAlert == 0)
					{
						Radius360XGlobal.ShowToast(msg);
					}
					

					// Marks the customer as over the limit, greys the submit button on the confirm
					// view and shows the limit in red.
					IsExceedCreditLimit = true;
					if (IsConfirmVM)
					{
						IsSubmitBtnEnableColor = Colors.Gray;
					}

					CreditLimitExceedColor = Colors.Red;
					return true;
				}
				else
				{
					if (IsConfirmVM)
					{
						IsSubmitBtnEnableColor = Color.FromArgb("#0B73BA");
						CheckCustomerIsPlaceOrderAfterTime(false);
					}
					CreditLimitExceedColor = Colors.Black;
					IsExceedCreditLimit = false;
					return false;
				}
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
			}
			// Reached only after an exception, so a failed check reports the limit as not
			// exceeded.
			return false;
		}

       /// <summary>
       /// Checks if at least one item has a quantity greater than 0.
       /// </summary>
       /// <returns>True if at least one item has a quantity greater than 0; otherwise, false.</returns>
        public bool CheckAtLeatOneItemQty()
        {
            bool isValid = false;
            try
            {
                IEnumerable<NewOrderGridProperty> Mod = null;
                // With family automation on, a line that has only an SQty also counts as ordered;
                // otherwise only Quantity or BackOrderQty counts.
                if (FamilyAutomationEnabled) {

                    Mod = new ObservableCollection<NewOrderGridProperty>(SalesOrderList.ToList()
                     .Where(x => (x.Quantity > 0 || x.SQty > 0 || x.BackOrderQty > 0)
                    ));
                }
                else
                {
                    Mod = new ObservableCollection<NewOrderGridProperty>(SalesOrderList.ToList()
                     .Where(x => (x.Quantity > 0 || x.BackOrderQty > 0)
                    ));
                }

				// An empty SalesOrderList gives false; an exception is logged and also gives
				// false.
				if (Mod != null && Mod.Count() > 0)
				{
					isValid = true;
				}
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
			}
			return isValid;
		}

       /// <summary>
       /// Handles the click event of the button.
       /// </summary>
       /// <param name="sender">The button object.</param>
        internal async void Button_Clicked(object sender)
        {
            // App.IsSubmitClick is shared across the app and stops a second tap from starting
            // another submit while one is running.
            if (App.IsSubmitClick)
            {
                return;
            }
            App.IsSubmitClick = true;

            #region Variable
            string response = null;
            #endregion

            List<NewOrderGridProperty> newOrderGridPropertiesForSave = new List<NewOrderGridProperty> { };
            if (this.SalesOrderList != null && this.SalesOrderList.Count > 0)
            {
                // Only lines with a Quantity or a back-order quantity above zero are saved; lines
                // that have only an SQty are left out here, unlike in CheckAtLeatOneItemQty.
                newOrderGridPropertiesForSave = SalesOrderList.ToList().Where(x => x.Quantity > 0 || x.BackOrderQty > 0).ToList();

                // The save runs before the connection check, so the lines are saved locally even
                // when the device is offline.
                SaveData(newOrderGridPropertiesForSave);
            }
            if (!Radius360XGlobal.IsConnection())
            {
                // The guard is cleared when there is no connection, so the user can tap submit
                // again once back online.
                App.IsSubmitClick = false;
                Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                return;
            }
        }
        /// <summary>
        /// Sends the order to the server.
        /// </summary>
        /// <returns>The result of sending the order.</returns>
        private string SendOrderOnServer()
        {
            string result = "";
            try
            {
                // Every row still flagged SyncPending "1" is sent in a single bulk PUT, keyed by
                // the first row's ID.
                var obj = (List<SalesOrder>)MainLib.SalesOrderDB.GetItemsFromIdOfField("SyncPending", "1");
                if (obj.Count == 0)
                {
                    // Nothing pending also counts as "done", so callers can treat an empty queue
                    // as success.
                    return "done";
                }
                string response = BelraTro.Services.HttpService.HTTP_BULK_PUT(obj[0].ID, "SalesOrder", JsonConvert.SerializeObject(obj)).Result;

                // The server's "Bad Request" and "Duplicate Device" replies, or an empty reply,
                // leave every row pending and return "".
                if (response != "Bad Request" && response != "Duplicate Device" && !string.IsNullOrEmpty(response))
                {
                    {
                        // The reply is read as a JSON list, and each element's text is taken as
                        // the ID of a row the server accepted.
                        var objrecords = JsonConvert.DeserializeObject(response) as IEnumerable;
                        if (objrecords != null)
                        {
                            foreach (var objrecord in objrecords)
                            {
                                // A fresh record holding only the ID and a SyncPending of 0 is
                                // passed to UpdateEditted to clear the flag on that row.
                                SalesOrder objrec = new SalesOrder();
                                objrec.ID = objrecord.ToString();
                                objrec.SyncPending = 0;
                                MainLib.SalesOrderDB.UpdateEditted(objrec);
                            }
                            // "done" means the reply could be read as a list, even if it held no
                            // IDs; rows the server left out keep their flag for the next upload.
                            result = "done";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            // An empty string means failure: a rejected or empty reply, one that could not be read
            // as a list, or an exception logged by the catch.
            return result;
        }

        /// <summary>
        /// Sends the Sales Order Support Table on the server.
        /// </summary>
        /// <returns>Returns the result of the operation.</returns>
        private string SendSalesOrderSupTblOnServer()
        {
            string result = "";
            try
            {
                // Support-table rows follow the same upload pattern as the sales orders, using
                // MainDefinitions storage and the "SalesOrderSupTbl" endpoint.
                var obj = (List<SalesOrderSupTbl>)MainDefinitions.SalesOrderSupTblDB.GetItemsFromIdOfField("SyncPending", "1");
                if (obj.Count == 0)
                {
                    return "done";
                }
                string response = BelraTro.Services.HttpService.HTTP_BULK_PUT(obj[0].ID, "SalesOrderSupTbl", JsonConvert.SerializeObject(obj)).Result;
                if (response != "Bad Request" && response != "Duplicate Device" && !string.IsNullOrEmpty(response))
                {
                    {
                        var objrecords = JsonConvert.DeserializeObject(response) as IEnumerable;
                        if (objrecords != null)
                        {
                            foreach (var objrecord in objrecords)
                            {
                                SalesOrderSupTbl objrec = new SalesOrderSupTbl();
                                objrec.ID = objrecord.ToString();
                                objrec.SyncPending = 0;
                                MainDefinitions.SalesOrderSupTblDB.UpdateEditted(objrec);
                            }
                            result = "done";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return result;
        }

        /// <summary>
        /// Sends the order item on the server.
        /// </summary>
        /// <returns>Returns the result of the operation.</returns>
        private string SendOrderItemOnServer()
        {
            string result = "";
            try
            {
                // Line-item rows go in one bulk PUT to "SalesOrderLineItem", and each ID the
                // server returns has its flag cleared.
                var obj = (List<SalesOrderLineItem>)MainLib.SalesOrderLineItemDB.GetItemsFromIdOfField("SyncPending", "1");
                if (obj.Count == 0)
                {
                    return "done";
                }
                string response = BelraTro.Services.HttpService.HTTP_BULK_PUT(obj[0].ID, "SalesOrderLineItem", JsonConvert.SerializeObject(obj)).Result;
                if (response != "Bad Request" && response != "Duplicate Device" && !string.IsNullOrEmpty(response))
                {
                    {
                        var objrecords = JsonConvert.DeserializeObject(response) as IEnumerable;
                        if (objrecords != null)
                        {
                            foreach (var objrecord in objrecords)
                            {
                                SalesOrderLineItem objrec = new SalesOrderLineItem();
                                objrec.ID = objrecord.ToString();
                                objrec.SyncPending = 0;
                                MainLib.SalesOrderLineItemDB.UpdateEditted(objrec);
                            }
                            result = "done";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return result;
        }

        /// <summary>
        /// Sends the Sales Order support table line item to the server.
        /// </summary>
        /// <returns>The result of the operation.</returns>
        private string SendSOLineItemSupTblOnServer()
        {
            string result = "";
            try
            {
                // Support rows for line items use MainDefinitions storage and the
                // "SOLineItemSupTbl" endpoint, with the same result strings as the other uploads.
                var obj = (List<SOLineItemSupTbl>)MainDefinitions.SOLineItemSupTblDB.GetItemsFromIdOfField("SyncPending", "1");
                if (obj.Count == 0)
                {
                    return "done";
                }
                string response = BelraTro.Services.HttpService.HTTP_BULK_PUT(obj[0].ID, "SOLineItemSupTbl", JsonConvert.SerializeObject(obj)).Result;
                if (response != "Bad Request" && response != "Duplicate Device" && !string.IsNullOrEmpty(response))
                {
                    {
                        var objrecords = JsonConvert.DeserializeObject(response) as IEnumerable;
                        if (objrecords != null)
                        {
                            foreach (var objrecord in objrecords)
                            {
                                SOLineItemSupTbl objrec = new SOLineItemSupTbl();
                                objrec.ID = objrecord.ToString();
                                objrec.SyncPending = 0;
                                MainDefinitions.SOLineItemSupTblDB.UpdateEditted(objrec);
                            }
                            result = "done";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return result;
        }

        /// <summary>
        /// Sends the Allocation data on the server.
        /// </summary>
        /// <returns>Returns the result of sending the Allocation data.</returns>
        private string SendAllocationOnServer()
        {
            string result = "";
            try
            {
                // Pending allocation rows are uploaded and cleared the same way, under the
                // "Allocation" endpoint.
                var obj = (List<Allocation>)MainLib.AllocationDB.GetItemsFromIdOfField("SyncPending", "1");
                if (obj.Count == 0)
                {
                    return "done";
                }
                string response = BelraTro.Services.HttpService.HTTP_BULK_PUT(obj[0].ID, "Allocation", JsonConvert.SerializeObject(obj)).Result;
                if (response != "Bad Request" && response != "Duplicate Device" && !string.IsNullOrEmpty(response))
                {
                    {
                        var objrecords = JsonConvert.DeserializeObject(response) as IEnumerable;
                        if (objrecords != null)
                        {
                            foreach (var objrecord in objrecords)
                            {
                                Allocation objrec = new Allocation();
                                objrec.ID = objrecord.ToString();
                                objrec.SyncPending = 0;
                                MainLib.AllocationDB.UpdateEditted(objrec);
                            }
                            result = "done";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return result;
        }

        /// <summary>
        /// Sends the order guide on the server.
        /// </summary>
        /// <returns>Returns the result of the operation.</returns>
        private string SendOrderGuideOnServer()
        {
            string result = "";
            try
            {
                // Pending order-guide rows go in one bulk PUT to "OrderGuideItem".
                var obj = (List<OrderGuideItem>)MainLib.OrderGuideItemDB.GetItemsFromIdOfField("SyncPending", "1");
                if (obj.Count == 0)
                {
                    return "done";
                }
                string response = BelraTro.Services.HttpService.HTTP_BULK_PUT(obj[0].ID, "OrderGuideItem", JsonConvert.SerializeObject(obj)).Result;
                if (response != "Bad Request" && response != "Duplicate Device" && !string.IsNullOrEmpty(response))
                {
                    {
                        var objrecords = JsonConvert.DeserializeObject(response) as IEnumerable;
                        if (objrecords != null)
                        {
                            foreach (var objrecord in objrecords)
                            {
                                OrderGuideItem objrec = new OrderGuideItem();
                                objrec.ID = objrecord.ToString();
                                objrec.SyncPending = 0;
                                MainLib.OrderGuideItemDB.UpdateEditted(objrec);
                            }
                            result = "done";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged under the fixed names passed in, not names found by
                // reflection.
                AppErrorLogs(ex, "NewOrderConfirmViewModel", "SendOrderGuideOnServer", "");
            }
            return result;
        }

        /// <summary>
        /// Sends the sales rep on the server.
        /// </summary>
        /// <returns>Returns a string indicating the result of the operation.</returns>
        private string SendSalesRepOnServer()
        {
            string result = "";
            try
            {
                // Pending sales-rep rows are sent to the "SalesRep" endpoint, and each returned ID
                // has its flag cleared.
                var obj = (List<SalesRep>)MainLib.SalesRepDB.GetItemsFromIdOfField("SyncPending", "1");
                if (obj.Count == 0)
                {
                    return "done";
                }
                string response = BelraTro.Services.HttpService.HTTP_BULK_PUT(obj[0].ID, "SalesRep", JsonConvert.SerializeObject(obj)).Result;
                if (response != "Bad Request" && response != "Duplicate Device" && !string.IsNullOrEmpty(response))
                {
                    {
                        var objrecords = JsonConvert.DeserializeObject(response) as IEnumerable;
                        if (objrecords != null)
                        {
                            foreach (var objrecord in objrecords)
                            {
                                SalesRep objrec = new SalesRep();
                                objrec.ID = objrecord.ToString();
                                objrec.SyncPending = 0;
                                MainLib.SalesRepDB.UpdateEditted(objrec);
                            }
                            result = "done";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "NewOrderConfirmViewModel", "SendSalesRepOnServer", "");
            }
            return result;
        }

        /// <summary>
        /// Sends the customer price list on the server.
        /// </summary>
        /// <returns>Returns a string indicating the result of the operation.</returns>
        private string SendCustomerPriceListOnServer()
        {
            string result = "";
            try
            {
                // Pending customer price-list rows go to "CustomerPriceList", and each ID the
                // server confirms is marked synced.
                var obj = (List<CustomerPriceList>)MainLib.CustomerPriceListDB.GetItemsFromIdOfField("SyncPending", "1");
                if (obj.Count == 0)
                {
                    return "done";
                }
                string response = BelraTro.Services.HttpService.HTTP_BULK_PUT(obj[0].ID, "CustomerPriceList", JsonConvert.SerializeObject(obj)).Result;
                if (response != "Bad Request" && response != "Duplicate Device" && !string.IsNullOrEmpty(response))
                {
                    {
                        var objrecords = JsonConvert.DeserializeObject(response) as IEnumerable;
                        if (objrecords != null)
                        {
                            foreach (var objrecord in objrecords)
                            {
                                CustomerPriceList objrec = new CustomerPriceList();
                                objrec.ID = objrecord.ToString();
                                objrec.SyncPending = 0;
                                MainLib.CustomerPriceListDB.UpdateEditted(objrec);
                            }
                            result = "done";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "NewOrderConfirmViewModel", "SendCustomerPriceListOnServer", "");
            }
            // Returns "done" on an empty queue or a readable reply, and an empty string otherwise,
            // like the other upload methods.
            return result;
        }

        #endregion
    }
}
