using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using BelraTroHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The program as `dotnet run --project host` starts it, against the back-end stand-in: the stand-in runs
// on free ports with a fresh data folder, the settings point the program at it, and the host's platform
// part builds the app and opens its window. Tests then act through the host's screen commands.
public sealed class AppFixture : IDisposable
{
    readonly Process server;
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "belratro-tests-" + Guid.NewGuid().ToString("N"));
    public readonly string MailFolder;
    public readonly string BaseUrl;

    public AppFixture()
    {
        int port = FreePort(), smtp = FreePort();
        MailFolder = Path.Combine(Folder, "mail");
        BaseUrl = "https://127.0.0.1:" + port;
        // Built beside the tests: in the project's bin folder, or under an --artifacts-path.
        string backEnd = new[] { "../../../../../stubs/BackEnd/bin/Debug/net10.0/BackEnd.dll", "../../BackEnd/debug/BackEnd.dll" }
            .Select(p => Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, p))).First(File.Exists);
        var start = new ProcessStartInfo("dotnet", backEnd) { RedirectStandardOutput = true, WorkingDirectory = Path.GetDirectoryName(backEnd) };
        start.Environment["BELRATRO_SERVER_PORT"] = port.ToString();
        start.Environment["BELRATRO_SMTP_PORT"] = smtp.ToString();
        start.Environment["BELRATRO_SERVER_DATA"] = Path.Combine(Folder, "server");
        start.Environment["BELRATRO_MAIL_DIR"] = MailFolder;
        server = Process.Start(start);
        Assert.StartsWith("BackEnd:", server.StandardOutput.ReadLine());
        Environment.SetEnvironmentVariable("BELRATRO_SIGNIN_HOST", "127.0.0.1:" + port + "/");
        Environment.SetEnvironmentVariable("BELRATRO_PING_HOST", "127.0.0.1");
        Environment.SetEnvironmentVariable("BELRATRO_SMTP_HOST", "127.0.0.1");
        Environment.SetEnvironmentVariable("BELRATRO_SMTP_PORT", smtp.ToString());
        Environment.SetEnvironmentVariable("BELRATRO_DATA_DIR", Path.Combine(Folder, "app"));
        Environment.SetEnvironmentVariable("FIREBASE_STORAGE_DIR", Path.Combine(Folder, "firebase"));
        Screen.Start();
    }

    public string Do(params string[] commands)
    {
        string screen = "";
        foreach (string command in commands)
        {
            screen = Screen.Do(command);
        }
        return screen;
    }

    // Signs in through the Login page, logging out first when another user is signed in.
    public string SignIn(string user, string password)
    {
        string screen = Do("show");
        if (!screen.Contains("(Login)"))
        {
            screen = Do("tap Logout", "answer Yes");
        }
        return Do("type userNameEntry " + user, "type passwordEntry " + password, "tap Sign In");
    }

    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        server.Kill(true);
    }
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture>
{
}
