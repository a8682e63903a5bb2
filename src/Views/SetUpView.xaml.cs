/*
 * Code-behind for a setup page that creates its SetUpViewModel, binds to it, and hides the
 * settings icon, the sync icon and the pending-sync count inherited from MasterContentPage. On
 * every resize it asks the view model to close any open popup. The step quantity entry is checked
 * on each keystroke and on losing focus, so it falls back to "1" when input is rejected or left
 * empty.
 */
using BelraTro.CustomControls;
using BelraTro.ViewModels;

namespace BelraTro.Views;

public partial class SetUpView : MasterContentPage
{
    SetUpViewModel vm;
    public SetUpView()
    {
        InitializeComponent();
        // The view model is kept in a field so the resize and entry handlers can reach its popup
        // state.
        BindingContext = vm= new SetUpViewModel();
        SettingIconVisibility = false;
        SyncIconVisibility = false;
        IsVisiblePendingSyncCount = false;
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
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }

    async void StepQTY_TextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            string strValidNumber = Radius360XGlobal.ValidateIntNumber(e);
            if (strValidNumber.Equals("INVALID"))
            {
                // The flag is raised before Text is reset, because that reset raises TextChanged
                // again; the nested call then skips the alert instead of stacking a second one.
                if (!vm.IsDisplayPopup)
                {
                    vm.IsDisplayPopup = true;
                    stepQTY.Text = "1";
                    await Shell.Current.DisplayAlert("Alert", "Step Qty can not be more then 9999.", "Ok");
                    vm.IsDisplayPopup = false;
                }
            }
            else
            {
                stepQTY.Text = strValidNumber;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "StepQtyView", "Entry_TextChanged");
        }
    }

    void stepQTY_Unfocused(object sender, FocusEventArgs e)
    {
        // An empty entry is only corrected here, on losing focus, so the user can clear the field
        // while typing.
        if (((Entry)sender).Text == "")
        {
            ((Entry)sender).Text = "1";
        }
    }

}
