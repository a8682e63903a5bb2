/*
 * Shows truck loading details in a Telerik data grid, with a step quantity entry and a button
 * panel that slides up over a backdrop. The constructor builds the view model and the grid
 * columns. OnDisappearing usually drops the view model, the grid helper, the grid commands and the
 * binding context. It first saves TodayOrder so OnAppearing can rebuild a view model that carries
 * it. Button taps, backdrop taps and drags all open or close the panel through OpenToolbar and
 * CloseToolbar, which record the result in vm.IsVisibleBackdrop.
 */
using CommunityToolkit.Maui.Core.Extensions;
using BelraTro.CustomControls;
using Telerik.Maui.Controls;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TruckLoadingDetailsView : MasterContentPage
{
    private TruckLoadingDetailsViewModel vm;
    /// <summary>
    /// Keeps the view model's TodayOrder while the page is torn down, so OnAppearing can give it to
    /// the new view model.
    /// </summary>
    Models.TruckLoadingGridProperty todayOrder;
    DynamicGrid dynamicGrid;
    /// <summary>
    /// Length of each panel slide animation, in milliseconds.
    /// </summary>
    uint duration = 100;
    /// <summary>
    /// Latest drag offset from the Running updates, read when the gesture completes.
    /// </summary>
    double lastPanY;
    /// <summary>
    /// TranslationY of the button panel when it is collapsed, and the base for drag offsets: 20 on
    /// Android, 60 elsewhere.
    /// </summary>
    double openY = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60;


    public TruckLoadingDetailsView()
	{
        InitializeComponent();
        dynamicGrid = new DynamicGrid();
        BindingContext = vm = new TruckLoadingDetailsViewModel();
        vm.IsVisibleBackdrop = false;
        DataGridInit();
    }

    /// <summary>
    /// On a tablet, widths 0–1300 scroll horizontally and 1301–3000 scroll both ways; any other
    /// width scrolls horizontally. A tablet 1280 wide gets Horizontal and one 1920 wide gets Both;
    /// phones always get Horizontal.
    /// </summary>
    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        if (DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
        {
            if (width >= 00 && width <= 1300)
            {
                truckLoadingDetails.Orientation = ScrollOrientation.Horizontal;
            }
            else if (width >=1301 && width <= 3000)
            {
                truckLoadingDetails.Orientation = ScrollOrientation.Both;
            }
            else
            {
                truckLoadingDetails.Orientation = ScrollOrientation.Horizontal;
            }
        }
        else
        {
            truckLoadingDetails.Orientation = ScrollOrientation.Horizontal;
        }
    }

    /// <summary>
    /// Errors here are logged, not rethrown, so the page still opens if the columns cannot be
    /// built.
    /// </summary>
    private void DataGridInit()
    {
        try
        {
            dynamicGrid.SetGridColumn(itemDataGrid, vm.GridPropertyList, null, (DataGridStyleSelector)Resources["RowColorAlert"]);
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

        }
    }

    /// <summary>
    /// The flag flips only after the backdrop fade ends, so a second tap during the animation
    /// repeats the same direction.
    /// </summary>
    private async void MoreButtons_Clicked(object sender, EventArgs e)
    {
        try
        {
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
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

        }

    }



    private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        if (Backdrop.IsVisible)
            await CloseToolbar();
    }

    private async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
    {
        try
        {
            switch (e.StatusType)
            {
                // Only downward drags move the panel, measured from openY: a 50-unit drag on
                // Android puts it at 70. Upward drags are recorded but leave it in place.
                case GestureStatus.Running:
                    lastPanY = e.TotalY;
                    if (e.TotalY > 0)
                    {
                        ButtonsPopUp.TranslationY = openY + e.TotalY;
                    }
                    break;

                case GestureStatus.Completed:
                    // The panel opens when the last offset is below 110; a longer downward drag
                    // closes it.
                    if (lastPanY < 110)
                    {
                        await OpenToolbar();
                    }
                    else
                    {
                        await CloseToolbar();
                    }
                    break;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

        }
    }

    #region ANIMATION
    async Task OpenToolbar()
    {
        // Slides the panel from openY to -170 in steps of 16 ms. The arrow rotation is not
        // awaited; the method waits only for the backdrop fade.
        var animation = new Animation(v => ButtonsPopUp.TranslationY = v, openY, -170);
        animation.Commit(this, "Animation1", 16, duration, Easing.SpringIn);
        moreBtn.RotateTo(200);
        await Backdrop.FadeTo(1);
        vm.IsVisibleBackdrop = true;
    }

    async Task CloseToolbar()
    {
        // Starts from the current TranslationY, so a close after a partial drag carries on from
        // where the finger left the panel.
        var animation = new Animation(v => ButtonsPopUp.TranslationY = v, ButtonsPopUp.TranslationY, openY);
        animation.Commit(this, "CloseAnimation", 16, duration, Easing.SpringIn); ;
        moreBtn.RotateTo(0);
        await Backdrop.FadeTo(0);
        vm.IsVisibleBackdrop = false;

    }
    #endregion

    private async void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            if (vm != null)
            {
                var number = Radius360XGlobal.ValidateIntNumber(e);
                if (vm != null)
                {
                    // The IsDisplayPopup flag keeps a second alert from opening while one is
                    // already shown. StepQty goes back to 1 before the alert appears.
                    if (number.Equals("INVALID"))
                    {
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
                        // Text that does not parse leaves st at 0, so StepQty becomes 0.
                        int.TryParse(number, out int st);
                        vm.StepQty = st;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "TruckLoadingDetailsView", "Entry_TextChanged");

        }
    }

    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        // An entry left empty is set back to "1" when it loses focus.
        if(((Entry)sender).Text == "")
        {
            ((Entry)sender).Text = "1";
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The view model is null only after OnDisappearing released it. The rebuilt one gets the
        // saved TodayOrder.
        if (vm == null)
        {
            dynamicGrid = new DynamicGrid();
            BindingContext = vm = new TruckLoadingDetailsViewModel();
            vm.IsVisibleBackdrop = false;
            vm.TodayOrder = todayOrder;
        }
        // Runs on every appearance; OnDisappearing clears the commands only when it tears the page
        // down.
        itemDataGrid.Commands.Add(new LMTodaysOrderForDeliveryDetails());
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // The saved order, grid helper, view model, commands and binding are released only when
        // isSettingClicked is false.
        if (!isSettingClicked)
        {
            //Not set to null, as settings permission causing rebuilt of view
            todayOrder = vm?.TodayOrder;
            dynamicGrid = null;
            vm = null;
            itemDataGrid.Commands.Clear();

            BindingContext = null;


        }
    }

}
