/*
 * Shows an item price grid for the given view model, sizes itself by platform and device type, and
 * passes updates back to the view model. The constructor loads the grid's column list into the
 * view model, builds the columns from it, then queues the dynamic price properties to be set.
 * Updating closes the popup and then runs the view model's update command.
 */
using CommunityToolkit.Maui.Views;
using System.Reflection;
namespace BelraTro.PopUpPages;
public partial class ItemsGridPopUp : Popup
{
    ItemsViewModel vm;
    private DynamicGrid dynamicGrid;
    public ItemsGridPopUp(ItemsViewModel vm)
    {
        InitializeComponent();
        vm.EnableProductImages = Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_PRODUCT_IMAGES);
        // Keeps the view model both as a field, for later handlers, and as the binding context.
        BindingContext = this.vm = vm;
        dynamicGrid = new DynamicGrid();
        // Must run before DataGridInit, which builds the columns from this list.
        vm.PriceDetailsPropertyList = Radius360XGlobal.GetGridPropertyList("Item", "ItemGridDetails");
        PopupSize();
        DataGridInit();
        // Dispatched so the price properties are set after the constructor returns rather than
        // inside it.
        Application.Current.Dispatcher.Dispatch(async () =>
        {
            this.vm.SetItemPriceDynamicProperty();
        });
    }
    private void DataGridInit()
    {
        try
        {
            // Any error here is only logged, so the popup can still open without its columns.
            dynamicGrid.SetGridColumn(itemPriceGrid, vm.PriceDetailsPropertyList, null, null);

        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }
    private void PopupSize()
    {
        Microsoft.Maui.Graphics.Size size = Radius360XGlobal.MediumPopupSize;
        var idiom = Microsoft.Maui.Devices.DeviceInfo.Current.Idiom;
        this.ItemsGridPopUpSize.WidthRequest = size.Width;
        this.ItemsGridPopUpSize.HeightRequest = size.Height;
        // On iOS the width stays at the medium size and the height is fixed: 270 + 50 = 320 on
        // phones and 270 + 140 = 410 otherwise.
        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            if (idiom == DeviceIdiom.Phone)
            {
                var PopupSize = new Size(size.Width, 270 + 50);
                this.ItemsGridPopUpSize.WidthRequest = PopupSize.Width;
                this.ItemsGridPopUpSize.HeightRequest = PopupSize.Height;
            }
            else
            {
                var PopupSize = new Size(size.Width, 270 + 140);
                this.ItemsGridPopUpSize.WidthRequest = PopupSize.Width;
                this.ItemsGridPopUpSize.HeightRequest = PopupSize.Height;
            }
        }
        else
        {
            // Keeps the grid 10 units narrower than the popup.
            this.itemPriceGrid.WidthRequest = size.Width - 10;

        }
    


    }
    private void btnUpdate_Clicked(object sender, EventArgs e)
    {
        try
        {
            Application.Current.Dispatcher.Dispatch(() =>
            {
                // The popup closes before the update command runs.
                Close();
                vm.UpdateCommand.Execute(null);
            });

        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    private void CloseClicked(object sender, EventArgs e)
    {
        Close();
    }
}
