/*
 * Shows a popup listing the per-item tax rows of one sales order, with bold column footers
 * carrying summed totals. The constructor loads the rows through Radius360Query, sums three
 * amounts into public properties, then builds the grid columns, attaches the footer templates and
 * sizes the popup for the current device. The footer templates read those summed properties, so
 * the sums are computed before the grid is initialised. Both close paths return "Added" to the
 * caller, and CloseOnResize also broadcasts a "Close" message.
 */
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Graphics;
using BelraTro.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;


namespace BelraTro;

public partial class TaxDetailPopup : Popup
{
    public List<MasterGridCustom> GridPropertyList { get; set; }
    public ObservableCollection<TaxDetail> TaxOrderDetails { get; set; }
    DynamicGrid dynamicGrid;
    public double ItemTotal { get; set; }
    public double TaxAmount { get; set; }
    public double Total { get; set; }
    Radius360Query objRadius360Query;
    public TaxDetailPopup(string salesOrderId, string taxName, double itemTaxPercent, string viewName = "")
    {
        InitializeComponent();
        dynamicGrid = new DynamicGrid();
        objRadius360Query = new Radius360Query();
        lblTaxName.Text = taxName;
        // A null or empty viewName selects the sales-order query with a false flag; any other
        // value selects the query that takes the view name instead.
        if (string.IsNullOrEmpty(viewName))
        {
            itemDataGrid.ItemsSource = TaxOrderDetails = new ObservableCollection<TaxDetail>(objRadius360Query.GetTaxDetailsBySalesOrderId(salesOrderId, itemTaxPercent, false));
        }
        else
        {
            itemDataGrid.ItemsSource = TaxOrderDetails = new ObservableCollection<TaxDetail>(objRadius360Query.GetTaxDetailsBySalesOrderSupId(salesOrderId, itemTaxPercent, viewName));
        }
        // On an empty result each sum is 0. Rows with ItemTotal 10 and 5.5, for example, give
        // ItemTotal 15.5.
        ItemTotal = TaxOrderDetails.Sum(x => x.ItemTotal);
        TaxAmount = TaxOrderDetails.Sum(x => x.TaxAmount);
        Total = TaxOrderDetails.Sum(x => x.Total);
        GridPropertyList = new();
        // The list fetched for the "NewOrder" / "NewOrderTaxGrid" keys decides which columns
        // DataGridInit creates.
        GridPropertyList = Radius360XGlobal.GetGridPropertyList("NewOrder", "NewOrderTaxGrid");
        DataGridInit();
        // Binding the details grid to the popup itself lets its XAML bindings reach ItemTotal,
        // TaxAmount and Total directly.
        grdTaxDetails.BindingContext = this;
        PopupSize();
        new Telerik.Maui.Controls.Compatibility.DataGrid.DataGridTextColumn().FooterText = Convert.ToString(ItemTotal);
    }
    private void DataGridInit()
    {
        try
        {
            // SelectAllCol looks columns up by the names "Name", "ItemTotal$", "TaxDoller$" and
            // "Total", so it has to run after SetGridColumn has created them from
            // GridPropertyList.
            dynamicGrid.SetGridColumn(itemDataGrid, GridPropertyList, null, null);
            SelectAllCol(itemDataGrid);
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "NewOrderView", "DataGridInit", "");
        }
    }
    /// <summary>
    /// Puts a bold "Total" caption in the footer of the Name column and right-aligned currency sums
    /// under the item total, tax and total columns.
    /// </summary>
    internal void SelectAllCol(Telerik.Maui.Controls.Compatibility.DataGrid.RadDataGrid orderGuidesDataGrid)
    {
        try
        {
            orderGuidesDataGrid.Columns["Name"].FooterContentTemplate = new DataTemplate(() =>
            {
                Label lblSelectAll = new Label();
                lblSelectAll.HeightRequest = 40;
                lblSelectAll.VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center;
                lblSelectAll.HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Start;
                lblSelectAll.Text = "Total";
                lblSelectAll.FontAttributes = Microsoft.Maui.Controls.FontAttributes.Bold;
                lblSelectAll.Margin = new Thickness(2, 0, 0, 0);

                return lblSelectAll;
            });
            orderGuidesDataGrid.Columns["ItemTotal$"].FooterContentTemplate = new DataTemplate(() =>
            {
                Label footerLabel = new Label();
                footerLabel.HeightRequest = 40;
                footerLabel.VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center;
                footerLabel.HorizontalTextAlignment = Microsoft.Maui.TextAlignment.End;
                footerLabel.FontAttributes = FontAttributes.Bold;
                // The lambda runs when the grid instantiates the footer and reads the property at
                // that moment. "C2" formats with the current culture's currency and two decimals,
                // so 1234.5 shows as "$1,234.50" under en-US.
                footerLabel.Text = ItemTotal.ToString("C2");
                return footerLabel;
            });
            orderGuidesDataGrid.Columns["TaxDoller$"].FooterContentTemplate = new DataTemplate(() =>
            {
                Label footerLabel = new Label();
                footerLabel.HeightRequest = 40;
                footerLabel.VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center;
                footerLabel.HorizontalTextAlignment = Microsoft.Maui.TextAlignment.End;
                footerLabel.FontAttributes = FontAttributes.Bold;
                footerLabel.Text = TaxAmount.ToString("C2");
                footerLabel.Margin = new Thickness(0, 0, 2, 0);
                return footerLabel;
            });
            orderGuidesDataGrid.Columns["Total"].FooterContentTemplate = new DataTemplate(() =>
            {
                Label footerLabel = new Label();
                footerLabel.HeightRequest = 40;
                footerLabel.VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center;
                footerLabel.HorizontalTextAlignment = Microsoft.Maui.TextAlignment.End;
                footerLabel.FontAttributes = FontAttributes.Bold;
                footerLabel.Text = Total.ToString("C2");
                footerLabel.Margin = new Thickness(0, 0, 2, 0);
                return footerLabel;
            });

        }
        catch (Exception ex)
        {
        }
    }
    /// <summary>
    /// Desktop, and every platform other than iOS, get the shared medium popup size. An iOS phone
    /// keeps the medium width but gets a fixed height of 320. Any other iOS idiom gets a fixed 550
    /// by 300.
    /// </summary>
    private void PopupSize()
    {
        Size PopPupSize = Radius360XGlobal.MediumPopupSize;
        var idom = Microsoft.Maui.Devices.DeviceInfo.Current.Idiom;
        if (idom == Microsoft.Maui.Devices.DeviceIdiom.Desktop)
        {
            TaxDetailPopupSize.WidthRequest = PopPupSize.Width;
            TaxDetailPopupSize.HeightRequest = PopPupSize.Height;
        }
        else if (Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS)
        {
            if (idom == Microsoft.Maui.Devices.DeviceIdiom.Phone)
            {
                var popupSize = new Size((double)PopPupSize.Width, (double)320);
                TaxDetailPopupSize.WidthRequest = (double)popupSize.Width;
                TaxDetailPopupSize.HeightRequest = (double)popupSize.Height;
                // The grid is made 10 units narrower than the popup, so a medium width of 400
                // gives a grid width of 390.
                itemDataGrid.WidthRequest = PopPupSize.Width - 10;
            }
            else
            {
                TaxDetailPopupSize.WidthRequest = 550;
                TaxDetailPopupSize.HeightRequest = 300;
            }
        }
        else
        {
            TaxDetailPopupSize.WidthRequest = PopPupSize.Width;
            TaxDetailPopupSize.HeightRequest = PopPupSize.Height;
        }
    }
    private async void CloseClicked(System.Object sender, System.EventArgs e)
    {
        // "Added" is the result handed back to whoever awaits this popup.
        Close("Added");
    }

    public async void CloseOnResize()
    {
        try
        {
            Close("Added");
            // Recipients registered with the default WeakReferenceMessenger for string messages
            // receive "Close" after the popup has closed. An exception in either step is logged
            // under this type and method name.
            CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Send("Close");
        }
        catch (System.Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
}
