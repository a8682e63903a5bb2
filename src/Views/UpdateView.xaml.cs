/*
 * Shows and edits one customer account on a Shell page. Setting CData through navigation stores
 * the grid row and assigns a fresh CustomerAccountViewModel to PassedVM. PassedVM's setter binds
 * that model and loads the customer through DataParameterCalled. A backdrop fades in with a
 * slide-in panel of extra buttons, and its open state lives in the view model's IsVisibleBackdrop.
 * The main button checks the name and email, saves a customer that has no ID yet, then merges the
 * address returned by a popup into ShippingAddress.
 */
using CommunityToolkit.Maui.Views;
using BelraTro;
using BelraTro.Views;
using BelraTro.CustomControls;
using System.Collections.Generic;
using BelraTro.PopUpPages;

namespace BelraTro.Views;

[QueryProperty(nameof(PassedVM), "PassedVM")]
[QueryProperty(nameof(CData), "CData")]
public partial class UpdateView : MasterContentPage
{
    CustomerAccountViewModel passedVM;
    public CustomerAccountViewModel PassedVM
    {
        get => passedVM;
        set
        {
            passedVM = value;
            OnPropertyChanged(nameof(PassedVM));
            // A null value is stored but skips loading, so a cleared model never reaches
            // DataParameterCalled.
            if(value != null  )
            DataParameterCalled(passedVM);
        }
    }

    CustomerGridProperty cdata;
    public CustomerGridProperty CData
    {
        get => cdata;
        set
        {
            cdata = value;
            OnPropertyChanged(nameof(CData));
            IsEnabled = true;
            // Assigning through the property runs DataParameterCalled, so the customer named by
            // the new cdata is loaded into a new model and any earlier PassedVM is replaced.
            PassedVM = new CustomerAccountViewModel();
        }
    }
    internal void DataParameterCalled(CustomerAccountViewModel viewModel)
    {
        BindingContext = viewModel;
        if (viewModel !=  null)
        {
            PageTitle = viewModel.Title;
            // With grid data present, the model's title is overridden and the customer is loaded
            // from that row; without it, GetCustomer gets null.
            if (CData != null)
            {
                PageTitle = "Customer Account - Info";
                viewModel.EnableEditBackBtn();
                System.Console.WriteLine(CData.CustomerName);
                viewModel.GetCustomer(CData);
            }
            else
            {
                viewModel.GetCustomer(null);
            }
        }
    }

    uint duration = 100;
	double lastPanY = 0;
	/// <summary>
	/// Vertical offset the button panel slides to when opened: 20 on Android and 60 on every other
	/// platform.
	/// </summary>
	double openY = Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.Android ? 20 : 60;

	public UpdateView()
	{
		try
		{
			InitializeComponent();
		}
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
		}
	}
	private async void MoreButtons_Clicked(object sender, EventArgs e)
	{
		try
		{

            // The button toggles the panel. A null passedVM throws here, and the catch logs it.
            if (!passedVM.IsVisibleBackdrop)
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
			BaseViewModel.AppErrorLogs(ex, this.GetType().Name, nameof(MoreButtons_Clicked));
		}
	}
	private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
	{
		try
		{
			if (passedVM.IsVisibleBackdrop)
			{
				await CloseToolbar();
			}
		}
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, this.GetType().Name, nameof(TapGestureRecognizer_Tapped));
		}
	}
	async Task OpenToolbar()
	{
		try
		{
			passedVM.IsVisibleBackdrop = true;
			await Task.WhenAll(
				Backdrop.FadeTo(1.0, duration),
				ButtonsPopUp.TranslateTo(0.0, openY, duration, Easing.CubicIn)
			);


			// The backdrop takes input only after the fade has finished, so a tap on it can then
			// close the panel.
			Backdrop.InputTransparent = false;
		}
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, this.GetType().Name, nameof(OpenToolbar));
		}
	}
	/// <summary>
	/// There is no try/catch here, so failures reach the calling handlers, which log them.
	/// </summary>
	async Task CloseToolbar()
	{

		await Task.WhenAll(
			Backdrop.FadeTo(0.0, duration)
		);
		passedVM.IsVisibleBackdrop = false;
		Backdrop.InputTransparent = true;
	}
	protected override void OnAppearing()
	{
        base.OnAppearing();
        // Restores the binding that OnDisappearing cleared when the page is shown again.
        if (BindingContext == null && passedVM != null)
            BindingContext = passedVM;
    }

    protected override void OnDisappearing() 
	{		
		base.OnDisappearing();
        this.BindingContext = null;
    }

    private async void Button_Clicked(object sender, EventArgs e)
    {
        if (string.IsNullOrWhiteSpace(PassedVM.Customer.Name))
        {
            await Shell.Current.DisplayAlert("Alert", "Please enter Name.", "Ok");
            return;
        }
        // The name check passes the customer's ID along with the name, and any count above zero
        // blocks saving.
        if (!string.IsNullOrEmpty(PassedVM.Customer.Name) && PassedVM.objRadius360XQuery.CheckCustomerName(passedVM.Customer.Name, passedVM.Customer.ID) > 0)
        {
            await Shell.Current.DisplayAlert("Alert", "Name already exists.", "Ok");
            return;
        }
        if (!string.IsNullOrEmpty(PassedVM.Customer.Email))
        {
            if (!Radius360XGlobal.IsValid("Email", PassedVM.Customer.Email))
            {
                await Shell.Current.DisplayAlert("Alert", "Please enter valid email Id.", "Ok");
                return;
            }
        }
        // A customer without an ID is saved first, so the address popup has an ID to attach to.
        if (PassedVM?.Customer == null || string.IsNullOrEmpty(passedVM?.Customer.ID))
            await PassedVM.SaveUpdateCustomer(1, isNeedBack: false, false);

        var shell = Shell.Current;
        // Addresses belong to the parent account when ParentId is set; an empty ParentId falls
        // back to the customer's own ID.
        string custId = string.IsNullOrEmpty(PassedVM.Customer.ParentId) ? PassedVM.Customer.ID : PassedVM.Customer.ParentId;
        var val = await shell.ShowPopupAsync(new BelraTro.PopUpPages.CustomerShippingAddressPopup(custId, null));
        if (val != null && val is CustomerShippingAddressMod && val != null)
        {
            CustomerShippingAddressMod csa = val as CustomerShippingAddressMod;
            if (csa != null) 
            {                
                passedVM.SaveCustomerShipping(customerId : PassedVM?.Customer?.ID,csa,1,true);
                var item1 = csa;
                foreach(var sa in passedVM.ShippingAddress)
                {
                    // Every listed address whose ID differs from DefaultShipToId loses its default
                    // flag and gets the plain grey colour.
                    if(passedVM.Customer.DefaultShipToId != sa.ID)
                    { 
                        sa.IsDefault = false; 
                        sa.DefaultColor = Microsoft.Maui.Graphics.Color.FromHex("#F5F5F5");
                    }
                }
                // Only a returned address flagged as default gets the highlight colour.
                if(csa.IsDefault)
                {
                    csa.IsDefault = true;
                    csa.DefaultColor = Microsoft.Maui.Graphics.Color.FromHex("#B3D9FF");
                }
                item1.Address = passedVM.GetStringAddress(csa, false);

                passedVM.ShippingAddress.Add(item1);
            }
            // Replaces the list with a copy, so the property holds a new reference instead of the
            // same mutated one.
            passedVM.ShippingAddress = new List<CustomerShippingAddressMod>(passedVM.ShippingAddress);
        }
    }
    private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        // Selecting an address opens it in the popup only when the model is not enabled. The popup
        // call is dispatched through the application dispatcher.
        if(e.SelectedItem is CustomerShippingAddressMod && PassedVM.IsEnabled == false)
        {
            var sItem = e.SelectedItem as CustomerShippingAddressMod;
            var shell = Shell.Current;
            Application.Current.Dispatcher.Dispatch(async () =>
            {
                await CommunityToolkit.Maui.Views.PopupExtensions.ShowPopupAsync(shell, new BelraTro.PopUpPages.CustomerShippingAddressPopup(string.IsNullOrEmpty(PassedVM.Customer.ParentId) ? PassedVM.Customer.ID : PassedVM.Customer.ParentId, sItem));
            });
        }
    }
}
