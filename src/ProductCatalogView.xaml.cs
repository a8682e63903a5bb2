/*
 * Runs a catalog page whose view model holds the visibility flags the layout binds to. A "more"
 * button toggles a toolbar popup that slides in over a fading backdrop, and tapping the backdrop
 * closes it again. While the page is shown, size changes reset those flags by device idiom and
 * orientation, and every size allocation also asks the view model to close popups. Most handlers
 * catch exceptions and log them through BaseViewModel.AppErrorLogs instead of letting them escape.
 */
using BelraTro.CustomControls;
using BelraTro.ViewModels;

namespace BelraTro;
public partial class ProductCatalogView : MasterContentPage
{
    ProductCatalogViewModel vm;
    public ProductCatalogView()
    {
        InitializeComponent();

        // The same instance is kept in vm so flag changes made here reach the bindings; starting
        // with the backdrop hidden makes the first More click open the toolbar.
        BindingContext = vm = new ProductCatalogViewModel();
        vm.IsVisibleBackdrop = false;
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
            // Logs the declaring class and method name found by reflection, with an empty extra
            // message.
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    private async void MoreButtons_Clicked(object sender, EventArgs e)
    {
        try
        {
            // IsVisibleBackdrop doubles as the toolbar's open state: false means closed, so the
            // click opens, and true means open, so the click closes.
            if (!vm.IsVisibleBackdrop)
            {
                await OpenToolbar();
            }
            else
            {
                await CloseToolbar();
            }
        }
        catch ( Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    /// <summary>
    /// Both animations run for 100 ms; openY is where the popup stops when open, 20 on Android and
    /// 60 on other platforms.
    /// </summary>
    uint duration = 100;
    double openY = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60;

    private async Task OpenToolbar()
    {
        try
        {
            // The flag is set before animating so the backdrop is shown while it fades in; it only
            // starts taking taps after the fade and slide both finish.
            vm.IsVisibleBackdrop = true;
            await Task.WhenAll(Backdrop.FadeTo(1, duration),
                               ButtonsPopUp.TranslateTo(0, openY, duration, Easing.CubicIn)
                               );
            Backdrop.InputTransparent = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }
    private async Task CloseToolbar()
    {
        try
        {
            // The flags change first, then the popup slides down to a Y offset of 700 while the
            // backdrop fades out; taps pass through it again only after that.
            vm.IsVisibleMoreBtn = true;
            vm.IsVisibleBackdrop = false;
            await Task.WhenAll(Backdrop.FadeTo(0, duration),
                               ButtonsPopUp.TranslateTo(0, 700, duration, Easing.CubicIn)
                               );
            Backdrop.InputTransparent = true;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        try
        {
            // Does nothing when the toolbar is already closed, so taps then don't rerun the close
            // animation.
            if(vm.IsVisibleBackdrop)
                await CloseToolbar();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);

        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // Paired with the removal in OnDisappearing, so the handler is attached only while the
            // page is visible and isn't added twice across visits.
            SizeChanged += ContentPage_SizeChanged;
            // SetPending is queued rather than awaited, so OnAppearing returns at once; a failure
            // inside that lambda is not caught by this try.
            Application.Current.Dispatcher.Dispatch(async () =>
            {
                await vm.SetPending();
            });
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    private void ContentPage_SizeChanged(object sender, EventArgs e)
    {
        try
        {
            var currentIdiom = DeviceInfo.Current.Idiom;
            var currentOrientation = DeviceDisplay.Current.MainDisplayInfo.Orientation;
            // All four branches close the backdrop and show More; only IsVisibleLandscape differs.
            // A tablet in portrait needs a width from 600 to 1200, so at 1300, or on any other
            // idiom, no branch runs and the flags stay as they were.
            if (currentIdiom == DeviceIdiom.Phone && currentOrientation == DisplayOrientation.Portrait)
            {
                vm.IsVisibleLandscape = false;
                vm.IsVisibleMoreBtn = true;
                vm.IsVisibleBackdrop = false;
            }
            else if (currentIdiom == DeviceIdiom.Phone && currentOrientation == DisplayOrientation.Landscape)
            {
                vm.IsVisibleLandscape = true;
                vm.IsVisibleMoreBtn = true;
                vm.IsVisibleBackdrop = false;
            }
            else if (currentIdiom == DeviceIdiom.Tablet && currentOrientation == DisplayOrientation.Portrait && (Width >= 600 && Width <= 1200))
            {
                vm.IsVisibleLandscape = false;
                vm.IsVisibleMoreBtn = true;
                vm.IsVisibleBackdrop = false;
            }
            else if (currentIdiom == DeviceIdiom.Tablet && currentOrientation == DisplayOrientation.Landscape)
            {
                vm.IsVisibleLandscape = true;
                vm.IsVisibleMoreBtn = true;
                vm.IsVisibleBackdrop = false;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        SizeChanged -= ContentPage_SizeChanged;
    }

}
