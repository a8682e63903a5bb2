/*
 * Code-behind page whose constructor only builds the layout declared in its XAML.
 */
namespace BelraTro;

public partial class DriverRouteView : BelraTro.CustomControls.MasterContentPage
{
    public DriverRouteView()
	{
		InitializeComponent();
	}
}
