/*
 * Drives the order-confirmation step for a customer's new order. Shell navigation sets GriP, which
 * assigns the customer and runs the inherited loaders for shipping methods, ship-off date, unsent
 * data, totals and shipping address, and then sets the page title. The constructor hides the
 * item-selection grid column, limits the date picker range and can build the order-flag list.
 * Email, add-items and price-list popups are kept in fields so ClosePopupOnResizes can close the
 * open one. Dispose empties and drops the shared lists and references.
 */
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using BelraTro.Models;
using BelraTro.PopUpPages;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace BelraTro.ViewModels
{
    [QueryProperty(nameof(GriP), "GriP")]
    public partial class NewOrderConfirmViewModel : NewOrderHelper, IStepper
    {
        /// <summary>
        /// Holds the email popup only while it is open, so a resize can close it; it is cleared
        /// when the popup returns a closing result.
        /// </summary>
        private EmailPopUp emailPopup;
        #region Public Property

        private CustomerGridProperty griP;
        /// <summary>
        /// Filled from the "GriP" navigation query. A null value still raises PropertyChanged but
        /// skips loading, which lets Dispose clear it safely.
        /// </summary>
        public CustomerGridProperty GriP
        {
            get => griP;
            set
            {
                griP = value;
                OnPropertyChanged(nameof(GriP));
                if (griP != null)
                {
                    this.DataParameterCalled(griP);
                }
            }
        }

        /// <summary>
        /// The generated FlagText property raises change notifications for the view.
        /// </summary>
        [ObservableProperty]
        public string flagText;

        /// <summary>
        /// Customer is set first so the helper calls after it can read it. A customer with a null
        /// name gives the title "Confirm Order For ", because concatenating null adds nothing.
        /// </summary>
        public void DataParameterCalled(CustomerGridProperty gp)
        {
            Customer = gp;
            GetShippingMethods();
            GetShipOffDate();
            SetFromUnsent();
            GetTotal();
            Title = "Confirm Order For " + Customer?.CustomerName?.ToString();
            GetShippingAddress();
        }
        #endregion

        /// <summary>
        /// Defaults to true, so the button shows unless SetDynamicButton finds a stored setting.
        /// </summary>
        [ObservableProperty]
        private bool btnAddItemFromPriceListIsView = true;

        public NewOrderConfirmViewModel()
        {
            try
            {
                // Hides the item-selection column, since items are not picked on the confirm
                // screen.
                var data = GridPropertyList.Where(x => x.PropertyName == "IsSelectItem").FirstOrDefault();
                if (data != null)
                    data.PropertyIsVisible = 0;
                IsConfirmVM = true;
                // The date can be picked from now up to 365 days ahead.
                MinimumDate = DateTime.Now.AddDays(0);
                MaximumDate = DateTime.Now.AddDays(365);
                if (salesOrderRemarkEnabled)
                {
                    InitializeOrderFlag();
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(NewOrderConfirmViewModel), nameof(NewOrderConfirmViewModel));
            }
        }

        private void InitializeOrderFlag()
        {
            // Each flag starts unselected, with Index running from 1 to 8 in display order.
            OFlags = new ObservableCollection<OrderFlag>()
            {
                 new OrderFlag() { FlagText = "Salesman pickup Mezz", UniqueCode = "DSM+" , Index = 1, IsSelected = false},
                 new OrderFlag() { FlagText = "Bill and Hold", UniqueCode = "HBAH+" , Index= 2, IsSelected = false},
                 new OrderFlag() { FlagText = "Salesman pickup warehouse", UniqueCode = "DSC+", Index = 3, IsSelected = false},
                 new OrderFlag() { FlagText = "Product Return(Inv# required)", UniqueCode = "DPU+", Index = 4, IsSelected = false},
                 new OrderFlag() { FlagText = "Customer pickup warehouse", UniqueCode = "DWC+", Index = 5, IsSelected = false},
                 new OrderFlag() { FlagText = "Do not combine Invoice", UniqueCode = "DNC+", Index = 6, IsSelected = false},
                 new OrderFlag() { FlagText = "Sample Mezz", UniqueCode = "DIM+", Index = 7, IsSelected = false},
                 new OrderFlag() { FlagText = "Sample Warehouse", UniqueCode = "DIW+" , Index= 8, IsSelected = false},
            };
        }
        /// <summary>
        /// Declared async void, so every exception must be caught here. A null Customer throws on
        /// Customer.Id, and that error is logged rather than rethrown.
        /// </summary>
        public async void EmailExecute()
        {
            try
            {
                Page mypage = Shell.Current;
                emailPopup = new EmailPopUp(EnumSFAEmailScreens.SalesOrders.ToString(), Customer.Id);
                var result = await mypage.ShowPopupAsync(emailPopup);
                if (result != null)
                {
                    // Any of these three results means the popup has closed, so the reference is
                    // dropped and resize handling skips it.
                    if (result.ToString() == EnumPopUpOnlyResult.Send.ToString() || result?.ToString() == EnumPopUpOnlyResult.OnlyClose.ToString() || result?.ToString() == EnumPopUpOnlyResult.CloseOnResize.ToString())
                    {
                        if (emailPopup != null)
                        {
                            emailPopup = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(NewOrderConfirmViewModel), "EmailPopupExecute");
            }
        }
        public void ClosePopupOnResizes()
        {
            // Only the first open popup is closed, checked in order: email, then add-items, then
            // price-list.
            if (emailPopup != null)
                emailPopup.CloseOnResize();
            else if (addItemsPopUp != null)
                addItemsPopUp.CloseOnResize();
            else if (addItemsFromPriceListPopUp != null)
                addItemsFromPriceListPopUp.CloseOnResize();


        }
        /// <summary>
        /// Each collection is cleared before its reference is dropped, so any view still bound to
        /// it is emptied as well.
        /// </summary>
        public void Dispose()
        {
            if (GridPropertyList != null)
            {
                GridPropertyList.Clear();
                GridPropertyList = null;
            }
            if (SalesOrderList != null)
            {
                SalesOrderList.Clear();
                SalesOrderList = null;
            }
            if (GridFilterList != null)
            {
                GridFilterList.Clear();
                GridFilterList = null;
            }
            if (SalesTaxList != null)
            {
                SalesTaxList.Clear();
                SalesTaxList = null;
            }
            if (ShippingMethods != null)
            {
                ShippingMethods.Clear();
                ShippingMethods = null;
            }
            if (SalesRep != null)
            {
                SalesRep = null;
            }
            GridFilter = null;
            GriP = null;
            SRep = null;
            SalesOrder = null;
            Customer = null;
            ShippingMethod = null;
            objRadius360XQuery = null;
            ShippingAddress = null;
        }

        public void SetDynamicButton()
        {
            // The lookup uses "PropetyName" spelled as written. When there is no match, the button
            // keeps its current visibility.
            var checkDeleteEntry = MainLib.MasterButtonCustomDB.GetItemsFromIdOfField("PropetyName", $"btnAddItemFromPriceListIsView");
            if (checkDeleteEntry.Any())
            {
                BtnAddItemFromPriceListIsView = Convert.ToBoolean(checkDeleteEntry.FirstOrDefault().PropertyIsVisible);
            }
        }
    }
}
