/*
 * Attaches a row-tap handler to a RadDataGrid at most once, using the view model's
 * IsDataGridTapScanCommandAssignedToControl flag as shared state, and detaches it in Unassigned.
 * Each tapped row's Item is passed to the view model's ItemClick.
 */
namespace BelraTro;

/// <summary>
/// Left out of the build: the row-tap command that TruckLoadingDetailsView.xaml.cs held, as it stood. It
/// clashes with the LMTodaysOrderForDeliveryDetails of TruckLoadingDetailsView.LoadMore and names
/// ControlCommandBase, IndividualLMHelper and ItemClick, found nowhere.
/// </summary>
public partial class TruckLoadingDetailsView
{
    public class LMTodaysOrderForDeliveryDetails : ControlCommandBase<RadDataGrid>
    {
        /// <summary>
        /// Read when the command is constructed; if the current shell page is not a
        /// TruckLoadingDetailsView, the cast throws there.
        /// </summary>
        readonly TruckLoadingDetailsViewModel _dataGridViewModel = ((TruckLoadingDetailsView)Shell.Current.CurrentPage).vm;

        public override void Execute()
        {
            try
            {
                // Without this guard, a second Execute would add a second handler, and one tap
                // would call ItemClick twice.
                if (_dataGridViewModel.IsDataGridTapScanCommandAssignedToControl)
                {
                    return;
                }
                // The flag is set even when Control is not a RadDataGrid, so later Execute calls
                // will not retry.
                _dataGridViewModel.IsDataGridTapScanCommandAssignedToControl = true;

                if (Control is RadDataGrid _dataGrid)
                {
                    _dataGrid.RowTap += _dataGrid_RowTap;
                }

            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, "TruckLoadingDetailsView", "LMTodaysOrderForDeliveryDetails");
            }
        }

        public override void Unassigned()
        {
            try
            {
                // Only a prior Execute sets the flag, so this skips the unsubscribe and the flag
                // reset when nothing was attached.
                if (_dataGridViewModel.IsDataGridTapScanCommandAssignedToControl == false)
                {
                    return;
                }

                if (Control is RadDataGrid _dataGrid)
                {
                    _dataGrid.RowTap -= _dataGrid_RowTap;
                }

                _dataGridViewModel.IsDataGridTapScanCommandAssignedToControl = false;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, "TruckLoadingDetailsView", "LMTodaysOrderForDeliveryDetails");
            }
        }

        private async void _dataGrid_RowTap(object sender, DataGridRowTapEventArgs e)
        {
            if (e.CurrentItem is null)
            {
                return;
            }
            try
            {
                // A row of any other type throws InvalidCastException, which the catch logs.
                _dataGridViewModel.ItemClick(((IndividualLMHelper)e.CurrentItem!).Item);

            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, "TruckLoadingDetailsView", "_dataGrid_RowTap");
            }
        }
    }

}
