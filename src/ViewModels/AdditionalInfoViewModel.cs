/*
 * Backs an additional-info screen with visibility flags and commands for data binding. The
 * constructor hides the more button, shows the product custom info list and wires each Command to
 * a private handler. Two handlers open popups for editing or adding a custom field, and the other
 * three show the same alert. The price list flag is never set here, so it keeps its default of
 * false.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using BelraTro.PopUpPages;

namespace BelraTro.ViewModels
{
    public class AdditionalInfoViewModel : BaseViewModel
    {
        private bool isVisibleProductCustomInfoList;
        private bool isVisiblePriceList;
        public AdditionalInfoViewModel()
        {
            IsVisibleMoreBtn = false;
            IsVisibleProductCustomInfoList = true;
            EditCustomFieldCommand = new Command(() => EditCustomFieldExecute());
            AddCustomFieldCommand = new Command(() => AddCustomFieldExecute());
            ProductCustomInfoCommand = new Command(() => ProductCustomFieldExecute());
            PriceListCommand = new Command(() => PricetCustomFieldExecute());
            SaveCommand = new Command(() => SaveExecute());
        }

        /// <summary>
        /// Set to true by the constructor, and no handler here changes it afterwards.
        /// </summary>
        public bool IsVisibleProductCustomInfoList
        {
            get => isVisibleProductCustomInfoList;
            set
            {
                SetProperty(ref isVisibleProductCustomInfoList, value);
            }
        }

        /// <summary>
        /// Stays false unless it is set from outside this class.
        /// </summary>
        public bool IsVisiblePriceList
        {
            get => isVisiblePriceList;
            set 
            {
                SetProperty(ref isVisiblePriceList, value);
            }
        }

        public Command AddCustomFieldCommand { get; set; }
        public Command EditCustomFieldCommand { get; set; }
        public Command ProductCustomInfoCommand { get; set; }
        public Command PriceListCommand { get; set; }
        public Command SaveCommand { get; set; }

        /// <summary>
        /// Declared async void so it can serve as a Command delegate, and nothing runs after the
        /// popup closes.
        /// </summary>
        private async void EditCustomFieldExecute()
        {
            await Shell.Current.ShowPopupAsync(new EditPopup());
        }

        private async void AddCustomFieldExecute()
        {
            await Shell.Current.ShowPopupAsync(new ProductCustomFieldPopup());
        }

        /// <summary>
        /// Changes neither list visibility flag and only shows an alert, as do the next two
        /// handlers.
        /// </summary>
        private async void ProductCustomFieldExecute()
        {
            await Shell.Current.DisplayAlert("Alert", "We are creating something exciting for you!", "OK");
        }

        private async void PricetCustomFieldExecute()
        {
            await Shell.Current.DisplayAlert("Alert", "We are creating something exciting for you!", "OK");
        }

        private async void SaveExecute()
        {
            await Shell.Current.DisplayAlert("Alert", "We are creating something exciting for you!", "OK");
        }
    }
}
