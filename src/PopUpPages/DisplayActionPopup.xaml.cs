/*
 * Lets the user pick a sales tax code: the given list is bound to the grid through a view model,
 * the popup is sized by device, and selecting or tapping a code closes it with that code as the
 * result.
 */
using CommunityToolkit.Maui.Views;
using BelraTro.Models;
using System;
using System.Collections.Generic;
using BelraTro.Services;

using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
namespace BelraTro.PopUpPages;


public partial class DisplayActionPopup : Popup
{
	public DisplayActionPopup(List<SalesTaxCode> salesTaxCodes)
	{
		InitializeComponent();
		grid.BindingContext = new DisplayActionViewModel(salesTaxCodes);

		PopupSize();
	}

	private void PopupSize()
	{
		Size size = Radius360XGlobal.MediumPopupSize;
		var device = DeviceInfo.Current.Idiom;
		if (device == DeviceIdiom.Desktop)
		{
			DisplayActionPopupSize.Size = size;
		}
		else if (DeviceInfo.Platform == DevicePlatform.iOS)
		{
			if (device == DeviceIdiom.Phone)
			{
				// On iOS phones the shared medium width is kept but the height is fixed at 320,
				// while other iOS idioms use 410.
				Size phonesize = new Size(size.Width, 320);
				DisplayActionPopupSize.Size = phonesize;
			}
			else
			{
				Size tabletsize = new Size(size.Width, 410);
				DisplayActionPopupSize.Size = tabletsize;
			}
		}
		else
		{
			DisplayActionPopupSize.Size = size;
		}
	}

	private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
	{
		// A selected item that is not a SalesTaxCode closes with null, the same result as the
		// close button.
		Close(e.SelectedItem as SalesTaxCode);
	}
	private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
	{
		var data = (sender as View).BindingContext as SalesTaxCode;
		Close(data);
	}
	private void CloseClicked(object sender, EventArgs e)
	{
		Close();
	}
}
