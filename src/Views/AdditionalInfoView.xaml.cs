/*
 * Code-behind for a .NET MAUI page that binds to its own view model and shows or hides a pop-up
 * button panel over a backdrop. MoreButtons_Clicked reads vm.IsVisibleBackdrop to choose between
 * opening and closing, and a tap on the backdrop can only close. Opening runs the backdrop fade
 * and the panel slide together, then lets the backdrop take input. Closing only flips the state
 * back. Caught exceptions go to BaseViewModel.AppErrorLogs with the class and method names.
 */
using Microsoft.Maui.Controls.Shapes;
using BelraTro.CustomControls;
using BelraTro.ViewModels;
using System;
using System.Reflection;

namespace BelraTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdditionalInfoView : MasterContentPage
    {
        AdditionalInfoViewModel vm;
        public AdditionalInfoView()
        {
            InitializeComponent();
            // The same instance is kept in vm so the handlers read and change the state that the
            // XAML bindings display.
            this.BindingContext = vm = new AdditionalInfoViewModel();
        }
        private async void MoreButtons_Clicked(object sender, EventArgs e)
        {
            if (vm.IsVisibleBackdrop == false)
            {
                await OpenToolbar();
            }
            else
            {
                await CloseToolbar();
            }
        }
        /// <summary>
        /// Both opening animations run for 500 ms, so they finish together.
        /// </summary>
        uint duration = 500;
        /// <summary>
        /// Sets the panel's target Y offset when open: 30 on Android and 60 on other platforms.
        /// </summary>
        double openY = DeviceInfo.Platform == DevicePlatform.Android ? 30 : 60;
        private async Task OpenToolbar()
        {
            try
            {
                // block button until animation complete
                vm.IsVisibleMoreBtn = false;
                // The backdrop flag is set before the animations start, so a click during the
                // animation is treated as a close.
                vm.IsVisibleBackdrop = true;
                var animations = new Task[]
                {
                    Backdrop.FadeTo(1, duration), //fade inputform background to opaque
                    ButtonsPopUp.TranslateTo(0, openY, duration, Easing.CubicIn)   // Slide ButtonsPopUp
                };
                await Task.WhenAll(animations); // wait for animations to complete
                // The backdrop starts catching taps only after both animations finish.
                Backdrop.InputTransparent = false;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        private async Task CloseToolbar()
        {
            try
            {
                vm.IsVisibleMoreBtn = true;
                // No reverse animation runs here, so Backdrop's opacity and ButtonsPopUp's
                // translation keep their opened values.
                Backdrop.InputTransparent = true;
                vm.IsVisibleBackdrop = false;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // A tap while the toolbar is closed does nothing.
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

        private void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {

        }
    }
}
