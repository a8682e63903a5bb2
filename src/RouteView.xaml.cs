/*
 * Page that binds a RouteViewModel as its binding context and asks it to reload its content every
 * time the page appears. Errors thrown while the page is built, or while the reload is being
 * queued, go to BaseViewModel.AppErrorLogs and do not propagate.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using BelraTro.CustomControls;
using BelraTro.Models;
using BelraTro.ViewModels;
using System;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;

namespace BelraTro;

public partial class RouteView : MasterContentPage
{
	RouteViewModel vm;

	public RouteView()
	{
		try
		{
			InitializeComponent();
			BindingContext = vm = new RouteViewModel();
            IsVisiblePendingSyncCount = false;
        }
		catch (Exception ex)
		{
			// Inside a constructor, GetCurrentMethod().Name reports ".ctor".
			BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name);
		}
	}

	protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            Dispatcher.Dispatch(() =>
            {
                vm.ReloadContent();
            });
        }
		catch(Exception ex)
		{
			BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name);
		}
    }
}
