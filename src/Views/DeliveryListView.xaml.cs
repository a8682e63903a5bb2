/*
 * Code-behind for a delivery list page. The constructor builds the view, adds an LMDeliveryList
 * command to the grid, creates the view model, hides the backdrop and sets up the grid columns.
 * OnAppearing queues a grid reload. The step-quantity entry handlers keep StepQty in step with the
 * text. The button and tap handlers switch the backdrop and price-list popup flags on the view
 * model.
 */
using Newtonsoft.Json;
using System.Reflection;
using BelraTro.CustomControls;
using BelraTro.ViewModels;
using Telerik.Maui.Controls;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DeliveryListView : MasterContentPage
{
    DeliveryListViewModel vm;
    public DeliveryListView()
    {
        InitializeComponent();
        itemDataGrid.Commands.Add(new LMDeliveryList());
        // The view model has to be assigned here, before IsVisibleBackdrop and DataGridInit,
        // because both read vm.
        BindingContext = vm = new DeliveryListViewModel();



        vm.IsVisibleBackdrop = false;
        DataGridInit();

    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            Application.Current.Dispatcher.Dispatch(async () =>
            {
                // The reload is queued on the dispatcher with a 5 ms delay, so it runs after
                // OnAppearing has returned rather than inside it.
                await Task.Delay(5);
                vm.ReloadGrid();

            });
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }

    }
    private void DataGridInit()
    {
        try
        {
            // The row style selector comes from the page resources under "RowColorAlert". A
            // missing key or a wrong type throws, and the catch below logs it.
            vm.objRadius360XQuery.SetGridColumn(itemDataGrid, vm.GridPropertyList, null, (DataGridStyleSelector)Resources["RowColorAlert"]);
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    private async void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            string strstepQty = Radius360XGlobal.ValidateIntNumber(e);
            if (vm != null)
            {
                // An "INVALID" result resets StepQty to 1 and shows the 9999 limit alert.
                if (strstepQty.Equals("INVALID"))
                {
                    // IsDisplayPopup stops a second alert from opening while one is shown. It is
                    // cleared once the user dismisses the alert.
                    if (!vm.IsDisplayPopup)
                    {
                        vm.IsDisplayPopup = true;
                        vm.StepQty = 1;
                        
                        await Shell.Current.DisplayAlert("Alert", "Step Qty can not be more then 9999.", "Ok");
                        vm.IsDisplayPopup = false;

                    }
                }
                else
                {
                    // The TryParse result is ignored, so text that does not parse leaves intSql at
                    // 0 and sets StepQty to 0.
                    int.TryParse(strstepQty, out int intSql);
                    vm.StepQty = intSql;
                }
            }
           
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, "Entry_TextChanged", string.Empty);
        }
    }

    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        var enty = (Entry)sender;
        // An entry left empty is filled with "1" when it loses focus.
        if (enty.Text == "")
        {
            enty.Text = "1";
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
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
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
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    private void TapGestureRecognizer_Tapped_1(object sender, TappedEventArgs e)
    {
    }

    private void CloseClicked(object sender, EventArgs e)
    {
        // Clearing this flag closes the price list popup.
        vm.IsOpenPriceListPopup= false;
    }
}
