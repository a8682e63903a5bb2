/*
 * Shows a PDF view page that loads its XAML layout and then gets a new PreInvoicePdfViewModel as
 * its binding context.
 */
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using BelraTro.CustomControls;
using System.Runtime;
using Telerik.Maui.Controls.PdfViewer;
namespace BelraTro.Views;

public partial class PreInvoicePdfView : MasterContentPage
{
    //To Instantiate
	public PreInvoicePdfView() 
	{
		InitializeComponent();
		this.BindingContext = new PreInvoicePdfViewModel();
	}
}
