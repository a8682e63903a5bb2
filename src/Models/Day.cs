/*
 * A day model whose id, text and checked flag become change-notifying properties generated by the
 * MVVM Toolkit.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace BelraTro.Models
{
    public partial class Day : ObservableObject
    {
        [ObservableProperty]
        private int id;

        [ObservableProperty]
        public bool isCheckedDayText;

        [ObservableProperty]
        public string dayText;
    }
}
