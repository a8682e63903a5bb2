/*
 * Builds a list row template whose rows show only a fixed "List Content" label in a padded,
 * centered layout, with nothing bound from the item.
 */
using BelraTro.ViewModels;
using System.Runtime.CompilerServices;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using BelraTro.Models;

namespace BelraTro;

public partial class TruckLoadingDetailsView : CustomControls.MasterContentPage


{
    private static DataTemplate CreateListContentTemplate()
    {
        // The lambda runs once for each row the list creates, so each row gets its own ViewCell
        // rather than sharing one.
        return new DataTemplate(() => new ViewCell
        {
            View = new StackLayout
            {
                Padding = new Thickness(5, 5),
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    new Label { Text = "List Content" }
                }
            }
        });
    }
}
