/*
 * Defines the parameterless constructor that builds the OrderGuideView page from its XAML markup.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Storage;
using BelraTro.CustomControls;
using BelraTro.Helpers;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro
{
    public partial class OrderGuideView : MasterContentPage
    {
        #region Constructor
        public OrderGuideView()
        {
            // Must run before any code touches named XAML elements, because those fields remain
            // null until it completes.
            InitializeComponent();
        }
        #endregion
    }
}
