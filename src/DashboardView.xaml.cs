/*
 * Shows the dashboard with its own view model as binding context and asks that view model to
 * reload content whenever the page appears, logging errors instead of throwing.
 */
using System.Reflection;
using Microsoft.Maui.Platform;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Controls.Internals;
using BelraTro.CustomControls;

namespace BelraTro;

public partial class DashboardView : MasterContentPage
{
    public BelraTro.ViewModels.DashboardViewModel vm;
    public DashboardView()
    {
        try
        {
            InitializeComponent();
            vm = new ViewModels.DashboardViewModel();
            // XAML bindings resolve against vm from this point.
            BindingContext = vm;
        }
        catch (Exception e)
        {
            BaseViewModel.AppErrorLogs(e, MethodInfo.GetCurrentMethod().DeclaringType.Name,  MethodBase.GetCurrentMethod().Name);
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // Queuing the reload means it runs after OnAppearing returns, so exceptions raised
            // inside it bypass this catch.
            Dispatcher.Dispatch(() =>
            {
                vm.ReloadContent();
            });
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }
}
