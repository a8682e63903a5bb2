/*
 * Drives a cart screen's compact bill panel and its action buttons for data binding. The
 * constructor wires each Command to a private handler. It then picks whether the panel starts
 * shown from the device idiom and puts it in the expanded state: height 300, with
 * MinimizeCompactBill true. The minimize and maximize handlers switch the height between 20 and
 * 300 and swap the two flags, so after either runs exactly one of them is true. Closing hides the
 * panel, and the remaining commands show a popup or an alert.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using BelraTro.PopUpPages;

using System.Reflection;

namespace BelraTro.ViewModels
{
    class AddToCartViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for CompactBillHeight: 300 while expanded, 20 while collapsed.
        /// </summary>
        private double compactBillHeight;
        private bool isCompactBill;
        /// <summary>
        /// Paired flags that start with minimize true and maximize false, since the maximize field
        /// keeps its default.
        /// </summary>
        private bool minimizeCompactBill;
        private bool maximizeCompactBill;
        public AddToCartViewModel()
        {
            AdvanceFilterPopupCommand = new Command(() => PopupMoreButtonExecutes());
            CompactBillCloseCommand = new Command(() => CompactBillCloseExecute());
            Minimize_BtnCommand = new Command(() => Minimize_BtnExecute());
            Maximize_BtnCommand = new Command(() => Maximize_BtnExecute());

            ClearCommand = new Command(() => ClearExecute()); ;
            ClearAllCommand = new Command(() => ClearAllExecute()); ;

            DeleteCommand = new Command(() => DeleteExecute()); ;

            // Phones start with the compact bill hidden, and every other idiom starts with it
            // shown.
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                IsCompactBill = false;
            }
            else
            {
                IsCompactBill = true;
            }

            // Assigned to the fields directly rather than through the properties, so SetProperty
            // is not invoked for these starting values.
            compactBillHeight = 300;
            minimizeCompactBill = true;
        }

        public double CompactBillHeight
        {
            get => compactBillHeight;
            set
            {
                SetProperty(ref compactBillHeight, value);
            }
        }

        public bool IsCompactBill
        {
            get => isCompactBill;
            set
            {
                SetProperty(ref isCompactBill, value);
            }
        }

        public bool MinimizeCompactBill
        {
            get => minimizeCompactBill;
            set
            {
                SetProperty(ref minimizeCompactBill, value);
            }
        }

        public bool MaximizeCompactBill
        {
            get => maximizeCompactBill;
            set
            {
                SetProperty(ref maximizeCompactBill, value);
            }
        }

        public Command AdvanceFilterPopupCommand { get; set; }
        public Command CompactBillCloseCommand { get; set; }

        public Command Minimize_BtnCommand { get; set; }
        public Command Maximize_BtnCommand { get; set; }

        public Command ClearCommand { get; set; }
        public Command ClearAllCommand { get; set; }

        public Command DeleteCommand { get; set; }

        private async void PopupMoreButtonExecutes()
        {
            try
            {
                // Waits until the popup is dismissed before the flags below are reset.
                await Shell.Current.ShowPopupAsync(new AdvancePopup());

                // The backdrop and more-button flags are reset only on Android, and other
                // platforms leave them unchanged.
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    IsVisibleBackdrop = false;
                    IsVisibleMoreBtn = true;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged rather than rethrown, because an async void handler has
                // no caller to observe it.
                AppErrorLogs(ex, "ItemsViewModel", MethodBase.GetCurrentMethod().Name);
            }
        }

        private async void ClearExecute()
        {
            await Shell.Current.DisplayAlert("Under Construction", "We are creating something exciting for you.", "OK");
        }

        private async void ClearAllExecute()
        {
            await Shell.Current.DisplayAlert("Under Construction", "We are creating something exciting for you.", "OK");
        }

        private async void DeleteExecute()
        {
            await Shell.Current.DisplayAlert("Under Construction", "We are creating something exciting for you.", "OK");
        }

        private void CompactBillCloseExecute()
        {
            // Nothing in this class sets IsCompactBill back to true after construction.
            IsCompactBill = false;
        }

        /// <summary>
        /// Collapses the panel to height 20 and leaves MaximizeCompactBill true and
        /// MinimizeCompactBill false.
        /// </summary>
        private void Minimize_BtnExecute()
        {
            CompactBillHeight = 20;
            MinimizeCompactBill = false;
            MaximizeCompactBill = true;
        }

        /// <summary>
        /// Restores the constructor's state: height 300, with minimize true and maximize false.
        /// </summary>
        private void Maximize_BtnExecute()
        {
            CompactBillHeight = 300;
            MaximizeCompactBill = false;
            MinimizeCompactBill = true;
        }
    }
}
