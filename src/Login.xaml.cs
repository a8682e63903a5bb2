namespace BelraTro;

/// <summary>
/// The sign-in page; the work is in LoginViewModel.
/// </summary>
public partial class Login : ContentPage
{
    public Login()
    {
        InitializeComponent();
        BindingContext = new LoginViewModel();
    }
}
