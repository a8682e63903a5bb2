using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using BelraTro;
using BelraTro.Models;
using BelraTro.Services;
using BelraTroHost;
using Newtonsoft.Json;
using Xunit;

// Products, their photos and custom fields, the catalog, inventory, top selling and the three web
// views (jobs 17, 33-40), signed in as the sales rep, through the host's screen.
[Collection("app")]
public class ProductJobsTests
{
    const string BeansId = "62C40A3E-1C36-5857-A97C-8EED6965A449";
    readonly AppFixture app;

    public ProductJobsTests(AppFixture app)
    {
        this.app = app;
    }

    // Job 33: search, the search filter's extra term, and price and product sync bringing the
    // server's newer rows over stale local ones.
    [Fact]
    public void ProductsAreSearchedFilteredAndResyncedFromTheServer()
    {
        app.SignIn("rep", "rep123");
        string screen = Open("Item");
        Assert.Contains("Olive Oil 1L", screen);
        screen = app.Do("type searchBar Oil", "tap Search");
        Assert.Contains("Olive Oil 1L", screen);
        Assert.DoesNotContain("Basmati Rice 5kg", screen);

        screen = app.Do("tap Close", "type searchBar e", "tap Search Filter");
        screen = app.Do("type " + Number(screen, "entry searchBar: \"\"") + " Cheese", "tap Search");
        Assert.Contains("1. Cheddar Cheese", screen);
        Assert.DoesNotContain("Basmati Rice 5kg", Grid(screen));

        var beans = MainDefinitions.ItemDB.GetItem(BeansId);
        var wholesale = MainDefinitions.PriceLevelPerItemDB.GetItemsFromIdOfField("ItemId", BeansId).First(p => p.CustomPrice == 0.99);
        string serverBeans = JsonConvert.SerializeObject(new[] { beans }), serverPrice = JsonConvert.SerializeObject(new[] { wholesale });
        beans.Name = "Stale Beans";
        MainDefinitions.ItemDB.SaveItem(beans);
        wholesale.CustomPrice = 99;
        MainDefinitions.PriceLevelPerItemDB.SaveItem(wholesale);
        // Another device saves both rows again, after the local ones went stale.
        HttpService.HTTP_BULK_PUT(BeansId, "Item", serverBeans).Wait();
        HttpService.HTTP_BULK_PUT(wholesale.ID, "PriceLevelPerItem", serverPrice).Wait();
        app.Do("tap Cancel");
        Assert.Contains("Price synced successfully", app.Do("tap Price Sync"));
        screen = app.Do("answer Ok", "pick itemDataGrid Stale Beans");
        Assert.Contains("popup ItemsGridPopUp", screen);
        Assert.Contains("Wholesale | 0.99", screen);

        Assert.Contains("Products synced successfully", app.Do("back", "tap Product Sync"));
        var names = Names(app.Do("answer Ok"));
        Assert.Contains("Kidney Beans 400g", names);
        Assert.DoesNotContain("Stale Beans", names);
    }

    // Job 33's advance filter: with nothing chosen it is refused; a chosen value keeps only the items
    // that hold it (the ids go into the item query's IN list); removing the chip brings all back.
    [Fact]
    public void AdvanceFilterKeepsTheItemsWithTheChosenValue()
    {
        app.SignIn("rep", "rep123");
        Open("Item");
        string screen = app.Do("tap Advance Filter", "tap Apply");
        Assert.Contains("[toast] Please select some filters to apply.", screen);
        screen = app.Do("tap " + Before(screen, "Storage"));
        screen = app.Do("tap " + Before(screen, "Chilled"), "tap Apply");
        Assert.Equal(new[] { "Cheddar Cheese", "Spring Water 500ml" }, Names(screen));

        screen = app.Do("tap deletechipBtn");
        Assert.Contains("Kidney Beans 400g", screen);
        Assert.Contains("Cheddar Cheese", screen);
    }

    // Job 34: the edit page shows the item's stored photo and enlarges it; Pick Photo takes two files
    // through the file picker; on save the item and the image rows are written and PUT, and each photo,
    // the picked ones and the stored one still pending, goes to the one product-image folder of the
    // storage stand-in, where Settings' download looks for them.
    [Fact]
    public void EditingAProductPutsItAndItsPickedPhotos()
    {
        app.SignIn("rep", "rep123");
        string itemId = MainDefinitions.ItemDB.GetItems().First(i => i.Name == "Plain Flour 2kg").ID;
        string images = Directory.CreateDirectory(Path.Combine(app.Folder, "app", "Images")).FullName;
        string fileName = Guid.NewGuid().ToString("N") + ".jpg";
        File.WriteAllBytes(Path.Combine(images, fileName), new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 0xFF, 0xD9 });
        var stored = new ItemImage { ID = Guid.NewGuid().ToString(), ItemId = itemId, FileName = fileName, Description = "Flour bag", SyncPending = 1,
            FolderMainId = MainLib.ClientDB.GetItems().First().ID, TimeModified = Radius360XGlobal.FormulateDate() };
        stored.ConvertDates();
        MainDefinitions.ItemImageDB.SaveItem(stored);

        Open("Item");
        string screen = app.Do("pick itemDataGrid Plain Flour", "tap btnUpdate");
        Assert.Contains("(ItemUpdateView)", screen);
        Assert.Contains(fileName, screen);
        screen = app.Do("pick carView 1");
        Assert.Contains("popup ViewImagePopUp", screen);
        Assert.Contains("Plain Flour 2kg", screen);
        app.Do("tap CloseBtn");

        string shelf = Path.Combine(app.Folder, "shelf.jpg"), bag = Path.Combine(app.Folder, "bag front.jpg");
        File.WriteAllBytes(shelf, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 4, 5, 0xFF, 0xD9 });
        File.WriteAllBytes(bag, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 6, 7, 8, 0xFF, 0xD9 });
        Assert.Contains("[prompt] Pick files", app.Do("tap Pick Photo"));
        screen = app.Do("answer " + shelf + " \"" + bag + "\"");
        app.Do("type " + Number(screen, "entry txtEntry: \"FLOUR-2\"") + " FLOUR-2K");
        Assert.Contains("Updated Successfully", app.Do("tap SaveBtn"));
        screen = app.Do("answer OK");
        if (screen.Contains("Synced successfully"))
        {
            screen = app.Do("answer Ok");
        }
        Assert.Contains("FLOUR-2K", screen);
        var rows = MainDefinitions.ItemImageDB.GetItemsFromIdOfField("ItemId", itemId);
        Assert.Equal(3, rows.Count);
        Assert.All(rows, r => Assert.Equal(0, r.SyncPending));
        var sent = rows.Select(r => File.ReadAllBytes(Path.Combine(app.ProductImages(), r.FileName))).ToList();
        Assert.Contains(sent, b => b.SequenceEqual(File.ReadAllBytes(shelf)));
        Assert.Contains(sent, b => b.SequenceEqual(File.ReadAllBytes(bag)));
        Assert.All(rows, r => Assert.Contains(app.ServerRows("itemimage"), s => (string)s["FileName"] == r.FileName && (string)s["ItemId"] == itemId));
        Assert.Contains(app.ServerRows("item"), r => (string)r["ID"] == itemId && (string)r["PartNumber"] == "FLOUR-2K");
    }

    // Job 35: additional info and its custom-field popups, as far as their code goes.
    [Fact]
    public void AdditionalInfoOpensItsCustomFieldPopups()
    {
        app.SignIn("rep", "rep123");
        Open("Item");
        string screen = app.Do("tap Additional Info");
        Assert.Contains("(AdditionalInfoView)", screen);
        Assert.Contains("popup ProductCustomFieldPopup", app.Do("tap Add"));
        Assert.Contains("We are creating something exciting for you!", app.Do("tap Save"));
        Assert.Contains("popup EditPopup", app.Do("answer OK", "tap CloseBtn", "tap Edit"));
        Assert.Contains("(AdditionalInfoView)", app.Do("tap CloseBtn"));
    }

    // Job 36: the catalog's popups, as far as their code goes.
    [Fact]
    public void ProductCatalogOpensItsPopups()
    {
        app.SignIn("rep", "rep123");
        Open("Product Catalog");
        Assert.Contains("popup NewCatalogPopup", app.Do("tap NewCatalog"));
        Assert.Contains("We are creating something exciting for you!", app.Do("tap SaveBtn"));
        Assert.Contains("popup ProductCatalogPopup", app.Do("answer OK", "back", "tap Product"));
        Assert.Contains("popup ProductCatalogPreferencePopup", app.Do("back", "tap Preference"));
        Assert.Contains("popup ProductCatalogSortPopup", app.Do("back", "tap Sort By"));
        Assert.Contains("We are creating something exciting for you!", app.Do("tap ApplyBtn"));
        Assert.Contains("(ProductCatalogView)", app.Do("answer OK", "tap CancelBtn"));
    }

    // Job 37: inventory of the default site, searched and sorted by quantity on hand.
    [Fact]
    public void InventoryIsSearchedAndSortedByQuantityOnHand()
    {
        app.SignIn("rep", "rep123");
        string screen = Open("Inventory");
        Assert.Contains("grid itemDataGrid: Item | Description | On Hand", screen);
        Assert.Equal(new[] { "Basmati Rice 5kg" }, Names(app.Do("type searchBar Rice", "tap Search")));

        var onHand = Column(app.Do("tap Close", "tap SortBtn"), 2);
        Assert.True(onHand.Count > 1);
        Assert.Equal(onHand.OrderBy(q => q), onHand);
        onHand = Column(app.Do("tap SortDBtn"), 2);
        Assert.Equal(onHand.OrderByDescending(q => q), onHand);
    }

    // Job 38: top-selling items (searched), customers, a customer's summary, its orders and one
    // order's lines, from the submitted orders.
    [Fact]
    public void TopSellingListsItemsCustomersAndAnOrdersLines()
    {
        app.SignIn("rep", "rep123");
        string screen = Open("Top Selling");
        Assert.Contains("Top Selling Items", screen);
        Assert.Contains("Olive Oil 1L", screen);
        Assert.Equal(new[] { "Olive Oil 1L" }, Names(app.Do("type SearchBar Oil", "tap Search")));

        screen = app.Do("tap Close", "tap Top Selling Items By Customer");
        Assert.Contains("Top Selling Customers", screen);
        Assert.Contains("Harbour Cafe | C-1001", screen);
        screen = app.Do("pick itemDataGrid Harbour Cafe", "tap Summary");
        Assert.Contains("popup TopSellingPopUp", screen);
        Assert.Contains("Ground Coffee 500g | Medium roast ground coffee, 500 g", screen);

        screen = app.Do("tap Close", "tap Sales Order");
        Assert.Contains("SO-20003 | 20003", screen);
        screen = app.Do("pick 2 SO-20001");
        Assert.Contains("grid itemSalesOrderDataGrid", screen);
        Assert.Contains("Olive Oil 1L | Extra virgin olive oil, 1 litre bottle | 10 | 8.5 | 85", screen);
        Assert.Contains("Top Selling Customers", app.Do("tap Close"));
    }

    // Job 38's check: the summary and the orders of a customer need a customer picked first.
    [Fact]
    public void TopSellingSummaryAndOrdersNeedAPickedCustomer()
    {
        app.SignIn("rep", "rep123");
        Open("Top Selling");
        Assert.Contains("Please select customer.", app.Do("tap Top Selling Items By Customer", "tap Summary"));
        Assert.Contains("Please select customer.", app.Do("answer Ok", "tap Sales Order"));
        Assert.DoesNotContain("popup", app.Do("answer Ok"));
    }

    // Job 17: the dashboard's web view gets the BI URL with the signed-in user's identity.
    [Fact]
    public void DashboardOpensTheBiReportForTheUser()
    {
        app.SignIn("rep", "rep123");
        string url = Url(Open("Dashboard"));
        Assert.StartsWith("https://bireporting.example/Home/IndexWithoutlogin?Display_Name=", url);
        Assert.Contains("&UserName=rep&", url);
        Assert.Contains("&ClientID=78&", url);
        Assert.Contains("&Subscription_Plan=", url);
    }

    // Job 39: the route map's web view.
    [Fact]
    public void RouteOpensTheRouteMap()
    {
        app.SignIn("rep", "rep123");
        string url = Url(Open("Route"));
        Assert.StartsWith("https://route.example/multiple_Add_Points_route.html?", url);
        Assert.Contains("&userid=E744CDE1-CEB6-5018-AF15-0ED13D490824&", url, StringComparison.OrdinalIgnoreCase);
    }

    // Job 40: the sample-order portal's web view, with the user and the program's server.
    [Fact]
    public void SampleOrderOpensThePortalForTheUser()
    {
        app.SignIn("rep", "rep123");
        string url = Url(Open("Sample Order"));
        Assert.StartsWith("https://sms.portal.example/Home/IndexWithoutlogin?", url);
        Assert.Contains("&UserName=rep&", url);
        Assert.Contains("&ServerName=127.0.0.1:", url);
    }

    // A menu item from the flyout, else from the "More Features" drawer; the page's grid fills on a
    // worker thread, so the screen is read again until its rows stop changing.
    string Open(string item)
    {
        string screen = app.Do("menu " + item);
        screen = screen.StartsWith("? no such menu item") ? app.Do("tap More", "pick listView " + item) : screen;
        for (int i = 0; i < 50 && screen.Contains("grid itemDataGrid"); i++)
        {
            Thread.Sleep(200);
            string again = app.Do("show");
            if (Grid(screen).Count > 0 && Grid(again).SequenceEqual(Grid(screen)))
            {
                break;
            }
            screen = again;
        }
        return screen;
    }

    // The number of the first target whose line holds the text.
    static string Number(string screen, string text)
    {
        return Regex.Match(screen.Split('\n').First(l => l.Contains(text)), @"\[(\d+)\]").Groups[1].Value;
    }

    // The number of the target on the line before the one that is the text.
    static string Before(string screen, string text)
    {
        var lines = screen.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
        return Regex.Match(lines[lines.IndexOf(text) - 1], @"\[(\d+)\]").Groups[1].Value;
    }

    // The rows of the page's first grid.
    static List<string> Grid(string screen)
    {
        return screen.Split('\n').SkipWhile(l => !l.Contains("grid itemDataGrid")).Skip(1)
            .TakeWhile(l => Regex.IsMatch(l, @"^    \d+\. ")).Select(l => Regex.Replace(l.Trim(), @"^\d+\. ", "")).ToList();
    }

    static List<string> Names(string screen) => Grid(screen).Select(r => r.Split(" | ")[0]).ToList();

    static List<double> Column(string screen, int index) => Grid(screen).Select(r => double.Parse(r.Split(" | ")[index])).ToList();

    // The address the page's web view got; the page sets it once it has appeared.
    string Url(string screen)
    {
        for (int i = 0; i < 50 && !screen.Contains("\nweb: https://"); i++)
        {
            Thread.Sleep(100);
            screen = app.Do("show");
        }
        return screen.Split('\n').First(l => l.StartsWith("web: ")).Substring(5).Trim();
    }
}
