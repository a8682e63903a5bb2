/*
 * Searches and pages the stop list for this page through its view model vm. A change to the search
 * text reloads the grid, replays the page loads made so far, and then filters the list. It also
 * updates the total count, the no-data flag and the activity flag. A nested data-grid command
 * fetches further pages on demand behind a loading indicator, and CloseBackdrop hides the backdrop
 * overlay.
 */
using Microsoft.Extensions.Logging;
using BelraTro.CustomControls;
using BelraTro.Helpers;
using BelraTro.Models;
using BelraTro.Services;
using BelraTro.ViewModels;
using System.Reflection;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;
using static Microsoft.Maui.ApplicationModel.Permissions;

namespace BelraTro;

public partial class StopsView : MasterContentPage
{
    private async void SearchBar_TextChanged(object? sender, TextChangedEventArgs e)
    {
        // Each search starts again from every page loaded so far, so a broader search brings
        // stops back.
        if (!string.IsNullOrEmpty(e.NewTextValue))
        {
            // Read before ReloadGrid, and the loop starts at 1, so currentCount 3 gives at most
            // two GetMoreItems calls. The loop stops early once itemLoadMoreItem turns false.
            int pages = vm.currentCount;
            vm.ReloadGrid();
            for (int page = 1; page < pages && vm.itemLoadMoreItem; page++) vm.GetMoreItems(vm.StopList);
        }
        // Filtering is skipped when a non-empty search finds no loaded stops.
        if (vm.StopList.Count() > 0 || string.IsNullOrEmpty(e.NewTextValue))
        {

            // Cleared text shows the reloaded, unfiltered list.
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                vm.IsActivityInProgres = false;
                vm.ReloadGrid();
                vm.TotalItemCount = vm.StopList.Count;
                vm.IsVisibleNoData = false;
            }
            else
            {
                vm.IsActivityInProgres = true;
                // StopList itself is replaced by the filtered result.
                vm.StopList = vm.FilterItems(vm.StopList);
                if (vm.StopList.Count == 0)
                {
                    vm.IsVisibleNoData = true;

                } 
                else
                {
                    vm.IsVisibleNoData = false;

                }
                vm.TotalItemCount = vm.FilterItems(vm.StopList).Count;
                vm.IsActivityInProgres = false;
            }
        }
    }

    /// <summary>
    /// Setting Id to LoadMoreData makes the grid route its load-more requests to this command.
    /// </summary>
    private class LMStops : DataGridCommand
	{
		public LMStops()
		{
			this.Id = DataGridCommandId.LoadMoreData;
		}

		public override bool CanExecute(object parameter) => true;

		public override async void Execute(object parameter)
		{
			try
			{
                var viewModel = ((BindableObject)Owner).BindingContext as StopsViewModel;
                // A missing load context or no remaining pages ends the call without loading.
                if (parameter == null||(!viewModel.itemLoadMoreItem))
                {
                    return;
                }
            

                ((Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext)parameter).ShowLoadOnDemandLoadingIndicator();
                // Waits 300 ms so the indicator shows before the next page is appended.
                await Task.Delay(300);
                viewModel.GetMoreItems(viewModel.StopList);
                ((Telerik.Maui.Controls.Compatibility.DataGrid.LoadOnDemandContext)parameter).HideLoadOnDemandLoadingIndicator();

            }
			catch (Exception ex)
			{
                // Execute is async void, so errors are logged here instead of being thrown.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
		}
	}

    private async System.Threading.Tasks.Task CloseBackdrop()
	{
		try
		{
			// Lets touches pass through the backdrop again while the view model hides it.
			this.Backdrop.InputTransparent = true;
            this.vm.IsVisibleBackdrop = false;
        }
		catch (Exception ex)
		{
            BaseViewModel.AppErrorLogs(ex, nameof(StopsView), MethodBase.GetCurrentMethod().Name, "");
        }
	}
}
