/*
 * Builds the payment-receive page in code by binding page properties, the total and due labels,
 * the signature link, the reset button and the data grid to paths on a PaymentReceiveViewModel. It
 * also registers a load-more command on the grid. When the grid asks for more rows, that command
 * takes the view model from the grid's binding context and has it add items to PaymentList.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Platform;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;
using BelraTro.CustomControls;
using Telerik.Maui.Controls.Compatibility.Data;
using BelraTro.Models;
using Telerik.Maui.Controls.Compatibility;
using System.Reflection;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Storage;
using CommunityToolkit.Mvvm.Messaging.Messages;
namespace BelraTro.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PaymentReceiveView : MasterContentPage
{
	public PaymentReceiveView()
	{
		
		// Bindings are set by path only and resolve once the BindingContext below is assigned.
		InitializeComponentLocal();
		this.BindingContext = new PaymentReceiveViewModel();
	}

    //To Intialize Component
	private void InitializeComponentLocal()
	{
		SetValue(VisualElement.BackgroundColorProperty, ResourceHelper.GetResource<Color>("SecondaryColor"));
		SetValue(Page.TitleProperty, "ParentPage");
		SetValue(MasterContentPage.PageTitleProperty, "Add Payment");
		this.SetBinding(MasterContentPage.IsActivityInProgresProperty, "IsActivityInProgres");
		this.SetBinding(MasterContentPage.CustomerNameProperty, "DeliveredOrder.CustomerName");
		this.SetBinding(MasterContentPage.SrNumberProperty, "SrNumber");
		this.SetBinding(MasterContentPage.PaymentMethodsProperty, "PaymentMethods");
		this.SetBinding(MasterContentPage.PaymentMethodProperty, "PaymentMethod");
		this.SetBinding(MasterContentPage.RefNumberProperty, "RefNumber");
		this.SetBinding(MasterContentPage.PaymentAmountProperty, "PaymentAmount");
		this.SetBinding(MasterContentPage.AddCommandProperty, "AddCommand");
		this.SetBinding(MasterContentPage.IsAddEnableProperty, "IsAddEnable");
		this.SetBinding(MasterContentPage.PaymentListProperty, "PaymentList");
		this.SetBinding(MasterContentPage.IsVisibleNoDataProperty, "IsVisibleNoData");
		dataGridView.SetBinding(RadDataGrid.ContextProperty, "ReceivedgridContext");
		// The page content is replaced by MainMasterGrid, which holds the grid and labels bound
		// below.
		SetValue(ContentPage.ContentProperty, MainMasterGrid);
		TotalAmountLabel.SetBinding(Label.TextProperty, "TotalAmount");
		ToPayLabel.SetBinding(Label.TextProperty, "DueAmount");
		SignatureLink.SetBinding(LinkLabel.CommandProperty, "DeliveryAcceptanceSignatureCommand");
		DeliveredQtyReset.SetBinding(Button.CommandProperty, "ResetDeliveredQtyCommand");
		// Adds the load-more command only if it is not already registered, so the grid never holds
		// two.
		if (!dataGridView.CommandService.Contains<LMPaymentReceive>())
		{
			dataGridView.CommandService.Add(new LMPaymentReceive());
		}
	}

	private class LMPaymentReceive : DataGridCommand
	{
        // To instantiate
        public LMPaymentReceive()
		{
			// The LoadMoreData id makes the grid call Execute whenever it requests more rows.
			base.Id = DataGridCommandId.LoadMoreData;
		}

		public override bool CanExecute(object parameter)
		{
			// Whether items really load is decided inside Execute by the view model flag.
			return true;
		}

        // this method is used to load additional items based on scrolling
		public override async void Execute(object parameter)
		{
			try {
			PaymentReceiveViewModel viewModel = base.Owner.BindingContext as PaymentReceiveViewModel;
			if (parameter != null)
			{
				// When the view model reports no more items, the method returns without showing
				// the indicator.
				if (!viewModel.itemLoadMoreItem)
				{
					return;
				}
				((LoadOnDemandContext)parameter).ShowLoadOnDemandLoadingIndicator();
				// Waits 300 ms with the indicator visible before fetching the next items.
				await Task.Delay(300);
				viewModel.GetMoreItems(viewModel.PaymentList);
				((LoadOnDemandContext)parameter).HideLoadOnDemandLoadingIndicator();
			}
			}
			catch (Exception ex)
			{
				// Because Execute is async void, exceptions cannot reach the caller, so they are
				// logged here.
				BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
			}
		}
	}
}
