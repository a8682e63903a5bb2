// The host's view of the stand-in controls (stubs/CommunityToolkit.Maui, stubs/Telerik.Maui.Controls.Compatibility):
// the open popups and toasts, and the rows and selection of the data grid (with the selected row's
// cells), combo box, list view and segmented control, and the strokes drawn on a drawing pad.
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
            RadScheduler scheduler => target(scheduler, "scheduler", name ?? scheduler.AutomationId, null, null),
            DrawingView pad => target(pad, "drawing", name ?? pad.AutomationId, pad.Lines.Count + " lines", null),
            _ => null,
        };

        // The selected row's cells, made from their columns' templates as the grid shows them: the row is
        // their BindingContext and the grid their Parent (so their handlers reach the grid's view model).
        // Made once per row and column, so what is typed into a cell stays there.
        public static IEnumerable<(string Header, Element Cell)> SelectedCells(Element element)
        {
            if (element is not RadDataGrid { SelectedItem: object item } grid)
            {
                yield break;
            }
            foreach (var column in grid.Columns.Where(c => c.CellContentTemplate != null).ToList())
            {
                if (Cell(grid, item, column) is Element cell)
                {
                    yield return (column.HeaderText ?? column.PropertyName, cell);
                }
            }
        }

        public static Element Cell(Element grid, object item, string header) => grid is RadDataGrid dataGrid
            && dataGrid.Columns.FirstOrDefault(c => string.Equals(c.HeaderText ?? c.PropertyName, header, StringComparison.OrdinalIgnoreCase)) is DataGridColumn column
            ? Cell(dataGrid, item, column) : null;

        static Element Cell(RadDataGrid grid, object item, DataGridColumn column)
        {
            var made = cells.GetOrCreateValue(item);
            if (!made.TryGetValue(column, out var cell) && (cell = column.CellContentTemplate?.CreateContent() as Element) != null)
            {
                cell.BindingContext = item;
                cell.Parent = grid;
                made[column] = cell;
            }
            return cell;
        }

        // The texts of a template cell's labels (a column bound to no property shows only these).
        static string Labels(Element cell) => cell == null ? "" : string.Join(" ", new[] { (cell as Label)?.Text }
            .Concat(((IVisualTreeElement)cell).GetVisualChildren().OfType<Element>().Select(Labels)).Where(t => !string.IsNullOrEmpty(t)));

        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, Dictionary<DataGridColumn, Element>> cells = new();

        // A stroke on a drawing pad, as the finger draws it: "x,y x,y ..." (one line).
        public static string Draw(Element element, string points)
        {
            if (element is not DrawingView pad)
            {
                return "cannot type into that";
            }
            var line = new DrawingLine();
            foreach (var point in points.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(',')))
            {
                line.Points.Add(new PointF(float.Parse(point[0]), float.Parse(point[1])));
            }
            pad.Lines.Add(line);
            return null;
        }

        public static IReadOnlyList<object> Rows(Element element) => element switch
        {
            RadDataGrid grid => grid.DisplayedItems,
            RadComboBox combo => List(combo.ItemsSource),
            RadListView list => List(list.ItemsSource),
            RadSegmentedControl tabs => List(tabs.ItemsSource),
            RadScheduler scheduler => List(scheduler.AppointmentsSource),
            _ => null,
        };

        public static DataTemplate ItemTemplate(Element list) => (list as RadListView)?.ItemTemplate;

        public static View CellView(object cell) => (cell as ListViewTemplateCell)?.View;

        public static string RowText(Element list, object item) => list switch
        {
            RadDataGrid grid => string.Join(" | ", grid.Columns.Select(c => c.PropertyName == null ? Labels(Cell(grid, item, c)) : Value(item, c.PropertyName))),
            RadComboBox combo => Value(item, combo.DisplayMemberPath),
            RadScheduler => item is Telerik.Maui.Controls.Scheduler.Appointment a ? $"{a.Start:yyyy-MM-dd HH:mm}-{a.End:HH:mm} {a.Subject}" : null,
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
                case RadScheduler scheduler:
                    // A pick on the scheduler taps that appointment.
                    scheduler.TapAppointment((Telerik.Maui.Controls.Scheduler.Appointment)item);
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
