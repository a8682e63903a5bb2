/*
 * Pairs a title with an isChecked flag whose changes raise PropertyChanged.
 */
using CommunityToolkit.Mvvm.ComponentModel;


namespace BelraTro.ViewModels
{
    [INotifyPropertyChanged]
    public partial class CustomFields
    {
        [ObservableProperty]
        public bool isChecked;

        /// <summary>
        /// Setting Title raises no change notification.
        /// </summary>
        public string Title { get; set; }
    }
}
