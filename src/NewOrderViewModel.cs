/*
 * Drives a Shell page where a sales order is built for one customer. Navigation passes a
 * CustomerGridProperty in through the query properties. Setting GriP to a non-null value runs
 * DataParameterCalled, which loads the title, totals, order types, the customer's stored sales
 * order, sales reps and shipping address. Relay commands then flip visibility flags for the
 * backdrop, search and advanced-filter panels, sort the Telerik grid by Quantity or AvailableQty,
 * and delete the whole order or the checked line items. Deleting items recomputes tax and totals
 * and reloads the data. Dispose clears and nulls the collections and references so the page's data
 * can be released.
 */
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Graphics.Text;
using Newtonsoft.Json;
using BelraTro.Models;
using BelraTro.PopUpPages;
using BelraTro.ViewModels;
using System.Collections.ObjectModel;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro
{
    [QueryProperty(nameof(Customer), "Customer")]
    [QueryProperty(nameof(GriP), "GriP")]
    public partial class NewOrderViewModel : NewOrderHelper, IDisposable
    {
        #region PropertiesCol
        CustomerGridProperty griP;
        /// <summary>
        /// Filled from the "GriP" navigation query. A null value, as Dispose assigns, only stores
        /// the value and raises the change. A non-null value also triggers the full load in
        /// DataParameterCalled.
        /// </summary>
        public CustomerGridProperty GriP
        {
            get { return griP; }
            set
            {
                griP = value;
                OnPropertyChanged("GriP");

                if (griP != null)
                {
                    DataParameterCalled(griP);
                }
            }
        }
        /// <summary>
        /// The order of steps matters. Customer must be set before GetTotal and
        /// GetSalesOrder(Customer.Id) run, and OrderTypeList must fill OrderTypes before one is
        /// picked. A stored order with a nonzero OrdType selects the type whose Id equals its
        /// string form; for example, OrdType 2 matches Id "2". With no stored order, or OrdType 0,
        /// Id "1" is chosen. FirstOrDefault leaves OrderType null when nothing matches. Any
        /// exception is logged with the class and method names and is not rethrown, so later steps
        /// are skipped.
        /// </summary>
        public void DataParameterCalled(CustomerGridProperty gp)
        {
            try
            {
                Customer = gp;
                GetTotal();
                Title = "New Order For " + Customer?.CustomerName?.ToString();
                OrderTypeList();
                SalesOrder = objRadius360XQuery.GetSalesOrder(Customer.Id);
                if (SalesOrder != null && SalesOrder.OrdType != 0)
                {
                    OrderType = OrderTypes.Where(x => x.Id == SalesOrder.OrdType.ToString()).FirstOrDefault();
                }
                else
                {
                    OrderType = OrderTypes.Where(x => x.Id == "1").FirstOrDefault();
                }
                SetSalesReps();
                GetShippingAddress();
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// The ObservableProperty fields below generate public bindable properties with capitalised
        /// names, such as IsVisiblePopupCustomInfoList, and raise change notifications when those
        /// properties are set.
        /// </summary>
        [ObservableProperty]
        private bool isVisiblePopupCustomInfoList;
        [ObservableProperty]
        private bool isSyncRequre = true;
        [ObservableProperty]
        private bool isVisibleSearchFilter;
        [ObservableProperty]
        private string inventorySiteId;
        [ObservableProperty]
        private List<MasterGridCustom> newOrderGridPropertyList = new List<MasterGridCustom>();
        [ObservableProperty]
        private bool isDisplayPopup;
        [ObservableProperty]
        private bool isAdvanceFilterOffBtn;
        [ObservableProperty]
        private bool isAdvanceFilter;
        [ObservableProperty]
        private bool isAdvanceFilterAfterApply;
        [ObservableProperty]
        private bool isAdvanceFilterPhoneView;

        [ObservableProperty]
        public ObservableCollection<ChipsetModel> afterApplyFilters;

        /// <summary>
        /// Defaults to true. SetDaynamicButton can override it from stored button settings, looked
        /// up by this field's name.
        /// </summary>
        [ObservableProperty]
        private bool btnAddItemFromPriceListIsView = true;

        #endregion
        #region constructor
        /// <summary>
        /// Raising GridPropertyList here makes bindings read its current value once the view model
        /// is created. Failures are logged rather than thrown out of the constructor.
        /// </summary>
        public NewOrderViewModel()
        {
            try
            {
                IsConfirmVM = false;

                OnPropertyChanged("GridPropertyList");
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "NewOrderViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        /// <summary>
        /// Builds search-column choices from grid columns whose DefaultText is Name, FullName,
        /// Description or PrefVendor. Each choice uses DefaultText as the id and DynamicText as the
        /// label. If an exception occurs, the entries added so far are returned, which may be an
        /// empty list.
        /// </summary>
        private ObservableCollection<GridFilter> GetGridFilterList()
        {
            ObservableCollection<GridFilter> GridFilterList = new ObservableCollection<GridFilter>();
            try
            {
                List<MasterGridCustom> lst = GridPropertyList.Where(x => x.DefaultText == "Name" || x.DefaultText == "FullName" || x.DefaultText == "Description" || x.DefaultText == "PrefVendor").ToList();
                foreach (MasterGridCustom item in lst)
                {
                    GridFilterList.Add(new GridFilter { FilterColumnId = item.DefaultText, FilterColumnName = item.DynamicText });
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "NewOrderViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return GridFilterList;
        }

        #region Commond


        /// <summary>
        /// On phones the backdrop is toggled together with the search panel, so both open and close
        /// as a pair.
        /// </summary>
        [RelayCommand]
        private void OpenFilter()
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                IsVisibleBackdrop = !IsVisibleBackdrop;
            }
            IsVisibleSearchFilter = !IsVisibleSearchFilter;
        }


        [RelayCommand]
        private void CancelSearchMore()
        {
            IsVisibleSearchFilter = false;
        }

        /// <summary>
        /// Stores the SearchBar passed in on the view model before LoadData runs, and hides the
        /// filter panel.
        /// </summary>
        [RelayCommand]
        private void SearchMore(SearchBar sBar)
        {
            try
            {
                this.SearchBar = sBar;
                IsVisibleSearchFilter = false;
                this.LoadData();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "NewOrderViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Hides the backdrop and switches the sort indicator to the down icon. It sorts Quantity
        /// with direction code 0, while LargetoSmall uses code 1 and the up icon.
        /// </summary>
        [RelayCommand]
        private void SmalltoLarge(RadDataGrid rdg)
        {
            try
            {
                if (IsVisibleBackdrop)
                {
                    IsVisibleBackdrop = false;
                }
                if (IsVisibleSortup)
                {
                    IsVisibleSortup = false;
                }
                IsVisibleSortdown = true;
                objRadius360XQuery.SortDescriptors(rdg, 0, "Quantity");
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "NewOrderViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        private void LargetoSmall(RadDataGrid rdg)
        {
            try
            {
                if (IsVisibleBackdrop)
                {
                    IsVisibleBackdrop = false;
                }
                if (IsVisibleSortdown)
                {
                    IsVisibleSortdown = false;
                }

                IsVisibleSortup = true;
                objRadius360XQuery.SortDescriptors(rdg, 1, "Quantity");
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "NewOrderViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Cycles through three states on each tap. IsSort 3 becomes 2 and sorts AvailableQty with
        /// code 0. IsSort 2 becomes 1 and sorts with code 1. Any other value, including one that
        /// was never set, becomes 3 and removes every sort descriptor from the grid.
        /// </summary>
        [RelayCommand]
        private void AvlSort(RadDataGrid rdg)
        {
            try
            {
                if (IsVisibleBackdrop)
                {
                    IsVisibleBackdrop = false;
                }
                if (IsSort == 3)
                {
                    IsSort = 2;
                    objRadius360XQuery.SortDescriptors(rdg, 0, "AvailableQty");
                }
                else if (IsSort == 2)
                {
                    IsSort = 1;
                    objRadius360XQuery.SortDescriptors(rdg, 1, "AvailableQty");
                }
                else
                {
                    IsSort = 3;
                    rdg.SortDescriptors.Clear();
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "NewOrderViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        private void CustomInfoCancel()
        {
            IsVisiblePopupCustomInfoList = false;
        }

        /// <summary>
        /// Waits until the advanced popup is closed before the command completes.
        /// </summary>
        [RelayCommand]
        private async Task AdvanceFilterPopup()
        {
            if (IsVisibleBackdrop)
            {
                IsVisibleBackdrop = false;
            }
            await Microsoft.Maui.Controls.Shell.Current.ShowPopupAsync(new AdvancePopup());

        }

        [RelayCommand]
        private async Task ClearAllFilter()
        {
            if (IsVisibleBackdrop)
            {
                IsVisibleBackdrop = false;
            }
            await Shell.Current.DisplayAlert("Under Construction", "We are creating something exciting for you.", "OK");
        }


        [RelayCommand]
        private void Update()
        {
        }


        [RelayCommand]
        private void LabelTap(object obj)
        {
        }

        /// <summary>
        /// If no line items are checked, confirming deletes the customer's whole order and
        /// navigates back. If items are checked, only those lines are deleted, and the message
        /// shows the count, such as "2 items".
        /// </summary>
        [RelayCommand]
        private async Task Delete(object obj)
        {
            if (IsVisibleBackdrop)
            {
                IsVisibleBackdrop = false;
            }

            try
            {
                // When IsValidQuantity is set, this tap only resets the flag and deletes nothing.
                if (IsValidQuantity)
                {
                    IsValidQuantity = false;
                    return;
                }
                string SalesOrderLineItemId = "";
                string msg = "Are you sure, you want to delete the order?";
                List<NewOrderGridProperty> selectedITems = null;
                if (SalesOrderCheckBoxList.Any(x => x.IsSelectItem))
                {
                    selectedITems = SalesOrderCheckBoxList.Where(x => x.IsSelectItem).ToList();
                    // Selected ids are joined with "','". For example, ids A and B become A','B.
                    SalesOrderLineItemId = string.Join("','", selectedITems.Select(x => x.SalesOrderLineItemId).ToList());
                    int count = selectedITems.Count();
                    string txt = count == 1 ? $"{count} item" : $"{count} items";
                    msg = $"Are you sure, you want to delete {txt}?";
                }
                if (await Shell.Current.DisplayAlert("Confirm!", msg, "Yes", "No"))
                {
                    if (string.IsNullOrEmpty(SalesOrderLineItemId))
                    {
                        objRadius360XQuery.DeleteSOAndSOItems(Customer.Id);
                        await Shell.Current.GoToAsync("../");
                    }
                    else
                    {
                        IsActivityInProgres = true;
                        // The parent order is read through the first selected item's Id, so all
                        // checked lines are treated as belonging to that one order.
                        Models.SalesOrder so = (Models.SalesOrder)MainLib.SalesOrderDB.GetItem(selectedITems[0].Id);
                        objRadius360XQuery.DeletesalesOrderLineItemById(SalesOrderLineItemId);
                        // Tax is summed again after the lines are removed, so the stored total
                        // reflects only the remaining items.
                        ST = objRadius360XQuery.GetTaxDetailsBySalesOrderId(so.ID, GetSalesTaxGroupRate(), false).Sum(x => x.TaxAmount);
                        objRadius360XQuery.UpdateSalesOrderTotalAmount(so, ST, GetSalesTaxGroupRate());
                        SalesOrderCheckBoxList.Clear();
                        // An order left with zero items is removed entirely before the grid
                        // reloads.
                        if (objRadius360XQuery.GetSalesOrderItemCount(so.ID) == 0)
                        {
                            objRadius360XQuery.DeleteSOAndSOItems(Customer.Id);
                        }
                        LoadData();
                        if (FamilyAutomationEnabled)
                        {
                            // Runs family automation once for each distinct FamilyCode among the
                            // deleted items. For example, codes X, X and Y give two calls.
                            selectedITems.GroupBy(item => item.FamilyCode)
                                         .Select(group => group.First()).ToList()
                                         .ForEach(mod => UpdateFamilyAutomationItems(mod));
                        }
                        IsActivityInProgres = false;
                        await Task.Delay(10);
                        int count = selectedITems.Count();
                        string txt = count == 1 ? $"{count} item has been deleted." : $"{count} items have been deleted.";
                        await Shell.Current.DisplayAlert("", txt, "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "NewOrderViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Both branches hide the backdrop and any applied-filter strip, disable
        /// IsAllowAdvanceFilter, show the off button and set row spacing to 6. Phones show the
        /// separate phone panel, while other devices show the inline panel.
        /// </summary>
        [RelayCommand]
        private void AdvanceFilter()
        {
            if (IsVisibleBackdrop)
            {
                IsVisibleBackdrop = false;
            }

            if (IsAdvanceFilterAfterApply)
            {
                IsAdvanceFilterAfterApply = false;
            }

            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                IsAdvanceFilterPhoneView = true;
                IsAdvanceFilter = false;
                IsAllowAdvanceFilter = false;
                IsAdvanceFilterOffBtn = true;
                GridRowSpacing = 6;
            }
            else
            {
                IsAllowAdvanceFilter = false;
                IsAdvanceFilterOffBtn = true;
                IsAdvanceFilter = true;
                IsAdvanceFilterPhoneView = false;
                GridRowSpacing = 6;
            }
        }

        /// <summary>
        /// Resets every advanced-filter flag to its closed state and sets row spacing back to 0.
        /// </summary>
        [RelayCommand]
        private void AdvanceFilterOff()
        {
            IsAllowAdvanceFilter = true;
            IsAdvanceFilterOffBtn = false;
            IsAdvanceFilter = false;
            IsAdvanceFilterAfterApply = false;
            IsAdvanceFilterPhoneView = false;
            GridRowSpacing = 0;
        }

        /// <summary>
        /// On phones IsAdvanceFilterOffBtn and IsAllowAdvanceFilter keep their values. Other
        /// devices hide the off button and allow the filter again.
        /// </summary>
        [RelayCommand]
        public void AdvanceFilterAfterApply()
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                IsAdvanceFilterAfterApply = true;
                IsAdvanceFilter = false;
                IsAdvanceFilterPhoneView = false;
            }
            else
            {
                IsAdvanceFilterAfterApply = true;
                IsAdvanceFilterOffBtn = false;
                IsAllowAdvanceFilter = true;
                IsAdvanceFilter = false;
                IsAdvanceFilterPhoneView = false;
            }
        }

        /// <summary>
        /// Hides the filter panels but leaves IsAdvanceFilterAfterApply unchanged, so an
        /// applied-filter strip stays visible.
        /// </summary>
        [RelayCommand]
        public void CloseFilter()
        {
            IsAdvanceFilter = false;
            IsAdvanceFilterPhoneView = false;
            IsAdvanceFilterOffBtn = false;
            IsAllowAdvanceFilter = true;
        }

        /// <summary>
        /// Re-enables IsAllowAdvanceFilter only when the off button was showing.
        /// </summary>
        [RelayCommand]
        public void ClearAll()
        {
            IsAdvanceFilterAfterApply = false;
            if (IsAdvanceFilterOffBtn)
            {
                IsAdvanceFilterOffBtn = false;
                IsAllowAdvanceFilter = true;
            }
        }
        /// <summary>
        /// Does not inspect StepQty itself. Each call shows the limit alert and, once it is
        /// dismissed, sets StepQty to 1.
        /// </summary>
        [RelayCommand]
        private async Task ValidateStepQty()
        {
            try
            {
                await Shell.Current.DisplayAlert("Alert", "Step Qty can not be more then 9999.", "Ok");
                StepQty = 1;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "NewOrderViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion


        #region
        /// <summary>
        /// Each collection is cleared before its reference is nulled. Assigning GriP null goes
        /// through its setter, which skips the load because the value is null.
        /// </summary>
        public void Dispose()
        {
            if (GridPropertyList != null)
            {
                GridPropertyList.Clear();
                GridPropertyList = null;
            }
            if (NewOrderGridPropertyList != null)
            {
                NewOrderGridPropertyList.Clear();
                NewOrderGridPropertyList = null;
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
            InventorySiteId = null;
            SalesOrder = null;
            Customer = null;
            ShippingMethod = null;
        }

        /// <summary>
        /// Looks up stored button settings whose PropetyName field equals the text
        /// "btnAddItemFromPriceListIsView". If any rows exist, the first row's PropertyIsVisible is
        /// converted with Convert.ToBoolean. Otherwise the default of true stays in place.
        /// </summary>
        public void SetDaynamicButton()
        {

            List<MasterButtonCustom> lstbut = MainLib.MasterButtonCustomDB.GetItemsFromIdOfField("PropetyName", nameof(btnAddItemFromPriceListIsView));
            if (lstbut.Any())
            {
                BtnAddItemFromPriceListIsView = Convert.ToBoolean(lstbut.FirstOrDefault().PropertyIsVisible);
            }
        }
        #endregion
    }
}
