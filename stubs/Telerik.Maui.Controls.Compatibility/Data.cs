// Stand-in for Telerik UI for .NET MAUI's data descriptors: the sort order, the user sort mode and the
// property sort and group descriptors that RadDataGrid applies to the rows it shows.
namespace Telerik.Maui.Controls.Compatibility.Common
{
    public enum SortOrder
    {
        Ascending,
        Descending
    }
}

namespace Telerik.Maui.Controls.Compatibility.Common.Data
{
    public enum DataGridUserSortMode
    {
        None,
        Single
    }

    public class PropertySortDescriptor
    {
        public string PropertyName { get; set; }
        public SortOrder SortOrder { get; set; }
    }

    public class PropertyGroupDescriptor
    {
        public string PropertyName { get; set; }
        public SortOrder SortOrder { get; set; }
    }
}
