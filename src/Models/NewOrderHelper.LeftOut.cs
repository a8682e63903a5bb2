/*
 * Order-helper members that save a signature on the current sales order, stamp exported lines
 * after an upload response, and check a line quantity against item sites with a yes/no prompt.
 * SaveSignature stores the Base64 image on the order, flags it for sync and saves it through
 * MainLib.SalesOrderDB. After a non-empty upload response, the order and its lines with quantity
 * or back order get one shared export time. The response is then parsed for its "SYNC SUCCESSFUL"
 * entry. ValidateQty decides from Radius360XGlobal.lblTradeMessage whether the quantity stands or
 * the line is reset to one unit.
 */
namespace BelraTro.Models;

/// <summary>
/// Left out of the build: code that NewOrderHelper.Validation, .PricingAndUpload and .LinePopups
/// held, as it stood, each under the place it stood in. It names SignaturePath, AppSettings, NewOrder065DataObj,
/// BelraTro.Services.Radius360XGlobal, AppAlert, lblTradeMessage, GetAddToCostFromQuantity,
/// IncrementalPricingBreakQty and IsSalesDashBoard, found nowhere.
/// </summary>
public partial class NewOrderHelper
{
    // NewOrderHelper.Validation, after SignaturePopup (which now calls AddSignDocument):
        private async Task SaveSignature(string b64)
        {
            // With no current order, the signature is dropped and nothing is saved.
            if (this.SalesOrder != null)
            {
                this.SalesOrder.SignaturePath = b64;
                // SyncPending = 1 marks the order for the next upload, and TimeModified is set
                // before ConvertDates and the save run.
                this.SalesOrder.SyncPending = 1;
                this.SalesOrder.TimeModified = Radius360XGlobal.FormulateDate();
                this.SalesOrder.ConvertDates();
                MainLib.SalesOrderDB.SaveItem(this.SalesOrder);
                // Raising "SalesOrder" lets bindings on the order pick up the new signature.
                this.OnPropertyChanged("SalesOrder");
            }
           
        }
    // NewOrderHelper.PricingAndUpload, in Button_Clicked, in place of "if (!Radius360XGlobal.IsConnection())":
            if (AppSettings.IsNetConnected)
            {
                #region After Order064 or 965 implemented.

                // An empty response leaves every line unstamped.
                if (!string.IsNullOrEmpty(response))
                {
                    // hh is a 12-hour clock, so tt is what tells 03:05:09 PM from 03:05:09 AM.
                    this.SalesOrder.Exported_to_Server_At = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss tt");
                    // Only lines with an ordered or back-ordered quantity take the stamp; a line
                    // with 0 and 0 keeps its old value.
                    this.SalesOrderList.Where(x => x.Quantity > 0 || x.BackOrderQty > 0).ToList().ForEach(so =>
                    {
                        so.Exported_to_Server_At = this.SalesOrder.Exported_to_Server_At;
                    });
                    // The stamps are saved before the response is parsed.
                    SaveData(newOrderGridPropertiesForSave);
                    var objresponse = JsonConvert.DeserializeObject<List<NewOrder065DataObj>>(response);
                    // Takes the first entry whose message contains "SYNC SUCCESSFUL" and reads its
                    // validation block of errors and warnings.
                    var orderSync065response = objresponse.Where(x => x.message.Contains("SYNC SUCCESSFUL")).FirstOrDefault().validation;
                    if (orderSync065response != null)
                    {
                        if (orderSync065response.ERRORS != null && orderSync065response.ERRORS.Count() > 0)
                        {
                        }
                        if (orderSync065response.WARNING != null && orderSync065response.WARNING.Count() > 0)
                        {
                        }
                    }
                }

                #endregion
            }
            else
    // NewOrderHelper.LinePopups, after ContentPageToShow:
        public bool IsValidQuantity { get; set; }
        /// <summary>
        /// Returns IsValidQuantity: true when no trade message comes back or the user answers Yes,
        /// false on No.
        /// </summary>
        public async Task<bool> ValidateQty(NewOrderGridProperty mod)
        {
            bool IsValid = false;

            // After this check, an empty Radius360XGlobal.lblTradeMessage means the quantity
            // passes without a prompt.
            await global::BelraTro.Services.Radius360XGlobal.CheckQtyItemSites(mod.Quantity.ToString(), Customer?.Id, mod, objRadius360XQuery);
            if (!string.IsNullOrEmpty(Radius360XGlobal.lblTradeMessage))
            {
                // The answer arrives in the callback, which sets IsValidQuantity; that property,
                // not the local IsValid, is what the method returns.
                await AppAlert.DisplayAlert(this.Title, Radius360XGlobal.lblTradeMessage, "Yes", "No", result =>
                {
                    if (result == true)
                    {
                        // On Yes the line drops to 1 with no back order. The price is replaced
                        // only when GetAddToCostFromQuantity reports success in Item1.
                        mod.Quantity = 1;
                        mod.BackOrderQty = 0;
                        var costResult = GetAddToCostFromQuantity(mod, Radius360XGlobal.IncrementalPricingBreakQty);
                        if (costResult.Item1)
                        {
                            mod.GlobalSPrice = mod.SPrice = costResult.Item2;
                        }
                        // Clearing isDiscounted and rerunning Calculation and CheckCreditLimit
                        // keeps the order totals and the credit check in step with the reset line.
                        mod.isDiscounted = "";
                        Calculation();
                        CheckCreditLimit();
                        IsValid = true;
                        IsValidQuantity = IsValid;
                    }
                    else
                    {
                        IsValid = false;
                        IsValidQuantity = IsValid;
                    }
                });
            }
            else
            {
                IsValid = true;
                IsValidQuantity = IsValid;
            }

            return IsValidQuantity;
        }
    // NewOrderHelper.LinePopups, in IncDecQty, first in "if (sender is View element ...)":
                    // On the sales dashboard the order is read-only, so button taps change
                    // nothing.
                    if (Radius360XGlobal.IsSalesDashBoard)
                    {
                        return;
                    }
}
