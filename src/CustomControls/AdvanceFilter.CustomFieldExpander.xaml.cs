/*
 * Builds, in code, the collapsible custom-field section of AdvanceFilter. Its header text,
 * colours, open state and item list all come from bindings to the control's BindingContext
 * (Header, SelectedFilterCount, Expendrcolor, Openexpender, AdvanceCustomInfoList), so that
 * context must expose those properties. Triggers bound to the expander itself swap the arrow glyph
 * and hide the header separator while it is open. Colours are read through a lookup that tries the
 * control's own resources before the application's.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
namespace BelraTro.CustomControls;

/// <summary>
/// Represents a custom control that allows users to filter advanced information.
/// </summary>
public partial class AdvanceFilter : Grid
{
    /// <summary>
    /// Builds the expandable section that lists the custom fields available for filtering.
    /// </summary>
    private Expander CreateCustomFieldExpander()
    {
        var customFieldExpander = new Expander { StyleId = "CustomFieldExpender" };
        customFieldExpander.ExpandedChanged += CustomFieldExpender_ExpandedChanged;
        // The open state follows Openexpender on the binding context, so the section can be opened
        // or closed from that context as well as by tapping.
        customFieldExpander.SetBinding(Expander.IsExpandedProperty, "Openexpender");

        // Row 0 holds the text and the arrow, and row 1 holds the separator line. Column 1 is a
        // fixed 20 units for the arrow, and column 0 takes the remaining width.
        var headerGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Auto) },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(new GridLength(20)) },
            Margin = new Thickness(0, 4, 0, 0)
        };

        // The label reads Header, a space, then SelectedFilterCount. For example, "Custom" with a
        // count of 2 shows "Custom 2", and both parts are coloured by Expendrcolor.
        var headerText = new FormattedString();
        var headerSpan = new Span();
        headerSpan.SetBinding(Span.TextProperty, "Header");
        headerSpan.SetBinding(Span.TextColorProperty, "Expendrcolor");
        headerText.Spans.Add(headerSpan);
        headerText.Spans.Add(new Span { Text = " " });
        var countSpan = new Span();
        countSpan.SetBinding(Span.TextProperty, "SelectedFilterCount");
        countSpan.SetBinding(Span.TextColorProperty, "Expendrcolor");
        headerText.Spans.Add(countSpan);

        var headerLabel = new Label
        {
            FontSize = 16,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            TextColor = (Color)GetStaticResource("PrimaryGray"),
            LineBreakMode = LineBreakMode.WordWrap,
            FormattedText = headerText
        };
        Grid.SetRow(headerLabel, 0);
        headerGrid.Children.Add(headerLabel);

        var arrowLabel = new Label
        {
            Text = "\uDB81\uDC15",
            FontFamily = "materialdesignicons-webfont.ttf",
            VerticalOptions = LayoutOptions.End,
            TextColor = (Color)GetStaticResource("PrimaryGray"),
            FontSize = 26
        };
        Grid.SetRow(arrowLabel, 0);
        Grid.SetColumn(arrowLabel, 1);
        // The source is the expander rather than the BindingContext, so the glyph follows the
        // actual open state however it changed.
        var arrowTrigger = new DataTrigger(typeof(Label))
        {
            Binding = new Binding("IsExpanded", source: customFieldExpander),
            Value = "true"
        };
        arrowTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = "\uDB80\uDF74" });
        arrowLabel.Triggers.Add(arrowTrigger);
        headerGrid.Children.Add(arrowLabel);

        var headerSeparator = new BoxView
        {
            HeightRequest = 1,
            Color = (Color)GetStaticResource("PrimaryGray")
        };
        Grid.SetRow(headerSeparator, 1);
        Grid.SetColumnSpan(headerSeparator, 2);
        var separatorTrigger = new DataTrigger(typeof(BoxView))
        {
            Binding = new Binding("IsExpanded", source: customFieldExpander),
            Value = "true"
        };
        // The header line hides while the section is open. The content's own bottom line, coloured
        // Primary, then marks the end of the section instead.
        separatorTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
        headerSeparator.Triggers.Add(separatorTrigger);
        headerGrid.Children.Add(headerSeparator);

        customFieldExpander.Header = headerGrid;

        var contentGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Auto) }
        };

        // One row is generated per entry of AdvanceCustomInfoList, each built from
        // CreateFilterOptionTemplate.
        var customInfoLayout = new VerticalStackLayout();
        Grid.SetRow(customInfoLayout, 0);
        customInfoLayout.SetBinding(BindableLayout.ItemsSourceProperty, "AdvanceCustomInfoList");
        BindableLayout.SetItemTemplate(customInfoLayout, CreateFilterOptionTemplate());
        contentGrid.Children.Add(customInfoLayout);

        var contentSeparator = new BoxView
        {
            HeightRequest = 1,
            Color = (Color)GetStaticResource("Primary")
        };
        Grid.SetRow(contentSeparator, 1);
        contentGrid.Children.Add(contentSeparator);

        customFieldExpander.Content = contentGrid;
        return customFieldExpander;
    }

    /// <summary>
    /// Keys defined locally shadow application-wide ones. With no current application the lookup
    /// yields null.
    /// </summary>
    private object GetStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        return Application.Current?.Resources[key];
    }
}
