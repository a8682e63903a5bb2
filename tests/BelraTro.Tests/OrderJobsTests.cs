using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using BelraTro;
using UglyToad.PdfPig;
using Xunit;

// Sales orders and the order guide (jobs 25-32), signed in as the sales rep, through the host's
// screen: a new order from the item and price-list popups with the line pickers, its confirm and
// submit, its PDF (read back with PdfPig) and e-mail, unsent and submitted orders, the order guide
// (add, remove, sync, order from it, e-mail its link, reset), and the mistakes the order refuses.
[Collection("app")]
public class OrderJobsTests
{
    readonly AppFixture app;

    public OrderJobsTests(AppFixture app)
    {
        this.app = app;
    }

    [Fact]
    public void Job25_NewOrderFromBothItemPopupsWithLinePickersIsSavedAsStageZero()
    {
        // "Order Guide or Blank" is a DisplayAlertPopup: its "Blank" button closes it with 0, which
        // opens the page without copying the guide.
        string screen = NewOrder("C-1005");
        Assert.DoesNotMatch(@"grid itemDataGrid: Item \|[^\n]*\n    1\. ", screen);

        AddItems("Add Item", "3", "Ground Coffee", "Olive Oil");
        screen = AddItems("Add Item From Price List", null, "Kidney Beans");
        Assert.Contains("Olive Oil 1L |", screen);
        Assert.Contains("Kidney Beans 400g |", screen);
        // Olive Oil and Kidney Beans, never bought by the customer, take their price-level rates.
        Assert.Contains("Gross: 49.62", screen);
        var order = Unsent("Valley Wholesale");

        // The Save popup: Cancel (1) leaves the order's totals as they are, Save (0) saves them.
        double subtotal = order.Subtotal;
        screen = app.Do("tap Save");
        Assert.Contains("Save or Save&Confirm", screen);
        app.Do("tap Cancel");
        Assert.Equal(subtotal, MainDefinitions.SalesOrderDB.GetItem(order.ID).Subtotal);
        app.Do("tap Save", "tap Save");
        Assert.Equal(49.62, MainDefinitions.SalesOrderDB.GetItem(order.ID).Subtotal, 2);
        // The line's + steps its quantity by one (the item has no case count here).
        app.Do("pick itemDataGrid Olive Oil", "tap QuantityPlusBtn");
        Until("Gross: 57.27");

        // The line pickers: warehouse, price list and unit of measure of the coffee line.
        app.Do("pick itemDataGrid Ground Coffee", "tap Warehouse");
        screen = app.Do("pick itemPriceGrid North Depot", "pick itemDataGrid Ground Coffee", "tap Price List");
        Assert.Contains("popup PriceListPopUp", screen);
        screen = app.Do("pick itemPriceGrid Wholesale", "pick itemDataGrid Ground Coffee", "tap UOM");
        Assert.Contains("Convert 3 ea to", screen);
        screen = app.Do("pick itemPriceGrid Convert");
        Assert.Matches(@"Ground Coffee 500g \|[^\n]*\| cs \|[^\n]*\| Wholesale[^\n]*\| North Depot \|", screen);

        var lines = MainDefinitions.SalesOrderLineItemDB.GetItems().Where(l => l.SalesOrderId == order.ID && l.IsDeleted == 0).ToList();
        Assert.Equal(0, MainDefinitions.SalesOrderDB.GetItem(order.ID).Stage);
        Assert.Equal(3, lines.Count);
        Assert.Contains(lines, l => l.Quantity == 4 && l.ItemId == ItemId("Olive Oil 1L"));
        Assert.Contains(lines, l => l.InventorySite == "North Depot" && l.ItemId == ItemId("Ground Coffee 500g"));

        // A quantity of 0 deletes the line; the saved order and the header total the lines left.
        app.Do("pick itemDataGrid Kidney Beans", "type Quantity 0");
        Until(s => !Regex.IsMatch(s, @"\n    \d+\. Kidney Beans"), "the line deleted");
        double left = MainDefinitions.SalesOrderLineItemDB.GetItems().Where(l => l.SalesOrderId == order.ID && l.IsDeleted == 0).Sum(l => l.Amount);
        Assert.Equal(left, MainDefinitions.SalesOrderDB.GetItem(order.ID).Subtotal, 2);
        Until("Gross: " + left.ToString("0.00"));
    }

    [Fact]
    public void Job26_ConfirmWithTaxDetailAndSignatureSubmitsTheOrderTablesToTheServer()
    {
        NewOrder("C-1002");
        AddItems("Add Item", "2", "Ground Coffee", "Olive Oil");
        string screen = app.Do("pick salesTax State Tax", "tap Confirm");
        Assert.Contains("(NewOrderConfrimView)", screen);
        Assert.Contains("Tax: 2.71", screen);
        // Flags picked on the confirm page stay through a return to the order page and its Confirm.
        screen = app.Do("tap " + Num(screen, "button MoreBtn"), "pick orderFlagList 1", "pick orderFlagList 8", "back", "tap Confirm");
        Assert.Contains("(NewOrderConfrimView)", screen);

        screen = app.Do("pick itemDataGrid Ground Coffee", "tap Tax");
        Assert.Contains("popup TaxDetailPopup", screen);
        Assert.Contains("Ground Coffee 500g | 0 | 15.8", screen);
        screen = app.Do("tap 1");
        screen = app.Do("tap " + Num(screen, "button MoreBtn"), "tap Signature", "type DrawingView 10,10 60,80 120,40");
        Assert.Contains("drawing MainSignaturePad: 1 lines", screen);
        app.Do("tap Done", "type \"P.O. No.\" PO-7788", "pick ShippingMethodRadComboBox Truck 2");

        // As a sample order it asks first; its No closes the popup with false and nothing is sent.
        screen = app.Do("pick OrderTypeComboBoxMobile Sample Order", "tap Submit");
        Assert.Contains("place this order as Sample Order?", screen);
        app.Do("tap No");
        Assert.DoesNotContain(app.ServerRows("salesorder"), r => Str(r, "PONumber") == "PO-7788");
        screen = app.Do("pick OrderTypeComboBoxMobile Normal Order", "tap Submit");
        Assert.Contains("Do you really want to submit the order?", screen);
        app.Do("answer Yes");
        Until("Order submitted with item count 2");
        Assert.Contains("(CustomerAccountView)", app.Do("answer OK"));

        var row = app.ServerRows("salesorder").Last(r => Str(r, "PONumber") == "PO-7788");
        Assert.Equal(8.25, (double)row["TaxPercent"]);
        Assert.Equal("DSM+/DIW+", Str(row, "Remark"));
        Assert.Equal(1, (int)row["Stage"]);
        Assert.Equal("Truck 2", MainDefinitions.ShippingMethodDB.GetItem(Str(row, "ShipMethodId")).Name);
        Assert.Equal(2, app.ServerRows("salesorderlineitem").Count(r => Str(r, "SalesOrderId") == Str(row, "ID")));
        Assert.Contains(app.ServerRows("soidocument"), r => Str(r, "CustomerId") == Str(row, "CustomerId") && Str(r, "SignatureBase64").Length > 100);
    }

    [Fact]
    public void Job27_SalesOrderPdfHoldsTheCustomerAndItsLinesAndIsMailedAndPrinted()
    {
        NewOrder("C-1004");
        // Items the customer never bought take its level's rates (Restaurant 5% off): 4 × 13.30 + 4 × 0.43.
        Assert.Contains("Gross: 54.92", AddItems("Add Item", "4", "Basmati Rice", "Spring Water"));
        string screen = app.Do("pick salesTax State Tax", "tap Confirm");
        // IS_ALLOW_PDF picks the page: off gives the PDF page, on the e-mail view of job 29.
        AppFixture.PdfOption(false);
        // Without the user's own address in the screens' setups, no recipient is saved.
        var withUser = MainLib.EmailSetupDB.GetItems().Where(e => e.IsUser).ToList();
        withUser.ForEach(e => { e.IsUser = false; MainLib.EmailSetupDB.SaveItem(e); });
        try
        {
            screen = app.Do("tap " + Num(screen, "button MoreBtn"), "tap Sales Order PDF");
            Assert.Contains("(SalesOrderPdfView)", screen);
            Assert.Contains("Sales Order for Bistro Nine", screen);

            // With no recipient saved or entered, Send asks for one and sends nothing.
            Assert.Contains("Please enter email Id.", app.Do("tap Email", "tap Send Email"));
            app.Do("answer Ok", "type txtEntry c-1004@customers.test", "tap Add", "tap Send Email");
            Until("Email sent successfully.");
            app.Do("answer Ok");
            Assert.Contains("Bistro Nine", app.Print("OrderPdf.pdf"));
        }
        finally
        {
            AppFixture.PdfOption(true);
            withUser.ForEach(e => { e.IsUser = true; MainLib.EmailSetupDB.SaveItem(e); });
        }

        string mail = Mail("c-1004@customers.test");
        Assert.Contains("Subject: Sales Order from", mail);
        using var pdf = PdfDocument.Open(Attachment(mail, "Sales Order.pdf"));
        string text = string.Concat(pdf.GetPages().Select(p => p.Text));
        Assert.Contains("BistroNine", text.Replace(" ", ""));
        Assert.Contains("BasmatiRice5kg", text.Replace(" ", ""));
        Assert.Contains("SpringWater500ml", text.Replace(" ", ""));
    }

    [Fact]
    public void Job28_AnUnsentOrderIsResumedFromTheOrdersPageAndThenDeleted()
    {
        NewOrder("C-1001");
        AddItems("Add Item", "5", "Plain Flour");
        app.Do("tap Save", "tap Save");

        string screen = app.Do("menu Orders", "pick segmentControl 2");
        Assert.Contains("Harbour Cafe | C-1001 |", screen);
        screen = app.Do("pick itemDataGrid Harbour Cafe");
        Assert.Contains("(NewOrderView)", screen);
        Assert.Contains("Plain Flour 2kg |", screen);

        screen = app.Do("back", "pick segmentControl 2", "tap itemDataGrid Harbour Delete");
        Assert.Contains("Are you sure, you want to delete?", screen);
        screen = app.Do("answer Yes");
        Assert.DoesNotContain("Harbour Cafe | C-1001 |", screen);
        Assert.DoesNotContain(MainDefinitions.SalesOrderDB.GetItems(), o => o.CustomerId == CustomerId("Harbour Cafe") && o.Stage == 0 && o.IsDeleted == 0);
    }

    [Fact]
    public void Job29_SubmittedOrderShowsItsLinesOpensItsViewAndIsDownloadedAgain()
    {
        SignIn();
        app.Do("menu Orders");
        Until("SO-20002 | ");
        string screen = app.Do("pick itemDataGrid SO-20002");
        Assert.Contains("popup SubmittedOrderPopup", screen);
        screen = Until("Basmati Rice 5kg |");
        Assert.Contains("Olive Oil 1L |", screen);
        screen = app.Do("tap View");
        Assert.Contains("(AfterSubmitViewSalesOrderEmailView)", screen);
        Assert.Contains("Sales Order for Green Grocer", screen);
        // Its e-mail carries the signature image that the body's cid:id1 names.
        app.Do("tap Email", "type txtEntry gg@greengrocer.test", "tap Add", "tap Send Email");
        Until("Email sent successfully.");
        app.Do("answer Ok");
        Assert.Contains("Content-ID: <id1>", Mail("gg@greengrocer.test"));

        // A change made on the server reaches the list through the download button.
        var row = app.ServerRows("salesorder").Single(r => Str(r, "RadiusOrderNumber") == "SO-20002");
        row["PONumber"] = "PO-0002-B";
        Put("SalesOrder", row);
        app.Do("back", "tap cloudBtn");
        screen = app.Do("answer Ok");
        Assert.Contains("SO-20002 | 20002 | PO-0002-B |", screen);
    }

    [Fact]
    public void Job30_OrderGuideItemsAreAddedRemovedSyncedAndStartAnOrder()
    {
        OrderGuide("Corner Deli");
        app.Do("tap Add Item");
        app.Do("pick addItemDataGrid Spring Water", "tap Border", "pick addItemDataGrid Cheddar", "tap Border", "tap Add");
        Until("OrderGuide synced successfully");
        string screen = app.Do("answer Ok");
        Assert.Contains("Spring Water 500ml |", Until("Cheddar Cheese |"));
        string relation = MainDefinitions.SalesRepCustomerRelationDB.GetItems().First(r => r.CustomerId == CustomerId("Corner Deli")).ID;
        Assert.Contains(app.ServerRows("orderguideitem"), r => Str(r, "SalesRepCustomerRelationId") == relation && Str(r, "ItemId") == ItemId("Cheddar Cheese") && (int)r["IsDeleted"] == 0);

        app.Do("pick orderGuidesDataGrid Cheddar", "tap Border", "tap Remove Item", "answer Yes");
        Until("OrderGuide synced successfully");
        app.Do("answer Ok");
        Assert.DoesNotMatch(@"\n    \d+\. [^\n]*Cheddar Cheese", Until("Spring Water 500ml |"));
        Assert.Contains(app.ServerRows("orderguideitem"), r => Str(r, "SalesRepCustomerRelationId") == relation && Str(r, "ItemId") == ItemId("Cheddar Cheese") && (int)r["IsDeleted"] == 1);

        app.Do("pick orderGuidesDataGrid Spring Water", "tap Border", "tap New Order", "tap Yes");
        screen = Until("(NewOrderView)");
        Assert.Contains("Corner Deli", screen);
        Assert.Contains("Spring Water 500ml |", screen);
        // Not on the customer's price list, the line takes the item's own price once it has a quantity.
        app.Do("pick itemDataGrid Spring Water", "type Quantity 4");
        Until("Gross: 1.80");
    }

    [Fact]
    public void Job31_OrderGuideLinkIsMailedToTheCustomer()
    {
        OrderGuide("Green Grocer");
        app.Do("tap EmailOutline", "type txtEntry orders@greengrocer.test", "tap Send Email");
        Until("Email sent successfully.");
        app.Do("answer Ok");

        string mail = Mail("orders@greengrocer.test");
        Assert.Contains("Subject: Order Guide from", mail);
        string relation = MainDefinitions.SalesRepCustomerRelationDB.GetItems().First(r => r.CustomerId == CustomerId("Green Grocer")).ID;
        Assert.Contains("SalesOrder?SCID=" + relation, Regex.Replace(mail, "=\r?\n", "").Replace("=3D", "="));
    }

    [Fact]
    public void Job32_OrderGuideResetRefusesAWideRangeAndReplacesTheLocalGuide()
    {
        OrderGuide("Bistro Nine");
        string screen = app.Do("tap Reset Order Guide");
        Assert.Contains("popup DatePickerPopUp", screen);
        screen = app.Do("type FromDatePicker " + DateTime.Now.AddDays(-200).ToString("yyyy-MM-dd"), "tap Reset");
        Assert.Contains("Please check Date range is allowed for max 6 months.", screen);

        app.Do("answer Ok", "type FromDatePicker " + DateTime.Now.AddDays(-120).ToString("yyyy-MM-dd"), "tap Reset", "answer Yes");
        Until("Reset Completed.");
        app.Do("answer Ok");

        // The local guide is now the server's rebuilt one, row for row.
        var server = app.ServerRows("orderguideitem").Where(r => (int)r["IsDeleted"] == 0).Select(r => Str(r, "ID")).OrderBy(i => i).ToList();
        var local = MainDefinitions.OrderGuideItemDB.GetItems().Where(r => r.IsDeleted == 0).Select(r => r.ID).OrderBy(i => i).ToList();
        Assert.Equal(server, local);
        Assert.NotEmpty(local);
    }

    [Fact]
    public void TheOrderRefusesNoQuantityATaxableLineWithoutTaxAndTheCreditLimit()
    {
        NewOrder("C-1003");
        string screen = app.Do("tap Confirm");
        Assert.Contains("Please enter at least one quantity", screen);

        app.Do("answer OK");
        AddItems("Add Item", "50", "Basmati Rice");
        screen = app.Do("tap Confirm");
        Assert.Contains("Order for Product with tax not allowed without selecting a tax percentage.", screen);

        // 150 bags at 14.00 against Corner Deli's limit of 1500.
        app.Do("answer OK", "pick itemDataGrid Basmati", "type Quantity 150");
        Until(_ => MainDefinitions.SalesOrderLineItemDB.GetItems().Any(l => l.SalesOrderId == Unsent("Corner Deli").ID && l.Quantity == 150), "150 saved");
        screen = app.Do("pick salesTax State Tax", "tap Confirm", "tap Submit");
        Assert.Contains("Credit limit has been exceeded", Until("Credit limit has been exceeded"));
        app.Do("answer OK");
        Assert.DoesNotContain(app.ServerRows("salesorder"), r => Str(r, "CustomerId") == CustomerId("Corner Deli") && (int)r["Stage"] == 1);
    }

    // A blank order page for the customer: an earlier unsent order is reset, the guide choice made.
    string NewOrder(string account, string guideChoice = "Blank")
    {
        SignIn();
        app.Do("menu Customer Account");
        Until(account + " | ");
        string screen = app.Do("pick itemDataGrid " + account, "tap New Order");
        if (screen.Contains("You have an unsent order"))
        {
            app.Do("tap Reset");
            screen = app.Do("tap Yes");
        }
        if (!screen.Contains("Order Guide or Blank") && !screen.Contains("(NewOrderView)"))
        {
            screen = Until("Order Guide or Blank", "(NewOrderView)");
        }
        if (screen.Contains("Order Guide or Blank"))
        {
            screen = app.Do("tap " + guideChoice);
        }
        Assert.Contains("(NewOrderView)", screen);
        return screen;
    }

    // Signs in as the sales rep, first dismissing any alert an earlier page left open.
    void SignIn()
    {
        for (int i = 0; i < 20 && app.Do("show").Contains("\n[alert] "); i++)
        {
            app.Do("back");
        }
        app.SignIn("rep", "rep123");
    }

    // The order guide page with the customer picked, once its customer grid has loaded.
    void OrderGuide(string customer)
    {
        SignIn();
        app.Do("menu Order Guide");
        Until(customer + " | ");
        Assert.Contains("selected: " + customer, app.Do("pick customerDataGrid " + customer));
    }

    // Picks each item in the add popup, steps its quantity once and ticks it, then adds them.
    string AddItems(string button, string step, params string[] items)
    {
        app.Do("tap " + button);
        if (step != null)
        {
            app.Do("type stepQtyEntry " + step);
        }
        foreach (string item in items)
        {
            Assert.Contains("selected:  | " + item, app.Do("pick itemDataGrid " + item));
            app.Do("tap QuantityPlusBtn", "tap Border");
        }
        app.Do("tap Add");
        // The popup saves after a short delay and then closes.
        return Until(screen => !screen.Contains("== popup "));
    }

    // Waits for work the page started after the command returned (a delay, then a dialog or reload).
    string Until(params string[] texts) => Until(screen => texts.Any(screen.Contains), string.Join(" / ", texts));

    string Until(Func<string, bool> shows, string what = "the change")
    {
        string screen = "";
        for (var end = DateTime.Now.AddSeconds(60); DateTime.Now < end; Thread.Sleep(250))
        {
            screen = app.Do("show");
            if (shows(screen))
            {
                return screen;
            }
        }
        Assert.Fail("never showed " + what + ":\n" + screen);
        return screen;
    }

    static string Num(string screen, string label)
    {
        return Regex.Matches(screen, @"\[(\d+)\] " + Regex.Escape(label)).Last().Groups[1].Value;
    }

    static BelraTro.Models.SalesOrder Unsent(string customer)
    {
        return MainDefinitions.SalesOrderDB.GetItems().Single(o => o.CustomerId == CustomerId(customer) && o.Stage == 0 && o.IsDeleted == 0);
    }

    static string CustomerId(string name) => MainDefinitions.CustomerDB.GetItems().First(c => c.Name == name).ID;

    static string ItemId(string name) => MainDefinitions.ItemDB.GetItems().First(i => i.Name == name).ID;

    static string Str(JsonObject row, string key) => row[key]?.ToString() ?? "";

    // A change made on the server by another device: the table's bulk update with the rep's token.
    void Put(string table, JsonObject row)
    {
        using var client = new HttpClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Radius360XGlobal.GetLoginSecurityToken());
        var body = new StringContent(new JsonArray(row.DeepClone()).ToJsonString(), Encoding.UTF8, "application/json");
        Assert.True(client.PutAsync(app.BaseUrl + "/API/" + table + "/" + Str(row, "ID") + "/bulkUpdate", body).Result.IsSuccessStatusCode);
    }

    // The newest mail the SMTP stand-in stored for a recipient.
    string Mail(string recipient)
    {
        for (var end = DateTime.Now.AddSeconds(30); DateTime.Now < end; Thread.Sleep(250))
        {
            var mail = Directory.Exists(app.MailFolder) ? Directory.GetFiles(app.MailFolder, "*.eml").OrderBy(File.GetLastWriteTimeUtc)
                .Select(File.ReadAllText).LastOrDefault(m => Regex.IsMatch(m, @"^To:.*" + Regex.Escape(recipient), RegexOptions.Multiline)) : null;
            if (mail != null)
            {
                return mail;
            }
        }
        Assert.Fail("no mail to " + recipient);
        return null;
    }

    // The base64 body of the MIME part that carries the named attachment.
    static byte[] Attachment(string mail, string name)
    {
        int at = mail.IndexOf(name, StringComparison.Ordinal);
        Assert.True(at > 0, "no attachment " + name);
        int start = mail.IndexOf("\r\n\r\n", at, StringComparison.Ordinal) + 4;
        int end = mail.IndexOf("\r\n--", start, StringComparison.Ordinal);
        return Convert.FromBase64String(Regex.Replace(mail[start..end], @"\s", ""));
    }
}
