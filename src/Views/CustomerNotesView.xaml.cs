/*
 * Shows a customer's notes, bound to a view model passed in through navigation, and runs a
 * slide-up toolbar panel over a backdrop. The PassedVM setter hands the incoming view model to
 * DataParameterCalled, which makes it the page's binding context. Backdrop.IsVisible serves as the
 * open/closed flag. The more button, a tap on the backdrop and a finished pan each call
 * OpenToolbar or CloseToolbar, which animate the backdrop and ButtonsPopUp together.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using System;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Maui.Devices;
using BelraTro.CustomControls;

namespace BelraTro.Views;

[QueryProperty(nameof(PassedVM), "PassedVM")]
public partial class CustomerNotesView : MasterContentPage
{
	CustomerAccountViewModel vm;
	CustomerAccountViewModel passedVM;

	public CustomerAccountViewModel PassedVM
    {
        get => passedVM;
        set
        {
			passedVM = value;
            OnPropertyChanged(nameof(PassedVM));
            // This runs on every assignment, including one made by Shell navigation, so the
            // binding context follows the passed view model.
            DataParameterCalled(passedVM);
        }
    }

    internal void DataParameterCalled(CustomerAccountViewModel viewModel)
    {
		BindingContext = vm = vm = viewModel;
    }
   
    uint duration = 100;
    /// <summary>
    /// This is the panel's vertical offset when open: 20 on Android, 60 elsewhere.
    /// </summary>
    double openY = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60;
	double lastPanY;
	public CustomerNotesView()
	{
		InitializeComponent();
		// The page starts closed, so the first more-button click opens the toolbar.
		Backdrop.IsVisible = false;
	}

	#region toolbar

    async void MoreButtons_Clicked(object sender, EventArgs e)
    {
        if (!Backdrop.IsVisible)
        {
            await OpenToolbar();
        }
        else
        {
            await CloseToolbar();
        }
    }

    async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        if (Backdrop.IsVisible)
        {
            await CloseToolbar();
        }
    }

    async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
    {
        if (e.StatusType == GestureStatus.Running)
        {
            lastPanY = e.TotalY;
            // Only downward drags move the panel. With openY 60 and TotalY 30, it sits at 90.
            if (e.TotalY > 0)
            {
                ButtonsPopUp.TranslationY = openY + e.TotalY;
            }
        }
        else if (e.StatusType == GestureStatus.Completed)
        {
            // The panel reopens when the last Running TotalY is below 110; a longer downward drag
            // closes it.
            if (lastPanY < 110)
            {
                await OpenToolbar();
            }
            else
            {
                await CloseToolbar();
            }
        }
    }

    async Task OpenToolbar()
    {
        try
        {
            moreBtn.IsVisible = false;
            // This is set before the animation, so a click while the toolbar is opening closes it.
            Backdrop.IsVisible = true;
            await Task.WhenAll(
            Backdrop.FadeTo(1, duration),
            ButtonsPopUp.TranslateTo(0, openY, duration, Easing.CubicIn)
            );
            Backdrop.InputTransparent = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    async Task CloseToolbar()
    {
        try
        {
            moreBtn.IsVisible = true;
            await Task.WhenAll(
            Backdrop.FadeTo(0, duration),
            ButtonsPopUp.TranslateTo(0, 700, duration, Easing.CubicIn)
            );
            Backdrop.InputTransparent = true;
            // The backdrop is hidden only after the animation, so the flag reads open while the
            // toolbar is closing.
            Backdrop.IsVisible = false;

        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    #endregion
}
