using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using BelraTroHost;
using CommunityToolkit.Maui.Views;
using UglyToad.PdfPig;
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
    public readonly string PrinterFolder;
    public readonly string BaseUrl;

    public AppFixture()
    {
        int port = FreePort(), smtp = FreePort();
        MailFolder = Path.Combine(Folder, "mail");
        PrinterFolder = Directory.CreateDirectory(Path.Combine(Folder, "printed")).FullName;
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
        Environment.SetEnvironmentVariable("BELRATRO_SMTP_PASSWORD", "<SMTP_PASSWORD>");
        Environment.SetEnvironmentVariable("BELRATRO_DATA_DIR", Path.Combine(Folder, "app"));
        Environment.SetEnvironmentVariable("FIREBASE_STORAGE_DIR", Path.Combine(Folder, "firebase"));
        // The printer stand-in (stubs/lp, copied beside the tests) on the PATH, as the README's start puts it.
        Environment.SetEnvironmentVariable("PATH", Path.Combine(AppContext.BaseDirectory, "lp") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        Environment.SetEnvironmentVariable("BELRATRO_PRINTER_DIR", PrinterFolder);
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
        // What another test left open (dialogs, popups) is closed first.
        for (int i = 0; i < 10 && HostPlatform.Dialogs.Count > 0; i++)
        {
            screen = Do("back");
        }
        if (screen.StartsWith("== popup"))
        {
            HostPlatform.Invoke(() => Popup.OpenPopups.ToList().ForEach(p => p.Close()));
            screen = Do("show");
        }
        if (!screen.Contains("(Login)"))
        {
            screen = Do("tap Logout", "answer Yes");
        }
        return Do("type userNameEntry " + user, "type passwordEntry " + password, "tap Sign In");
    }

    // Shows the screen again until it holds the text, for up to two minutes.
    public string Until(string text, string screen = null)
    {
        screen ??= Do("show");
        for (var clock = Stopwatch.StartNew(); !screen.Contains(text) && clock.Elapsed.TotalSeconds < 120;)
        {
            Thread.Sleep(100);
            screen = Do("show");
        }
        Assert.Contains(text, screen);
        return screen;
    }

    // Answers the notices with their first button as they come (an upload's "Synced successfully" may
    // come after the page has gone on); the screen after the last.
    public string Close(params string[] notices)
    {
        var left = notices.ToList();
        string screen = Do("show");
        for (int i = 0; i < 300 && (left.Count > 0 || notices.Any(n => Alert(screen)?.Contains(n) == true)); i++)
        {
            string alert = Alert(screen);
            if (alert != null && notices.Any(alert.Contains))
            {
                left.RemoveAll(alert.Contains);
                screen = Do("answer 1");
            }
            else
            {
                Thread.Sleep(100);
                screen = Do("show");
            }
        }
        Assert.Empty(left);
        return screen;
    }

    public static string Alert(string screen) => screen.Split('\n').Select(l => l.TrimEnd()).FirstOrDefault(l => l.StartsWith("[alert]"));

    // A table's rows as the back-end stand-in stores them.
    public List<JsonObject> ServerRows(string table)
    {
        string file = Path.Combine(Folder, "server", "tables", table.ToLowerInvariant() + ".json");
        return JsonNode.Parse(File.ReadAllText(file)).AsArray().Select(r => r["Row"].AsObject()).ToList();
    }

    public string ServerTable(string table) => File.ReadAllText(Path.Combine(Folder, "server", "tables", table + ".json"));

    // Taps Print; the text of the PDF the printer stand-in filed under the document's name.
    public string Print(string name)
    {
        string file = Path.Combine(PrinterFolder, name);
        File.Delete(file);
        Do("tap Print");
        for (int i = 0; i < 100 && !(File.Exists(file) && new FileInfo(file).Length > 0); i++)
        {
            Thread.Sleep(200);
        }
        using var pdf = PdfDocument.Open(file);
        return string.Concat(pdf.GetPages().Select(p => p.Text));
    }

    // The client option that picks the PDF pages (off) or the invoice form and the order's e-mail view
    // (on, as seeded), in the signed-in user's local options.
    public static void PdfOption(bool form)
    {
        var option = BelraTro.MainLib.ClientOptionDB.GetItems().Single(o => o.OptionEnum == nameof(BelraTro.ClientOptionEnum.IS_ALLOW_PDF));
        option.AdditionalStatus = form ? 1 : 0;
        BelraTro.MainLib.ClientOptionDB.SaveItem(option);
    }

    // The storage stand-in's folder of the signed-in client's product images.
    public string ProductImages() => Path.Combine(Folder, "firebase", "YOUR_FIREBASE_STORAGE_BUCKET", BelraTro.Radius360XGlobal.GetEnvironmentMode(), "RAS",
        "437DCA74-C677-486B-8D70-98226BB21003", BelraTro.MainLib.GetLoggedInClientId().ToUpper(), "ItemImages");

    public string[] Mails() => Directory.Exists(MailFolder) ? Directory.GetFiles(MailFolder) : Array.Empty<string>();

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
