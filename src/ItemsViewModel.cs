/*
 * Pages items from the local query layer into the bound ItemListNew in batches, adding available
 * quantity and price to each row, and narrows them by inventory site, search column and text, sort
 * mode and an advanced custom-field filter that reduces results to a set of item ids. ReloadGrid
 * resets the paging counters and loads the first batch, and GetMoreItems appends later batches
 * under a shared lock. Other commands sync prices or products from the server, edit the selected
 * item and add images to it, and save changes locally with SyncPending set before pushing them.
 * Many flags only show or hide panels, popups and the backdrop, with separate combinations for
 * phones.
 */
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Firebase.Storage;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using BelraTro.Generics;
using BelraTro.Helpers;
using BelraTro.Models;
using BelraTro.PopUpPages;
using BelraTro.Services;
using BelraTro.ViewModels;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using Telerik.Maui.Controls;
using Telerik.Maui.Controls.Compatibility.Common.Data;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro
{
    public partial class ItemsViewModel : BBaseViewModel
    {
        /// <summary>
        /// Images shown for the selected item. GetItemImage fills it from disk or download, and
        /// capture, pick and crop append to it. ImgSourcesList is rebuilt from this list after each
        /// addition.
        /// </summary>
        [ObservableProperty]
        private List<ImageSource> _iImg;

        /// <summary>
        /// Holds only the images added in the current edit session. ExpandPhoto passes it to
        /// ViewImagePopUp. Update resets it to null before opening the edit page.
        /// </summary>
        [ObservableProperty]
        private List<ImageSource> _newlyPickedImages;

        /// <summary>
        /// Item type choices. Update loads them for the selected item's TypeId, and
        /// SaveUpdateProduct writes the chosen ItemType's Id back to the item.
        /// </summary>
        [ObservableProperty]
        List<MasterMod> _itemTypes;
        [ObservableProperty]
        MasterMod _itemType;
        /// <summary>
        /// Unit of measure choices. Update fills them, and SaveUpdateProduct stores the chosen
        /// UnitOfMeasure's Id on the item.
        /// </summary>
        [ObservableProperty]
        List<UomMod> _unitOfMeasures;
        [ObservableProperty]
        UomMod _unitOfMeasure;
        /// <summary>
        /// The grid row being viewed or edited. Update, SaveUpdateProduct, the image methods and
        /// SetItemPriceDynamicProperty all read its ItemId and other fields, so it must be set
        /// before any of them runs.
        /// </summary>
        [ObservableProperty]
        ItemGridProperty _selectedItem;

        /// <summary>
        /// Collection bound to the item grid. ReloadGrid and ShowAndApplySelectedFilter clear it,
        /// and GetMoreItems appends each batch to it.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<ItemGridProperty> _itemListNew;

        /// <summary>
        /// Shows the search and filter panel. OpenFilter sets it, and CancelSearchMore, or Search
        /// with empty text, clears it.
        /// </summary>
        [ObservableProperty]
        bool _isVisibleSearchFilter;
        [ObservableProperty]
        bool _isVisibleLandscape;
        [ObservableProperty]
        bool _isVisibleMoreButton;
        [ObservableProperty]
        bool _isNoDataAvailable = true;
        [ObservableProperty]
        bool _isVisiblePopupCustomInfoList;
        /// <summary>
        /// Copy of InventorySite.ID, kept in step by OnInventorySiteChanged and passed to GetItems
        /// so batches are scoped to the selected site.
        /// </summary>
        [ObservableProperty]
        string _inventorySiteId;
        [ObservableProperty]
        string _sku;
        /// <summary>
        /// Together with IsVisibleSortdown this chooses the sort arrow icon. SmalltoLarge and
        /// LargetoSmall leave exactly one of the two visible.
        /// </summary>
        [ObservableProperty]
        bool _isVisibleSortup = true;
        /// <summary>
        /// Starts true. Update and AdditionalInfo clear it before they navigate to another page.
        /// </summary>
        [ObservableProperty]
        bool _isGridRefreshRequired;
        [ObservableProperty]
        bool _isVisibleSortdown;
        [ObservableProperty]
        bool _isSelectionChanged;
        /// <summary>
        /// Sites offered in the picker. GetFilterAndInventory fills it and may restrict it to the
        /// sales rep's mapped sites.
        /// </summary>
        [ObservableProperty]
        List<InventorySite> _inventorySites;
        /// <summary>
        /// Selected site. Changing it runs OnInventorySiteChanged, which reloads the grid.
        /// </summary>
        [ObservableProperty]
        InventorySite _inventorySite;

        /// <summary>
        /// Set by SetItemPriceDynamicProperty when the selected item has no price levels.
        /// </summary>
        [ObservableProperty]
        bool _isVisibleNoDataOnItemGridPopup;
        [ObservableProperty]
        bool _isDropDownClosePhFilter;

        [ObservableProperty]
        bool _isVisibleTakePicked;
        /// <summary>
        /// Photo just captured on Android. It is shown in EditAddImagePopup for cropping before
        /// SaveCropedImage stores the result.
        /// </summary>
        [ObservableProperty]
        ImageSource _imageSourceEdi;

        /// <summary>
        /// The last captured file. SaveCropedImage gives it a new file name and opens its stream.
        /// </summary>
        [ObservableProperty]
        FileResult _imageTakePhoto;
        [ObservableProperty]
        string _productDet;
        /// <summary>
        /// Read once when the view model is created. GetMoreItems and SetItemPriceDynamicProperty
        /// check the client option again each time they run.
        /// </summary>
        [ObservableProperty]
        bool _enableFamilyAutomation = Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION);


        [ObservableProperty]
        List<MasterGridCustom> _priceDetailsPropertyList;

        /// <summary>
        /// Created only when first needed, in the sync commands' branch that removes local
        /// databases.
        /// </summary>
        private NativeService nativeService;
        /// <summary>
        /// Passed to GetItems together with MatchingIds. ShowAndApplySelectedFilter sets it to
        /// true, and RemoveAFilter clears it when the last chip is removed.
        /// </summary>
        public bool advFilterApplied;

        /// <summary>
        /// Sets the first visible state of the screen's panels and reads client options for
        /// multi-warehouse and advanced filtering. Errors are logged, so construction does not
        /// fail.
        /// </summary>
        public ItemsViewModel()
        {
            try
            {
                // Replaces the field's initial value of 3. AvlSort maps 1 to 2 on its first run.
                IsSort = 1;


                SetDynamicProperty("Item", "ItemGrid", "");

                IsVisibleSearchFilter = false;
                IsVisibleMoreBtn = true;

                IsGridRefreshRequired = true;
                IsVisibleMoreButton = false;
                IsVisiblePopupCustomInfoList = false;
                IsVisibleBackdrop = false;

                // On phones the warehouse picker moves into the More popup, so the inline picker
                // stays hidden whatever the option says. Larger devices show the inline picker
                // only when the option allows it.
                if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
                {
                    IsMultipleWareHouse = false;

                    IsMultipleWareHouseMorePopup = Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_MULTI_WARE_HOUSE);

                }
                else
                {
                    IsMultipleWareHouse = Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_MULTI_WARE_HOUSE);
                }

                // Starting with an empty collection lets AdvanceFilterOff's Count check see zero
                // applied filters, instead of treating null as "filters present".
                AfterApplyFilters = new ObservableCollection<ChipsetModel>();

                IsAdvanceFilterEnabledFromClientOption = Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_AdvanceFilter);
                // The advanced filter button starts available only when the client option enables
                // it. The filter commands switch this flag later.
                IsAllowAdvanceFilter = IsAdvanceFilterEnabledFromClientOption;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Builds the search column list, selects its first entry and loads the inventory sites. It
        /// then picks a default site. Assigning InventorySite runs OnInventorySiteChanged, which
        /// sets InventorySiteId and queues a grid reload, so this method also starts the first load
        /// when a site is found.
        /// </summary>
        public void GetFilterAndInventory()
        {
            try
            {
                IsSelectionChanged = false;
                // GridPropertyList must already be populated, because GetGridFilterList enumerates
                // it directly. An empty result leaves GridFilter null.
                GridFilterList = GetGridFilterList(GridPropertyList);
                GridFilter = GridFilterList?.FirstOrDefault();
                InventorySites = objRadius360XQuery.InventorySites();
                if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_SALES_REP_INVENTORYSITE_MAP))
                {
                    // Mapping rows link the current sales rep to site IDs. Example: sites A, B and
                    // C with rows for A and C leave the picker with A and C.
                    var List = MainDefinitions.SalesRepInventorySiteMapDB.GetItemsFromIdOfField("SalesRepId", objRadius360XQuery.GetSalesRep().ID);
                    // A rep with no mapping rows keeps every site, so a missing mapping does not
                    // empty the picker.
                    if (List.Any())
                    {
                        var lstSalesRapMapSite = List.Select(x => x.InventorySiteId).ToList();
                        InventorySites = InventorySites.Where(x => lstSalesRapMapSite.Contains(x.ID)).ToList();
                    }
                }
                Radius360XGlobal.SetAllProductPriceOption();

                if (InventorySites != null && InventorySites.Count > 0)
                {
                    InventorySite defaultInventorySite = null;
                    // When any warehouse is allowed, the default is the site whose Name equals the
                    // IS_ALLOW_ANY_SITE option text. Otherwise it is the site with IsDefaultSite
                    // 1. The first site with either match wins.
                    if (objRadius360XQuery.IsAllowAnyWareHouse())
                    {
                        defaultInventorySite = InventorySites.Where(x => x.Name == Radius360XGlobal.GetClientOptionData(ClientOptionEnum.IS_ALLOW_ANY_SITE)).FirstOrDefault();
                    }
                    else
                    {
                        defaultInventorySite = InventorySites.Where(x => x.IsDefaultSite == 1).FirstOrDefault();
                    }
                    // A match with an empty ID counts as no match, so the first site in the list
                    // is used instead.
                    if (defaultInventorySite != null && !string.IsNullOrEmpty(defaultInventorySite.ID))
                    {
                        InventorySite = defaultInventorySite;
                    }
                    else
                    {
                        InventorySite = InventorySites.FirstOrDefault();
                    }
                }
            }

            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Keeps only the columns whose DefaultText is one of six searchable keys (Name, FullName,
        /// Description, PrefVendor, QTH, Family), in the order given. The key becomes
        /// FilterColumnId, which GetItems receives, and DynamicText becomes the label shown to the
        /// user. Returns an empty list if no column matches.
        /// </summary>
        public List<GridFilter> GetGridFilterList(List<MasterGridCustom> gridPropertyList)
        {
            var filterList = new List<GridFilter>();

            foreach (var item in gridPropertyList.Where(x => x.DefaultText == "Name" || x.DefaultText == "FullName" || x.DefaultText == "Description" || x.DefaultText == "PrefVendor" || x.DefaultText == "QTH" || x.DefaultText == "Family"))
            {
                filterList.Add(new GridFilter
                {
                    FilterColumnId = item.DefaultText,
                    FilterColumnName = item.DynamicText
                });
            }
            return filterList;
        }

        /// <summary>
        /// Clears the grid and loads the first batch again with the current site, search, sort and
        /// filter settings. The method is async void, so callers cannot await it. However,
        /// GetMoreItems runs synchronously before the first await, so the first batch is already in
        /// ItemListNew when control returns.
        /// </summary>
        public async void ReloadGrid()
        {
            if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
            {
                IsVisibleBackdrop = false;
            }
            // Creating the collection here lets GetMoreItems append to the bound list instead of
            // to a throwaway local collection.
            if (ItemListNew == null)
            {
                ItemListNew = new ObservableCollection<ItemGridProperty>();
            }
            try
            {
                if (ItemListNew != null)
                {
                    ItemListNew.Clear();
                }
                // Both counters must be zero so that GetMoreItems computes a skip of 0 and paging
                // starts over.
                loadedItemCount = 0;
                currentCount = 0;
                IsVisibleNoData = false;
                GetMoreItems(ItemListNew);
                // Runs after the rows are in place.
                await SetPending();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Resets the list and counters like ReloadGrid but fetches nothing. It marks more items as
        /// available, so the next load-more request starts again at skip 0.
        /// </summary>
        public void ReloadOnSecondTime()
        {
            if (ItemListNew != null)
            {
                ItemListNew.Clear();
            }
            loadedItemCount = 0;
            currentCount = 0;
            itemLoadMoreItem = true;
        }

        /// <summary>
        /// Fetches one page of batchCount items and appends it to mainItemList. Example with
        /// batchCount 20: currentCount 0 gives skip 0, then 1 gives skip 20, then 2 gives skip 40.
        /// A full page leaves itemLoadMoreItem true. A short page sets it false, which ends paging.
        /// If mainItemList is null, rows go into a new local collection that the caller does not
        /// see.
        /// </summary>
        public void GetMoreItems(ObservableCollection<ItemGridProperty> mainItemList)
        {
            // The lock serialises batch loads, so the skip computation, the appends and the
            // counter updates of one batch never interleave with another.
            lock (countLock)
            {
                if (mainItemList == null)
                {
                    mainItemList = new ObservableCollection<ItemGridProperty>();
                }
                List<ItemGridProperty> itemList = null;
                try
                {
                    int skip = 0;
                    if (currentCount > 0)
                    {
                        skip = currentCount * batchCount;
                    }
                    // The search text, chosen column, site, sort mode and advanced filter ids all
                    // shape the query. Each call must pass the same values, or pages from
                    // different queries would mix in one list.
                    itemList = objRadius360XQuery.GetItems(skip, batchCount, SearchBarText, SearchBar, GridFilter?.FilterColumnId, false, InventorySiteId, InventorySite?.Name, "", IsSort, MatchingIds, advFilterApplied);
                    foreach (var gridItem in itemList)
                    {
                        // Available quantity is computed per row from on-hand, on-sales-order and
                        // reserved quantities. This is one extra query for each item in the batch.
                        gridItem.AvailableQty = objRadius360XQuery.GetAllocatedQty(gridItem.ItemId, "", gridItem.QuantityOnHand, gridItem.QuantityOnSalesOrders, gridItem.ReserveQty);
                        // A second query per row. When no price is found, the row keeps the prices
                        // that GetItems returned.
                        PriceLevelPerItem price = objRadius360XQuery.GetPriceByItemId(gridItem.ItemId);
                        if (price != null)
                        {
                            // With family automation the custom price and SPrice go into separate
                            // fields. Without it, the custom price replaces Rate.
                            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                            {
                                gridItem.CPrice = price.CustomPrice;
                                gridItem.SPrice = price.SPrice;
                            }
                            else
                            {
                                gridItem.Rate = price.CustomPrice;
                            }
                        }
                        mainItemList.Add(gridItem);
                    }
                    // A page exactly batchCount long may be followed by more rows, so loading
                    // stays enabled.
                    if (itemList != null && batchCount == itemList.Count())
                    {
                        loadedItemCount += batchCount;
                        IsVisibleNoData = false;
                        itemLoadMoreItem = true;
                    }
                    else
                    {
                        // The no-data message appears only when the very first page is empty. A
                        // short later page just stops paging.
                        if (skip == 0 && itemList.Count() <= 0)
                        {
                            IsVisibleNoData = true;
                        }
                        loadedItemCount += itemList.Count();
                        itemLoadMoreItem = false;
                    }
                    // The page counter advances only after a successful query. An exception from
                    // GetItems skips this line, so the same page is requested again next time.
                    currentCount++;
                }
                catch (Exception ex)
                {
                    Logger.LogInfo(nameof(ItemsViewModel), "ItemsViewModel -" + ex.Message);
                    AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
                }
            }
        }


        /// <summary>
        /// Set to true by SetItemPriceDynamicProperty when the price level list is loaded.
        /// </summary>
        [ObservableProperty]
        private bool _isVisibleData;

        /// <summary>
        /// Opens the search panel. On phones it also hides the backdrop left by the More popup and
        /// shows the More button again.
        /// </summary>
        [RelayCommand]
        void OpenFilter()
        {
            try
            {
                IsVisibleSearchFilter = true;
                if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
                {
                    IsVisibleBackdrop = false;
                    IsVisibleMoreBtn = true;
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        void CancelSearchMore()
        {
            try
            {
                IsVisibleSearchFilter = false;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Only swaps the sort arrow icons. It neither changes IsSort nor reloads. AvlSort does
        /// both.
        /// </summary>
        [RelayCommand]
        void SmalltoLarge()
        {
            try
            {
                if (IsVisibleSortup)
                {
                    IsVisibleSortup = false;
                }
                IsVisibleSortdown = true;

            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        void LargetoSmall()
        {
            try
            {
                if (IsVisibleSortdown)
                {
                    IsVisibleSortdown = false;
                }
                IsVisibleSortup = true;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens the More panel with its backdrop. The Backdrop command hides the panel again but
        /// leaves IsVisibleBackdrop set.
        /// </summary>
        [RelayCommand]
        void PopupMoreButton()
        {
            try
            {
                IsVisibleMoreButton = true;
                IsVisibleBackdrop = true;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Held while the popup is open so ClosePopupOnResize can close it when the layout changes.
        /// </summary>
        public AdvancePopup advanceFilterPopUp;
        public EditAddImagePopup editAddImagePopup;

        /// <summary>
        /// Shows the advanced filter popup and waits until it closes. On phones it then restores
        /// the backdrop and More button state.
        /// </summary>
        [RelayCommand]
        async Task AdvanceFilterPopup()
        {
            try
            {
                var currentShell = Shell.Current;
                advanceFilterPopUp = new AdvancePopup();
                await currentShell.ShowPopupAsync(advanceFilterPopUp);
                if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
                {
                    IsVisibleBackdrop = false;
                    IsVisibleMoreBtn = true;
                }
                // The popup is closed whatever its result, so the reference is dropped and
                // ClosePopupOnResize does not target it.
                advanceFilterPopUp = null;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        void CustomInfoCancel()
        {
            try
            {
                IsVisiblePopupCustomInfoList = false;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Tapping the backdrop closes only the More panel. The backdrop flag itself is not changed
        /// here.
        /// </summary>
        [RelayCommand]
        void Backdrop()
        {
            try
            {
                IsVisibleMoreButton = false;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Downloads the PriceLevel and then the PriceLevelPerItem tables when online and the
        /// program check passes. It resets each table's modified date with the returned data. If
        /// the check fails, it may delete this device's local databases and quit. In every case the
        /// finally block clears the busy flag and reloads the grid on the UI thread.
        /// </summary>
        [RelayCommand]
        async Task PriceSync()
        {
            try
            {
                if (Radius360XGlobal.IsConnection())
                {
                    // Clears the search so that the reload in finally shows the full, unfiltered
                    // list.
                    SearchBarText = string.Empty;
                    if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
                    {
                        IsVisibleBackdrop = false;
                    }

                    Application.Current.Dispatcher.Dispatch(() =>
                    {
                        App.ResetTimer();
                    });
                    IsActivityInProgres = true;

                    // The tables are fetched one after another, in this order.
                    GenericItem[] oTablesFromDate = new GenericItem[]
                                        {
                                            new BelraTro.Models.PriceLevel(),
                                            new BelraTro.Models.PriceLevelPerItem()
                                        };
                    var objCheckProgram = await HttpService.CheckProgramIdFromUserManagment(true);
                    if (objCheckProgram)
                    {
                        foreach (var targetTable in oTablesFromDate)
                        {
                            // Each request names both the API table and the sync table of the
                            // model object. An empty or null response leaves that table's local
                            // data untouched.
                            string result = await HttpService.HTTP_GET(targetTable.m_sAPITableName, targetTable.m_sRadiusSyncTableName);

                            if (result != null && result != null && result.Length > 0)
                            {
                                UpdateDataCommon.ModifiedDate_Reset(targetTable.m_sTableName, result, "Price Reset");
                            }
                        }
                        await Shell.Current.DisplayAlert("Success", "Price synced successfully", "Ok");
                    }
                    else
                    {
                        // When the program check fails, the current user's program row is looked
                        // up on the main thread. If master database 2 exists for that login,
                        // master databases 2 and 1 are deleted and the user's program and company
                        // rows are removed. The app then shows a notice and quits. If database 2
                        // is not present, nothing is deleted and the app continues.
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            IEnumerable<UserProgram> data = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName());
                            UserProgram objuserganagment = data.FirstOrDefault();
                            if (nativeService == null)
                            {
                                nativeService = new NativeService();
                            }
                            if (nativeService.MasterDatabaseExists(2, objuserganagment.loginusername))
                            {
                                nativeService.DeleteMasterDatabase(2, objuserganagment.loginusername);
                                nativeService.DeleteMasterDatabase(1, objuserganagment.loginusername);
                                string CurrentLoginUsr = Radius360XGlobal.GetLoginUserName();
                                MainLib.ProgramDB.DeleteItemsOfField("loginusername", objuserganagment.loginusername);
                                MainLib.CompanyDetailDB.DeleteItemsOfField("loginusername", objuserganagment.loginusername);
                                // The first remaining program row is marked as the current user,
                                // so a stored login stays selected after the restart.
                                IEnumerable<UserProgram> p = (IEnumerable<UserProgram>)MainLib.ProgramDB.GetItems();
                                if (p.Any())
                                {
                                    UserProgram user = p.FirstOrDefault();
                                    user.iscurrentuser = 1;
                                    MainLib.ProgramDB.SaveItem(user);
                                }
                                await Shell.Current.DisplayAlert("Info", "Since you confirmed installation on another device database on this device is now being deleted", "Ok");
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
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                IsActivityInProgres = false;
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    App.ResetTimer();
                    ReloadGrid();
                });
            }
        }

        /// <summary>
        /// Works like PriceSync but downloads the Item and ItemSite tables and logs the reset as
        /// "Product Reset". It has the same fallback that removes local databases and the same
        /// finally block that reloads the grid.
        /// </summary>
        [RelayCommand]
        async Task ProductSync()
        {
            try
            {
                if (Radius360XGlobal.IsConnection())
                {
                    IsActivityInProgres = true;
                    SearchBarText = string.Empty;
                    if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
                    {
                        IsVisibleBackdrop = false;
                    }
                    Application.Current.Dispatcher.Dispatch(() =>
                    {
                        App.ResetTimer();
                    });
                    // Item is fetched before ItemSite.
                    GenericItem[] oTablesFromDate = new GenericItem[]
                                        {
                                            new Item(),
                                            new ItemSite()
                                        };
                    var objCheckProgram = await HttpService.CheckProgramIdFromUserManagment(true);
                    if (objCheckProgram)
                    {
                        foreach (var targetTable in oTablesFromDate)
                        {
                            string result = await HttpService.HTTP_GET(targetTable.m_sAPITableName, targetTable.m_sRadiusSyncTableName);
                            if (result != null && result != null && result.Length > 0)
                            {
                                UpdateDataCommon.ModifiedDate_Reset(targetTable.m_sTableName, result, "Product Reset");
                            }
                        }
                        await Shell.Current.DisplayAlert("Success", "Products synced successfully", "Ok");
                    }
                    else
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            IEnumerable<UserProgram> data = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName());
                            UserProgram objuserganagment = data.FirstOrDefault();
                            if (nativeService == null)
                            {
                                nativeService = new NativeService();
                            }
                            if (nativeService.MasterDatabaseExists(2, objuserganagment.loginusername))
                            {
                                nativeService.DeleteMasterDatabase(2, objuserganagment.loginusername);
                                nativeService.DeleteMasterDatabase(1, objuserganagment.loginusername);
                                string CurrentLoginUsr = Radius360XGlobal.GetLoginUserName();
                                MainLib.ProgramDB.DeleteItemsOfField("loginusername", objuserganagment.loginusername);
                                MainLib.CompanyDetailDB.DeleteItemsOfField("loginusername", objuserganagment.loginusername);
                                IEnumerable<UserProgram> p = (IEnumerable<UserProgram>)MainLib.ProgramDB.GetItems();
                                if (p.Any())
                                {
                                    UserProgram user = p.FirstOrDefault();
                                    user.iscurrentuser = 1;
                                    MainLib.ProgramDB.SaveItem(user);
                                }
                                await Shell.Current.DisplayAlert("Info", "Since you confirmed installation on another device database on this device is now being deleted", "Ok");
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
            { AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name); }
            finally
            {
                IsActivityInProgres = false;
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    App.ResetTimer();
                    ReloadGrid();
                });
            }
        }

        /// <summary>
        /// Hides the crop view without saving anything. Image lists are not changed.
        /// </summary>
        [RelayCommand]
        void CancelCropPopup()
        {
            try
            {
                IsVisibleTakePicked = false;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        [ObservableProperty]
        ImageSource _imageSource;


        /// <summary>
        /// Sort mode passed to GetItems. AvlSort switches it between 2 and 3, and the constructor
        /// sets it to 1. GetItems decides what each value means.
        /// </summary>
        [ObservableProperty]
        int _isSort = 3;

        [ObservableProperty]
        GridFilter _gridFilter;

        [ObservableProperty]
        List<GridFilter> _gridFilterList;

        /// <summary>
        /// Lock object that only GetMoreItems uses.
        /// </summary>
        readonly object countLock = new object();

        [ObservableProperty]
        ObservableCollection<ImageSource> _imgSourcesList;

        /// <summary>
        /// Passed to GetItems together with SearchBarText. SearchMore takes it from the view, and
        /// Search replaces it with a new SearchBar when the text is empty.
        /// </summary>
        [ObservableProperty]
        SearchBar _searchBar;

        /// <summary>
        /// Base64 copies of each image added in this edit. Their positions line up with
        /// AddedImgStream and ItemImgId: entry n in each list describes the same picture, and
        /// SaveUpdateProduct depends on this when it walks them by index.
        /// </summary>
        [ObservableProperty]
        List<string> _addedImg;

        /// <summary>
        /// Open read streams that SaveUpdateProduct uploads, one per added image and in the same
        /// order as AddedImg.
        /// </summary>
        [ObservableProperty]
        List<Stream> _addedImgStream;

        /// <summary>
        /// The stream most recently opened for upload. It is also appended to AddedImgStream.
        /// </summary>
        [ObservableProperty]
        Stream _itemImgStream;

        /// <summary>
        /// New image IDs in GUID "D" format. The file name is the 32 hex digits without hyphens
        /// plus ".jpg", and the same ID becomes the ItemImage row ID.
        /// </summary>
        [ObservableProperty]
        List<string> _itemImgId;

        /// <summary>
        /// Price levels for the selected item, filled and reordered by SetItemPriceDynamicProperty.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<PriceLevelPerItemModel> _priceLevelPerItems;

        /// <summary>
        /// Sorts the Telerik grid by AvailableQty in descending order.
        /// </summary>
        public PropertySortDescriptor availableQtySortDescriptor = new PropertySortDescriptor()
        {
            PropertyName = "AvailableQty",
            SortOrder = Telerik.Maui.Controls.Compatibility.Common.SortOrder.Descending
        };

        /// <summary>
        /// Opens the advanced filter panel and hides the backdrop and the applied-chips row. On
        /// phones it also hides the phone filter button. On larger devices it shows the button that
        /// turns the filter off.
        /// </summary>
        [RelayCommand]
        private async void AdvanceFilter()
        {
            if (IsVisibleBackdrop)
            {
                IsVisibleBackdrop = false;
            }
            // When the chips row is showing, this negation always sets it to false.
            if (IsAdvanceFilterAfterApply && AfterApplyFilters != null)
            {
                IsAdvanceFilterAfterApply = !IsAdvanceFilterAfterApply;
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
            }
        }
        [ObservableProperty]
        bool _isAdvanceFilterOffBtn;

        [ObservableProperty]
        bool _isAdvanceFilter;

        [ObservableProperty]
        bool _isAdvanceFilterAfterApply;
        [ObservableProperty]
        bool _isAdvanceFilterPhoneView;
        [ObservableProperty]
        bool _isAllowAdvanceFilter;
        [ObservableProperty]
        bool _isAdvanceFilterPhone = true;
        [ObservableProperty]
        double _gridRowSpacing;

        /// <summary>
        /// Closes the advanced filter panel and makes the filter button available again. The
        /// applied chips row is shown only if filters remain. Phones use IsAdvanceFilterPhoneView
        /// for that row, and a null AfterApplyFilters counts as "filters remain".
        /// </summary>
        [RelayCommand]
        public void AdvanceFilterOff()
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
                else
                {
                    IsAdvanceFilterPhoneView = true;
                }
                IsAdvanceFilterPhone = true;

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
                else
                {
                    IsAdvanceFilterAfterApply = true;
                }
            }
        }
        /// <summary>
        /// Switches from the filter panel to the applied-chips row after filters are applied. On
        /// larger devices it also hides the off button and the phone chip view.
        /// </summary>
        [RelayCommand]
        public void AdvanceFilterAfterApply()
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                IsAdvanceFilterAfterApply = true;
                IsAdvanceFilter = false;
                IsAllowAdvanceFilter = true;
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
        /// Closes the filter panel on either device type without touching the applied chips. The
        /// button that opens the filter becomes available again.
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
        /// Hides the chips row, and the off button if it is showing. Only flags change:
        /// AfterApplyFilters, MatchingIds and advFilterApplied keep their values.
        /// </summary>
        [RelayCommand]
        public void ClearAll()
        {
            IsAdvanceFilterAfterApply = false;
            if (IsAdvanceFilterOffBtn == true)
            {
                IsAdvanceFilterOffBtn = false;
                IsAllowAdvanceFilter = true;
            }
        }


        /// <summary>
        /// Chips for the filters currently applied. ShowAndApplySelectedFilter adds a chip only if
        /// it is not already there, and RemoveAFilter takes chips out.
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<ChipsetModel> _afterApplyFilters;

        /// <summary>
        /// One entry per item custom field, each with its list of distinct values, used to build
        /// the advanced filter options.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<PropertyItems> _advanceCustomFieldList;

        [ObservableProperty]
        ObservableCollection<ChipsetModel> _selectedFilters;
        [ObservableProperty]
        bool _isAdvanceFilterEnabledFromClientOption;

        /// <summary>
        /// For each custom field defined for items, gathers that field's stored values, removes
        /// duplicates, sorts them and offers them as filter options. Example: stored values "Red",
        /// "Blue", "Red" give Blue and Red. Entries are appended to what the list already holds.
        /// The additions run on the main thread because the list is bound to the view.
        /// </summary>
        public void GetCustomFieldFilterList()
        {
            if (AdvanceCustomFieldList == null)
            {
                AdvanceCustomFieldList = new ObservableCollection<PropertyItems>();
            }
            foreach (var fields in objRadius360XQuery.GetCustomFieldFilterList("Item"))
            {
                // GroupBy followed by First keeps one row for each distinct DataExtValue before
                // the values are sorted.
                ObservableCollection<ItemCustomFieldsData> DataExtValue = MainDefinitions.ItemCustomFieldsDataDB.GetItems()
                .Where(x => x.CustomFieldId == fields.ID)
                .OfType<ItemCustomFieldsData>()
                .GroupBy(x => x.DataExtValue)
                .Select(group => group.First())
                 .OrderBy(x => x.DataExtValue)
                 .ToObservableCollection();
                var filterList = DataExtValue.Select(x => new CustomFields { Title = x.DataExtValue }).ToList();
                MainThread.BeginInvokeOnMainThread(() => { AdvanceCustomFieldList.Add(new PropertyItems { Header = fields.DataExtName, AdvanceCustomInfoList = filterList }); });
            }
        }
        /// <summary>
        /// Item ids that pass the advanced filter. GetItems receives them when advFilterApplied is
        /// true.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<string> _matchingIds;

        /// <summary>
        /// Turns the chosen chips into a set of item ids. Chips are grouped by Parent: ids are
        /// unioned inside a group and intersected across groups. Example: Color with Red {1,2} and
        /// Blue {3}, and Size with L {2,3,4}, gives Color {1,2,3} and Size {2,3,4}, so {2,3}
        /// remain. chipsetModels must contain at least one chip. Matching compares only the chip's
        /// value title, not which field it came from.
        /// </summary>
        public async void ShowAndApplySelectedFilter(ObservableCollection<ChipsetModel> chipsetModels, int sortType = 0)
        {
            IsActivityInProgres = true;
            // The short await lets the busy indicator appear before the synchronous database work
            // starts.
            await Task.Delay(30);
            if (ItemListNew != null)
            {
                ItemListNew.Clear();
            }
            if (AfterApplyFilters == null)
            {
                AfterApplyFilters = new ObservableCollection<ChipsetModel>();
            }
            var salesRepId = objRadius360XQuery.GetSalesRep()?.ID;
            var items = new List<ItemGridProperty>();
            var groupedChipsets = chipsetModels.GroupBy(chip => chip.Parent).ToList();
            List<HashSet<string>> hashSets = new List<HashSet<string>>();
            foreach (var group in groupedChipsets)
            {
                HashSet<string> matchingHashSets = new HashSet<string>();
                foreach (var chip in group)
                {
                    // When RemoveAFilter passes AfterApplyFilters itself, every chip is already
                    // present and nothing is added.
                    if (!AfterApplyFilters.Contains(chip))
                    {
                        AfterApplyFilters.Add(chip);
                    }
                    // Reads every custom field row for each chip and keeps the ItemIds whose value
                    // equals the chip's title.
                    var dataExtQueried = MainDefinitions.ItemCustomFieldsDataDB.GetItems()
                    .OfType<ItemCustomFieldsData>()
                    .Where(data => data.DataExtValue == chip.CustomFields.Title)
                    .Select(item => item.ItemId)
                    .ToHashSet();
                    matchingHashSets.UnionWith(dataExtQueried);

                }
                hashSets.Add(matchingHashSets);

            }
            // result is the first group's set, changed in place by each intersection.
            HashSet<string> result = hashSets.First();
            foreach (var nextHashSet in hashSets.Skip(1))
            {
                result.IntersectWith(nextHashSet);
            }
            MatchingIds = result.ToObservableCollection();
            advFilterApplied = true;
            // Restarts paging with the new MatchingIds. ReloadGrid loads the first page before its
            // first await, so the count check below sees that page.
            ReloadGrid();
            if (ItemListNew == null || ItemListNew.Count() == 0)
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
        /// Removes one chip. If chips remain, the id set is rebuilt from all of them. If none
        /// remain, the advanced filter is turned off and the unfiltered list is reloaded.
        /// </summary>
        public void RemoveAFilter(ChipsetModel filterToRemove)
        {
            AfterApplyFilters.Remove(filterToRemove);
            // The old id set is emptied first. ShowAndApplySelectedFilter replaces it with a new
            // collection.
            MatchingIds.Clear();
            if (AfterApplyFilters.Count > 0)
            {
                ShowAndApplySelectedFilter(AfterApplyFilters, 0);
            }
            else
            {
                IsVisibleNoData = false;
                advFilterApplied = false;
                ReloadGrid();
            }
        }
        [ObservableProperty]
        public bool enableProductImages;
        /// <summary>
        /// Path of the copy made by LoadPhotoAsync in the cache directory, or null after a null
        /// photo.
        /// </summary>
        private string PhotoPath;


        /// <summary>
        /// CommunityToolkit generates the InventorySite setter so that it calls this hook after the
        /// value changes. A null selection leaves InventorySiteId and the grid as they are.
        /// </summary>
        partial void OnInventorySiteChanged(InventorySite value)
        {
            try
            {
                if (value != null)
                {
                    InventorySiteId = value.ID;
                    // The reload runs on the UI thread, which owns the bound list, so it cannot
                    // overlap another reload or search.
                    Application.Current.Dispatcher.Dispatch(() =>
                    {
                        ReloadGrid();
                    });
                    // On Android, picking a site also hides the backdrop and shows the More button
                    // again.
                    if (DeviceInfo.Platform == DevicePlatform.Android)
                    {
                        IsVisibleBackdrop = false;
                        IsVisibleMoreBtn = true;
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Prepares and opens the edit page for SelectedItem. It loads the unit and type choices
        /// with the item's current values selected, and clears the image buffers from any earlier
        /// edit. It then navigates to ItemUpdateView and passes this view model as "PassedVM".
        /// </summary>
        [RelayCommand]
        private async void Update()
        {
            try
            {
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    IsActivityInProgres = true;
                });

                // This delay lets the busy indicator, set through the dispatcher, appear before
                // the queries run.
                await Task.Delay(300);

                List<UomMod> uomModList = objRadius360XQuery.GetUnitOfMeasures();
                List<MasterMod> masterModlist = objRadius360XQuery.GetItemTypeByTypeId(SelectedItem.TypeId);

                // If a list comes back empty, the previous choices and selection stay in place.
                if (uomModList != null && uomModList.Count > 0)
                {
                    UnitOfMeasures = uomModList;
                    UnitOfMeasure = uomModList.Where(x => x.Id == SelectedItem?.UnitOfMeasureId).FirstOrDefault();
                }

                if (masterModlist != null && masterModlist.Count > 0)
                {
                    ItemTypes = masterModlist;
                    ItemType = masterModlist.Where(x => x.Id == SelectedItem?.TypeId).FirstOrDefault();
                }

                Dictionary<string, object> keyValuePairs = new Dictionary<string, object>
                {
                    { "PassedVM", this },
                };

                IsGridRefreshRequired = false;

                ImgSourcesList = null;
                AddedImg = null;
                AddedImgStream = null;
                IImg = null;
                NewlyPickedImages = null;
                // Assigning the backing field directly raises no change notification for
                // ItemImgId. TakePhoto and PickPhoto create the list again when they see null.
                _itemImgId = null;


                await Shell.Current.GoToAsync("ItemUpdateView", keyValuePairs);

                Application.Current.Dispatcher.Dispatch(() =>
                {
                    IsActivityInProgres = false;
                });
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Reloads the grid only when a search column is chosen. With empty text it also clears the
        /// SearchBar and closes the search panel. On every call it closes an open advanced filter
        /// panel.
        /// </summary>
        [RelayCommand]
        void Search(string sText)
        {
            try
            {
                if (GridFilter != null && !string.IsNullOrEmpty(GridFilter.FilterColumnId))
                {
                    if (string.IsNullOrEmpty(sText))
                    {
                        SearchBar = new SearchBar();
                        IsVisibleSearchFilter = false;
                    }
                    ReloadGrid();
                    IsVisibleBackdrop = false;
                    IsVisibleMoreBtn = false;
                }
                if (IsAdvanceFilter)
                {
                    IsAdvanceFilter = false;
                    IsAllowAdvanceFilter = true;
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Stores the SearchBar from the view, then runs the generated Search command with the
        /// current SearchBarText.
        /// </summary>
        [RelayCommand]
        void SearchMore(SearchBar sBar)
        {
            this.SearchBar = sBar;
            try
            {
                SearchCommand.Execute(SearchBarText);
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        async Task AdditionalInfo()
        {
            try
            {
                IsGridRefreshRequired = false;
                await Shell.Current.GoToAsync("AdditionalInfoView");
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Saves edits to SelectedItem: copies the edited fields onto the stored Item, marks it
        /// SyncPending and saves it. It then creates one ItemImage row per added image, uploads
        /// each image when online and saves the rows. When online and the program check passes, it
        /// pushes the Item and ItemImage tables. It finishes by going back and reloading the grid.
        /// If no stored Item has the ID, only the busy flag changes.
        /// </summary>
        [RelayCommand]
        async Task SaveUpdateProduct()
        {
            try
            {
                if (AddedImg == null)
                {
                    AddedImg = new List<string>();
                }

                if (AddedImgStream == null)
                {
                    AddedImgStream = new List<Stream>();
                }


                try
                {
                    IsActivityInProgres = true;
                    await Task.Delay(5);
                    Item item = MainDefinitions.ItemDB.GetItem(SelectedItem.ItemId);
                    // The first client row supplies the image folder ID and the client part of the
                    // storage path.
                    Client client = MainLib.ClientDB.GetItems().FirstOrDefault();
                    if (item != null)
                    {
                        item.Name = SelectedItem.Name;
                        item.FullName = SelectedItem.FullName;
                        item.SalesDescription = SelectedItem.Description;
                        item.PartNumber = SelectedItem.PartNumber;
                        item.UnitOfMeasureId = UnitOfMeasure?.Id;
                        item.TypeId = ItemType?.Id;
                        // Marks the row as changed so the bulk upload below, or a later sync,
                        // sends it.
                        item.SyncPending = 1;
                        item.TimeModified = Radius360XGlobal.FormulateDate();
                        item.ConvertDates();

                        MainDefinitions.ItemDB.SaveItem(item);

                        List<ItemImage> ItemImgs = new List<ItemImage>();
                        int temp = 0;
                        // temp is the shared index into ItemImgId and AddedImgStream. Both lists
                        // must contain at least as many entries as AddedImg.
                        foreach (var img in AddedImg)
                        {
                            var ItemImage = new ItemImage();
                            ItemImage.ID = ItemImgId[temp];
                            ItemImage.Description = SelectedItem.Description;
                            ItemImage.SyncPending = 1;
                            ItemImage.ItemId = item.ID;
                            ItemImage.TimeModified = Radius360XGlobal.FormulateDate();
                            ItemImage.ConvertDates();
                            ItemImage.FolderMainId = client.ID;
                            // Example: ID "aaaaaaaa-bbbb-cccc-dddd-eeeeeeeeeeee" gives the file
                            // name "aaaaaaaabbbbccccddddeeeeeeeeeeee.jpg", matching the name
                            // TakePhoto gave the local copy.
                            ItemImage.FileName = ItemImgId[temp].Replace("-", "") + ".jpg";
                            ItemImgs.Add(ItemImage);
                            if (Radius360XGlobal.IsConnection())
                            {
                                FirebaseStorage firebase = new FirebaseStorage("YOUR_FIREBASE_STORAGE_BUCKET");
                                // The storage path is environment mode / RAS / folder /
                                // upper-cased client id / ItemImages / file name. GetItemImage, the
                                // image popup and Settings' upload and download use the same path,
                                // so all must change together.
                                firebase.Child(Radius360XGlobal.GetEnvironmentMode()).Child("RAS").Child("437DCA74-C677-486B-8D70-98226BB21003").Child(client.ID.ToUpper()).Child("ItemImages").Child(ItemImage.FileName).PutAsync(AddedImgStream[temp]);
                            }
                            else
                            {
                                // When offline, the row is still saved with SyncPending 1, but
                                // this method does not upload the image file.
                                Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                            }

                            temp++;
                        }

                        // All image rows are saved in one call, after the loop.
                        MainDefinitions.ItemImageDB.SaveManyItems(ItemImgs);

                        await Shell.Current.DisplayAlert("", "Updated Successfully", "OK");
                        if (Radius360XGlobal.IsConnection())
                        {
                            var objCheckProgram = await HttpService.CheckProgramIdFromUserManagment(true);
                            if (objCheckProgram)
                            {
                                GenericItem[] oTablesFromDate = new GenericItem[]
                                                                                    {
                                                                                        new BelraTro.Models.Item(),
                                                                                        new BelraTro.Models.ItemImage()
                                                                                    };
                                // The bulk upload of item and image tables blocks here for up to
                                // 5000 ms.
                                UpdateDataCommon.HTTP_BULK_PUT(oTablesFromDate, true).Wait(5000);
                            }
                        }
                        else
                        {
                            Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                        }
                        // Goes back from the edit page before reloading, so the refreshed grid
                        // shows the saved values.
                        await Shell.Current.GoToAsync("..");

                        ReloadGrid();
                    }
                }
                catch (Exception ex)
                {
                    AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
                }
            }
            finally
            {
                IsActivityInProgres = false;
                await Task.Delay(5);
            }
        }

        /// <summary>
        /// Captures a photo. On Android it opens the crop popup, and SaveCropedImage stores the
        /// result. On other platforms it stores the photo directly: a new ID and file name, a copy
        /// under AppData/Images, an open stream for upload and a Base64 copy. The lists are created
        /// first so that SaveCropedImage and SaveUpdateProduct can append to them.
        /// </summary>
        [RelayCommand]
        async Task TakePhoto()
        {
            try
            {
                if (MediaPicker.Default.IsCaptureSupported)
                {
                    if (ImgSourcesList == null)
                    {
                        ImgSourcesList = new ObservableCollection<ImageSource>();
                    }
                    if (AddedImg == null)
                    {
                        AddedImg = new List<string>();
                    }
                    if (AddedImgStream == null)
                    {
                        AddedImgStream = new List<Stream>();
                    }
                    if (IImg == null)
                    {
                        IImg = new List<ImageSource>();
                    }
                    if (NewlyPickedImages == null)
                    {
                        NewlyPickedImages = new List<ImageSource>();
                    }
                    if (ItemImgId == null)
                    {
                        ItemImgId = new List<string>();
                    }
                    FileResult photo = await MediaPicker.Default.CapturePhotoAsync();
                    var imgt = MainDefinitions.ItemImageDB.GetItemsFromIdOfField("ItemId", SelectedItem.ItemId).FirstOrDefault();

                    ImageTakePhoto = photo;
                    if (Microsoft.Maui.Devices.DeviceInfo.Current.Platform == Microsoft.Maui.Devices.DevicePlatform.Android)
                    {
                        ImageSourceEdi = ImageSource.FromFile(photo.FullPath);
                        var currentShell = Shell.Current;
                        editAddImagePopup = new EditAddImagePopup(this);
                        await currentShell.ShowPopupAsync<EditAddImagePopup>(editAddImagePopup);

                    }
                    else
                    {

                        if (photo != null)
                        {
                            string item = Guid.NewGuid().ToString("D");
                            ItemImgId.Add(item);
                            // The new name makes the local copy match the name the upload and the
                            // ItemImage row will use.
                            photo.FileName = item.Replace("-", "") + ".jpg";
                            string fPath = Path.Combine(FileSystem.AppDataDirectory, "Images");
                            string sInitPath = Path.Combine(fPath, photo.FileName);
                            using Stream sourceStream = await photo.OpenReadAsync();

                            // A second, separate stream stays open for the upload in
                            // SaveUpdateProduct. The first stream is used only for the local copy.
                            ItemImgStream = await photo.OpenReadAsync();
                            AddedImgStream.Add(ItemImgStream);

                            using (FileStream localFileStream = File.OpenWrite(sInitPath))
                            {
                                await sourceStream.CopyToAsync(localFileStream);
                            }

                            IImg.Add(ImageSource.FromFile(sInitPath));
                            NewlyPickedImages.Add(ImageSource.FromFile(sInitPath));
                            byte[] imageArray = File.ReadAllBytes(sInitPath);
                            AddedImg.Add(Convert.ToBase64String(imageArray));

                        }
                        // A new collection is assigned so the bound view receives a change
                        // notification and shows the added image.
                        ImgSourcesList = IImg.ToObservableCollection();
                    }

                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Picks several files and stores each one like a non-Android capture: a new ID and file
        /// name, a local copy, an upload stream and a Base64 copy. Selection works through the file
        /// picker, but the method still runs only when the device supports photo capture.
        /// </summary>
        [RelayCommand]
        async Task PickPhoto()
        {
            try
            {
                if (MediaPicker.Default.IsCaptureSupported)
                {
                    if (ImgSourcesList == null)
                    {
                        ImgSourcesList = new ObservableCollection<ImageSource>();
                    }
                    if (AddedImg == null)
                    {
                        AddedImg = new List<string>();
                    }
                    if (AddedImgStream == null)
                    {
                        AddedImgStream = new List<Stream>();
                    }
                    if (IImg == null)
                    {
                        IImg = new List<ImageSource>();
                    }
                    if (NewlyPickedImages == null)
                    {
                        NewlyPickedImages = new List<ImageSource>();
                    }

                    if (ItemImgId == null)
                    {
                        ItemImgId = new List<string>();
                    }

                    IEnumerable<FileResult> newImg = await FilePicker.Default.PickMultipleAsync();

                    if (newImg != null && newImg.Count() > 0)
                    {
                        foreach (var photo in newImg)
                        {
                            string item = Guid.NewGuid().ToString("D");
                            ItemImgId.Add(item);
                            photo.FileName = item.Replace("-", "") + ".jpg";
                            string fPath = Path.Combine(FileSystem.AppDataDirectory, "Images");
                            string sInitPath = Path.Combine(fPath, photo.FileName);
                            using Stream sourceStream = await photo.OpenReadAsync();

                            ItemImgStream = await photo.OpenReadAsync();
                            AddedImgStream.Add(ItemImgStream);

                            using (FileStream localFileStream = File.OpenWrite(sInitPath))
                            {
                                await sourceStream.CopyToAsync(localFileStream);
                            }

                            // The image source lists are updated through the main thread queue.
                            // The stream and Base64 lists are updated at once.
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                IImg.Add(ImageSource.FromFile(sInitPath));
                                NewlyPickedImages.Add(ImageSource.FromFile(sInitPath));

                            });
                            byte[] imageArray = File.ReadAllBytes(sInitPath);
                            AddedImg.Add(Convert.ToBase64String(imageArray));
                        }
                        ImgSourcesList = IImg.ToObservableCollection();
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Collects the selected item's images into IImg, adding to whatever the list already
        /// holds. Local files under the native path's Images folder are used first. If none exist
        /// and the device is online, each file is downloaded from Firebase Storage, written locally
        /// and added. If the device is offline and no file was found, a toast is shown instead.
        /// Returns IImg.
        /// </summary>
        public async Task<List<ImageSource>> GetItemImage()
        {
            Application.Current.Dispatcher.Dispatch(async () =>
            {
                IsActivityInProgres = true;
                await Task.Delay(30);
            });

            if (IImg == null)
            {
                IImg = new List<ImageSource>();
            }

            try
            {
                NativeService nativeService1 = new NativeService();
                FirebaseStorage firebase = new FirebaseStorage("YOUR_FIREBASE_STORAGE_BUCKET");
                string fPath = nativeService1.GetPath();
                string sInitPath = Path.Combine(fPath, "Images");
                if (!Directory.Exists(sInitPath))
                {
                    Directory.CreateDirectory(sInitPath);
                }
                if (ImgSourcesList == null)
                {
                    ImgSourcesList = new ObservableCollection<ImageSource>();
                }
                // The image rows for the item give the file names to look for.
                List<ItemImage> itemImgList = (List<ItemImage>)MainDefinitions.ItemImageDB.GetItemsFromIdOfField("ItemId", SelectedItem.ItemId);
                if (itemImgList != null)
                {
                    foreach (ItemImage img in itemImgList)
                    {
                        string imgPath = string.Empty;

                        imgPath = Path.Combine(sInitPath, img.FileName);

                        if (IImg != null && File.Exists(imgPath))
                        {
                            IImg.Add(ImageSource.FromFile(imgPath));
                        }
                    }

                    // Downloading happens only when no local file was found. If some images exist
                    // locally, the missing ones are not fetched here.
                    if (Radius360XGlobal.IsConnection() && IImg.Count() == 0)
                    {
                        foreach (var item in itemImgList)
                        {
                            string fPath1 = string.Empty;
                            Client client = MainLib.ClientDB.GetItems().FirstOrDefault();
                            var wClient = new WebClient();
                            // Uses the same storage path as the upload in SaveUpdateProduct.
                            string url = await firebase.Child(Radius360XGlobal.GetEnvironmentMode()).Child("RAS").Child("437DCA74-C677-486B-8D70-98226BB21003").Child(client.ID.ToUpper()).Child("ItemImages").Child(item.FileName).GetDownloadUrlAsync();
                            byte[] imageBytes = wClient.DownloadData(url);

                            fPath1 = Path.Combine(sInitPath, item.FileName);
                            File.WriteAllBytes(fPath1, imageBytes); // write the bytes to a file

                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                if (IImg != null && File.Exists(fPath1))
                                {
                                    IImg.Add(ImageSource.FromFile(fPath1));
                                }
                            });
                        }
                    }
                    else if (IImg.Count() == 0)
                    {
                        Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
            Application.Current.Dispatcher.Dispatch(() =>
            {
                IsActivityInProgres = false;
            });
            return IImg;
        }

        /// <summary>
        /// Copies a picked file into the cache directory and stores its path in PhotoPath. A null
        /// photo clears PhotoPath.
        /// </summary>
        private async Task LoadPhotoAsync(FileResult photo)
        {
            try
            {
                if (photo == null)
                {
                    PhotoPath = null;
                    return;
                }

                string newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);

                using Stream stream = await photo.OpenReadAsync();
                using FileStream newStream = File.OpenWrite(newFile);

                await stream.CopyToAsync(newStream);

                PhotoPath = newFile;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Goes back one page in the Shell navigation stack.
        /// </summary>
        [RelayCommand]
        async Task Close()
        {
            try
            {
                await Shell.Current.GoToAsync("..");
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Shows the "nophoto" resource first, then replaces it with the item's JPEG from
        /// AppData/Images if that file exists and is not empty. The bytes are read once, and the
        /// stream factory returns a new MemoryStream on each call, so the image can be decoded more
        /// than once.
        /// </summary>
        void SetImageSourceAsync(string item)
        {
            try
            {
                byte[] buff = null;
                ImageSource = ImageSource.FromFile(Application.Current.Resources["nophoto"].ToString());
                string filePath = GetfinalPath(item + ".jpg");
                if (File.Exists(filePath))
                {
                    buff = File.ReadAllBytes(filePath);
                    if (buff != null && buff.Length > 0)
                    {
                        ImageSource = ImageSource.FromStream(() =>
                        {
                            return new MemoryStream(buff);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Saves the cropped picture from the editor as a JPEG at quality 0.9, using a new ID and
        /// file name. It then records it like the other additions: upload stream, image sources and
        /// Base64 copy. Finally it closes the crop popup through ClosePopupOnResize. TakePhoto must
        /// already have created ImgSourcesList, AddedImg, AddedImgStream, IImg, NewlyPickedImages
        /// and ItemImgId.
        /// </summary>
        [RelayCommand]
        async Task SaveCropedImage(RadImageEditor imgEditor)
        {
            try
            {
                if (ImageTakePhoto != null)
                {
                    string item = Guid.NewGuid().ToString("D");
                    ItemImgId.Add(item);
                    ImageTakePhoto.FileName = item.Replace("-", "") + ".jpg";
                    string fPath = Path.Combine(FileSystem.AppDataDirectory, "Images");
                    string sInitPath = Path.Combine(fPath, ImageTakePhoto.FileName);

                    using (var fileStream = File.Create(sInitPath))
                    {
                        await imgEditor.SaveAsync(fileStream, Microsoft.Maui.Graphics.ImageFormat.Jpeg, 0.9);
                        fileStream.Dispose();
                    }

                    using Stream sourceStream = await ImageTakePhoto.OpenReadAsync();

                    // The edited picture just written is uploaded, not the original capture.
                    ItemImgStream = File.OpenRead(sInitPath);
                    AddedImgStream.Add(ItemImgStream);

                    IImg.Add(ImageSource.FromFile(sInitPath));
                    NewlyPickedImages.Add(ImageSource.FromFile(sInitPath));
                    byte[] imageArray = File.ReadAllBytes(sInitPath);
                    AddedImg.Add(Convert.ToBase64String(imageArray));
                    ImgSourcesList = IImg.ToObservableCollection();
                    ClosePopupOnResize();
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns AppData/Images/fName, or an empty string if building the path throws.
        /// </summary>
        private string GetfinalPath(string fName)
        {
            string fpath = "";
            try
            {
                string appdata = Path.Combine(FileSystem.AppDataDirectory, "Images");
                fpath = Path.Combine(appdata, fName);
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
            return fpath;
        }
        /// <summary>
        /// Switches the sort mode between 3 and 2 and reloads the grid. Any other value, such as
        /// the 1 set by the constructor, becomes 2.
        /// </summary>
        [RelayCommand]
        void AvlSort(RadDataGrid rdg)
        {
            try
            {
                if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
                {
                    IsVisibleBackdrop = false;
                }
                if (IsSort == 3)
                {
                    IsSort = 2;
                }
                else if (IsSort == 2)
                {
                    IsSort = 3;
                }
                else
                    IsSort = 2;
                ReloadGrid();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Loads the selected item's price levels on the UI thread and sets the no-data flag. With
        /// family automation, levels are ordered by their numeric Name. With per-case conversion as
        /// well, each Name is divided by ItemCount and rounded. Example: Name "30" with ItemCount
        /// 12 gives 2.5, which Math.Round's to-even rule turns into "2", and the label becomes "2-
        /// $" followed by the custom price.
        /// </summary>
        public void SetItemPriceDynamicProperty()
        {
            try
            {
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    IsVisibleData = true;
                    PriceLevelPerItems = new ObservableCollection<PriceLevelPerItemModel>(objRadius360XQuery.GetPriceLevelPerItemByItemId(SelectedItem.ItemId, SelectedItem.SalesPrice, SelectedItem.UnitOfMeasureRatio, "", SelectedItem.SPrice));
                    if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                    {
                        // Every Name must parse as a double for this ordering to work.
                        PriceLevelPerItems = PriceLevelPerItems.OrderBy(x => double.Parse(x.Name)).ToObservableCollection();
                        if (Radius360XGlobal.IsAllow(ClientOptionEnum.CONVERT_PRICE_RANGE_PER_CASE))
                        {
                            PriceLevelPerItems = PriceLevelPerItems.Select((model) =>
                            {
                                model.Name = Math.Round((double.Parse(model.Name) / SelectedItem.ItemCount)).ToString();
                                model.PriceLavelPrice = model.Name + "- $" + model.CustomPrice.ToString();
                                return model;
                            }).ToObservableCollection();
                        }
                    }
                    if (PriceLevelPerItems.Count() > 0)
                    {
                        IsVisibleNoDataOnItemGridPopup = false;
                    }
                    else
                    {
                        IsVisibleNoDataOnItemGridPopup = true;
                    }
                });
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Closes the advanced filter popup if one is held, and otherwise the image edit popup.
        /// Each call closes at most one popup.
        /// </summary>
        public void ClosePopupOnResize()
        {
            if (advanceFilterPopUp != null)
            {
                advanceFilterPopUp.CloseOnResize();
            }
            else if (editAddImagePopup != null)
            {
                editAddImagePopup.CloseOnResize();
            }
        }

        /// <summary>
        /// Only turns the busy indicator on and off around a 5 ms delay.
        /// </summary>
        [RelayCommand]
        async Task DeletePhoto()
        {
            try
            {
                IsActivityInProgres = true;
                await Task.Delay(5);
                IsActivityInProgres = false;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens the full-size image popup for the tapped image only after App.ProductImagesSynced
        /// is true. Otherwise it shows a toast asking the user to wait. It passes the item ID, its
        /// name and the images added in this session. The busy flag is cleared only after the popup
        /// closes.
        /// </summary>
        [RelayCommand]
        async Task ExpandPhoto(ImageSource imageSource)
        {
            try
            {
                IsActivityInProgres = true;
                await Task.Delay(5);
                if (App.ProductImagesSynced)
                {
                    await Shell.Current.ShowPopupAsync<ViewImagePopUp>(new ViewImagePopUp(SelectedItem.ItemId, SelectedItem.Name, NewlyPickedImages, imageSource));
                }
                else
                {
                    Radius360XGlobal.ShowToast("Product Image downloading is in progress. Please wait.");
                }
                IsActivityInProgres = false;
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
