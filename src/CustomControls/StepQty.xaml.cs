/*
 * Wraps an entry with a floating label for a numeric step quantity. The bindable Text is kept in
 * step with the inner entry by a binding set in the constructor and by a property-changed
 * callback. Focus, unfocus and each text change recolour the border and label from application
 * resources and slide the label up or down. Each text change is checked through Radius360XGlobal.
 * A valid value is stored in the shared static Radius360XGlobal.StepQty, while an invalid one is
 * handed to TextChangedCommand.
 */
using Microsoft.Maui.Graphics;
using System.Windows.Input;

namespace BelraTro.CustomControls;

public partial class StepQty : Grid
{
    /// <summary>
    /// Two-way by default, so edits in the entry flow back to whatever is bound to Text.
    /// </summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(StepQty), defaultValue: null,
        propertyChanged: TextPropertyChanged, defaultBindingMode: BindingMode.TwoWay);
    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
    private static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var sq = (StepQty)bindable;
        // Pushes an outside change into the entry; a null value gives the entry null text.
        sq.txtEntry.Text = newValue?.ToString();
    }

    public static readonly BindableProperty TextChangedCommandProperty = BindableProperty.Create(nameof(TextChangedCommand), typeof(ICommand), typeof(StepQty), defaultValue: null, defaultBindingMode: BindingMode.OneWay);
    public ICommand TextChangedCommand
    {
        get => (ICommand)GetValue(TextChangedCommandProperty);
        set => SetValue(TextChangedCommandProperty, value);
    }

    public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(StepQty), defaultValue: Colors.White,
       propertyChanged: PlaceholderColorPropertyChanged, defaultBindingMode: BindingMode.OneWay);
    public Color PlaceholderColor
    {
        get => (Color)GetValue(PlaceholderColorProperty);
        set => SetValue(PlaceholderColorProperty, value);
    }
    private static void PlaceholderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var obj = (StepQty)bindable;
        // The colour is applied as the label's background, not its text colour, and focus, unfocus
        // and text changes later reset that background to white.
        obj.lblPlaceholder.BackgroundColor = (Color)newValue;
    }




    public StepQty()
    {
        InitializeComponent();

        // Binds the entry back to this control so typing updates Text. PlaceHolderChanged then
        // sets the label's starting position from any text already present.
        txtEntry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.Default, source: this));
        PlaceHolderChanged();
    }

    private void txtEntry_Focused(object sender, FocusEventArgs e)
    {
        lblPlaceholder.BackgroundColor = Colors.White;
        // If the resource is missing, the border and label keep their previous colours.
        if (Application.Current.Resources.TryGetValue("Black", out var value))
        {
            Color ocolor = (Color)value;
            borderEntry.Stroke = ocolor;
            lblPlaceholder.TextColor = ocolor;
        }
        lblPlaceholder.FontSize = 12;
        // Shrinks the label and raises it 20 units over 80 ms, the same end state
        // PlaceHolderChanged gives a non-empty entry.
        lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
    }

    private void txtEntry_Unfocused(object sender, FocusEventArgs e)
    {
        // An emptied entry falls back to "1" when focus leaves; null or whitespace-only text is
        // not replaced.
        if (((Entry)sender).Text == "")
        { ((Entry)sender).Text = "1"; }
        lblPlaceholder.BackgroundColor = Colors.White;

        if (Application.Current.Resources.TryGetValue("PrimaryGray", out var value))
        {
            Color ocolor = (Color)value;
            borderEntry.Stroke = ocolor;
            lblPlaceholder.TextColor = ocolor;
        }

        // Runs after the resource colours, so for non-empty text its black stroke and grey label
        // colour are what remain.
        PlaceHolderChanged();
    }

    void PlaceHolderChanged()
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
        { BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod()!.DeclaringType!.Name, System.Reflection.MethodBase.GetCurrentMethod()!.Name); }
    }

    private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
    {
        txtEntry.Focus();
    }

    private async void txtEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            var viewModel = ((View)sender).BindingContext;
            ((Handlers.BorderLessEntry)sender).Text = Radius360XGlobal.ValidateNumber(e);
            var validvalue = Radius360XGlobal.ValidateIntNumber(e);
            if (validvalue.Equals("INVALID"))
            {
                // The entry itself, not its text, is passed as the command parameter.
                if (TextChangedCommand != null && TextChangedCommand.CanExecute(sender))
                    TextChangedCommand.Execute(sender);//ViewModel call
            }
            else
            {
                // If validvalue does not parse as an int, result is 0 and that 0 is stored in
                // StepQty.
                int.TryParse(validvalue, out int result);
                Radius360XGlobal.StepQty = result;
            }
            // Colours the border and label with the Primary resource on every change; if the
            // resource is missing they keep their previous colours.
            if (Application.Current.Resources.TryGetValue("Primary", out var value))
            {
                Color ocolor = (Color)value;
                borderEntry.Stroke = ocolor;
                lblPlaceholder.TextColor = ocolor;
            }
            lblPlaceholder.BackgroundColor = Colors.White;

            lblPlaceholder.FontSize = 12;
            lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
        }
        catch (Exception ex)
        { BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod()!.DeclaringType!.Name, System.Reflection.MethodBase.GetCurrentMethod()!.Name); }
    }
}
