/*
 * Shows a customer price list in a grid popup. The constructor prepares the view model's dynamic
 * grid property, builds the grid columns from PricePropertyList, sizes the popup and then loads
 * the price list. The popup can close with one of two result strings, one for a user close and one
 * for a resize.
 */
using System.Reflection;
using CommunityToolkit.Maui.Views;
using Telerik.Maui.Controls.Compatibility.DataGrid;
namespace BelraTro.PopUpPages;

public partial class PriceHistoryPopup : Popup
{
    #region Variables
    CustomerAccountViewModel vm;
    #endregion
    #region Initialize
    internal PriceHistoryPopup(CustomerAccountViewModel vm)
    {
        try
        {
            InitializeComponent();
            BindingContext = this.vm = vm;
            vm.SetViewDynamicProperty("CustomerAccount", "CustomerPriceListGrid");
            DataGridInit();
            PopupSize();
            vm.LoadPriceList();            
        }
        catch (Exception)
        {

        }
    }
    #endregion
    #region Private Methods
    private void PopupSize()
    {
        var defaultSize = Radius360XGlobal.PopupSize;
        PriceHistoryPopupSize.Size = defaultSize;
    }
    private void DataGridInit()
    {
        try
        {
            // Column setup errors are logged with the class and method name instead of being
            // rethrown, so construction continues.
            vm.objRadius360XQuery.SetGridColumn(priceDataGrid, vm.PricePropertyList);
        }
        catch (Exception e)
        {
            MethodBase _mName = MethodBase.GetCurrentMethod();
            string _cName = _mName.DeclaringType.Name;
            BaseViewModel.AppErrorLogs(e, _cName, _mName.Name, "");
        }
    }
    #endregion
    #region Events
    private void CloseClicked(object sender, EventArgs e)
    {
        // The result string lets the code awaiting this popup tell a user close from
        // CloseOnResize.
        Close("OnlyClose");
    }
    #endregion
    #region Close Method
    public void CloseOnResize()
    {
        // vm is set only once construction gets past InitializeComponent.
        if (vm != null)
        {
            Close("CloseOnResize");
        }
    }
    #endregion
}
