/*
 * Lists top-selling items or customers in a Telerik grid page by page, and opens a popup with one
 * customer's items or sales orders, where a picked order shows its lines. The two mode commands
 * swap the grid's LM* command, load the mode's columns through SetDynamicProperty and restart
 * loading through LoadTopSellings. Each GetMore* method fetches batchCount rows at an offset of
 * its page counter times batchCount, and records whether a full page came back. Popup lists keep
 * their own counters and flags, except Summary, which uses itemLoadMoreItem and has it restored
 * after the popup closes. Summary and Sales Order read the selected row of mainGrid, which a mode
 * command must have been given.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BelraTro.Helpers.Commands;
using BelraTro.Models;
using BelraTro.PopUpPages;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro.ViewModels
{
    /// <summary>
    /// View model of TopSellingView and TopSellingPopUp: top-selling items and customers, a customer's
    /// items and orders, and an order's lines.
    /// </summary>
    public partial class TopSellingViewModel : BBaseViewModel
    {
        /// <summary>
        /// The first key for both SetDynamicProperty and GetGridPropertyList.
        /// </summary>
        const string ViewName = "TopSelling";
        /// <summary>
        /// OpenPopup loads the customer's items for this title and the customer's sales orders for
        /// any other.
        /// </summary>
        const string SummaryTitle = "Summary";

        DynamicGrid dynamicGrid = new DynamicGrid();
        /// <summary>
        /// Non-null only while OpenPopup awaits the popup, so ClosePopupOnResize reaches it only
        /// then.
        /// </summary>
        TopSellingPopUp topSellingPopUp;
        // The main grid, kept so Summary and Sales Order can read the selected customer row.
        RadDataGrid mainGrid;
        /// <summary>
        /// Chooses which query LoadTopSellings runs and which bar buttons SetModeFlags shows.
        /// </summary>
        bool isCustomerMode;
        /// <summary>
        /// Captured when the popup opens; the popup's fetches use it even if the main grid
        /// selection changes afterwards.
        /// </summary>
        string popupCustomerId;
        /// <summary>
        /// Page counters for the popup list and the order-lines list; each goes back to 0 when its
        /// list is rebuilt.
        /// </summary>
        int popupCount, sodCount;

        // Paging flags read by LMTopSellingItemBySalesOrder and LMTopSellingItemsBySalesOrderDetailCommand.
        public bool isItemCountPopUp, isItemCountSODPopUp;

        [ObservableProperty]
        ObservableCollection<TopSellingGridProperty> topSellings;

        [ObservableProperty]
        ObservableCollection<TopSellingGridProperty> topSellingPopupList;

        [ObservableProperty]
        ObservableCollection<TopSellingGridProperty> topSellingOrderDetailsPopupList;

        /// <summary>
        /// The order picked in the popup; its SalesOrderId and CustomerId feed the order-lines
        /// query.
        /// </summary>
        [ObservableProperty]
        TopSellingGridProperty salesOrder;

        [ObservableProperty]
        List<MasterGridCustom> gridPropertyListPopUp = new List<MasterGridCustom>();

        [ObservableProperty]
        List<MasterGridCustom> gridPropertySODListPopUp = new List<MasterGridCustom>();

        [ObservableProperty]
        ObservableCollection<GridFilter> gridFilterList;

        [ObservableProperty]
        GridFilter gridFilter;

        [ObservableProperty]
        string popupTitle;

        [ObservableProperty]
        string pageTitle;

        [ObservableProperty]
        double oDPopupHeight;

        [ObservableProperty]
        double oDPopupWidth;

        [ObservableProperty]
        bool isGridRefreshRequired = true;

        [ObservableProperty]
        bool isVisibleOrderDetails;

        // Items mode shows the customer-mode switch (IsVisibleTopSellingByCustomer); customer mode
        // shows the items switch, Summary and Sales Order (IsVisibleTopSellingByItems). The
        // *Item / *Landscape copies sit on the phone/tablet bar and stay off when the more menu
        // holds those buttons.
        [ObservableProperty]
        bool isVisibleTopSellingByCustomer;

        [ObservableProperty]
        bool isVisibleTopSellingByCustomerLandscape;

        [ObservableProperty]
        bool isVisibleTopSellingByItems;

        [ObservableProperty]
        bool isVisibleTopSellingByItem;

        [ObservableProperty]
        bool isVisibleNoDataOnTopSellingPopupList;

        [ObservableProperty]
        bool isVisibleNoDataOnTopSellingOrderDetailsPopupList;

        public TopSellingViewModel()
        {
            try
            {
                IsVisibleMoreBtn = IsCompactLayout();
                InitMethod();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TopSellingViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Resets the screen to its first state (items mode, nothing loaded, menu closed).
        /// </summary>
        public void InitMethod()
        {
            try
            {
                // The counters and flags are reset, but TopSellings is left as it is until the
                // next load.
                BackdropClose();
                isCustomerMode = false;
                currentCount = 0;
                loadedItemCount = 0;
                itemLoadMoreItem = false;
                IsVisibleNoData = false;
                SetModeFlags();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TopSellingViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// A resize or rotation closes the open popup and re-places the bar buttons for the new
        /// layout.
        /// </summary>
        public void ClosePopupOnResize()
        {
            try
            {
                topSellingPopUp?.CloseOnResize();
                SetModeFlags();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TopSellingViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Phones and portrait tablets keep the mode switches in the "more" menu, not on the bar.
        /// </summary>
        static bool IsCompactLayout()
        {
            try
            {
                // Any exception while reading device info counts as a wide layout, so the bar
                // buttons are shown.
                var idiom = DeviceInfo.Current.Idiom;
                return idiom == DeviceIdiom.Phone
                    || (idiom == DeviceIdiom.Tablet && DeviceDisplay.Current.MainDisplayInfo.Orientation != DisplayOrientation.Landscape);
            }
            catch (Exception)
            {
                return false;
            }
        }

        void SetModeFlags()
        {
            bool compact = IsCompactLayout();
            // Example: customer mode on a phone shows the items switch only in the more menu
            // (IsVisibleTopSellingByItems true, IsVisibleTopSellingByItem false).
            IsVisibleTopSellingByItems = isCustomerMode;
            IsVisibleTopSellingByCustomer = !isCustomerMode;
            IsVisibleTopSellingByItem = isCustomerMode && !compact;
            IsVisibleTopSellingByCustomerLandscape = !isCustomerMode && !compact;
            PageTitle = isCustomerMode ? "Top Selling Customers" : "Top Selling Items";
        }

        /// <summary>
        /// Items mode: columns of TopSelling/TopSellingGrid, the search-by filters and the first page.
        /// </summary>
        [RelayCommand]
        public void TopSellingByItems(RadDataGrid grid)
        {
            try
            {
                // Back from customer mode the grid's customer paging command is swapped for the
                // items one; on appearing the page adds the items command itself.
                if (grid != null && grid.Commands.Any(c => c is LMTopSellingCustomer))
                {
                    // The matching commands are copied with ToList before removal, so the
                    // collection isn't changed while it is being enumerated.
                    foreach (var c in grid.Commands.Where(c => c is LMTopSellingCustomer).ToList())
                        grid.Commands.Remove(c);
                    grid.Commands.Add(new LMTopSellingItemsCommand());
                }
                isCustomerMode = false;
                SetDynamicProperty(ViewName, "TopSellingGrid");
                // Built from the columns SetDynamicProperty just loaded. The first filter's
                // FilterColumnId goes to GetTopSelling, and customer mode leaves the filter as it
                // is.
                GridFilterList = new ObservableCollection<GridFilter>(objRadius360XQuery.GetGridFilterList(GridPropertyList));
                GridFilter = GridFilterList.FirstOrDefault();
                ShowMode(grid);
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TopSellingViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Customer mode: columns of TopSelling/TopSellingCustomerGrid and the first page.
        /// </summary>
        [RelayCommand]
        void TopSellingByCustomer(RadDataGrid grid)
        {
            try
            {
                if (grid != null)
                {
                    foreach (var c in grid.Commands.Where(c => c is LMTopSellingItemsCommand).ToList())
                        grid.Commands.Remove(c);
                    // The customer command is added only if it is missing, so repeated taps leave
                    // one.
                    if (!grid.Commands.Any(c => c is LMTopSellingCustomer))
                        grid.Commands.Add(new LMTopSellingCustomer());
                }
                isCustomerMode = true;
                SetDynamicProperty(ViewName, "TopSellingCustomerGrid");
                ShowMode(grid);
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TopSellingViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        void ShowMode(RadDataGrid grid)
        {
            // A mode switch drops the search and shows the first unfiltered page.
            SearchBarText = string.Empty;
            SetModeFlags();
            if (grid != null)
            {
                // Remembered only when a grid is passed, for OpenPopup's selection check.
                mainGrid = grid;
                grid.SelectedItem = null;
                // Columns are rebuilt from GridPropertyList, which the mode command has just set.
                grid.Columns.Clear();
                dynamicGrid.SetGridColumn(grid, GridPropertyList ?? new List<MasterGridCustom>());
            }
            LoadTopSellings();
        }

        [RelayCommand]
        void Search(string text)
        {
            // A new search restarts from the first page.
            SearchBarText = text;
            LoadTopSellings();
        }

        void LoadTopSellings()
        {
            BackdropClose();
            // Both counters are reset before the new collection is created, so the first fetch
            // uses offset 0.
            currentCount = 0;
            loadedItemCount = 0;
            TopSellings = new ObservableCollection<TopSellingGridProperty>();
            if (isCustomerMode)
                GetMoreTopSellingCustomers(TopSellings);
            else
                GetMoreTopSellingItems(TopSellings);
        }

        /// <summary>
        /// Appends one page to the list; true when the page was full, so more rows may follow.
        /// </summary>
        bool AddPage(ObservableCollection<TopSellingGridProperty> list, IEnumerable<TopSellingGridProperty> page)
        {
            int count = 0;
            foreach (var row in page ?? Enumerable.Empty<TopSellingGridProperty>())
            {
                list.Add(row);
                count++;
            }
            // Example: if batchCount were 20, 20 rows give true and 7 give false. A last page of
            // exactly 20 also gives true, and the next fetch, returning nothing, gives false.
            return count == batchCount;
        }

        public void GetMoreTopSellingItems(ObservableCollection<TopSellingGridProperty> list)
        {
            try
            {
                // A null list means a new TopSellings is created and filled.
                list ??= TopSellings = new ObservableCollection<TopSellingGridProperty>();
                // Offset in rows: the third fetch (currentCount 2) skips 2 × batchCount.
                int skip = currentCount * batchCount;
                itemLoadMoreItem = AddPage(list, objRadius360XQuery.GetTopSelling(skip, batchCount, SearchBarText, GridFilter?.FilterColumnId));
                loadedItemCount = list.Count;
                IsVisibleNoData = list.Count == 0;
                // The counter advances even when the page came back empty.
                currentCount++;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TopSellingViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        public void GetMoreTopSellingCustomers(ObservableCollection<TopSellingGridProperty> list)
        {
            try
            {
                list ??= TopSellings = new ObservableCollection<TopSellingGridProperty>();
                int skip = currentCount * batchCount;
                // The same paging as items mode, without the filter column.
                itemLoadMoreItem = AddPage(list, objRadius360XQuery.GetTopSellingCustomers(skip, batchCount, SearchBarText));
                loadedItemCount = list.Count;
                IsVisibleNoData = list.Count == 0;
                currentCount++;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TopSellingViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        Task Summary()
        {
            return OpenPopup(SummaryTitle, "TopSellingSummaryGrid");
        }

        [RelayCommand]
        Task SalesOrders()
        {
            return OpenPopup("Sales Order", "TopSellingSalesOrderGrid");
        }

        /// <summary>
        /// Opens TopSellingPopUp for the customer selected in the main grid: Summary lists the
        /// customer's items, any other title the customer's sales orders (a row opens its lines).
        /// </summary>
        async Task OpenPopup(string title, string gridName)
        {
            try
            {
                BackdropClose();
                // A customer can be selected only in customer mode; in items mode this always
                // alerts.
                var customer = isCustomerMode ? mainGrid?.SelectedItem as TopSellingGridProperty : null;
                if (string.IsNullOrEmpty(customer?.CustomerId))
                {
                    await Shell.Current.DisplayAlert("", "Please select customer.", "Ok");
                    return;
                }
                popupCustomerId = customer.CustomerId;
                PopupTitle = title;
                // Both lists must be set (the popup builds both grids); a missing table reads as null.
                GridPropertyListPopUp = Radius360XGlobal.GetGridPropertyList(ViewName, gridName) ?? new List<MasterGridCustom>();
                var sodColumns = Radius360XGlobal.GetGridPropertyList(ViewName, "TopSellingSalesOrderDetailGrid") ?? new List<MasterGridCustom>();
                // When family automation is off, the SingleQty and SingleRate columns are dropped
                // from the order-lines grid.
                if (!CommanStatic.GetFamilyAutomation())
                    sodColumns.RemoveAll(x => x.PropertyName == "SingleQty" || x.PropertyName == "SingleRate");
                GridPropertySODListPopUp = sodColumns;
                // Clears what the previous popup left: the picked order, the lines panel and both
                // lists.
                SalesOrder = null;
                IsVisibleOrderDetails = false;
                TopSellingOrderDetailsPopupList = new ObservableCollection<TopSellingGridProperty>();
                TopSellingPopupList = new ObservableCollection<TopSellingGridProperty>();
                popupCount = 0;
                // The Summary popup pages on itemLoadMoreItem, the main grid's flag, so it is put
                // back when the popup closes.
                bool mainLoadMore = itemLoadMoreItem;
                // Summary pages on itemLoadMoreItem; the orders list pages on isItemCountPopUp.
                if (title == SummaryTitle)
                    GetMoreTopSellingItemByCustomer(TopSellingPopupList);
                else
                    GetMoreLoadTopSellingItemBySalesOrder(TopSellingPopupList);

                topSellingPopUp = new TopSellingPopUp(this);
                // Returns only once the popup closes.
                await Shell.Current.ShowPopupAsync(topSellingPopUp);
                topSellingPopUp = null;
                // Restores the main grid's flag, which the Summary fetches may have overwritten.
                itemLoadMoreItem = mainLoadMore;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TopSellingViewModel), nameof(OpenPopup));
            }
        }

        public void GetMoreTopSellingItemByCustomer(ObservableCollection<TopSellingGridProperty> list)
        {
            try
            {
                list ??= TopSellingPopupList = new ObservableCollection<TopSellingGridProperty>();
                // Offset from popupCount, separate from the main grid's currentCount.
                itemLoadMoreItem = AddPage(list, objRadius360XQuery.GetTopSellingItemsByCustomer(popupCount * batchCount, batchCount, popupCustomerId));
                IsVisibleNoDataOnTopSellingPopupList = list.Count == 0;
                popupCount++;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TopSellingViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        public void GetMoreLoadTopSellingItemBySalesOrder(ObservableCollection<TopSellingGridProperty> list)
        {
            try
            {
                list ??= TopSellingPopupList = new ObservableCollection<TopSellingGridProperty>();
                isItemCountPopUp = AddPage(list, objRadius360XQuery.GetTopSellingItemsBySalesOrder(popupCount * batchCount, batchCount, popupCustomerId));
                IsVisibleNoDataOnTopSellingPopupList = list.Count == 0;
                popupCount++;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TopSellingViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Shows the lines of the sales order picked in the popup (SalesOrder).
        /// </summary>
        [RelayCommand]
        void SalesOrderDetails()
        {
            try
            {
                // With no order picked, the lines stay hidden.
                if (SalesOrder == null)
                    return;
                // Each order opens its lines from the first page.
                sodCount = 0;
                TopSellingOrderDetailsPopupList = new ObservableCollection<TopSellingGridProperty>();
                GetMoreTopSellingItemBySalesOrderDetails(TopSellingOrderDetailsPopupList);
                IsVisibleOrderDetails = true;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TopSellingViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        public void GetMoreTopSellingItemBySalesOrderDetails(ObservableCollection<TopSellingGridProperty> list)
        {
            try
            {
                list ??= TopSellingOrderDetailsPopupList = new ObservableCollection<TopSellingGridProperty>();
                // The picked order's own CustomerId is used first, and the popup's customer is the
                // fallback.
                isItemCountSODPopUp = AddPage(list, objRadius360XQuery.GetTopSellingItemDetialsBySalesOrder(sodCount * batchCount, batchCount,
                    SalesOrder?.CustomerId ?? popupCustomerId, SalesOrder?.SalesOrderId));
                IsVisibleNoDataOnTopSellingOrderDetailsPopupList = list.Count == 0;
                sodCount++;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(TopSellingViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        void SODClose()
        {
            IsVisibleOrderDetails = false;
            // Clears the lines flag; the next SalesOrderDetails rebuilds the list from page 0.
            isItemCountSODPopUp = false;
            SalesOrder = null;
            TopSellingOrderDetailsPopupList?.Clear();
        }
    }
}
