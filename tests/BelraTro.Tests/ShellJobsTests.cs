/*
 * Drives the app through the fixture's text commands ("tap", "type", "pick", "answer", "menu",
 * "show") and checks the screen text it returns against the local databases and the server's
 * tables. Each test signs in first, then reads the numbered "[n]" lines of a screen to find the
 * entries and buttons it taps or types into next. Rows are put on the server with the program's
 * own bulk PUT and read back through the fixture. Tests that change the menu text, step quantity,
 * sync frequency or ping host set them back in finally blocks, so later tests in the "app"
 * collection start from the seed.
 */
using BelraTro;
using BelraTro.Models;
using BelraTro.Services;
using BelraTroHost;
using System.Text.Json.Nodes;
using Newtonsoft.Json;
using Xunit;

// The shell and the settings (jobs 2-16): the flyout menu and its routes, the "More Features" drawer
// and the role switch, sync all (header Update and the Settings' manual sync), the profile popup,
// export / import of the database, app settings, database reset, product images, sync frequency,
// e-mail setup, full reset, step quantity, About and log out. Most run as "rep2" (sales rep and
// loader), whom no other test uses; the Driver switch needs "rep".
[Collection("app")]
public class ShellJobsTests
{
    /// <summary>
    /// The collection's fixture, shared with the other "app" test classes, so a test starts
    /// wherever the one before it left the app.
    /// </summary>
    readonly AppFixture app;

    public ShellJobsTests(AppFixture app)
    {
        this.app = app;
    }

    [Fact]
    public void FlyoutMenuOpensThePagesOfTheRoleAndTheScheduledCallReachesTheCallPlan()
    {
        app.SignIn("rep", "rep123");
        // No prior page is needed: "menu" goes straight to a flyout item from the Dashboard the
        // sign-in opens.
        Assert.Contains("(InvoiceView)", app.Do("menu Invoice"));
        // On the menus of all three of rep's roles: one shell item, one route.
        Assert.Contains("(InventoryView)", app.Do("menu Inventory"));
        Assert.Contains("(OrderGuideView)", app.Do("menu Order Guide"));

        // Opens the account of Corner Deli, whose scheduled call the Call Plan is expected to list
        // at the end.
        string screen = app.Do("menu Customer Account", "pick itemDataGrid Corner Deli");
        // The header's UpdateBtn line also contains "] button Update", so Last takes the lowest
        // match on the screen rather than the first.
        screen = app.Do("tap " + Nums(screen, "] button Update").Last());
        // The More button's number is read from the new screen, since each screen numbers its
        // entries afresh.
        screen = app.Do("tap " + Nums(screen, "] button MoreBtn").Last(), "tap Scheduled Call");

        Assert.Contains("(CallPlanView)", screen);
        Assert.Contains("12:00-12:30 Corner Deli", screen);
        // Returns to the Dashboard so the next test does not start on the Call Plan.
        app.Do("menu Dashboard");
    }

    [Fact]
    public void DrawerOpensTheMenuRowsAfterTheEleventhAndSwitchesToTheDriverAndLoaderRoles()
    {
        app.SignIn("rep", "rep123");
        string screen = app.Do("tap More");
        // "tap More" opens the drawer as a popup over the current page rather than a new route.
        Assert.Contains("popup DrawerMoreFeatures", screen);
        Assert.Contains("Sample Order", screen);
        Assert.Contains("(SampleOrderView)", app.Do("pick listView Sample Order"));

        // From here on the flyout belongs to the Driver role, so Menu (the part above the page) is
        // what the role checks look at.
        screen = app.Do("tap More", "tap Driver");
        Assert.Contains("(StopsView)", screen);
        Assert.Contains("Delivered Stops", Menu(screen));
        Assert.DoesNotContain("Customer Account", Menu(screen));
        Assert.Contains("(DeliveredStopsView)", app.Do("menu Delivered Stops"));
        screen = app.Do("tap More", "tap Sales Rep");
        Assert.Contains("Customer Account", Menu(screen));
        Assert.DoesNotContain("Delivered Stops", Menu(screen));
        app.Do("menu Dashboard");

        // rep has no Loader role, so the Loader switch is checked as rep2.
        app.SignIn("rep2", "rep2123");
        screen = app.Do("tap More", "tap Loader");
        Assert.Contains("(TruckLoadingView)", screen);
        Assert.Contains("Truck Loading", Menu(screen));
        LogOut();
    }

    [Fact]
    public void UpdateButtonSendsPendingRowsAndBringsServerChangesAndNeedsTheInternet()
    {
        app.SignIn("rep2", "rep2123");
        // The sign-in brings the server's sync status: a row per synced table, the date each sync asks from.
        var signedIn = MainLib.Radius360SyncStatusLocalDB.GetItems().ToDictionary(s => s.TableName);
        Assert.Contains("ScheduledCall", signedIn.Keys);
        // SyncPending 1 marks the row as not yet sent, so the Update must upload it.
        Term pending = SaveTerm("Net 60", 1);
        // Two server-only terms, so the download must bring more than one changed row of the
        // table.
        string remote = Guid.NewGuid().ToString().ToUpper(), other = Guid.NewGuid().ToString().ToUpper();
        PutToServer("Term", new { ID = remote, Identifier = "T-" + remote, Name = "Net 90", IsActive = 1, StdDueDays = 90, IsDeleted = 0, TimeModified = DateTime.UtcNow.ToString("o") });
        PutToServer("Term", new { ID = other, Identifier = "T-" + other, Name = "Net 75", IsActive = 1, StdDueDays = 75, IsDeleted = 0, TimeModified = DateTime.UtcNow.ToString("o") });

        // Until waits for the text because the sync finishes after the tap returns; "answer Ok"
        // then dismisses its alert.
        app.Do("tap UpdateBtn");
        app.Until("Data synced successfully");
        app.Do("answer Ok");

        Assert.Equal(0, MainDefinitions.TermDB.GetItem(pending.ID).SyncPending);
        Assert.Contains(pending.ID, app.ServerTable("term"));
        Assert.Equal(("Net 90", "Net 75"), (TermName(remote), TermName(other)));
        // Only the changed table was downloaded and moved on; unchanged ones keep their date.
        var synced = MainLib.Radius360SyncStatusLocalDB.GetItems().ToDictionary(s => s.TableName);
        Assert.StartsWith("Item Changed", synced["Term"].Info);
        // Both values are compared as one tuple, so an unchanged table must keep its LastModified
        // and have an empty Info.
        Assert.All(new[] { "PriceLevel", "UserRole", "Item" }, t => Assert.Equal((signedIn[t].LastModified, ""), (synced[t].LastModified, synced[t].Info)));

        // A host that cannot resolve makes the internet check fail without touching the test
        // server.
        Environment.SetEnvironmentVariable("BELRATRO_PING_HOST", "offline.invalid");
        try
        {
            Assert.Contains("[toast] Please connect to the internet to perform this operation.", app.Do("tap UpdateBtn"));
        }
        finally
        {
            // Restored in finally so a failed assertion does not leave every later sync offline.
            Environment.SetEnvironmentVariable("BELRATRO_PING_HOST", "127.0.0.1");
        }
    }

    [Fact]
    public void LogoTapShowsTheProfileAndTheGearOpensSettings()
    {
        app.SignIn("rep2", "rep2123");
        // "Grid" is the header logo; tapping it opens the profile as a popup.
        string screen = app.Do("tap Grid");

        Assert.Contains("popup CustomerProfilePopUp", screen);
        Assert.Contains("rep2@belra.test", screen);
        Assert.Contains(MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", "rep2").First().ID, screen);
        // Authority is the host and port of the server the fixture runs, which the profile is
        // expected to show.
        Assert.Contains(new Uri(app.BaseUrl).Authority, screen);
        // "back" closes the profile popup before the gear is tapped.
        screen = app.Do("back", "tap SettingBtn");
        Assert.Contains("(SetUpView)", screen);
        Assert.Contains("360X Manual Sync", screen);
    }

    [Fact]
    public void ManualSyncSendsPendingRowsAndTheLoaderMustMapADriverFirst()
    {
        app.SignIn("rep2", "rep2123");
        // Pending, so the manual sync must upload it just as the header's Update does.
        Term pending = SaveTerm("Net 45", 1);

        app.Do("tap SettingBtn", "tap ToFrmSyncBtn");
        app.Until("Data synced successfully");
        app.Do("answer Ok");

        Assert.Equal(0, MainDefinitions.TermDB.GetItem(pending.ID).SyncPending);
        Assert.Contains(pending.ID, app.ServerTable("term"));

        app.Do("tap More", "tap Loader");
        // After the switch the shell is in the Loader role, and the same sync button must refuse
        // until a driver is mapped.
        string screen = app.Do("tap SettingBtn", "tap ToFrmSyncBtn");
        Assert.Contains("Please map driver.", screen);
        app.Do("answer Ok");
        LogOut();
    }

    [Fact]
    public void DatabaseIsExportedToTheCloudAndImportedBackAndImportNeedsAnExport()
    {
        app.SignIn("rep2", "rep2123");
        // Before any export there is nothing in the cloud folder to import, so the import fails
        // with this alert.
        app.Do("tap SettingBtn", "tap ImportDBBtn");
        app.Until("Failed to import database, please export the database before import.");
        app.Do("answer Ok");

        // SyncPending 0 keeps the row local, so only the exported file can bring it back.
        Term exported = SaveTerm("Exported", 0);
        app.Do("tap ExportDBBtn", "answer Yes");
        app.Until("Database export completed.");
        app.Do("answer Ok");
        // AllDirectories searches every subfolder, and Single requires exactly one copy of rep2's
        // database in the cloud folder.
        Assert.Single(Directory.GetFiles(Path.Combine(app.Folder, "firebase"), "MasterSARadius360Xrep2.sqlite", SearchOption.AllDirectories));
        // Saved after the export, so the import must drop it; TermName then finds no row and
        // returns null.
        Term later = SaveTerm("Later", 0);

        app.Do("tap ImportDBBtn");
        app.Until("Data Import completed.");
        app.Do("answer Ok");

        Assert.Equal("Exported", TermName(exported.ID));
        Assert.Null(TermName(later.ID));
    }

    [Fact]
    public void UpdateAppSettingsRereadsTheMenuAndRebuildsTheShell()
    {
        app.SignIn("rep2", "rep2123");
        var row = MainLib.MasterMenuCustomDB.GetItems().Single(m => m.ViewName == "RouteView" && m.AppType == "SFA");
        // Copies the local row with only ViewText and a fresh TimeModified changed, so the server
        // row is newer and differs in its text alone.
        Func<string, object> serverRow = text => new { row.ID, row.ViewName, row.IsViewVisible, ViewText = text, row.MenuIcon, row.AppType, row.MenuOrder,
            row.IsDefault, row.IsDeleted, TimeModified = DateTime.UtcNow.ToString("o") };
        try
        {
            PutToServer("MasterMenuCustom", serverRow("Route Map"));
            app.Do("tap SettingBtn", "tap UpdateAppSettingBtn");
            app.Until("App settings restored successfully");
            string screen = app.Do("answer Ok");

            Assert.Contains("Route Map", Menu(screen));
            Assert.Equal("Route Map", MainLib.MasterMenuCustomDB.GetItem(row.ID).ViewText);
        }
        finally
        {
            // Puts the seed text back on the server even if an assertion above failed.
            PutToServer("MasterMenuCustom", serverRow("Route"));
        }
    }

    [Fact]
    public void ResetDatabaseDeletesTheUsersDatabaseAndQuitsOnlyWhenConfirmed()
    {
        app.SignIn("rep2", "rep2123");
        string master = Path.Combine(app.Folder, "app", "MasterSARadius360Xrep2.sqlite");
        // Answering No must leave the database file in place.
        app.Do("tap SettingBtn", "tap ResetDBBtn", "answer No");
        Assert.True(File.Exists(master));

        bool quit = false;
        // The host raises Terminated where the app would quit; the handler records that it
        // happened.
        Action onQuit = () => quit = true;
        HostPlatform.Terminated += onQuit;
        try
        {
            app.Do("tap ResetDBBtn", "answer Yes");
        }
        finally
        {
            // Unsubscribed in finally so the handler outlives neither this test nor a failing one.
            HostPlatform.Terminated -= onQuit;
        }

        Assert.True(quit);
        Assert.False(File.Exists(master));
        // The program row of rep2 is gone along with the file.
        Assert.Empty(MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", "rep2"));
        // As after the restart: signing in again makes the database anew.
        Assert.Contains("Customer Account", app.SignIn("rep2", "rep2123"));
        Assert.True(File.Exists(master));
    }

    [Fact]
    public void ProductImagesAreDownloadedFromTheCloudAndPendingImagesUploaded()
    {
        app.SignIn("rep2", "rep2123");
        const string olive = "BE611B66-5FC8-5162-AC19-F0B90D52971B";
        // A random six-character suffix gives each run its own file name, so a file left in the
        // cloud folder by an earlier run cannot satisfy the check.
        string file = "olive-" + Guid.NewGuid().ToString("N")[..6] + ".png";
        string cloud = app.ProductImages();
        Directory.CreateDirectory(cloud);
        File.WriteAllBytes(Path.Combine(cloud, file), new byte[] { 137, 80, 78, 71 });
        string id = Guid.NewGuid().ToString().ToUpper();
        // The image row points the download at the file just put in the cloud folder.
        PutToServer("ItemImage", new { ID = id, Identifier = file, ItemId = olive, FileName = file, IsDeleted = 0, TimeModified = DateTime.UtcNow.ToString("o") });

        app.Do("tap SettingBtn", "tap DwnLdUpLdProductImgBtn");
        app.Until("Image restored successfully.");
        app.Do("answer Ok");
        Assert.True(File.Exists(Path.Combine(app.Folder, "app", "Images", file)));

        // A photo taken on the device: its file in Images and a pending row.
        File.WriteAllBytes(Path.Combine(app.Folder, "app", "Images", "new-" + file), new byte[] { 137, 80, 78, 71 });
        var image = new ItemImage { ID = Guid.NewGuid().ToString().ToUpper(), ItemId = olive, FileName = "new-" + file, SyncPending = 1, TimeModified = Radius360XGlobal.FormulateDate() };
        // Converts the dates before the save, as SaveTerm does for terms.
        image.ConvertDates();
        MainLib.ItemImagesDB.SaveItem(image);
        // The upload asks for confirmation before it starts, hence "answer Ok" in the same call.
        app.Do("tap UploadImgBtn", "answer Ok");
        app.Until("Upload completed.");
        app.Do("answer Ok");

        Assert.Contains(image.ID, app.ServerTable("itemimage"));
        Assert.Equal(0, MainLib.ItemImagesDB.GetItem(image.ID).SyncPending);
        // Into the folder the download above reads.
        Assert.True(File.Exists(Path.Combine(cloud, "new-" + file)));
    }

    [Fact]
    public void SyncFrequencyIsSavedSentAndTimesTheSyncAndNeedsMinutesOrManual()
    {
        app.SignIn("rep2", "rep2123");
        // Submitting with no minutes typed must be refused.
        string screen = app.Do("tap SettingBtn", "tap FrequencySetupBtn", "tap ManualCheck", "tap Submit");
        Assert.Contains("Please enter a frequency in Minutes , or Use Manual update", screen);
        try
        {
            // Each command runs in order on the screen the one before it leaves: close the alert,
            // reopen the setup, type one minute, submit.
            screen = app.Do("tap Ok", "tap FrequencySetupBtn", "tap ManualCheck", "type FrequencyEntry 1", "tap Submit");
            Assert.Contains("Frequency set to 1Min", screen);
            app.Do("tap Ok");
            var user = MainDefinitions.UserDB.GetItem(Radius360XGlobal.GetLoginUserGUID());
            // SyncPending 0 shows the new frequency was sent up, which the server row checks next.
            Assert.Equal(("1", 0), (user.UpdateFrequency, user.SyncPending));
            Assert.Equal("1", (string)app.ServerRows("user").Single(r => (string)r["UserName"] == "rep2")["UpdateFrequency"]);

            // The re-armed timer syncs by itself a minute later.
            string remote = Guid.NewGuid().ToString().ToUpper();
            PutToServer("Term", new { ID = remote, Identifier = "T-" + remote, Name = "Net 120", IsActive = 1, StdDueDays = 120, IsDeleted = 0, TimeModified = DateTime.UtcNow.ToString("o") });
            // No tap here: only the one-minute timer can start this sync.
            app.Until("Data synced successfully");
            app.Do("answer Ok");
            Assert.Equal("Net 120", TermName(remote));

            screen = app.Do("tap FrequencySetupBtn", "tap ManualCheck", "tap Submit");
            Assert.Contains("Frequency is set to Manual.", screen);
            app.Do("tap Ok");
            Assert.Equal("Use Update Button", MainDefinitions.UserDB.GetItem(Radius360XGlobal.GetLoginUserGUID()).UpdateFrequency);
        }
        finally
        {
            // Saves "Use Update Button" again whatever failed above, then App.FrequencyTimer
            // re-arms the timer from it so no timed sync fires in later tests.
            var user = MainDefinitions.UserDB.GetItem(Radius360XGlobal.GetLoginUserGUID());
            user.UpdateFrequency = "Use Update Button";
            MainDefinitions.UserDB.SaveItem(user);
            App.FrequencyTimer();
        }
    }

    [Fact]
    public void EmailSetupSavesRecipientsAndTheSenderResetsAndRefusesAnEmptySender()
    {
        app.SignIn("rep2", "rep2123");
        string screen = app.Do("tap SettingBtn", "tap EmailSetupBtn");
        // Before finds the number of the entry above the "From Email" label; typing a single space
        // leaves the sender blank, which Save refuses.
        screen = app.Do("type " + Before(screen, "From Email") + " ", "tap Save User Email Detail");
        Assert.Contains("Please Check email and user Name", screen);

        // The entry numbers come from the refusal's screen; "answer Ok" closes its alert before
        // the typing.
        screen = app.Do("answer Ok", "type " + Before(screen, "From Email") + " desk@belra.test", "type " + Before(screen, "From User") + " Sales Desk",
            "tap Save User Email Detail");
        Assert.Contains("Email and user changes save successfully.", screen);
        screen = app.Do("answer Ok", "pick itemDataGrid Call Plan");
        // Picking a view shows its row's "Email Ids" entry; Num takes the first matching line's
        // number.
        screen = app.Do("type " + Num(screen, "entry  \"Email Ids\"") + " calls@belra.test", "pick itemDataGrid Sales Orders");
        screen = app.Do("type " + Num(screen, "entry  \"Email Ids\"") + " orders@belra.test", "tap Save", "answer Yes");
        Assert.Contains("Setup Completed.", screen);
        app.Do("answer Ok");

        var rows = MainLib.EmailSetupDB.GetItems().ToDictionary(e => e.ViewName);
        // The recipients are saved as pending rows, to go up with a later sync.
        Assert.Equal(("calls@belra.test", 1), (rows["Call Plan"].EmailIds, rows["Call Plan"].SyncPending));
        Assert.Equal("orders@belra.test", rows["Sales Orders"].EmailIds);
        Assert.Equal(("desk@belra.test", "Sales Desk"), (rows["From Email Setting"].EmailIds, rows["From Email Setting"].UserName));

        // The Reset clears the recipients of every view but leaves the sender row, which the final
        // check skips.
        screen = app.Do("tap Reset", "answer Yes");
        Assert.Contains("Reset Done.", screen);
        app.Do("answer Ok");
        Assert.All(MainLib.EmailSetupDB.GetItems().Where(e => e.ViewName != "From Email Setting"), e => Assert.True(string.IsNullOrEmpty(e.EmailIds)));
    }

    [Fact]
    public void FullResetReplacesLocalRowsWithTheServers()
    {
        app.SignIn("rep2", "rep2123");
        // Seed rows whose server copies are known: one is renamed locally and one deleted, so the
        // reset must restore both.
        const string net15 = "16E3CEC8-B876-54D5-BB78-26C3D2324B4B", cod = "E9DCDE23-F64D-5A3B-9B32-6CA125FEFB0D";
        var term = MainDefinitions.TermDB.GetItem(net15);
        term.Name = "Net 15 changed here";
        MainDefinitions.TermDB.SaveItem(term);
        MainDefinitions.TermDB.DeleteItem(cod);
        const string region = "7446E386-AF45-5AC4-A0DD-D2F913CA8D1B";
        var field = MainDefinitions.CustomerCustomFieldsDataDB.GetItem(region);
        field.DataExtValue = "changed here";
        MainDefinitions.CustomerCustomFieldsDataDB.SaveItem(field);
        try
        {
            // A Step Qty saved before the reset is a pending ClientOption row: it goes up first.
            Assert.Contains("Step qty saved.", app.Do("tap SettingBtn", "type stepQTY 7", "tap Save"));
            string screen = app.Do("answer Ok", "tap TableSyncStatusBtn");
            Assert.Contains(". Term | ", screen);
            screen = app.Do("tap Full Reset");
            // Polls every 100 ms, for at most 600 rounds (about 60 s), until the busy mark is gone
            // and the deleted COD term has come back.
            for (int i = 0; i < 600 && (screen.Contains("(busy)") || TermName(cod) == null); i++)
            {
                Thread.Sleep(100);
                screen = app.Do("show");
            }

            Assert.Equal("Net 15", TermName(net15));
            Assert.Equal("COD", TermName(cod));
            Assert.Equal("North", MainDefinitions.CustomerCustomFieldsDataDB.GetItem(region).DataExtValue);
            Assert.DoesNotContain("(busy)", screen);
            Assert.StartsWith("Full Reset Count: ", MainLib.Radius360SyncStatusLocalDB.GetItemsFromIdOfField("TableName", "Term").Single().Info);
            var server = app.ServerRows("ClientOption");
            Assert.Equal("7", server.Single(r => (string)r["OptionEnum"] == "STEP_QTY")["Message"].ToString());
            // Equal counts show the local options are the server's set after the reset, with no
            // extra local rows.
            Assert.Equal(server.Count, MainLib.ClientOptionDB.GetItems().Count);
            Assert.Equal("7", MainLib.ClientOptionDB.GetItemsFromIdOfField("OptionEnum", "STEP_QTY").Single().Message);
        }
        finally
        {
            // "back" leaves the table sync status page for Settings, where StepQtyBackToOne types
            // into stepQTY.
            app.Do("back");
            StepQtyBackToOne();
        }
    }

    [Fact]
    public void StepQuantityIsSavedToItsOptionAndAboveNineThousandNineHundredNinetyNineRefused()
    {
        app.SignIn("rep2", "rep2123");
        try
        {
            // The check fires as the value is typed, before any Save.
            string screen = app.Do("tap SettingBtn", "type stepQTY 10000");
            Assert.Contains("Step Qty can not be more then 9999.", screen);
            // After the alert the entry shows its previous value, 1, again.
            Assert.Contains("entry stepQTY \"#\": \"1\"", app.Do("answer Ok"));

            screen = app.Do("type stepQTY 12", "tap Save");
            Assert.Contains("Step qty saved.", screen);
            app.Do("answer Ok");
            // The option goes up with the next sync, so the server's copy read back keeps it.
            app.Do("tap ToFrmSyncBtn");
            app.Until("Data synced successfully");
            app.Do("answer Ok");
            Assert.Equal("12", MainLib.ClientOptionDB.GetItemsFromIdOfField("OptionEnum", "STEP_QTY").Single().Message);
            Assert.Equal("12", app.ServerRows("ClientOption").Single(r => (string)r["OptionEnum"] == "STEP_QTY")["Message"].ToString());
            // The global step quantity follows the saved option.
            Assert.Equal(12, Radius360XGlobal.StepQty);
        }
        finally
        {
            app.Do("tap SettingBtn");
            StepQtyBackToOne();
        }
    }

    [Fact]
    public void AboutShowsTheVersionClientAndProgramUser()
    {
        app.SignIn("rep2", "rep2123");
        string screen = app.Do("tap SettingBtn", "tap AboutBtn");

        Assert.Contains("(AboutView)", screen);
        Assert.Contains(MainLib.APPLICATION_VERSION, screen);
        // The client ID the About page is expected to show, quoted as on the screen.
        Assert.Contains("\"9F20F8A9-08C3-54A2-90B9-AD0C3CD5C80E\"", screen);
        // ToUpper because the screen shows the ID in upper case.
        Assert.Contains("\"" + MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", "rep2").First().ID.ToUpper() + "\"", screen);
    }

    [Fact]
    public void LogOutAsksAndReturnsToTheLoginPage()
    {
        app.SignIn("rep2", "rep2123");
        string screen = app.Do("tap SettingBtn");
        // Answering No must leave the Settings page open.
        screen = app.Do("tap " + LogOutButton(screen), "tap No");
        Assert.Contains("(SetUpView)", screen);

        screen = app.Do("tap " + LogOutButton(screen), "tap Yes");

        Assert.Contains("(Login)", screen);
        // The global flag must be cleared as well as the page changed.
        Assert.False(Radius360XGlobal.IsLoggedIn);
    }

    // The Settings' "Log Out" row (its button shares the About button's AutomationId).
    static string LogOutButton(string screen)
    {
        // Nums matches both rows with this AutomationId; Last takes the lower one, the "Log Out"
        // row.
        return Nums(screen, "] button AboutBtn").Last();
    }

    void LogOut()
    {
        // Settings works from any page, so LogOut can run wherever a test ends.
        string screen = Settings();
        Assert.Contains("(Login)", app.Do("tap " + LogOutButton(screen), "tap Yes"));
    }

    // The gear in the header (the Settings page itself hides it).
    string Settings()
    {
        // "show" returns the current screen without acting on it.
        string screen = app.Do("show");
        return screen.Contains("(SetUpView)") ? screen : app.Do("tap SettingBtn");
    }

    // The menu of the shell's flyout, above the page.
    static string Menu(string screen)
    {
        // The flyout menu ends at the first "\n--"; with no separator the whole screen is
        // returned.
        return screen.Split("\n--")[0];
    }

    // On the Settings page: Step Qty saved as 1 again and synced up, as the seed has it.
    void StepQtyBackToOne()
    {
        // Saves 1 and syncs so the server's STEP_QTY matches the seed again.
        app.Do("type stepQTY 1", "tap Save", "answer Ok", "tap ToFrmSyncBtn");
        app.Until("Data synced successfully");
        app.Do("answer Ok");
    }

    static string TermName(string id)
    {
        // Looks up by field rather than GetItem, so a missing row, deleted or never saved, gives
        // null from FirstOrDefault.
        return MainDefinitions.TermDB.GetItemsFromIdOfField("ID", id).FirstOrDefault()?.Name;
    }

    static Term SaveTerm(string name, int syncPending)
    {
        // Upper-case GUID, the form of every other ID in these tests.
        string id = Guid.NewGuid().ToString().ToUpper();
        var term = new Term { ID = id, Identifier = "T-" + id, Name = name, IsActive = 1, StdDueDays = 60, SyncPending = syncPending, TimeModified = Radius360XGlobal.FormulateDate() };
        term.ConvertDates();
        MainDefinitions.TermDB.SaveItem(term);
        return term;
    }

    // A change made on the server by another device: the program's own bulk PUT.
    static void PutToServer(string table, object row)
    {
        // Reads the anonymous row's ID by reflection, so every row passed in needs a string ID
        // property.
        string id = (string)row.GetType().GetProperty("ID").GetValue(row);
        // Blocks on the task's Result, and the test fails unless the response contains the row's
        // ID.
        Assert.Contains(id, HttpService.HTTP_BULK_PUT(id, table, JsonConvert.SerializeObject(new[] { row })).Result);
    }

    static List<string> Nums(string screen, string text)
    {
        // Takes the text between the leading '[' and the first ']' of each matching line, so "[12]
        // button UpdateBtn" gives "12".
        return screen.Split('\n').Where(l => l.Contains(text) && l.StartsWith('[')).Select(l => l[1..l.IndexOf(']')]).ToList();
    }

    static string Num(string screen, string text)
    {
        // First throws when no line matches, failing the test at the lookup.
        return Nums(screen, text).First();
    }

    // The number of the entry shown just before a label.
    static string Before(string screen, string label)
    {
        var lines = screen.Split('\n').ToList();
        // A label line matches bare or followed by " :"; a missing label gives -1, Take(-1) is
        // empty, and Last then throws.
        int at = lines.FindIndex(l => l.Trim() == label || l.Trim() == label + " :");
        // The last entry line above the label; [1..] drops the '[' and the part before ']' is the
        // number.
        return lines.Take(at).Last(l => l.StartsWith('[') && l.Contains("entry"))[1..].Split(']')[0];
    }
}
