/*
 * Code-behind for a MAUI page that shows customer accounts in a Telerik data grid, with optional
 * advanced filters and a toolbar popup that slides in over a backdrop. The constructor creates the
 * view model and grid helper, and OnParentSet builds the grid columns on the dispatcher.
 * OnAppearing wires the grid, size and filter handlers, and OnDisappearing unwires them; when
 * vm.IsGridRefreshRequired is set, it also resets the view and drops the BindingContext, which the
 * next OnAppearing restores. The filter handlers keep the phone or desktop filter control,
 * vm.AfterApplyFilters and the grid's CustomerAccountViewLMDCommand in step. The command is
 * cleared when filters are applied and re-added when they are removed.
 */
using System.Reflection;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Devices;
using BelraTro.Models;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using BelraTro.CustomControls;
using Microsoft.Maui.Controls.Xaml;
using Telerik.Maui.Controls.Compatibility;
using System.Collections.ObjectModel;
using BelraTro.Handlers;
using static BelraTro.Radius360XGlobal;
namespace BelraTro;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CustomerAccountView : MasterContentPage
{
    /// <summary>
    /// Created once in the constructor and kept for the page's life, so its state survives the
    /// BindingContext being set to null in OnDisappearing.
    /// </summary>
    CustomerAccountViewModel vm;
    double lastPanY;
    /// <summary>
    /// Length in milliseconds of the backdrop fade and the popup slide in OpenToolbar.
    /// </summary>
    uint duration = 100;
    DynamicGrid dynamicGrid;
    /// <summary>
    /// Vertical position the toolbar popup slides to when opened: 20 on Android, 60 on other
    /// platforms.
    /// </summary>
    double openY = Device.RuntimePlatform == Device.Android ? 20 : 60;

    public CustomerAccountView()
    {
        try
        {
            InitializeComponent();
            dynamicGrid = new DynamicGrid();
            vm = new CustomerAccountViewModel();
            BindingContext = vm;
            // The backdrop starts hidden, so the first MoreButtons_Clicked opens the toolbar
            // rather than closing it.
            vm.IsVisibleBackdrop = false;
        }
        catch (Exception ex)
        {
            // Construction errors are logged and not rethrown, so the page can exist with vm or
            // dynamicGrid left null.
            BaseViewModel.AppErrorLogs(ex, nameof(CustomerAccountView), MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    protected override void OnParentSet()
    {
        base.OnParentSet();
        try
        {
            if (Parent != null)
            {
                // Column setup runs later on the UI dispatcher, with the activity flag raised
                // around it. If Application.Current is null, the columns are not built here.
                Application.Current?.Dispatcher.Dispatch(async () =>
                {
                    vm.IsActivityInProgres = true;
                    await Task.Delay(30);
                    DataGridInit(itemDataGrid);
                    vm.IsActivityInProgres = false;
                });
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    public void DataGridInit(RadDataGrid itemDataGrid)
    {
        try
        {
            // Columns come from vm.GridPropertyList, and the two trailing arguments are passed as
            // their type defaults.
            dynamicGrid.SetGridColumn(itemDataGrid, vm.GridPropertyList, default, default);
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        try
        {
            // Any size allocation, including rotation or a window resize, asks the view model to
            // close open popups.
            vm.ClosePopupOnResize();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // Paired with the removal in OnDisappearing, so repeated appearances do not stack
            // SizeChanged handlers.
            SizeChanged += OnSizeChanged;
            if (vm.GriP != null)
            {
                // Restores the row held in vm.GriP as the grid selection when the page is shown
                // again.
                itemDataGrid.SelectedItem = vm.GriP;
            }

            itemDataGrid.SelectionChanged += vm.ItemDataGrid_SelectionChanged;
            var columns = itemDataGrid.Columns;
            // Only on desktop, every existing column is switched to fixed width. Phones and
            // tablets keep their configured size mode.
            if (columns != null && columns.Count > 0 && DeviceInfo.Current.Idiom == DeviceIdiom.Desktop)
            {
                foreach (var column in columns)
                {
                    column.SizeMode = DataGridColumnSizeMode.Fixed;
                }
            }

            if (vm.IsGridRefreshRequired)
            {
                // OnDisappearing sets BindingContext to null on the refresh path, so it is rebound
                // here along with the filter controls before the grid reloads.
                if (BindingContext == null)
                {
                    BindingContext = vm;
                    if (vm.IsAdvanceFilterEnabledFromClientOption)
                    {
                        advanceFitler.BindingContext = vm;
                        advanceFilterMobile.BindingContext = vm;
                        appliedFilterView.BindingContext = vm;
                    }
                }
                vm.SearchBarText = string.Empty;
                vm.ReloadGrid();
            }
            vm.IsVisibleAddCustomer = IsAllow(ClientOptionEnum.IS_ALLOW_ADD_CUSTOMER);
            // Set on every appearance, so the next OnDisappearing takes the reset path unless the
            // flag is cleared before then.
            vm.IsGridRefreshRequired = true;
            // Added on each appearance and removed by Commands.Clear in OnDisappearing.
            itemDataGrid.Commands.Add(new CustomerAccountViewLMDCommand());
            if (vm.IsAdvanceFilterEnabledFromClientOption)
            {
                // Phones use advanceFilterMobile and other idioms use advanceFitler.
                // OnDisappearing makes the same choice, so each subscription is removed from the
                // control it was added to.
                if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
                {
                    advanceFilterMobile.FiltersApplied += CustomFilterControl_FiltersApplied;
                }
                else
                {
                    advanceFitler.FiltersApplied += CustomFilterControl_FiltersApplied;
                }
                appliedFilterView.RemoveFilterClicked += RemoveAFilter;
                appliedFilterView.AfterApplyViewClearAllClicked += AfterApplyClearAll;
                // Closes whichever filter panel was left open and re-enables the filter button, so
                // the page does not reopen with a panel showing.
                if (vm.IsAdvanceFilter)
                {
                    vm.IsAdvanceFilter = false;
                    vm.IsAdvanceFilterOffBtn = false;
                    vm.IsAllowAdvanceFilter = true;
                }
                else if (vm.IsAdvanceFilterPhoneView)
                {
                    vm.IsAdvanceFilterPhoneView = false;
                    vm.IsAllowAdvanceFilter = true;
                }
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        try
        {
            if (vm.IsAdvanceFilterEnabledFromClientOption)
            {
                if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
                {
                    advanceFilterMobile.FiltersApplied -= CustomFilterControl_FiltersApplied;
                }
                else
                {
                    advanceFitler.FiltersApplied -= CustomFilterControl_FiltersApplied;
                }
                appliedFilterView.RemoveFilterClicked -= RemoveAFilter;
                appliedFilterView.AfterApplyViewClearAllClicked -= AfterApplyClearAll;
                if (vm.IsAdvanceFilter)
                {
                    vm.IsAdvanceFilter = false;
                    vm.IsAdvanceFilterOffBtn = false;
                    vm.IsAllowAdvanceFilter = true;
                }
                else if (vm.IsAdvanceFilterPhoneView)
                {
                    vm.IsAdvanceFilterPhoneView = false;
                    vm.IsAllowAdvanceFilter = true;
                }
            }
            SizeChanged -= OnSizeChanged;
            itemDataGrid.SelectionChanged -= vm.ItemDataGrid_SelectionChanged;
            // Clears every grid command, including ones re-added by the filter handlers.
            itemDataGrid.Commands.Clear();
            // Reset path: clears the search, the applied filter chips and the filter selections so
            // the next visit starts fresh.
            if (vm.IsGridRefreshRequired)
            {
                vm.ResetView();
                vm.AfterApplyFilters.Clear();
                if (searchEntryDesktop != null)
                {
                    searchEntryDesktop.SearchText = string.Empty;
                }
                if (searchEntryPhone != null)
                {
                    searchEntryPhone.SearchText = string.Empty;
                }
                if (vm.IsAdvanceFilterEnabledFromClientOption)
                {
                    if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
                    {
                        advanceFilterMobile.RemoveAllFilter();
                    }
                    else
                    {
                        advanceFitler.RemoveAllFilter();
                    }
                    if (vm.IsAdvanceFilterAfterApply)
                    {
                        vm.IsAdvanceFilterAfterApply = false;
                        vm.IsAdvanceFilterOffBtn = false;
                        vm.IsAllowAdvanceFilter = true;
                    }
                    // The desktop control's expander is collapsed here on every idiom.
                    advanceFitler.CollapseCustomFieldExpander();
                }
                // Detaches bindings while the page is hidden. OnAppearing rebinds vm when the
                // refresh flag is set.
                BindingContext = null;
            }
            // When the view is kept but no filters remain applied, the desktop control's
            // selections are still cleared so they don't show on return.
            if (vm.AfterApplyFilters.Count < 1 && !vm.IsGridRefreshRequired && vm.IsAdvanceFilterEnabledFromClientOption)
            {
                advanceFitler.RemoveAllFilter();
                advanceFitler.CollapseCustomFieldExpander();
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    /// <summary>
    /// This method is for open 'more buttons' when screen resies in Mobile
    /// </summary>
    async void MoreButtons_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Toggles the popup, using vm.IsVisibleBackdrop as the open or closed state.
            if (!vm.IsVisibleBackdrop)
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
            BaseViewModel.AppErrorLogs(ex, nameof(CustomerAccountView), MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }
    async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        try
        {
            // A tap on the backdrop only closes the toolbar and does nothing if it is already
            // hidden.
            if (vm.IsVisibleBackdrop)
            {
                await CloseToolbar();
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(CustomerAccountView), MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }
    private async Task OpenToolbar()
    {
        try
        {
            vm.IsVisibleBackdrop = true;
            // The fade and slide run at the same time. The backdrop starts taking input only after
            // both finish, so taps during the animation pass through.
            await Task.WhenAll(Backdrop.FadeTo(1, duration), ButtonsPopUp.TranslateTo(0, openY, duration, Easing.CubicIn));
            Backdrop.InputTransparent = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(CustomerAccountView), MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    private void OnSizeChanged(object sender, EventArgs e)
    {
        try
        {
            // Recomputes the responsive layout. The popup padding it returns is not applied here.
            ResponsiveUIHelper.AdjustLayout(out Thickness buttonsPopUpPadding, out bool isVisibleMoreBtn, out bool isVisibleLandscape);
            vm.IsVisibleMoreBtn = isVisibleMoreBtn;
            vm.IsVisibleLandscape = isVisibleLandscape;
            // Marks the toolbar hidden after a size change without running the close animation.
            vm.IsVisibleBackdrop = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    private void CustomFilterControl_FiltersApplied(object sender, ObservableCollection<ChipsetModel> selectedFilters)
    {
        // A non-empty selection replaces the applied chips, removes the grid command while filters
        // are active and applies the new set.
        if (selectedFilters != null && selectedFilters.Count > 0)
        {
            if (vm.AfterApplyFilters != null)
            {
                vm.AfterApplyFilters.Clear();
            }
            itemDataGrid.Commands.Clear();
            vm.AdvanceFilterOff();
            vm.ShowAndApplySelectedFilter(selectedFilters);
            vm.AdvanceFilterAfterApply();
        }
        else if (vm.AfterApplyFilters != null && vm.AfterApplyFilters.Count() > 0 && selectedFilters.Count() == 0)
        {
            vm.AdvanceFilterOff();
            vm.ClearAll();
            vm.ReloadGrid();
            itemDataGrid.Commands.Add(new CustomerAccountViewLMDCommand());
            ShowToast("Please select some filters to apply.");
        }
        else
        {
            // Nothing was applied and nothing is selected, so only the prompt is shown.
            ShowToast("Please select some filters to apply.");
        }
    }

    /// <summary>
    /// Removes the chip from the idiom's filter control and from the view model. When the last chip
    /// goes, the grid command is restored and the applied-filter state is cleared.
    /// </summary>
    private void RemoveAFilter(object sender, ChipsetModel selectedFilterToRemove)
    {
        if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
        {
            advanceFilterMobile.RemoveAFilter(selectedFilterToRemove);
        }
        else
        {
            advanceFitler.RemoveAFilter(selectedFilterToRemove);
        }
        vm.RemoveAFilter(selectedFilterToRemove);
        if (vm.AfterApplyFilters.Count() == 0)
        {
            itemDataGrid.Commands.Add(new CustomerAccountViewLMDCommand());
            vm.IsAdvanceFilterAfterApply = false;
        }
    }

    private void AfterApplyClearAll(object sender, EventArgs e)
    {
        // Clears the chips first, then the control's selections, then reloads the unfiltered grid
        // and restores the command.
        vm.AfterApplyFilters.Clear();
        if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
        {
            advanceFilterMobile.RemoveAllFilter();
        }
        else
        {
            advanceFitler.RemoveAllFilter();
        }
        vm.ReloadGrid();
        itemDataGrid.Commands.Add(new CustomerAccountViewLMDCommand());
    }
}
