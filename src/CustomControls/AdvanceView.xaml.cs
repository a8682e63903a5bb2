/*
 * Code-behind for a MAUI content view that only loads its XAML layout.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using BelraTro.Models;

namespace BelraTro.CustomControls
{
    public partial class AdvanceView : ContentView
    {
        public AdvanceView()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
