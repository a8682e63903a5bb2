/*
 * Holds a header, a list of CustomFields and three bindable values, for which the toolkit
 * generates properties that raise change notifications.
 */
using System.Collections.Generic;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Color = Microsoft.Maui.Graphics.Color;

namespace BelraTro.ViewModels
{
    [INotifyPropertyChanged]
    public partial class PropertyItems
    {
        /// <summary>
        /// Starts as empty text, not null.
        /// </summary>
        [ObservableProperty]
        public string selectedFilterCount = string.Empty;

        [ObservableProperty]
        public Color expendrcolor;

        [ObservableProperty]
        public bool openexpender;

        /// <summary>
        /// Plain auto-property, so setting it raises no change notification, unlike the generated
        /// ones.
        /// </summary>
        public string Header { get; set; }

        public List<CustomFields> AdvanceCustomInfoList { get; set; }

    }
}
