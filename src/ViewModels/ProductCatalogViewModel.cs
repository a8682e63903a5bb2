/*
 * Backs the product-catalog page. Five string-parameter commands open the new-catalog,
 * product-catalog, preference, email and sort popups through Shell. Only the preference and email
 * popups are stored in fields, so ClosePopupOnResize can close one of them when the page resizes.
 * Each stored field is cleared once its popup returns a closing result. The page also holds
 * observable size values and an add-catalog open flag.
 */
using CommunityToolkit.Maui.Views;
using BelraTro.Models;
using BelraTro.PopUpPages;
using System;

namespace BelraTro.ViewModels
{
    public class ProductCatalogViewModel: BBaseViewModel
    {
        private EmailPopUp emailPopup;
        private ProductCatalogPreferencePopup productCatalogPreferencePopup;

        public ProductCatalogViewModel()
        {
            // The string parameter from each binding is passed along, but no handler reads it.
            BtnActionCommand = new Command<string>((str) =>
            {
                BtnActionExecute(str);
            });
            BtnProductCommand = new Command<string>((str) =>
            {
                BtnProductExecute(str);
            });
            BtnPreferenceCommand = new Command<string>((str) =>
            {
                BtnPreferenceExecute(str);
            });
            BtnEmailCommand = new Command<string>((str) =>
            {
                BtnEmailExecute(str);
            });
            BtnSortCommand = new Command<string>((str) =>
            {
                BtnSortExecute(str);
            });
            // The add-catalog panel starts closed.
            AddProductCatalogIsOpen = false;

        }

        private bool addProductCatalogIsOpen;

        public bool AddProductCatalogIsOpen
        {
            get { return addProductCatalogIsOpen; }
            set {
                // SetProperty raises PropertyChanged only when the value actually changes.
                SetProperty(ref addProductCatalogIsOpen, value);
            }
        }
        private double pageHeight;

        public double PageHeight
        {
            get { return pageHeight; }
            set {
                SetProperty(ref pageHeight, value);
            }
        }

        private double pageWidth;

        public double PageWidth
        {
            get { return pageWidth; }
            set {
                SetProperty(ref pageWidth, value);
            }
        }

        public Command BtnActionCommand { get; set; }
        public Command BtnProductCommand { get; set; }
        public Command BtnPreferenceCommand { get; set; }
        public Command BtnEmailCommand { get; set; }
        public Command BtnSortCommand { get; set; }

        private async void BtnActionExecute(string str)
        {
            // The popup is not stored, so ClosePopupOnResize cannot close it.
            var result = await Shell.Current.ShowPopupAsync(new NewCatalogPopup());
        }


        private async void BtnProductExecute(string str)
        {
            var result = await Shell.Current.ShowPopupAsync(new ProductCatalogPopup());
        }
        private async void BtnPreferenceExecute(string str)
        {
            // The field is set before showing the popup so that a resize during display can reach
            // it.
            Page mypage = Shell.Current;
            productCatalogPreferencePopup = new ProductCatalogPreferencePopup();
            var result = await mypage.ShowPopupAsync(productCatalogPreferencePopup);
            if (result != null)
            {
                // A result of OnlyClose or CloseOnResize means the popup is gone, so the field is
                // released and later resize calls skip it.
                if (result?.ToString() == EnumPopUpOnlyResult.OnlyClose.ToString() || result?.ToString() == EnumPopUpOnlyResult.CloseOnResize.ToString())
                {
                    if (productCatalogPreferencePopup != null)
                    {
                        productCatalogPreferencePopup = null;
                    }
                }
            }
        }

        private async void BtnEmailExecute(string str)
        {
            Page mypage = Shell.Current;
            // Opens the email popup for the Catalog screen without a customer id.
            emailPopup = new EmailPopUp(EnumSFAEmailScreens.Catalog.ToString(),"");
            var result = await mypage.ShowPopupAsync(emailPopup);
            if (result != null)
            {
                if (result?.ToString() == EnumPopUpOnlyResult.OnlyClose.ToString() || result?.ToString() == EnumPopUpOnlyResult.CloseOnResize.ToString() || result == (object)"send")
                {
                    if (emailPopup != null)
                    {
                        emailPopup = null;
                    }
                }
            }
        }

        private async void BtnSortExecute(string str)
        {
            var result = await Shell.Current.ShowPopupAsync(new ProductCatalogSortPopup());
        }

        /// <summary>
        /// The email popup is checked first. The preference popup is closed only when no email
        /// popup is open.
        /// </summary>
        public void ClosePopupOnResize()
        {
            if (emailPopup != null)
                emailPopup.CloseOnResize();
            else if (productCatalogPreferencePopup != null)
                productCatalogPreferencePopup.CloseOnResize();
        }
    }
}
