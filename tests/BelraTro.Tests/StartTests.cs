using Xunit;

// The start: the app (MainLib.InitializeMainLib makes the local databases it signs in with) and the
// Login page, which signs a user in or refuses.
[Collection("app")]
public class StartTests
{
    readonly AppFixture app;

    public StartTests(AppFixture app)
    {
        this.app = app;
    }

    [Fact]
    public void SignInAsksForMissingFieldsRefusesAWrongPasswordAndOpensTheRoleMenu()
    {
        string screen = app.SignIn("rep", "");
        Assert.Contains("Please enter password.", screen);
        screen = app.Do("answer Ok", "type passwordEntry wrong", "tap Sign In");
        Assert.Contains("Invalid user name or password", screen);
        Assert.Contains("(Login)", app.Do("answer Ok"));
        // A password with the form's own characters (&, +, %) reaches the sign-in host as typed.
        Assert.DoesNotContain("(Login)", app.SignIn("loader3", "load&er+3%"));

        screen = app.SignIn("rep", "rep123");

        Assert.DoesNotContain("(Login)", screen);
        Assert.Contains("Customer Account", screen);
        Assert.Contains("Order Guide", screen);
        Assert.DoesNotContain("Truck Loading", screen);
    }
}
