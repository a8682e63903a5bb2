/*
 * Handles filter events for the price-list item popup, keeping the view model's applied filters,
 * the advance filter control and the grid's commands in step. Applying filters clears the grid
 * commands before filtering. Emptying the filters reloads the data and re-adds an
 * AddItemFromPricelistLMDCommand to the grid.
 */
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Maui.Views;
using BelraTro.Models;
using BelraTro.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Telerik.Maui.Controls;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Telerik.Maui.Controls.Compatibility;
namespace BelraTro.PopUpPages;

public partial class AddItemsfromPriceListPopup : Popup
{
    private void CustomFilterControl_FiltersApplied(object sender, ObservableCollection<ChipsetModel> selectedFilters)
    {
        if (selectedFilters != null && selectedFilters.Count > 0)
        {
            if (vm.AfterApplyFilters != null)
            {
                vm.AfterApplyFilters.Clear();
            }
            // The grid's commands stay empty while filters are applied; the branches below add the
            // command back once no filter remains.
            itemDataGrid.Commands.Clear();
            vm.ShowAndApplySelectedFilter(selectedFilters, 0);
            vm.AdvanceFilterAfterApply();
        }
        else if (vm.AfterApplyFilters != null && vm.AfterApplyFilters.Count() > 0 && selectedFilters.Count() == 0)
        {
            vm.IsVisibleNoData = false;
            vm.ClearAll();
            vm.LoadData();
            itemDataGrid.Commands.Add(new AddItemFromPricelistLMDCommand());
            Radius360XGlobal.ShowToast("Please select some filters to apply.");
        }
        else
        {
            Radius360XGlobal.ShowToast("Please select some filters to apply.");
        }
    }
    private void RemoveAFilter(object sender, ChipsetModel selectedFilterToRemove)
    {
        advanceFitler.RemoveAFilter(selectedFilterToRemove);
        vm.RemoveAFilter(selectedFilterToRemove);
        // The command is restored only when the last filter goes.
        if (vm.AfterApplyFilters.Count() == 0)
        {
            itemDataGrid.Commands.Add(new AddItemFromPricelistLMDCommand());
            vm.IsAdvanceFilterAfterApply = false;
        }
    }

    private void AfterApplyClearAll(object sender, System.EventArgs e)
    {
        vm.IsVisibleNoData = false;
        vm.AfterApplyFilters.Clear();
        // The filter control is cleared too, so its selection matches the empty applied list.
        advanceFitler.RemoveAllFilter();
        vm.LoadData();
        itemDataGrid.Commands.Add(new AddItemFromPricelistLMDCommand());
    }
}
