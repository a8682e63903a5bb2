using System.Collections.ObjectModel;
using System.Reflection;
using Microsoft.Maui.Layouts;
using BelraTro.CustomControls;
using BelraTro.Handlers;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro;

/// <summary>
/// Represents the Inventory view.
/// </summary>
public partial class InventoryView : MasterContentPage
{
    #region Private Members
    // Y coordinate of the opened toolbar per platform, animation duration is set in milliseconds
    private readonly uint duration = 100;
    /// <summary>
    /// The panel slides to a smaller offset on Android than on other platforms. Both animations run
    /// for duration milliseconds, which is 100 here.
    /// </summary>
    private readonly double openY =
        DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60;
    private InventoryViewModel vm;

    private DynamicGrid dynamicGrid;
    double lastPanY = 0;
    #endregion
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="InventoryView"/> class.
    /// </summary>
    public InventoryView()
    {
        try
        {
            InitializeComponent();

            dynamicGrid = new DynamicGrid();
            BindingContext = vm = new InventoryViewModel();

            // Initially set to landscape mode
            vm.IsVisibleLandscape = true;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "InventoryViewModel", MethodBase.GetCurrentMethod().Name, "");
        }
    }
    #endregion

    #region Protedted Method
    /// <summary>
    /// Handles the On Parent Set event.
    /// </summary>
    protected override void OnParentSet()
    {
        base.OnParentSet();
        try
        {
            if (Parent != null)
            {
                // Column setup is queued on the dispatcher rather than run inline, so it happens
                // after the page is attached. The short delay lets the busy indicator show before
                // the grid is built.
                Application.Current.Dispatcher.Dispatch(async () =>
                {
                    vm.IsActivityInProgres = true;
                    await Task.Delay(30);
                    DataGridInit();
                    // This is not in a finally block. If DataGridInit throws, it logs the error
                    // itself and returns, so the indicator is still reset.
                    vm.IsActivityInProgres = false;
                });
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }


    #endregion

    #region Events
    /// <summary>
    /// Handles the Size Changed event.
    /// </summary>
    private void OnSizeChanged(object sender, EventArgs e)
    {
        try
        {
            Thickness safeAreaInsets;
            bool isVisibleMoreBtn;
            bool isVisibleLandscape;
            ResponsiveUIHelper.AdjustLayout(out safeAreaInsets, out isVisibleMoreBtn, out isVisibleLandscape);

            vm.IsVisibleMoreBtn = isVisibleMoreBtn;
            vm.IsVisibleLandscape = isVisibleLandscape;
            // Sort buttons share the landscape flag, so they show and hide together with the
            // landscape layout.
            vm.IsVisibleSortup = isVisibleLandscape;
            vm.IsVisibleSortdown = isVisibleLandscape;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    /// <summary>
    /// Initializes the data grid columns.
    /// </summary>
    private void DataGridInit()
    {
        try
        {
            dynamicGrid.SetGridColumn(itemDataGrid, vm.GridPropertyList);
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "InventoryViewModel", MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Handles the More button Clicked event.
    /// </summary>
    /// <param name="sender">Sender object.</param>
    /// <param name="e">Event argument.</param>
    private async void MoreButtons_Clicked(object sender, EventArgs e)
    {
        try
        {
            // IsVisibleBackdrop serves as the open/closed state of the toolbar, so the same button
            // both opens and closes it.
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
            BaseViewModel.AppErrorLogs(ex, "InventoryViewModel", MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Method to open ToolBar(Animation)
    /// </summary>
    private async Task OpenToolbar()
    {
        try
        {
            // The backdrop is made visible before the animation so the fade is seen. It accepts
            // input only after both animations finish, so taps during the animation do not close
            // it halfway.
            vm.IsVisibleBackdrop = true;

            await Task.WhenAll(
                    Backdrop.FadeTo(1, duration),
                    // Open the pop up at based on the platform
                    ButtonsPopUp.TranslateTo(0, openY, duration, Easing.CubicIn)
                );

            // Enable User interaction.
            Backdrop.InputTransparent = false;


        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "InventoryViewModel", MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Handles the On Pan Update event.
    /// </summary>
    /// <param name="sender">Sender object.</param>
    /// <param name="e">Event argument.</param>
    private async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
    {
    }
    /// <summary>
    /// Handles the Taped Gesture Recognizer event.
    /// </summary>
    /// <param name="sender">Sender Object.</param>
    /// <param name="e">Event Argument.</param>
    private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        try
        {
            // Close the toolbar when user tap on the background.
            if (Backdrop.IsVisible)
            {
                await CloseToolbar();
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "InventoryViewModel", MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Handles the selection change event on Inventory combobox.
    /// </summary>
    /// <param name="sender">Sender object.</param>
    /// <param name="e">Event argument</param>
    private void Inventory_SelectionChanged(object sender, Telerik.Maui.Controls.ComboBoxSelectionChangedEventArgs e)
    { }
    #endregion

    #region Overridden Methods

    /// <summary>
    /// Method to Excecute when InventoryView appears
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // Subscribed on every appearance and removed in OnDisappearing, so the handler is
            // attached at most once while the page is visible.
            SizeChanged += OnSizeChanged;

            if (vm.IsGridRefreshRequired)
            {
                // The reference to the view model is kept in vm across disappearances, so the same
                // instance is bound again rather than a new one being created.
                if (BindingContext == null)
                {
                    BindingContext = vm;
                }

                // The search text is cleared before reloading so the fresh records are not
                // filtered by a query left over from the last visit.
                vm.SearchBarText = string.Empty;
                // Get and load records on appearing the page
                vm.GetInventory();
                vm.LoadData();
            }

            // Use fixed column widths on desktop.
            if (itemDataGrid.Columns is ObservableCollection<DataGridColumn> dataGridColumns &&
                dataGridColumns?.Count > 0 && DeviceInfo.Current.Idiom == DeviceIdiom.Desktop)
            {
                foreach (var column in dataGridColumns)
                {
                    column.SizeMode = DataGridColumnSizeMode.Fixed;
                }
            }

            // Set after the refresh check, so a page that was not torn down on its last
            // disappearance reloads on its next appearance, and every later appearance reloads
            // too.
            vm.IsGridRefreshRequired = true;

            // A command is added on each appearance. OnDisappearing clears the collection, so only
            // one instance is registered while the page is shown.
            itemDataGrid.Commands.Add(new Helpers.Commands.InventoryViewLMDCommand());           

        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Method to Excecute when InventoryView disappears
    /// </summary>
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        try
        {
            // Unsubscribe from SizeChanged event to avoid memory leaks
            SizeChanged -= OnSizeChanged;
            // Clears the command added in OnAppearing, so repeated appear/disappear cycles do not
            // stack command instances.
            itemDataGrid.Commands.Clear();
            // Teardown runs only when the flag is true. OnAppearing always sets it to true, so the
            // view model's lists and the binding are dropped each time the page leaves the screen.
            if (vm.IsGridRefreshRequired)
            {
                vm.InventorySiteId = null;
                vm.InventorySite = null;
                if (vm.InventoryList != null)
                {
                    vm.InventoryList.Clear();
                    vm.InventoryList = null;
                }
                if (vm.InventorySites != null)
                {
                    vm.InventorySites.Clear();
                    vm.InventorySites = null;
                }
                if (searchBar != null)
                {
                    searchBar.SearchText = string.Empty;
                }
                // Detaching the binding here is why OnAppearing restores BindingContext from vm
                // before it reloads.
                BindingContext = null;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    #endregion
}
