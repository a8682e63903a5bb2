/*
 * Shows today's truck-loading orders in a Telerik data grid whose columns come from the view
 * model's property list. Appearing hooks the selection handler, fixes column widths on desktop,
 * loads drivers and queues a grid reload. Disappearing undoes the handler and the grid commands,
 * so the two methods must stay paired. Picking a row either asks the user to sync, when the row
 * has no customer id or the queries report new product or price-list items, or opens the details
 * page with the row passed as "TodayOrder". The buttons toggle a backdrop and open a transfer
 * popup, which is closed whenever the page is resized.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Devices;
using BelraTro.Models;
using BelraTro.PopUpPages;
using System.Reflection;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro;
public partial class TruckLoadingView : CustomControls.MasterContentPage
{
    TruckLoadingViewModel vm;
    DynamicGrid dynamicGrid;
    /// <summary>
    /// Holds the most recently opened transfer popup and stays null until the first one is shown.
    /// </summary>
    TransferPopup transferPopup;
    public TruckLoadingView()
	{
		InitializeComponent();
        // The grid helper and the view model must exist before DataGridInit runs, because it reads
        // vm.GridPropertyList.
        dynamicGrid=new DynamicGrid();
        BindingContext = vm = new TruckLoadingViewModel();
        DataGridInit();
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // This is subscribed on each appearance and removed in OnDisappearing, so a page shown
            // again gets only one handler.
            itemDataGrid.SelectionChanged += ItemDataGrid_SelectionChanged;
            var allColumn = itemDataGrid.Columns;
            if (allColumn != null && allColumn.Count > 0 && DeviceInfo.Current.Idiom == DeviceIdiom.Desktop)
            {
                foreach (var col in allColumn)
                {
                    // Columns get fixed widths only on desktop; other idioms keep the grid's own
                    // sizing.
                    col.SizeMode = DataGridColumnSizeMode.Fixed;
                }
            }
            vm.GetDriverLstAndSetDriverWithLoader();
            // The reload is queued on the dispatcher, so it runs after OnAppearing returns rather
            // than inside it.
            Application.Current.Dispatcher.Dispatch(() =>
            {
                vm.ReloadGrid();
            });
            // A new command instance is added on each appearance; the Clear in OnDisappearing
            // keeps them from piling up.
            itemDataGrid.Commands.Add(new LMTodaysOrderForDelivery());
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
    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        ClosePopupOnResize();   
    }
    // get datagrid of DynamicGrid class 
    private void DataGridInit()
    {
        try
        {
            dynamicGrid.SetGridColumn(itemDataGrid, vm.GridPropertyList, null, (DataGridStyleSelector)this.Resources["RowColorAlert"] );
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    /// <summary>  
    /// open row details page  
    /// <param name="sender" /> The <see cref="object" /> instance containing the event data.</param>
    /// <param name="e" /> The <see cref="EventArgs" /> instance containing the event data.</param>
    /// </summary>
    private void ItemDataGrid_SelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
    {
        try
        {
            // The async work runs inside a dispatched lambda. Its exceptions are handled by the
            // inner catch, because the outer catch has already returned by the time the lambda
            // runs.
            Application.Current.Dispatcher.Dispatch(async () =>
            {
              try
              {
                var rowdata = e.AddedItems?.FirstOrDefault();
                // A deselection, or a row of another type, skips straight to clearing the activity
                // flag.
                if (rowdata is TruckLoadingGridProperty objTLP)
                {
                    // Each sync check returns before navigation, so the user must sync and then
                    // select the row again.
                    if (string.IsNullOrEmpty(objTLP.CustomerId))// customerID will return null,if customer doesn't exit in customer DB table 
                    {
                        await Application.Current.MainPage.DisplayAlert("", "New customer added. Please sync customer.", "Ok");
                        await vm.DataSync();
                        return;
                    }
                    if (vm.objRadius360XQuery.GetProductOrPriceLavelItemIsExist(objTLP.SalesOrderSupId,false) > 0)
                    {
                        await Application.Current.MainPage.DisplayAlert("", "New Product added. Please press Data sync.", "Ok");
                        await vm.DataSync();
                        return ;
                    }
                    // Rows with order type 2 skip the price-list check; only the product check
                    // applies to them.
                    if(objTLP.OrdType!=2)
                        if (vm.objRadius360XQuery.GetProductOrPriceLavelItemIsExist(objTLP.SalesOrderSupId, true) > 0)
                        {
                            await Application.Current.MainPage.DisplayAlert("", "New PriceLists added. Please press Data sync.", "Ok");
                            await vm.DataSync();
                            return;
                        }
                    // The flag stays raised through the delay and navigation and is lowered once
                    // GoToAsync completes or throws.
                    IsActivityInProgres = true;
                    await Task.Delay(100);
                    Dictionary<string, object> param = new() { { "TodayOrder", objTLP } };
                    await Shell.Current.GoToAsync("TruckLoadingDetailsView", param);
                }
                IsActivityInProgres = false;
              }
              catch (Exception ex)
              {
                IsActivityInProgres = false;
                BaseViewModel.AppErrorLogs(ex, nameof(TruckLoadingView), nameof(ItemDataGrid_SelectionChanged), "");
              }
            });
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, nameof(UnsentOrderView), MethodBase.GetCurrentMethod().Name, "");
        }
    }
    private void Button_Clicked(object sender, EventArgs e)
    {
        try
        {
            vm.IsVisibleBackdrop = true; 
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        try
        {
            vm.IsVisibleBackdrop = false; 
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    private void Button_Clicked_1(object sender, EventArgs e)
    {
        try
        {
            // Without loader data the method stops after the alert. The alert is not awaited, so
            // it does not block the handler.
            if (!vm.RefreshLoaderData)
            {
                DisplayAlert("Alert", "Please map driver.", "Ok");
                return;
            }
            if (vm.IsVisibleBackdrop)
            {
                vm.IsVisibleBackdrop = false;
            }
            // The backdrop is hidden first, and a popup is created only when the list has rows; an
            // empty list leaves the earlier popup reference unchanged.
            if (vm.TruckLoadingList.Any())
            {
                transferPopup = new TransferPopup(vm);
                this.ShowPopup(transferPopup);
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    public void ClosePopupOnResize()
    {
        // This runs on every size allocation, so it must stay cheap and tolerate a popup that has
        // not been opened yet.
        if (transferPopup!=null)
        {
            transferPopup.CloseOnResize();
        }
    }		
}
