/*
 * Wraps a PDF document source and two optional action buttons as bindable properties on a MAUI
 * ContentView. Each CLR property is a thin GetValue/SetValue wrapper over its static
 * BindableProperty, so values set from XAML, by bindings or in code share one store and raise
 * change notifications. The constructor only loads the compiled XAML.
 */
using System.Windows.Input;
using Telerik.Maui.Controls.PdfViewer;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.Editing;

namespace BelraTro.CustomControls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TelerikPDFViewer : ContentView
{
    /// <summary>
    /// No default value is given, so the command stays null until it is bound or set.
    /// </summary>
    public static readonly BindableProperty Button1CommandProperty = BindableProperty.Create(
        nameof(Button1Command),
        typeof(ICommand),
        typeof(TelerikPDFViewer),
        defaultBindingMode: BindingMode.OneWay
    );
        
    public static readonly BindableProperty Button2CommandProperty = BindableProperty.Create(
       nameof(Button2Command),
       typeof(ICommand),
       typeof(TelerikPDFViewer),
       defaultBindingMode: BindingMode.OneWay
    );

    // Propiedades de visibilidad
    public static readonly BindableProperty Button1IsVisibleProperty =
        BindableProperty.Create(nameof(Button1IsVisible), typeof(bool), typeof(Button), true, BindingMode.OneWay);
    
    /// <summary>
    /// Visibility defaults to true, so the button shows unless a binding or setter hides it.
    /// </summary>
    public static readonly BindableProperty Button2IsVisibleProperty =
        BindableProperty.Create(nameof(Button2IsVisible), typeof(bool), typeof(Button), true, BindingMode.OneWay);
   
    // Propiedades de texto
    public static readonly BindableProperty Button1TextProperty =
        BindableProperty.Create(nameof(Button1Text), typeof(string), typeof(Button), string.Empty, BindingMode.TwoWay);
    
    /// <summary>
    /// Both text properties default to an empty string and bind TwoWay by default, so a change made
    /// on the control flows back to a bound source property.
    /// </summary>
    public static readonly BindableProperty Button2TextProperty =
        BindableProperty.Create(nameof(Button2Text), typeof(string), typeof(Button), string.Empty, BindingMode.TwoWay);

    /// <summary>
    /// Source binds TwoWay by default, and with no default value it starts null.
    /// </summary>
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(
        nameof(Source),
        typeof(DocumentSource),
        typeof(TelerikPDFViewer),
        defaultBindingMode: BindingMode.TwoWay
    );

    public ICommand Button1Command
    {
        get => (ICommand)GetValue(Button1CommandProperty);
        set => SetValue(Button1CommandProperty, value);
    }

    public ICommand Button2Command
    {
        get => (ICommand)GetValue(Button2CommandProperty);
        set => SetValue(Button2CommandProperty, value);
    }

    public bool Button1IsVisible
    {
        get => (bool)GetValue(Button1IsVisibleProperty);
        set => SetValue(Button1IsVisibleProperty, value);
    }

    public bool Button2IsVisible
    {
        get => (bool)GetValue(Button2IsVisibleProperty);
        set => SetValue(Button2IsVisibleProperty, value);
    }

    public string Button1Text
    {
        get => (string)GetValue(Button1TextProperty);
        set => SetValue(Button1TextProperty, value);
    }
    
    public string Button2Text
    {
        get => (string)GetValue(Button2TextProperty);
        set => SetValue(Button2TextProperty, value);
    }



    public DocumentSource Source
    {
        get => (DocumentSource)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    public TelerikPDFViewer()
    {
        // This call must run first because it builds the compiled XAML tree, and nothing declared
        // in that XAML exists before it returns.
        InitializeComponent();
    }
}
