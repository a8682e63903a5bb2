/*
 * A popup for adding or editing one customer shipping address. The constructor either starts a
 * blank record for the given customer or reloads the passed address by ID, then binds the popup to
 * itself so the form works on CustomerShipping. Popup size depends on device idiom and platform.
 * Saving checks the name and hands the record back through Close.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Primitives;
using BelraTro.Models;
using LayoutAlignment = Microsoft.Maui.Primitives.LayoutAlignment;

namespace BelraTro.PopUpPages;

public partial class CustomerShippingAddressPopup : Popup
{
	Radius360Query objRadius360XQuery;
	public CustomerShippingAddressMod CustomerShipping { get; set; }
	public CustomerShippingAddressPopup(string customerId, CustomerShippingAddressMod cShippingAddres = null)
	{
		InitializeComponent();
		objRadius360XQuery = new Radius360Query();
		CustomerShipping = new CustomerShippingAddressMod();
		PopupSize();

		if (cShippingAddres == null)
		{
			addUpdateAddress.Text = "Add Address";
			CustomerShipping.CustomerId = customerId;
			CustomerShipping.DefaultColor = Color.FromHex("#F5F5F5");
		}
		else
		{
			addUpdateAddress.Text = "Update Address";
			// If no row comes back or its Name is empty, CustomerShipping stays the blank object
			// created above.
			var shippAddress = objRadius360XQuery.GetCustomerShippingAddress("", cShippingAddres.ID, "").FirstOrDefault();
			if (shippAddress != null && !string.IsNullOrEmpty(shippAddress.Name))
			{
				CustomerShipping = shippAddress;
				// The loaded row carries its key in Id, while the duplicate-name check and the
				// caller read ID.
				CustomerShipping.ID = shippAddress.Id;
				// Only a true flag from the passed address is applied, so false never overrides
				// the loaded value.
				if (cShippingAddres.IsDefault)
					CustomerShipping.IsDefault = true;
			}
		}
		// Bindings resolve against the popup's own properties.
		BindingContext = this;
		// The popup can be left only through CloseClicked or a successful save.
		CanBeDismissedByTappingOutsideOfPopup = false;
	}

	private void PopupSize()
	{
		var popupSize = Radius360XGlobal.PopupSize;
		if (DeviceInfo.Current.Idiom == DeviceIdiom.Desktop)
		{
			var miniPopupsize = new Size(600, popupSize.Height);
			ShipAddressPopup.Size = miniPopupsize;
		}
		else if (DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
		{
			if (DeviceInfo.Platform == DevicePlatform.iOS)
			{
				this.ShipAddressPopup.HorizontalOptions = LayoutAlignment.Center;
				this.ShipAddressPopup.VerticalOptions = LayoutAlignment.Center;
				// For example, a height of 900 gives a 640 by 740 popup.
				var miniPopupsize = new Size(640, (popupSize.Height - 160));
				ShipAddressPopup.Size = miniPopupsize;

			}
			else
			{
				this.ShipAddressPopup.HorizontalOptions = LayoutAlignment.Fill;
				this.ShipAddressPopup.VerticalOptions = LayoutAlignment.Fill;

				var miniPopupsize = new Size(600, (popupSize.Height));
				ShipAddressPopup.Size = miniPopupsize;
			}
		}
		else if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
		{
			if (DeviceInfo.Platform == DevicePlatform.iOS)
			{
				this.ShipAddressPopup.HorizontalOptions = LayoutAlignment.Fill;
				var popupsize = new Size(popupSize.Width, (popupSize.Height - 240));
				ShipAddressPopup.Size = popupsize;
			}
			else
			{
				this.ShipAddressPopup.VerticalOptions = LayoutAlignment.Center;

				var popupsize = new Size(popupSize.Width, 500);
				ShipAddressPopup.Size = popupsize;
			}
		}
	}

	private void CloseClicked(object sender, System.EventArgs e)
	{
		this.Close();
	}
	private async void Button_Clicked(object sender, System.EventArgs e)
    {
        if (string.IsNullOrWhiteSpace(CustomerShipping.Name))
        {
            await DisplayAlert.ShowAlertAsync("Alert", "Please enter Name.", "Ok", "");
            return;
        }
		else if (!string.IsNullOrEmpty(CustomerShipping.Name))
		{
			// The name is checked together with the customer and the current ID, and any count
			// above zero blocks the save.
			int nameEXist = objRadius360XQuery.CheckCustomerShippingName(CustomerShipping.Name, CustomerShipping.CustomerId, CustomerShipping.ID);
			if(nameEXist > 0)
			{
                await DisplayAlert.ShowAlertAsync("Alert", "Name already exists.", "Ok", "");
                return;
            }
        }
		
        // The record is passed as the popup's result to whoever awaits it.
        this.Close(CustomerShipping);
    }
}
