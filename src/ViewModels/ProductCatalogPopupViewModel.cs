/*
 * Backs the product-catalog popup with six commands: sort apply, sort clear, catalog action, add
 * catalog, custom field and email cancel. Each command calls a private async void method that
 * shows the same Shell alert with a single OK button. The commands are created in the constructor,
 * so views bind to them right after the object is built. No state is shared between the methods.
 */
using System;

namespace BelraTro.ViewModels
{
    public class ProductCatalogPopupViewModel: BBaseViewModel
    {
        public ProductCatalogPopupViewModel()
        {
            SortApplyCommand = new Command(() =>
            {
                SortApplyExecute();
            });

            SortClearCommand = new Command(() =>
            {
                SortClearExecute();
            });

            CatalogActionCommand = new Command(() =>
            {
                CatalogActionExecute();
            });

            AddCatalogCommand = new Command(() =>
            {
                AddCatalogExecute();
            });

            ProductCustomFieldCommand = new Command(() =>
            {
                ProductCustomFieldExecute();
            });

            EmailCancelCommand = new Command(() =>
            {
                EmailCancelExecute();
            });
        }

        public Command SortApplyCommand { get; set; }
        public Command SortClearCommand { get; set; }
        public Command CatalogActionCommand { get; set; }
        
        public Command AddCatalogCommand { get; set; }
        public Command ProductCustomFieldCommand { get; set; }
        public Command EmailCancelCommand { get; set; }

        /// <summary>
        /// Each handler awaits Shell.Current.DisplayAlert and does nothing after the user taps OK.
        /// </summary>
        private async void SortApplyExecute()
        {
             await Shell.Current.DisplayAlert("Alert", "We are creating something exciting for you!", "OK");
        }

        private async void SortClearExecute()
        {
             await Shell.Current.DisplayAlert("Alert", "We are creating something exciting for you!", "OK");
        }

        private async void CatalogActionExecute()
        {
             await Shell.Current.DisplayAlert("Alert", "We are creating something exciting for you!", "OK");
        }

        private async void AddCatalogExecute()
        {
             await Shell.Current.DisplayAlert("Alert", "We are creating something exciting for you!", "OK");
        }

        private async void ProductCustomFieldExecute()
        {
             await Shell.Current.DisplayAlert("Alert", "We are creating something exciting for you!", "OK");
        }

        private async void EmailCancelExecute()
        {
             await Shell.Current.DisplayAlert("Alert", "We are creating something exciting for you!", "OK");
        }
    }
}
