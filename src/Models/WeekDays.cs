/*
 * Represents one selectable weekday entry for binding, with an index, label, selection flag and
 * two colors.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace BelraTro.Models
{
    public partial class WeekDays : ObservableObject
    {
        public int Index { get; set; }
        public string DayText { get; set; }
        /// <summary>
        /// The toolkit generates an IsSelected property from this field that raises change
        /// notifications, which is why the class is partial; the color properties raise none.
        /// </summary>
        [ObservableProperty]
        public bool isSelected;
        public Microsoft.Maui.Graphics.Color Text_Color
        {
            get;
            set;
        } = Color.FromArgb("#0B73BA");
        public Microsoft.Maui.Graphics.Color Background_Color
        {
            get;
            set;
        } = Colors.White;
    }
}
