/*
 * Code-behind for a MAUI XAML view whose constructor builds its markup-defined interface.
 */
namespace BelraTro;

public partial class InvoiceView
{
    public InvoiceView()
    {
        InitializeComponent();
    }
}
