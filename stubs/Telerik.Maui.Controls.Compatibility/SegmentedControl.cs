// Stand-in for Telerik UI for .NET MAUI's RadSegmentedControl: it holds its segments (ItemsSource) and
// the selected index; changing SelectedIndex raises SelectionChanged with the new index.
using System.Collections;

namespace Telerik.Maui.Controls
{
    /// <summary>
    /// Sets no Content, so no segments are drawn and the colours only hold values, unlike Telerik's
    /// control, which shows ItemsSource as tappable segments.
    /// </summary>
    public class RadSegmentedControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = Bindable.Create<RadSegmentedControl, IEnumerable>(nameof(ItemsSource));
        public static readonly BindableProperty SelectedIndexProperty = Bindable.Create<RadSegmentedControl, int>(nameof(SelectedIndex), -1, BindingMode.TwoWay,
            (b, o, n) => ((RadSegmentedControl)b).SelectionChanged?.Invoke(b, new ValueChangedEventArgs<int>((int)n)));
        public static readonly BindableProperty SegmentTextColorProperty = Bindable.Create<RadSegmentedControl, Color>(nameof(SegmentTextColor));
        public static readonly BindableProperty SelectedSegmentTextColorProperty = Bindable.Create<RadSegmentedControl, Color>(nameof(SelectedSegmentTextColor));
        public static readonly BindableProperty SegmentBackgroundColorProperty = Bindable.Create<RadSegmentedControl, Color>(nameof(SegmentBackgroundColor));
        public static readonly BindableProperty SelectedSegmentBackgroundColorProperty = Bindable.Create<RadSegmentedControl, Color>(nameof(SelectedSegmentBackgroundColor));
        public static readonly BindableProperty DisabledSegmentTextColorProperty = Bindable.Create<RadSegmentedControl, Color>(nameof(DisabledSegmentTextColor));

        public event EventHandler<ValueChangedEventArgs<int>> SelectionChanged;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public Color SegmentTextColor
        {
            get => (Color)GetValue(SegmentTextColorProperty);
            set => SetValue(SegmentTextColorProperty, value);
        }

        public Color SelectedSegmentTextColor
        {
            get => (Color)GetValue(SelectedSegmentTextColorProperty);
            set => SetValue(SelectedSegmentTextColorProperty, value);
        }

        public Color SegmentBackgroundColor
        {
            get => (Color)GetValue(SegmentBackgroundColorProperty);
            set => SetValue(SegmentBackgroundColorProperty, value);
        }

        public Color SelectedSegmentBackgroundColor
        {
            get => (Color)GetValue(SelectedSegmentBackgroundColorProperty);
            set => SetValue(SelectedSegmentBackgroundColorProperty, value);
        }

        public Color DisabledSegmentTextColor
        {
            get => (Color)GetValue(DisabledSegmentTextColorProperty);
            set => SetValue(DisabledSegmentTextColorProperty, value);
        }
    }
}
