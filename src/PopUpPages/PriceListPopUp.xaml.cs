/*
 * Shows a popup where the user picks a price level for one order grid row and hands the choice
 * back as the popup result. The constructor keeps the row, shows the clear-override button only
 * for manually priced rows, binds a view model, sizes the popup for the device and styles the grid
 * according to a client option. A list selection, a tap or a grid selection closes the popup with
 * a PriceLevelPerItem. Clearing the override closes it with the string "OverridePriceCleared", and
 * the close button returns no result.
 */
using Telerik.Maui.Controls.Compatibility;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using BelraTro.Models;
using Microsoft.Maui.Graphics;
using CommunityToolkit.Maui.Views;
using Telerik.Maui.Controls.Compatibility.Common.Data;

namespace BelraTro.PopUpPages;

public partial class PriceListPopUp : Popup
{
	/// <summary>
	/// Row being priced; Clear_Override_Clicked resets its manual pricing flag directly.
	/// </summary>
	NewOrderGridProperty selectedItem;
    public PriceListPopUp(NewOrderGridProperty item)
	{
		InitializeComponent();
		selectedItem = item;
		if (item.IsManualPricing)
		{
			ClearOverrideBtn.IsVisible = true;
		}
		BindingContext = new NewOrderPopupViewModel(item);
		PopupSize();
		PriceGridStyle();
	}

	private void PriceGridSelectStyle()
	{
        var rowSelectStyle = new DataGridBorderStyle();
        // Each resource is optional: if a key is missing, that color keeps the style's default.
        // The cast assumes the resource holds a Color.
        if (Application.Current!.Resources.TryGetValue("RowSelect", out var bgBlueSelectBrush))
        {
            var rowSelectColor = (Color)bgBlueSelectBrush;
            rowSelectStyle.BackgroundColor = rowSelectColor;
        }
        if (Application.Current.Resources.TryGetValue("LightBgFrame", out var lightBgFrame))
        {
            var lightBgFrameColor = (Color)lightBgFrame;
            rowSelectStyle.BorderColor = lightBgFrameColor;
        }
        rowSelectStyle.BorderThickness = 2;
        itemPriceGrid.SelectionStyle = rowSelectStyle;
    }

    /// <summary>
    /// Transparent, zero-width selection, so a selected row shows no highlight.
    /// </summary>
    private void DisabledPriceGridSelectStyle()
    {
        var rowSelectStyle = new DataGridBorderStyle();
        rowSelectStyle.BackgroundColor = Colors.Transparent;
        rowSelectStyle.BorderColor = Colors.Transparent;
        rowSelectStyle.BorderThickness = 0;
        itemPriceGrid.SelectionStyle = rowSelectStyle;
    }

    private void PriceGridHoverStyle()
    {
        var rowHoverStyle = new DataGridBorderStyle();
        rowHoverStyle.BackgroundColor = Colors.Transparent;
        rowHoverStyle.BorderColor = Colors.Transparent;
        rowHoverStyle.BorderThickness = 2;
        itemPriceGrid.MouseHoverStyle = rowHoverStyle;
    }

    private void PriceGridStyle()
	{
        // With family automation on, hover and selection are both invisible; otherwise selected
        // rows get the themed highlight.
        if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
        {
            PriceGridHoverStyle();
            DisabledPriceGridSelectStyle();
        }
        else
        {
            PriceGridSelectStyle();
        }
        
    }

	private void PopupSize()
    {
		var mediumSize = Radius360XGlobal.MediumPopupSize;
		var deviceIdiom = DeviceInfo.Current.Idiom;

		if (deviceIdiom == DeviceIdiom.Desktop)
		{
			PriceListPopUpSize.WidthRequest = mediumSize.Width;
			PriceListPopUpSize.HeightRequest = mediumSize.Height;
		}
		else
		{
			// On non-desktop iOS the width stays medium but the height is fixed: 320 on a phone,
			// 410 on any other idiom.
			if (DeviceInfo.Platform == DevicePlatform.iOS)
			{
				if (deviceIdiom == DeviceIdiom.Phone)
				{
					var iosPopSize = new Size(mediumSize.Width, 320);
					PriceListPopUpSize.WidthRequest = iosPopSize.Width;
					PriceListPopUpSize.HeightRequest = iosPopSize.Height;
				}
				else
				{
					var iosPopSize = new Size(mediumSize.Width, 410);
					PriceListPopUpSize.WidthRequest = iosPopSize.Width;
					PriceListPopUpSize.HeightRequest = iosPopSize.Height;
				}
			}
			else
			{
				PriceListPopUpSize.WidthRequest = mediumSize.Width;
				PriceListPopUpSize.HeightRequest = mediumSize.Height;
			}
				
		}
    }

	private async void CloseClicked(object sender, EventArgs e)
	{
		Close();
	}

	private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
	{
		// A selection that isn't a PriceLevelPerItem closes with null.
		this.Close(e.SelectedItem as PriceLevelPerItem);
	}

    private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {

        var priceLevelPerItem = ((View)sender).BindingContext as PriceLevelPerItem;
        this.Close(priceLevelPerItem);
    }

    private void itemPriceGrid_SelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
    {
        // Reduces to: automation off, or manual selection allowed. If AddedItems is null or empty,
        // the popup closes with null.
        if (!Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION)
            || (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION) && Radius360XGlobal.IsAllow(ClientOptionEnum.FAMILY_AUTOMATION_PRICE_MANUAL_SELECTION)))
        {
            this.Close(e.AddedItems?.FirstOrDefault() as PriceLevelPerItem);
        }
        
    }

    private void Clear_Override_Clicked(object sender, EventArgs e)
    {
		// The flag is changed on the shared row before closing, so the caller sees it already
		// cleared.
		selectedItem.IsManualPricing = false;
        this.Close("OverridePriceCleared");
    }
}
