/*
 * Wraps a child named searchBar in a Grid and exposes its text and keyboard as bindable
 * properties. Setting SearchText or KeyboardType pushes the value into searchBar through the
 * changed callbacks. Edits in searchBar flow back into SearchText, so with the TwoWay default a
 * bound source follows typing.
 */
using System;
using System.Reflection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;


namespace BelraTro.CustomControls;

public partial class MEntryControl : Grid
{
    //Start Search Text Block
    public static readonly BindableProperty SearchTextProperty = BindableProperty.Create("SearchText", typeof(string), typeof(MEntryControl), "", BindingMode.TwoWay, propertyChanged: SearchTextPropertyChanged);

    static void SearchTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        try
        {
            var conversationEditor = (MEntryControl)bindable;
            // A null binding value is shown as an empty string, not passed on.
            conversationEditor.searchBar.Text = newValue == null ? "" : newValue.ToString();
        }
        catch (Exception ex)
        {
            // The exception is logged with the declaring type and method name and then swallowed,
            // so a bad cast never reaches the binding engine.
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
        }
    }

    public string SearchText
    {
        get => (string)GetValue(SearchTextProperty);
        set => SetValue(SearchTextProperty, value);
    }

    private void searchBar_TextChanged(object sender, Microsoft.Maui.Controls.TextChangedEventArgs e)
    {

        // Writing back here raises SearchTextPropertyChanged, which sets searchBar.Text to the
        // same string.
        SearchText = searchBar.Text;
    }
    //End Search Text Block

    public static BindableProperty KeyboardTypeProperty = BindableProperty.Create("KeyboardType", typeof(Keyboard), typeof(MEntryControl), Keyboard.Default, BindingMode.TwoWay, propertyChanged: KeyboardTypePropertyChanged);
    static void KeyboardTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        try
        {
            var conversationEditor = (MEntryControl)bindable;

            conversationEditor.searchBar.Keyboard = (Keyboard)newValue;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    public Keyboard KeyboardType
    {
        get => (Keyboard)GetValue(KeyboardTypeProperty);
        set => SetValue(KeyboardTypeProperty, value);
    }

    private void keyBoard_TypeChanged(object sender, TextChangedEventArgs e)
    {
        // Copies the keyboard searchBar currently uses back into KeyboardType.
        KeyboardType = searchBar.Keyboard;
    }


    public MEntryControl()
    {
        // This creates searchBar, which every callback and handler dereferences.
        InitializeComponent();
    }


}
