// Stand-in for Telerik UI for .NET MAUI's RadListView: it holds its items, item template and layout
// settings; picking an item (setting SelectedItem) raises SelectionChanged with the change.
using System.Collections;
using System.Collections.Specialized;
using Telerik.Maui.Controls;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace Telerik.Maui.Controls.Compatibility.DataControls.ListView
{
    /// <summary>
    /// Sets no Content, so no items are shown, unlike Telerik's list view, which lays them out with
    /// ItemTemplate and LayoutDefinition. Load on demand and the item style only hold values here.
    /// </summary>
    public class RadListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = Bindable.Create<RadListView, IEnumerable>(nameof(ItemsSource));
        public static readonly BindableProperty SelectedItemProperty = Bindable.Create<RadListView, object>(nameof(SelectedItem), null, BindingMode.TwoWay,
            (b, o, n) => ((RadListView)b).SelectionChanged?.Invoke(b, n == null
                ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, o)
                : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, n)));
        public static readonly BindableProperty IsLoadOnDemandEnabledProperty = Bindable.Create<RadListView, bool>(nameof(IsLoadOnDemandEnabled));
        public static readonly BindableProperty IsLoadOnDemandActiveProperty = Bindable.Create<RadListView, bool>(nameof(IsLoadOnDemandActive), false, BindingMode.TwoWay);

        public event EventHandler<NotifyCollectionChangedEventArgs> SelectionChanged;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public bool IsLoadOnDemandEnabled
        {
            get => (bool)GetValue(IsLoadOnDemandEnabledProperty);
            set => SetValue(IsLoadOnDemandEnabledProperty, value);
        }

        public bool IsLoadOnDemandActive
        {
            get => (bool)GetValue(IsLoadOnDemandActiveProperty);
            set => SetValue(IsLoadOnDemandActiveProperty, value);
        }

        public int LoadOnDemandBufferItemsCount { get; set; }
        public LoadOnDemandMode LoadOnDemandMode { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public ListViewItemStyle ItemStyle { get; set; }
        public ListViewGridLayout LayoutDefinition { get; set; }
    }

    [ContentProperty(nameof(View))]
    public class ListViewTemplateCell : BindableObject
    {
        public View View { get; set; }
    }

    public class ListViewItemStyle
    {
        public Color BackgroundColor { get; set; }
    }

    public class ListViewGridLayout : BindableObject
    {
        public static readonly BindableProperty SpanCountProperty = Bindable.Create<ListViewGridLayout, int>(nameof(SpanCount), 1);

        public int SpanCount
        {
            get => (int)GetValue(SpanCountProperty);
            set => SetValue(SpanCountProperty, value);
        }

        public double HorizontalItemSpacing { get; set; }
        public double VerticalItemSpacing { get; set; }
    }
}
