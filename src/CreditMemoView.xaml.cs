/*
 * Shows a page whose markup is compiled ahead of time and whose only own code loads that markup,
 * building on the MasterContentPage base.
 */
namespace BelraTro;
using System.Diagnostics.Metrics;
using System.Resources;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Networking;
using BelraTro.CustomControls;
using BelraTro.Models;
using Telerik.Maui;


[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CreditMemoView : MasterContentPage
{
	public CreditMemoView()
	{
		// Builds the controls declared in the XAML, so any named element is null until this call
		// returns.
		InitializeComponent();
	}
}
