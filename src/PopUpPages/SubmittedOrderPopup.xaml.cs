/*
 * Shows the submitted order's detail rows in a grid inside a popup that can't be dismissed by
 * tapping outside it. The constructor registers a close message, binds the view model, sizes the
 * popup and then sets up the grid columns. The close button and the close message both remove that
 * registration before closing.
 */
using CommunityToolkit.Mvvm.Messaging;
using BelraTro.ViewModels;
using System.Reflection;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro.PopUpPages;

public partial class SubmittedOrderPopup : CommunityToolkit.Maui.Views.Popup
{
	private SubmittedOrderViewModel vm;
	public SubmittedOrderPopup(SubmittedOrderViewModel vm)
	{
		InitializeComponent();
		Submittedpopup.Padding = new Thickness(4);
		try
		{
			this.CanBeDismissedByTappingOutsideOfPopup = false;
			// The string is the recipient, and registering it twice for string messages throws, so
			// any earlier registration is removed first.
			WeakReferenceMessenger.Default.Unregister<string>("CloseSubmittedOrderPopup");
			WeakReferenceMessenger.Default.Register<string>("CloseSubmittedOrderPopup", (m, e) =>
			{
				// Unregistering here lets the next popup register the same recipient.
				WeakReferenceMessenger.Default.Unregister<string>("CloseSubmittedOrderPopup");
				Close();
			});
			BindingContext = this.vm = vm;
			itemDataGrid.ItemsSource = this.vm.SubmittedOrderDetails;
			itemDataGrid.BindingContext=vm;
			vm.SetViewDynamicProperty("SubmittedOrder", "SubmittedOrderDetailGrid");
			Radius360XGlobal.SetPopupSize(Submittedpopup, EnumPopupSize.Large);
			
			// This runs after vm is assigned because DataGridInit reads its members.
			DataGridInit();
		}
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, "SubmittedORderPopup", "Constructor");
		}
	}
	#region Grid Init method
	private void DataGridInit()
	{
		try
		{
			vm.objRadius360XQuery.SetGridColumn(itemDataGrid, vm.OrderDetailsPropertyList, null, (DataGridStyleSelector)Application.Current.Resources["RowColorPriceAlert"]);
		}
		catch (Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
		}
	}
	#endregion
	private void CloseClicked(object sender, EventArgs e)
	{
		WeakReferenceMessenger.Default.Unregister<string>("CloseSubmittedOrderPopup");
		Close();
	}
	public void CloseOnResize()
	{
		if (Submittedpopup != null)
		{
			Close();
		}
	}
}
