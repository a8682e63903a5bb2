using System;
using Telerik.Maui.Controls;
using BelraTro.CustomControls;

#if WINDOWS
using static Microsoft.UI.Xaml.Controls.ListView;
using Microsoft.UI.Xaml.Media.Animation;
#endif

using BelraTro.Models;
using BelraTro.ViewModels;
using Microsoft.Maui.Layouts;

namespace BelraTro.Views;

public partial class OrdersView : MasterContentPage
{
    OrdersViewModel vm;
    public UnsentOrderView unsentOrderView;
    public SubmittedOrderView submittedOrderView;

	public OrdersView()
    {

		InitializeComponent();

        BindingContext = vm = new OrdersViewModel();
        submittedOrderView = new SubmittedOrderView();


    }

    protected override void OnParentSet()
    {
       
        base.OnParentSet();
        
    }
    private void RadSegmentedControl_SelectionChanged(object sender, ValueChangedEventArgs<int> e)
    {
   
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            vm.IsActivityInProgres = true;
           await Task.Delay(30);

            if (e.NewValue == 0)
            {
                if (submittedOrderView == null)
                {
                    submittedOrderView = new SubmittedOrderView();
                }
                contentPresenter.Content = submittedOrderView;
                if (unsentOrderView != null)
                {
                    unsentOrderView.OnDisappearing();
                    unsentOrderView = null;
                }
               submittedOrderView.OnAppearing();
            }
            else if (e.NewValue == 1)
            {
                if (unsentOrderView == null)
                {
                    unsentOrderView = new UnsentOrderView();
                }
                contentPresenter.Content = unsentOrderView;

                if (submittedOrderView != null)
                {
                    submittedOrderView.OnDisappearing();
                    submittedOrderView = null;
                }
    
                unsentOrderView.OnAppearing();

            }

            vm.IsActivityInProgres = false;

        });
    }

    protected override async void OnAppearing()
    {


        if (App.SeletedFlyoutPage == nameof(OrdersView))
        {
            base.OnAppearing();
            vm.IsActivityInProgres = true;
            await Task.Delay(30);

            await vm.SetPending();

            if (SegmentControl != null)
            {
                var shellstate = Shell.Current.CurrentState;
                if (shellstate != null)
                {
                    if (shellstate.Location.ToString() != "//OrdersView/NewOrderView")
                    {
                        SegmentControl.SelectedIndex = 0;
                    }
                }

                if (SegmentControl.SelectedIndex == 0)
                {
                    if (submittedOrderView == null)
                    {
                        submittedOrderView = new SubmittedOrderView();
                    }
                    contentPresenter.Content = submittedOrderView;
                    submittedOrderView.OnAppearing();
                }
                else if (SegmentControl.SelectedIndex == 1)
                {
                    if (unsentOrderView == null)
                    {
                        unsentOrderView = new UnsentOrderView();
                    }
                    contentPresenter.Content = unsentOrderView;
                    unsentOrderView.OnAppearing();

                }
            }
            vm.IsActivityInProgres = false;
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        if (unsentOrderView != null)
        {
            unsentOrderView.OnDisappearing();
        }
        if (submittedOrderView != null)
        {
            submittedOrderView.OnDisappearing();
        }

    }
}
