// The host's view of the stand-in controls (stubs/CommunityToolkit.Maui, stubs/Telerik.Maui.Controls.Compatibility):
// the open popups and toasts, and the rows and selection of the data grid, combo box, list view and
// segmented control.
using System.Collections;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Views;
using Telerik.Maui.Controls;
using Telerik.Maui.Controls.Compatibility.DataControls.ListView;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTroHost
{
    static class StandIns
    {
        public static Element TopPopup() => Popup.OpenPopups.LastOrDefault();

        public static void OnToast(Action<string> show) => Toast.Shown += show;

        // As a tap outside the popup.
        public static string Dismiss(Element popup)
        {
            if (!((Popup)popup).CanBeDismissedByTappingOutsideOfPopup)
            {
                return "this popup closes only through its own buttons";
            }
            ((Popup)popup).Close();
            return null;
        }

        public static string Describe(Element element, string name, Func<Element, string, string, string, string, string> target) => element switch
        {
            RadDataGrid grid => target(grid, "grid", name ?? grid.AutomationId,
                string.Join(" | ", grid.Columns.Select(c => c.HeaderText ?? c.PropertyName)) + (grid.SelectedItem == null ? "" : "  selected: " + RowText(grid, grid.SelectedItem)), null),
            RadComboBox combo => target(combo, "combo", name ?? combo.Placeholder ?? combo.AutomationId,
                combo.SelectedItem == null ? "(none)" : RowText(combo, combo.SelectedItem), combo.Placeholder),
            RadListView list => target(list, "list", name ?? list.AutomationId, null, null),
            RadSegmentedControl tabs => target(tabs, "tabs", name ?? tabs.AutomationId, tabs.SelectedIndex < 0 ? "(none)" : "selected " + (tabs.SelectedIndex + 1), null),
            _ => null,
        };

        public static IReadOnlyList<object> Rows(Element element) => element switch
        {
            RadDataGrid grid => grid.DisplayedItems,
            RadComboBox combo => List(combo.ItemsSource),
            RadListView list => List(list.ItemsSource),
            RadSegmentedControl tabs => List(tabs.ItemsSource),
            _ => null,
        };

        public static DataTemplate ItemTemplate(Element list) => (list as RadListView)?.ItemTemplate;

        public static View CellView(object cell) => (cell as ListViewTemplateCell)?.View;

        public static string RowText(Element list, object item) => list switch
        {
            RadDataGrid grid => string.Join(" | ", grid.Columns.Select(c => c.PropertyName == null ? "" : Value(item, c.PropertyName))),
            RadComboBox combo => Value(item, combo.DisplayMemberPath),
            _ => null,
        };

        public static string Select(Element element, object item)
        {
            switch (element)
            {
                case RadDataGrid grid:
                    grid.SelectedItem = item;
                    return null;
                case RadComboBox combo:
                    combo.SelectedItem = item;
                    return null;
                case RadListView list:
                    list.SelectedItem = item;
                    return null;
                case RadSegmentedControl tabs:
                    tabs.SelectedIndex = List(tabs.ItemsSource).ToList().IndexOf(item);
                    return null;
            }
            return "cannot pick from that";
        }

        public static string LoadMore(Element grid)
        {
            if (grid is not RadDataGrid dataGrid)
            {
                return "not a grid";
            }
            Await(dataGrid.RequestLoadMore());
            return null;
        }

        // An async void handler, so that the host waits for the load as for a user's tap.
        static async void Await(Task task) => await task;

        static IReadOnlyList<object> List(IEnumerable items) => items?.Cast<object>().ToList() ?? new List<object>();

        // A bound value by property path, as the controls' bindings read it.
        static string Value(object item, string path)
        {
            foreach (var part in string.IsNullOrEmpty(path) ? Array.Empty<string>() : path.Split('.'))
            {
                item = item is IDictionary d ? d[part] : item?.GetType().GetProperty(part)?.GetValue(item);
            }
            return item?.ToString() ?? "";
        }
    }
}
