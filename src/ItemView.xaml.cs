/*
 * Runs an item list page: a data grid bound to an ItemsViewModel, a toolbar of extra buttons that
 * slides up over a backdrop, an inventory site picker, and optional advanced filter controls. The
 * constructor creates the view model and builds the grid columns from it. OnAppearing attaches the
 * grid and filter handlers and, when vm.IsGridRefreshRequired is set, reloads filters and
 * inventory. OnDisappearing detaches those handlers and, under the same flag, clears view model
 * state and drops the binding context. vm.IsVisibleBackdrop is the shared open flag for the
 * toolbar, which the more button, backdrop taps and pans toggle through OpenToolbar and
 * CloseToolbar.
 */
using CommunityToolkit.Maui.Views;
using BelraTro.Handlers;
using BelraTro.Models;
using BelraTro.PopUpPages;
using BelraTro.ViewModels;
using System.Collections.ObjectModel;
using System.Reflection;

namespace BelraTro;

public partial class ItemView : CustomControls.MasterContentPage
{
    #region Private members   declaration  
    /// <summary>
    /// Kept in a field so OnAppearing can restore the binding context after OnDisappearing sets it
    /// to null.
    /// </summary>
    ItemsViewModel vm;
    /// <summary>
    /// Length in milliseconds of the toolbar's fade and slide animations.
    /// </summary>
    uint duration = 100;
    /// <summary>
    /// Last TotalY seen while a pan is running; the Completed branch decides open or close from
    /// this value.
    /// </summary>
    private double lastPanY;

    /// <summary>
    /// TranslationY of the toolbar when fully open: 20 on Android and 60 on other platforms. Drags
    /// are added to this offset.
    /// </summary>
    double openY = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60;

    bool isGridLoaded = false;
    DynamicGrid dynamicGrid;
    #endregion

    #region Constructor                               
    public ItemView()
    {
        try
        {
            InitializeComponent();
            dynamicGrid = new DynamicGrid();
            BindingContext = vm = new ItemsViewModel();
            vm.IsAllowAdvanceFilter = Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_AdvanceFilter);
            // Runs after vm is assigned because the columns come from vm.GridPropertyList.
            DataGridInit();
        }
        catch (Exception ex)
        {
            // Construction errors are logged and not rethrown, so the page is still created.
            BaseViewModel.AppErrorLogs(ex, nameof(ItemView), MethodBase.GetCurrentMethod().Name, "");
        }
    }
    #endregion

    #region Events
    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        // On phones the advanced filter panel takes the width of firstGrid; on other idioms it is
        // fixed at 350 with a right margin of 10.
        if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
        {
            advanceFitler.WidthRequest = firstGrid.Width;
        }
        else
        {
            advanceFitler.WidthRequest = 350;
            advanceFitler.Margin = new Thickness(0, 0, 10, 0);
        }
        // Each resize also asks the view model to close any popup it has open.
        vm.ClosePopupOnResize();
    }

    private void OnSizeChanged(object sender, EventArgs e)
    {
        try
        {
            // The margin result is not used; only the visibility of the more button and the sort
            // arrows is applied.
            ResponsiveUIHelper.AdjustLayout(out Thickness buttonsPopUpMargin, out bool isVisibleMoreBtn, out bool isVisibleSortArrow);
            vm.IsVisibleMoreBtn = isVisibleMoreBtn;
            vm.IsVisibleSortup = isVisibleSortArrow;
            vm.IsVisibleSortdown = isVisibleSortArrow;
            // Only the flag is reset here; the toolbar and backdrop are not animated closed.
            vm.IsVisibleBackdrop = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    void DataGridInit()
    {
        try
        {
            dynamicGrid.SetGridColumn(itemDataGrid, vm.GridPropertyList);
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    void entry_Focused(object sender, FocusEventArgs e)
    {
        try
        {
            var source = (Entry)sender;
            var obj = source.BindingContext;
            // Applies only to entries bound to a GridProperty whose text is not empty.
            if (obj is GridProperty && !string.IsNullOrEmpty(source.Text))
            {
                // Only a zero placeholder such as " 0.00" or "0.00" is cleared on focus; other
                // values such as "10.00" are kept.
                if (source.Text == " 0.00" || source.Text.Trim() == "0.00")
                {
                    source.Text = string.Empty;
                }
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    async void MoreButtons_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Acts as a toggle, choosing open or close from the shared backdrop flag.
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
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        try
        {
            // A tap does nothing unless the toolbar is open.
            if (vm.IsVisibleBackdrop == true)
            {
                await CloseToolbar();
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
    {
        try
        {
            if (e.StatusType == GestureStatus.Running)
            {
                this.lastPanY = e.TotalY;
                // Only downward drags move the toolbar. For example, on Android a 50 drag gives
                // TranslationY 20 + 50 = 70. An upward drag leaves the toolbar in place but still
                // updates lastPanY.
                if (e.TotalY > 0)
                {
                    ButtonsPopUp.TranslationY = this.openY + e.TotalY;
                }
            }
            else if (e.StatusType == GestureStatus.Completed)
            {
                // A final drag offset below 110, including a short or upward drag, reopens the
                // toolbar; a longer downward drag closes it.
                if (this.lastPanY < 110)
                {
                    // For example, a 50 drag on release is below 110, so the toolbar animates back
                    // to openY.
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
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    async Task OpenToolbar()
    {
        try
        {
            // The flags are set before the animation so the backdrop is shown while it fades in.
            vm.IsDropDownClosePhFilter = false;
            vm.IsVisibleBackdrop = true;
            await Task.WhenAll(
                    Backdrop.FadeTo(1, duration),
                    ButtonsPopUp.TranslateTo(0, openY, duration, Easing.CubicIn));
            // The backdrop starts taking touches only after the fade and slide have finished.
            Backdrop.InputTransparent = false;

        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    async Task CloseToolbar()
    {
        try
        {
            // Height + 120 places the toolbar below the bottom edge of the page.
            await Task.WhenAll(
                Backdrop.FadeTo(0, duration),
                ButtonsPopUp.TranslateTo(0, this.Height + 120, duration, Easing.CubicIn));
            // The flags change only after the animation ends, so a toggle during the close still
            // sees the toolbar as open.
            vm.IsVisibleBackdrop = false;
            Backdrop.InputTransparent = true;
            vm.IsDropDownClosePhFilter = true;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    private void ItemDataGrid_SelectionChanged(object sender, Telerik.Maui.Controls.Compatibility.DataGrid.DataGridSelectionChangedEventArgs e)
    {
        try
        {
            // Only the first added item counts, and only if it is an ItemGridProperty. Deselection
            // events add nothing and are ignored.
            if (e.AddedItems?.FirstOrDefault() is ItemGridProperty selectedItem)
            {
                vm.SelectedItem = selectedItem;
                vm.ProductDet = selectedItem.Name;
                // The view model's selected item and product name are set first, because the popup
                // is handed the same view model.
                this.ShowPopup(new ItemsGridPopUp(vm));
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    void Inventory_SelectionChanged(object sender, Telerik.Maui.Controls.ComboBoxSelectionChangedEventArgs e)
    {
        try
        {
            var rc = (Telerik.Maui.Controls.RadComboBox)sender;
            // Changes from a hidden combo box, or a selection that is not an InventorySite, are
            // ignored.
            if (rc.IsVisible)
            {
                var dbItem = rc.SelectedItem as InventorySite;
                if (dbItem != null)
                {
                    // IsSelectionChanged is true only while InventorySite is assigned, so anything
                    // the setter triggers sees it set.
                    vm.IsSelectionChanged = true;
                    vm.InventorySite = dbItem;
                    vm.IsSelectionChanged = false;
                }
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    protected override async void OnAppearing()
    {
        try
        {
            // Attached on every appearance and detached in OnDisappearing, so handlers do not pile
            // up across visits.
            itemDataGrid.SelectionChanged += ItemDataGrid_SelectionChanged;
            var idiom = DeviceInfo.Current.Idiom;
            var orientation = DeviceDisplay.Current.MainDisplayInfo.Orientation;

            // Subscribe to the event
            if (vm.IsAdvanceFilterEnabledFromClientOption == true)
            {
                advanceFitler.FiltersApplied += CustomFilterControl_FiltersApplied;
                appliedFilterView.RemoveFilterClicked += RemoveAFilter;
                appliedFilterView.AfterApplyViewClearAllClicked += AfterApplyClearAll;
            }

            base.OnAppearing();

            var dataColumn = itemDataGrid.Columns;
            if (dataColumn != null && dataColumn.Count > 0)
            {
                // On desktop every column is switched to fill mode.
                if (DeviceInfo.Current.Idiom == DeviceIdiom.Desktop)
                {
                    foreach (var column in dataColumn)
                    {
                        column.SizeMode = Telerik.Maui.Controls.Compatibility.DataGrid.DataGridColumnSizeMode.Fill;
                    }
                }
            }
            if (vm.IsGridRefreshRequired)
            {
                // OnDisappearing can set the binding context to null, so it is restored from the
                // kept view model.
                if (BindingContext == null)
                {
                    BindingContext = vm;
                }

                vm.IsActivityInProgres = true;
                // The short delay lets the UI pick up the busy flag before the filter and
                // inventory load starts.
                await Task.Delay(30);
                vm.SearchBarText = string.Empty;
                vm.GetFilterAndInventory();
                vm.IsActivityInProgres = false;
                if (vm.IsAdvanceFilterEnabledFromClientOption)
                {
                    if (vm.AdvanceCustomFieldList == null || vm.AdvanceCustomFieldList.Any() == false)
                    {
                        // The custom field list is loaded in the background without being awaited,
                        // and only when it is missing or empty.
                        Task.Run(() => { vm.GetCustomFieldFilterList(); });
                    }
                }
            }
            vm.IsVisibleBackdrop = false;

            // Desktops and landscape tablets use the landscape layout and hide the more button.
            // Other cases set only the landscape flag and leave moreBtn as it is.
            if (idiom == DeviceIdiom.Desktop)
            {
                vm.IsVisibleLandscape = true;
                moreBtn.IsVisible = false;
            }
            else if (idiom == DeviceIdiom.Tablet && orientation == DisplayOrientation.Landscape)
            {
                vm.IsVisibleLandscape = true;
                moreBtn.IsVisible = false;
            }
            else
            {
                vm.IsVisibleLandscape = false;
            }

            // Set again on every appearance, so the next OnDisappearing does the full reset unless
            // something clears the flag first.
            vm.IsGridRefreshRequired = true;
            // A new load-more command is added on each appearance; OnDisappearing clears the
            // commands so they do not accumulate.
            itemDataGrid.Commands.Add(new ItemViewLoadMoreDataCommand());
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, nameof(OnAppearing), "");
        }
    }

    private void CustomFilterControl_FiltersApplied(object sender, ObservableCollection<ChipsetModel> selectedFilters)
    {
        if (selectedFilters != null && selectedFilters.Count > 0)
        {
            // Previously applied chips are cleared before the new selection is shown and applied.
            if (vm.AfterApplyFilters != null)
            {
                vm.AfterApplyFilters.Clear();
            }
            vm.ShowAndApplySelectedFilter(selectedFilters);//For send 0 as offset.
            vm.AdvanceFilterAfterApply();

        }
        else
        {
            // An empty selection after filters were applied clears every filter and match, then
            // reloads the unfiltered grid. Otherwise only the prompt is shown.
            if (vm.AfterApplyFilters != null && vm.AfterApplyFilters.Count() > 0 && selectedFilters.Count() == 0)
            {
                vm.IsVisibleNoData = false;
                vm.ClearAll();
                if (vm.MatchingIds != null)
                {
                    vm.MatchingIds.Clear();
                }
                vm.ReloadGrid();
                Radius360XGlobal.ShowToast("Please select some filters to apply.");
            }
            else
            {
                Radius360XGlobal.ShowToast("Please select some filters to apply.");
            }
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        try
        {
            // The advanced filter flags are reset on every disappearance, whether or not a refresh
            // is required.
            vm.IsAdvanceFilter = false;
            vm.IsAdvanceFilterAfterApply = false;
            vm.IsAllowAdvanceFilter = true;
            vm.AfterApplyFilters.Clear();
            if (vm.IsAdvanceFilterEnabledFromClientOption)
            {
                advanceFitler.FiltersApplied -= CustomFilterControl_FiltersApplied;
                advanceFitler.RemoveAllFilter();
                appliedFilterView.RemoveFilterClicked -= RemoveAFilter;
                appliedFilterView.AfterApplyViewClearAllClicked -= AfterApplyClearAll;

            }
            // The selection handler and load-more commands are removed to match what OnAppearing
            // adds.
            itemDataGrid.SelectionChanged -= ItemDataGrid_SelectionChanged;
            itemDataGrid.Commands.Clear();
            // When IsGridRefreshRequired is false, the grid data, search text and binding context
            // are kept, so the page shows its old state when it returns.
            if (vm.IsGridRefreshRequired)
            {
                if (vm.ItemListNew != null)
                {
                    vm.ItemListNew.Clear();
                    vm.ItemListNew = null;
                }
                vm.GridFilterList = null;
                vm.InventorySites = null;
                vm.InventorySite = null;
                if (searchBar != null)
                {
                    searchBar.SearchText = string.Empty;
                }
                vm.IsVisibleSearchFilter = false;
                vm.IsAdvanceFilter = false;
                vm.IsAdvanceFilterAfterApply = false;
                vm.IsAllowAdvanceFilter = true;
                vm.IsAdvanceFilterOffBtn = false;
                searchFilter.ResetView();
                if (vm.MatchingIds != null)
                {
                    vm.MatchingIds.Clear();
                }
                advanceFitler.RemoveAllFilter();
                vm.AfterApplyFilters.Clear();
                vm.advFilterApplied = false;
                // Nulling the binding context detaches the UI from the view model until
                // OnAppearing sets it back.
                BindingContext = null;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    private void RemoveAFilter(object sender, ChipsetModel selectedFilterToRemove)
    {
        // The chip is removed from both the filter control and the view model so the two lists
        // stay in step.
        advanceFitler.RemoveAFilter(selectedFilterToRemove);
        vm.RemoveAFilter(selectedFilterToRemove);

        // Once the last applied filter is removed, the after-apply state is turned off.
        if (vm.AfterApplyFilters.Count() == 0)
        {
            vm.IsAdvanceFilterAfterApply = false;
        }
    }

    private void AfterApplyClearAll(object sender, EventArgs e)
    {
        vm.IsVisibleNoData = false;
        vm.AfterApplyFilters.Clear();
        vm.MatchingIds.Clear();
        vm.advFilterApplied = false;
        advanceFitler.RemoveAllFilter();
        // The grid reloads only after the applied filters, matches and the filter control have all
        // been cleared, so it shows the unfiltered list.
        vm.ReloadGrid();
    }
    #endregion
}
