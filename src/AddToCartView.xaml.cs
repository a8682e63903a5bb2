/*
 * Builds the page from its XAML, then binds one new AddToCartViewModel as BindingContext and sets
 * IsVisiblePendingSyncCount false.
 */
using BelraTro.CustomControls;
using BelraTro.ViewModels;

namespace BelraTro;

public partial class AddToCartView : MasterContentPage
{
    private AddToCartViewModel vm;
    private double lastPanY;
    uint duration = 100;

    double openY = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60;
    public AddToCartView()
    {
        InitializeComponent();
        // vm keeps a typed reference to that same instance.
        BindingContext = vm = new AddToCartViewModel();
		IsVisiblePendingSyncCount = false;
    }
}
