/*
 * Runs the order-guide screen. A customer is picked from a paged customer list, and that
 * customer's order-guide items then load page by page into OrderGuides, while a separate paged
 * list feeds the add-item popup. Each of the three lists keeps its own paging cursor, which its
 * Reload method resets before the first GetMore call; later GetMore calls continue from the stored
 * page. Checked rows are marked by Column6 == "True" and mirrored in OrderGuidesChecked or
 * OrderGuideAddItemsChecked, and OpenView decides which of the two sets a checkbox change touches.
 * Menu commands open the email, date-range reset and add-item popups, sync order-guide data with
 * the server, or start a new order for the selected customer.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;
using BelraTro.Models;
using BelraTro.PopUpPages;
using BelraTro.Services;
using BelraTro.ViewModels;
using System.Reflection;
using BelraTro.Generics;
using BelraTro.Helpers;
using System.Net;

namespace BelraTro
{
    public partial class OGViewModel : BBaseViewModel
    {
        #region === properties ===
        private int count;
        /// <summary>
        /// Created in the constructor; every local read and write of customers, order-guide rows
        /// and unsent orders in this class goes through this object.
        /// </summary>
        private Radius360Query objRadius360XQuery;      
        /// <summary>
        /// Held while the add-item popup is open so ClosePopupOnResize can reach it; AddItemPopup
        /// sets it back to null once the popup returns "Added", "OnlyClose" or "CloseOnResize".
        /// </summary>
        public AddItemOrderGuidePopUp addItemsOrderGuidePopUp;
        /// <summary>
        /// Held while the email popup is open so ClosePopupOnResize can close it; Email clears it
        /// on the "OnlyClose", "CloseOnResize" and "Send" results.
        /// </summary>
        public EmailPopUp emailPopUp;
        /// <summary>
        /// Besides resize handling, ResetOrderExecute checks this field: while it is still set,
        /// ResetOrderExecute skips its own "Reset Completed" alert and ResetOrderGuide shows that
        /// alert instead, so the alert appears once.
        /// </summary>
        private DatePickerPopUp datePickerPopUp;
        private NativeService nativeService;
        /// <summary>
        /// Always added as the first recipient by SendResetEmail, ahead of the user's own address.
        /// </summary>
        private const string HelpDeskEmailId = "support@helpdesk.example";
       
        /// <summary>
        /// Checked rows of the main grid, matched by ItemId. The set outlives paging and grid
        /// reloads, so a row that is loaded again comes back with Column6 "True". Only a customer
        /// change or a completed Delete clears it.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<OrderGuideGridProperty> orderGuidesChecked;

        [ObservableProperty]
        bool isDropDownClose;

        [ObservableProperty]
        string customerSearchBarText = "";

        [ObservableProperty]
        string searchBarText = "";

        /// <summary>
        /// Checked rows of the add-item popup list, matched by ItemId. GetAdditems does not clear
        /// it, so selections survive a new search inside the popup.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<OrderGuideGridProperty> orderGuideAddItemsChecked;

        [ObservableProperty]
        ObservableCollection<OrderGuideGridProperty> orderGuides;

        [ObservableProperty]
        ObservableCollection<OrderGuideGridProperty> orderGuideAddItems;

        /// <summary>
        /// An empty string means no customer is selected. ValidateCustomer blocks commands in that
        /// state, and GetMoreCustomerOrderGuides then loads nothing.
        /// </summary>
        [ObservableProperty]
        string customerId = "";

        [ObservableProperty]
        string addItemSearchBarText = "";

        [ObservableProperty]
        List<MasterGridCustom> customerGridPropertyList;

        [ObservableProperty]
        public ObservableCollection<MasterGridCustom> addItemGridPropertyList;

        [ObservableProperty]
        ObservableCollection<CustomerGridProperty> customers;

        [ObservableProperty]
        CustomerGridProperty selectedCustomer;

        [ObservableProperty]
        bool isGridRefreshRequired = true;

        [ObservableProperty]
        bool isVisibleNoDataOnAddItemPopup;

        [ObservableProperty]
        public bool isAddItemPopupActivityInProgress;

        [ObservableProperty]
        public DateTime fromDate = DateTime.UtcNow;

        [ObservableProperty]
        public DateTime toDate = DateTime.UtcNow;

        [ObservableProperty]
        bool btnEmailIsView = true;

        [ObservableProperty]
        public DateTime maximumDate;

        [ObservableProperty]
        public DateTime minimumDate;

        /// <summary>
        /// Chooses which grid the select-all and checkbox handlers work on:
        /// EnumSFAGridTableName.OrderGuide for the main grid, AddItem for the popup list.
        /// AddItemPopup sets it back to OrderGuide after the popup closes.
        /// </summary>
        [ObservableProperty]
        int openView;

        [ObservableProperty]
        double pageHeight;

        [ObservableProperty]
        double pageWidth;

        [ObservableProperty]
        bool isSelectAll;

        [ObservableProperty]
        bool isSelectAllAddItem;

        /// <summary>
        /// While true, CheckBox_CheckedChanged leaves IsSelectAll untouched, so per-row changes
        /// made during a select-all tap do not reset the header checkbox.
        /// </summary>
        [ObservableProperty]
        bool isTapSelectAll;

        /// <summary>
        /// The add-item counterpart of IsTapSelectAll, read by CheckBox_CheckedChanged for the
        /// popup list.
        /// </summary>
        [ObservableProperty]
        bool isTapSelectAllAddITem;

        [ObservableProperty]
        bool isVisibleWareHouse = true;

        /// <summary>
        /// SelectAll and DeselectAll set IsSelectAllAddItem through OnSelectOptionAddItemChanged.
        /// SelectAll_CheckedChanged does nothing for the popup list while this equals
        /// EnumSFASelectOption.None.
        /// </summary>
        [ObservableProperty]
        int selectOptionAddItem;

        /// <summary>
        /// Setting it to SelectAll or DeselectAll drives IsSelectAll through OnSelectOptionChanged.
        /// Code that only syncs the header sets it to 0 or None first, and SelectAll_CheckedChanged
        /// skips the main grid while it is None.
        /// </summary>
        [ObservableProperty]
        int selectOption;

        [ObservableProperty]
        SearchBar searchBar;

        [ObservableProperty]
        bool isVisibleSearchFilter;

        [ObservableProperty]
        List<GridFilter> gridFilterList;

        [ObservableProperty]
        GridFilter gridFilter;

        /// <summary>
        /// Customer paging: currentCount counts the pages fetched so far and gives the next offset,
        /// loadedItemCount totals the rows received, and itemLoadMoreItem stays true only while the
        /// last page came back full.
        /// </summary>
        public int currentCount;
        public int loadedItemCount;
        public int itemCount;
        public bool itemLoadMoreItem;
        /// <summary>
        /// Paging state for the main order-guide grid, used the same way as the customer fields
        /// above. The o-prefixed counters are reset by ReloadCustomerOrderGuideGrid.
        /// </summary>
        private int ocurrentCount;
        private int oloadedItemCount;
        public bool oitemLoadMoreItem;
        /// <summary>
        /// Paging state for the add-item popup list. The a-prefixed counters are reset by
        /// GetAdditems.
        /// </summary>
        private int acurrentCount;
        private int aloadedItemCount;
        public bool aitemLoadMoreItem;
        /// <summary>
        /// Page size shared by all three lists. With the default of 20, the first call reads offset
        /// 0, the second offset 20 and the third offset 40.
        /// </summary>
        public int batchCount = 20;
        public string itemIds = "";
        /// <summary>
        /// Holds the last answer NewOrder got from a popup. When it equals EnumPopUp.Custom after
        /// the prompts, NewOrder takes its second navigation branch.
        /// </summary>
        private int isOpenPopup = 3;
        #endregion

        public OGViewModel()
        {
            // Must be created before any grid loads, because every paging method queries through
            // it.
            objRadius360XQuery = new Radius360Query();

            OrderGuidesChecked = new ObservableCollection<OrderGuideGridProperty>();
            // Both column layouts come from the OrderGuide sub-module: one for the order-guide
            // grid, one for the customer grid.
            GridPropertyList = Radius360XGlobal.GetGridPropertyList($"{EnumSFASubModuleName.OrderGuide}", "OrderGuideGrid");
            CustomerGridPropertyList = Radius360XGlobal.GetGridPropertyList($"{EnumSFASubModuleName.OrderGuide}", "CustomerGrid");
        }       

        /// <summary>
        /// Builds search-filter choices only from columns whose DefaultText is Name, FullName,
        /// Description, PrefVendor or Family. The id comes from DefaultText and the label from
        /// DynamicText. The result is an empty list when no column matches, and a null argument
        /// throws from Where.
        /// </summary>
        public List<GridFilter> GetGridFilterList(List<MasterGridCustom> gridPropertyList)
        {
            List<GridFilter> gridFilterList = new List<GridFilter>();
            foreach (MasterGridCustom master in gridPropertyList.Where(x => x.DefaultText == "Name" || x.DefaultText == "FullName" || x.DefaultText == "Description"
            || x.DefaultText == "PrefVendor" || x.DefaultText == "Family"))
            {
                gridFilterList.Add(new GridFilter { FilterColumnId = $"{master.DefaultText}", FilterColumnName = $"{master.DynamicText}" });
            }
            return gridFilterList;
        }

        /// <summary>
        /// Runs when SelectedCustomer changes. A customer with a non-empty Id clears both checked
        /// sets, so ticks from the previous customer never carry over, and then reloads the grid. A
        /// null customer or empty Id only blanks CustomerId, leaving the rows already shown in
        /// place.
        /// </summary>
        partial void OnSelectedCustomerChanged(CustomerGridProperty value)
        {
            try
            {
                if (value != null && !string.IsNullOrEmpty(value.Id))
                {
                    if (OrderGuidesChecked == null)
                        OrderGuidesChecked = new ObservableCollection<OrderGuideGridProperty>();
                    else
                        OrderGuidesChecked.Clear();

                    if (OrderGuideAddItemsChecked == null)
                        OrderGuideAddItemsChecked = new ObservableCollection<OrderGuideGridProperty>();
                    else
                        OrderGuideAddItemsChecked.Clear();

                    CustomerId = value.Id;
                    ReloadCustomerOrderGuideGrid();
                }
                else
                {
                    CustomerId = "";
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Turns a SelectAll or DeselectAll choice into the header flag. Any other value, such as
        /// None or 0, leaves IsSelectAllAddItem as it was.
        /// </summary>
        partial void OnSelectOptionAddItemChanged(int value)
        {
            if (value == (int)EnumSFASelectOption.SelectAll)
            {
                IsSelectAllAddItem = true;
            }
            else if (value == (int)EnumSFASelectOption.DeselectAll)
            {
                IsSelectAllAddItem = false;
            }
        }

        /// <summary>
        /// Main-grid counterpart: only SelectAll and DeselectAll change IsSelectAll, and every
        /// other value is ignored.
        /// </summary>
        partial void OnSelectOptionChanged(int value)
        {
            if (value == (int)EnumSFASelectOption.SelectAll)
            {
                IsSelectAll = true;
            }
            else if (value == (int)EnumSFASelectOption.DeselectAll)
            {
                IsSelectAll = false;
            }
        }

        #region ===== Load More =====
        /// <summary>
        /// Starts the customer list over. It empties the collection, zeroes both counters so the
        /// next fetch uses offset 0, hides the no-data flag, loads the first page and then awaits
        /// SetPending.
        /// </summary>
        public async void ReloadCustomerGrid()
        {
            if (Customers == null) { Customers = new ObservableCollection<CustomerGridProperty>(); }
            try
            {
                if (Customers != null) { Customers.Clear(); }
                loadedItemCount = 0;
                currentCount = 0;               
                IsVisibleNoData = false;
                GetMoreCustomers(Customers);
                await SetPending();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "OGViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Appends the next page of customers to mainItemList. A null argument is swapped for a new
        /// local collection, so the fetched rows then reach no caller.
        /// </summary>
        public void GetMoreCustomers(ObservableCollection<CustomerGridProperty> mainItemList)
        {
            if (mainItemList == null) { mainItemList = new ObservableCollection<CustomerGridProperty>(); }
            List<CustomerGridProperty> itemList = null;
            try
            {
                int offset = 0;
                // The offset is pages fetched times page size: currentCount 0 gives 0, and
                // currentCount 2 with batchCount 20 gives 40.
                if (currentCount > 0) { offset = currentCount * batchCount; }
                itemList = objRadius360XQuery.GetAllCustomers(offset, batchCount, CustomerSearchBarText, false, "");
                foreach (CustomerGridProperty itm in itemList) { mainItemList.Add(itm); }
                // A full page means more rows may follow. For example, 45 matching customers
                // arrive as 20, 20 and 5, so loadedItemCount goes 20, 40, 45 and the third call
                // ends paging. With exactly 40 customers, a third call returns 0 rows at offset
                // 40, which ends paging without showing the no-data flag.
                if (itemList != null && batchCount == itemList.Count())
                {
                    loadedItemCount += batchCount;
                    IsVisibleNoData = false;
                    itemLoadMoreItem = true;
                }
                else
                {
                    // The no-data message appears only when the very first page is empty, never on
                    // a later empty page.
                    if (offset == 0 && itemList.Count() <= 0) { IsVisibleNoData = true; }
                    loadedItemCount += itemList.Count();
                    itemLoadMoreItem = false;
                }
                // Advances even after a short page, so the next call asks for the following
                // offset.
                currentCount++;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Restarts the main grid from offset 0. It clears rows and the header check and hides
        /// IsVisibleWareHouse, which serves as this grid's empty-result flag. OrderGuidesChecked is
        /// kept, so previously ticked items reload still ticked; callers that want a fresh
        /// selection clear it first.
        /// </summary>
        public void ReloadCustomerOrderGuideGrid()
        {
            if (OrderGuides == null)
            {
                OrderGuides = new ObservableCollection<OrderGuideGridProperty>();
            }

            try
            {
                if (OrderGuides != null)
                {
                    OrderGuides.Clear();                    
                }
                oloadedItemCount = 0;
                IsSelectAll = false;
                ocurrentCount = 0;                
                IsVisibleWareHouse = false;
                GetMoreCustomerOrderGuides(OrderGuides);
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "OGViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
        }
        
        /// <summary>
        /// Appends the next page of the selected customer's order-guide rows. With CustomerId empty
        /// it fetches nothing and does not advance ocurrentCount.
        /// </summary>
        public void GetMoreCustomerOrderGuides(ObservableCollection<OrderGuideGridProperty> mainItemList)
        {
            if (mainItemList == null) { mainItemList = new ObservableCollection<OrderGuideGridProperty>(); }
            List<OrderGuideGridProperty> itemList = null;
            try
            {
                int offset = 0;
                if (ocurrentCount > 0) { offset = ocurrentCount * batchCount; }
                if (!string.IsNullOrEmpty(CustomerId))
                {
                    // Items here are filtered by SearchBarText and scoped to CustomerId.
                    itemList = objRadius360XQuery.GetCustomerOrderGuideItems(offset, batchCount, SearchBarText, false, CustomerId);
                    foreach (OrderGuideGridProperty itm in itemList)
                    {                        
                        // Column6 holds the checked state as the string "True", so rows already in
                        // the checked set show ticked when their page loads.
                        if (OrderGuidesChecked.Any(x=>x.ItemId == itm.ItemId)) { itm.Column6 = "True"; }
                        // Two more lookups run for each row, so a full page of 20 makes 41 query
                        // calls. When a last-order record exists, its Rate and TimeModified
                        // overwrite the row's values.
                        OrderGuideGridProperty val = objRadius360XQuery.GetCustomerLastOrderDateAndPriceByItemId(CustomerId, itm.ItemId);
                        if (val != null)
                        {
                            itm.Rate = val.Rate;
                            itm.TimeModified = val.TimeModified;
                        }
                        // Whether the item has an item-site record becomes RowColorStatus.
                        // NewOrder later copies only checked rows whose status is 0.
                        itm.RowColorStatus = objRadius360XQuery.IsHaveItemSite(itm.ItemId);
                        mainItemList.Add(itm);
                    }
                    if (itemList != null && batchCount == itemList.Count())
                    {
                        oloadedItemCount += batchCount;
                        IsVisibleWareHouse = false;
                        oitemLoadMoreItem = true;
                    }
                    else
                    {
                        // The empty flag is set only when the first page is empty. loadedItemCount
                        // grows by the short page's size.
                        if (offset == 0 && itemList.Count() <= 0) { IsVisibleWareHouse = true; }
                        oloadedItemCount += itemList.Count();
                        oitemLoadMoreItem = false;
                    }
                    // Re-syncs the header after each page by comparing counts. With 20 rows loaded
                    // and all 20 checked, IsSelectAll turns true; after the next page brings 40
                    // rows with still 20 checked, it turns false. SelectOption is set to 0 before
                    // the flag in both branches.
                    if (OrderGuidesChecked.Count() == OrderGuides.Count())
                    {
                        SelectOption = 0;
                        IsSelectAll = true;
                    }
                    else
                    {
                        SelectOption = 0;
                        IsSelectAll = false;
                    }
                    ocurrentCount++;
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }
        #endregion

        #region ===== Add item popup ======
        /// <summary>
        /// Restarts the add-item popup list from offset 0 and clears its header check.
        /// OrderGuideAddItemsChecked is kept, so earlier ticks survive a new search.
        /// </summary>
        internal void GetAdditems()
        {
            try
            {
                if (OrderGuideAddItems == null)
                {
                    OrderGuideAddItems = new ObservableCollection<OrderGuideGridProperty>();
                }

                if (OrderGuideAddItems != null)
                {
                    OrderGuideAddItems.Clear();
                }
                aloadedItemCount = 0;
                acurrentCount = 0;
                IsSelectAllAddItem = false;
                IsVisibleNoDataOnAddItemPopup = false;
                GetLoadMoreOGAddItems(OrderGuideAddItems);
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "OGViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Appends the next page of candidate items for the popup. Unlike the main grid, it runs
        /// even without a customer and passes CustomerId through as it is.
        /// </summary>
        public void GetLoadMoreOGAddItems(ObservableCollection<OrderGuideGridProperty> mainItemList)
        {
            if (mainItemList == null) { mainItemList = new ObservableCollection<OrderGuideGridProperty>(); }
            List<OrderGuideGridProperty> itemList = null;
            try
            {
                int offset = 0;
                if (acurrentCount > 0) { offset = acurrentCount * batchCount; }

                // Besides paging and text, the query receives the SearchBar object, the chosen
                // filter column id (null when no filter is picked), the customer and the joined
                // itemIds.
                itemList = objRadius360XQuery.GetOrderGuideAddItems(offset,
                                                                    batchCount,
                                                                    AddItemSearchBarText,
                                                                    SearchBar,
                                                                    GridFilter?.FilterColumnId,
                                                                    false,
                                                                    CustomerId,
                                                                    string.Join("','", itemIds));

                foreach (OrderGuideGridProperty itm in itemList)
                {                  
                    // Rows already ticked in the popup are shown checked again after paging or a
                    // new search.
                    if (OrderGuideAddItemsChecked.Any(x => x.ItemId == itm.ItemId)) { itm.Column6 = "True"; }
                    mainItemList.Add(itm);
                }
                if (itemList != null && batchCount == itemList.Count())
                {
                    aloadedItemCount += batchCount;                    
                    IsVisibleNoDataOnAddItemPopup = false;
                    aitemLoadMoreItem = true;
                }
                else
                {
                    // Same paging rule as the other lists: no-data only on an empty first page,
                    // and a short page stops further loads.
                    if (offset == 0 && itemList.Count() <= 0) { IsVisibleNoDataOnAddItemPopup = true; }
                    aloadedItemCount += itemList.Count();                    
                    aitemLoadMoreItem = false;
                }
                // Header sync by counts, matching the main grid: select-all shows only when every
                // loaded popup row is in the checked set.
                if ( OrderGuideAddItemsChecked.Count() == OrderGuideAddItems.Count())
                {
                    SelectOptionAddItem = 0;
                    IsSelectAllAddItem = true;
                }
                else
                {
                    SelectOptionAddItem = 0;
                    IsSelectAllAddItem = false;
                }
                acurrentCount++;
            }
            catch (Exception ex)
            {
                // The error is written both to the info log and through AppErrorLogs.
                Logger.LogInfo("OGViewModel", "OGViewModel -" + ex.Message);
                AppErrorLogs(ex, "OGViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
        }
        #endregion

        /// <summary>
        /// Requires SelectedCustomer to be set, since every query uses its
        /// SalesRepCustomerRelationId.
        /// </summary>
        internal void SaveCustomerOrderGuide(IEnumerable<OrderGuideGridProperty> selectedItems)
        {
            try
            {
                // The ids are joined with "','", the quoted-list form the query methods receive.
                string itemId = string.Join("','", selectedItems.Select(x => x.ItemId));               

                // Looks up which of the selected items already exist for this customer relation.
                List<string> orderGuidIdsforUpdate = objRadius360XQuery.GetOrderGuideItems(SelectedCustomer.SalesRepCustomerRelationId, itemId).Select(x => x.ItemId).ToList();
                if (orderGuidIdsforUpdate.Any())
                {
                    // Items already present go to DeleteCustomerOrderGuide with a last argument of
                    // 0; Delete passes 1 for its own removals.
                    objRadius360XQuery.DeleteCustomerOrderGuide(SelectedCustomer.SalesRepCustomerRelationId, string.Join("','", orderGuidIdsforUpdate), 0);
                }
                // The joined string is split back into ids and reduced to those not yet present.
                // For a selection of A, B and C where B exists, B is sent with mode 0 above and A
                // and C are bulk-saved here.
                var arrItemsId = itemId.Split("','").Where(x => !orderGuidIdsforUpdate.Any(y => y.Equals(x)));
                if (arrItemsId.Any())
                {
                    objRadius360XQuery.SaveBulkCustomerOrderGuide(SelectedCustomer.SalesRepCustomerRelationId, string.Join("','", arrItemsId));
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "OGViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        #region === filter commands ===

        /// <summary>
        /// Shows the search-filter panel and hides the backdrop.
        /// </summary>
        [RelayCommand]
        internal void OpenFilter()
        {
            try
            {
                IsVisibleBackdrop = false;
                IsVisibleSearchFilter = true;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "ItemsViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        [RelayCommand]
        internal void CancelSearchMore()
        {
            try
            {                
                IsVisibleSearchFilter = false;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "ItemsViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Keeps the SearchBar passed from the view. When the text is empty it swaps in a new blank
        /// SearchBar before the query, then reruns the popup search from the first page through
        /// AddItemSearchCommand.
        /// </summary>
        [RelayCommand]
        internal void SearchMore(SearchBar sBar)
        {
            this.SearchBar = sBar;
            try
            {
                if (string.IsNullOrEmpty(AddItemSearchBarText))
                {
                    this.SearchBar = new SearchBar();
                }
                AddItemSearchCommand.Execute(AddItemSearchBarText);
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "ItemsViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
        }
        #endregion

        #region === grid search and sorting ===
        /// <summary>
        /// Stores the text and reloads the popup list from offset 0 through GetAdditems.
        /// </summary>
        [RelayCommand]
        internal void AddItemSearch(string sText)
        {
            AddItemSearchBarText = sText;
            IsVisibleNoDataOnAddItemPopup = false;
            GetAdditems();
        }

        /// <summary>
        /// SearchBarText is stored even when no customer is selected. In that case ValidateCustomer
        /// shows its alert and the grid is not reloaded.
        /// </summary>
        [RelayCommand]
        public async Task Search(string sText)
        {
            SearchBarText = sText;
            IsVisibleWareHouse = false;
            try
            {
                if (!ValidateCustomer())
                    return;

                ReloadCustomerOrderGuideGrid();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "OGViewModel", MethodInfo.GetCurrentMethod().Name, "");

            }

        }

        /// <summary>
        /// Stores the text and restarts customer paging. ReloadCustomerGrid is async void and is
        /// not awaited, so it returns to this command at its first await.
        /// </summary>
        [RelayCommand]
        public void CustomerSearch(string sText)
        {
            CustomerSearchBarText = sText;
            IsVisibleNoData = false;
            try
            {
                ReloadCustomerGrid();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "OGViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
        }
        #endregion

        #region === menu click events ===
        /// <summary>
        /// Opens the date-range popup with this view model as its context, after setting the
        /// default range and limits.
        /// </summary>
        [RelayCommand]
        internal async Task ResetOrderGuide()
        {
            try
            {
                SetToAndFromDate();
                Page mdp = Shell.Current;
                datePickerPopUp = new DatePickerPopUp(this);
                object result = await mdp.ShowPopupAsync(datePickerPopUp);
                // "ResetDone" clears the popup reference, reloads the grid, drops the busy flag
                // and shows the completion alert. "OnlyClose" only clears the reference, and any
                // other result leaves the field set.
                if (result != null && result.ToString() == "ResetDone")
                {
                    if (datePickerPopUp != null)
                    {
                        datePickerPopUp = null;
                    }
                    ReloadCustomerOrderGuideGrid();
                    IsActivityInProgres = false;
                    await Application.Current.MainPage.DisplayAlert("", $"Reset Completed.", "Ok");
                }
                else if (result != null && result.ToString() == "OnlyClose")
                {
                    if (datePickerPopUp != null)
                    {
                        datePickerPopUp = null;
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "OGViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Resets the order guide on the server for FromDate to ToDate. It returns true only when
        /// the server answers 200 OK; a range error, a "No", being offline, another status or an
        /// exception all return false.
        /// </summary>
        [RelayCommand]
        internal async Task<bool> ResetOrderExecute()
        {
            bool resultYesNo = false;
            try
            {
                // Spans over 180 days are refused: a span of 181 days fails, and exactly 180
                // passes.
                if ((ToDate - FromDate).TotalDays > 180)
                {
                    await DisplayAlert.ShowAlertAsync("Alert!", "Please check Date range is allowed for max 6 months.", "Ok");
                    return resultYesNo;
                }
                resultYesNo = await DisplayAlert.ShowAlertAsync("Alert!", $"Are you sure you wish to continue?\nThis will delete old order guide and recreate order guide using the period.", "Yes", "No");
                if (resultYesNo)
                {
                    if (Radius360XGlobal.IsConnection())
                    {
                        // Reset to false here, so only the OK branch below can return true.
                        resultYesNo = false;
                        IsActivityInProgres = true;
                        await Task.Delay(5);
                        var salesRepId = objRadius360XQuery.GetSalesRep().ID.ToUpper();
                        // The body carries four string fields: salesRepid, fromDate, uptodate and
                        // result "1". It is built by concatenation with dates as yyyy-MM-dd, and
                        // no value is escaped.
                        string sJSONData = "{";
                        sJSONData += "\"salesRepid\":\"";
                        sJSONData += salesRepId;
                        sJSONData += "\",";
                        sJSONData += "\"fromDate\":\"";
                        sJSONData += FromDate.Date.ToString("yyyy-MM-dd");
                        sJSONData += "\",";
                        sJSONData += "\"uptodate\":\"";
                        // With ToDate at midnight, adding a day and removing one tick lands at
                        // 23:59:59.9999999 on the same day, so uptodate equals ToDate's date. With
                        // a time of day such as 10:00, it lands on the next day and sends that
                        // date.
                        sJSONData += ToDate.AddDays(1).AddTicks(-1).Date.ToString("yyyy-MM-dd");
                        sJSONData += "\",";
                        sJSONData += "\"result\":\"";
                        sJSONData += "1";
                        sJSONData += "\"";
                        sJSONData += "}";

                        Logger.LogInfo("OrderGuideViewModel", "FormulateRequest sJSONData={0}", sJSONData);
                        string sToken = Radius360XGlobal.GetLoginSecurityToken();
                        string sUrlPortion = "";
                        string sUrlAbsolute = "";
                        sUrlAbsolute = "https://";
                        sUrlAbsolute += Radius360XGlobal.GetAPIName();
                        var nativeHandler = new NativeMessageHandler();
                        using var client = new HttpClient(nativeHandler);
                        client.BaseAddress = new Uri(sUrlAbsolute);
                        // 200000 milliseconds, a 200-second timeout for the reset call.
                        TimeSpan TimeOut = new TimeSpan(0, 0, 0, 0, 200000);
                        client.Timeout = TimeOut;
                        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", sToken);
                        sUrlPortion = "/API/OrderGuideItem/ResetOrderGuide";
                        using HttpContent content_requested = new StringContent(@sJSONData, Encoding.UTF8, "application/json");
                        // ConfigureAwait(false) lets the rest of this method run off the UI
                        // thread, which is why the alerts below go through the dispatcher.
                        using var response = await client.PostAsync(sUrlPortion, content_requested).ConfigureAwait(false);
                        if (response != null)
                        {
                            var content = response.Content;
                            string sContent = "";
                            sContent = await content.ReadAsStringAsync().ConfigureAwait(false);
                            if (response.StatusCode == HttpStatusCode.OK)
                            {
                                // Local order-guide rows are deleted before the response is
                                // parsed, and the notification email is started without waiting
                                // for it.
                                objRadius360XQuery.DeleteOrderGuide();
                                SendResetEmail();
                                List<BelraTro.Models.OrderGuideItem> itms = JsonConvert.DeserializeObject<List<BelraTro.Models.OrderGuideItem>>(sContent);
                                if (itms != null && itms.Count > 0)
                                {
                                    MainLib.OrderGuideItemDB.ConvertManyDates(itms);
                                    MainLib.OrderGuideItemDB.SaveManyItems(itms);
                                    // Only the first sync-status row for the OrderGuideItem table
                                    // is updated, and only when the server returned at least one
                                    // item.
                                    List<Radius360SyncStatusLocal> syncData = (List<Radius360SyncStatusLocal>)MainLib.Radius360SyncStatusLocalDB.GetItemsFromIdOfField("TableName", "OrderGuideItem");
                                    if (syncData.Count > 0)
                                    {
                                        Radius360SyncStatusLocal negDt = syncData[0];
                                        negDt.LastModified = Radius360XGlobal.FormulateDateGivenDate(DateTime.UtcNow);
                                        negDt.LastRun = Radius360XGlobal.FormulateDateGivenDate(DateTime.UtcNow);
                                        // The count is appended with no space: 12 items give
                                        // "Order Guide Reset12".
                                        negDt.Info = "Order Guide Reset" + itms.Count.ToString("D");
                                        MainLib.Radius360SyncStatusLocalDB.SaveItem(negDt);
                                    }
                                }
                                resultYesNo = true;
                                IsActivityInProgres = false;
                                await Task.Delay(5);
                                // When the date popup is still referenced, ResetOrderGuide shows
                                // the completion alert after the popup returns "ResetDone", so it
                                // is skipped here.
                                if (datePickerPopUp == null)
                                {
                                    Application.Current.Dispatcher.Dispatch(async () => {
                                        await Application.Current.MainPage.DisplayAlert("", $"Reset Completed.", "Ok");
                                    });
                                }
                            }
                            else
                            {
                                // Any status other than 200 clears the busy flag, shows a generic
                                // alert and returns false.
                                IsActivityInProgres = false;
                                Application.Current.Dispatcher.Dispatch(async () => {
                                    await Application.Current.MainPage.DisplayAlert("Alert!", "Something went wrong.", "Ok");
                                });
                            }
                        }
                    }
                    else
                    {
                        Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception shows the same generic alert, clears the busy flag and returns
                // false.
                await DisplayAlert.ShowAlertAsync("Alert!", "Something went wrong.", "Ok");
                resultYesNo = false;
                IsActivityInProgres = false;
                await Task.Delay(5);
                AppErrorLogs(ex, "OGViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
            return resultYesNo;
        }

        /// <summary>
        /// async void, so ResetOrderExecute carries on while the emails go out one by one. The body
        /// names the logged-in user and the chosen range as MM/dd/yyyy.
        /// </summary>
        private async void SendResetEmail()
        {
            try
            {
                if (Radius360XGlobal.IsConnection())
                {
                    User user = MainLib.UsersDB.GetItem(Radius360XGlobal.GetLoginUserGUID());
                    List<string> emailIds = new List<string>();
                    r360stats stats = MainLib.r360statsDB.GetItemsFromIdOfField("LoginUserName", Radius360XGlobal.GetLoginUserName()).FirstOrDefault();
                    var userName = stats?.name;
                    string emailSubject = "FYI- Auto email generated from Radius360x app for recreating order guide per user request.";
                    var emailBody = "<br>Hello, This email is for Information only. User Login " + user?.UserName +
                                      ", User Name " + user?.FName + " " + user?.LastName + " requested order guide reset request from Radius360x app. " +
                                      "User has selected start date " + FromDate.Date.ToString("MM/dd/yyyy") + " and end date " + ToDate.Date.ToString("MM/dd/yyyy") + ". "+
                                      "This will delete old order guide and recreate order guide using the period selected above and will also remove old order guide " +
                                      "and replace with new order guide in device.<br> <br> <br> <br>Thanks <br>Radius360x<br>System generated<br>Do not reply to this email";
                    EmailDetail emailDetail = new EmailDetail();
                    emailDetail.Body = emailBody;
                    emailDetail.Subject = emailSubject;
                    // Recipients are the help desk address and then the user's own email when the
                    // user record has one.
                    if (!string.IsNullOrEmpty(HelpDeskEmailId))
                    {
                        emailIds.Add(HelpDeskEmailId);
                    }
                    if (user != null && !string.IsNullOrEmpty(user.Email))
                    {
                        emailIds.Add(user.Email);
                    }
                    if (emailIds != null && emailIds.Count > 0)
                    {
                        // Each address longer than 3 characters is sent after a 1-second wait. The
                        // one EmailDetail is reused, with only SendTo changed between sends.
                        foreach (string emailId in emailIds.ToList())
                        {
                            if (emailId.Length > 3)
                            {
                                await Task.Delay(1000);
                                emailDetail.SendTo = emailId;
                                Radius360XGlobal.SendEmail(emailDetail);
                            }
                        }
                    }
                }
                else
                {
                    Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        [RelayCommand]
        internal async Task Email()
        {
            try
            {
                IsVisibleBackdrop = false;
                if (!ValidateCustomer())
                    return;      
                Page mdp = Shell.Current;
                emailPopUp = new EmailPopUp($"{EnumSFAEmailScreens.OrderGuide}", CustomerId);
                object result = await mdp.ShowPopupAsync(emailPopUp);
                if (result != null)
                {
                    if (result.ToString() == "OnlyClose" || result.ToString() == "CloseOnResize" || result.ToString() == "Send")
                    {
                        if (emailPopUp != null)
                        {
                            emailPopUp = null;
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "OGViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Pushes pending local changes for the OrderGuideItem and CustomerPriceList tables and
        /// then pulls fresh data for each. The finally block always clears the busy flag and resets
        /// the app timer, whatever path is taken.
        /// </summary>
        [RelayCommand]
        internal async Task Update()
        {
            try
            {
                if (Radius360XGlobal.IsConnection())
                {
                    IsActivityInProgres = true;                    
                    await Task.Delay(5);
                    var table = new GenericItem[] {
                        new OrderGuideItem(),
                        new CustomerPriceList() };

                    // The program-id check blocks on .Result. When it fails, the else branch wipes
                    // this device's local data instead of syncing.
                    if (HttpService.CheckProgramIdFromUserManagment(true).Result)
                    {
                        foreach (var targetTable in table)
                        {
                            string pending = UpdateDataCommon.GetSyncPendingDataForTable(targetTable.m_sAPITableName);
                            string sEmployeeId = string.Empty;
                            if (!string.IsNullOrEmpty(pending))
                            {
                                // Pending data is a JSON array of objects. sEmployeeId ends up as
                                // the last ID value found across all of them, and only that one id
                                // goes with the bulk PUT.
                                foreach (JObject item in JArray.Parse(pending).Children<JObject>())
                                {
                                    foreach (JProperty itemm in item.Properties())
                                    {
                                        var name = itemm.Name;
                                        var value = (Convert.ToString(itemm.Value));
                                        if (name == "ID")
                                        {
                                            sEmployeeId = value;
                                        }
                                    }
                                }                                
                                if (!string.IsNullOrEmpty(sEmployeeId))
                                {
                                    string response = await HttpService.HTTP_BULK_PUT(sEmployeeId, targetTable.m_sAPITableName, pending);                                    
                                    // A "Bad Request" reply is recorded through
                                    // UpdateGenericTables with no data. Any other non-empty reply
                                    // except "Duplicate Device" is parsed as a JSON list and
                                    // applied.
                                    if (response == "Bad Request")
                                    {
                                        UpdateDataCommon.UpdateGenericTables(targetTable.m_sAPITableName, null, response);
                                    }
                                    if (!string.IsNullOrEmpty(response) && response != "Bad Request" && response != "Duplicate Device")
                                    {
                                        var dsStat = JsonConvert.DeserializeObject(response) as IEnumerable;
                                        if (dsStat != null)
                                        {
                                            UpdateDataCommon.UpdateGenericTables(targetTable.m_sAPITableName, dsStat);
                                        }
                                    }
                                }
                            }

                            // The pull runs for each table whether or not anything was pushed, and
                            // modified dates are reset under the tag "Order Guide Reset".
                            string jsonData = await HttpService.HTTP_GET(targetTable.m_sAPITableName, targetTable.m_sRadiusSyncTableName);
                            if (!string.IsNullOrEmpty(jsonData))
                            {
                                UpdateDataCommon.ModifiedDate_Reset(targetTable.m_sTableName, jsonData, "Order Guide Reset");
                            }                                
                        }
                        // The success alert shows once, after both tables are processed.
                        await Shell.Current.DisplayAlert("Success", "OrderGuide synced successfully", "Ok");
                    }
                    else
                    {
                        // Runs on the main thread only when master database 2 exists for the
                        // current program's login. It deletes databases 2 and 1 and this login's
                        // program and company rows, marks the first remaining program as current,
                        // alerts and quits the app.
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            var program = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName())?.FirstOrDefault();
                            if (nativeService == null) { nativeService = new NativeService(); }

                            if (nativeService.MasterDatabaseExists(2, program.loginusername))
                            {
                                nativeService.DeleteMasterDatabase(2, program.loginusername);
                                nativeService.DeleteMasterDatabase(1, program.loginusername);
                                var logInUserName = Radius360XGlobal.GetLoginUserName();
                                MainLib.ProgramDB.DeleteItemsOfField("loginusername", program.loginusername);
                                MainLib.CompanyDetailDB.DeleteItemsOfField("loginusername", program.loginusername);
                                var user = MainLib.ProgramDB.GetItems();
                                if (user.Any())
                                {
                                    var tProgram = user.FirstOrDefault();
                                    tProgram.iscurrentuser = 1;
                                    MainLib.ProgramDB.SaveItem(tProgram);
                                }
                                await Shell.Current.DisplayAlert("Info", $"Since you confirmed installation on another device database on this device is now being deleted", "Ok");
                                Application.Current.Quit();
                            }
                        });
                    }
                }
                else
                {
                    Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "OGViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
            finally
            {
                // Runs on every path, including offline and failed calls, so the busy indicator
                // never stays on.
                IsActivityInProgres = false;
                await Task.Delay(5);               
                Application.Current.Dispatcher.Dispatch(() => {
                    App.ResetTimer();
                });                
            }
        }

        /// <summary>
        /// Deletes the checked order-guide rows of the selected customer, syncs with the server and
        /// then reloads.
        /// </summary>
        [RelayCommand]
        internal async Task Delete()
        {
            try
            {
                IsVisibleBackdrop = false;
                if (!ValidateCustomer())
                    return;
              
                // Filters on Column6 "True" rather than set membership alone, because the checked
                // set can also hold rows whose Column6 is "False".
                var selectedItems = OrderGuidesChecked.Where(x => x.Column6  == "True");
                if (selectedItems != null && selectedItems.Count() > 0)
                {
                    if (await Shell.Current.DisplayAlert("Alert!", $"Are you sure ?", "Yes", "No"))
                    {
                        string itemId = string.Join("','", selectedItems.Select(x => x.ItemId));
                        // Removal uses mode 1, unlike the mode 0 that SaveCustomerOrderGuide uses
                        // for existing items.
                        objRadius360XQuery.DeleteCustomerOrderGuide(SelectedCustomer.SalesRepCustomerRelationId, itemId, 1);                        
                        
                        // The server sync finishes before the dispatched block clears the checked
                        // set and reloads, so the deleted rows disappear from a freshly loaded
                        // grid.
                        await Update();
                        Application.Current.Dispatcher.Dispatch(async () => {
                            await Task.Delay(5);
                            if (OrderGuidesChecked == null)
                                OrderGuidesChecked = new ObservableCollection<OrderGuideGridProperty>();
                            else
                                OrderGuidesChecked.Clear();

                            ReloadCustomerOrderGuideGrid();
                        });
                    }
                }
                else
                {
                    // Shown when nothing is ticked; the Ok/Cancel answer is not used.
                    await Shell.Current.DisplayAlert("Alert!", $"Select any item.", "Ok", "Cancel");
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "OGViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Opens the add-item popup for the selected customer, showing the busy flag while the
        /// popup is created.
        /// </summary>
        [RelayCommand]
        private async Task AddItemPopup()
        {
            try
            {
                IsVisibleBackdrop = false;
                if (!ValidateCustomer())
                    return;
                Application.Current.Dispatcher.Dispatch(() => {
                    IsActivityInProgres = true;
                });
                await Task.Delay(30);
                if (OrderGuideAddItems == null) { OrderGuideAddItems = new ObservableCollection<OrderGuideGridProperty>(); }
                AddItemSearchBarText = "";                       
                Page mdp = Shell.Current;               
                addItemsOrderGuidePopUp = new AddItemOrderGuidePopUp(this);                
                Application.Current.Dispatcher.Dispatch(() => {
                    IsActivityInProgres = false;
                });
                object result = await mdp.ShowPopupAsync(addItemsOrderGuidePopUp);
                // "Added" clears the main search text, syncs through Update and reloads the grid.
                // "OnlyClose" and "CloseOnResize" only drop the popup reference.
                if (result != null && result.ToString() == "Added")
                {
                    if (addItemsOrderGuidePopUp !=null)
                    {
                        addItemsOrderGuidePopUp = null;
                    }
                    SearchBarText = string.Empty;
                    await Update();
                    ReloadCustomerOrderGuideGrid();
                }
                else if (result != null)
                {
                    if (result.ToString() == "OnlyClose" || result.ToString() == "CloseOnResize")
                    {
                        if (addItemsOrderGuidePopUp != null)
                        {
                            addItemsOrderGuidePopUp = null;
                        }
                    }
                }
                // Set on every result, so later checkbox events act on the main grid again.
                OpenView = (int)EnumSFAGridTableName.OrderGuide;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "OGViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Closes at most one popup, checked in this order: add-item, email, date picker. Each
        /// popup's result handler then clears its own field.
        /// </summary>
        public void ClosePopupOnResize()
        {
            if (addItemsOrderGuidePopUp != null)
            {
                addItemsOrderGuidePopUp.CloseOnResize();
            }
            else if (emailPopUp != null)
            {
                emailPopUp.CloseOnResize();
            }
            else if (datePickerPopUp != null)
            {
                datePickerPopUp.CloseOnResize();
            }
        }

        /// <summary>
        /// Prepares an unsent order for the selected customer and navigates to NewOrderView. The
        /// prompts shown depend on whether rows are ticked, whether an unsent order already exists
        /// and whether the customer has an order guide.
        /// </summary>
        [RelayCommand]
        private async Task NewOrder()
        {
            try
            {                
                if (!ValidateCustomer())
                    return;
                if (SelectedCustomer != null && !string.IsNullOrEmpty(SelectedCustomer.Id))
                {
                    int isAccept = (int)EnumPopUp.Yes;
                    Page mdp = Shell.Current;
                    object result;
                    // When rows are ticked and the user answers Yes, existing sales-order data for
                    // the customer is deleted. Only ticked rows with RowColorStatus 0 are copied
                    // into the new unsent order. Any other answer becomes None, which skips the
                    // first navigation branch.
                    if (OrderGuidesChecked.Any(x => x.Column6 == "True"))
                    {
                        result = await mdp.ShowPopupAsync(new DisplayAlertPopup($"Confirm", $"Are you sure you want to go with the selected item/items?", "Yes", "No"));
                        isAccept = (int)result;
                        isOpenPopup = isAccept;
                        if (isAccept == (int)EnumPopUp.Yes)
                        {
                            IsActivityInProgres = true;
                            await Task.Delay(5);
                            isOpenPopup = 3; // get out from displayalert pop up
                            objRadius360XQuery.DeleteSOAndSOItems(CustomerId);
                            List<string> arrItems = OrderGuidesChecked.Where(x => x.Column6 == "True" && x.RowColorStatus == 0).Select(x => x.ItemId).ToList();
                            objRadius360XQuery.SaveDataToUnsentFromOrderGuid(arrItems, SelectedCustomer.Id);
                        }
                        else
                        {
                            isAccept = (int)EnumPopUp.None;
                        }
                    }
                    else
                    {
                        // An existing unsent order triggers the Reset/Continue prompt. Reset is
                        // treated as Yes and needs a second Yes before the data is deleted and the
                        // order-guide choice is offered. Continue keeps the unsent order, and its
                        // result value decides navigation.
                        if (objRadius360XQuery.CheckUnsentCount(CustomerId) > 0)
                        {
                            result = await mdp.ShowPopupAsync(new DisplayAlertPopup($"Alert", $"You have an unsent order for this customer. " +
                                $"\r\nClick Reset - will clear all previously entered Data." +
                                $"\r\nClick Continue - to proceed further on unsent order.", "Reset", "Continue"));
                            isAccept = (int)result;
                            isOpenPopup = isAccept;
                            if (isAccept == (int)EnumPopUp.Yes) // reset
                            {
                                await Task.Delay(500);
                                result = await mdp.ShowPopupAsync(new DisplayAlertPopup($"Alert", $"Are you sure, this will delete all prior entered data?", "Yes", "No"));
                                isAccept = (int)result;
                                isOpenPopup = isAccept;
                                if (isAccept == (int)EnumPopUp.Yes)
                                {
                                    objRadius360XQuery.DeleteSOAndSOItems(CustomerId);
                                    await Task.Delay(500);
                                    isAccept = await CheckOrderGuide(mdp);
                                }
                            }
                        }
                        else
                        {
                            isAccept = await CheckOrderGuide(mdp);
                        }
                    }
                    Application.Current.Dispatcher.Dispatch(() => {
                        IsActivityInProgres = true;
                    });
                    await Task.Delay(300);
                    // A Yes or No result navigates here. isOpenPopup is then set to 0 so the
                    // Custom branch below cannot navigate a second time.
                    if (isAccept == (int)EnumPopUp.No || isAccept == (int)EnumPopUp.Yes)
                    {
                        Dictionary<string, object> param = new Dictionary<string, object>
                        {
                            { "GriP", SelectedCustomer },
                        };
                        IsGridRefreshRequired = false;
                        await Shell.Current.GoToAsync(nameof(NewOrderView), param);
                        isOpenPopup = 0;
                    }

                    // Covers a customer with no unsent order and no order guide. CheckOrderGuide
                    // then returns Custom without prompting, and this is the only branch that
                    // navigates.
                    if (isOpenPopup== (int)EnumPopUp.Custom)
                    {
                        Dictionary<string, object> param = new Dictionary<string, object>
                        {
                            { "GriP", SelectedCustomer },
                        };
                        IsGridRefreshRequired = false;
                        await Shell.Current.GoToAsync(nameof(NewOrderView), param);
                    }
                }
                // Clears the busy flag set above, also when no navigation happened.
                Application.Current.Dispatcher.Dispatch(() => {
                    IsActivityInProgres = false;
                });
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "OGViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Returns Custom when the customer has no order guide. Otherwise it asks "Order Guide or
        /// Blank" and returns the answer. Answering Order Guide (the Yes result) copies the whole
        /// order guide into the unsent order before returning.
        /// </summary>
        private async Task<int> CheckOrderGuide(Page mdp)
        {
            int isOrderGuide = (int)EnumPopUp.Custom;
            try
            {
                isOpenPopup = (int)EnumPopUp.Custom;
                if (objRadius360XQuery.CheckOrderGuideCount(CustomerId) > 0)
                {
                    var result = await mdp.ShowPopupAsync(new DisplayAlertPopup($"Pick", $"Order Guide or Blank", "Order Guide", "Blank"));
                    isOrderGuide = (int)result;
                    if (isOrderGuide == (int)EnumPopUp.Yes) // Order Guide clicked
                    {
                        IsActivityInProgres = true;
                        await Task.Delay(5);
                        objRadius360XQuery.SaveDataToUnsentFromOrderGuid(null, SelectedCustomer.Id);
                    }
                    isOpenPopup = isOrderGuide;
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "OGViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
            return isOrderGuide;
        }

        /// <summary>
        /// The alert is dispatched and not awaited, so the method returns false right away while
        /// the message shows.
        /// </summary>
        private bool ValidateCustomer()
        {
            bool isValidate = true;
            if (string.IsNullOrEmpty(CustomerId))
            {
                Application.Current.Dispatcher.Dispatch(async () => {
                    await Shell.Current.DisplayAlert("Alert!", "Please select a customer.", "Ok");
                });                
                isValidate = false;
            }
            return isValidate;
        }

        #endregion
        /// <summary>
        /// Date limits are one year either side of now, and the default range runs from 30 days ago
        /// to today. Client options replace these offsets; an option that is set but not an integer
        /// makes TryParse yield 0, so "abc" as the from-option gives today rather than 30 days
        /// back.
        /// </summary>
        private void SetToAndFromDate()
        {
            MinimumDate = DateTime.Now.AddDays(-365);
            MaximumDate = DateTime.Now.AddDays(365);
            int fromDays = -30;
            int toDays = 0;
            if (!string.IsNullOrEmpty(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.ORDERGUIDE_FROM_DATE)))
            {
                int.TryParse(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.ORDERGUIDE_FROM_DATE), out fromDays);
            }
            if (!string.IsNullOrEmpty(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.ORDERGUIDE_TO_DATE)))
            {
                int.TryParse(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.ORDERGUIDE_TO_DATE), out toDays);
            }
            // Both dates are truncated to midnight, which makes uptodate in ResetOrderExecute
            // equal ToDate's own day.
            FromDate = DateTime.Now.AddDays(fromDays).Date;
            ToDate = DateTime.Now.Date.AddDays(toDays).Date;
        }

        /// <summary>
        /// Applies the header checkbox to every loaded row of the grid chosen by OpenView. Nothing
        /// happens while the matching select option is None.
        /// </summary>
        private void SelectAll_CheckedChanged()
        {
            try
            {
                if (OpenView == (int)EnumSFAGridTableName.OrderGuide)
                {
                    if (SelectOption != (int)EnumSFASelectOption.None)
                    {
                        // A null OrderGuides makes the comparison false, so the loop simply does
                        // not run.
                        for (int i = 0; i < OrderGuides?.Count; i++)
                        {
                            OrderGuides[i].Column6 = $"{(IsSelectAll ? "True" : "False")}";
                            // Change is called after each Column6 write so the row's checkbox
                            // reflects the new value.
                            OrderGuides[i].Change();
                            var vc = OrderGuidesChecked.Where(x => x.ItemId == OrderGuides[i].ItemId).FirstOrDefault();
                            // A row missing from the checked set is added whatever its new value,
                            // so after deselect-all the set can hold rows with Column6 "False". A
                            // row already present is kept when ticked and removed when unticked.
                            if (vc == null || string.IsNullOrEmpty(vc.ItemId))
                                this.OrderGuidesChecked.Add(OrderGuides[i]);
                            else
                            {
                                if (OrderGuides[i].Column6 == "True")
                                    vc.Column6 = "True";
                                else
                                    this.OrderGuidesChecked.Remove(vc);
                            }
                        }
                    }
                }
                else
                {
                    if (SelectOptionAddItem != (int)EnumSFASelectOption.None)
                    {
                        for (int i = 0; i < OrderGuideAddItems?.Count; i++)
                        {
                            OrderGuideAddItems[i].Column6 = $"{(IsSelectAllAddItem ? "True" : "False")}";
                            OrderGuideAddItems[i].Change();
                            var vc = OrderGuideAddItemsChecked.Where(x => x.ItemId == OrderGuideAddItems[i].ItemId).FirstOrDefault();
                            if (vc == null || string.IsNullOrEmpty(vc.ItemId))
                                this.OrderGuideAddItemsChecked.Add(OrderGuideAddItems[i]);
                            else
                            {
                                if (OrderGuideAddItems[i].Column6 == "True")
                                    vc.Column6 = "True";
                                else
                                    this.OrderGuideAddItemsChecked.Remove(vc);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Handles one row checkbox. The row comes from the sender's BindingContext, and its
        /// Column6 is read as it currently stands; a sender that is not a View throws here and is
        /// logged.
        /// </summary>
        internal void CheckBox_CheckedChanged(object sender)
        {
            try
            {
                var org = (sender as View).BindingContext as OrderGuideGridProperty;
                if (org != null)
                {
                    if (OpenView == (int)EnumSFAGridTableName.OrderGuide)
                    {
                        // Same set rule as select-all: a missing row is always added, while an
                        // existing row is kept if "True" and removed otherwise.
                        var vc = OrderGuidesChecked.Where(x => x.ItemId == org.ItemId).FirstOrDefault();
                        if (vc == null || string.IsNullOrEmpty(vc.ItemId))
                            this.OrderGuidesChecked.Add(org);
                        else
                        {
                            if (org.Column6 == "True")
                                vc.Column6 = "True";
                            else
                                this.OrderGuidesChecked.Remove(vc);
                        }
                        if (!IsTapSelectAll)
                        {
                            // Select-all shows only when every loaded row is ticked and the loaded
                            // counter matches the row count. With 20 rows loaded and all ticked it
                            // turns on; one unticked row turns it off.
                            if (OrderGuides.All(x => x.Column6 == "True") && oloadedItemCount == OrderGuides.Count)
                            {
                                SelectOption = (int)EnumSFASelectOption.None;
                                IsSelectAll = true;
                            }
                            else
                            {
                                SelectOption = (int)EnumSFASelectOption.None;
                                IsSelectAll = false;
                            }
                        }
                    }
                    // Checked separately, so an OpenView value matching neither grid changes
                    // nothing.
                    if (OpenView == (int)EnumSFAGridTableName.AddItem)
                    {
                        var vc = OrderGuideAddItemsChecked.Where(x => x.ItemId == org.ItemId).FirstOrDefault();
                        if (vc == null || string.IsNullOrEmpty(vc.ItemId))
                            this.OrderGuideAddItemsChecked.Add(org);
                        else
                        {
                            if (org.Column6 == "True")
                                vc.Column6 = "True";
                            else
                                this.OrderGuideAddItemsChecked.Remove(vc);
                        }
                        if (!IsTapSelectAllAddITem)
                        {
                            if (OrderGuideAddItems.All(x => x.Column6 == "True") && aloadedItemCount == OrderGuideAddItems.Count)
                            {
                                SelectOptionAddItem = (int)EnumSFASelectOption.None;
                                IsSelectAllAddItem = true;
                            }
                            else
                            {
                                SelectOptionAddItem = (int)EnumSFASelectOption.None;
                                IsSelectAllAddItem = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "OGViewModel", MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Looks up button settings whose property name equals the field name btnEmailIsView, and
        /// shows or hides the email button from the first match. With no match the button keeps its
        /// default of visible.
        /// </summary>
        public void SetDynamicButton()
        {
            List<MasterButtonCustom> lstMasterButtonCustoms = (List<MasterButtonCustom>)MainLib.MasterButtonCustomDB.GetItemsFromIdOfField("PropetyName", $"{nameof(btnEmailIsView)}");
            if (lstMasterButtonCustoms.Any())
            {
                BtnEmailIsView = Convert.ToBoolean(lstMasterButtonCustoms.FirstOrDefault().PropertyIsVisible);
            }
        }
    }
}
