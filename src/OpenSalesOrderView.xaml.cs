/*
 * Code-behind for a XAML view whose markup is compiled at build time.
 */
using Microsoft.Maui.Controls.Xaml;

namespace BelraTro;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class OpenSalesOrderView
{
    public OpenSalesOrderView()
    {
        // Builds the XAML-declared elements, so named elements exist only after this call.
        InitializeComponent();
    }
}
