/*
 * Shows a popup sized from the constructor's width and height, with a new
 * ProductCatalogPopupViewModel as its binding context, and closes it when the main display info
 * changes or the close handler runs; both closing paths unsubscribe from the display event first.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;


namespace BelraTro.PopUpPages;

using BelraTro.ViewModels;
using System;


public partial class ProductCatalogEmailPopup : Popup
{
    ProductCatalogPopupViewModel vm;
    double p_height;
    double p_width;
   
    /// <summary>
    /// Width and Height are stored before PopupSize reads them.
    /// </summary>
    public ProductCatalogEmailPopup(double Width = 0, double Height = 0)
	{
		InitializeComponent();		
		BindingContext = vm = new ProductCatalogPopupViewModel();
		p_height = Height;
        p_width = Width;
        PopupSize();

        DeviceDisplay.Current.MainDisplayInfoChanged += Current_MainDisplayInfoChanged;
    }

    private void PopupSize()
    {
        if (DeviceInfo.Platform == DevicePlatform.WinUI)
        {
            // On WinUI each dimension shrinks by 100, so 800x600 becomes 700x500.
            ProductCatalogEmailPopupSize.Size = new Microsoft.Maui.Graphics.Size(p_width - 100, p_height - 100);
        }
        else
        {
            ProductCatalogEmailPopupSize.Size = new Microsoft.Maui.Graphics.Size(p_width, p_height);
        }
    }

    private void Current_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
    {
        // Unsubscribing before closing means this handler runs at most once per popup.
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        try
        {
            // Any exception from closing is swallowed.
            this.Close();
        }
        catch (Exception)
        {

        }

    }

    void CloseClicked(object sender, EventArgs e)
    {
        // Mirrors the display-change path.
        DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
        this.Close();
    }



}
