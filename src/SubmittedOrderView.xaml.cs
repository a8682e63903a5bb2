/*
 * Shows submitted orders in a Telerik data grid and opens a popup with the details of whichever
 * row is selected. The constructor creates the view model and a grid helper, then queues the
 * column setup on the UI dispatcher. OnAppearing and OnDisappearing are meant to run as a pair.
 * OnAppearing attaches the selection handler and a grid command, and OnDisappearing removes them.
 * The view model's IsGridRefreshRequired flag decides whether leaving the view drops the order
 * list and binding context, and whether returning restores them.
 */
using System.Reflection;
using BelraTro.PopUpPages;
using BelraTro.Helpers.Commands;
using BelraTro.Views;
using CommunityToolkit.Maui.Views;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using static BelraTro.BaseViewModel;
namespace BelraTro;

public partial class SubmittedOrderView : ContentView
{
    /// <summary>
    /// The popup receives this same view model instance, so the selection and details set in it are
    /// shared between the grid and the popup.
    /// </summary>
    SubmittedOrderViewModel vm;
    SubmittedOrderPopup submittedOrderPopup;
    DynamicGrid dynamicGrid;

    /// <summary>
    /// Resolved on the first OnAppearing from three levels of Parent. If that ancestor is not an
    /// OrdersView, the cast throws and the exception is logged.
    /// </summary>
    OrdersView parentView;
    public SubmittedOrderView()
    {
        InitializeComponent();
        try
        {
            dynamicGrid = new DynamicGrid();
            BindingContext = vm = new SubmittedOrderViewModel();
            // The work is queued on the UI thread, so the columns are built after the constructor
            // returns rather than inside it.
            Application.Current.Dispatcher.Dispatch(async () =>
            {
                DataGridInit();
            });
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(SubmittedOrderView), "Constructor");
        }
    }

    protected override void OnParentSet()
    {
        base.OnParentSet();
        try
        {        
            if(Parent != null)
            {
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    void DataGridInit()
    {
        try
        {
            // Columns come from vm.GridPropertyList. The style selector is looked up by key in the
            // application resources, and a missing key throws into the catch below.
            dynamicGrid.SetGridColumn(itemDataGrid, vm.GridPropertyList, null, (DataGridStyleSelector)Application.Current.Resources["MyStyleSelector"]);
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    async void ItemDataGrid_SelectionChanged(object sender, Telerik.Maui.Controls.Compatibility.DataGrid.DataGridSelectionChangedEventArgs e)
    {
        var height = this.Height;
        var width = this.Width;
        try
        {
            // Only the first newly added item counts. A change that only removes a selection
            // leaves AddedItems empty and does nothing.
            if (e.AddedItems?.FirstOrDefault() is SubOrderGridProperty lm)
            {
                vm.SelectedOrder = lm;
                // The details list and the no-data flag are reset before the popup opens, so it
                // starts from an empty list rather than the previous order's rows.
                vm.SubmittedOrderDetails = new List<SubOrderPopupGridProperty>();
                vm.IsVisibleNoDataOnSubmittedOrderPopup = false;
                var AppMainPage = Shell.Current;
                parentView.submittedOrderView = null;
                submittedOrderPopup = new SubmittedOrderPopup(vm);
                await AppMainPage.ShowPopupAsync(submittedOrderPopup);
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    public void OnAppearing()
    {
        try
        {
            if(parentView == null)
            {
                parentView = (OrdersView)Parent.Parent.Parent;
            }
            parentView.IsActivityInProgres = true;

            Task.Delay(30);

            // Removing before adding keeps exactly one subscription even if OnAppearing runs twice
            // without an OnDisappearing in between.
            itemDataGrid.SelectionChanged -= ItemDataGrid_SelectionChanged;
            itemDataGrid.SelectionChanged += ItemDataGrid_SelectionChanged;
            var dataGridcolumns = itemDataGrid.Columns;
            if (dataGridcolumns != null && dataGridcolumns.Count > 0 && DeviceInfo.Current.Idiom == DeviceIdiom.Desktop)
            {
                foreach (var column in dataGridcolumns)
                {
                    column.SizeMode = DataGridColumnSizeMode.Fill;
                }
            }
            // When the flag is set, the previous OnDisappearing cleared the list and the binding
            // context, so both are restored and the data is reloaded.
            if (vm.IsGridRefreshRequired)
            {
                if (BindingContext == null)
                {
                    BindingContext = vm;
                }
                vm.SearchBarText = string.Empty;
                vm.SetSalesRepAddminUser();
            }
            // Setting the flag here makes the next OnDisappearing release the list and the
            // bindings.
            vm.IsGridRefreshRequired = true;
            itemDataGrid.Commands.Add(new SubmittedOrderViewLMDCommand());
            parentView.IsActivityInProgres = false;
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    public void OnDisappearing()
    {
        try
        {
            itemDataGrid.SelectionChanged -= ItemDataGrid_SelectionChanged;
            itemDataGrid.Commands.Clear();
            if (vm.IsGridRefreshRequired)
            {
                if (vm.SubmittedOrderList != null)
                {
                    vm.SubmittedOrderList.Clear();
                    vm.SubmittedOrderList = null;
                }
                if(searchBar != null)
                {
                    searchBar.SearchText = string.Empty;
                }
                
                // Clearing the binding context detaches the grid and the search bar from the view
                // model until OnAppearing sets it again.
                BindingContext = null;
            }
          

        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }
    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        // Any resize of this view closes a popup that was opened from it.
        if(submittedOrderPopup != null)
        {
            submittedOrderPopup.CloseOnResize();
        }
    }
}
