/*
 * Builds the page's XAML layout, then binds it to a new SalesOrderPdfViewModel instance.
 */
using BelraTro.CustomControls;
using BelraTro.ViewModels;

namespace BelraTro.Views;

public partial class SalesOrderPdfView : MasterContentPage
{
    public SalesOrderPdfView()
    {
        InitializeComponent();
        BindingContext = new SalesOrderPdfViewModel();
    }
}
