using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
#if ANDROID
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
#endif
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using BelraTro.Helpers.Commands;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderGuideView : CustomControls.MasterContentPage
    {
        OGViewModel vm;
        uint duration = 100;
        double lastPanY;
        double openY = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60;
        private DynamicGrid dynamicGrid;

        public OrderGuideView()
        {
            try
            {
                InitializeComponent();

                dynamicGrid = new DynamicGrid();
                NoDataLabel.Text = "Please Select any Customer.";
                BindingContext = vm = new OGViewModel();
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, "OrderGuideView", System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            try
            {
                vm.ClosePopupOnResize();
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            try
            {
                if (Parent != null)
                {
                    try
                    {
                        Application.Current.Dispatcher.Dispatch(async () =>
                        {
                            vm.IsActivityInProgres = true;
                            await System.Threading.Tasks.Task.Delay(30);

                            vm.IsVisibleBackdrop = false;

                            vm.OpenView = 1;
                            DataGridInit();
                            vm.IsActivityInProgres = false;
                        });
                    }
                    catch (Exception ex)
                    {
                        BaseViewModel.AppErrorLogs(ex, "OrderGuideView", System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        private void DataGridInit()
        {
            try
            {
                dynamicGrid.SetGridColumn(customerDataGrid, vm.CustomerGridPropertyList, null, null);
                dynamicGrid.SetGridColumn(orderGuidesDataGrid, vm.GridPropertyList, null, (DataGridStyleSelector)Resources["RowColorItemSiteAlert"]);
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, "OrderGuideView", System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            }
        }

        private async void ItemDataGrid_SelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            try
            {
                Application.Current.Dispatcher.Dispatch(() =>
                {

                    NoDataLabel.Text = "No data available.";


                    IsActivityInProgres = true;

                });

                var gProperty = e.AddedItems?.FirstOrDefault() as CustomerGridProperty;

                if (gProperty != null)

                {
                    if (DeviceInfo.Platform == DevicePlatform.Android && App.TotalRAM < 4)
                    {
                        await Task.Delay(300);
                    }

                    vm.SelectedCustomer = gProperty;

                    if (DeviceInfo.Platform == DevicePlatform.Android && App.TotalRAM < 4)
                    {
                        await Task.Delay(500);
                    }
                }

                Application.Current.Dispatcher.Dispatch(() =>
                {

                    IsActivityInProgres = false;

                });

            }

            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, "OrderGuideView", System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            }
        }

        private async void MoreButtons_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (vm.IsVisibleBackdrop == false)
                {
                    await OpenToolbar();
                }
                else
                {
                    await CloseToolbar();
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, "OrderGuideView", System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (Backdrop.IsVisible)
            {
                await CloseToolbar();
            }
        }

        private async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {

            try
            {
                if (e.StatusType == GestureStatus.Running)
                {
                    lastPanY = e.TotalY;
                    if (e.TotalY > 0)
                    {
                        ButtonsPopUp.TranslationY = openY + e.TotalY;
                    }
                }
                else if (e.StatusType == GestureStatus.Completed)
                {
                    if (lastPanY < 110)
                    {
                        await OpenToolbar();
                    }
                    else
                    {
                        await CloseToolbar();
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, "OrderGuideView", System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            }
        }


        private async Task OpenToolbar()
        {
            Backdrop.IsVisible = true;

            this.Backdrop.Opacity = 1;
            ButtonsPopUp.TranslationY = openY;
            await Task.CompletedTask;
        }

        private async Task CloseToolbar()
        {
            var old_mrBtnRotation = 225;
            new Animation(v => { this.moreBtn.Rotation = v; }, old_mrBtnRotation, old_mrBtnRotation - 90, Easing.SpringIn).Commit(this, "moreBtn", duration, 500, null);
            new Animation(v =>
            {
                try
                {
                    this.Backdrop.Opacity = v;
                    if (lastPanY > 0)
                    {
                        ButtonsPopUp.TranslationY = v;
                    }
                    else
                    {
                        ButtonsPopUp.TranslationY = v - openY;
                    }
                }
                catch (Exception ex)
                {
                    BaseViewModel.AppErrorLogs(ex, "OrderGuideView", System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                }
            }, this.Backdrop.TranslationY, openY, Easing.Linear).Commit(this, "Close", 16, 500, null, (d, f) => Backdrop.IsVisible = false);
            this.Backdrop.TranslationY = openY;
            await Task.CompletedTask;

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                if (vm.IsGridRefreshRequired)
                {
                    if (BindingContext == null)
                    {
                        BindingContext = vm;
                    }

                    vm.CustomerSearchBarText = string.Empty;

                    vm.SearchBarText = string.Empty;

                    NoDataLabel.Text = "Please Select any Customer.";

                    vm.IsVisibleWareHouse = true;

                    vm.ReloadCustomerGrid();
                }

                var orderColumn = orderGuidesDataGrid.Columns;
                if (orderColumn != null && orderColumn.Count > 0)
                {
                    if (DeviceInfo.Current.Idiom == DeviceIdiom.Desktop)
                    {
                        foreach (var cloumn in orderColumn)
                        {
                            cloumn.SizeMode = DataGridColumnSizeMode.Initial;
                        }
                    }
                }


                customerDataGrid.SelectionChanged += ItemDataGrid_SelectionChanged;

                vm.IsGridRefreshRequired = true;

                customerDataGrid.Commands.Add(new OrderGuideLMCustomerCommand());
                orderGuidesDataGrid.Commands.Add(new OrderGuideLMCustomerOGCommand());

                //Added for dynamic cart button
                vm.SetDynamicButton();
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, "OnAppearing", "");
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            try
            {
                customerDataGrid.SelectionChanged -= ItemDataGrid_SelectionChanged;
                customerDataGrid.Commands.Clear();

                orderGuidesDataGrid.Commands.Clear();
                if (vm.IsGridRefreshRequired)
                {
                    vm.SelectedCustomer = null;
                    if (vm.Customers != null)
                    {
                        vm.Customers.Clear();
                        vm.Customers = null;
                    }
                    if (vm.OrderGuides != null)
                    {
                        vm.OrderGuides.Clear();
                        vm.OrderGuides = null;
                    }

                    if (vm.OrderGuidesChecked != null)
                    {
                        vm.OrderGuidesChecked.Clear();
                        vm.OrderGuidesChecked = null;
                    }
                    if (vm.OrderGuideAddItemsChecked != null)
                    {
                        vm.OrderGuideAddItemsChecked.Clear();
                        vm.OrderGuideAddItemsChecked = null;
                    }

                    vm.oitemLoadMoreItem = false;

                    if (customerSearchDesktop != null)
                    {
                        customerSearchDesktop.SearchText = string.Empty;
                    }

                    if (customerSearchPhone != null)
                    {
                        customerSearchPhone.SearchText = string.Empty;
                    }

                    if (searchDesktop != null)
                    {
                        searchDesktop.SearchText = string.Empty;
                    }

                    if (searchBarBackDropOnPhone != null)
                    {
                        searchBarBackDropOnPhone.SearchText = string.Empty;
                    }

                    BindingContext = null;
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
    }
}
