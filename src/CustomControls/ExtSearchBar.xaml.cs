/*
 * Wraps an inner searchBar in a Grid, mirroring the bindable Placeholder and SearchText onto it
 * and running SearchCommand with its text. Text flows both ways: setting SearchText pushes into
 * searchBar, and typing writes back to SearchText. The close button's visibility follows whether
 * there is any text. Clearing and searching both run SearchCommand only when it is set and
 * CanExecute accepts the text, and exceptions are logged through BaseViewModel.AppErrorLogs.
 */
using BelraTro.Handlers;
using System.Reflection;
using System.Windows.Input;
namespace BelraTro.CustomControls;

public partial class ExtSearchBar : Grid
{

    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(
            propertyName: nameof(Placeholder),
            returnType: typeof(string),
            declaringType: typeof(ExtSearchBar),
            defaultValue: null,
            propertyChanged: PlaceholderPropertyChanged);

    static void PlaceholderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (ExtSearchBar)bindable;
        var inputView = (InputView)control.searchBar;
        // A null value becomes an empty placeholder; any other value is converted with ToString.
        inputView.Placeholder = (newValue is null) ? "" : newValue.ToString();
    }
    public string Placeholder
    {
        get => (string)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }

    /// <summary>
    /// Binds two-way by default, so text typed into the inner bar reaches the bound source through
    /// searchBar_TextChanged.
    /// </summary>
    public static readonly BindableProperty SearchTextProperty = BindableProperty.Create(
            propertyName: nameof(SearchText),
            returnType: typeof(string),
            declaringType: typeof(ExtSearchBar),
            defaultValue: "",
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: SearchTextPropertyChanged);

    static void SearchTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        try
        {
            var control = (ExtSearchBar)bindable;
            var inputView = (InputView)control.searchBar;
            // Setting Text raises searchBar_TextChanged, which writes the same string back to
            // SearchText; the round trip stops because the value is unchanged.
            inputView.Text = (newValue is null) ? "" : newValue.ToString();
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }
    public string SearchText
    {
        get => (string)GetValue(SearchTextProperty);
        set => SetValue(SearchTextProperty, value);
    }

    internal static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(
             propertyName: nameof(SearchCommand),
             returnType: typeof(ICommand),
             declaringType: typeof(SearchFilter),
             defaultValue: null);

    internal ICommand SearchCommand
    {
        get => (ICommand)GetValue(SearchCommandProperty);
        set => SetValue(SearchCommandProperty, value);
    }
    public ExtSearchBar()
    {
        InitializeComponent();
        // SearchText is still its default "" here, so the close button starts hidden; a null value
        // also gives false.
        close.IsVisible = SearchText?.Length > 0;
    }

    void close_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Clearing first fires searchBar_TextChanged, which hides close and resets SearchText,
            // before the command runs with the empty string.
            searchBar.Text = string.Empty;
            if (SearchCommand != null && SearchCommand.CanExecute(searchBar.Text))
            {
                SearchCommand.Execute(searchBar.Text);
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    void searchBar_TextChanged(object sender, TextChangedEventArgs e)
    {
        // For example, "ab" shows the close button, and deleting back to "" hides it.
        close.IsVisible = searchBar.Text.Length > 0;
        SearchText = searchBar.Text;
    }
    void search_Clicked(object sender, EventArgs e)
    {
        try
        {
            // If no command is set or CanExecute rejects the current text, the click does nothing.
            if (SearchCommand != null && SearchCommand.CanExecute(searchBar.Text))
            {
                SearchCommand.Execute(searchBar.Text);
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }
}
