/*
 * Handles the popup's filter events by coordinating the advanceFitler control, the view model vm
 * and itemDataGrid. Removing the last filter chip, or clearing all chips, adds a new
 * AddItemsLMDCommand to the grid, and clearing all also reloads the data. The price button works
 * in two presses: the first opens the toolbar, and the second validates the range and applies it.
 * The advanced-filter button sets layout flags by device idiom, loads custom fields on demand and
 * then reconciles the filter control.
 */
using CommunityToolkit.Maui.Views;
using BelraTro.CustomControls;
using BelraTro.Helpers.Commands;
using BelraTro.ViewModels;
using System.Reflection;
using Telerik.Maui.Controls.Compatibility;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro.PopUpPages;

public partial class AddItemsPopUp : Popup
{
    #region Advance Filter

    /// <summary>
    /// Removing list item
    /// </summary>
    void RemoveAFilter(object sender, ChipsetModel selectedFilterToRemove)
    {
        advanceFitler.RemoveAFilter(selectedFilterToRemove);

        vm.RemoveAFilter(selectedFilterToRemove);

        // Once no applied filters remain, the grid gets a fresh AddItemsLMDCommand and the
        // after-apply state is turned off.
        if (vm.AfterApplyFilters.Count() == 0)
        {
            this.itemDataGrid.Commands.Add(new AddItemsLMDCommand());
            vm.IsAdvanceFilterAfterApply = false;
        }
    }

    /// <summary>
    /// Clear all list item and also remove from filter panel
    /// </summary>
    void AfterApplyClearAll(object sender, EventArgs e)
    {
        vm.IsVisibleNoData = false;
        vm.AfterApplyFilters.Clear();
        advanceFitler.RemoveAllFilter();
        vm.LoadData();
        this.itemDataGrid.Commands.Add(new AddItemsLMDCommand());

    }
    #endregion

    #region Toolbar

    private async void PriceSync_Clicked(object sender, EventArgs e)
    {
        try
        {
            // While the backdrop is hidden, a press only initialises the price range and opens the
            // toolbar, so validation runs on a later press.
            if (!vm.IsVisibleBackdrop)
            {
                vm.PriceRangeInit();

                await OpenToolbar();
                return;
            }

            if (vm.IsCPrice == false && vm.IsSPrice == false)
            {
                await DisplayAlert.ShowAlertAsync("", "Please select filter type CPrice or SPrice to proceed.", "Ok", "");
                return;
            }

            // If MinPrice is 50 and MaxPrice is 20, an alert is shown and no filter is applied.
            // Text that double.Parse cannot read throws and ends up in the catch below.
            if (double.Parse(vm.MinPrice) > double.Parse(vm.MaxPrice))
            {
                await DisplayAlert.ShowAlertAsync("", "Please enter greater than or equal to from price.", "Ok", "");
                return;

            }

            vm.PriceFilterFontAttributes = FontAttributes.Bold;
            vm.PriceSync();

            await CloseToolbar();
        }
        catch (Exception ex)
        {
            // Any failure is logged with this class and method name, and no alert is shown.
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    #endregion

    #region Advance Filter Button Event

    private async void advanceFilterBtn_Clicked(object sender, EventArgs e)
    {

        if (vm.IsVisibleBackdrop == true)
        {
            vm.IsVisibleBackdrop = false;
        }

        if (vm.IsAdvanceFilterAfterApply == true && vm.AfterApplyFilters != null)
        {
            vm.IsAdvanceFilterAfterApply = false;
        }
        else if (vm.IsAdvanceFilterAfterApply == true && vm.AfterApplyFilters != null && vm.AfterApplyFilters.Count() > 0)
        {
            vm.IsAdvanceFilterAfterApply = true;
        }


        // Phones and other idioms set different visibility flags. Only non-phone layouts build the
        // chip section and set row spacing to 6.
        if (DeviceInfo.Idiom == DeviceIdiom.Phone)
        {
            vm.IsAdvanceFilter = true;
            vm.IsAllowAdvanceFilter = false;
            vm.IsAdvanceFilterPhone = false;

        }
        else
        {

            vm.IsAllowAdvanceFilter = false;
            vm.IsAdvanceFilterOffBtn = true;
            vm.IsAdvanceFilter = true;

            //Chips section start
            advanceFitler.ChipSection();
            //Chips section end

            vm.GridRowSpacing = 6;
        }

        // Custom fields are fetched only when the list is null or empty. The busy flag is set
        // first, with a 30 ms delay before the load.
        if (vm.AdvanceCustomFieldList == null || vm.AdvanceCustomFieldList.Count() == 0)
        {
            vm.IsActivityInProgres = true;
            await Task.Delay(30);
            vm.GetCustomFieldFilterList();
            vm.IsActivityInProgres = false;
        }

        // Runs on every press, after any load above.
        advanceFitler.ReconcileFilters();

    }
    #endregion


}
