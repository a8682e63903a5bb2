// Stand-in for Telerik UI for .NET MAUI's DataGridCommand: a command added to RadDataGrid.Commands,
// which the grid runs with a LoadOnDemandContext when it needs more rows (RadDataGrid.RequestLoadMore).
namespace Telerik.Maui.Controls.Compatibility.DataGrid.Commands
{
    public enum DataGridCommandId
    {
        LoadMoreData,
        LoadOnDemand,
        LoadMoreItems
    }

    public abstract class DataGridCommand
    {
        public DataGridCommandId Id { get; set; }

        /// <summary>The grid the command was added to.</summary>
        public RadDataGrid Owner { get; internal set; }

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public virtual void Execute(object parameter)
        {
        }
    }
}
