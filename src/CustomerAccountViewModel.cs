using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BelraTro.Generics;
using BelraTro.Helpers;
using BelraTro.Models;
using BelraTro.PopUpPages;
using BelraTro.Services;
using BelraTro.ViewModels;
using System.Collections.ObjectModel;
using System.Reflection;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro
{
    public partial class CustomerAccountViewModel : BBaseViewModel
    {
        #region Fields
        [ObservableProperty]
        ObservableCollection<CustomerCustomFieldsData> customerCustomFieldsDataCollection;
        [ObservableProperty]
        ObservableCollection<PropertyItems> advanceCustomFieldList;
        [ObservableProperty]
        ObservableCollection<ChipsetModel> selectedFilters;
        BelraTro.PopUpPages.PriceHistoryPopup priceHistoryPopup;
        [ObservableProperty]
        bool isGridRefreshRequired = true;
        [ObservableProperty]
        public ObservableCollection<GridProperty> customerPriceList;
        [ObservableProperty]
        public CustomerGridProperty griP;
        [ObservableProperty]
        List<MasterGridCustom> pricePropertyList;
        [ObservableProperty]
        string submitUpdateText = "";
        NativeService nativeService;
        bool isVisibleNoData = false;
        bool isVisibleData = false;
        [ObservableProperty]
        public ObservableCollection<CustomerGridProperty> customerList;
        [ObservableProperty]
        public ObservableCollection<CustomerGridProperty> customerDraftList;
        [ObservableProperty]
        public MasterMod taxCode;
        [ObservableProperty]
        public List<MasterMod> taxCodes;
        [ObservableProperty]
        public MasterMod term;
        [ObservableProperty]
        public List<MasterMod> terms;
        [ObservableProperty]
        public string name;
        [ObservableProperty]
        public string salesRepEntity;
        [ObservableProperty]
        public bool isCustomerSelected;
        [ObservableProperty]
        public CustomerModel customer;
        [ObservableProperty]
        public MasterMod paymentMethod;
        [ObservableProperty]
        public ObservableCollection<MasterMod> paymentMethods;
        [ObservableProperty]
        public MasterMod priceLevel;
        [ObservableProperty]
        public ObservableCollection<MasterMod> priceLevels;
        [ObservableProperty]
        public MasterMod taxItem;
        [ObservableProperty]
        public ObservableCollection<MasterMod> taxItems;
        [ObservableProperty]
        public MasterMod customerType;
        [ObservableProperty]
        public ObservableCollection<MasterMod> customerTypes;
        [ObservableProperty]
        public CustomerShippingAddressMod shippingAddres;
        [ObservableProperty]
        public List<CustomerShippingAddressMod> shippingAddress;
        [ObservableProperty]
        internal bool isEnabled;
        [ObservableProperty]
        internal bool isInfoEnabled;

        [ObservableProperty]
        bool isVisibleNoDataOnPriceHistoryPopup;
        [ObservableProperty]
        bool isVisibleAddCustomer;
        [ObservableProperty]
        bool isVisibleSaveAsDraft;
        [ObservableProperty]
        bool isCustomerDraftView;
        [ObservableProperty]
        bool isAdvanceFilterOffBtn;
        [ObservableProperty]
        bool isAdvanceFilter;
        [ObservableProperty]
        bool isAdvanceFilterAfterApply;
        [ObservableProperty]
        bool isAdvanceFilterPhone = true;
        [ObservableProperty]
        bool isAdvanceFilterPhoneView;
        [ObservableProperty]
        bool isAllowAdvanceFilter;
        [ObservableProperty]
        bool isexpenderclose = true;
        [ObservableProperty]
        double gridRowSpacing;
        [ObservableProperty]
        public ObservableCollection<ChipsetModel> afterApplyFilters;
        [ObservableProperty]
        bool isAdvanceFilterEnabledFromClientOption = false;
        [ObservableProperty]
        bool isPriecHistoryEnabled = true;
        int isOpenPopup = 3;
        List<CustomerGridProperty> allFilteredCustomers;
        #endregion

        #region Constructors

        public CustomerAccountViewModel()
        {
            try
            {
                SetDynamicProperty("CustomerAccount", "CustomerAccountGrid", "");
                AfterApplyFilters = new ObservableCollection<ChipsetModel>();
                IsAdvanceFilterEnabledFromClientOption = Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_AdvanceFilter);
                IsAllowAdvanceFilter = IsAdvanceFilterEnabledFromClientOption;
                IsPriecHistoryEnabled = Radius360XGlobal.IsAllow(ClientOptionEnum.CUSTOMER_ORDER_HISTORY);
                if (IsAdvanceFilterEnabledFromClientOption)
                {
                    GetCustomFieldFilterList();
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        public async void ReloadGrid()
        {
            if (CustomerList == null)
                CustomerList = new ObservableCollection<CustomerGridProperty>();
            try
            {
                if (CustomerList != null)
                    CustomerList.Clear();
                IsCustomerSelected = false;
                loadedItemCount = 0;
                currentCount = 0;
                IsVisibleNoData = false;
                GetMoreItems(CustomerList);
                await SetPending();
            }
            catch (Exception exc)
            {
                AppErrorLogs(exc, "ItemsViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }

        public void GetMoreItems(ObservableCollection<CustomerGridProperty> mainItemList)
        {
            if (mainItemList == null)
                mainItemList = new ObservableCollection<CustomerGridProperty>();
            List<CustomerGridProperty> TempList = null;
            try
            {
                int Ist = 0;
                if (currentCount > 0)
                    Ist = currentCount * batchCount;

                TempList = objRadius360XQuery.GetAllCustomers(Ist, batchCount, SearchBarText, false, "");


                foreach (CustomerGridProperty mod in TempList)
                {
                    mainItemList.Add(mod);
                }
                if (TempList != null && batchCount == TempList.Count())
                {
                    loadedItemCount = loadedItemCount + batchCount;
                    IsVisibleNoData = false;
                    itemLoadMoreItem = true;
                }
                else
                {
                    if (Ist == 0 && TempList.Count() <= 0)
                        IsVisibleNoData = true;
                    loadedItemCount = loadedItemCount + TempList.Count();
                    itemLoadMoreItem = false;
                }
                currentCount++;
            }
            catch (Exception SMex)
            {
                Logger.LogInfo("ItemsViewModel", "ItemsViewModel -" + SMex.Message);
                AppErrorLogs(SMex, "ItemsViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }

        public async void ReloadDraftCustomer()
        {
            if (CustomerDraftList == null)
                CustomerDraftList = new ObservableCollection<CustomerGridProperty>();
            try
            {
                if (CustomerDraftList != null)
                    CustomerDraftList.Clear();
                IsCustomerSelected = false;
                loadedItemCount = 0;
                currentCount = 0;
                IsVisibleNoData = false;
                GetMoreDraftCustomer(CustomerDraftList);
                await SetPending();
            }
            catch (Exception exc)
            {
                AppErrorLogs(exc, "ItemsViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }

        public void GetMoreDraftCustomer(ObservableCollection<CustomerGridProperty> mainItemList)
        {
            if (mainItemList == null)
                mainItemList = new ObservableCollection<CustomerGridProperty>();
            List<CustomerGridProperty> TempList = null;
            try
            {
                int Ist = 0;
                if (currentCount > 0)
                    Ist = currentCount * batchCount;

                TempList = objRadius360XQuery.GetDraftCustomers(Ist, batchCount, SearchBarText, false, "");
                if (TempList != null)
                {
                    foreach (CustomerGridProperty mod in TempList)
                    {
                        mainItemList.Add(mod);
                    }
                    if (TempList != null && batchCount == TempList.Count())
                    {
                        loadedItemCount = loadedItemCount + batchCount;
                        IsVisibleNoData = false;
                        itemLoadMoreItem = true;
                    }
                    else
                    {
                        if (Ist == 0 && TempList.Count() <= 0)
                            IsVisibleNoData = true;
                        loadedItemCount = loadedItemCount + TempList.Count();
                        itemLoadMoreItem = false;
                    }
                    currentCount++;
                }
            }
            catch (Exception SMex)
            {
                Logger.LogInfo("ItemsViewModel", "ItemsViewModel -" + SMex.Message);
                AppErrorLogs(SMex, "ItemsViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool IsVisibleNoData
        {
            get => isVisibleNoData;
            set
            {
                SetProperty(ref isVisibleNoData, value);
            }
        }
        public bool IsVisibleData
        {
            get => isVisibleData;
            set
            {
                SetProperty(ref isVisibleData, value);
            }
        }
        #endregion
        [RelayCommand]
        void Search(string tSearch)
        {
            IsVisibleNoData = false;
            if (!AfterApplyFilters.Any())
            {
                SearchBarText = tSearch;
                ReloadGrid();
                return;
            }
            if (!tSearch.Equals(string.Empty))
            {
                SearchFilteredData(tSearch);
            }
            else
            {
                ShowAndApplySelectedFilter(AfterApplyFilters);
            }
        }

        [RelayCommand]
        async Task NewOrder()
        {
            try
            {
                if (!IsSelectedCustomer()) return;
                int isAccept = 2;
                Page mdp = Shell.Current;
                if (objRadius360XQuery.CheckUnsentCount(GriP.Id) > 0)
                {

                    var result1 = await mdp.ShowPopupAsync(new DisplayAlertPopup("Alert", "You have an unsent order for this customer. \r\nClick Reset - will clear all previously entered Data.\r\nClick Continue - to proceed further on unsent order.", "Reset", "Continue"));
                    isAccept = (int)result1;
                    isOpenPopup = isAccept;
                    if (isAccept == 1)
                    {
                        await Task.Delay(500);
                        result1 = await mdp.ShowPopupAsync(new DisplayAlertPopup("Alert", "Are you sure, this will delete all prior entered data?", "Yes", "No"));
                        isAccept = (int)result1;
                        isOpenPopup = isAccept;
                        if (isAccept == 1)
                        {
                            objRadius360XQuery.DeleteSOAndSOItems(GriP.Id);
                            await Task.Delay(500);
                            isAccept = await CheckOrderGuide(mdp);
                        }
                    }
                }
                else
                    isAccept = await CheckOrderGuide(mdp);
                Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(() =>
                {
                    IsActivityInProgres = true;
                });
                await Task.Delay(30);
                if (isAccept == 0 || isAccept == 1)
                {
                    var navigationParameter = new Dictionary<string, object>
                    {
                        {"GriP", GriP }
                    };
                    IsGridRefreshRequired = false;
                    await Shell.Current.GoToAsync("NewOrderView", navigationParameter);
                    isOpenPopup = 0;
                }

                if (isOpenPopup == 3)
                {
                    var navigationParameter = new Dictionary<string, object>
                    {
                        {"GriP", GriP }
                    };
                    IsGridRefreshRequired = false;
                    await Shell.Current.GoToAsync("NewOrderView", navigationParameter);
                }
                Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(() =>
                {
                    IsActivityInProgres = false;
                });
            }
            catch (Exception Outerexc)
            {
                AppErrorLogs(Outerexc, "CustomerAccountViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }

        async Task<int> CheckOrderGuide(Page mdp)
        {
            int isOrderGuide = 3;
            try
            {
                isOpenPopup = 3;
                if (objRadius360XQuery.CheckOrderGuideCount(GriP.Id) > 0)
                {
                    var result2 = await mdp.ShowPopupAsync(new DisplayAlertPopup("Pick", "Order Guide or Blank", "Order Guide", "Blank"));
                    isOrderGuide = (int)result2;
                    if (isOrderGuide == 1)
                    {
                        IsActivityInProgres = true;
                        await Task.Delay(5);
                        objRadius360XQuery.SaveDataToUnsentFromOrderGuid(null, GriP.Id);
                    }
                    isOpenPopup = isOrderGuide;
                }

            }
            catch (Exception exc)
            {
                AppErrorLogs(exc, "CustomerAccountViewModel", MethodBase.GetCurrentMethod().Name);
            }
            return isOrderGuide;
        }
        [RelayCommand]
        async Task EditView()
        {
            IsVisibleBackdrop = false;
            try
            {
                if (!IsSelectedCustomer()) return;
                IsActivityInProgres = true;
                await Task.Delay(5);
                IsEnabled = false;
                IsInfoEnabled = false;
                IsGridRefreshRequired = false;
                IsActivityInProgres = false;
            }
            catch (Exception Outerexc)
            {
                AppErrorLogs(Outerexc, "CustomerAccountViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        async Task UpdateView()
        {
            IsVisibleBackdrop = false;
            try
            {
                if (!IsSelectedCustomer()) return;
                IsActivityInProgres = true;
                await Task.Delay(5);
                IsEnabled = false;
                IsInfoEnabled = false;
                Title = "Customer Account - Update";
                var navigationParameter = new Dictionary<string, object>
                    {
                        {"PassedVM", this },
                        {"Grip", null }
                    };
                IsGridRefreshRequired = false;

                await Shell.Current.GoToAsync("UpdateView", navigationParameter);
                IsActivityInProgres = false;
            }
            catch (Exception Outerexc)
            {
                AppErrorLogs(Outerexc, "CustomerAccountViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }
        [RelayCommand]
        async Task NewCustomer()
        {
            await NewOrDraftCustomer(true);
        }
        async Task NewOrDraftCustomer(bool isNewCustomer)
        {
            IsVisibleBackdrop = false;
            try
            {
                if (isNewCustomer)
                {
                    GriP = new CustomerGridProperty();
                    Customer = new CustomerModel();
                }
                IsActivityInProgres = true;
                await Task.Delay(5);
                IsEnabled = false;
                IsInfoEnabled = false;
                Title = "Create Customer Account";
                var navigationParameter = new Dictionary<string, object>
                    {
                        {"PassedVM", this },
                        {"Grip", null }
                    };
                IsGridRefreshRequired = false;
                await Shell.Current.GoToAsync("UpdateView", navigationParameter);
                IsActivityInProgres = false;
            }
            catch (Exception Outerexc)
            {
                AppErrorLogs(Outerexc, "CustomerAccountViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        async Task SaveAsDraft()
        {
            IsVisibleBackdrop = false;
            try
            {
                IsActivityInProgres = true;
                await Task.Delay(5);
                await Shell.Current.GoToAsync("CustomerDraftView");
                IsActivityInProgres = false;
            }
            catch (Exception Outerexc)
            {
                AppErrorLogs(Outerexc, "CustomerAccountViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        async Task AccountView()
        {
            IsVisibleBackdrop = false;
            try
            {
                IsActivityInProgres = true;
                await Task.Delay(5);
                await Shell.Current.GoToAsync("..");
                IsActivityInProgres = false;
            }
            catch (Exception Outerexc)
            {
                AppErrorLogs(Outerexc, "CustomerAccountViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }
        [RelayCommand]
        async Task PriceHistory()
        {
            IsVisibleBackdrop = false;
            try
            {
                if (CustomerPriceList == null)
                    CustomerPriceList = new ObservableCollection<GridProperty>();
                IsVisibleNoDataOnPriceHistoryPopup = false;

                var mdp = Shell.Current;
                if (!IsSelectedCustomer()) return;
#if ANDROID || IOS
                IsActivityInProgres = true;
                await Task.Delay(30);
#endif
                priceHistoryPopup = new BelraTro.PopUpPages.PriceHistoryPopup(this);
                var result = await mdp.ShowPopupAsync(priceHistoryPopup);

                if (result != null)
                {
                    if (result == "OnlyClose" || result == "CloseOnResize")
                    {
                        if (priceHistoryPopup != null)
                        {
                            priceHistoryPopup = null;
                        }
                    }
                }
#if ANDROID || IOS
                IsActivityInProgres = false;
#endif
            }
            catch (Exception Outerexc)
            {
                AppErrorLogs(Outerexc, "CustomerAccountView", MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        async void Info()
        {
            try
            {
                if (!IsSelectedCustomer()) return;
                IsActivityInProgres = true;
                await Task.Delay(5);
                IsEnabled = true;
                IsInfoEnabled = true;
                Title = "Customer Account - Info";
                var navigationParameter = new Dictionary<string, object>
                    {
                        {"PassedVM", this },
                        {"Grip", null }
                    };
                IsGridRefreshRequired = false;
                await Shell.Current.GoToAsync("UpdateView", navigationParameter);
                IsActivityInProgres = false;
            }
            catch (Exception Outerexc)
            {
                AppErrorLogs(Outerexc, "CustomerAccountViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        async Task ScheduledCall()
        {
            IsVisibleBackdrop = false;
            try
            {
                if (!IsSelectedCustomer()) return;
                IsActivityInProgres = true;
                await Task.Delay(5);
                var navigationParameter = new Dictionary<string, object>()
                            {
                                { "CustomerId", GriP.Id }
                            };
                IsGridRefreshRequired = false;
                await Shell.Current.GoToAsync("//CallPlanView", navigationParameter);
                IsActivityInProgres = false;
            }
            catch (Exception Outerexc)
            {
                AppErrorLogs(Outerexc, "CustomerAccountViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        async Task Notes()
        {
            IsVisibleBackdrop = false;
            try
            {
                if (!IsSelectedCustomer()) return;
                var navigationParameter = new Dictionary<string, object>
                            {
                                {"PassedVM", this }
                            };
                IsGridRefreshRequired = false;
                await Shell.Current.GoToAsync("CustomerNotesListView", navigationParameter);
            }
            catch (Exception Outerexc)
            {
                AppErrorLogs(Outerexc, "CustomerAccountViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        async Task AddNotes()
        {
            var navigationParameter = new Dictionary<string, object>
                            {
                                {"PassedVM", this }
                            };
            IsGridRefreshRequired = false;
            await Shell.Current.GoToAsync("CustomerNotesView", navigationParameter);
        }

        [RelayCommand]
        async Task Back()
        {
            try
            {
                await Shell.Current.GoToAsync("../");
            }
            catch (Exception Outerexc)
            {
                AppErrorLogs(Outerexc, "CustomerAccountViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }
        [RelayCommand]
        async Task AddAddress()
        {
            try
            {
                await Shell.Current.DisplayAlert("Under Construction", "We are creating something exciting for you.", "OK");
            }
            catch (Exception Outerexc)
            {
                AppErrorLogs(Outerexc, "CustomerAccountViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }
        [RelayCommand]
        async Task CopyBill()
        {
            try
            {
                await Shell.Current.DisplayAlert("Under Construction", "We are creating something exciting for you.", "OK");
            }
            catch (Exception Outerexc)
            {
                AppErrorLogs(Outerexc, "CustomerAccountViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        async Task CustomerSync()
        {
            if (IsVisibleBackdrop)
                IsVisibleBackdrop = false;
            try
            {
                if (GriP != null)
                    GriP = null;
                if (Radius360XGlobal.IsConnection())
                {
                    await CustomerSyncToServer();
                    Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(() =>
                    {
                        Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("Success", "Customer data sync successfully", "Ok");
                    });
                }
                else
                {
                    if (Radius360XGlobal.IsDemoUser)
                        Radius360XGlobal.ShowToast("Not Allow with demo user");
                    else
                        Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                }
            }
            catch (Exception exc)
            {
                AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                IsActivityInProgres = false;
            }
        }

        async Task CustomerSyncToServer()
        {
            try
            {
                if (Radius360XGlobal.IsConnection())
                {
                    IsActivityInProgres = true;
                    SearchBarText = string.Empty;
                    List<GenericItem> TargetTables = new List<GenericItem>
                    {
                        new Customer(),
                        new CustomerShippingAddress(),
                        new SalesRepCustomerRelation(),
                        new CustomerPriceList()
                    };

                    if (HttpService.CheckProgramIdFromUserManagment(true).Result)
                    {
                        foreach (GenericItem targetTable in TargetTables)
                        {
                            string jsonData = UpdateDataCommon.GetSyncPendingDataForTable(targetTable.m_sAPITableName);

                            string userId = "";
                            if (!string.IsNullOrEmpty(jsonData))
                            {
                                foreach (JObject jsonItem in JArray.Parse(jsonData).Children<JObject>())
                                {
                                    foreach (JProperty jsonProperty in jsonItem.Properties())
                                    {
                                        string name = jsonProperty.Name;
                                        string value = jsonProperty.Value + "";
                                        if (name == "ID")
                                            userId = value;
                                    }
                                }

                                if (!string.IsNullOrEmpty(userId))
                                {
                                    string strResponse = await HttpService.HTTP_BULK_PUT(userId, targetTable.m_sAPITableName, jsonData);
                                    if (strResponse == "Bad Request")
                                    {
                                        UpdateDataCommon.UpdateGenericTables(targetTable.m_sAPITableName, null, strResponse);
                                    }
                                    if (!string.IsNullOrEmpty(strResponse) && strResponse != "Bad Request" && strResponse != "Duplicate Device")
                                    {
                                        var response = JsonConvert.DeserializeObject(strResponse) as System.Collections.IEnumerable;
                                        if (response != null)
                                        {
                                            UpdateDataCommon.UpdateGenericTables(targetTable.m_sAPITableName, response, null);
                                        }
                                    }
                                }
                            }

                            var newItems = await HttpService.HTTP_GET(targetTable.m_sAPITableName, targetTable.m_sRadiusSyncTableName);
                            if (newItems != null && newItems.Length > 0)
                                UpdateDataCommon.ModifiedDate_Reset(targetTable.m_sTableName, newItems, "Item Changed", false);
                        }
                        Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(() =>
                        {
                            App.ResetTimer();
                            ReloadGrid();
                        });
                    }
                    else
                    {
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            UserProgram userData = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName()).FirstOrDefault();

                            if (nativeService == null)
                            {
                                nativeService = new NativeService();
                            }

                            if (nativeService.MasterDatabaseExists(2, userData.loginusername))
                            {
                                nativeService.DeleteMasterDatabase(2, userData.loginusername);
                                nativeService.DeleteMasterDatabase(1, userData.loginusername);

                                var userName = Radius360XGlobal.GetLoginUserName();
                                MainLib.ProgramDB.DeleteItemsOfField("loginusername", userData.loginusername);
                                MainLib.CompanyDetailDB.DeleteItemsOfField("loginusername", userData.loginusername);

                                var list = MainLib.ProgramDB.GetItems();
                                if (list.Any())
                                {
                                    var list1 = list.FirstOrDefault();
                                    list1.iscurrentuser = 1;
                                    MainLib.ProgramDB.SaveItem(list1);
                                }
                                await Shell.Current.DisplayAlert("Info", "Since you confirmed installation on another device database on this device is now being deleted", "Ok");
                                Microsoft.Maui.Controls.Application.Current.Quit();
                            }
                        });
                    }
                }
                else
                {
                    if (Radius360XGlobal.IsDemoUser)
                        Radius360XGlobal.ShowToast("Not Allow with demo user");
                    else
                        Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                }
            }
            catch (Exception exc)
            {
                AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                IsActivityInProgres = false;
            }
        }

        [RelayCommand]
        void AdvanceFilter()
        {
            if (IsVisibleBackdrop)
            {
                IsVisibleBackdrop = false;
            }

            if (IsAdvanceFilterAfterApply && AfterApplyFilters != null && AfterApplyFilters.Count() == 0)
                IsAdvanceFilterAfterApply = false;

            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                IsAdvanceFilterPhoneView = true;
                IsAdvanceFilter = false;
                IsAllowAdvanceFilter = false;
                IsAdvanceFilterOffBtn = false;
                IsVisibleNoData = false;
                GridRowSpacing = 6;
                IsAdvanceFilterPhone = false;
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

        [RelayCommand]
        public void AdvanceFilterOff()
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                IsAllowAdvanceFilter = true;
                IsAdvanceFilterOffBtn = false;
                IsAdvanceFilter = false;
                if (AfterApplyFilters != null && AfterApplyFilters.Count() == 0)
                    IsAdvanceFilterAfterApply = false;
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
                    IsAdvanceFilterAfterApply = false;
                IsAdvanceFilterPhoneView = false;
                GridRowSpacing = 0;
            }
        }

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
                IsAdvanceFilterOffBtn = false;
                IsAllowAdvanceFilter = true;
                IsAdvanceFilter = false;
                IsAdvanceFilterPhoneView = false;
            }
        }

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

        [RelayCommand]
        public void ClearAll()
        {
            AfterApplyFilters.Clear();
            IsAdvanceFilterAfterApply = false;
            if (IsAdvanceFilterOffBtn)
            {
                IsAdvanceFilterOffBtn = false;
                IsAllowAdvanceFilter = true;
            }

        }

        public void SetViewDynamicProperty(string viewName, string gridName)
        {
            try
            {
                PricePropertyList = Radius360XGlobal.GetGridPropertyList(viewName, gridName);
                OnPropertyChanged("PricePropertyList");
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        internal void LoadPriceList()
        {
            try
            {
                Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(async () =>
                {
                    IsVisibleNoDataOnPriceHistoryPopup = false;
                    IsVisibleData = true;
                    await Task.Delay(100);
                    CustomerPriceList = objRadius360XQuery.GetCustomerPriceList(GriP.Id).ToObservableCollection();
                    if (CustomerPriceList.Count() == 0)
                    {
                        IsVisibleNoDataOnPriceHistoryPopup = true;
                        IsVisibleData = false;
                    }
                });
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        public string GetStringAddress(CustomerShippingAddress customer, bool isBillingAddress = false)
        {
            string StrAdder = "";
            try
            {
                if (!isBillingAddress)
                {
                    StrAdder += string.IsNullOrEmpty(customer.Name) ? "" : customer.Name;
                    StrAdder += string.IsNullOrEmpty(customer.Addr1) ? "" : ", " + customer.Addr1;
                    StrAdder += string.IsNullOrEmpty(customer.Addr2) ? "" : ", " + customer.Addr2;
                    StrAdder += string.IsNullOrEmpty(customer.Addr3) ? "" : ", " + customer.Addr3;
                    StrAdder += string.IsNullOrEmpty(customer.Addr4) ? "" : ", " + customer.Addr4;
                    StrAdder += string.IsNullOrEmpty(customer.Addr5) ? "" : ", " + customer.Addr5;
                    StrAdder += string.IsNullOrEmpty(customer.City) ? "" : ", " + customer.City;
                    StrAdder += string.IsNullOrEmpty(customer.State) ? "" : ", " + customer.State;
                    StrAdder += string.IsNullOrEmpty(customer.Country) ? "" : ", " + customer.Country;
                    StrAdder += string.IsNullOrEmpty(customer.PostalCode) ? "" : ", " + customer.PostalCode;
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            return StrAdder;
        }

        [RelayCommand]
        public void TextChanged(object sender)
        {
            try
            {
                var txtItem = (Microsoft.Maui.Controls.Entry)sender;
                if (txtItem != null)
                {
                    if (txtItem.Text?.Length > 90)
                    {
                        txtItem.Text = txtItem.Text.Remove(txtItem.Text.Length - 1);
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        async void SaveAsDraftCustomer()
        {
            try
            {
                IsActivityInProgres = true;
                await Task.Delay(5);
                Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(async () =>
                {
                    await SaveUpdateCustomer(1);
                    IsActivityInProgres = false;
                });
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "CustomerAccountViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        async void SubmitCustomer()
        {
            IsActivityInProgres = true;
            await Task.Delay(5);
            Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(async () =>
            {
                int isStage = Radius360XGlobal.IsConnection() ? 0 : 1;
                if (Radius360XGlobal.IsDemoUser)
                {
                    isStage = 0;
                }
                await SaveUpdateCustomer(isStage);
                IsActivityInProgres = false;
            });
        }

        public async Task SaveUpdateCustomer(int stage = 0, bool isNeedBack = true, bool isNeedAlert = true)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(Customer.Name))
                {
                    await Shell.Current.DisplayAlert("Alert", "Please enter Name.", "Ok");
                    return;
                }
                if (!string.IsNullOrEmpty(Customer.Name) && objRadius360XQuery.CheckCustomerName(Customer.Name, Customer.ID) > 0)
                {
                    await Shell.Current.DisplayAlert("Alert", "Name already exists.", "Ok");
                    return;
                }
                if (!string.IsNullOrEmpty(Customer.Email) && !Radius360XGlobal.IsValid("Email", Customer.Email))
                {
                    await Shell.Current.DisplayAlert("Alert", "Please enter valid email Id.", "Ok");
                    return;
                }

                if (Customer != null && !string.IsNullOrEmpty(Customer.ID))
                {
                    var id = string.IsNullOrEmpty(Customer.ParentId) ? Customer.ID : Customer.ParentId;
                    if (!string.IsNullOrEmpty(Customer.ShippingAddresName) && objRadius360XQuery.CheckCustomerShippingName(Customer.ShippingAddresName, id, Customer.DefaultShipToId) > 0)
                    {
                        await DisplayAlert.ShowAlertAsync("Alert", "Shipping name already exists.", "Ok");
                        return;
                    }
                }

                var isNeedDefaultShipping = false;
                BelraTro.Models.Customer customer = new BelraTro.Models.Customer();
                if (Customer != null && !string.IsNullOrEmpty(Customer.ID))
                {
                    customer.ID = Customer.ID;
                }
                customer.AccountNumber = Customer.AccountNumber;
                customer.BillingAddress = Customer.BillingAddress;
                customer.BillingCity = Customer.BillingCity;
                customer.BillingCountry = Customer.BillingCountry;
                customer.BillingLine1 = Customer.BillingLine1;
                customer.BillingLine2 = Customer.BillingLine2;
                customer.BillingLine3 = Customer.BillingLine3;
                customer.BillingLine4 = Customer.BillingLine4;
                customer.BillingLine5 = Customer.BillingLine5;
                customer.BillingState = Customer.BillingState;
                customer.BillingPostalCode = Customer.BillingPostalCode;
                customer.Contact = Customer.Contact;
                customer.Email = Customer.Email;
                customer.Identifier = Customer.Identifier;
                customer.Name = Customer.Name;
                customer.Notes = Customer.Notes;
                customer.Phone = Customer.Phone;
                customer.ShippingAddress = Customer.ShippingAddress;
                string strShippingAddress = "";
                strShippingAddress += string.IsNullOrEmpty(Customer.ShippingAddresName) ? "" : Customer.ShippingAddresName;
                strShippingAddress += string.IsNullOrEmpty(Customer.ShippingLine1) ? "" : ", " + Customer.ShippingLine1;
                strShippingAddress += string.IsNullOrEmpty(Customer.ShippingLine2) ? "" : ", " + Customer.ShippingLine2;
                strShippingAddress += string.IsNullOrEmpty(Customer.ShippingLine3) ? "" : ", " + Customer.ShippingLine3;
                strShippingAddress += string.IsNullOrEmpty(Customer.ShippingLine4) ? "" : ", " + Customer.ShippingLine4;
                strShippingAddress += string.IsNullOrEmpty(Customer.ShippingLine5) ? "" : ", " + Customer.ShippingLine5;
                strShippingAddress += string.IsNullOrEmpty(Customer.ShippingCity) ? "" : ", " + Customer.ShippingCity;
                strShippingAddress += string.IsNullOrEmpty(Customer.ShippingState) ? "" : ", " + Customer.ShippingState;
                strShippingAddress += string.IsNullOrEmpty(Customer.ShippingCountry) ? "" : ", " + Customer.ShippingCountry;
                strShippingAddress += string.IsNullOrEmpty(Customer.ShippingPostalCode) ? "" : ", " + Customer.ShippingPostalCode;
                customer.ShippingAddress = strShippingAddress;
                customer.ShippingCity = Customer.ShippingCity;
                customer.ShippingCountry = Customer.ShippingCountry;
                customer.ShippingLine1 = Customer.ShippingLine1;
                customer.ShippingLine2 = Customer.ShippingLine2;
                customer.ShippingLine3 = Customer.ShippingLine3;
                customer.ShippingLine4 = Customer.ShippingLine4;
                customer.ShippingLine5 = Customer.ShippingLine5;
                customer.ShippingPostalCode = Customer.ShippingPostalCode;
                customer.ShippingState = Customer.ShippingState;
                customer.DefaultShipToId = Customer.DefaultShipToId;
                customer.FullName = Customer.FullName;
                customer.Company = Customer.Company;
                customer.Fax = Customer.Fax;
                customer.PriceLevelId = PriceLevel?.Id;
                customer.PreferredPaymentMethodId = PaymentMethod?.Id;
                customer.TaxCodeId = TaxCode?.Id;
                customer.TermsId = Term?.Id;
                customer.ParentId = Customer.ParentId;
                customer.TaxItemId = TaxItem?.Id;
                customer.TypeId = CustomerType?.Id;
                customer.IsActive = 1;
                customer.IsDeleted = 0;
                customer.SalesRepId = objRadius360XQuery.GetSalesRep()?.ID;
                customer.PriceLevel = PriceLevel?.Name;
                customer.CreditLimit = Double.NaN;

                if (stage == 1)
                {
                    customer.Stage = stage;
                    customer.SyncPending = 0;
                }
                else
                {
                    customer.Stage = stage;
                    customer.SyncPending = 1;
                }
                customer.TimeCreated = Radius360XGlobal.FormulateDate();
                customer.TimeModified = Radius360XGlobal.FormulateDate();
                customer.ConvertDates();

                CustomerShippingAddressMod Nc = new CustomerShippingAddressMod();
                if (string.IsNullOrEmpty(Customer.DefaultShipToId) && !string.IsNullOrEmpty(Customer.ShippingAddresName))
                {
                    Nc.IsDefault = true;
                    Nc.Name = Customer.ShippingAddresName;
                    Nc.Addr1 = Customer.ShippingLine1;
                    Nc.Addr2 = Customer.ShippingLine2;
                    Nc.Addr3 = Customer.ShippingLine3;
                    Nc.Addr4 = Customer.ShippingLine4;
                    Nc.Addr5 = Customer.ShippingLine5;
                    Nc.City = Customer.ShippingCity;
                    Nc.State = Customer.ShippingState;
                    Nc.Country = Customer.ShippingCountry;
                    Nc.PostalCode = Customer.ShippingPostalCode;
                    Nc.Note = Customer.Notes;
                    ShippingAddress.Add(Nc);
                    isNeedDefaultShipping = true;
                }
                MainDefinitions.CustomerDB.SaveItem(customer);
                Customer.ID = customer.ID;

                if (isNeedDefaultShipping)
                {
                    var idShipping = string.IsNullOrEmpty(Customer.ParentId) ? Customer.ID : Customer.ParentId;
                    SaveCustomerShipping(idShipping, Nc, stage, true);
                }

                string msgAlert = "";
                if (stage == 1)
                {
                    msgAlert = "Customer saved as a draft.";
                }
                else if (SubmitUpdateText == "Update")
                {
                    msgAlert = "Updated successfully.";
                }
                else
                {
                    msgAlert = "Customer added successfully.";
                }

                if (customer != null && !string.IsNullOrEmpty(customer.ID))
                {
                    if (stage == 0 && SubmitUpdateText != "Update")
                    {
                        SaveSalesRepCustomerRelation(customer.ID);
                    }
                    if (!isNeedDefaultShipping)
                    {
                        var idShipping = string.IsNullOrEmpty(Customer.ParentId) ? Customer.ID : Customer.ParentId;
                        SaveCustomerShippingAddress(idShipping, stage);
                    }
                }
                if (stage == 0)
                {
                    await CustomerSyncToServer();
                }
                IsActivityInProgres = false;
                if (isNeedBack)
                {
                    await Shell.Current.GoToAsync("..");
                }
                if (isNeedAlert)
                {
                    await Shell.Current.DisplayAlert("", msgAlert, "OK");
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "CustomerAccountViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }

        internal void UpDateDefaultShipping(string customerId, CustomerShippingAddressMod shippingAddress)
        {
            var dbCustomer = MainDefinitions.CustomerDB.GetItem(customerId);
            if (dbCustomer != null && !string.IsNullOrEmpty(dbCustomer.ID))
            {
                if (shippingAddress.IsDefault)
                {
                    dbCustomer.DefaultShipToId = shippingAddress.ID;
                    dbCustomer.ShippingAddress = GetStringAddress(shippingAddress);
                    dbCustomer.ShippingLine1 = shippingAddress.Addr1;
                    dbCustomer.ShippingLine2 = shippingAddress.Addr2;
                    dbCustomer.ShippingLine3 = shippingAddress.Addr3;
                    dbCustomer.ShippingLine4 = shippingAddress.Addr4;
                    dbCustomer.ShippingLine5 = shippingAddress.Addr5;
                    dbCustomer.ShippingCity = shippingAddress.City;
                    dbCustomer.ShippingState = shippingAddress.State;
                    dbCustomer.ShippingCountry = shippingAddress.Country;
                    dbCustomer.Notes = shippingAddress.Note;
                    dbCustomer.ShippingPostalCode = shippingAddress.PostalCode;


                    Customer.DefaultShipToId = shippingAddress.ID;
                    Customer.ShippingAddresName = shippingAddress.Name;
                    Customer.ShippingLine1 = shippingAddress.Addr1;
                    Customer.ShippingLine2 = shippingAddress.Addr2;
                    Customer.ShippingLine3 = shippingAddress.Addr3;
                    Customer.ShippingLine4 = shippingAddress.Addr4;
                    Customer.ShippingLine5 = shippingAddress.Addr5;
                    Customer.ShippingCity = shippingAddress.City;
                    Customer.ShippingState = shippingAddress.State;
                    Customer.ShippingCountry = shippingAddress.Country;
                    Customer.ShippingPostalCode = shippingAddress.PostalCode;
                    Customer.Notes = shippingAddress.Note;
                    OnPropertyChanged("Customer");
                    MainDefinitions.CustomerDB.SaveItem(dbCustomer);
                }
                else
                {
                    var allShippingAddress = objRadius360XQuery.GetCustomerShippingAddress(Customer?.ID, "", Customer.ParentId);
                    if (allShippingAddress != null)
                    {
                        var defaultShipping = allShippingAddress.Where(x => x.Id ==
                          Customer.DefaultShipToId).FirstOrDefault();

                        if (defaultShipping != null)
                        {
                            Customer.DefaultShipToId = defaultShipping.Id;
                            Customer.ShippingAddresName = defaultShipping.Name;
                            Customer.ShippingLine1 = defaultShipping.Addr1;
                            Customer.ShippingLine2 = defaultShipping.Addr2;
                            Customer.ShippingLine3 = defaultShipping.Addr3;
                            Customer.ShippingLine4 = defaultShipping.Addr4;
                            Customer.ShippingLine5 = defaultShipping.Addr5;
                            Customer.ShippingCity = defaultShipping.City;
                            Customer.ShippingState = defaultShipping.State;
                            Customer.ShippingCountry = defaultShipping.Country;
                            Customer.ShippingPostalCode = defaultShipping.PostalCode;
                            Customer.Notes = defaultShipping.Note;
                            OnPropertyChanged("Customer");
                        }
                        else
                        {
                            dbCustomer.DefaultShipToId = "";
                            dbCustomer.ShippingAddress = "";
                            dbCustomer.ShippingLine1 = "";
                            dbCustomer.ShippingLine2 = "";
                            dbCustomer.ShippingLine3 = "";
                            dbCustomer.ShippingLine4 = "";
                            dbCustomer.ShippingLine5 = "";
                            dbCustomer.ShippingCity = "";
                            dbCustomer.ShippingState = "";
                            dbCustomer.ShippingCountry = "";
                            dbCustomer.Notes = "";
                            dbCustomer.ShippingPostalCode = "";
                            Customer.ShippingAddresName = "";
                            Customer.ShippingLine1 = "";
                            Customer.ShippingLine2 = "";
                            Customer.ShippingLine3 = "";
                            Customer.ShippingLine4 = "";
                            Customer.ShippingLine5 = "";
                            Customer.ShippingCity = "";
                            Customer.ShippingState = "";
                            Customer.ShippingCountry = "";
                            Customer.ShippingPostalCode = "";
                            Customer.Notes = "";
                            OnPropertyChanged("Customer");
                            MainDefinitions.CustomerDB.SaveItem(dbCustomer);
                        }
                    }
                }
            }
        }

        void SaveSalesRepCustomerRelation(string customerId)
        {
            try
            {
                var customerRep = new BelraTro.Models.SalesRepCustomerRelation();
                var result = MainDefinitions.SalesRepCustomerRelationDB.GetItemsFromIdOfField("CustomerId", customerId);
                if (!result.Any())
                {
                    customerRep.SalesRepId = objRadius360XQuery.GetSalesRep()?.ID;
                    customerRep.CustomerId = customerId;
                    customerRep.SyncPending = 1;
                    customerRep.TimeCreated = Radius360XGlobal.FormulateDate();
                    customerRep.TimeModified = Radius360XGlobal.FormulateDate();
                    customerRep.IsDeleted = 0;
                    customerRep.IsActive = 1;
                    customerRep.ConvertDates();
                    MainDefinitions.SalesRepCustomerRelationDB.SaveItem(customerRep);
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        void SaveCustomerShippingAddress(string customerId, int stage)
        {
            try
            {
                foreach (var sAddres in ShippingAddress)
                {
                    if (sAddres.IsDefault)
                    {
                        sAddres.Name = Customer.ShippingAddresName;
                        sAddres.Addr1 = Customer.ShippingLine1;
                        sAddres.Addr2 = Customer.ShippingLine2;
                        sAddres.Addr3 = Customer.ShippingLine3;
                        sAddres.Addr4 = Customer.ShippingLine4;
                        sAddres.Addr5 = Customer.ShippingLine5;
                        sAddres.City = Customer.ShippingCity;
                        sAddres.State = Customer.ShippingState;
                        sAddres.Country = Customer.ShippingCountry;
                        sAddres.PostalCode = Customer.ShippingPostalCode;
                        sAddres.Note = Customer.Notes;
                    }
                    SaveCustomerShipping(customerId, sAddres, stage);
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        public void EnableEditBackBtn()
        {
            IsEnabled = true;
            IsInfoEnabled = true;
        }

        public void SaveCustomerShipping(string customerId, CustomerShippingAddressMod sAddres, int stage, bool isNeedDefaultShipTo = false)
        {
            try
            {
                if (!string.IsNullOrEmpty(customerId))
                {
                    BelraTro.Models.CustomerShippingAddress csa = new BelraTro.Models.CustomerShippingAddress();
                    var dbCsa = MainDefinitions.CustomerShippingAddressDB.GetItem(sAddres.ID);

                    if (dbCsa != null && !string.IsNullOrEmpty(dbCsa.ID))
                    {
                        csa = dbCsa;
                    }

                    csa.Name = sAddres.Name;
                    csa.Addr1 = sAddres.Addr1;
                    csa.Addr2 = sAddres.Addr2;
                    csa.Addr3 = sAddres.Addr3;
                    csa.Addr4 = sAddres.Addr4;
                    csa.Addr5 = sAddres.Addr5;
                    csa.Country = sAddres.Country;
                    csa.City = sAddres.City;
                    csa.State = sAddres.State;
                    csa.Note = sAddres.Note;
                    csa.PostalCode = sAddres.PostalCode;
                    int IsDefault = 0;
                    Int32.TryParse(sAddres.IsDefault.ToString(), out IsDefault);
                    csa.CustomerId = customerId;
                    if (stage == 0)
                    {
                        csa.SyncPending = 1;
                    }
                    else
                    {
                        csa.SyncPending = 0;
                    }
                    csa.TimeCreated = Radius360XGlobal.FormulateDate();
                    csa.TimeModified = Radius360XGlobal.FormulateDate();
                    csa.IsDeleted = 0;
                    csa.ConvertDates();
                    MainDefinitions.CustomerShippingAddressDB.SaveItem(csa);
                    sAddres.ID = csa.ID;

                    if (isNeedDefaultShipTo)
                    {
                        if (sAddres.IsDefault && !string.IsNullOrEmpty(sAddres.ID))
                        {
                            UpDateDefaultShipping(Customer.ID, sAddres);
                            Customer.DefaultShipToId = csa.ID;
                        }
                        else
                        {
                            var isExist = MainDefinitions.CustomerDB.GetItem(Customer.ID);
                            if (isExist != null)
                            {
                                if (Customer.DefaultShipToId == sAddres.ID)
                                {
                                    Customer.DefaultShipToId = "";
                                    UpDateDefaultShipping(Customer.ID, sAddres);
                                }
                                else
                                    UpDateDefaultShipping(Customer.ID, sAddres);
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

        public void GetCustomer(CustomerGridProperty CustomerGridProperty = null)
        {
            try
            {
                if (CustomerGridProperty != null)
                    GriP = CustomerGridProperty;

                Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(() =>
                {
                    if (Title == "Create Customer Account")
                    {
                        Customer = new Models.CustomerModel();
                        SubmitUpdateText = "Submit";
                        IsVisibleSaveAsDraft = true;
                        if (GriP != null && !string.IsNullOrEmpty(GriP.Id))
                        {
                            Customer = objRadius360XQuery.GetCustomerById(GriP?.Id);
                        }
                    }
                    else
                    {
                        IsVisibleSaveAsDraft = false;
                        SubmitUpdateText = "Update";
                        if (GriP != null && !string.IsNullOrEmpty(GriP.Id))
                        {
                            Customer = objRadius360XQuery.GetCustomerById(GriP?.Id);
                        }
                    }

                    SalesRepEntity = objRadius360XQuery.GetSalesRepByCustomerId(GriP?.Id)?.SalesRepEntity;
                    PaymentMethods = new ObservableCollection<MasterMod>(objRadius360XQuery.GetCustomerMaster(MainDefinitions.PaymentMethodDB.m_sTableName));

                    if (PaymentMethods != null && PaymentMethods.Count() > 0)
                    {
                        PaymentMethod = PaymentMethods.Where(x => x.Id == Customer?.PreferredPaymentMethodId)?.FirstOrDefault();
                    }
                    if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                    {
                        if (customer.PriceLevel == null || customer.PriceLevel == "")
                        {
                            PriceLevels = objRadius360XQuery.GetDistinctPriceLevel().ToObservableCollection();
                        }
                        else
                        {
                            PriceLevels = new ObservableCollection<MasterMod>();
                            MasterMod objMasterMod = new MasterMod();
                            objMasterMod.Name = customer.PriceLevel;
                            PriceLevels.Add(objMasterMod);
                            PriceLevel = objMasterMod;
                        }
                    }
                    else
                    {
                        PriceLevels = new ObservableCollection<MasterMod>(objRadius360XQuery.GetCustomerMaster(MainDefinitions.PriceLevelDB.m_sTableName));
                        if (PriceLevels != null && PriceLevels.Count() > 0)
                        {
                            PriceLevel = PriceLevels.Where(x => x.Id == Customer?.PriceLevelId)?.FirstOrDefault();
                        }
                    }

                    if (MainDefinitions.SalesTaxCodeDB.CheckThisTableExists())
                    {
                        TaxItems = new ObservableCollection<MasterMod>(objRadius360XQuery.GetCustomerMaster(MainDefinitions.SalesTaxCodeDB.m_sTableName, false));

                        if (TaxItems != null && TaxItems.Count() > 0)
                        {
                            TaxItem = TaxItems.Where(x => x.Id == Customer?.TaxItemId)?.FirstOrDefault();
                        }
                    }
                    CustomerTypes = new ObservableCollection<MasterMod>(objRadius360XQuery.GetCustomerMaster(MainDefinitions.CustomerTypeDB.m_sTableName));

                    if (CustomerTypes != null && CustomerTypes.Count() > 0)
                    {
                        CustomerType = CustomerTypes.Where(x => x.Id == Customer?.TypeId)?.FirstOrDefault();
                    }

                    if (MainDefinitions.SalesTaxCodeDB.CheckThisTableExists())
                    {
                        TaxCodes = objRadius360XQuery.GetCustomerMaster(MainDefinitions.SalesTaxCodeDB.m_sTableName, false);

                        if (TaxCodes != null && TaxCodes.Count() > 0)
                        {
                            TaxCode = TaxCodes.Where(x => x.Id == Customer?.TaxCodeId)?.FirstOrDefault();
                        }
                    }
                    Terms = objRadius360XQuery.GetCustomerMaster(MainDefinitions.TermDB.m_sTableName);

                    if (Terms != null && Terms.Count() > 0)
                    {
                        Term = Terms.Where(x => x.Id == Customer.TermsId)?.FirstOrDefault();
                    }

                    var alCustomerShippingAddress = new List<CustomerShippingAddressMod>();
                    if (Customer != null)
                        if (!string.IsNullOrEmpty(Customer?.ID))
                            foreach (var s in objRadius360XQuery.GetCustomerShippingAddress(Customer?.ID, "", Customer.ParentId))
                            {
                                CustomerShippingAddressMod Ncm = new CustomerShippingAddressMod();
                                Ncm = s;
                                Ncm.ID = s.Id;
                                Ncm.Address = GetStringAddress(s);
                                #region Highlight Default row

                                if (Ncm.ID == Customer.DefaultShipToId)
                                {
                                    Ncm.IsDefault = true;
                                    Customer.ShippingAddresName = Ncm.Name;
                                    OnPropertyChanged("Customer");
                                    Ncm.DefaultColor = Color.FromHex("#B3D9FF");
                                }
                                else
                                    Ncm.DefaultColor = Color.FromHex("#F5F5F5");

                                #endregion
                                alCustomerShippingAddress.Add(Ncm);
                            }
                    ShippingAddress = alCustomerShippingAddress;
                });
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        public bool IsSelectedCustomer()
        {
            if (GriP == null || string.IsNullOrEmpty(GriP.Id))
            {
                Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(async () =>
                {
                    await Shell.Current.DisplayAlert("", "Please select customer.", "Ok");
                });
                return false;
            }
            return true;
        }

        internal void ItemDataGrid_SelectionChanged(object sender, Telerik.Maui.Controls.Compatibility.DataGrid.DataGridSelectionChangedEventArgs e)
        {
            CustomerGridProperty mod = e.AddedItems.Cast<CustomerGridProperty>().FirstOrDefault();
            if (mod == null) return;
            IsCustomerSelected = true;
            GriP = mod;
            if (IsCustomerDraftView)
            {
                Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(async () =>
                {
                    await NewOrDraftCustomer(false);
                });

            }
        }

        internal async void TapGestureRecognizer_Tapped(object sender)
        {
            try
            {
                IsVisibleBackdrop = false;
                if (((Microsoft.Maui.Controls.View)sender).BindingContext is CustomerGridProperty mod)
                {
                    GriP = mod;
                    IsActivityInProgres = true;
                    await Task.Delay(5);
                    IsEnabled = true;
                    IsInfoEnabled = true;
                    Title = "Customer Account - Info";
                    var navigationParameter = new Dictionary<string, object>
                    {
                        {"PassedVM", this },
                        {"Grip", null }
                    };
                    IsGridRefreshRequired = false;
                    await Shell.Current.GoToAsync("UpdateView", navigationParameter);
                    IsActivityInProgres = false;
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        public void ResetView()
        {
            if (CustomerList != null)
            {
                CustomerList.Clear();
                CustomerList = null;
            }
            IsCustomerSelected = false;
            if (GriP != null)
            {
                GriP = null;
            }
        }

        public void ClosePopupOnResize()
        {
            if (priceHistoryPopup != null)
            {
                priceHistoryPopup.CloseOnResize();
            }
        }

        internal async void Image_Clicked(Microsoft.Maui.Controls.View sender)
        {
            if (((Microsoft.Maui.Controls.View)sender).BindingContext is CustomerGridProperty mod)
            {
                var result = await Shell.Current.DisplayAlert("Alert!", "Are you sure, you want to delete?", "Yes", "No");
                if (result)
                {
                    MainDefinitions.CustomerDB.DeleteItem(mod?.Id);
                    MainDefinitions.CustomerDB.DeleteItemsOfField("CustomerId", mod?.Id);
                    ReloadDraftCustomer();
                }
            }
        }

        public void GetCustomFieldFilterList()
        {
            if (AdvanceCustomFieldList == null)
                AdvanceCustomFieldList = new ObservableCollection<PropertyItems>();

            var customFieldList = objRadius360XQuery.GetCustomFieldFilterList("Customer");
            CustomerCustomFieldsDataCollection = new ObservableCollection<CustomerCustomFieldsData>();
            foreach (var fields in customFieldList)
            {
                CustomerCustomFieldsDataCollection = MainDefinitions.CustomerCustomFieldsDataDB.GetItems().Where(x => x.CustomFieldId == fields.ID).OfType<CustomerCustomFieldsData>()
           .GroupBy(x => x.DataExtValue)
           .Select(group => group.First())
           .OrderBy(x => x.DataExtValue).ToObservableCollection();

                var customList2 = CustomerCustomFieldsDataCollection?.Select(x => new CustomFields { Title = x.DataExtValue }).ToList();

                AdvanceCustomFieldList.Add(new PropertyItems { Header = fields.DataExtName, AdvanceCustomInfoList = customList2 });
            }
        }

        public async void ShowAndApplySelectedFilter(ObservableCollection<ChipsetModel> chipsetModels)
        {
            IsActivityInProgres = true;
            await Task.Delay(30);
            if (CustomerList == null)
                CustomerList = new ObservableCollection<CustomerGridProperty>();
            CustomerList.Clear();
            if (AfterApplyFilters == null)
                AfterApplyFilters = new ObservableCollection<ChipsetModel>();

            var salesRepId = objRadius360XQuery.GetSalesRep()?.ID;
            List<CustomerGridProperty> filteredCustomers = new List<CustomerGridProperty>();

            var groupedChips = chipsetModels.GroupBy(chip => chip.Parent).ToList();
            var allCustomerSets = new List<HashSet<string>>();

            foreach (var group in groupedChips)
            {
                var customerSetForGroup = new HashSet<string>();
                foreach (var chip in group)
                {
                    if (!AfterApplyFilters.Contains(chip))
                        AfterApplyFilters.Add(chip);
                    var customerIdsForCurrentChip = MainDefinitions.CustomerCustomFieldsDataDB.GetItems()
                        .OfType<CustomerCustomFieldsData>()
                        .Where(data => data.DataExtValue == chip.CustomFields.Title)
                        .Select(item => item.CustomerId)
                        .ToHashSet();

                    customerSetForGroup.UnionWith(customerIdsForCurrentChip);
                }
                allCustomerSets.Add(customerSetForGroup);
            }

            var finalMatchingIds = allCustomerSets.First();
            foreach (var subsequentSet in allCustomerSets.Skip(1))
            {
                finalMatchingIds.IntersectWith(subsequentSet);
            }

            filteredCustomers.AddRange(
                MainDefinitions.CustomerDB.GetItems()
                    .Join(
                        MainDefinitions.SalesRepCustomerRelationDB.GetItems(),
                        customer => (customer.ID, salesRepId),
                        relation => (relation.CustomerId, relation.SalesRepId),
                        (customer, relation) => new { customer, relation }
                    )
                    .Where(b => finalMatchingIds.Contains(b.customer.ID) && b.customer.IsActive == 1 && b.customer.IsDeleted == 0)
                    .Select(b => new CustomerGridProperty
                    {
                        Id = b.customer.ID,
                        ParentId = b.customer.ParentId,
                        CustomerName = b.customer.Name,
                        Address = b.customer.BillingAddress,
                        Contact = b.customer.Contact,
                        Phone = b.customer.Phone,
                        Email = b.customer.Email,
                        City = b.customer.BillingCity,
                        State = b.customer.BillingState,
                        Notes = b.customer.Notes,
                        ShippingAddress = b.customer.ShippingAddress,
                        AccountNumber = b.customer.AccountNumber,
                        SalesRepId = b.customer.SalesRepId,
                        PriceLevelId = b.customer.PriceLevelId,
                        DefaultShipToId = b.customer.DefaultShipToId,
                        SalesRepCustomerRelationId = b.customer.ID,
                        TermsId = b.customer.TermsId,
                    })
            );

            allFilteredCustomers = filteredCustomers.DistinctBy(customer => customer.Id).ToList();
            foreach (var customer in allFilteredCustomers)
            {
                CustomerList.Add(customer);
            }
            if (CustomerList == null || CustomerList.Count() == 0)
            {
                IsVisibleNoData = true;
            }
            else
                IsVisibleNoData = false;
            IsActivityInProgres = false;
        }

        public void RemoveAFilter(ChipsetModel filterToRemove)
        {
            AfterApplyFilters.Remove(filterToRemove);
            if (AfterApplyFilters.Count > 0)
                ShowAndApplySelectedFilter(AfterApplyFilters);
            else
            {
                IsVisibleNoData = false;
                ReloadGrid();
            }
        }

        private void SearchFilteredData(string sText)
        {
            var filteredItems = (allFilteredCustomers ?? CustomerList.ToList()).Where(item => item.CustomerName.IndexOf(sText, StringComparison.OrdinalIgnoreCase) >= 0).ToObservableCollection();
            if (CustomerList != null)
                CustomerList.Clear();
            if (filteredItems != null)
            {
                foreach (var item in filteredItems)
                {
                    if (CustomerList != null)
                        CustomerList.Add(item);
                }
            }
            if (CustomerList == null || !CustomerList.Any())
            {
                IsVisibleNoData = true; ;
            }
            else
                IsVisibleNoData = false;
        }
    }
}
