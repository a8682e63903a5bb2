using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using BelraTro.CustomControls;
using BelraTro.Models;
using BelraTro.ViewModels;
using System;
using System.Threading.Tasks;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using BelraTro.Resources.Localizations;
#if ANDROID
using BelraTro.Platforms.Android.CustomRenderers;
#endif

namespace BelraTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopSellingView : MasterContentPage
    {
        public TopSellingView()
        {
            InitializeComponent();
            idLbl.Text = App.UserId;
#if ANDROID
            this.panCardView = new PanCardView(this);
            this.panCardView.OnPan += OnPan;
            this.panCardView.OnCardClosed += OnCardClosed;
            this.panCardView.OnPanEnd += OnPanEnd;
#endif
        }
        protected override void DismissKeyboard()
        {
            KeyboardHelper.HideKeyboard();
        }

        private async Task CloseToolbar()
        {
            try
            {
                this.Backdrop.InputTransparent = true;
                vm.IsVisibleBackdrop = false;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, "TopSellingView", "CloseToolbar", "");
            }
        }

    }
}
