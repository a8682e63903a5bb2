/*
 * Lets the user pick items to add to one customer's order. Rows come either from the paged query
 * in LoadData and GetMoreItems, which share page counters under a lock, or from
 * ShowAndApplySelectedFilter, which intersects item ids across custom-field chip groups. Sort,
 * price-range, search and inventory-site changes all return to one of these two loaders, and take
 * the chip path whenever AfterApplyFilters is non-empty. Each loaded row gets its available
 * quantity and check state, and AddItemCheckedList keeps checked rows by ItemId across reloads.
 * Price settings have an edit copy and an applied copy, moved between by PriceRangeInit and
 * PriceRangeApply, and only the applied copy reaches the queries.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Platform;
using BelraTro.Models;
using BelraTro.PopUpPages;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro
{
    partial class AddItemsPopUpViewModel : BBaseViewModel, IStepper, IDisposable
    {
        #region Public fields
        /// <summary>
        /// Rows shown in the grid. LoadData and GetMoreItems add pages to it, while
        /// ShowAndApplySelectedFilter and SearchFilteredData clear it and refill it in place.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<NewOrderGridProperty> addItemList;

        [ObservableProperty]
        private List<MasterGridCustom> gridPropertyListPopUp;

        [ObservableProperty]
        private ObservableCollection<ItemGridProperty> productInfoList;

        /// <summary>
        /// Rows the user has checked, matched by ItemId. OnInventorySiteChanged replaces it with a
        /// new empty collection, so checks do not carry over to another site.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<NewOrderGridProperty> addItemCheckedList;

        [ObservableProperty]
        private string inventorySiteId;

        [ObservableProperty]
        private bool isVisibleSearchFilter = false;

        [ObservableProperty]
        private bool isVisiblePopupCustomInfoList = false;

        [ObservableProperty]
        private bool isVisibleSortup = true;

        [ObservableProperty]
        private bool isVisibleSortdown = false;

        [ObservableProperty]
        private bool isOrderGuide = false;

        [ObservableProperty]
        private bool isEnableInventorySite = false;

        [ObservableProperty]
        private bool isDropDownClose;

        [ObservableProperty]
        private bool isDropDownCloseFilter;

        [ObservableProperty]
        private bool isDropDownClosePhFilter;

        [ObservableProperty]
        private string customerId = "";

        [ObservableProperty]
        private string priceLavelId = "";

        [ObservableProperty]
        private string salesRepCustomerRelationId = "";

        [ObservableProperty]
        private bool isVisibleProductInfo = false;

        [ObservableProperty]
        private List<InventorySite> inventorySites;

        [ObservableProperty]
        private InventorySite inventorySite;

        [ObservableProperty]
        public bool isActivityInProgres;

        [ObservableProperty]
        public int ordType;

        [ObservableProperty]
        public bool isValidQuantity = false;

        [ObservableProperty]
        private bool isDisplayPopup;

        [ObservableProperty]
        private bool btnPriceFilterIsView = true;

        [ObservableProperty]
        private bool btnClearQty = true;

        [ObservableProperty]
        private List<GridFilter> gridFilterList;

        [ObservableProperty]
        private GridFilter gridFilter;

        /// <summary>
        /// Sort mode passed to the item queries. AvlSort cycles it 3 → 2 → 1 → 3, starting from 3.
        /// </summary>
        [ObservableProperty]
        private int isSort = 3;

        [ObservableProperty]
        private bool isSelectionChanged;

        [ObservableProperty]
        private bool isSelectAllAddItem;

        /// <summary>
        /// 0 means no select-all action is pending. OnSelectOptionAddItemChanged turns 1 into
        /// IsSelectAllAddItem true and 2 into false.
        /// </summary>
        [ObservableProperty]
        private int selectOptionAddItem;

        /// <summary>
        /// While true, CheckBox_CheckedChanged leaves the select-all state alone, so per-row events
        /// raised during a select-all do not reset it.
        /// </summary>
        [ObservableProperty]
        private bool isTapSelectAllAddItem;

        [ObservableProperty]
        private SearchBar searchBar;

        /// <summary>
        /// Mirrors Radius360XGlobal.StepQty. OnStepQtyChanged writes every change back to the
        /// global, which the plus and minus handlers read.
        /// </summary>
        [ObservableProperty]
        private int stepQty;

        [ObservableProperty]
        private double oDPopupHeight;

        [ObservableProperty]
        private double oDPopupWidth;

        [ObservableProperty]
        private string itmNames;

        [ObservableProperty]
        private List<string> itmIds;

        [ObservableProperty]
        private bool isAllowAnywarehouse;

        [ObservableProperty]
        private bool isAdvanceFilterOffBtn;

        [ObservableProperty]
        private bool isAdvanceFilter;

        [ObservableProperty]
        private bool isAdvanceFilterAfterApply;

        [ObservableProperty]
        private bool isAdvanceFilterPhoneView;

        [ObservableProperty]
        private bool isAdvanceFilterPhone = true;

        [ObservableProperty]
        private bool isAllowAdvanceFilter;

        [ObservableProperty]
        private double gridRowSpacing;

        [ObservableProperty]
        public ObservableCollection<ChipsetModel> afterApplyFilters;

        [ObservableProperty]
        private ObservableCollection<PropertyItems> advanceCustomFieldList;

        [ObservableProperty]
        private bool isAdvanceFilterEnabledFromClientOption;

        /// <summary>
        /// Edit copy of the price range, bound to the filter inputs. The queries never read it
        /// directly; PriceRangeApply copies it into the *Apply fields.
        /// </summary>
        [ObservableProperty]
        private string minPrice;

        [ObservableProperty]
        private string maxPrice;

        /// <summary>
        /// Applied price range sent to GetAddItems and GetFilterdItems. These defaults, "0.00" and
        /// "99999", are also what PriceClear restores.
        /// </summary>
        [ObservableProperty]
        private string minPriceApply = "0.00";

        [ObservableProperty]
        private string maxPriceApply = "99999";

        /// <summary>
        /// Edit-side toggles for filtering on CPrice or SPrice. IsCPriceApply and IsSPriceApply
        /// hold the applied values.
        /// </summary>
        [ObservableProperty]
        private bool isCPrice;

        [ObservableProperty]
        private bool isSPrice;

        [ObservableProperty]
        private bool isCPriceApply;

        [ObservableProperty]
        private bool isSPriceApply;

        [ObservableProperty]
        private FontAttributes priceFilterFontAttributes;

        #endregion Public fields

        /// <summary>
        /// Reads client options into flags and prepares the grid column list for one customer. It
        /// does not load any rows; setting InventorySite later does that.
        /// </summary>
        public AddItemsPopUpViewModel(string customerId)
        {
            // Cached here once. SetSalesOrderItemInfo reads this flag for every row, whereas
            // GetFilterAndInventory asks the query object again.
            IsAllowAnywarehouse = objRadius360XQuery.IsAllowAnyWareHouse();
            StepQty = Radius360XGlobal.StepQty;
            IsEnableInventorySite = true;
            IsSelectionChanged = false;
            IsVisibleSearchFilter = false;
            IsVisiblePopupCustomInfoList = false;
            try
            {
                SetDynamicProperty("NewOrder", "AddItemGrid", "");
                // Forces the IsFree column visible (1) or hidden (0) from the client option,
                // replacing whatever visibility the list held after SetDynamicProperty.
                foreach (var property in GridPropertyList.Where(x => x.PropertyName == "IsFree"))
                {
                    property.PropertyIsVisible = Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_FREE_ITEM) ? 1 : 0;
                }

                // Assigns a new list holding the same entries, so the property gets a new
                // reference after the in-place IsFree edits.
                GridPropertyList = new List<MasterGridCustom>(GridPropertyList);
                GridPropertyListPopUp = Radius360XGlobal.GetGridPropertyList("Item", "ItemGrid");
                CustomerId = customerId;
                // With an unknown customer the null-conditional leaves PriceLavelId null rather
                // than throwing.
                PriceLavelId = MainDefinitions.CustomerDB.GetItem(customerId)?.PriceLevelId;
                IsOrderGuide = Radius360XGlobal.IsAllow(ClientOptionEnum.ORDER_GUIDE_CHECK);
                IsMultipleWareHouse = Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_MULTI_WARE_HOUSE);
                AfterApplyFilters = new ObservableCollection<ChipsetModel>();
                IsAdvanceFilterEnabledFromClientOption = Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_AdvanceFilter);
                IsAllowAdvanceFilter = IsAdvanceFilterEnabledFromClientOption;
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so every assignment after the failing step
                // keeps its field default.
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        public void GetFilterAndInventory()
        {
            try
            {
                // The filter list is set through the UI dispatcher, so it may be applied after the
                // inventory-site selection below has already run.
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    GridFilterList = objRadius360XQuery.GetGridFilterList(GridPropertyList);
                    if (GridFilterList != null && GridFilterList.Count > 0)
                    {
                        // The first filter in the list becomes the default search column.
                        GridFilter = GridFilterList?.FirstOrDefault();
                    }
                });

                InventorySites = objRadius360XQuery.InventorySites();
                // Sites are narrowed to the sales rep's mapped sites only when the option is on
                // and at least one mapping exists. With no mappings the full list stays.
                if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_SALES_REP_INVENTORYSITE_MAP))
                {
                    var siteMaps = MainDefinitions.SalesRepInventorySiteMapDB.GetItemsFromIdOfField("SalesRepId", objRadius360XQuery.GetSalesRep().ID);
                    if (siteMaps.Any())
                    {
                        var lstSalesRapMapSite = siteMaps.Select(x => x.InventorySiteId).ToList();
                        InventorySites = InventorySites.Where(x => lstSalesRapMapSite.Contains(x.ID)).ToList();
                    }
                }

                if (InventorySites != null && InventorySites.Count > 0)
                {
                    // Picks the default site. With any-warehouse allowed it is the site whose Name
                    // equals the IS_ALLOW_ANY_SITE option data; otherwise it is the first with
                    // IsDefaultSite == 1. If there is no match, or the match has an empty ID, the
                    // first site in the list is used.
                    InventorySite defaultSite = null;
                    if (objRadius360XQuery.IsAllowAnyWareHouse())
                    {
                        defaultSite = InventorySites.Where(x => x.Name == Radius360XGlobal.GetClientOptionData(ClientOptionEnum.IS_ALLOW_ANY_SITE))?.FirstOrDefault();
                    }
                    else
                    {
                        defaultSite = InventorySites.Where(x => x.IsDefaultSite == 1)?.FirstOrDefault();
                    }

                    if (defaultSite != null && !string.IsNullOrEmpty(defaultSite.ID))
                    {
                        // Setting InventorySite runs OnInventorySiteChanged, which resets the
                        // checked list and reloads the grid.
                        InventorySite = defaultSite;
                    }
                    else
                    {
                        InventorySite = InventorySites?.FirstOrDefault();
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Enriches one row in place: it sets AvailableQty from the inventory record and re-marks
        /// the row checked if its ItemId is already in AddItemCheckedList.
        /// </summary>
        public void SetSalesOrderItemInfo(NewOrderGridProperty item)
        {
            try
            {
                InventorySiteMod siteInfo = null;
                if (IsAllowAnywarehouse)
                {
                    var anyWareHouse = objRadius360XQuery?.GetAnyWareHouse();
                    // The any-warehouse lookup is used only when that option is on and the
                    // selected site's Name equals the any-warehouse site's Name. Otherwise the
                    // row's own inventorySiteId is used.
                    if (anyWareHouse != null && anyWareHouse.Name == InventorySite.Name)
                    {
                        siteInfo = objRadius360XQuery?.GetInventoryAnyWarehouses(item.ItemId)?.FirstOrDefault();
                    }
                    else
                    {
                        siteInfo = objRadius360XQuery?.GetInventoryWarehouses(item.ItemId, item.inventorySiteId)?.FirstOrDefault();
                    }
                }
                else
                {
                    siteInfo = objRadius360XQuery?.GetInventoryWarehouses(item.ItemId, item.inventorySiteId)?.FirstOrDefault();
                }

                // If no inventory record is found, AvailableQty keeps whatever value the loaded
                // row already had.
                if (siteInfo != null)
                {
                    // The available figure comes from GetAllocatedQty, which is given on-hand,
                    // on-sales-order and reserve quantities for this customer.
                    item.AvailableQty = (double)objRadius360XQuery?.GetAllocatedQty(item.ItemId, CustomerId, siteInfo.QuantityOnHand, siteInfo.QuantityOnSalesOrders, siteInfo.ReserveQty);
                }

                // Restores the check mark on rows that come back after paging, filtering or
                // searching, so the grid matches AddItemCheckedList.
                if (AddItemCheckedList.Any(x => x.ItemId == item.ItemId))
                {
                    item.Column6 = "True";
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        //Filter Pop up
        #region Relay commands
        [RelayCommand]
        void CPrice()
        {
            // Changes only the edit copy. The applied flag changes in PriceRangeApply.
            IsCPrice = !IsCPrice;
        }

        [RelayCommand]
        void SPrice()
        {
            IsSPrice = !IsSPrice;
        }

        [RelayCommand]
        async void PriceClear()
        {
            // Resets both the edit and the applied price settings to their defaults, then reloads
            // through whichever path is active.
            PriceFilterFontAttributes = FontAttributes.None;
            IsCPrice = IsCPriceApply = false;
            IsSPrice = IsSPriceApply = false;
            MaxPrice = "99999";
            MaxPriceApply = "99999";
            MinPrice = "0.00";
            MinPriceApply = "0.00";

            // Raises the busy flag and awaits briefly so the UI gets a turn before the synchronous
            // reload below.
            IsActivityInProgres = true;
            await Task.Delay(10);

            // Applied chips take priority: with any chip present the chip filter is re-run,
            // otherwise the paged load restarts from the first page.
            if (AfterApplyFilters.Count() > 0)
                ShowAndApplySelectedFilter(AfterApplyFilters);
            else
                LoadData();
            IsActivityInProgres = false;
        }
        /// <summary>
        /// Commits the edited price settings to the applied copy, then reloads the same way as
        /// PriceClear.
        /// </summary>
        public async void PriceSync()
        {
            PriceRangeApply();
            IsActivityInProgres = true;
            await Task.Delay(10);

            if (AfterApplyFilters.Count() > 0)
                ShowAndApplySelectedFilter(AfterApplyFilters);
            else
                LoadData();
            IsActivityInProgres = false;
        }
        [RelayCommand]
        void OpenFilter()
        {
            // The backdrop is toggled only on phones; other idioms just show the search filter.
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                IsVisibleBackdrop = !IsVisibleBackdrop;
            }

            IsVisibleSearchFilter = true;
        }

        [RelayCommand]
        void CancelSearchMore()
        {
            IsVisibleSearchFilter = false;
        }

        [RelayCommand]
        void AdvancePopup()
        {
            IsVisiblePopupCustomInfoList = true;
        }

        [RelayCommand]
        void AdvanceClosePopup()
        {
            IsVisiblePopupCustomInfoList = false;
        }

        /// <summary>
        /// Swaps which sort icon is visible and sorts the grid's Quantity column with direction 0.
        /// This sorts only the view and does not reload data.
        /// </summary>
        [RelayCommand]
        void SmalltoLarge(RadDataGrid rdg)
        {
            if (IsVisibleSortup)
            {
                IsVisibleSortup = false;
            }

            IsVisibleSortdown = true;
            objRadius360XQuery.SortDescriptors(rdg, 0, "Quantity");
        }

        /// <summary>
        /// Mirror of SmalltoLarge, using direction 1.
        /// </summary>
        [RelayCommand]
        void LargetoSmall(RadDataGrid rdg)
        {
            if (IsVisibleSortdown)
            {
                IsVisibleSortdown = false;
            }

            IsVisibleSortup = true;
            objRadius360XQuery.SortDescriptors(rdg, 1, "Quantity");
        }

        /// <summary>
        /// Runs a search. If a filter column is set and no chips are applied, it reloads through
        /// LoadData, which passes SearchBarText and the column to the query. Otherwise, non-empty
        /// text filters the rows already in the grid, and empty text re-runs the chip filter, which
        /// falls back to LoadData when there are no chips.
        /// </summary>
        [RelayCommand]
        void Search(string sText)
        {
            IsVisibleNoData = false;

            if (GridFilter is not null && !string.IsNullOrEmpty(GridFilter.FilterColumnId) && AfterApplyFilters.Count() == 0)
            {
                LoadData();
                return;
            }

            if (!sText.Equals(string.Empty))
            {
                SearchFilteredData(sText);
            }
            else
            {
                ShowAndApplySelectedFilter(AfterApplyFilters);
            }
        }

        [RelayCommand]
        void SearchMore(SearchBar sBar)
        {
            // Stores the search bar, because GetMoreItems and Button_Clicked pass it to their
            // queries.
            SearchBar = sBar;
            try
            {
                // Exceptions from Search, including a null search text reaching sText.Equals, are
                // caught and logged here.
                Search(SearchBarText);
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "ItemsViewModel", MethodBase.GetCurrentMethod().Name, "");
            }
        }

        [RelayCommand]
        void AvlSort(RadDataGrid rdg)
        {
            // Cycles the sort mode. Starting from 3 the values go 2, then 1, then back to 3.
            if (IsSort == 3)
            {
                IsSort = 2;
            }
            else
            {
                if (IsSort == 2)
                {
                    IsSort = 1;
                }
                else
                {
                    IsSort = 3;
                }
            }

            // Without chips the paged load restarts with the new IsSort. With chips, the sort is
            // passed to the chip filter.
            if (!AfterApplyFilters.Any())
            {
                LoadData();
                return;
            }

            ShowAndApplySelectedFilter(AfterApplyFilters, IsSort);
        }

        #endregion Relay commands
        #region Public methods

        /// <summary>
        /// Starts the grid over from the first page, creating AddItemList on first use.
        /// </summary>
        public void LoadData()
        {
            try
            {
                if (AddItemList is null)
                {
                    AddItemList = new ObservableCollection<NewOrderGridProperty>();
                }

                AddItemList?.Clear();
                // Both counters must be zeroed here. GetMoreItems derives the offset from
                // currentCount, so a stale value would skip rows on the first page.
                loadedItemCount = 0;
                currentCount = 0;
                IsVisibleNoData = false;
                GetMoreItems(AddItemList);
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "NewOrderViewModel", MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Fetches the next page and appends it to mainItemList. It also updates the paging
        /// counters, the no-data flag and the select-all state; a null list returns without doing
        /// anything.
        /// </summary>
        public void GetMoreItems(ObservableCollection<NewOrderGridProperty> mainItemList)
        {
            if (mainItemList is null)
            {
                return;
            }

            // countLock keeps the offset computation, the appends and the currentCount increment
            // together, so overlapping calls cannot fetch the same page twice.
            lock (countLock)
            {
                try
                {
                    // The offset counts whole pages already fetched. If batchCount were 20, the
                    // third call (currentCount 2) would request offset 40.
                    var offset = 0;
                    if (currentCount > 0)
                    {
                        offset = currentCount * batchCount;
                    }

                    var itemList = objRadius360XQuery.GetAddItems(
                        offset, batchCount, SearchBarText, SearchBar, false,
                        GridFilter?.FilterColumnId, CustomerId, InventorySite?.ID,
                        InventorySite?.Name, IsSort, IsCPriceApply, IsSPriceApply, MinPriceApply, MaxPriceApply);
                    // AsOrdered keeps rows in query order. The loop body runs on the calling
                    // thread, one row at a time.
                    foreach (var item in itemList.AsParallel().AsOrdered().WithDegreeOfParallelism(4))
                    {
                        SetSalesOrderItemInfo(item);
                        mainItemList.Add(item);
                    }

                    // A full page means more rows may exist, so itemLoadMoreItem stays true. A
                    // short page ends paging, and the no-data flag is set only when the very first
                    // page is empty.
                    if (itemList is not null && batchCount == itemList.Count())
                    {
                        loadedItemCount += batchCount;
                        IsVisibleNoData = false;
                        itemLoadMoreItem = true;
                    }
                    else
                    {
                        if (offset == 0 && itemList.Count() <= 0)
                        {
                            IsVisibleNoData = true;
                        }

                        loadedItemCount += itemList.Count();
                        itemLoadMoreItem = false;
                    }

                    // Compares counts only. For example, 3 checked rows and 3 loaded rows sets
                    // select-all, and so do 0 and 0 on an empty grid.
                    if (AddItemCheckedList.Count() == AddItemList.Count())
                    {
                        SelectOptionAddItem = 0;
                        IsSelectAllAddItem = true;
                    }
                    else
                    {
                        SelectOptionAddItem = 0;
                        IsSelectAllAddItem = false;
                    }

                    if (itemList is not null)
                    {
                        itemList.Clear();
                        itemList = null;
                    }

                    // currentCount advances even after a short or empty page.
                    currentCount++;
                }
                catch (Exception ex)
                {
                    // Failures are logged twice, and the lock is released as control leaves the
                    // lock block.
                    Logger.LogInfo("ItemsViewModel", "ItemsViewModel -" + ex.Message);
                    AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// Entry_s the unfocused.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void Entry_Unfocused(object sender)
        {
            try
            {
                // After the quantity box loses focus, it validates the typed quantity against the
                // sites, mirrors the result onto the view model and recalculates the row.
                if (((View)sender).BindingContext is NewOrderGridProperty mod)
                {
                    Radius360XGlobal.CheckQtyItemSites(mod.Quantity.ToString(), CustomerId, mod, objRadius360XQuery);
                    OnPropertyChanged(nameof(IsValidQuantity));
            // The view model flag is the inverse of the row's own flag, so it is true when the
            // row's quantity failed the check.
            IsValidQuantity = !mod.IsValidQuantity;
                    mod.Calculation();
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Tapes the gesture recognizer_ tapped.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void TapGestureRecognizer_Tapped(object sender)
        {
            try
            {
                if (((View)sender).BindingContext is NewOrderGridProperty mod)
                {
                    mod.CustomerId = CustomerId;
                    // Only taps on elements whose AutomationId contains "Name", "FullName" or
                    // "Description" open the product description popup. Other taps only stamp
                    // CustomerId on the row.
                    if (((View)sender).AutomationId.Contains("Name") || ((View)sender).AutomationId.Contains("FullName") || ((View)sender).AutomationId.Contains("Description")
                        )
                    {
                        mod.PopupType = "ProductDescriptionPopup";
                        var page = Shell.Current;
                        // The popup is shown from the main thread on the current Shell page.
                        Device.BeginInvokeOnMainThread(async () => {
                            await page.ShowPopupAsync(new ProductDescriptionPopup(mod));
                        });
                    }
                }
            }
            catch(Exception ex){
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);}
        }

        /// <summary>
        /// Plus buttons the clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void PlusBtn_Clicked(object sender)
        {
            try
            {
                if (((View)sender).BindingContext is NewOrderGridProperty mod)
                {
                    // The SQtyPlusBtn button raises BackOrderQty by the step without a site check.
                    // Any other plus button raises Quantity, for example 10 + step 6 = 16, and
                    // then re-runs the site check.
                    if (((View)sender).AutomationId == "SQtyPlusBtn")
                    {
                        mod.BackOrderQty = mod.BackOrderQty + Radius360XGlobal.StepQty;
                    }
                    else
                    {
            // Cleared before the check so the previous row's result does not stay shown.
            IsValidQuantity = false;
                        mod.Quantity = mod.Quantity + Radius360XGlobal.StepQty;
                        Radius360XGlobal.CheckQtyItemSites(mod.Quantity.ToString(), CustomerId, mod, objRadius360XQuery);
                    }

                    mod.Calculation();
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Minus buttons the clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void MinusBtn_Clicked(object sender)
        {
            try
            {
                if (((View)sender).BindingContext is NewOrderGridProperty mod)
                {
                    // Steps the quantity down, clamped at zero. With step 6, 10 becomes 4, and 4
                    // becomes 0 instead of -2.
                    if (mod.Quantity >= Radius360XGlobal.StepQty)
                    {
                        mod.Quantity = mod.Quantity - Radius360XGlobal.StepQty;
                    }
                    else
                    {
                        mod.Quantity = 0;
                    }

            IsValidQuantity = false;
                    Radius360XGlobal.CheckQtyItemSites(mod.Quantity.ToString(), CustomerId, mod, objRadius360XQuery);
                    mod.Calculation();
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Images the clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void Image_Clicked(object sender)
        {
            if (((View)sender).BindingContext is GridProperty mod)
            {
            }
        }

        [RelayCommand]
        public async void ClearQty()
        {
            // Asks for confirmation first. Only rows in the current grid with Quantity > 0 are
            // passed to ClearGridCol, and then the grid reloads through the active path.
            if (await DisplayAlert.ShowAlertAsync(
            "Confirm",
            "Do you want to clear all filled Qty fields?", "Yes", "No"))
            {
                Radius360XGlobal.ClearGridCol(AddItemList.Where(x => x.Quantity > 0).ToList());
                if (AfterApplyFilters.Count() > 0)
                    ShowAndApplySelectedFilter(AfterApplyFilters);
                else
                    LoadData();
            }
        }

        #endregion Public methods
        #region Public internal void
        /// <summary>
        /// Checkboxes the checked changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        internal void CheckBox_CheckedChanged(object sender)
        {
            try
            {
                // Any interaction with a row checkbox closes all three dropdowns.
                if (IsDropDownClose || IsDropDownClosePhFilter || IsDropDownCloseFilter)
                {
                    IsDropDownClose = false;
                    IsDropDownCloseFilter = false;
                    IsDropDownClosePhFilter = false;
                }

                if (((View)sender).BindingContext is NewOrderGridProperty mod)
                {
                    // Locks the site picker while any displayed row is checked; a site change
                    // would otherwise reset AddItemCheckedList in OnInventorySiteChanged.
                    IsEnableInventorySite = !AddItemList.Any(x => x.Column6 == "True");

                    // Syncs AddItemCheckedList by ItemId. A row not yet in the list is added; a
                    // listed row that is checked is marked "True"; a listed row that is unchecked
                    // has its highlight reset and is removed.
                    NewOrderGridProperty orderLine = AddItemCheckedList.Where(x => x.ItemId == mod.ItemId).FirstOrDefault();

                    if (orderLine == null || string.IsNullOrEmpty(orderLine.ItemId))
                    {
                        AddItemCheckedList.Add(mod);
                    }
                    else
                    {
                        if (mod.Column6 == "True")
                        {
                            orderLine.Column6 = "True";
                        }
                        else
                        {
                            if (orderLine.RowColorStatus == 1)
                            {
                                orderLine.RowColorStatus = 0;
                                orderLine.ChangedRowColorStatus();
                            }

                            AddItemCheckedList.Remove(orderLine);
                        }
                    }

                    // Skipped during a select-all tap. Select-all shows as on only when every
                    // displayed row is checked and loadedItemCount equals the number of displayed
                    // rows.
                    if (!IsTapSelectAllAddItem)
                    {
                        if (AddItemList.All(x => x.Column6 == "True") && loadedItemCount == AddItemList.Count)
                        {
                            SelectOptionAddItem = 0;
                            IsSelectAllAddItem = true;
                        }
                        else
                        {
                            SelectOptionAddItem = 0;
                            IsSelectAllAddItem = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Fixes the width of the "All" column and disables filtering and editing on it. Each call
        /// also toggles whether that column is frozen.
        /// </summary>
        internal void SelectAllCol(RadDataGrid orderGuidesDataGrid)
        {
            try
            {
                orderGuidesDataGrid.Columns["All"].SizeMode = DataGridColumnSizeMode.Fixed;
                orderGuidesDataGrid.Columns["All"].CanUserFilter = false;
                orderGuidesDataGrid.Columns["All"].CanUserEdit = false;
                orderGuidesDataGrid.Columns["All"].IsFrozen = !orderGuidesDataGrid.Columns["All"].IsFrozen;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion Public internal void
        #region Private void

        /// <summary>
        /// Closes any open dropdowns, then applies the select-all state to every row.
        /// </summary>
        private void Chk_CheckedChanged(object sender)
        {
            if (IsDropDownClose || IsDropDownClosePhFilter || IsDropDownCloseFilter)
            {
                IsDropDownClose = false;
                IsDropDownCloseFilter = false;
                IsDropDownClosePhFilter = false;
            }

            SelectAll_CheckedChanged();
        }

        /// <summary>
        /// Picks 2 when all rows are currently selected and 1 otherwise.
        /// OnSelectOptionAddItemChanged then flips IsSelectAllAddItem, so from all-selected the
        /// option is 2, the flag becomes false and the site picker is re-enabled.
        /// </summary>
        private void SelectAll_Clicked(object sender)
        {
            // The tap flag is raised only around the assignment, so handlers triggered
            // synchronously by it can tell a tap from a single-row change.
            IsTapSelectAllAddItem = true;
            SelectOptionAddItem = (IsSelectAllAddItem == true) ? 2 : 1;
            IsTapSelectAllAddItem = false;

            if (SelectOptionAddItem == 2)
            {
                IsEnableInventorySite = true;
            }
            else
            {
                IsEnableInventorySite = false;
            }
        }

        /// <summary>
        /// Guards currentCount and the page append in GetMoreItems.
        /// </summary>
        private readonly object countLock = new object();

        /// <summary>
        /// Does nothing while SelectOptionAddItem is 0. Otherwise it writes IsSelectAllAddItem onto
        /// every displayed row and syncs AddItemCheckedList with the same rules as
        /// CheckBox_CheckedChanged.
        /// </summary>
        private async void SelectAll_CheckedChanged()
        {
            try
            {
                if (SelectOptionAddItem != 0)
                {
                    for (var i = 0; i < AddItemList?.Count; i++)
                    {
                        AddItemList[i].Column6 = (IsSelectAllAddItem == true) ? "True" : "False";
                        AddItemList[i].Change();
                        NewOrderGridProperty orderLine = AddItemCheckedList.Where(x => x.ItemId == AddItemList[i].ItemId).FirstOrDefault();
                        if (orderLine == null || string.IsNullOrEmpty(orderLine.ItemId))
                        {
                            AddItemCheckedList.Add(AddItemList[i]);
                        }
                        else
                        {
                            if (AddItemList[i].Column6 == "True")
                            {
                                orderLine.Column6 = "True"; // update the value
                            }
                            else
                            {
                                if (orderLine.RowColorStatus == 1)
                                {
                                    orderLine.RowColorStatus = 0;
                                    orderLine.ChangedRowColorStatus();
                                }

                                AddItemCheckedList.Remove(orderLine); // set false, so remove here
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion Private void

        /// <summary>
        /// Asks the query object whether any of itemIds duplicate the customer's unsent items. The
        /// matching names and ids come back through ref parameters and are stored in ItmNames and
        /// ItmIds. On an exception it returns false and leaves both properties unchanged.
        /// </summary>
        public bool CheckUnsentDuplicateItems(string itemIds)
        {
            bool IsDuplicateItem = false;
            try
            {                
                var itemNames = ""; List<string> itemIds2 = new List<string> {};
                IsDuplicateItem = objRadius360XQuery.GetUnsentDuplicateItems(CustomerId, itemIds,
                BelraTro.Models.EnumCheckType.ItemDuplicate,
                ref itemNames, ref itemIds2);
                ItmNames = itemNames; ItmIds = itemIds2;
            }
            catch(Exception ex){
                AppErrorLogs(ex, "ItemsViewModel", MethodBase.GetCurrentMethod().Name, "");
            }
            return IsDuplicateItem;
        }

        #region Dispose
        /// <summary>
        /// Clears and nulls the collections, filters and the query object. Any method called
        /// afterwards finds these references null.
        /// </summary>
        public void Dispose()
        {
            if (GridPropertyList is not null)
            {
                GridPropertyList.Clear();
                GridPropertyList = null;
            }

            if (AddItemList is not null)
            {
                AddItemList.Clear();
                AddItemList = null;
            }

            if (GridFilterList is not null)
            {
                GridFilterList.Clear();
                GridFilterList = null;
            }

            if (GridPropertyListPopUp is not null)
            {
                GridPropertyListPopUp.Clear();
                GridPropertyListPopUp = null;
            }

            if (ProductInfoList is not null)
            {
                ProductInfoList.Clear();
                ProductInfoList = null;
            }

            if (AddItemCheckedList is not null)
            {
                AddItemCheckedList.Clear();
                AddItemCheckedList = null;
            }

            if (InventorySites is not null)
            {
                InventorySites.Clear();
                InventorySites = null;
            }

            if (AfterApplyFilters is not null)
            {
                AfterApplyFilters.Clear();
                AfterApplyFilters = null;
            }

            if (AdvanceCustomFieldList is not null)
            {
                AdvanceCustomFieldList.Clear();
                AdvanceCustomFieldList = null;
            }

            if (ItmIds is not null)
            {
                ItmIds.Clear();
                ItmIds = null;
            }

            if (SalesRep is not null)
            {
                SalesRep = null;
            }

            if (GridFilter is not null)
            {
                GridFilter = null;
            }

            InventorySiteId = null;
            CustomerId = null;
            objRadius360XQuery = null;
        }
        #endregion
        #region Onchange events
        /// <summary>
        /// A null site is ignored. Otherwise it starts a new empty checked list, records the site
        /// ID and reloads with the current IsSort, through the chips when any are applied.
        /// </summary>
        partial void OnInventorySiteChanged(InventorySite value)
        {
            if (value != null)
            {
                AddItemCheckedList = new ObservableCollection<NewOrderGridProperty>();
                InventorySiteId = value.ID;

                if (!AfterApplyFilters.Any())
                {
                    LoadData();
                    return;
                }

                ShowAndApplySelectedFilter(AfterApplyFilters, IsSort);
            }
        }

        /// <summary>
        /// 0 leaves IsSelectAllAddItem unchanged; 1 and 2 set it to true and false.
        /// </summary>
        partial void OnSelectOptionAddItemChanged(int value)
        {
            if (value == 1)
            {
                IsSelectAllAddItem = true;
            }
            else if (value == 2)
            {
                IsSelectAllAddItem = false;
            }
        }

        /// <summary>
        /// Writes through to the global, because the plus and minus handlers read
        /// Radius360XGlobal.StepQty rather than this property.
        /// </summary>
        partial void OnStepQtyChanged(int value)
        {
            Radius360XGlobal.StepQty = value;
        }
        #endregion
        #region Advance Filter relaycommand
        /// <summary>
        /// Opens the advance filter panel, with different visibility flags for phone and other
        /// idioms. The custom-field list is built only on the first open, or whenever it is empty.
        /// </summary>
        [RelayCommand]
        private async void AdvanceFilter()
        {
            if (IsVisibleBackdrop)
            {
                IsVisibleBackdrop = false;
            }

            // Hides the applied-chips bar while the panel is open.
            if (IsAdvanceFilterAfterApply)
            {
                if (AfterApplyFilters != null)
                    IsAdvanceFilterAfterApply = false;
            }
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                IsAdvanceFilter = true;
                IsAllowAdvanceFilter = false;
                IsAdvanceFilterPhone = false;
            }
            else
            {
                IsAllowAdvanceFilter = false;
                IsAdvanceFilterOffBtn = true;
                IsAdvanceFilter = true;
                GridRowSpacing = 6;
            }
        
            // Raises the busy flag and yields briefly before the synchronous build of the field
            // list.
            if (AdvanceCustomFieldList == null || AdvanceCustomFieldList.Count() == 0)
            {
                IsActivityInProgres = true;

                await Task.Delay(30);

                GetCustomFieldFilterList();

                IsActivityInProgres = false;
            }
        }

        /// <summary>
        /// Closes the panel and shows the applied-chips bar again only if chips exist. A null chip
        /// list leaves that flag unchanged; the phone branch also restores IsAdvanceFilterPhone.
        /// </summary>
        [RelayCommand]
        private void AdvanceFilterOff()
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                IsAllowAdvanceFilter = true;
                IsAdvanceFilterOffBtn = false;
                IsAdvanceFilter = false;
                if (AfterApplyFilters != null && AfterApplyFilters.Count() == 0)
                {
                    IsAdvanceFilterAfterApply = false;
                }
                else if (AfterApplyFilters != null && AfterApplyFilters.Count() > 0)
                {
                    IsAdvanceFilterAfterApply = true;
                }

                IsAdvanceFilterPhoneView = false;
                IsAdvanceFilterPhone = true;
                GridRowSpacing = 0;
            }
            else
            {
                IsAllowAdvanceFilter = true;
                IsAdvanceFilterOffBtn = false;
                IsAdvanceFilter = false;
                if (AfterApplyFilters != null && AfterApplyFilters.Count() == 0)
                {
                    IsAdvanceFilterAfterApply = false;
                }
                else if (AfterApplyFilters != null && AfterApplyFilters.Count() > 0)
                {
                    IsAdvanceFilterAfterApply = true;
                }

                IsAdvanceFilterPhoneView = false;
                GridRowSpacing = 0;
            }
        }

        /// <summary>
        /// Switches from the open panel to the applied-chips view, with the phone branch also
        /// restoring IsAdvanceFilterPhone.
        /// </summary>
        [RelayCommand]
        public void AdvanceFilterAfterApply()
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                IsAdvanceFilterAfterApply = true;
                IsAdvanceFilter = false;
                IsAdvanceFilterPhoneView = false;
                IsAllowAdvanceFilter = true;
                IsAdvanceFilterPhone = true;
            }
            else
            {
                IsAdvanceFilterAfterApply = true;
                IsAdvanceFilter = false;
                IsAdvanceFilterPhoneView = false;
                IsAdvanceFilterOffBtn = false;
                IsAllowAdvanceFilter = true;
            }
        }
        /// <summary>
        /// Closes the panel like AdvanceFilterOff but leaves GridRowSpacing as it is. The chips bar
        /// is shown only when chips exist.
        /// </summary>
        [RelayCommand]
        public void CloseFilter()
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                IsAdvanceFilterPhone = true;
                IsAdvanceFilter = false;
                IsAdvanceFilterPhoneView = false;
                IsAllowAdvanceFilter = true;
                IsAdvanceFilterOffBtn = false;
                IsAllowAdvanceFilter = true;
                if (AfterApplyFilters != null && AfterApplyFilters.Count() == 0)
                {
                    IsAdvanceFilterAfterApply = false;
                }
                else if (AfterApplyFilters != null && AfterApplyFilters.Count() > 0)
                {
                    IsAdvanceFilterAfterApply = true;
                }
            }
            else
            {
                IsAdvanceFilter = false;
                IsAdvanceFilterPhoneView = false;
                IsAdvanceFilterOffBtn = false;
                IsAllowAdvanceFilter = true;
                if (AfterApplyFilters != null && AfterApplyFilters.Count() == 0)
                {
                    IsAdvanceFilterAfterApply = false;
                }
                else if (AfterApplyFilters != null && AfterApplyFilters.Count() > 0)
                {
                    IsAdvanceFilterAfterApply = true;
                }
            }
        }

        /// <summary>
        /// Removes all chips and hides the chips bar without reloading the grid; RemoveAFilter, by
        /// contrast, reloads.
        /// </summary>
        [RelayCommand]
        public void ClearAll()
        {
            if (AfterApplyFilters != null)
                AfterApplyFilters.Clear();

            IsAdvanceFilterAfterApply = false;
        }
        #endregion
        //Product info
        internal void Button_Clicked(object sender)
        {
            try
            {
                // The product info popup is 80 units narrower than the shared popup size and has a
                // fixed height of 300.
                var size = Radius360XGlobal.PopupSize;
                ODPopupWidth = size.Width - 80;
                ODPopupHeight = 300;
                IsVisibleProductInfo = true;
                if (((Button)sender).BindingContext is NewOrderGridProperty mod)
                {
                    // Fetches this one item (offset 0, count 1) by ItemId at the current site.
                    var result = objRadius360XQuery.GetItems(0, 1, "", SearchBar, "", false, InventorySiteId, InventorySite?.Name, mod.ItemId);
                    if (result != null && result.Count > 0)
                    {
                        var price = objRadius360XQuery.GetPriceByItemId(mod.ItemId);
                        if (price != null)
                        {
                            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                            {
                                result[0].CPrice = price.CustomPrice;
                                result[0].SPrice = price.SPrice;
                                result[0].CPrice = mod.Rate;
                                result[0].SPrice = mod.SPrice;
                            }
                            else
                            {
                                result[0].Rate = price.CustomPrice;
                            }
                        }

                        // AvailableQty is copied from the grid row, so the popup shows the same
                        // site-specific figure as the row.
                        result[0].AvailableQty = mod.AvailableQty;
                        ProductInfoList = new ObservableCollection<ItemGridProperty>(result);

                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        //Advance filter
        #region Filter
        /// <summary>
        /// Gets the custom field filter list.
        /// </summary>
        public void GetCustomFieldFilterList()
        {
            // Builds one filter section per Item custom field, listing that field's distinct
            // stored values sorted. It appends without clearing, which is why AdvanceFilter calls
            // it only when the list is empty.
            if (AdvanceCustomFieldList == null)
            {
                AdvanceCustomFieldList = new ObservableCollection<PropertyItems>();
            }

            var lstCustomField = objRadius360XQuery.GetCustomFieldFilterList("Item");

            foreach (var fields in lstCustomField)
            {
                // GroupBy plus First keeps one entry per value. For example, stored values "Red",
                // "Blue", "Red" become the titles "Blue" and "Red".
                List<CustomFields> infolist = MainDefinitions.ItemCustomFieldsDataDB.GetItems()
                    .Where(x => x.CustomFieldId == fields.ID)
                    .OfType<ItemCustomFieldsData>()
                    .GroupBy(x => x.DataExtValue)
                    .Select(group => group.First())
                    .OrderBy(x => x.DataExtValue)
                    .ToObservableCollection()
                    .Select(x => new CustomFields()
                    {
                        Title = x.DataExtValue
                    })
                    .ToList();

                AdvanceCustomFieldList.Add(new PropertyItems()
                {
                    Header = fields.DataExtName,
                    AdvanceCustomInfoList = infolist
                });
            }
        }

        /// <summary>
        /// Shows the and apply selected filter.
        /// </summary>
        /// <param name="chipsetModels">The chipset models.</param>
        public async void ShowAndApplySelectedFilter(ObservableCollection<ChipsetModel> chipsetModels,int sortType = 0)
        {
            // Replaces the grid with items matching the chips. Chips sharing a Parent are ORed
            // (ids unioned) and the groups are ANDed (ids intersected). For example, Color {Red,
            // Blue} plus Size {L} keeps items that are Red or Blue and also L.
            IsActivityInProgres = true;
            await Task.Delay(30);
            if (AddItemList != null)
            {
                AddItemList.Clear();
            }

            if (AfterApplyFilters is null)
            {
                AfterApplyFilters = new ObservableCollection<ChipsetModel>();
            }

            var repId = objRadius360XQuery.GetSalesRep()?.ID;
            var filteredItemList = new List<NewOrderGridProperty>();
            // The groups are materialised first, so chips can be added to AfterApplyFilters even
            // when chipsetModels is that same collection.
            var groupedChips = chipsetModels.GroupBy(chip => chip.Parent).ToList();

            List<HashSet<string>> allItemIds = new List<HashSet<string>>();
            foreach (var group in groupedChips)
            {
                var itemIdsForGroup = new HashSet<string>();

                foreach (var chip in group)
                {
                    // Keeps AfterApplyFilters holding every chip applied, without duplicates.
                    if (!AfterApplyFilters.Contains(chip))
                    {
                        AfterApplyFilters.Add(chip);
                    }
                    // A chip matches stored values equal to its title, across all custom fields.
                    var viewItemIds = MainDefinitions.ItemCustomFieldsDataDB.GetItems()
                        .Where(data => data.DataExtValue == chip.CustomFields.Title)
                        .OfType<ItemCustomFieldsData>()
                        .Select(item => item.ItemId)
                        .ToHashSet();

                    itemIdsForGroup.UnionWith(viewItemIds);
                }

                allItemIds.Add(itemIdsForGroup);
            }

            // With no chips, it falls back to the paged load.
            if (allItemIds.Count == 0)
            {
                LoadData();
                IsActivityInProgres = false;
                return;
            }

            // The first set is narrowed in place; all the sets are local to this call.
            var commonItemIds = allItemIds.First();
            foreach (var itemIds in allItemIds.Skip(1))
            {
                commonItemIds.IntersectWith(itemIds);
            }

            // The whole filtered set is fetched at once, sorted by sortType. Callers that leave
            // sortType out get 0, while AvlSort and the site change pass IsSort.
            var itemList = objRadius360XQuery.GetFilterdItems(commonItemIds.ToList(), InventorySite?.ID, InventorySite?.Name,sortType, IsCPriceApply , IsSPriceApply , MinPriceApply , MaxPriceApply  );

            if (itemList != null)
            {
                filteredItemList.AddRange(itemList);
            }

            // Keeps the first row for each ItemId. The paging counters are not touched here.
            foreach (var item in filteredItemList.DistinctBy(item => item.ItemId))
            {
                SetSalesOrderItemInfo(item);
                AddItemList.Add(item);
            }

            if (AddItemList == null || AddItemList.Count() == 0)
            {
                IsVisibleNoData = true;
            }
            else
            {
                IsVisibleNoData = false;
            }

            IsActivityInProgres = false;
        }

        /// <summary>
        /// Removes one chip and re-runs the chip filter if any chips remain; otherwise it restarts
        /// the paged load.
        /// </summary>
        public void RemoveAFilter(ChipsetModel filterToRemove)
        {
            AfterApplyFilters.Remove(filterToRemove);

            if (AfterApplyFilters.Count > 0)
            {
                ShowAndApplySelectedFilter(AfterApplyFilters);
            }
            else
            {
                IsVisibleNoData = false;
                LoadData();
            }
        }

        /// <summary>
        /// Searches the filtered data.
        /// </summary>
        /// <param name="sText">The s text.</param>
        private void SearchFilteredData(string sText)
        {
            // Searches only the rows the grid holds now, so a second search runs over the first
            // one's results. The result is taken before the list is cleared and is then copied
            // back in.
            var result = objRadius360XQuery.FilterDataBySearchText(sText, GridFilter?.FilterColumnId, AddItemList);

            if (AddItemList != null)
            {
                AddItemList.Clear();
            }

            if (result != null)
            {
                foreach (var item in result)
                {
                    if (AddItemList != null)
                    {
                        AddItemList.Add(item);
                    }
                }
            }

            if (AddItemList == null || AddItemList.Count() == 0)
            {
                IsVisibleNoData = true;
            }
            else
            {
                IsVisibleNoData = false;
            }
        }

        #endregion

        /// <summary>
        /// Reads the button visibility settings. For each button the first matching record's
        /// PropertyIsVisible becomes a bool, and with no record the default true stays.
        /// </summary>
        public void SetDaynamicButton()
        {
            var objBtn = (List<MasterButtonCustom>)MainLib.MasterButtonCustomDB.GetItemsFromIdOfField("PropetyName", "btnPriceFilterIsView");
            if (objBtn.Any())
            {
                BtnPriceFilterIsView = Convert.ToBoolean(objBtn.FirstOrDefault().PropertyIsVisible);
            }

            var objBtnclearqty = (List<MasterButtonCustom>)MainLib.MasterButtonCustomDB.GetItemsFromIdOfField("PropetyName", "btnClearQty");

            if (objBtnclearqty.Any(x => x.PropetyName == "btnClearQty"))
            {
                BtnClearQty = Convert.ToBoolean(objBtnclearqty.FirstOrDefault().PropertyIsVisible);
            }
        }

        /// <summary>
        /// Copies the applied price settings into the edit fields when the filter opens. If neither
        /// price type is applied, CPrice is preselected in the edit copy only.
        /// </summary>
        internal void PriceRangeInit()
        {
            IsCPrice = IsCPriceApply;
            if (!IsCPriceApply && !IsSPriceApply) IsCPrice = true;
            IsSPrice = IsSPriceApply;
            MinPrice = MinPriceApply;
            MaxPrice = MaxPriceApply;
        }
        /// <summary>
        /// Commits the edit copy to the applied copy without reloading; PriceSync calls it and then
        /// reloads.
        /// </summary>
        internal void PriceRangeApply()
        {
            IsCPriceApply = IsCPrice;
            IsSPriceApply = IsSPrice;
            MinPriceApply = MinPrice;
            MaxPriceApply = MaxPrice;
        }
    }
}
