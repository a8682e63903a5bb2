using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BelraTro.Helpers;
using BelraTro.PopUpPages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
#if WINDOWS
using Windows.ApplicationModel.Contacts;
#endif

namespace BelraTro.Models
{
    public partial class NewOrderHelper : BBaseViewModel, IStepper
    {
        public NewOrderHelper()
        {
            try
            {
                IsAllowAnyWareHouse = objRadius360XQuery.IsAllowAnyWareHouse();
                StepQty = Radius360XGlobal.StepQty;
                SetDynamicProperty(viewName: "NewOrder", gridName: "NewOrderGrid");

                var fg = GridPropertyList.Where(x => x.PropertyName == "Rate")
                                          .FirstOrDefault();
                if (fg != null)
                {
                    fg.ColumnType = SalesRep != null && SalesRep.PriceOveride == 1 ? "Entry" : "Label";
                }
                foreach (var item in GridPropertyList.Where(x => x.PropertyName == "IsFree"))
                {
                    item.PropertyIsVisible = (Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_FREE_ITEM)) ? 1 : 0;
                }
                foreach (var item in (GridPropertyList.Where(x => x.PropertyName == "TaxableText")))
                {
                    item.PropertyIsVisible = (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_SALES_TAX)) ? 1 : 0;
                }

                if (GridPropertyList != null)
                {
                    foreach (var item in (GridPropertyList.Where(x => x.PropertyName == "TotalAvailableQty")))
                    {
                        item.PropertyIsVisible = (Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_MULTI_WARE_HOUSE)) ? 1 : 0;
                    }
                }
                EnableProductImages = Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_PRODUCT_IMAGES);
                if (GridPropertyList != null)
                {
                    foreach (var item in (GridPropertyList.Where(x => x.PropertyName == "Column1")))
                    {
                        item.PropertyIsVisible = EnableProductImages ? 1 : 0;
                    }
                }
                IsVisibleSampleOrder = Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_SAMPLE_ORDER);

                GridPropertyList = new List<MasterGridCustom>(GridPropertyList);
                GridFilterList = new ObservableCollection<GridFilter>(objRadius360XQuery.GetGridFilterList(GridPropertyList));
                if (GridFilterList != null)
                {
                    GridFilter = GridFilterList?.FirstOrDefault();
                }
               
                SetSalesReps();
                Application.Current.Dispatcher.Dispatch(async () =>
                {
                    await SetPending();
                });
                FamilyAutomationEnabled = Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION);
                manualPriceSelectionEnabled = Radius360XGlobal.IsAllow(ClientOptionEnum.FAMILY_AUTOMATION_PRICE_MANUAL_SELECTION);
                salesOrderRemarkEnabled= Radius360XGlobal.IsAllow(ClientOptionEnum.SALES_ORDER_REMARK_FUNCTIONALITY);
                CommanStatic.SetFamilyAutomation(FamilyAutomationEnabled);
                SalesOrderCheckBoxList = new ObservableCollection<NewOrderGridProperty>();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, "NewOrderHelper", "Constructor");
            }
        }

        [ObservableProperty]
        private string bulkDiscountFreeItem = string.Empty;

        [ObservableProperty]
        public List<CustomerShippingAddressMod> shippingAddress;

        [ObservableProperty]
        public CustomerShippingAddressMod selectedShippingAddress;

        [ObservableProperty]
        private ObservableCollection<NewOrderGridProperty> salesOrderList;

        [ObservableProperty]
        public ObservableCollection<NewOrderGridProperty> salesOrderCheckBoxList;

        [ObservableProperty]
        private List<MasterMod> taxes;

        [ObservableProperty]
        private MasterMod tax;

        [ObservableProperty]
        private NewOrderGridProperty salesOrder = new NewOrderGridProperty();

        [ObservableProperty]
        private CustomerGridProperty customer;

        [ObservableProperty]
        private bool isDropDownClose;

        [ObservableProperty]
        private bool isDropDownCloseFilter;

        [ObservableProperty]
        private bool isDropDownShipClose;

        [ObservableProperty]
        private bool isDropDownSalesTaxClose;

        [ObservableProperty]
        private bool isDropDownSaleTaxClose;

        [ObservableProperty]
        private bool isSubmitBtnEnable = true;

        [ObservableProperty]
        private bool isVisibleSampleOrder;

        [ObservableProperty]
        private bool isVisibleSortup = true;

        [ObservableProperty]
        private bool isVisibleSortdown;

        [ObservableProperty]
        private int isSort = 3;

        [ObservableProperty]
        private bool isVisibleSalesTax = Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_SALES_TAX) ? true : false;

        [ObservableProperty]
        private double gross;

        [ObservableProperty]
        private double discount;

        [ObservableProperty]
        private ObservableCollection<ImageSource> imgSourcesList;

        [ObservableProperty]
        private double net;

        [ObservableProperty]
        private double sT;

        [ObservableProperty]
        private double openSalesOrderTotal;

        [ObservableProperty]
        private double total;

        [ObservableProperty]
        private int stepQty;

        [ObservableProperty]
        private ObservableCollection<GridFilter> gridFilterList;

        [ObservableProperty]
        private GridFilter gridFilter;

        [ObservableProperty]
        private bool isGridRefreshRequired = true;

        [ObservableProperty]
        private string salesRepId;

        [ObservableProperty]
        private bool isClientAdminUser;

        [ObservableProperty]
        private bool isConfirmVM;

        [ObservableProperty]
        private int buttonClick;

        [ObservableProperty]
        private List<MasterMod> orderTypes;

        [ObservableProperty]
        private MasterMod orderType;

        [ObservableProperty]
        private string itmNames = "";

        [ObservableProperty]
        public bool isValidQuantity;

        [ObservableProperty]
        private Color isSubmitBtnEnableColor = Color.FromArgb("#0B73BA");

        [ObservableProperty]
        private Color orderColor;

        [ObservableProperty]
        private SalesRep sRep;

        [ObservableProperty]
        private List<SalesRep> salesReps;

        [ObservableProperty]
        private ObservableCollection<SalesTax> salesTaxList;

        [ObservableProperty]
        private ObservableCollection<ShippingMethod> shippingMethods;

        [ObservableProperty]
        private DateTime shipDate;

        [ObservableProperty]
        private DateTime offSetDate;

        [ObservableProperty]
        private DateTime minimumDate;

        [ObservableProperty]
        private DateTime maximumDate;

        [ObservableProperty]
        private ShippingMethod shippingMethod;

        [ObservableProperty]
        private string poNumber;

        [ObservableProperty]
        private string repNotes;

        [ObservableProperty]
        private string message;

        [ObservableProperty]
        private string memo;

        [ObservableProperty]
        private bool isVisiblePortrait;

        [ObservableProperty]
        private SearchBar searchBar;

        [ObservableProperty]
        private bool isPageDispose;

        [ObservableProperty]
        private int itemCountSalesOrderInserted;

        [ObservableProperty]
        private bool isVisibleBackdrop;

        [ObservableProperty]
        private bool isAllowAnyWareHouse;

        [ObservableProperty]
        private bool isAllowAdvanceFilter;

        [ObservableProperty]
        private bool isExceedCreditLimit = false;

        [ObservableProperty]
        private Color creditLimitExceedColor = Colors.DarkGray;

        private readonly object lockObject = new object();

        [ObservableProperty]
        private double gridRowSpacing = 3;

        [ObservableProperty]
        public bool familyAutomationEnabled = false;

        public bool manualPriceSelectionEnabled = false;

        public bool salesOrderRemarkEnabled= false;

        public bool EnableProductImages = false;

        [ObservableProperty]
        private ObservableCollection<OrderFlag> oFlags;

        public AddItemsPopUp addItemsPopUp = null;
        public AddItemsfromPriceListPopup addItemsFromPriceListPopUp = null;
        public TaxDetailPopup taxDetailPopup = null;

        public void SetSalesReps()
        {
            IsClientAdminUser = objRadius360XQuery.IsClientAdminUser();
            if (IsClientAdminUser)
            {
                SalesReps = new List<SalesRep>(objRadius360XQuery.GetSalesReps());
                if (SalesReps != null && SalesReps.Count > 0)
                {
                    Application.Current.Dispatcher.Dispatch(() =>
                    {
                        if (SalesOrder != null && !string.IsNullOrEmpty(SalesOrder.SalesOrderId))
                        {
                            SRep = SalesReps.Where(x => x.ID == SalesOrder.SalesRepId).FirstOrDefault();
                        }
                        else
                        {
                            SRep = SalesReps.Where(x => x.ID == objRadius360XQuery.GetSalesRep()?.ID).FirstOrDefault();
                        }
                    });
                }
            }
            else
            {
                SalesRepId = objRadius360XQuery.GetSalesRep()?.ID;
            }
        }

        public double GetSalesTaxGroupRate()
        {
            double rate = 0;
            if (Tax != null)
            {
                rate = Tax.Rate;
                if (Tax.Type == ItemTypeEnum.SalesTaxGroup.ToString())
                {
                    var taxGroup = objRadius360XQuery.GetSalesTaxGroup(Tax.Id, false, "SalesTaxGroup");
                    if (taxGroup != null && taxGroup.Count() > 0)
                    {
                        rate = taxGroup.FirstOrDefault().Rate;
                    }
                }
            }
            return rate;
        }

		[RelayCommand]
		async Task AddItem()
		{
			if (IsVisibleBackdrop)
			{
				IsVisibleBackdrop = false;
			}
			try
			{
                if (IsValidQuantity)
                {
                    IsValidQuantity = false;
                    return;
                }

				Application.Current.Dispatcher.Dispatch(() =>
				{
					IsActivityInProgres = true;
				});
				await Task.Delay(30);
				addItemsFromPriceListPopUp = null;
				int orderType = 1;
                if (OrderType != null && !string.IsNullOrEmpty(OrderType.Id))
                {
                    int.TryParse(OrderType.Id, out orderType);
                    orderType = (orderType == 0 ? 1 : orderType);
                }
                else
                {
                    orderType = 1;
                }
                Page? popupPage = Shell.Current;
				addItemsPopUp = new AddItemsPopUp(Customer?.Id, Customer?.SalesRepCustomerRelationId, orderType, IsConfirmVM);
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    IsActivityInProgres = false;
                });
                var result = await popupPage.ShowPopupAsync(addItemsPopUp);
				if (result != null)
				{
					if (result == "Added")
					{
						if (addItemsPopUp != null)
						{
							addItemsPopUp = null;
						}
						LoadData();
					}
					else if (result == "OnlyClose" || result == "CloseOnResize")
					{
						if (addItemsPopUp != null)
						{
							addItemsPopUp = null;
                        }
					}
				}
				if (Radius360XGlobal.StepQty != StepQty)
				{
					StepQty = Radius360XGlobal.StepQty;
				}
            }
			catch (Exception ex)
			{
				AppErrorLogs(ex, "NewOrderViewModel", MethodInfo.GetCurrentMethod().Name);
			}
        }

        public void ClosePopupOnResize()
        {
            if (addItemsPopUp != null)
            {
                addItemsPopUp.CloseOnResize();
            }
            else if (addItemsFromPriceListPopUp != null)
            {
                addItemsFromPriceListPopUp.CloseOnResize();
            }
            else if (taxDetailPopup != null)
            {
                taxDetailPopup.CloseOnResize();
            }
        }

		[RelayCommand]
		async Task AddItemPriceList()
		{
			if (IsVisibleBackdrop)
			{
				IsVisibleBackdrop = false;
			}
			try
			{
                if (IsValidQuantity)
                {
                    IsValidQuantity = false;
                    return;
                }
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    IsActivityInProgres = true;
                });
                await Task.Delay(10);
                addItemsPopUp = null;
                int orderType = 1;
                if (OrderType != null && !string.IsNullOrEmpty(OrderType.Id))
                {
                    int.TryParse(OrderType.Id, out orderType);
                    orderType = (orderType == 0 ? 1 : orderType);
                }
                else
                {
                    orderType = 1;
                }
                Page? popupPage = Shell.Current;
				addItemsFromPriceListPopUp = new AddItemsfromPriceListPopup(Customer?.Id, Customer?.SalesRepCustomerRelationId, orderType, IsConfirmVM);
				Application.Current.Dispatcher.Dispatch(() =>
				{
                    IsActivityInProgres = false;
				});
				var result = await popupPage.ShowPopupAsync(addItemsFromPriceListPopUp);
				if (result != null)
				{
					if (result == "Added")
					{
						if (addItemsFromPriceListPopUp != null)
						{
							addItemsFromPriceListPopUp = null;
						}
						LoadData();
					}
					else if (result == "OnlyClose" || result == "CloseOnResize")
					{
						if (addItemsFromPriceListPopUp != null)
						{
							addItemsFromPriceListPopUp = null;
						}
					}
				}
				if (Radius360XGlobal.StepQty != StepQty)
				{
					StepQty = Radius360XGlobal.StepQty;
				}
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, "NewOrderViewModel", MethodInfo.GetCurrentMethod().Name);
			}
		}

        [RelayCommand]
        public void Search(string str)
        {
            SearchBarText = str;
            IsVisibleNoData = false;
            if (GridFilter != null && !string.IsNullOrEmpty(GridFilter.FilterColumnId))
            {
                LoadData();
            }
        }

		private bool isExecuting;

		[RelayCommand]
		public async Task Save()
		{
			if (IsVisibleBackdrop)
			{
				IsVisibleBackdrop = false;
			}
			try
			{
                if (IsValidQuantity)
                {
                    IsValidQuantity = false;
                    return;
                }
                Page? popupPage = Shell.Current;

				if (IsConfirmVM)
				{
					bool answer = await Shell.Current.DisplayAlert("Confirm", "Do you want to save all item?", "Save", "Cancel");
					if (answer)
					{
						ButtonClick = (int)SalesOrderStage.Edit;
						SaveAll();
					}
					return;
				}
				else
				{
                    CheckCreditLimit();
					var result = await popupPage.ShowPopupAsync(new DisplayAlertPopup("Alert", "Save or Save&Confirm", "Cancel", "Save", "Save & Confirm"));
					if ((int)result == 0)
					{
						ButtonClick = (int)SalesOrderStage.Draft;
						SaveAll();
						return;
					}
					if ((int)result == 3)
					{
						ButtonClick = (int)SalesOrderStage.ToBeSubmitted;
						Confirm();
						return;
					}
				}
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, "NewOrderViewModel", MethodInfo.GetCurrentMethod().Name);
			}
		}

        [RelayCommand]
        async Task Confirm()
        {
            if (IsVisibleBackdrop)
            {
                IsVisibleBackdrop = false;
			}
			try
			{
                IsActivityInProgres = true;
				await Task.Delay(10);
				SaveAll();
				if (!CheckAtLeatOneItemQty())
				{
					IsActivityInProgres = false;
					await Shell.Current.DisplayAlert("Alert", "Please enter at least one quantity", "OK");
					return;
				}
                else
                {
                    bool isAllowed = false;
                    if (OrderType?.Id == "2")
                    {
                        isAllowed = Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_SAMPLE_ORDER_ZERO_PRICE);
                    }
                    else
                    {
                        isAllowed = Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_ZERO_PRICE_ITEM);
                    }

                    if (isAllowed)
                    {
                        if (CheckItemRateAnyZero() || CheckIsValidInDB(EnumCheckType.Price))
                        {
                            string names = string.IsNullOrEmpty(ItmNames) ? "" : "\nItems are " + ItmNames + ".";
                            await Shell.Current.DisplayAlert("Alert", "Order for Product with zero price not allowed. Please select other price list or make the quantity zero." + names, "OK");
                            IsActivityInProgres = false;
                            return;
                        }
                    }
                }
				if (CheckIsValidInDB(EnumCheckType.WareHouse) && CheckIAvailQtyAnyZero())
				{
					if (!string.IsNullOrEmpty(ItmNames))
					{
						await Shell.Current.DisplayAlert("Alert", "Please check warehouse for these items " + ItmNames + ".", "OK");
					}
					IsActivityInProgres = false;
					return;
				}
				if (CheckIsValidInDB(EnumCheckType.Uom))
				{
					if (!string.IsNullOrEmpty(ItmNames))
					{
						await Shell.Current.DisplayAlert("Alert", "Please check uom for these items - " + ItmNames + ".", "OK");
					}
					IsActivityInProgres = false;
					return;
				}

				if (CheckIsValidInDB(EnumCheckType.PriceLevel))
				{
					if (!string.IsNullOrEmpty(ItmNames))
					{
						await Shell.Current.DisplayAlert("Alert", "Please check price for these items - " + ItmNames + ".", "OK");
					}
					IsActivityInProgres = false;
					return;
				}

				var isAllowSalesTax = Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_SALES_TAX);
				if (CheckIsValidInDB(EnumCheckType.SalesTaxCode))
				{
					if (!string.IsNullOrEmpty(ItmNames))
					{
						await Shell.Current.DisplayAlert("Alert", "Please check tax for these items - " + ItmNames + ".", "OK");
					}
					IsActivityInProgres = false;
					return;
				}

				if (isAllowSalesTax && CheckTaxableItemIfNotSelectTaxPercent())
				{
                    string names = string.IsNullOrEmpty(ItmNames) ? "" : "\nItems are " + ItmNames + ".";
                    await Shell.Current.DisplayAlert("Alert", "Order for Product with tax not allowed without selecting a tax percentage. Please select the tax percentage or make it non-taxable." + names, "OK");
                    IsActivityInProgres = false;
                    return;
                }

                Dictionary<string, object> keyValues = new Dictionary<string, object>
				{
					["GriP"] = Customer,
				};
				IsActivityInProgres = false;
				IsGridRefreshRequired = true;
				IsPageDispose = false;
				await Shell.Current.GoToAsync(nameof(NewOrderConfrimView), keyValues);
			}
			catch (Exception ex)
			{
				IsActivityInProgres = false;
				AppErrorLogs(ex, "NewOrderViewModel", MethodInfo.GetCurrentMethod().Name);
			}
		}
    }
}
