/*
 * Page code-behind whose constructor only builds the layout declared in XAML.
 */
using BelraTro.CustomControls;

namespace BelraTro.Views;

public partial class ViewCartView : MasterContentPage
{
    public ViewCartView()
    {
        InitializeComponent();
    }

}
