/*
 * Drives the customer and call-plan pages through the shared fixture's text commands and checks
 * each result three ways: on the returned screen text, in the local databases, and in the server's
 * tables. Each test signs in itself or through OpenCustomers, so it starts from a known page even
 * though every test in the "app" collection shares one fixture. Targets on screen are addressed by
 * their bracketed numbers. Nums, Num, Before and After scan the screen text for a label line and
 * return that line's number, or the number of the line next to it, for the next command to tap,
 * type into or pick.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using BelraTro;
using BelraTro.Models;
using BelraTro.Services;
using Xunit;

// The customers page and its pages (jobs 18-23) and the call plan (job 24), signed in as the sales rep,
// through the host's screen: the customer grid and its search and advance filter, creating a customer
// with a ship-to (and the empty name it refuses), drafts, customer sync, price history, notes, and the
// scheduled calls (shown, filtered, added, refused without a customer, deleted).
[Collection("app")]
public class CustomerJobsTests
{
    /// <summary>
    /// Relation ID that the call-plan test matches the saved scheduled call against; it has to be
    /// the seeded relation of the customer picked in that test.
    /// </summary>
    const string BistroRelation = "E0A1A949-7BB6-5672-A693-473D3F204F6E";
    /// <summary>
    /// The fixture injected for the "app" collection; pages, sign-in and saved rows left by one
    /// test are still there for the next.
    /// </summary>
    readonly AppFixture app;

    public CustomerJobsTests(AppFixture app)
    {
        this.app = app;
    }

    [Fact]
    public void CustomerGridShowsItsRowsAndPickingARowRunsThePagesSelectionHandler()
    {
        string screen = OpenCustomers();
        Assert.Contains("C-1003 | Corner Deli | 555-1002 | Chatham", screen);
        // The leading "] " ties the match to a numbered target line, so a "New Order" caption
        // elsewhere on the screen does not count.
        Assert.DoesNotContain("] button New Order", screen);

        screen = app.Do("pick itemDataGrid Corner Deli");

        // The handler marks the customer as picked, which shows the New Order button.
        Assert.Contains("selected: C-1003 | Corner Deli", screen);
        Assert.Contains("] button New Order", screen);
    }

    [Fact]
    public void CustomersAreNarrowedBySearchAndByAdvanceFilter()
    {
        OpenCustomers();
        string screen = app.Do("type searchBar Grocer", "tap Search");
        Assert.Contains("Green Grocer", screen);
        Assert.DoesNotContain("Harbour Cafe", screen);

        // Emptying the search before opening the filter makes the filter start from the full
        // customer list.
        screen = app.Do("type searchBar ", "tap Search", "tap Advance Filter");
        // Before returns the number on the line above the caption, that is, the box the caption
        // labels. The South option is then looked up in the screen returned by this tap.
        screen = app.Do("tap " + Before(screen, "Region"));
        screen = app.Do("tap " + Before(screen, "South"), "tap Apply");

        Assert.Contains("Corner Deli", screen);
        Assert.Contains("Valley Wholesale", screen);
        Assert.DoesNotContain("Harbour Cafe", screen);
        Assert.DoesNotContain("Green Grocer", screen);

        // A search under the filter looks through all its customers, not the last search's.
        Assert.DoesNotContain("Valley Wholesale", app.Do("type searchBar Deli", "tap Search"));
        Assert.Contains("Valley Wholesale", app.Do("type searchBar Valley", "tap Search"));
    }

    [Fact]
    public void NewCustomerWithAShipToIsSubmittedToTheServerAndAnEmptyNameIsRefused()
    {
        // Six hex characters from a new GUID keep the name unique across runs, so the Single
        // lookups by name below find only this run's customer.
        string name = "Lakeside Diner " + Guid.NewGuid().ToString("N")[..6];
        OpenCustomers();
        string screen = app.Do("pick itemDataGrid Harbour Cafe");
        // Num takes the last "tap Info" target when the screen shows more than one.
        screen = app.Do("tap " + Num(screen, "tap Info"));
        Assert.Contains("Customer Account - Info", screen);
        Assert.Contains("Main, 100 Maple St, Springfield", screen);
        Assert.Contains("] button Edit", screen);

        screen = app.Do("back", "tap Add New Customer", "tap SubmitBtn");
        Assert.Contains("Please enter Name.", screen);

        // The validation alert is answered first; commands typed while it is open would not reach
        // the form.
        screen = app.Do("answer Ok", "type NameEntry " + name, "type Phone 555-2000", "type City Decatur", "tap AddShipToBtn");
        // Each ship-to field is found by its caption in the screen the AddShipTo tap returned.
        screen = app.Do("type " + Before(screen, "Address Name") + " Dock Door", "type " + Before(screen, "Line 1") + " 9 Shore Rd",
            "type " + Before(screen, "City") + " Decatur");
        // Ticks the last unticked checkbox on the ship-to form before the address is added.
        screen = app.Do("tap " + Num(screen, "checkbox: [ ]"), "tap Add Address");
        Assert.Contains("Dock Door, 9 Shore Rd, Decatur", screen);
        screen = app.Do("tap SubmitBtn");

        Assert.Contains("Customer added successfully.", screen);
        var customer = MainDefinitions.CustomerDB.GetItems().Single(c => c.Name == name);
        // A submitted customer is saved with Stage 0 and nothing pending; the draft test expects
        // Stage 1 instead.
        Assert.Equal((0, 0), (customer.Stage, customer.SyncPending));
        Assert.Single(MainDefinitions.SalesRepCustomerRelationDB.GetItems(), r => r.CustomerId == customer.ID);
        var shipTo = MainDefinitions.CustomerShippingAddressDB.GetItems().Single(a => a.CustomerId == customer.ID);
        Assert.Equal(shipTo.ID, customer.DefaultShipToId);
        Assert.Contains(name, app.ServerTable("customer"));
        Assert.Contains(customer.ID, app.ServerTable("salesrepcustomerrelation"));
        Assert.Contains(shipTo.ID, app.ServerTable("customershippingaddress"));
        // Dismisses the success alert so the next test does not start under it.
        app.Do("answer OK");
    }

    [Fact]
    public void DraftCustomerIsListedUnderDraftsAndSubmittedFromThere()
    {
        string name = "Prairie Market " + Guid.NewGuid().ToString("N")[..6];
        OpenCustomers();
        string screen = app.Do("tap Add New Customer", "type NameEntry " + name, "tap SaveAsDraftBtn");
        Assert.Contains("Customer saved as a draft.", screen);
        var draft = MainDefinitions.CustomerDB.GetItems().Single(c => c.Name == name);
        // A draft is saved locally with Stage 1 and, as the next line checks, is not sent to the
        // server.
        Assert.Equal((1, 0), (draft.Stage, draft.SyncPending));
        Assert.DoesNotContain(name, app.ServerTable("customer"));

        screen = app.Do("answer OK", "tap Draft");
        Assert.Contains("(CustomerDraftView)", screen);
        screen = app.Do("pick itemDataGrid " + name);
        // The picked draft's fields are shown as JSON, so the name appears as a quoted "Name"
        // value.
        Assert.Contains("\"Name\": \"" + name + "\"", screen);
        screen = app.Do("tap SubmitBtn");

        Assert.Contains("Customer added successfully.", screen);
        // Draft-list rows render as indented numbered lines such as "  3. …name"; after the
        // submit, no such row may carry the name.
        Assert.DoesNotMatch(@"\n +\d+\. .*" + name, screen);
        Assert.Equal(0, MainDefinitions.CustomerDB.GetItem(draft.ID).Stage);
        Assert.Contains(name, app.ServerTable("customer"));
        app.Do("answer OK");
    }

    [Fact]
    public void CustomerSyncPutsPendingCustomersAndGetsTheServersShippingAddresses()
    {
        app.SignIn("rep", "rep123");
        // A fresh fax value lets the pushed change be recognised in the server's customer table.
        string fax = "555-" + Guid.NewGuid().ToString("N")[..6];
        var deli = MainDefinitions.CustomerDB.GetItem("27FDD01B-5ECF-5BE9-AF4D-0646DBD7DE89");
        deli.Fax = fax;
        // Setting SyncPending to 1 by hand marks the customer for the next sync's upload.
        deli.SyncPending = 1;
        MainDefinitions.CustomerDB.SaveItem(deli);
        // Another device adds a ship-to for the customer on the server.
        string shipToId = Guid.NewGuid().ToString();
        string row = "[{\"ID\":\"" + shipToId + "\",\"Name\":\"Side gate\",\"Addr1\":\"2 Elm St\",\"City\":\"Chatham\",\"CustomerId\":\"" + deli.ID
            + "\",\"IsDeleted\":0,\"TimeModified\":\"" + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + "\"}]";
        // Blocks on the bulk put; a null result means the server row was not written and the sync
        // below would have nothing to fetch.
        Assert.NotNull(HttpService.HTTP_BULK_PUT(shipToId, "CustomerShippingAddress", row).GetAwaiter().GetResult());

        string screen = app.Do("menu Customer Account", "tap Customer Sync");

        Assert.Contains("Customer data sync successfully", screen);
        Assert.Contains(fax, app.ServerTable("customer"));
        Assert.Equal(0, MainDefinitions.CustomerDB.GetItem(deli.ID).SyncPending);
        Assert.Equal("Side gate", MainDefinitions.CustomerShippingAddressDB.GetItem(shipToId).Name);
        app.Do("answer Ok");
    }

    [Fact]
    public void PriceHistoryShowsTheCustomersLastSoldItems()
    {
        OpenCustomers();
        // "show" returns the current screen, including the popup the Price History tap opened.
        string screen = app.Do("pick itemDataGrid Harbour Cafe", "tap Price History", "show");

        Assert.Contains("popup PriceHistoryPopup", screen);
        Assert.Contains("grid priceDataGrid: Item | Description | Price List | Price | Last Sold", screen);
        Assert.Contains("Olive Oil 1L | Extra virgin olive oil, 1 litre bottle | Restaurant 5% off", screen);
        app.Do("tap X");
    }

    [Fact]
    public void NotesPagesOpenForTheCustomer()
    {
        string screen = OpenCustomers();
        screen = app.Do("pick itemDataGrid Green Grocer");
        // Index 1 selects the second "button Update" target; the list indexer throws when fewer
        // than two are on screen.
        screen = app.Do("tap " + Nums(screen, "button Update")[1]);
        Assert.Contains("Customer Account - Update", screen);
        // The "\n" pins the whole combo value to "Tax", with nothing after it on the line.
        Assert.Contains("combo Tax Code: Tax\n", screen);
        Assert.Contains("combo Tax Item: Tax\n", screen);
        screen = app.Do("tap " + Nums(screen, "button MoreBtn")[0]);
        screen = app.Do("tap " + Nums(screen, "button Notes")[0]);

        Assert.Contains("(CustomerNotesListView)", screen);
        Assert.Contains("Customer Account - Notes", screen);
        Assert.Contains("(CustomerNotesView)", app.Do("tap AddNotesBtn"));
    }

    [Fact]
    public void CallPlanShowsFiltersAddsAndDeletesScheduledCallsAndRefusesACallWithoutCustomer()
    {
        app.SignIn("rep", "rep123");
        string screen = app.Do("menu Call Plan");
        Assert.Contains("scheduler Scheduler", screen);
        Assert.Contains("Harbour Cafe", screen);
        Assert.Contains("Bistro Nine", screen);

        screen = app.Do("tap Schedule Call", "tap Save");
        Assert.Contains("Please select customer.", screen);
        screen = app.Do("answer Ok");
        // Picks the customer in the combo whose line still reads "(none)", then picks the weekly
        // repeat.
        screen = app.Do("pick " + Num(screen, "combo txtEntry: (none)") + " Bistro Nine", "pick Repeat Week");
        screen = app.Do("pick " + Num(screen, "list") + " Sat");
        Assert.Contains("Sat | ✓", screen);
        var end = DateTime.Today.AddDays(21);
        // After finds the entry on the line below the EndDateTxt target. The date is formatted
        // with the invariant culture so the slashes are not replaced by the machine's date
        // separator. Twenty-one days covers three weeks.
        screen = app.Do("type " + After(screen, "tap EndDateTxt") + " " + end.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), "tap Save");
        Assert.Contains("Scheduled call saved.", screen);
        // Single throws if no undeleted Saturday call exists for the relation, or if more than one
        // does.
        var call = MainDefinitions.ScheduledCallDB.GetItems().Single(c => c.SalesRepCustomerRelationId == BistroRelation && c.Sat == 1 && c.IsDeleted == 0);
        // A weekly repeat is saved as RotationWeek 1 and RotationDay 0, and it stays pending until
        // the next Update.
        Assert.Equal((1, 0, 1), (call.RotationWeek, call.RotationDay, call.SyncPending));

        screen = app.Do("answer OK", "tap Filter", "type FilterCustomerEntry Bistro", "tap Apply");
        // Finds the next Saturday within one to seven days ahead. On a Thursday, d=2 is the first
        // match; on a Saturday, d=7 is the first match, because the range starts at 1 and skips
        // today.
        string saturday = Enumerable.Range(1, 7).Select(d => DateTime.Today.AddDays(d)).First(d => d.DayOfWeek == DayOfWeek.Saturday).ToString("yyyy-MM-dd");
        Assert.Contains(saturday, screen);
        Assert.DoesNotContain("Harbour Cafe", screen);

        screen = app.Do("pick Scheduler " + saturday, "tap Delete");
        // Delete opens a choice; this taps its "Delete this scheduled call" button.
        screen = app.Do("tap " + Num(screen, "button Delete this scheduled call"));

        Assert.DoesNotContain(saturday, screen);
        // Deletion is soft: the local row stays, with IsDeleted set to 1.
        Assert.Equal(1, MainDefinitions.ScheduledCallDB.GetItem(call.ID).IsDeleted);
        // The next Update sends the deleted call to the server.
        app.Do("tap UpdateBtn");
        app.Until("Data synced successfully");
        app.Do("answer Ok");
        // The server row for the same ID now carries IsDeleted 1.
        Assert.Equal(1, (int)app.ServerRows("ScheduledCall").Single(r => (string)r["ID"] == call.ID)["IsDeleted"]);

        // From a customer's page the plan shows that customer's calls only.
        screen = app.Do("menu Customer Account", "pick itemDataGrid Green Grocer");
        screen = app.Do("tap " + Nums(screen, "button Update")[1]);
        screen = app.Do("tap " + Num(screen, "button MoreBtn"));
        screen = app.Do("tap " + Num(screen, "button Scheduled Call"));
        Assert.Contains("Green Grocer", screen);
        Assert.DoesNotContain("Harbour Cafe", screen);
    }

    // The customers page afresh, with nothing picked.
    string OpenCustomers()
    {
        app.SignIn("rep", "rep123");
        // The Dashboard stop means the customers menu is opened from another page.
        return app.Do("menu Dashboard", "menu Customer Account");
    }

    // The numbers of the targets whose line reads `text` after the number.
    static List<string> Nums(string screen, string text)
    {
        // Matches whole lines of the form "[14] button Update", with an optional trailing \r, and
        // returns "14" for each match in screen order.
        return Regex.Matches(screen, @"^\[(\d+)\] " + Regex.Escape(text) + @"\r?$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToList();
    }

    static string Num(string screen, string text)
    {
        // Enumerable.Last throws when no line matches, so a missing target fails the test at once.
        return Nums(screen, text).Last();
    }

    // The number of the target on the line above the label (an entry or box above its caption).
    static string Before(string screen, string label)
    {
        var lines = screen.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
        // LastIndexOf needs a line exactly equal to the label. For the lines "[7] entry" and then
        // "Region", Before(screen, "Region") returns "7".
        return Regex.Match(lines[lines.LastIndexOf(label) - 1], @"^\[(\d+)\]").Groups[1].Value;
    }

    // The number of the target on the line below the one that reads `text` after its number.
    static string After(string screen, string text)
    {
        var lines = screen.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
        // Only a line reading exactly "[n] text" counts. The number comes from the line right
        // after the last such line.
        int i = lines.FindLastIndex(l => Regex.IsMatch(l, @"^\[\d+\] " + Regex.Escape(text) + "$"));
        return Regex.Match(lines[i + 1], @"^\[(\d+)\]").Groups[1].Value;
    }
}
