using BelraTro.Models;
using static Microsoft.Maui.ApplicationModel.Permissions;

namespace BelraTro.CustomControls;

// All the code in this file is included in all platforms.
public partial class Stepper : ContentView
{
    public Stepper()
	{
		// Builds the XAML-declared children; named elements stay null until this runs.
		InitializeComponent();

    }
}
