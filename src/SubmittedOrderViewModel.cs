/*
 * Drives a screen listing submitted sales orders, loading them page by page from a local query
 * object and filtering by search text and, for client admin users, by sales rep. ReloadGrid
 * empties the list and resets the paging counters held in the base view model, then GetMoreItems
 * fetches the first batch. Later calls fetch the batches after it. Changing the search text or the
 * selected rep reloads the grid. Choosing an order fills a popup with its line items and total,
 * and View leaves for a PDF or email screen. A download command re-syncs order-related tables from
 * the server, or removes this device's local databases for users who fail the program check.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using BelraTro.Generics;
using BelraTro.Helpers;
using BelraTro.Models;
using BelraTro.PopUpPages;
using BelraTro.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;



namespace BelraTro
{
    public partial class SubmittedOrderViewModel : BBaseViewModel
    {
        public SubmittedOrderPopup submittedOrderPopup;
        /// <summary>
        /// Created lazily, and only in the branch of OnSubmittedOrderDownload that deletes local
        /// databases.
        /// </summary>
        NativeService nativeService;
        /// <summary>
        /// Bound item source for the grid, which GetMoreItems appends to batch by batch and
        /// ReloadGrid clears in place.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<SubOrderGridProperty> submittedOrderList;

        [ObservableProperty]
        CustomerGridProperty griP;

        [ObservableProperty]
        SubOrderGridProperty selectedOrder;

        /// <summary>
        /// Assigning this runs OnSubmittedOrderDetailsChanged, which recomputes OrderTotal.
        /// </summary>
        [ObservableProperty]
        List<SubOrderPopupGridProperty> submittedOrderDetails;

        [ObservableProperty]
        bool isVisibleNoDataOnSubmittedOrderPopup;

        [ObservableProperty]
        List<MasterGridCustom> orderDetailsPropertyList;

        [ObservableProperty]
        string salesRepId;

        [ObservableProperty]
        double orderTotal;

        [ObservableProperty]
        bool isVisibleNoData;

        [ObservableProperty]
        bool isClientAdminUser;

        /// <summary>
        /// Set to false by both branches of View just before navigating away.
        /// </summary>
        [ObservableProperty]
        bool isGridRefreshRequired = true;

        /// <summary>
        /// Every assignment runs OnSRepChanged, which copies the rep's ID into SalesRepId and
        /// reloads the grid.
        /// </summary>
        [ObservableProperty]
        SalesRep sRep;

        [ObservableProperty]
        ObservableCollection<SalesRep> salesReps;
        [ObservableProperty]
        string searchBarText;

        /// <summary>
        /// Sets up the grid's column definitions and decides admin status once, at construction.
        /// Errors are logged rather than thrown, so a failed check leaves IsClientAdminUser false.
        /// </summary>
        public SubmittedOrderViewModel()
        {
            try
            {
                SetDynamicProperty("SubmittedOrder", "SubmittedOrderGrid", "");
                IsClientAdminUser = objRadius360XQuery.IsClientAdminUser();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "SubmittedOrderViewModel", MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Admins get the grid loaded indirectly: selecting the inserted "All" entry triggers
        /// OnSRepChanged, which calls ReloadGrid. If the rep query returns no reps, nothing is
        /// inserted or selected and the grid is not loaded here. Non-admins load it directly.
        /// </summary>
        public void SetSalesRepAddminUser()
        {
            if (IsClientAdminUser)
            {
                SalesReps = new ObservableCollection<SalesRep>(objRadius360XQuery.GetSalesReps());

                if (SalesReps != null && SalesReps.Count > 0)
                {
                    // The "All" entry goes at index 0 so it heads the picker. Its ID "All" is
                    // later passed unchanged to the order query as SalesRepId.
                    SalesReps.Insert(0, new SalesRep { ID = "All", SalesRepEntity = "--All Rep--" });
                    SRep = SalesReps.Where(x => x.ID == "All").FirstOrDefault();
                }

            }
            else
            {
                ReloadGrid();
            }
        }
        /// <summary>
        /// Stores the text that GetMoreItems passes to the query and restarts paging from the first
        /// batch.
        /// </summary>
        [RelayCommand]
        void Search(string sText)
        {
            SearchBarText = sText;
            ReloadGrid();
        }

        /// <summary>
        /// Sends "CloseSubmittedOrderPopup" through the messenger first, then picks a destination
        /// by the client's PDF option. The method is async void, so only exceptions caught by its
        /// own try block are logged.
        /// </summary>
        [RelayCommand]
        async void View()
        {
            try
            {
                WeakReferenceMessenger.Default.Send("CloseSubmittedOrderPopup");


                if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_PDF))
                {
                    // The order record fetched here is not used afterwards; the customer view
                    // model is built from SelectedOrder and the customer row.
                    var submittedOrder = MainLib.SalesOrderDB.GetItemsFromIdOfField("Id", SelectedOrder.Id).FirstOrDefault();
                    var submittedCustomer = MainDefinitions.CustomerDB.GetItemsFromIdOfField("Id", SelectedOrder.CustomerId).FirstOrDefault();
                    GriP = new CustomerGridProperty();
                    GriP.CustomerName = SelectedOrder.Name.ToString();
                    // When no customer row matches the order's CustomerId, every address, terms
                    // and email field falls back to an empty string.
                    GriP.ShippingAddress = submittedCustomer != null ? submittedCustomer.ShippingAddress.ToString() : "";
                    GriP.BillingAddress = submittedCustomer != null ? submittedCustomer.BillingAddress.ToString() : "";
                    GriP.TermsId = submittedCustomer != null ? submittedCustomer.TermsId.ToString() : "";
                    GriP.Email = submittedCustomer != null ? submittedCustomer.Email.ToString() : "";
                    GriP.Id = SelectedOrder.Id;
                    GriP.Address = submittedCustomer != null ? submittedCustomer.BillingAddress.ToString() : "";
                    var comeFrom = "Submitted";
                    var dict = new Dictionary<string, object>
                    {
                        ["ComingFrom"] = comeFrom,
                        ["Customer"] = GriP,
                    };
                    IsActivityInProgres = false;
                    IsGridRefreshRequired = false;
                    await Shell.Current.GoToAsync("AfterSubmitViewSalesOrderEmailView", dict);
                }
                else
                {
                    // Without the PDF option only the order Id is passed, and the destination view
                    // resolves the order itself.
                    var comeFrom = "Submitted";
                    var dict = new Dictionary<string, object>
                    {

                        ["ComingFrom"] = comeFrom,
                        ["SalesOrderId"] = SelectedOrder.Id

                    };
                    IsActivityInProgres = false;
                    IsGridRefreshRequired = false;
                    await Shell.Current.GoToAsync("SalesOrderPdfView", dict);
                }
            } 
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Needs a connection, otherwise it only shows a toast. The finally block still clears the
        /// busy flag and reloads the grid on every path.
        /// </summary>
        [RelayCommand]
        internal async Task OnSubmittedOrderDownload()
        {
            try
            {
                if (Radius360XGlobal.IsConnection())
                {
                    IsActivityInProgres = true;
                    // The ten tables re-downloaded in order; each item supplies its API name,
                    // sync-table name and local table name.
                    GenericItem[] targetTableList = new GenericItem[] {

                    new SalesOrder(),
                    new SalesOrderLineItem() ,
                    new Allocation(),
                    new OrderGuideItem(),
                    new ItemSite(),
                    new SalesRep(),
                    new CustomerPriceList(),
                    new Item(),
                    new PriceLevel(),
                    new PriceLevelPerItem()
                };
                    // Blocks on the async program check with .Result instead of awaiting it.
                    bool isProgramUser = HttpService.CheckProgramIdFromUserManagment(true).Result;
                    if (isProgramUser)
                    {
                        foreach (var targetTable in targetTableList)
                        {
                            string result = await HttpService.HTTP_GET(targetTable.m_sAPITableName, targetTable.m_sRadiusSyncTableName);
                            // Only a non-empty response resets the table's modified date, so a
                            // null or empty reply leaves that table's sync state unchanged.
                            if (result != null)
                            {
                                if (result != null && result.Length > 0)
                                {
                                    UpdateDataCommon.ModifiedDate_Reset(targetTable.m_sTableName, result, "Submitted Order reset Reset", false);
                                }
                            }
                        }

                        await Shell.Current.DisplayAlert("Success", "Submitted Orders synced successfully", "Ok");
                    }
                    else
                    {
                        // This block is queued to the main thread without being awaited. The
                        // finally block can therefore reload the grid before the databases are
                        // deleted and the app quits.
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            var userProgram = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName()).FirstOrDefault();

                            if (nativeService == null)
                                nativeService = new NativeService();

                            // Nothing happens unless a company master database exists for this
                            // login. When it does, the company and user databases and this user's
                            // program and company-detail rows are removed.
                            if (nativeService.MasterDatabaseExists((int)NativeService.DatabaseType.Company, userProgram.loginusername))
                            {
                                nativeService.DeleteMasterDatabase((int)NativeService.DatabaseType.Company, userProgram.loginusername);
                                nativeService.DeleteMasterDatabase((int)NativeService.DatabaseType.User, userProgram.loginusername);
                                string username = Radius360XGlobal.GetLoginUserName();

                                MainLib.ProgramDB.DeleteItemsOfField("loginusername", userProgram.loginusername);
                                MainLib.CompanyDetailDB.DeleteItemsOfField("loginusername", userProgram.loginusername);

                                var programList = MainLib.ProgramDB.GetItems();

                                // The first remaining program row, if any, is marked as the
                                // current user so a login record survives the deletion.
                                if (programList.Any())
                                {
                                    var objUser = programList.FirstOrDefault();
                                    objUser.iscurrentuser = (int)OptionState.yes;
                                    MainLib.ProgramDB.SaveItem(objUser);
                                }

                                await Shell.Current.DisplayAlert("Info", "Since you confirmed installation on another device database on this device is now being deleted", "Ok");
                                Microsoft.Maui.Controls.Application.Current.Quit();
                            }
                        });

                    }
                }
                else
                    Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "SubmittedOrderViewModel", MethodBase.GetCurrentMethod().Name, "");
            }
            finally
            {
                IsActivityInProgres = false;
                ReloadGrid();
            }
        }
        /// <summary>
        /// Creates the collection synchronously if needed, so the bound source is never null. The
        /// clear, counter reset and first fetch are queued to the UI thread through the dispatcher.
        /// </summary>
        public void ReloadGrid()
        {
            try
            {
                if (SubmittedOrderList == null)
                    SubmittedOrderList = new ObservableCollection<SubOrderGridProperty>();
                Application.Current.Dispatcher.Dispatch(async () =>
                {
                    if (SubmittedOrderList != null)
                        SubmittedOrderList.Clear();

                    // Resetting currentCount to 0 makes the next GetMoreItems start at offset 0.
                    loadedItemCount = 0;
                    currentCount = 0;

                    IsVisibleNoData = false;
                    GetMoreItems(SubmittedOrderList);
                });
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "SubmittedOrderViewModel", MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Fetches one batch at offset currentCount * batchCount. For example, with batchCount 20,
        /// successive calls after a reload request offsets 0, 20 and 40. If the argument is null,
        /// items go into a new local collection the caller never sees.
        /// </summary>
        public void GetMoreItems(ObservableCollection<SubOrderGridProperty> mainItemList)
        {
            if (mainItemList == null)
                mainItemList = new ObservableCollection<SubOrderGridProperty>();

            IEnumerable<SubOrderGridProperty> newPager = null;

            try
            {
                int result = 0;

                if (currentCount > 0)
                    result = currentCount * batchCount;
                newPager = objRadius360XQuery.GetSubmittedOrder(result, batchCount, this.SearchBarText,false,this.SalesRepId);

                foreach (var items in newPager)
                {
                    mainItemList.Add(items);
                }
                // A full batch means more rows may remain, so loading more stays enabled. A short
                // batch ends paging.
                if (newPager != null && batchCount == newPager.Count()) // As there are possibility of More items left to load.
                {
                    loadedItemCount += batchCount;
                    IsVisibleNoData = false;
                    itemLoadMoreItem = true;
                }
                else
                {
                    //no data items
                    if (result == 0 && newPager.Count() <= 0)
                        IsVisibleNoData = true;
                    loadedItemCount += newPager.Count();
                    itemLoadMoreItem = false;
                }
                // Advanced after every fetch, including empty ones, so the next call asks for the
                // following page.
                currentCount++;
            }
            catch (Exception ex)
            {
                Logger.LogInfo("ItemsViewModel", "ItemsViewModel -" + ex.Message);
                AppErrorLogs(ex, "SubmittedOrderViewModel", MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Loads the popup's column definitions, shows or hides the Tax column based on the
        /// sales-tax option, and then fills the line items for SelectedOrder. SelectedOrder must be
        /// set before this is called.
        /// </summary>
        public void SetViewDynamicProperty(string viewName, string gridName)
        {
            try
            {
                OrderDetailsPropertyList = new List<MasterGridCustom>(Radius360XGlobal.GetGridPropertyList(viewName, gridName));
                OnPropertyChanged("OrderDetailsPropertyList");
                foreach (var p in OrderDetailsPropertyList.Where(x => x.PropertyName == "Tax"))
                {
                    p.PropertyIsVisible = Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_SALES_TAX) == true ? 1 : 0;
                }

                // The line items are loaded on the dispatcher after a 100 ms delay. Because this
                // runs outside the surrounding try, an error in the query is not caught here.
                Application.Current.Dispatcher.Dispatch(async () =>
                {
                    await Task.Delay(100);
                    SubmittedOrderDetails = new List<SubOrderPopupGridProperty>(objRadius360XQuery.GetSubmittedOrderLineItem(SelectedOrder.Id, SelectedOrder.TaxItemId, SelectedOrder.TaxType));

                    if (SubmittedOrderDetails.Count() <= 0)
                        IsVisibleNoDataOnSubmittedOrderPopup = true;
                    else
                        IsVisibleNoDataOnSubmittedOrderPopup = false;
                });
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "SubmittedOrderViewModel", MethodBase.GetCurrentMethod().Name, "");
            }
           
        }
        /// <summary>
        /// Sums the line Amounts into OrderTotal; for example, amounts of 10.5 and 4.5 give 15. A
        /// null or empty list leaves the previous total in place.
        /// </summary>
        partial void OnSubmittedOrderDetailsChanged(List<SubOrderPopupGridProperty> value)
        {
            if (value != null)
            {
                if (value.Count() > 0)
                    OrderTotal = value.Sum(x => x.Amount);
            }
        }
        /// <summary>
        /// A null rep or an empty ID clears SalesRepId to an empty string. Any change, including
        /// selecting "All", reloads the grid from the first page.
        /// </summary>
        partial void OnSRepChanged(SalesRep value)
        {
            if (value != null && !String.IsNullOrEmpty(value.ID))
                SalesRepId = value.ID;
            else
                SalesRepId = "";

            ReloadGrid();
        }
    }
}
