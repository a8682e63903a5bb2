// The sign-in page (start page, and the page after log-out); the work is in LoginViewModel.
namespace BelraTro;

public partial class Login : ContentPage
{
    public Login()
    {
        InitializeComponent();
        BindingContext = new LoginViewModel();
    }
}
