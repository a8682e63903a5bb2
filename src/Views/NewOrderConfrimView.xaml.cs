/*
 * Code-behind for an order confirmation page. It wires platform-specific date pickers to a
 * ship-date warning, builds the item grid's columns once the page has a parent, and reloads data
 * when the page appears. It slides a button panel with a backdrop in and out by tap or drag, and
 * switches portrait or landscape layout flags by device idiom and orientation. Every handler
 * shares the view model `vm` plus the `isOrderFlagSelected`, `lastPanY` and `openY` fields.
 * `OnDisappearing` unhooks the same picker handlers the constructor hooked, then tears down the
 * controls, bindings and the view model.
 */
using CommunityToolkit.Maui.Views;
using System.Reflection;
using Microsoft.Maui.Controls.Xaml;
using BelraTro.CustomControls;
using BelraTro.Helpers.Commands;
using BelraTro.Models;
using BelraTro.PopUpPages;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility.Common.Data;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using RadComboBox = Telerik.Maui.Controls.RadComboBox;
using ComboBoxSelectionChangedEventArgs = Telerik.Maui.Controls.ComboBoxSelectionChangedEventArgs;

namespace BelraTro.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NewOrderConfrimView : MasterContentPage
{
    /// <summary>
    /// Created in the constructor and used as the page's BindingContext. The teardown in
    /// OnDisappearing disposes it and sets it to null, which is why RadDatePicker_SelectionChanged
    /// checks it for null first.
    /// </summary>
    NewOrderConfirmViewModel vm;
    DynamicGrid dynamicGrid;
    /// <summary>
    /// Length in milliseconds of every fade and slide animation of the backdrop and button panel.
    /// </summary>
    uint duration = 100;
	/// <summary>
	/// Resting TranslationY of ButtonsPopUp when the panel is open: 20 on Android, 60 elsewhere.
	/// Downward drags are added on top of it.
	/// </summary>
	double openY = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60;
	/// <summary>
	/// Set by SelectedOrderFlagEvent so that the backdrop tap arriving with a flag selection does
	/// not close the panel. That tap then resets it.
	/// </summary>
	bool isOrderFlagSelected;
	/// <summary>
	/// TotalY of the most recent Running pan update, read when the pan completes to decide between
	/// reopening and closing.
	/// </summary>
	double lastPanY = 0;
	public NewOrderConfrimView()
	{
		try
		{
			InitializeComponent();
			orderFlagList.ItemTemplate = CreateFlagItemTemplate();
            dynamicGrid = new DynamicGrid();
            // One assignment stores the view model in the field and makes it the page's binding
            // context.
            BindingContext = vm = new NewOrderConfirmViewModel();
			if (vm.FamilyAutomationEnabled)
			{
				// With family automation enabled the user cannot sort grid rows.
				itemDataGrid.UserSortMode = DataGridUserSortMode.None;
			}
			// Each idiom and platform pair hooks a different picker control to the same handler.
			// OnDisappearing repeats these exact conditions to unhook them, so the two blocks must
			// change together.
			if (DeviceInfo.Idiom == DeviceIdiom.Desktop && DeviceInfo.Platform == DevicePlatform.MacCatalyst)
			{
				ShipDatePicker.SelectionChanged += RadDatePicker_SelectionChanged;
			}
			if (DeviceInfo.Idiom == DeviceIdiom.Desktop && DeviceInfo.Platform == DevicePlatform.WinUI)
			{
				ShipDatePickerMaui.DateSelected += RadDatePicker_SelectionChanged;
			}
			if (DeviceInfo.Idiom == DeviceIdiom.Phone || DeviceInfo.Idiom == DeviceIdiom.Tablet)
			{
				if (DeviceInfo.Platform == DevicePlatform.iOS) DatePicker.SelectionChanged += RadDatePicker_SelectionChanged;
			}
			if (DeviceInfo.Idiom == DeviceIdiom.Phone || DeviceInfo.Idiom == DeviceIdiom.Tablet)
			{
				if (DeviceInfo.Platform == DevicePlatform.Android)
				{
                    DatePickerMaui.DateSelected += RadDatePicker_SelectionChanged;
                }
			}
			if (DeviceInfo.Platform == DevicePlatform.MacCatalyst)
			{
				OrderTypeComboBoxMobile.WidthRequest = 250;
				shippingAddress.WidthRequest = 250;
				SalesTaxCombo.WidthRequest = 250;
			}
            // Cleared here so the save-alert branch in OnDisappearing runs only if the flag is set
            // again while the page is shown.
            Radius360XGlobal.IsDataSaveAlert = false;
        }
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, "NewOrderConfrimView", MethodBase.GetCurrentMethod().Name);
		}
	}
	protected override void OnSizeAllocated(double width, double height)
	{
		base.OnSizeAllocated(width, height);
		try
		{
			// Asks the view model to close any open popups whenever the page is resized.
			vm.ClosePopupOnResizes();
		}
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
		}
	}
	protected override void OnParentSet()
	{
		base.OnParentSet();
		try
		{
			if (Parent != null)
			{
				// Dispatched so the work runs on the UI thread after the parent is set. The
				// activity flag is raised before the 30 ms delay, and DataGridInit builds the
				// columns after it.
				Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(async () =>
				{
					vm.IsActivityInProgres = true;
					await Task.Delay(30);
					vm.IsVisibleBackdrop = false;
					SyncIconVisibility = false;
					DataGridInit();
					vm.IsActivityInProgres = false;
				});
			}
		}
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
		}
	}
	protected override void OnAppearing()
	{
		base.OnAppearing();
		try
		{
            // Subscribed on every appearance and removed in OnDisappearing, so a page that appears
            // again does not get a second subscription.
            SizeChanged += ContentPage_SizeChanged;
			// Data reloads only while IsGridRefreshRequired is true. It is set back to true right
			// after, so the next appearance reloads unless something clears it in between.
			// LoadData runs on a thread-pool thread and is not awaited.
			if (vm.IsGridRefreshRequired == true)
			{
				vm.SearchBarText = string.Empty;
				Task.Run(() =>
				{
					vm.LoadData();
				});
			}
			vm.IsGridRefreshRequired = true;
			vm.IsPageDispose = true;
			// A fresh command is added on each appearance; OnDisappearing clears the grid's
			// Commands so they do not pile up.
			itemDataGrid.Commands.Add(new NewOrderConfirmViewLMDCommand());
			vm.SetDynamicButton();
			if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
			{
				memoEntry.IsVisible = false;
			}
			else 
			{
                memoEntry.IsVisible = true;
            }
		}
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
		}
	}
    protected override void OnDisappearing()
    {
        try
        {
            SizeChanged -= ContentPage_SizeChanged;
            itemDataGrid.Commands.Clear();
            // When the save alert flag is set and orders remain, the list is emptied and the flag
            // reset.
            if (Radius360XGlobal.IsDataSaveAlert)
            {
                if (vm.SalesOrderList.Count > 0)
                {
                    if (vm.SalesOrderList != null)
                    {
                        vm.SalesOrderList.Clear();
                    }
                    base.OnDisappearing();
                    Radius360XGlobal.IsDataSaveAlert = false;
                }
			}
            // Search boxes are emptied only when the grid will reload on the next appearance.
            if (vm.IsGridRefreshRequired == true)
            {
				if(sbFilterBy != null)
                sbFilterBy.SearchText = string.Empty;
				if(sb_FilterBy != null)
                sb_FilterBy.SearchText = string.Empty;
				if(searchItemEntry != null)
                searchItemEntry.SearchText = string.Empty;
            }
            // Full teardown happens only when the view model allows disposal and isSettingClicked
            // is false. Otherwise the page keeps its controls and view model.
            if (vm.IsPageDispose && !isSettingClicked)
            {
                if (DeviceInfo.Idiom == DeviceIdiom.Desktop && DeviceInfo.Platform == DevicePlatform.MacCatalyst)
                {
                    ShipDatePicker.SelectionChanged -= RadDatePicker_SelectionChanged;
                }
                if (DeviceInfo.Idiom == DeviceIdiom.Desktop && DeviceInfo.Platform == DevicePlatform.WinUI)
                {
                    ShipDatePickerMaui.DateSelected -= RadDatePicker_SelectionChanged;
                }
                if (DeviceInfo.Idiom == DeviceIdiom.Phone || DeviceInfo.Idiom == DeviceIdiom.Tablet)
                {
                    if (DeviceInfo.Platform == DevicePlatform.iOS) DatePicker.SelectionChanged -= RadDatePicker_SelectionChanged;
                }
                if (DeviceInfo.Idiom == DeviceIdiom.Phone || DeviceInfo.Idiom == DeviceIdiom.Tablet)
                {
                    if (DeviceInfo.Platform == DevicePlatform.Android)
                    {
                        DatePickerMaui.DateSelected -= RadDatePicker_SelectionChanged;
                    }
                }
                // Order of teardown: dispose the view model, detach page bindings, then for each
                // combo box and picker disconnect its native handler before dropping its items and
                // reference.
                dynamicGrid = null;
                vm.Dispose();
                vm = null;
                Background = null;
                Backdrop = null;
                Content.BindingContext = null;
                if (ShippingMethodAndroidRadComboBox?.Handler is not null) ShippingMethodAndroidRadComboBox.Handler.DisconnectHandler();
                ShippingMethodAndroidRadComboBox.ItemsSource = null;
                ShippingMethodAndroidRadComboBox = null;
                if (ShippingMethodBtnComboBox?.Handler is not null) ShippingMethodBtnComboBox.Handler.DisconnectHandler();
                ShippingMethodBtnComboBox.ItemsSource = null;
                ShippingMethodBtnComboBox = null;
                if (ShippingMethodRadComboBox?.Handler is not null) ShippingMethodRadComboBox.Handler.DisconnectHandler();
                ShippingMethodRadComboBox.ItemsSource = null;
                ShippingMethodRadComboBox = null;
                if (rcbFilterBy?.Handler is not null) rcbFilterBy.Handler.DisconnectHandler();
                rcbFilterBy.ItemsSource = null;
                rcbFilterBy = null;
                if (rcb_FilterBy?.Handler is not null) rcb_FilterBy.Handler.DisconnectHandler();
                rcb_FilterBy.ItemsSource = null;
                rcb_FilterBy = null;
                if (DatePicker?.Handler is not null) DatePicker.Handler.DisconnectHandler();
                DatePicker = null;
                if (ShipDatePicker?.Handler is not null) ShipDatePicker.Handler.DisconnectHandler();
                ShipDatePicker = null;

                // The grid's binding and data source are cleared before its handler is
                // disconnected and its columns and children removed.
                itemDataGrid.BindingContext = null;
                itemDataGrid.ItemsSource = null;
                if (itemDataGrid?.Handler is not null) itemDataGrid.Handler.DisconnectHandler();
                itemDataGrid.Columns.Clear();
                itemDataGrid.Children.Clear();
                itemDataGrid.Clear();
                // On Android the page's own handler is left connected; on other platforms it is
                // disconnected.
                if (DeviceInfo.Platform != DevicePlatform.Android)
                {
                    if (Handler is not null) Handler.DisconnectHandler();
                }
                ParentView.Clear();
                base.BindingContext = null;
                base.UnapplyBindings();
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }
    private void DataGridInit()
	{
		try
		{
			// Columns come from vm.GridPropertyList, with the RowColorPriceAlert style selector
			// from application resources. If that resource is absent or of another type, the
			// lookup or cast throws, and the exception is logged.
			dynamicGrid.SetGridColumn(itemDataGrid, vm.GridPropertyList, vm, (DataGridStyleSelector)Microsoft.Maui.Controls.Application.Current.Resources["RowColorPriceAlert"]);
        }
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, "NewOrderConfrimView", MethodBase.GetCurrentMethod().Name);
		}
	}
	private async void MoreButtons_Clicked(object sender, EventArgs e)
	{
		try
		{
			// Acts as a toggle: opens the panel when the backdrop is hidden, otherwise closes it.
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
			BaseViewModel.AppErrorLogs(ex, "NewOrderConfrimView", MethodBase.GetCurrentMethod().Name);
		}
	}
	private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
	{
		try
		{
			// A tap on the backdrop closes the panel unless a flag selection just happened, in
			// which case it only consumes the flag.
			if (vm.IsVisibleBackdrop && !isOrderFlagSelected)
			{
				await CloseToolbar();
			}
			else
			{
				isOrderFlagSelected = false;
			}
		}
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, "NewOrderConfrimView", MethodBase.GetCurrentMethod().Name);
		}
	}
	private async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
	{
		try
		{
			if (e.StatusType == GestureStatus.Running)
			{
				// TotalY grows as the finger moves down, and only downward movement shifts the
				// panel. For example, with openY 60 and a 50 drag, TranslationY becomes 110.
				lastPanY = e.TotalY;
				if (e.TotalY > 0)
				{
					ButtonsPopUp.TranslationY = openY + e.TotalY;
				}
			}
			if (e.StatusType == GestureStatus.Completed)
			{
				// A drag that ended below 110 reopens the panel; a longer downward drag closes it.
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
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, "NewOrderConfrimView", MethodBase.GetCurrentMethod().Name);
		}
	}
	private async Task OpenToolbar()
	{
		try
		{
			// The backdrop flag is set before animating, but the backdrop starts catching input
			// only after both animations finish.
			vm.IsVisibleBackdrop = true;
			isOrderFlagSelected = false;
			await Task.WhenAll(
				Backdrop.FadeTo(1, duration),
				ButtonsPopUp.TranslateTo(0, openY, length: duration, easing: Easing.CubicIn)
				);
			Backdrop.InputTransparent = false;
		}
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, "NewOrderConfrimView", MethodBase.GetCurrentMethod().Name);
		}
	}
	private async Task CloseToolbar()
	{
		try
		{
			// Slides the panel to Height + 120, fully past the bottom edge; with a page height of
			// 800 it moves to 920. The flag and input transparency change only after the
			// animations end.
			await Task.WhenAll(
				Backdrop.FadeTo(0, duration),
				ButtonsPopUp.TranslateTo(0, this.Height + 120, duration, Easing.CubicIn)
				);
			vm.IsVisibleBackdrop = false;
			Backdrop.InputTransparent = true;
		}
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, "NewOrderConfrimView", MethodBase.GetCurrentMethod().Name);
		}
	}
	/// <summary>
	/// Replaces the typed text with the result of ValidateIntNumber. Assigning a different Text
	/// raises TextChanged again, so the handler re-enters with the already validated value.
	/// </summary>
	private void Entry_TextChanged(object sender, TextChangedEventArgs e)
	{
		try
		{
            ((Entry)sender).Text = Radius360XGlobal.ValidateIntNumber(e);
        }
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, "NewOrderConfrimView", MethodBase.GetCurrentMethod().Name);
		}
	}
	void Button_Clicked(object sender, EventArgs e)
	{

	}
	private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
	{
		// Hides the backdrop, starts closing the panel, then shows the customer detail popup for
		// the current customer's Id.
		vm.IsVisibleBackdrop = false;
		try
		{
			CloseToolbar();
			await Shell.Current.ShowPopupAsync(new CustomerDetailInfoPopUp(vm.Customer.Id));
		}
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, "NewOrderConfrimView", MethodBase.GetCurrentMethod().Name);
		}
	}
	private void MainSignaturePad_BindingContextChanged(object sender, EventArgs e)
	{

	}
	private void ClearBtn_Clicked(object sender, EventArgs e)
	{

	}
	private void itemDataGrid_DataBindingComplete(object sender, DataBindingCompleteEventArgs e)
	{
		try
		{
			// The view model's Calculation runs each time the grid finishes binding its data.
			vm.Calculation();
		}
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
		}
	}
	private void ContentPage_SizeChanged(object sender, EventArgs e)
	{
		try
		{
			// Phones switch on orientation alone. Tablets in portrait switch only at widths from
			// 600 to 1200, and in landscape at any width. Any other case leaves the flags
			// unchanged. Landscape also hides the backdrop.
			var deviceType = DeviceInfo.Current.Idiom;
			var orientation = DeviceDisplay.Current.MainDisplayInfo.Orientation;
			if (deviceType == DeviceIdiom.Phone && orientation == DisplayOrientation.Portrait)
			{
				vm.IsVisibleLandscape = false;
                vm.IsVisibleMoreBtn = true;
                vm.IsVisiblePortrait = true;
            }
			else if (deviceType == DeviceIdiom.Phone && orientation == DisplayOrientation.Landscape)
			{
				vm.IsVisibleLandscape = true;
                vm.IsVisiblePortrait = false;
                vm.IsVisibleMoreBtn = true;
				vm.IsVisibleBackdrop = false;
            }
			else
			if (deviceType == DeviceIdiom.Tablet && orientation == DisplayOrientation.Portrait && Width >= 600 && Width <= 1200)
			{
				vm.IsVisibleLandscape = false;
                vm.IsVisibleMoreBtn = true;
                vm.IsVisiblePortrait = true;
            }
			else if (deviceType == DeviceIdiom.Tablet && orientation == DisplayOrientation.Landscape)
			{
				vm.IsVisibleLandscape = true;
                vm.IsVisiblePortrait = false;
                vm.IsVisibleMoreBtn = true;
				vm.IsVisibleBackdrop = false;
            }
		}
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
		}
	}
	private async void RadDatePicker_SelectionChanged(object sender, EventArgs e)
	{
		try
		{
            if (vm != null)
            {
                // Only the date parts are compared. A ship date two days before the offset date
                // shows the alert, with the offset date formatted as MM/dd/yyyy, while an equal
                // date does not.
                if (vm.ShipDate.Date < vm.OffSetDate.Date)
                {
                    await Shell.Current.DisplayAlert("", "You have selected ship date for less than company default of " + vm.OffSetDate.ToString("MM/dd/yyyy") + ".", "Ok");
                }
            }
        }
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
		}
	}
	private void SalesTaxCombo_SelectionChanged(object sender, ComboBoxSelectionChangedEventArgs e)
	{
		// Only the visible combo box updates the tax, and a null selection or one that is not a
		// MasterMod is ignored.
		if (((RadComboBox)sender).IsVisible)
		{
			var tax = ((RadComboBox)sender).SelectedItem as MasterMod;
			if (tax != null)
			{
				vm.Tax = tax;
			}
		}
	}
	public void SelectedOrderFlagEvent(object sender, SelectionChangedEventArgs ex)
	{
		// Sets the flag that stops the following backdrop tap from closing the panel, and keeps
		// the backdrop shown.
		isOrderFlagSelected = true;
		vm.IsVisibleBackdrop = true;
		// HandleItemSelection is called for both newly selected and previously selected flags,
		// then SaveAll runs once after both loops.
		foreach (OrderFlag item in ex.CurrentSelection)
		{
			vm.HandleItemSelection(item);
		}
		foreach (OrderFlag item in ex.PreviousSelection)
		{
			vm.HandleItemSelection(item);
		}
		vm.SaveAll();
	}
}
