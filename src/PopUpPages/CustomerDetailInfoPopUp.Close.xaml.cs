/*
 * Code-behind for a CommunityToolkit popup that builds its XAML layout on construction and closes
 * itself from a click handler.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Maui.Views;

namespace BelraTro.PopUpPages;

public partial class CustomerDetailInfoPopUp : Popup
{
    public CustomerDetailInfoPopUp()
    {
        InitializeComponent();
        
    }

    private async void CloseClicked(object sender, EventArgs e)
    {
        // Awaiting the close lets the popup finish dismissing before the handler returns.
        await CloseAsync();
        return;
    }
}
