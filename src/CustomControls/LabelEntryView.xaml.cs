/*
 * Wraps an entry in a Grid with a border, a floating placeholder label and an error label.
 * Bindable properties push their values into the inner entry (txtEntry) and placeholder through
 * change callbacks, and the constructor binds the entry's Text and IsReadOnly back to this
 * control. Focus clears the error and lifts the placeholder. Unfocus restores gray colors, places
 * the placeholder by whether text is present, then runs email validation. Text changes filter
 * numeric input, restyle the control and forward the entry to TextChangedCommand, and every color
 * taken from application resources is skipped when its key is absent.
 */
using BelraTro.Handlers;

using System.Reflection;
using System.Text.RegularExpressions;
using BelraTro.ViewModels;

namespace BelraTro.CustomControls;

public partial class LabelEntryView : Grid
{
    /// <summary>
    /// TwoWay by default, so text typed into the entry flows through the constructor's binding into
    /// Text and on to whatever source is bound here.
    /// </summary>
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(LabelEntryView), propertyChanged: TextPropertyChanged,
            defaultBindingMode: BindingMode.TwoWay);

    private static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (LabelEntryView)bindable;
        // A null value clears the entry, because the null-conditional passes null instead of
        // throwing.
        control.txtEntry.Text = newValue?.ToString();
    }

    public string Text
    {
        get { return (string)GetValue(TextProperty); }
        set { SetValue(TextProperty, value); }
    }

    public static readonly BindableProperty TextChangedCommandProperty =
        BindableProperty.Create(nameof(TextChangedCommand), typeof(System.Windows.Input.ICommand), typeof(LabelEntryView), defaultBindingMode: BindingMode.OneWay);

    public System.Windows.Input.ICommand TextChangedCommand
    {
        get { return (System.Windows.Input.ICommand)GetValue(TextChangedCommandProperty); }
        set { SetValue(TextChangedCommandProperty, value); }
    }

    public static readonly BindableProperty PlaceholderProperty =
        BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(LabelEntryView), propertyChanged: PlaceholderPropertyChanged,
            defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Defaults to white, and the callback applies it to the placeholder's background rather than
    /// its text color.
    /// </summary>
    public static readonly BindableProperty PlaceholderColorProperty =
    BindableProperty.Create(nameof(PlaceholderColor), typeof(Microsoft.Maui.Graphics.Color), typeof(LabelEntryView), defaultValue: Colors.White, propertyChanged: PlaceholderColorPropertyChanged,
        defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// Defaults to Start, and the callback copies it to the entry's HorizontalTextAlignment.
    /// </summary>
    public static readonly BindableProperty TextHorizontalAlignmentProperty =
       BindableProperty.Create(nameof(TextHorizontalAlignmentProperty), typeof(TextAlignment), typeof(LabelEntryView), propertyChanged: TextHorizontalAlignmentPropertyChanged, defaultValue: TextAlignment.Start,
           defaultBindingMode: BindingMode.OneWay);
    public static readonly BindableProperty IsReadOnlyEntryProperty =
       BindableProperty.Create(nameof(IsReadOnlyEntry), typeof(bool), typeof(LabelEntryView), propertyChanged: IsReadOnlyEntryPropertyPropertyChanged,
           defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Besides setting the entry's keyboard, this value is read by txtEntry_TextChanged to filter
    /// numeric input and by txtEntry_Validate to decide whether to check for an email.
    /// </summary>
    public static BindableProperty KeyboardTypeProperty =
    BindableProperty.Create(nameof(KeyboardType), typeof(Keyboard), typeof(LabelEntryView), propertyChanged: KeyboardTypePropertyChanged, defaultValue: Keyboard.Default,
        defaultBindingMode: BindingMode.TwoWay);

    private static void PlaceholderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (LabelEntryView)bindable;
        control.lblPlaceholder.Text = newValue?.ToString();
    }

    public string Placeholder
    {
        get { return (string)GetValue(PlaceholderProperty); }
        set { SetValue(PlaceholderProperty, value); }
    }

    public Microsoft.Maui.Graphics.Color PlaceholderColor
    {
        get { return (Microsoft.Maui.Graphics.Color)GetValue(PlaceholderColorProperty); }
        set { SetValue(PlaceholderColorProperty, value); }
    }

    private static void PlaceholderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (LabelEntryView)bindable;
        control.lblPlaceholder.BackgroundColor = (Microsoft.Maui.Graphics.Color)newValue;
    }

    public TextAlignment TextHorizontalAlignment
    {
        get { return (TextAlignment)GetValue(TextHorizontalAlignmentProperty); }
        set { SetValue(TextHorizontalAlignmentProperty, value); }
    }

    private static void TextHorizontalAlignmentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (LabelEntryView)bindable;
        control.txtEntry.HorizontalTextAlignment = (TextAlignment)newValue;
    }
    public bool IsReadOnlyEntry
    {
        get { return (bool)GetValue(IsReadOnlyEntryProperty); }
        set { SetValue(IsReadOnlyEntryProperty, value); }
    }

    private static void IsReadOnlyEntryPropertyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (LabelEntryView)bindable;
        control.txtEntry.IsReadOnly = (bool)newValue ? true : false;
    }
    private static void KeyboardTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        try
        {
            var control = (LabelEntryView)bindable;
            control.txtEntry.Keyboard = (Keyboard)newValue;

        }
        catch (Exception ex)
        {
            // Exceptions are logged with the class and method name and swallowed, so a value that
            // fails the cast leaves the entry's keyboard unchanged.
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    public Keyboard KeyboardType
    {
        get { return (Keyboard)GetValue(KeyboardTypeProperty); }
        set { SetValue(KeyboardTypeProperty, value); }
    }
    /// <summary>
    /// Copies the entry's keyboard back into KeyboardType, which the TwoWay default then pushes to
    /// any bound source.
    /// </summary>
    private void KeyBoard_TypeChanged(object sender, TextChangedEventArgs e)
    {
        KeyboardType = txtEntry.Keyboard;
    }
 
    string isEmailRegex = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";
    public LabelEntryView()
    {
        InitializeComponent();
        txtEntry.SetBinding(Entry.TextProperty, new Binding("Text", source: this));
        txtEntry.SetBinding(InputView.IsReadOnlyProperty, new Binding("IsReadOnlyEntry", source: this));
        // Places the placeholder at its resting or raised position to match whatever text the
        // entry holds after InitializeComponent.
        PlaceHolderChanged();
    }
    private void txtEntry_Focused(object sender, FocusEventArgs e)
    {
        // A previous validation message is cleared whenever the user returns to the field.
        lblError.Text = "";
        lblPlaceholder.BackgroundColor = Colors.White;
        if (Application.Current.Resources.TryGetValue("Black", out var resourceValue))
        {
            Microsoft.Maui.Graphics.Color color = (Microsoft.Maui.Graphics.Color)resourceValue;
            borderEntry.Stroke = color;
            lblPlaceholder.TextColor = color;
        }
        lblPlaceholder.FontSize = 12;
        // Lifts the label 20 units in 80 ms, and the task is not awaited, so the handler returns
        // while the animation is still running.
        lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
    }
    private void txtEntry_Unfocused(object sender, FocusEventArgs e)
    {
        lblPlaceholder.BackgroundColor = Colors.White;
        if (Application.Current.Resources.TryGetValue("PrimaryGray", out var resourceValue))
        {
            Microsoft.Maui.Graphics.Color color = (Microsoft.Maui.Graphics.Color)resourceValue;
            borderEntry.Stroke = color;
            lblPlaceholder.TextColor = color;
        }
        // The placeholder is restyled before validation, so a failed email check's ErrorRed border
        // replaces the black border that PlaceHolderChanged sets when text is present, and is not
        // overwritten by it.
        PlaceHolderChanged();
        txtEntry_Validate();
    }
    private void PlaceHolderChanged()
    {
        try
        {
            // Whitespace-only text counts as empty, so "   " drops the placeholder back to its
            // 13-point resting position at offset 0.
            if (!string.IsNullOrWhiteSpace(txtEntry.Text))
            {
                borderEntry.Stroke = Colors.Black;
                lblPlaceholder.BackgroundColor = Colors.White;
                lblPlaceholder.TextColor = Microsoft.Maui.Graphics.Color.FromArgb("#5B5B5B");
                lblPlaceholder.FontSize = 12;
                lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
            }
            else
            {
                lblPlaceholder.TextColor = Microsoft.Maui.Graphics.Color.FromArgb("#5B5B5B");
                lblPlaceholder.FontSize = 13;
                lblPlaceholder.TranslateTo(0, 0, 80, Easing.Linear);
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        // Focusing the entry raises txtEntry_Focused, which handles the placeholder animation and
        // error clearing.
        txtEntry.Focus();

    }
    private void txtEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            _ = ((View)(sender)).BindingContext;
            // For numeric keyboards the sender's text is replaced with the result of
            // ValidateNumber, and setting Text raises TextChanged again when the value changes. A
            // sender that is not a BorderLessEntry throws, and the exception is logged below.
            if (KeyboardType == Keyboard.Numeric)
                ((BorderLessEntry)sender).Text = Radius360XGlobal.ValidateNumber(e);


            // Typing recolors the border and placeholder with the "Primary" resource and keeps the
            // label raised, even if the text has just been emptied.
            if (Application.Current.Resources.TryGetValue("Primary", out var resourceValue))
            {
                Microsoft.Maui.Graphics.Color color = (Microsoft.Maui.Graphics.Color)resourceValue;
                borderEntry.Stroke = color;
                lblPlaceholder.TextColor = color;
            }
            lblPlaceholder.BackgroundColor = Colors.White;
            lblPlaceholder.FontSize = 12;
            lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
            // The entry itself is the parameter for both CanExecute and Execute, and no command or
            // a false CanExecute skips execution silently.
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
    /// <summary>
    /// Only flags an error and never clears one, since clearing happens on the next focus. Empty
    /// text and any keyboard other than Email skip the check.
    /// </summary>
    public void txtEntry_Validate()
    {
        // For example, "user@mail" with an Email keyboard fails the pattern (no dot in the
        // domain), so the message is shown and the border and placeholder turn ErrorRed if that
        // resource exists.
        if (!string.IsNullOrEmpty(txtEntry.Text) && KeyboardType == Keyboard.Email && !Regex.IsMatch(txtEntry.Text, isEmailRegex, RegexOptions.IgnoreCase))
        {
            lblError.Text = "Enter Valid Email";
            if (Application.Current.Resources.TryGetValue("ErrorRed", out var resourceValue))
            {
                Microsoft.Maui.Graphics.Color color = (Microsoft.Maui.Graphics.Color)resourceValue;
                borderEntry.Stroke = color;
                lblPlaceholder.TextColor = color;
            }
        }
    }
}
