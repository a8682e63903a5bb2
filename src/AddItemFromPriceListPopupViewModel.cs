/*
 * Backs a popup that lists one customer's price-list items for a chosen inventory site and lets
 * the user tick rows, change quantities, sort, search and narrow the list by item custom-field
 * values. The constructor reads client options and grid columns, then queues work on the UI
 * dispatcher that picks a site; setting InventorySite fires OnInventorySiteChanged, which clears
 * the ticks and loads rows. While AfterApplyFilters holds chips, reloads go through
 * ShowAndApplySelectedFilter, which loads every match at once; otherwise they go through LoadData
 * and GetMoreItems, which page through the source. AddItemFromPriceCheckedList keeps ticks across
 * reloads, and after Dispose the query object and collections are null.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BelraTro.Models;
using BelraTro.PopUpPages;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro
{
    public partial class AddItemFromPriceListPopupViewModel : BBaseViewModel, IStepper
    {
        /// <summary>
        /// Rows shown in the grid. LoadData and ShowAndApplySelectedFilter clear and refill this
        /// same instance, and SearchFilteredData narrows it in place.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<NewOrderGridProperty> addItemFromPriceList;

        /// <summary>
        /// Ticked rows, keyed by ItemId, so CheckBox_CheckedChanged holds one entry per item. It
        /// survives reloads and paging, and SetSalesOrderItemInfo uses it to tick rows again, but a
        /// change of inventory site replaces it with an empty list.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<NewOrderGridProperty> addItemFromPriceCheckedList = new ObservableCollection<NewOrderGridProperty>();

        /// <summary>
        /// Copied from the selected site's ID in OnInventorySiteChanged and passed to the row
        /// queries.
        /// </summary>
        [ObservableProperty]
        private string inventorySiteId;

        [ObservableProperty]
        bool isVisibleSearchFilter;

        [ObservableProperty]
        private bool isVisibleSortup = true;

        [ObservableProperty]
        private bool isVisibleSortdown;

        [ObservableProperty]
        private bool isVisibleProductInfo;

        [ObservableProperty]
        bool isDropDownClose;

        [ObservableProperty]
        bool isDropDownCloseFilter;

        [ObservableProperty]
        bool isDropDownClosePhFilter;

        [ObservableProperty]
        bool isOrderGuide;

        /// <summary>
        /// Set from the negated row flag in Entry_Unfocused and reset to false by the plus and
        /// minus handlers.
        /// </summary>
        [ObservableProperty]
        public bool isValidQuantity;

        [ObservableProperty]
        private string customerId = "";

        [ObservableProperty]
        private string priceLavelId = "";

        [ObservableProperty]
        private string salesRepCustomerRelationId = "";

        [ObservableProperty]
        ObservableCollection<InventorySite> inventorySites;

        [ObservableProperty]
        InventorySite inventorySite;

        [ObservableProperty]
        bool isDisplayPopup;

        [ObservableProperty]
        ObservableCollection<GridFilter> gridFilterList;

        [ObservableProperty]
        GridFilter gridFilter;

        /// <summary>
        /// Sort mode for the row queries. AvlSort cycles it 3, 2, 1 and back to 3, and only mode 3
        /// also clears the grid's own sort descriptors.
        /// </summary>
        [ObservableProperty]
        int isSort = 3;

        /// <summary>
        /// False while any listed row is ticked. A site change would replace the ticked list.
        /// </summary>
        [ObservableProperty]
        bool isEnableInventorySite;

        [ObservableProperty]
        SearchBar searchBar;

        [ObservableProperty]
        bool isSelectionChanged;

        /// <summary>
        /// Mirrored into Radius360XGlobal.StepQty by OnStepQtyChanged. The plus and minus handlers
        /// read the global value, not this field.
        /// </summary>
        [ObservableProperty]
        int stepQty;

        [ObservableProperty]
        public int ordType;

        [ObservableProperty]
        private ObservableCollection<ItemGridProperty> productInfoList;

        [ObservableProperty]
        List<MasterGridCustom> gridPropertyListPopUp;

        [ObservableProperty]
        double oDPopupHeight;

        [ObservableProperty]
        double oDPopupWidth;

        /// <summary>
        /// Price range passed to both row queries. It starts at -1 and PriceRefreshSearch sets it
        /// to 0 and 99999.
        /// </summary>
        [ObservableProperty]
        private double minPrice = -1;

        [ObservableProperty]
        private double maxPrice = -1;


        /// <summary>
        /// Item names and ids returned by CheckUnsentDuplicateItems through ref parameters.
        /// </summary>
        [ObservableProperty]
        string itmNames;

        [ObservableProperty]
        List<string> itmIds;

        [ObservableProperty]
        private bool isAllowAnywarehouse;


        [ObservableProperty]
        bool isAdvanceFilterOffBtn;

        [ObservableProperty]
        bool isAdvanceFilter;

        [ObservableProperty]
        bool isAdvanceFilterAfterApply;

        [ObservableProperty]
        bool isAdvanceFilterPhoneView;

        [ObservableProperty]
        bool isAdvanceFilterPhone = true;

        [ObservableProperty]
        bool isAllowAdvanceFilter;

        [ObservableProperty]
        double gridRowSpacing;

        /// <summary>
        /// Active filter chips. When this is non-empty, reloads use ShowAndApplySelectedFilter
        /// instead of paging.
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<ChipsetModel> afterApplyFilters;

        /// <summary>
        /// Filter groups for the advanced filter panel: one header per item custom field with its
        /// distinct values. AdvanceFilter builds it on first use.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<PropertyItems> advanceCustomFieldList;

        [ObservableProperty]
        private bool isAdvanceFilterEnabledFromClientOption;

        /// <summary>
        /// Errors in setup are logged rather than thrown. The site list and filter columns are set
        /// later by the dispatched delegate, so they are not yet available when construction
        /// returns.
        /// </summary>
        public AddItemFromPriceListPopupViewModel(string customerId)
        {
            IsAllowAnywarehouse = objRadius360XQuery.IsAllowAnyWareHouse();
            StepQty = Radius360XGlobal.StepQty;
            IsEnableInventorySite = true;
            IsSelectionChanged = false;
            IsVisibleSearchFilter=false;
            try
            {

                // The loop below edits GridPropertyList entries, so this call must have filled
                // GridPropertyList first.
                SetDynamicProperty("NewOrder", "AddItemFromPriceListGrid", "");
                foreach (var item in GridPropertyList.Where(x => x.PropertyName == "IsFree"))
                {
                    // The IsFree column is visible (1) only when the client option allows free
                    // items. Otherwise it is hidden (0).
                    item.PropertyIsVisible = Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_FREE_ITEM) ? 1 : 0;
                }

                GridPropertyList = new List<MasterGridCustom>(GridPropertyList);
                GridPropertyListPopUp = Radius360XGlobal.GetGridPropertyList("Item", "ItemGrid");
                CustomerId = customerId;
                // If the customer is not found, the ?. operator leaves PriceLavelId null.
                PriceLavelId = MainDefinitions.CustomerDB.GetItem(customerId)?.PriceLevelId;
                // The delegate is queued on the UI thread. Its InventorySite assignment triggers
                // the first data load through OnInventorySiteChanged.
                Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(delegate ()
                {
                    GridFilterList = new ObservableCollection<GridFilter>(objRadius360XQuery.GetGridFilterList(GridPropertyList));
                    if (GridFilterList != null && GridFilterList.Count > 0)
                    {
                        // The first filter column becomes the default search column.
                        GridFilter = GridFilterList?.FirstOrDefault();
                    }
                    InventorySites = new ObservableCollection<InventorySite>(objRadius360XQuery.InventorySites());
                    if (InventorySites != null && InventorySites.Count > 0)
                    {
                        InventorySite inventorySite = null;
                        // With the any-warehouse option on, the preferred site is the one whose
                        // Name equals the IS_ALLOW_ANY_SITE option value. Otherwise it is the
                        // first site with IsDefaultSite == 1.
                        if (objRadius360XQuery.IsAllowAnyWareHouse())
                            inventorySite = InventorySites.Where(x => x.Name == Radius360XGlobal.GetClientOptionData(ClientOptionEnum.IS_ALLOW_ANY_SITE))?.FirstOrDefault();
                        else
                            inventorySite = InventorySites.Where(x => x.IsDefaultSite == 1)?.FirstOrDefault();

                        // If no preferred site exists or its ID is empty, the first site in the
                        // list is used instead.
                        if (inventorySite != null && !string.IsNullOrEmpty(inventorySite.ID))
                        {
                            InventorySite = inventorySite;
                            // This return leaves only the dispatched delegate, not the
                            // constructor.
                            return;
                        }
                        InventorySite = InventorySites?.FirstOrDefault();
                    }
                });

                IsOrderGuide = Radius360XGlobal.IsAllow(ClientOptionEnum.ORDER_GUIDE_CHECK);
                IsMultipleWareHouse = Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_MULTI_WARE_HOUSE);
                AfterApplyFilters = new ObservableCollection<ChipsetModel>();
                IsAdvanceFilterEnabledFromClientOption = Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_AdvanceFilter);
                // The advanced-filter button starts enabled only if the client option allows it.
                // The filter commands toggle it afterwards.
                IsAllowAdvanceFilter = IsAdvanceFilterEnabledFromClientOption;

            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// A null value, such as the one Dispose assigns, does nothing. Any other site drops all
        /// ticks and reloads rows through the path that matches the active chips.
        /// </summary>
        partial void OnInventorySiteChanged(InventorySite value)
        {
            if (value != null)
            {
                AddItemFromPriceCheckedList = new ObservableCollection<NewOrderGridProperty>();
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
        /// Writing the global lets the plus and minus handlers use the new step.
        /// </summary>
        partial void OnStepQtyChanged(int value)
        {
            Radius360XGlobal.StepQty = value;
        }

        /// <summary>
        /// Restarts paging from the first batch. The displayed collection keeps its identity, so
        /// bindings to it stay valid.
        /// </summary>
        public void LoadData()
        {
            try
            {
                if (AddItemFromPriceList == null)
                {
                    AddItemFromPriceList = new ObservableCollection<NewOrderGridProperty>();
                }

                if (AddItemFromPriceList != null)
                {
                    AddItemFromPriceList.Clear();
                }

                // With currentCount at 0, GetMoreItems asks for offset 0 and may show the no-data
                // flag.
                loadedItemCount = 0;
                currentCount = 0;
                IsVisibleNoData = false;
                GetMoreItems(AddItemFromPriceList);

            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "NewOrderViewModel", MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Appends the next batch to mainItemList. The offset is currentCount times batchCount. If
        /// batchCount were 50 and currentCount were 2, tpCount would be 100 and the query would
        /// return rows 100 to 149.
        /// </summary>
        public void GetMoreItems(ObservableCollection<NewOrderGridProperty> mainItemList)
        {
            if (mainItemList == null)
            {
                mainItemList = new ObservableCollection<NewOrderGridProperty>();
            }
            List<NewOrderGridProperty> items = null;
            try
            {

                int tpCount = 0;
                if (currentCount > 0)
                {
                    tpCount = (currentCount) * batchCount;
                }
                // The query gets the current search text, search bar, search column, price range,
                // customer, site and IsSort. Any change to one of these needs LoadData to start
                // again from offset 0.
                items = objRadius360XQuery.GetAddItemFromPriceList(tpCount, batchCount, SearchBarText, this.SearchBar, this.GridFilter?.FilterColumnId,MinPrice ,MaxPrice , false, CustomerId, InventorySiteId, InventorySite?.Name, IsSort);

                if (items != null)
                {
                    foreach (NewOrderGridProperty item in items)
                    {
                        SetSalesOrderItemInfo(item);
                        mainItemList.Add(item);
                    }
                    // A full batch means more rows may follow, so itemLoadMoreItem stays true. A
                    // short batch ends paging.
                    if (items != null && batchCount == items.Count())
                    {
                        loadedItemCount += batchCount;
                        IsVisibleNoData = false;
                        itemLoadMoreItem = true;
                    }
                    else
                    {
                        // The no-data flag is set only when the first page is empty. An empty
                        // later page just stops paging.
                        if (tpCount == 0 && items.Count() <= 0)
                        {
                            IsVisibleNoData = true;
                        }
                        loadedItemCount += items.Count();
                        itemLoadMoreItem = false;
                    }
                    items.Clear();
                    items = null;
                    // The page index advances only when the query returned a list. A null result
                    // leaves it, so the next call asks for the same offset again.
                    currentCount++;
                }

            }
            catch (Exception ex)
            {
                Logger.LogInfo("ItemsViewModel", "ItemsViewModel -" + ex.Message);
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Fills AvailableQty from the matching inventory record and ticks the row again if its
        /// price line is in AddItemFromPriceCheckedList. When the any-warehouse option is on,
        /// InventorySite must be set, because its Name is read without a null check.
        /// </summary>
        void SetSalesOrderItemInfo(NewOrderGridProperty item)
        {
            InventorySiteMod inventory = null;
            if (IsAllowAnywarehouse)
            {
                var anyWareHouse=objRadius360XQuery.GetAnyWareHouse();
                // Rows use the combined any-warehouse stock only when the selected site has the
                // same name as the any-warehouse site. Otherwise they use the stock of the row's
                // own site.
                if (anyWareHouse != null && anyWareHouse.Name == InventorySite.Name)
                {
                    inventory = objRadius360XQuery.GetInventoryAnyWarehouses(item.ItemId)?.FirstOrDefault();
                }
                else
                {
                    inventory = objRadius360XQuery.GetInventoryWarehouses(item.ItemId, item.inventorySiteId)?.FirstOrDefault();
                }
            }
            else
            {
                inventory = objRadius360XQuery.GetInventoryWarehouses(item.ItemId, item.inventorySiteId)?.FirstOrDefault();
            }
            // Without an inventory record, AvailableQty keeps whatever the query returned.
            if (inventory != null)
            {
                item.AvailableQty = objRadius360XQuery.GetAllocatedQty(item.ItemId, CustomerId, inventory.QuantityOnHand, inventory.QuantityOnSalesOrders, inventory.ReserveQty);
            }
            // Both ItemId and PriceLevelPerItemId must match, so only the exact price line that
            // was ticked is marked "True" again.
            if (AddItemFromPriceCheckedList.Any(x => x.ItemId == item.ItemId && x.PriceLevelPerItemId == item.PriceLevelPerItemId))
            {
                item.Column6 = "True";
            }
        }

        [RelayCommand]
        void PriceTextChanged(object sender)
        {
        }

        [RelayCommand]
        void OpenFilter()
        {
            // On phones the backdrop is toggled as well, so a second open on a phone hides it
            // again.
            if(DeviceInfo.Idiom== DeviceIdiom.Phone)
            {
                IsVisibleBackdrop = !IsVisibleBackdrop;
            }
            IsVisibleSearchFilter= true;
        }

        [RelayCommand]
        void CancelSearchMore()
        {
            IsVisibleSearchFilter = false;
        }

        [RelayCommand]
        void SmalltoLarge(RadDataGrid rdg)
        {

            // Shows only the opposite sort arrow and sorts the grid itself by Quantity with
            // direction 0. No data is reloaded.
            if (IsVisibleSortup)
            {
                IsVisibleSortup = false;
            }
            IsVisibleSortdown = true;
            objRadius360XQuery.SortDescriptors(rdg, 0, "Quantity");
            BackdropClose();

        }

        [RelayCommand]
        void LargetoSmall(RadDataGrid rdg)
        {
            // Mirror of SmalltoLarge: direction 1, and the arrow flags are swapped the other way.
            if (IsVisibleSortdown)
            {
                IsVisibleSortdown = false;
            }
            IsVisibleSortup = true;
            objRadius360XQuery.SortDescriptors(rdg, 1, "Quantity");
            BackdropClose();
        }

        [RelayCommand]
        void AvlSort(RadDataGrid rdg)
        {
            // Example: from the starting value 3 the first tap gives 2, the next gives 1, and the
            // next returns to 3 and clears the grid sort. Any value other than 3 or 2 also goes to
            // 3.
            if (IsSort == 3)
            {
                IsSort = 2;
            }
            else if (IsSort == 2)
            {
                IsSort = 1;
            }
            else
            {
                IsSort = 3;
                rdg.SortDescriptors.Clear();
            }
            // Both paths pass the new IsSort. ShowAndApplySelectedFilter is async void, so
            // BackdropClose runs before its rows arrive.
            if (!AfterApplyFilters.Any())
            {
                LoadData();
            }
            else
            {
                ShowAndApplySelectedFilter(AfterApplyFilters, IsSort);
            }
            BackdropClose();
        }

        /// <summary>
        /// With a search column chosen and no chips, the rows are requeried through LoadData, which
        /// reads SearchBarText rather than sText. Otherwise non-empty text filters the rows already
        /// loaded, and empty text reapplies the chips.
        /// </summary>
        [RelayCommand]
        void Search(string sText)
        {
            IsVisibleNoData = false;
            if (GridFilter != null && !string.IsNullOrEmpty(GridFilter.FilterColumnId) && !AfterApplyFilters.Any())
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
                // Called with sortType 0, not IsSort. With no chips, ShowAndApplySelectedFilter
                // falls back to LoadData.
                ShowAndApplySelectedFilter(AfterApplyFilters);
            }
        }

        /// <summary>
        /// Stores the bar first so that the following query receives it.
        /// </summary>
        void SearchMore(SearchBar sBar)
        {
            this.SearchBar = sBar;
            Search(SearchBarText);
        }

        [RelayCommand]
        void PriceBetweenSearch()
        {
            // Requeries from offset 0 with the current MinPrice and MaxPrice.
            LoadData();
        }

        [RelayCommand]
        void PriceRefreshSearch()
        {
            MinPrice = 0;
            MaxPrice = 99999;
            LoadData();
        }

        /// <summary>
        /// Builds search columns from the grid properties whose DefaultText is Name, FullName,
        /// Description or PrefVendor, in GridPropertyList order. Each column uses DefaultText as
        /// its id and DynamicText as its label.
        /// </summary>
        ObservableCollection<GridFilter> GetGridFilterList()
        {
            ObservableCollection<GridFilter> gridFilters = new ObservableCollection<GridFilter>();
            foreach (var row in GridPropertyList.Where(x => x.DefaultText == "Name" || x.DefaultText == "FullName" || x.DefaultText == "Description" || x.DefaultText == "PrefVendor"))
            {
                gridFilters.Add(new GridFilter()
                {
                    FilterColumnId = row.DefaultText,
                    FilterColumnName = row.DynamicText,
                });
            }
            return gridFilters;

        }

        /// <summary>
        /// Returns the query's duplicate result and copies the names and ids it fills into ItmNames
        /// and ItmIds. If the query throws, the result is false and the previous ItmNames and
        /// ItmIds stay.
        /// </summary>
        public bool CheckUnsentDuplicateItems(string itemIds)
        {
            bool isDuplicate = false;
            try
            {
                string itmNames = "";
                List<string> itmIds = new List<string>();
                isDuplicate = objRadius360XQuery.GetUnsentDuplicateItems(CustomerId, itemIds, EnumCheckType.ItemDuplicate, ref itmNames, ref itmIds);
                ItmNames = itmNames;
                ItmIds = itmIds;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "ItemsViewModel", MethodBase.GetCurrentMethod().Name, "");
            }
            return isDuplicate;
        }

        /// <summary>
        /// The sender must be a View, since its BindingContext is read without a null check on the
        /// cast. Senders whose context is not a NewOrderGridProperty row are ignored.
        /// </summary>
        public void Entry_Unfocused(object sender)
        {
            NewOrderGridProperty mod = (sender as View).BindingContext as NewOrderGridProperty;
            if (mod != null)
            {
                Radius360XGlobal.CheckQtyItemSites(mod.Quantity.ToString(), CustomerId, mod, objRadius360XQuery);
                {

                    // The generated setter notifies only on change, so this explicit call makes
                    // sure one notification fires even when the value stays the same.
                    OnPropertyChanged(nameof(IsValidQuantity));
                    IsValidQuantity = !mod.IsValidQuantity;
                }

                // Calculation runs only after the quantity check.
                mod.Calculation();
            }
        }


        /// <summary>
        /// Opens the product description popup only for views whose AutomationId contains Name,
        /// FullName or Description. The row gets the customer id and popup type first, and the
        /// popup result is not used.
        /// </summary>
        public void TapGestureRecognizer_Tapped(object sender)
        {
            Page mdp;
            NewOrderGridProperty mod = (sender as View).BindingContext as NewOrderGridProperty;
            if (mod != null)
            {
                mod.CustomerId = CustomerId;
                if((sender as View).AutomationId.Contains("Name") || (sender as View).AutomationId.Contains("FullName") || (sender as View).AutomationId.Contains("Description"))
                {
                    mod.PopupType = "ProductDescriptionPopup";
                    mdp = Shell.Current;
                    // The popup is shown from Shell.Current on the main thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var result = await mdp.ShowPopupAsync(new ProductDescriptionPopup(mod));
                        if (result is not null)
                        {
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Adds the global step to the row quantity, for example 12 with step 5 gives 17, then
        /// checks the quantity. Unlike Entry_Unfocused, IsValidQuantity is only reset to false and
        /// not set from the row.
        /// </summary>
        public void PlusBtn_Clicked(object sender)
        {
            NewOrderGridProperty mod = (sender as View).BindingContext as NewOrderGridProperty;
            if (mod != null)
            {
                IsValidQuantity = false;
                mod.Quantity = mod.Quantity + Radius360XGlobal.StepQty;
                Radius360XGlobal.CheckQtyItemSites(mod.Quantity.ToString(), CustomerId, mod, objRadius360XQuery);
                mod.Calculation();
            }
        }

        public void MinusBtn_Clicked(object sender)
        {
            NewOrderGridProperty mod = (sender as View).BindingContext as NewOrderGridProperty;
            if (mod != null)
            {
                // The quantity never drops below 0. With step 5, 12 becomes 7 and 3 becomes 0.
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

        public void Image_Clicked(object sender)
        {
            var mod = (sender as View).BindingContext as GridProperty;
        }

        /// <summary>
        /// Keeps AddItemFromPriceCheckedList at one entry per ItemId and updates the row colour
        /// status. The sender must be a View bound to a NewOrderGridProperty.
        /// </summary>
        internal void CheckBox_CheckedChanged(object sender)
        {
            try
            {
                // Any tick closes all three dropdowns.
                if (IsDropDownClose || IsDropDownClosePhFilter || IsDropDownCloseFilter)
                {
                    IsDropDownClose = false;
                    IsDropDownCloseFilter = false;
                    IsDropDownClosePhFilter = false;
                }
                var mod = (sender as View).BindingContext as NewOrderGridProperty;
                if (mod != null)
                {
                    // This is checked over every listed row, not just the one that changed.
                    if (AddItemFromPriceList.Any(x => x.Column6 == "True"))
                    {
                        IsEnableInventorySite = false;
                    }
                    else
                    {
                        IsEnableInventorySite = true;
                    }
                    // The lookup uses ItemId only, so another price line of the same item finds
                    // the existing entry.
                    var addItemChecked = AddItemFromPriceCheckedList.Where(x => x.ItemId == mod.ItemId).FirstOrDefault();
                    if (addItemChecked == null || string.IsNullOrEmpty(addItemChecked.ItemId))
                    {
                        // A new item is added, and every entry, old and new, is set to status 3.
                        AddItemFromPriceCheckedList.Add(mod);

                        foreach (var item in AddItemFromPriceCheckedList)
                        {
                            item.RowColorStatus = 3;
                            item.ChangedRowColorStatus();
                        }
                    }
                    else
                    {
                        // This row is ticked and the same item is held through a row whose tick
                        // state differs, such as another price line of the item. That entry is
                        // swapped for this row.
                        // Status-3 rows are set to 0 and back to 3 around the swap, so the new row
                        // also gets status 3. Rows in any other status keep it.
                        if (addItemChecked.Column6 != mod.Column6 && mod.Column6 == "True")
                        {
                            foreach (var item in AddItemFromPriceCheckedList)
                            {
                                if (item.RowColorStatus == 3)
                                {
                                    item.RowColorStatus = 0;
                                    item.ChangedRowColorStatus();
                                }
                            }
                            AddItemFromPriceCheckedList.Remove(addItemChecked);
                            AddItemFromPriceCheckedList.Add(mod);

                            foreach (var item in AddItemFromPriceCheckedList)
                            {
                                if (item.RowColorStatus == 0)
                                {
                                    item.RowColorStatus = 3;
                                    item.ChangedRowColorStatus();
                                }
                            }
                        }
                        else
                        {
                            // Same tick state as the entry, or this row was unticked. A ticked row
                            // marks the entry ticked without replacing it.
                            if (mod.Column6 == "True")
                            {
                                addItemChecked.Column6 = "True";
                            }
                            else
                            {
                                // On untick, an entry in status 1 or 3 resets status to 0 on every
                                // listed row of that item. The entry is removed in either case.
                                if (addItemChecked.RowColorStatus == 1 || addItemChecked.RowColorStatus == 3)
                                {
                                    foreach (var item in AddItemFromPriceList.Where(x => x.ItemId == addItemChecked.ItemId))
                                    {
                                        item.RowColorStatus = 0;
                                        item.ChangedRowColorStatus();
                                    }
                                }
                                AddItemFromPriceCheckedList.Remove(addItemChecked);
                            }
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }

        }

        /// <summary>
        /// Reloading rebuilds the rows from the source, which discards typed quantities. Ticks
        /// return through SetSalesOrderItemInfo, and the backdrop closes whether or not the user
        /// confirms.
        /// </summary>
        [RelayCommand]
        public async void ClearQty()
        {
            var isConfirm = await DisplayAlert.ShowAlertAsync("Confirm", "Do you want to clear all filled Qty fields?", "Yes", "No");
            if (isConfirm)
            {
                if (AfterApplyFilters.Count > 0)
                {
                    // Called with sortType 0, so the rows come back unsorted by IsSort.
                    ShowAndApplySelectedFilter(AfterApplyFilters);
                }
                else
                {
                    LoadData();
                }
            }
            BackdropClose();
        }

        /// <summary>
        /// Sizes the info panel to the popup width minus 80 by 300 and shows it, even when the
        /// sender is not bound to a row. The sender must be a Button.
        /// </summary>
        internal void Button_Clicked(object sender)
        {
            var size = Radius360XGlobal.PopupSize;
            ODPopupWidth = size.Width - 80;
            ODPopupHeight = 300;

            IsVisibleProductInfo = true;
            var mod = (sender as Button).BindingContext as NewOrderGridProperty;
            if (mod != null)
            {
                var id = mod.ItemId;
                // Fetches one item row by id from offset 0.
                var items = objRadius360XQuery.GetItems(0, 1, "", this.SearchBar, "", isCount: false, InventorySiteId, InventorySite?.Name, itemId: mod.ItemId);
                if (items != null && items.Count > 0)
                {
                    // Rate and AvailableQty come from the price-list row, so the panel shows the
                    // price line's values instead of the item defaults.
                    items[0].Rate = mod.Rate;
                    items[0].AvailableQty = mod.AvailableQty;
                    ProductInfoList = new ObservableCollection<ItemGridProperty>(items);
                }
            }

        }

        /// <summary>
        /// Each collection is cleared before its reference is dropped, which also empties it for
        /// anyone else holding the same instance. Handlers that use the query object or these lists
        /// will throw after this runs.
        /// </summary>
        public void Dispose()
        {
            if (GridPropertyList != null)
            {
                GridPropertyList.Clear(); GridPropertyList = null;
            }

            if (AddItemFromPriceList != null)
            {
                AddItemFromPriceList.Clear(); AddItemFromPriceList = null;
            }

            if (GridFilterList != null)
            {
                GridFilterList.Clear(); GridFilterList = null;
            }

            if (GridPropertyListPopUp != null)
            {
                GridPropertyListPopUp.Clear();
                GridPropertyListPopUp = null;
            }

            if (ProductInfoList != null)
            {
                ProductInfoList.Clear();
                ProductInfoList = null;
            }

            if(AddItemFromPriceCheckedList!=null)
            {
                AddItemFromPriceCheckedList.Clear();
                AddItemFromPriceCheckedList = null;
            }

            if(InventorySites !=null)
            {
                InventorySites.Clear();
                InventorySites = null;
            }
            if (AfterApplyFilters != null)
            {
                AfterApplyFilters.Clear();
                AfterApplyFilters = null;
            }
            if (AdvanceCustomFieldList != null)
            {
                AdvanceCustomFieldList.Clear();
                AdvanceCustomFieldList = null;
            }

            if(SalesRep!=null)
            {
                SalesRep = null;
            }
            GridFilter = null;
            // OnInventorySiteChanged ignores null, so clearing the site here starts no reload.
            InventorySite = null;
            InventorySiteId = null;
            CustomerId = null;
            objRadius360XQuery = null;
        }


        /// <summary>
        /// Hides the backdrop and the chip bar and opens the filter panel, with a separate flag set
        /// for phones and for larger screens. The custom-field list loads only when it is null or
        /// empty.
        /// </summary>
        [RelayCommand]
        async void AdvanceFilter()
        {
            if (IsVisibleBackdrop)
            {
                IsVisibleBackdrop = false;
            }
            if (IsAdvanceFilterAfterApply && AfterApplyFilters != null)
            {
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
            if (AdvanceCustomFieldList == null || AdvanceCustomFieldList.Count == 0)
            {
                IsActivityInProgres = true;
                // The 30 ms await yields before the synchronous load, so the busy flag can take
                // effect.
                await Task.Delay(30);
                GetCustomFieldFilterList();
                IsActivityInProgres = false;
            }
        }

        /// <summary>
        /// Closes the filter panel and re-enables the filter button. On both device types the chip
        /// bar is shown unless AfterApplyFilters is an empty list; a null list counts as having
        /// filters.
        /// </summary>
        [RelayCommand]
        void AdvanceFilterOff()
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                IsAllowAdvanceFilter = true;
                IsAdvanceFilterOffBtn = false;
                IsAdvanceFilter = false;
                if (AfterApplyFilters != null && !AfterApplyFilters.Any())
                {
                    IsAdvanceFilterAfterApply = false;
                }
                else
                {
                    IsAdvanceFilterAfterApply = true;
                }
                IsAdvanceFilterPhone = true;
            }
            else
            {
                IsAllowAdvanceFilter = true;
                IsAdvanceFilterOffBtn = false;
                IsAdvanceFilter = false;
                if (AfterApplyFilters != null && AfterApplyFilters.Count == 0)
                {
                    IsAdvanceFilterAfterApply = false;
                }
                else
                {
                    IsAdvanceFilterAfterApply = true;
                }
            }

        }


        /// <summary>
        /// Shows the chip bar, closes the panel and re-enables the filter button. On larger screens
        /// the panel's off button is hidden as well.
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
        /// Closes the panel without changing whether the chip bar is shown.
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
            }
            else
            {
                IsAdvanceFilter = false;
                IsAdvanceFilterPhoneView = false;
                IsAdvanceFilterOffBtn = false;
                IsAllowAdvanceFilter = true;
            }


        }

        /// <summary>
        /// Event triggered when Clear all is clicked in the filter after apply
        /// </summary>
        [RelayCommand]
        public void ClearAll()
        {
            // Only the panel flags change here. AfterApplyFilters and the rows are not touched.
            IsAdvanceFilterAfterApply = false;
            if (IsAdvanceFilterOffBtn)
            {
                IsAdvanceFilterOffBtn = false;
                IsAllowAdvanceFilter = true;
            }
        }

        /// <summary>
        /// Appends one group per item custom field. Each group holds that field's distinct stored
        /// values, sorted, and for example stored values Red, Blue, Red give Blue, Red. It does not
        /// clear earlier groups, which is why AdvanceFilter calls it only when the list is empty.
        /// </summary>
        public void GetCustomFieldFilterList()
        {
            if (AdvanceCustomFieldList == null)
            {
                AdvanceCustomFieldList = new ObservableCollection<PropertyItems>();
            }
            ObservableCollection<CustomField> customFields = objRadius360XQuery.GetCustomFieldFilterList("Item");
            ObservableCollection<ItemCustomFieldsData> dataList = new ObservableCollection<ItemCustomFieldsData>();


            foreach (var fields in customFields)
            {
                // The whole item custom-field table is read once per field and filtered in memory.
                List<CustomFields> data = MainDefinitions.ItemCustomFieldsDataDB.GetItems().Where(x => x.CustomFieldId == fields.ID)
                 .OfType<ItemCustomFieldsData>().GroupBy(x => x.DataExtValue)
                 .Select(group => group.First())
                 .OrderBy(x => x.DataExtValue)
                 .ToObservableCollection()
                 .Select(x => new CustomFields
                 {
                     Title = x.DataExtValue,
                 }).ToList();
                AdvanceCustomFieldList.Add(new PropertyItems
                {
                    Header = fields.DataExtName,
                    AdvanceCustomInfoList = data
                });
            }
        }


        /// <summary>
        /// To show the filtered data in the datagrid based on the applied filters. 
        /// Accepts a collection of ChipsetModel objects representing the selected filters, collects the items matching them, removes duplicates, updates the datagrid and handles the empty data case.
        /// </summary>
        /// <param name="chipsetModels"></param>
        /// <param name="sortType"></param>
        public async void ShowAndApplySelectedFilter(ObservableCollection<ChipsetModel> chipsetModels, int sortType = 0)
        {
            // The method is async void, so callers continue after the first await and cannot wait
            // for the rows. The busy flag is cleared on both the empty-chip path and the normal
            // path.
            IsActivityInProgres = true;
            await Task.Delay(30);
            if (AddItemFromPriceList != null)
            {
                AddItemFromPriceList.Clear();
            }

            if (AfterApplyFilters == null)
            {
                AfterApplyFilters = new ObservableCollection<ChipsetModel>();
            }

            var salesRepId = objRadius360XQuery.GetSalesRep()?.ID;
            List<NewOrderGridProperty> recentItems = new ();

            // Chips are grouped by Parent. Within a group the matches are combined as a union, and
            // the group results are then intersected. Example: chips Red and Blue under one parent
            // and L under another give items with Red or Blue that also have L.
            var chipsetModelList = chipsetModels.GroupBy(chip => chip.Parent).ToList();
            var commonItems = new List<HashSet<string>>();


            foreach (var chipGroup in chipsetModelList)
            {
                var currentItems = new HashSet<string>();
                foreach (var chip in chipGroup)
                {
                    // Chips passed in are also recorded as active, without duplicates.
                    if (!AfterApplyFilters.Contains(chip))
                    {
                        AfterApplyFilters.Add(chip);
                    }

                    // The match compares only DataExtValue with the chip title, not the custom
                    // field id.
                    var queryResult = MainDefinitions.ItemCustomFieldsDataDB.GetItems().Where(data => data.DataExtValue == chip.CustomFields.Title).OfType<ItemCustomFieldsData>().Select(item => item.ItemId).ToHashSet();
                    currentItems.UnionWith(queryResult);
                }

                commonItems.Add(currentItems);
            }

            // No chips means no filter, so the normal paged load runs instead.
            if (!commonItems.Any())
            {
                LoadData();
                IsActivityInProgres = false;
                return;
            }
            var commonItemsIntersection = commonItems.First();

            foreach (var set in commonItems.Skip(1))
            {
                // IntersectWith changes the first set in place, which leaves the common item ids.
                commonItemsIntersection.IntersectWith(set);
            }

            // All matches come back at once with the current site, price range and sortType.
            // Paging and search text are not used here.
            var items = objRadius360XQuery.GetFilteredItemFromPriceList(commonItemsIntersection, CustomerId,  InventorySite?.ID, InventorySite?.Name,MinPrice,MaxPrice, sortType);

            if (items != null)
            {
                recentItems.AddRange(items);
            }

            // Only the first row of each PriceLevelPerItemId is kept.
            foreach (var item in recentItems.DistinctBy(item => item.PriceLevelPerItemId))
            {
                SetSalesOrderItemInfo(item);
                AddItemFromPriceList.Add(item);
            }
            if (AddItemFromPriceList == null || AddItemFromPriceList.Count() == 0)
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
        /// Removes one chip and reapplies the remaining chips with sortType 0. When none remain, it
        /// falls back to the paged load.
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
        /// Filters the rows already in the list, so repeated searches narrow the list further until
        /// a reload. The list is cleared after the filter call and before filteredData is read, so
        /// rows come back only if that call returned its own collection rather than a lazy view of
        /// this list.
        /// </summary>
        void SearchFilteredData(string sText)
        {
            var filteredData = objRadius360XQuery.FilterDataBySearchText(sText, GridFilter?.FilterColumnId, AddItemFromPriceList);

            if (AddItemFromPriceList != null)
            {
                AddItemFromPriceList.Clear();
            }

            if (filteredData != null)
            {
                foreach (NewOrderGridProperty item in filteredData)
                {
                    if (AddItemFromPriceList != null)
                    {
                        AddItemFromPriceList.Add(item);
                    }
                }
            }

            if (AddItemFromPriceList == null || AddItemFromPriceList.Count() == 0)
            {
                IsVisibleNoData = true;
            }
            else
            {
                IsVisibleNoData = false;
            }
        }
    }
}
