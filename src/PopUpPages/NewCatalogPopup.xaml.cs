/*
 * Shows a popup bound to a new product catalog view model and sizes it from the shared global
 * popup size. The constructor sets the popup's own size, sizes the inner NewCatalogpopup element,
 * then subscribes to display changes so the size is set again on rotation. CloseClicked removes
 * that subscription before closing.
 */
using System.Reflection;
using CommunityToolkit.Maui.Views;
using BelraTro.ViewModels;

namespace BelraTro.PopUpPages
{
    public partial class NewCatalogPopup : Popup
    {
        /// <summary>
        /// Same instance as the BindingContext.
        /// </summary>
        ProductCatalogPopupViewModel vm;

        public NewCatalogPopup()
        {
            InitializeComponent();

            this.BindingContext = vm = new ProductCatalogPopupViewModel();

            this.Size = Radius360XGlobal.GetPopupSize();

            PopupSize();

            // The display object holds this handler until CloseClicked removes it.
            DeviceDisplay.Current.MainDisplayInfoChanged += Current_MainDisplayInfoChanged;
        }

        private void Current_MainDisplayInfoChanged(object? sender, DisplayInfoChangedEventArgs e)
        {
            try
            {
                // Both variables read the same PopupSize, so the phone-landscape branch and the
                // other branch assign the same value.
                var maumSize = Radius360XGlobal.PopupSize;
                var PageSize = Radius360XGlobal.PopupSize;
                var Orientationcurr = DeviceDisplay.Current.MainDisplayInfo.Orientation;

                if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone && Orientationcurr == DisplayOrientation.Landscape)
                {
                    this.NewCatalogpopup.Size = maumSize;
                }
                else
                {
                    this.NewCatalogpopup.Size = PageSize;
                }
            }
            catch (System.Exception ex)
            {
                // On failure the error is logged and the popup keeps its previous size.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Every branch assigns the same PopupSize, so the result does not depend on idiom or
        /// platform.
        /// </summary>
        private void PopupSize()
        {
            var maumSize = Radius360XGlobal.PopupSize;
            var PageSize = Radius360XGlobal.PopupSize;

            if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
            {
                if (DeviceInfo.Platform == DevicePlatform.WinUI)
                {
                    this.NewCatalogpopup.Size = PageSize;
                }
                else
                {
                    this.NewCatalogpopup.Size = PageSize;
                }
            }
            else
            {
                this.NewCatalogpopup.Size = PageSize;
            }
        }

        private void CloseClicked(object sender, EventArgs e)
        {
            // Unsubscribing before Close stops resize calls reaching the closed popup.
            DeviceDisplay.Current.MainDisplayInfoChanged -= Current_MainDisplayInfoChanged;
            this.Close();
        }
    }
}
