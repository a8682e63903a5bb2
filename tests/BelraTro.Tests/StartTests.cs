using BelraTro;
using BelraTro.Models;
using Xunit;

// The start: the app's own MainLib.InitializeMainLib (run by App()) makes the local databases, the
// stores read back what they save, and the Login page signs a user in or refuses.
[Collection("app")]
public class StartTests
{
    readonly AppFixture app;

    public StartTests(AppFixture app)
    {
        this.app = app;
    }

    [Fact]
    public void DatabasesAreCreatedAndAStoreReadsBackItsRow()
    {
        string folder = Path.Combine(app.Folder, "app");
        Assert.True(File.Exists(Path.Combine(folder, "ProgramSARadius360X.sqlite")));
        Assert.NotEmpty(Directory.GetFiles(folder, "MasterSARadius360X*.sqlite"));

        var term = new Term { ID = Guid.NewGuid().ToString(), Name = "Net 45", DayOfMonthDue = 45 };
        MainDefinitions.TermDB.SaveItem(term);

        Assert.Equal(45, MainDefinitions.TermDB.GetItem(term.ID).DayOfMonthDue);
    }

    [Fact]
    public void SignInAsksForMissingFieldsRefusesAWrongPasswordAndOpensTheRoleMenu()
    {
        string screen = app.SignIn("rep", "");
        Assert.Contains("Please enter password.", screen);
        screen = app.Do("answer Ok", "type passwordEntry wrong", "tap Sign In");
        Assert.Contains("Invalid user name or password", screen);
        Assert.Contains("(Login)", app.Do("answer Ok"));

        screen = app.SignIn("rep", "rep123");

        Assert.DoesNotContain("(Login)", screen);
        Assert.Contains("Customer Account", screen);
        Assert.Contains("Order Guide", screen);
        Assert.DoesNotContain("Truck Loading", screen);
    }
}
