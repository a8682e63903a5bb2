/*
 * Fills the flyout menu with items queried for the currently selected app type, both at
 * construction and whenever SetMenuItem is called again.
 */
using System.Net.Http;
using System.Net.Mail;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using BelraTro.Models;
using BelraTro.Services;
using static BelraTro.MainLib;
using System.Collections.ObjectModel;
using File = System.IO.File;

namespace BelraTro.ViewModels;

public partial class DrawerMenuViewModel : BBaseViewModel
{
    [ObservableProperty]
    ObservableCollection<FlyoutPageItem> menuItems;
    public DrawerMenuViewModel()
    {
        SetMenuItem(App.SelectedApp.ToString());
    }

    internal void SetMenuItem(string appType)
    {
        // Replaces the whole collection instead of editing it, so the view rebinds to the new
        // list.
        MenuItems = new ObservableCollection<FlyoutPageItem>(objRadius360XQuery.GetMenuItems(appType));
    }
}
