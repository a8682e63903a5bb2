/*
 * A Grid-based input control that pairs an inner Entry with a placeholder label that floats above
 * the field. The Text and IsReadOnlyEntry bindable properties reach the Entry in two ways: through
 * property-changed callbacks and through bindings set in the constructor. Focus and typing raise
 * the label 22 units. Losing focus lowers it again only when the text is empty or whitespace. Each
 * text edit also runs the optional TextChangedCommand.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System.Windows.Input;
using System.Reflection;

namespace BelraTro.CustomControls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class OutlinedEntry : Grid
{
    #region Text
    /// <summary>
    /// Defaults to two-way, so a bound source sees text typed into the inner Entry. The callback
    /// also writes each new value straight into txtEntry.
    /// </summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(OutlinedEntry), defaultBindingMode: BindingMode.TwoWay, propertyChanged: TextPropertyChanged);
    public string Text
    {
        get { return (string)GetValue(TextProperty); }
        set { SetValue(TextProperty, value); }
    }
    private static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((OutlinedEntry)bindable).txtEntry.Text = newValue?.ToString();
    }
    #endregion
    #region Placeholder
    /// <summary>
    /// The placeholder reaches lblPlaceholder only through the callback. Setting it changes the
    /// label's wording, not its position.
    /// </summary>
    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create("Placeholder", typeof(string), typeof(OutlinedEntry), defaultBindingMode: BindingMode.OneWay, propertyChanged: PlaceholderPropertyChanged);
    private static void PlaceholderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((OutlinedEntry)bindable).lblPlaceholder.Text = newValue?.ToString();
    }
    public string Placeholder
    {
        get { return (string)GetValue(PlaceholderProperty); }
        set { SetValue(PlaceholderProperty, value); }
    }
    #endregion
    #region TextChangedCommand
    /// <summary>
    /// Has no callback. It is read fresh on every text change, so rebinding it takes effect on the
    /// next keystroke.
    /// </summary>
    public static readonly BindableProperty TextChangedCommandProperty = BindableProperty.Create("TextChangedCommand", typeof(ICommand), typeof(OutlinedEntry), null, defaultBindingMode: BindingMode.OneWay);
    public ICommand TextChangedCommand
    {
        get { return (ICommand)GetValue(TextChangedCommandProperty); }
        set { SetValue(TextChangedCommandProperty, value); }
    }
    #endregion
    #region IsReadOnlyEntry
    public static readonly BindableProperty IsReadOnlyEntryProperty = BindableProperty.Create("IsReadOnlyEntry", typeof(bool), typeof(OutlinedEntry), defaultBindingMode: BindingMode.TwoWay, propertyChanged: IsReadOnlyEntryPropertyPropertyChanged);
    public bool IsReadOnlyEntry
    {
        get { return (bool)GetValue(IsReadOnlyEntryProperty); }
        set { SetValue(IsReadOnlyEntryProperty, value); }
    }
    private static void IsReadOnlyEntryPropertyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((OutlinedEntry)bindable).txtEntry.IsReadOnly = ((bool)newValue == true ? true : false);
    }
    #endregion
    public OutlinedEntry()
    {
        InitializeComponent();
        // Both bindings name their source properties by string, so renaming Text or
        // IsReadOnlyEntry breaks them without a compile error.
        txtEntry.SetBinding(Entry.TextProperty, new Binding("Text", source: this));
        txtEntry.SetBinding(InputView.IsReadOnlyProperty, new Binding("IsReadOnlyEntry", source: this));
        // Sets the label's starting position: raised if the Entry already holds text, at rest
        // otherwise.
        PlaceHolderChanged();
    }

    private void txtEntry_Focused(object sender, FocusEventArgs e)
    {
        this.lblPlaceholder.FontSize = 13;
        // The animation is not awaited; it moves the label up 22 units over 80 ms while the
        // handler returns at once.
        lblPlaceholder.TranslateTo(0, -22, 80, Easing.Linear);
    }

    private void txtEntry_Unfocused(object sender, FocusEventArgs e)
    {
        PlaceHolderChanged();
    }

    private void PlaceHolderChanged()
    {
        try
        {
            // Whitespace-only text counts as empty, so text such as "  " lets the label drop back
            // over it.
            if (!string.IsNullOrWhiteSpace(this.txtEntry.Text))
            {
                this.lblPlaceholder.FontSize = 13;
                lblPlaceholder.TranslateTo(0, -22, 80, Easing.Linear);
            }
            else
            {
                this.lblPlaceholder.FontSize = 13;
                // Translating to (0, 0) returns the label to its layout position, undoing the -22
                // offset.
                lblPlaceholder.TranslateTo(0, 0, 80, Easing.Linear);
            }
        }
        catch (Exception ex)
        {
            //To print Error logs in the file
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
    }

    private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        this.txtEntry.Focus();
    }

    private void txtEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        try
        {
            var view = (View)sender;
            var path = view.BindingContext;

            this.lblPlaceholder.FontSize = 13;
            lblPlaceholder.TranslateTo(0, -22, 80, Easing.Linear);

            // The sender, the inner Entry, is both the CanExecute and the Execute parameter. A
            // null command, or one that refuses, is skipped.
            if (TextChangedCommand != null && TextChangedCommand.CanExecute(sender))
            {
                TextChangedCommand.Execute(sender);
            }

        }
        catch (Exception ex)
        {
            //To print Error logs in the file
            BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
        }
    }
}
