/*
 * Builds the item template for filter options: each item is a grid with a fixed 20-unit checkbox
 * column and a label filling the rest, bound to the item's IsChecked and Title, with checkbox
 * changes routed to this control's CheckBox_CheckedChanged handler.
 */
namespace BelraTro.CustomControls;

public partial class AdvanceFilter : Grid
{
    private DataTemplate CreateFilterOptionTemplate()
    {
        // The factory runs once per item, so each item gets its own controls and handler
        // subscription.
        return new DataTemplate(() =>
        {
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(new GridLength(20)),
                    new ColumnDefinition(GridLength.Star)),
                ColumnSpacing = 5
            };

            var checkBox = new CheckBox
            {
                AutomationId = "checkBox"
            };
            checkBox.CheckedChanged += CheckBox_CheckedChanged;
            checkBox.SetBinding(CheckBox.IsCheckedProperty, "IsChecked");
            grid.Children.Add(checkBox);

            var titleLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetBinding(Label.TextProperty, "Title");
            // The control's own resources win; the application's are the fallback, and without
            // either the label keeps its default color.
            if (Resources.TryGetValue("Primary", out var primary)
                || Application.Current?.Resources.TryGetValue("Primary", out primary) == true)
            {
                titleLabel.TextColor = (Color)primary;
            }
            grid.Children.Add(titleLabel);

            return grid;
        });
    }
}
