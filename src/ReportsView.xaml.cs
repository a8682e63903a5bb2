/*
 * Code-behind for a XAML page whose constructor loads its markup-declared layout.
 */
using BelraTro.CustomControls;
using System.Runtime.CompilerServices;

namespace BelraTro;

public partial class ReportsView : MasterContentPage
{
	public ReportsView()
	{
		InitializeComponent();
	}
}
