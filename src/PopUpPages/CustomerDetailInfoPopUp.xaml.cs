/*
 * Shows one customer's details in a popup: the constructor looks up the customer by id, sizes the
 * popup and binds it to itself, and the popup closes on a display change or the close button, with
 * both paths first detaching the display-change handler.
 */
namespace BelraTro.PopUpPages;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Devices;
using BelraTro.Models;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CustomerDetailInfoPopUp : Popup
{
    #region
    private GridProperty gp;
    public CustomerModel Customer { get; set; }
    #endregion

    #region constructor
    public CustomerDetailInfoPopUp(string customerId)
    {
        InitializeComponent();

        Radius360Query radius360Query = new Radius360Query();
        Customer = radius360Query.GetCustomerById(customerId);

        Radius360XGlobal.SetPopupSize(FilterF, EnumPopupSize.MediumSmall);
        FilterF.Padding = new Thickness(4);

         
        // Customer is fetched before this assignment, so XAML bindings to Customer see the loaded
        // record.
        this.BindingContext = this;
    }
    #endregion

    #region class
    private void Current_MainDisplayInfoChanged(object? sender, DisplayInfoChangedEventArgs e)
    {
        // The handler detaches itself first, so each subscription closes the popup at most once;
        // any error from Close is logged, not rethrown.
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;

        try
        {
            Close();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }
    }

    private async void CloseClicked(object sender, EventArgs e)
     {
        // Detaching here means a later display change no longer reaches this popup once it is
        // closed.
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;

        Close();
    }
    #endregion
}
