/*
 * A Grid-based text editor with a floating placeholder label, a border whose stroke follows focus,
 * and bindable Text, Placeholder, PlaceholderColor, IsReadOnlyEditor and TextChangedCommand
 * properties. Property-changed callbacks and constructor bindings push these values into the inner
 * txtEntry and lblPlaceholder. The focus, unfocus and text-change handlers recolor the border and
 * label from application resources. They also animate the label between a resting position and a
 * raised one 20 units up. PlaceHolderChanged picks the resting or raised state from whether the
 * entry holds non-whitespace text, and it runs at construction and again on each unfocus.
 */
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using BelraTro.Handlers;

namespace BelraTro.CustomControls;
public partial class LabelEditorView : Grid
{
    /// <summary>
    /// Two-way, so edits in txtEntry flow back through the constructor binding to whatever Text is
    /// bound to. The callback copies each new value into the entry as text and keeps null as null.
    /// </summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(LabelEditorView), propertyChanged: TextPropertyChanged, defaultBindingMode: BindingMode.TwoWay);
    public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }

    private static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((LabelEditorView)bindable).txtEntry.Text = newValue?.ToString();
    }

    public static readonly BindableProperty TextChangedCommandProperty = BindableProperty.Create(nameof(TextChangedCommand), typeof(ICommand), typeof(LabelEditorView), defaultBindingMode: BindingMode.OneWay);
    public ICommand TextChangedCommand { get => (ICommand)GetValue(TextChangedCommandProperty); set => SetValue(TextChangedCommandProperty, value); }


    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(LabelEditorView), propertyChanged: PlaceholderPropertyChanged, defaultBindingMode: BindingMode.OneWay);
    private static void PlaceholderPropertyChanged(BindableObject bindable, object oldValue, object newValue) => ((LabelEditorView)bindable).lblPlaceholder.Text = newValue?.ToString();
    public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }

    /// <summary>
    /// The white default becomes the label's background, but the focus, unfocus and text-change
    /// handlers later reset that background to white whatever this value is.
    /// </summary>
    public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(LabelEditorView), Colors.White, propertyChanged: PlaceholderColorPropertyChanged, defaultBindingMode: BindingMode.OneWayToSource);
    private static void PlaceholderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue) => ((LabelEditorView)bindable).lblPlaceholder.BackgroundColor = (Color)newValue;
    public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }


    public static readonly BindableProperty IsReadOnlyEditorProperty = BindableProperty.Create(nameof(IsReadOnlyEditor), typeof(bool), typeof(LabelEditorView),
        propertyChanged: IsReadOnlyEditorPropertyChanged, defaultBindingMode: BindingMode.TwoWay);
    public bool IsReadOnlyEditor { get => (bool)GetValue(IsReadOnlyEditorProperty); set => SetValue(IsReadOnlyEditorProperty, value); }
    /// <summary>
    /// The assignments below leave the entry enabled exactly when newValue is false. True first
    /// sets IsEnabled to true, which the next branch flips to false, and false ends as true. The
    /// cast assumes a bool value.
    /// </summary>
    private static void IsReadOnlyEditorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        LabelEditorView vm = (LabelEditorView)bindable;

        vm.txtEntry.IsEnabled = ((bool)newValue) ? true : false;
        if (vm.txtEntry.IsEnabled)
        {
            vm.txtEntry.IsEnabled = false;
        }
        else if (vm.txtEntry.IsEnabled == false)
        {
            vm.txtEntry.IsEnabled = true;
        }

    }
    public LabelEditorView()
    {
        InitializeComponent();
        txtEntry.SetBinding(Editor.TextProperty, new Binding(nameof(Text), source: this));
        // The converter inverts the value, so IsReadOnlyEditor true disables the entry, which
        // matches the net result of the property-changed callback.
        txtEntry.SetBinding(IsEnabledProperty, new Binding(nameof(IsReadOnlyEditor), converter: new InvertBoolConverter(), source: this));
        // Sets the first label position from the entry's current text. With no text, the label
        // rests at offset 0 with size 13.
        PlaceHolderChanged();
    }

    /// <summary>
    /// Raises the label 20 units over 80 ms at size 12 and uses the "Black" resource for the stroke
    /// and label text. If that key is missing, the previous colors stay.
    /// </summary>
    private void txtEntry_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholder.BackgroundColor = Colors.White;

        if (Application.Current.Resources.TryGetValue("Black", out var value))
        {
            var color = (Color)value;
            borderEntry.Stroke = color;
            lblPlaceholder.TextColor = color;
        }
        lblPlaceholder.FontSize = 12;
        lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
    }

    /// <summary>
    /// Restores the "PrimaryGray" colors, then lets PlaceHolderChanged drop the label back only
    /// when the entry is empty or whitespace.
    /// </summary>
    private void txtEntry_Unfocused(object sender, FocusEventArgs e)
    {
        lblPlaceholder.BackgroundColor = Colors.White;
        if (Application.Current.Resources.TryGetValue("PrimaryGray", out var value))
        {
            var color = (Color)value;
            borderEntry.Stroke = color;
            lblPlaceholder.TextColor = color;
        }
        PlaceHolderChanged();
    }

    /// <summary>
    /// Example: text "  " counts as empty, so the label returns to offset 0 at size 13. Text "a"
    /// raises it to -20 at size 12 and sets a black stroke. TranslateTo is not awaited, so the 80
    /// ms animation runs on after the method returns.
    /// </summary>
    private void PlaceHolderChanged()
    {
        try
        {
            if (!string.IsNullOrWhiteSpace(txtEntry.Text))
            {
                borderEntry.Stroke = Colors.Black;
                lblPlaceholder.BackgroundColor = Colors.White;
                lblPlaceholder.TextColor = Color.FromArgb("#5B5B5B");
                lblPlaceholder.FontSize = 12;
                lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
            }
            else
            {
                lblPlaceholder.TextColor = Color.FromArgb("#5B5B5B");
                lblPlaceholder.FontSize = 13;
                lblPlaceholder.TranslateTo(0, 0, 80, Easing.Linear);
            }
        }
        catch (Exception ex)
        {
            // Errors are logged with this class and method name and are not rethrown.
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Tapping anywhere on the control forwards focus to txtEntry.
    /// </summary>
    private void TapGestureRecognizer_Tapped(object sender, EventArgs e) => txtEntry.Focus();

    /// <summary>
    /// Anything that is not boolean true maps to true: true gives false, false gives true, and null
    /// gives true. ConvertBack applies the same rule.
    /// </summary>
    private sealed class InvertBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }

    /// <summary>
    /// Every text change, clearing included, raises the label and applies the "Primary" color. The
    /// resting position only comes back on unfocus.
    /// </summary>
    private void txtEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            if (Application.Current.Resources.TryGetValue("Primary", out var value))
            {
                var color = (Color)value;
                borderEntry.Stroke = color;
                lblPlaceholder.TextColor = color;
            }

            lblPlaceholder.BackgroundColor = Colors.White;
            lblPlaceholder.FontSize = 12;
            lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);

            // The command receives the event sender as its parameter, not the new text. It runs
            // only if CanExecute accepts that sender.
            if (TextChangedCommand != null && TextChangedCommand.CanExecute(sender))
            {
                TextChangedCommand.Execute(sender);
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
}
