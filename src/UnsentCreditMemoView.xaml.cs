/*
 * Code-behind for the unsent credit memo page; its constructor only loads the compiled XAML
 * layout.
 */
using Microsoft.Maui.Controls.Xaml;

namespace BelraTro
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnsentCreditMemoView : CustomControls.MasterContentPage
    {
        public UnsentCreditMemoView()
        {
            InitializeComponent();
        }
	}
}
