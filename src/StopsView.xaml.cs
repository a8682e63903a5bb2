/*
 * Code-behind for a page that lists stops in a Telerik data grid and opens a delivery list for the
 * stop the user picks. The constructor creates the view model, makes it the binding context and
 * builds the grid columns from its property list. OnAppearing hooks the selection handler and adds
 * a grid command, and OnDisappearing removes both, so the pair must stay balanced. Selecting a row
 * runs sync checks and then navigates to DeliveryListView. A button panel with a backdrop, driven
 * by the view model's IsVisibleBackdrop flag, can open a stop-transfer popup, and that popup is
 * closed whenever the page is resized.
 */
using System.Reflection;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls.Xaml;
using CommunityToolkit.Maui.Behaviors;
using BelraTro.CustomControls;
using BelraTro.Models;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using BelraTro.PopUpPages;
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Views;

namespace BelraTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StopsView : MasterContentPage
    {
        StopsViewModel vm;
        DynamicGrid dynamicGrid;
        StopTransferPopup stopTransferPopup;
        /// <summary>
        /// Length in milliseconds of the backdrop fade and the button-panel slide.
        /// </summary>
        uint duration = 100;
        private double lastPanY = 0;
        /// <summary>
        /// Vertical offset the button panel slides to when it opens: 20 on Android and 60 on other
        /// platforms.
        /// </summary>
        double openY = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60;
        public StopsView()
        {
            InitializeComponent();
            dynamicGrid = new DynamicGrid();
            // The same instance backs the bindings and the vm field, so both share its state.
            BindingContext = vm = new StopsViewModel();
            // The backdrop starts hidden, so the first MoreButtons click opens the panel.
            vm.IsVisibleBackdrop = false;
            // Must run after vm is created, because the columns come from vm.GridPropertyList.
            DataGridInit();
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Closes an open transfer popup when the page size changes, for example on rotation.
            ClosePopupOnResize();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            try
            {
                // Subscribed here and removed in OnDisappearing, so returning to the page does not
                // stack handlers.
                itemDataGrid.SelectionChanged += ItemDataGrid_SelectionChanged;
                
                var dataColumns = itemDataGrid.Columns;
                // Column widths are fixed only on desktop; other idioms keep the size mode the
                // grid setup gave them.
                if (dataColumns != null && dataColumns.Count > 0 && DeviceInfo.Current.Idiom == DeviceIdiom.Desktop)
                {
                    foreach (var column in dataColumns)
                    {
                        column.SizeMode = DataGridColumnSizeMode.Fixed;
                    }
                }

                // Dispatching queues the reload instead of running it inside OnAppearing.
                Application.Current.Dispatcher.Dispatch(() => { vm.ReloadGrid(); });
                // Added on each appearance and cleared in OnDisappearing, so the grid holds one
                // LMStops at a time.
                itemDataGrid.Commands.Add(new LMStops());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            itemDataGrid.Commands.Clear();
            itemDataGrid.SelectionChanged -= ItemDataGrid_SelectionChanged;
        }
        private void DataGridInit()
        {
            try
            {
                // Throws if the page resources lack RowColorAlert; the exception is logged and the
                // grid keeps no row styling.
                dynamicGrid.SetGridColumn(itemDataGrid, vm.GridPropertyList, null, (DataGridStyleSelector)Resources["RowColorAlert"]);
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        private void ItemDataGrid_SelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            try
            {
                // Alerts and navigation are UI work, so the body runs through the dispatcher.
                Application.Current.Dispatcher.Dispatch(async () =>
                {
                    try
                    {
                    // Only the first added item counts; a deselection adds nothing, so griP is
                    // null and only the busy flag is reset.
                    var griP = e.AddedItems?.FirstOrDefault() as StopsGridProperty;
                    if (griP != null)
                    {
                        // Three checks run in order, and the first that fails shows an alert, runs
                        // DataSync and returns without navigating.
                        if (string.IsNullOrEmpty(griP.CustomerId))
                        {
                            await Application.Current.MainPage.DisplayAlert("", "New customer added. Please sync customer.", "Ok");
                            await vm.DataSync();
                            return;
                        }
                        // The false argument selects the product check; any count above zero
                        // blocks opening the stop.
                        if (vm.objRadius360XQuery.GetProductOrPriceLavelItemIsExist(griP.SalesOrderSupId, false) > 0)
                        {
                            await Application.Current.MainPage.DisplayAlert("", "New Product added. Please press Data sync.", "Ok");
                            await vm.DataSync();
                            return;
                        }

                        // The price-list check (true argument) is skipped for order type 2.
                        if (griP.OrdType != 2 && vm.objRadius360XQuery.GetProductOrPriceLavelItemIsExist(griP.SalesOrderSupId, true) > 0)
                        {
                            await Application.Current.MainPage.DisplayAlert("", "New PriceLists added. Please press Data sync.", "Ok");
                            await vm.DataSync();
                            return;
                        }
                        // The busy flag is set and a 100 ms delay follows before navigation
                        // starts.
                        IsActivityInProgres = true;
                        await Task.Delay(100);
                        // DeliveryListView gets the selected row under the key StopsOrder.
                        var param = new Dictionary<string, object> {
                            { "StopsOrder",griP  } };
                        await Shell.Current.GoToAsync(nameof(DeliveryListView), param);
                    }
                    // Reached after navigation or when no row was added, clearing the busy flag.
                    IsActivityInProgres = false;
                    }
                    catch (Exception ex)
                    {
                        IsActivityInProgres = false;
                        BaseViewModel.AppErrorLogs(ex, nameof(StopsView), nameof(ItemDataGrid_SelectionChanged), "");
                    }
                });
            }

            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, nameof(UnsentOrderView), MethodBase.GetCurrentMethod().Name, "");
            }
        }
        private async void MoreButtons_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Toggles the panel: opens it when hidden, otherwise closes it.
                if (!vm.IsVisibleBackdrop)
                {
                    await OpenToolbar();
                    return;
                }
                await CloseToolbar();
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, nameof(StopsView), MethodBase.GetCurrentMethod().Name, "");
            }
        }
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // A tap closes the panel only while the backdrop is showing.
                if (Backdrop.IsVisible)
                {
                    await CloseToolbar();
                }

            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, nameof(StopsView), MethodBase.GetCurrentMethod().Name, "");
            }
        }
        private async Task OpenToolbar()
        {
            try
            {
                // The backdrop is shown before the fade and slide, which run together; it only
                // takes input after both finish.
                vm.IsVisibleBackdrop = true;
                await Task.WhenAll(
                Backdrop.FadeTo(1, duration),
                ButtonsPopUp.TranslateTo(0, openY, duration, Easing.CubicIn)
            );
                Backdrop.InputTransparent = false;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, nameof(StopsView), MethodBase.GetCurrentMethod().Name, "");
            }
        }
        private async Task CloseToolbar()
        {
            // Hides the backdrop through the view-model flag alone, with no animation.
            vm.IsVisibleBackdrop = false;
        }
        private void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The button panel is dismissed before the popup appears.
                if (vm.IsVisibleBackdrop)
                {
                    vm.IsVisibleBackdrop = false;
                }
                // No popup opens for an empty stop list; otherwise a new one is created and stored
                // so a resize can close it.
                if (vm.StopList.Any())
                {
                    stopTransferPopup = new StopTransferPopup(vm);
                    this.ShowPopup(stopTransferPopup);
                }

            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        public void ClosePopupOnResize()
        {
            // Null before any popup has been shown, in which case nothing happens.
            stopTransferPopup?.CloseOnResize();
        }
    }
}
