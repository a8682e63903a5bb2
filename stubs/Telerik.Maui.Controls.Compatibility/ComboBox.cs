// Stand-in for Telerik UI for .NET MAUI's RadComboBox, RadBorder and RadEntry. The combo box holds its
// items and selection; picking an item (setting SelectedItem) shows its DisplayMemberPath text in Text and
// Content and raises SelectionChanged. RadEntry is a MAUI Entry; RadBorder holds its border settings.
using System.Collections;

namespace Telerik.Maui.Controls
{
    /// <summary>
    /// Only Single here; Telerik's selection mode also offers Multiple.
    /// </summary>
    public enum ComboBoxSelectionMode
    {
        Single
    }

    /// <summary>
    /// Empty in this stub, while Telerik's arguments carry the items added to and removed from the
    /// selection.
    /// </summary>
    public class ComboBoxSelectionChangedEventArgs : EventArgs
    {
    }

    public class RadComboBox : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = Bindable.Create<RadComboBox, IEnumerable>(nameof(ItemsSource));
        public static readonly BindableProperty SelectedItemProperty = Bindable.Create<RadComboBox, object>(nameof(SelectedItem), null, BindingMode.TwoWay,
            (b, o, n) => ((RadComboBox)b).OnSelectedItemChanged());
        public static readonly BindableProperty DisplayMemberPathProperty = Bindable.Create<RadComboBox, string>(nameof(DisplayMemberPath), null, BindingMode.OneWay,
            (b, o, n) => ((RadComboBox)b).UpdateText());
        public static readonly BindableProperty SearchTextPathProperty = Bindable.Create<RadComboBox, string>(nameof(SearchTextPath));
        public static readonly BindableProperty IsDropDownOpenProperty = Bindable.Create<RadComboBox, bool>(nameof(IsDropDownOpen), false, BindingMode.TwoWay);
        public static readonly BindableProperty IsEditableProperty = Bindable.Create<RadComboBox, bool>(nameof(IsEditable));
        public static readonly BindableProperty IsClearButtonVisibleProperty = Bindable.Create<RadComboBox, bool>(nameof(IsClearButtonVisible), true);
        public static readonly BindableProperty PlaceholderProperty = Bindable.Create<RadComboBox, string>(nameof(Placeholder));
        public static readonly BindableProperty DropDownHeightProperty = Bindable.Create<RadComboBox, double>(nameof(DropDownHeight));
        public static readonly BindableProperty DropDownBackgroundColorProperty = Bindable.Create<RadComboBox, Color>(nameof(DropDownBackgroundColor));
        public static readonly BindableProperty DropDownBorderThicknessProperty = Bindable.Create<RadComboBox, Thickness>(nameof(DropDownBorderThickness));
        public static readonly BindableProperty BorderBrushProperty = Bindable.Create<RadComboBox, Brush>(nameof(BorderBrush));
        public static readonly BindableProperty BorderThicknessProperty = RadBorder.BorderThicknessProperty;
        public static readonly BindableProperty TextColorProperty = Bindable.Create<RadComboBox, Color>(nameof(TextColor));

        readonly Label label = new Label();

        public RadComboBox()
        {
            // The only content is a Label with the selected item's text, so nothing can be picked
            // or typed in, unlike Telerik's combo box, which opens a drop-down list of
            // ItemsSource. IsDropDownOpen, IsEditable and the drop-down settings only hold values
            // here.
            Content = label;
        }

        public event EventHandler<ComboBoxSelectionChangedEventArgs> SelectionChanged;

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

        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }

        public string SearchTextPath
        {
            get => (string)GetValue(SearchTextPathProperty);
            set => SetValue(SearchTextPathProperty, value);
        }

        public bool IsDropDownOpen
        {
            get => (bool)GetValue(IsDropDownOpenProperty);
            set => SetValue(IsDropDownOpenProperty, value);
        }

        public bool IsEditable
        {
            get => (bool)GetValue(IsEditableProperty);
            set => SetValue(IsEditableProperty, value);
        }

        public bool IsClearButtonVisible
        {
            get => (bool)GetValue(IsClearButtonVisibleProperty);
            set => SetValue(IsClearButtonVisibleProperty, value);
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public double DropDownHeight
        {
            get => (double)GetValue(DropDownHeightProperty);
            set => SetValue(DropDownHeightProperty, value);
        }

        public Color DropDownBackgroundColor
        {
            get => (Color)GetValue(DropDownBackgroundColorProperty);
            set => SetValue(DropDownBackgroundColorProperty, value);
        }

        public Thickness DropDownBorderThickness
        {
            get => (Thickness)GetValue(DropDownBorderThicknessProperty);
            set => SetValue(DropDownBorderThicknessProperty, value);
        }

        public Brush BorderBrush
        {
            get => (Brush)GetValue(BorderBrushProperty);
            set => SetValue(BorderBrushProperty, value);
        }

        public Thickness BorderThickness
        {
            get => (Thickness)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>The shown text: the selected item's DisplayMemberPath value.</summary>
        public string Text { get; private set; }

        public double DropDownVerticalOffset { get; set; }
        public double FontSize { get; set; }
        public CornerRadius CornerRadius { get; set; }
        public Style DropDownButtonStyle { get; set; }
        public ComboBoxSelectionMode SelectionMode { get; set; }

        public new void InvalidateMeasure()
        {
            base.InvalidateMeasure();
        }

        void OnSelectedItemChanged()
        {
            UpdateText();
            SelectionChanged?.Invoke(this, new ComboBoxSelectionChangedEventArgs());
        }

        void UpdateText()
        {
            Text = label.Text = SelectedItem == null ? null : Convert.ToString(PropertyPath.GetValue(SelectedItem, DisplayMemberPath));
        }
    }

    public class RadBorder : ContentView
    {
        public static readonly BindableProperty BorderThicknessProperty = Bindable.Create<RadBorder, Thickness>(nameof(BorderThickness));

        public Thickness BorderThickness
        {
            get => (Thickness)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        public Color BorderColor { get; set; }
        public CornerRadius CornerRadius { get; set; }
    }

    public class RadEntry : Entry
    {
    }
}
