/*
 * Builds a bordered text entry with a floating placeholder label and an icon button. Its bindable
 * properties push values into the inner txtEntry, lblPlaceholder and iconBtn controls through
 * property-changed callbacks. Focus, unfocus, typing and icon clicks restyle the border, label and
 * icon from the app's "Primary", "PrimaryGray" and "Black" color resources and slide the label up
 * or down. PlaceHolderChanged runs last in several handlers, so its empty-text check settles the
 * final label state. Typing and icon taps invoke TextChangedCommand and IconButtonCommand with the
 * sending control, and errors in most handlers go to BaseViewModel.AppErrorLogs instead of
 * propagating.
 */
using BelraTro.Handlers;
using System.Windows.Input;

namespace BelraTro.CustomControls;
public partial class LabelIconEntryView : Grid
{
    #region Properties
    public static readonly BindableProperty TextProperty = BindableProperty.Create(
        propertyName: "Text",
        returnType: typeof(string),
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: TextPropertyChanged,
        declaringType: typeof(LabelIconEntryView),
        defaultValue: null);


    public string Text
    {
        get { return (string)GetValue(TextProperty); }
        set { SetValue(TextProperty, value); }
    }


    /// <summary>
    /// Copies the new value straight into the inner entry; null clears it, because the
    /// null-conditional ToString yields null.
    /// </summary>
    static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        LabelIconEntryView updateText = (LabelIconEntryView)bindable;
        // The constructor also binds txtEntry.Text to Text, so typed text flows back here and the
        // control's value stays in step both ways.
        updateText.txtEntry.Text = newValue?.ToString();
    }

    public static readonly BindableProperty IconButtonCommandProperty = BindableProperty.Create(
        propertyName: nameof(IconButtonCommand),
        returnType: typeof(ICommand),
        declaringType: typeof(LabelIconEntryView),
        defaultValue: null, defaultBindingMode: BindingMode.TwoWay);


    public ICommand IconButtonCommand
    {
        get { return (ICommand)GetValue(IconButtonCommandProperty); }
        set { SetValue(IconButtonCommandProperty, value); }
    }

    public static readonly BindableProperty TextChangedCommandProperty = BindableProperty.Create(
        propertyName: nameof(TextChangedCommand),
        returnType: typeof(ICommand),
        declaringType: typeof(LabelIconEntryView),
        defaultValue: null, defaultBindingMode: BindingMode.TwoWay);


    public ICommand TextChangedCommand
    {
        get { return (ICommand)GetValue(TextChangedCommandProperty); }
        set { SetValue(TextChangedCommandProperty, value); }
    }

    public event EventHandler IconButtonClicked;

    /// <summary>
    /// Raising is separate from the click handler, so iconBtn_Clicked can fire the event only after
    /// the command has run.
    /// </summary>
    private void OnIconButtonClicked()
    {
        IconButtonClicked?.Invoke(this, EventArgs.Empty);
    }

    private void IconButton_Clicked(object sender, EventArgs e)
    {
        OnIconButtonClicked();
    }

    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(
        propertyName: nameof(Placeholder),
        returnType: typeof(string),
        declaringType: typeof(LabelIconEntryView),
        defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: PlaceholderPropertyChanged);
    /// <summary>
    /// Placeholder text is shown by the floating label, not by the entry's own placeholder.
    /// </summary>
    static void PlaceholderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var label = (LabelIconEntryView)bindable;
        label.lblPlaceholder.Text = newValue?.ToString();
    }

    public string Placeholder
    {
        get => (string)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }
    public static readonly BindableProperty IconButtonProperty = BindableProperty.Create(
        propertyName: nameof(IconButton),
        returnType: typeof(string),
        declaringType: typeof(LabelIconEntryView),
        defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: IconButtonPropertyChanged);

    /// <summary>
    /// IconButton is a string shown as the button's text, such as a glyph from an icon font.
    /// </summary>
    static void IconButtonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var label = (LabelIconEntryView)bindable;
        label.iconBtn.Text = newValue?.ToString();
    }

    public string IconButton
    {
        get => (string)GetValue(IconButtonProperty);
        set => SetValue(IconButtonProperty, value);
    }

    public static BindableProperty KeyboardTypeProperty = BindableProperty.Create(propertyName: nameof(KeyboardType),
        returnType: typeof(Keyboard),
        declaringType: typeof(LabelIconEntryView),
        defaultValue: Keyboard.Default,
        defaultBindingMode: BindingMode.OneWay,
        propertyChanged: KeyboardTypePropertyChanged);

    /// <summary>
    /// An exception here, such as a failed cast when the new value is not a Keyboard, is logged
    /// rather than thrown.
    /// </summary>
    static void KeyboardTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        try
        {
            var entry = (LabelIconEntryView)bindable;
            entry.txtEntry.Keyboard = (Keyboard)newValue;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }

    public Keyboard KeyboardType
    {
        get => (Keyboard)GetValue(KeyboardTypeProperty);
        set => SetValue(KeyboardTypeProperty, value);
    }

    /// <summary>
    /// Copies the entry's current keyboard back into KeyboardType. That raises
    /// KeyboardTypePropertyChanged, which writes the same keyboard onto txtEntry.
    /// </summary>
    private void keyBoard_TypeChanged(object sender, TextChangedEventArgs e)
    {
        this.KeyboardType = txtEntry.Keyboard;
    }

    public static readonly BindableProperty IsReadOnlyEntryProperty = BindableProperty.Create(
    propertyName: "IsReadOnlyEntry",
    returnType: typeof(bool),
    declaringType: typeof(LabelIconEntryView),
    defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: IsReadOnlyEntryPropertyPropertyChanged);

    /// <summary>
    /// Sets read-only directly as well as through the constructor binding. Going read-only disables
    /// the icon and clears its background. Going back to editable only re-enables it and leaves the
    /// transparent background in place.
    /// </summary>
    static void IsReadOnlyEntryPropertyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        LabelIconEntryView control = (LabelIconEntryView)bindable;
        control.txtEntry.IsReadOnly = (bool)newValue == true ? true : false;
        if (control.txtEntry.IsReadOnly)
        {
            control.iconBtn.IsEnabled = false;
            control.iconBtn.BackgroundColor = Colors.Transparent;
        }
        else if (control.txtEntry.IsReadOnly == false)
        {
            control.iconBtn.IsEnabled = true;
        }
    }

    public bool IsReadOnlyEntry
    {
        get { return (bool)GetValue(IsReadOnlyEntryProperty); }
        set { SetValue(IsReadOnlyEntryProperty, value); }
    }

    public LabelIconEntryView()
    {
        InitializeComponent();

        // Binds by path with this control as the source, so the inner entry follows Text and
        // IsReadOnlyEntry whatever BindingContext the page gives the control.
        txtEntry.SetBinding(Entry.TextProperty, new Binding("Text", source: this));
        txtEntry.SetBinding(Entry.IsReadOnlyProperty, new Binding(path: "IsReadOnlyEntry", source: this));
        // Places the label for the starting text. The entry is normally empty here, so the label
        // rests in place at size 13.
        this.PlaceHolderChanged();
    }
    #endregion

    #region Control Events
    /// <summary>
    /// Floats the label 20 units up over 80 ms at size 12. Its white background lets it cover the
    /// border line it sits on. The border, label and icon take the "Primary" color when that
    /// resource exists.
    /// </summary>
    private void txtEntry_Focused(object sender, FocusEventArgs e)
    {
        this.lblPlaceholder.BackgroundColor = Colors.White;

        if (Application.Current.Resources.TryGetValue("Primary", out object defaultStyle))
        {
            // An "as" cast gives null if the resource is not a Color, and that null is then
            // assigned to all three colors.
            var newStyle = defaultStyle as Color;

            borderEntry.Stroke = newStyle;
            lblPlaceholder.TextColor = newStyle;
            iconBtn.TextColor = newStyle;
        }

        this.lblPlaceholder.FontSize = 12;
        this.lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
    }

    /// <summary>
    /// Turns the accent to "PrimaryGray". PlaceHolderChanged then decides the label: with text it
    /// stays floated and the border turns black; when empty it drops back and keeps the transparent
    /// background set here.
    /// </summary>
    private void txtEntry_Unfocused(object sender, FocusEventArgs e)
    {
        this.lblPlaceholder.BackgroundColor = Colors.Transparent;

        if (Application.Current.Resources.TryGetValue("PrimaryGray", out object defaultStyle))
        {
            var newStyle = defaultStyle as Color;
            borderEntry.Stroke = newStyle;
            lblPlaceholder.TextColor = newStyle;
            iconBtn.TextColor = newStyle;
        }
        PlaceHolderChanged();
    }
    /// <summary>
    /// Settles the label from the entry's text alone. Whitespace-only text counts as empty, so "
    /// " drops the label back to offset 0 at size 13, while "a" keeps it at -20 and size 12.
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
                this.lblPlaceholder.FontSize = 12;
                this.lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
            }
            else
            {
                lblPlaceholder.TextColor = Color.FromArgb("#5B5B5B");
                this.lblPlaceholder.FontSize = 13;
                this.lblPlaceholder.TranslateTo(0, 0, 80, Easing.Linear);
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Tapping the label or its surround moves focus into the entry, which in turn runs
    /// txtEntry_Focused.
    /// </summary>
    private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        this.txtEntry.Focus();
    }
    /// <summary>
    /// Applies the "Black" styling and floats the label, then runs the command and finally
    /// PlaceHolderChanged. When the text has just been cleared, that last call brings the label
    /// back down.
    /// </summary>
    private void txtEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            var changedEntry = (sender as Entry);
            var item = changedEntry.BindingContext;

            if (Application.Current.Resources.TryGetValue("Black", out object defaultStyle))
            {
                var newStyle = defaultStyle as Color;
                borderEntry.Stroke = newStyle;
                lblPlaceholder.TextColor = newStyle;
                iconBtn.TextColor = newStyle;
            }
            this.lblPlaceholder.BackgroundColor = Colors.White;
            this.lblPlaceholder.FontSize = 12;
            this.lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);


            // The command receives the Entry itself, not its text, so handlers read the text from
            // the sender.
            if (TextChangedCommand != null && TextChangedCommand.CanExecute(sender))
            {
                TextChangedCommand.Execute(sender);
            }

            PlaceHolderChanged();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Restyles with "Primary" as focus does. IconButtonClicked is raised here only after
    /// IconButtonCommand exists, passes CanExecute with the Button as parameter, and has executed.
    /// </summary>
    private void iconBtn_Clicked(object sender, EventArgs e)
    {
        try
        {
            var btn = (sender as Button);
            var item = btn.BindingContext;
            if (Application.Current.Resources.TryGetValue("Primary", out object defaultStyle))
            {
                var newStyle = defaultStyle as Color;

                borderEntry.Stroke = newStyle;
                lblPlaceholder.TextColor = newStyle;
                iconBtn.TextColor = newStyle;
            }
            this.lblPlaceholder.BackgroundColor = Colors.White;
            this.lblPlaceholder.FontSize = 12;
            this.lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);

            if (IconButtonCommand != null && IconButtonCommand.CanExecute(sender))
            {
                IconButtonCommand.Execute(sender);
                OnIconButtonClicked();
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }


    #endregion
}
