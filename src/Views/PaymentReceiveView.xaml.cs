/*
 * Code-behind for a payment-receive page. The constructor binds a new PaymentReceiveViewModel,
 * which every handler then uses, and sets the item grid's columns from that view model's property
 * list. The grid is reloaded each time the page appears, and the back button resets delivered
 * quantities. Amount entries are checked as the user types and refilled from the view model's
 * payment amount when left empty. Each step logs its exceptions instead of rethrowing them.
 */
using System.Reflection;
using BelraTro.CustomControls;

namespace BelraTro.Views;


public partial class PaymentReceiveView : MasterContentPage
{
    PaymentReceiveViewModel vm;

    public PaymentReceiveView()
    {
        try
        {
            InitializeComponent();

            // The view model must be assigned before DataGridInit, which reads its
            // GridPropertyList.
            BindingContext = vm = new PaymentReceiveViewModel();

            DataGridInit();
        }
        catch (Exception ex)
        {

            vm.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
                 MethodBase.GetCurrentMethod().Name);
        }
    }
    void DataGridInit()
    {
        try
        {
            vm.objRadius360XQuery.SetGridColumn(itemDataGrid, vm.GridPropertyList);
        }
        catch (Exception ex)
        {

            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
                 MethodBase.GetCurrentMethod().Name);
        }
    }
    protected override bool OnBackButtonPressed()
    {
        try
        {
            // The reset is queued on the dispatcher, so it runs after this handler has returned.
            Dispatcher.Dispatch(() =>
            {
                vm.ResetDeliveredQty();
            });
        }
        catch (Exception ex)
        {

            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
                 MethodBase.GetCurrentMethod().Name);
        }
        // Returning true consumes the back press, so the page does not navigate back.
        return true;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(() =>
            {
                vm.ReloadGrid(true);
            });
        }
        catch (Exception ex)
        {

            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
                 MethodBase.GetCurrentMethod().Name);
        }
    }

    private void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            ((Entry)sender).Text = Radius360XGlobal.ValidateNumber(e);
        }
        catch (Exception ex)
        {

            vm.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
                 MethodBase.GetCurrentMethod().Name);
        }
    }

    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        try
        {
            // Only an empty entry is refilled. If PaymentAmount does not parse, amt stays 0 and
            // the entry shows "0". Otherwise, "7.128" with two rounding digits gives "7.13".
            if (((Entry)sender).Text == "")
            {
                double.TryParse(vm.PaymentAmount, out double amt);
                ((Entry)sender).Text = Math.Round(amt, Radius360XGlobal.roundUpDigit).ToString();
            }
        }
        catch (Exception ex)
        {

            vm.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name,
                 MethodBase.GetCurrentMethod().Name);
        }
    }
}
