using Microsoft.Maui.Controls;
using BelraTro.CustomControls;
using BelraTro.ViewModels;

namespace BelraTro.Views;
/// <summary>
/// AfterSubmitViewSalesOrderEmailView class is to show web view data after submit of Sales Order.
/// </summary>
public partial class AfterSubmitViewSalesOrderEmailView : MasterContentPage
{
    AfterSubmitViewSalesOrderEmailViewModel vm;
    public AfterSubmitViewSalesOrderEmailView()
    {
        InitializeComponent();
        vm = new AfterSubmitViewSalesOrderEmailViewModel();
        // Binding after InitializeComponent still works; the XAML bindings (Title, WebViewSource,
        // commands) all resolve against this view model.
        BindingContext = vm;
    }
}
