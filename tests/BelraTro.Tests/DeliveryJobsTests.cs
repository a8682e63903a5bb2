/*
 * These tests drive the app as the driver by sending screen commands through `app.Do` and reading
 * back the screen text it returns. After the screen checks, they look at the local tables in
 * `MainDefinitions` and `MainLib` and at the server copies from `app.ServerRows`. The helpers
 * build on each other: `Deliver` opens the stops with `Stops`, delivers a stop as loaded and lands
 * on its payment page; `Sign` then closes that order from the invoice page. The `AppFixture` is
 * shared by the "app" collection, so a test that turns the PDF option off turns it back on in a
 * `finally` block.
 */
using System.Text.Json.Nodes;
using BelraTro;
using BelraTro.Models;
using BelraTroHost;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Xunit;

// The driver's day (jobs 41-47): today's stops, transfers, deliveries, payments, the signed invoice
// and its mail, delivered and transferred stops. Truck 1 stops each test uses alone: 10012 and 10107
// (list), 10014 (transfer), 10013 (deliver), 10101 (payment), 10102 (sign and mail), 10103 (delivered
// stops), 10104 (close with nothing delivered), 10105 (mistakes); 10106 was transferred to Truck 2.
[Collection("app")]
public class DeliveryJobsTests
{
    /// <summary>
    /// Ship-method id of Truck 2. The transfer test compares it with both the new sup-table row and
    /// the order header on the server.
    /// </summary>
    const string Truck2 = "DC3AD3EC-40E1-570C-8F91-94F80C2BB08F";

    /// <summary>
    /// xUnit gives every test in the "app" collection this one instance and runs those tests one at
    /// a time, so app state carries over between tests.
    /// </summary>
    readonly AppFixture app;

    public DeliveryJobsTests(AppFixture app)
    {
        this.app = app;
    }

    [Fact]
    public void TodaysStopsAreListedSearchedAndOpenTheirDeliveries()
    {
        string screen = Stops();
        // Rows show as "| number |" cells, and the pipes stop 10107 from matching inside a longer
        // number.
        Assert.Contains("| 10107 |", screen);
        Assert.DoesNotContain("| 10015 |", screen);

        screen = app.Do("type SearchBar 10012");
        // The "Stops:" counter shows how many rows the search left.
        Assert.Contains("Stops: 1", screen);
        Assert.DoesNotContain("| 10107 |", screen);
        // A broader search starts again from every stop, not from the 10012 row left.
        Assert.Contains("| 10107 |", app.Do("type SearchBar 101"));
        Assert.Contains("| 10107 |", app.Do("type SearchBar "));
        // A search with no match leaves the grid's empty text; the next empty search fills the
        // grid again before a row is picked.
        Assert.Contains("No data available.", app.Do("type SearchBar zzz"));
        Assert.Contains("| 10107 |", app.Do("type SearchBar "));

        // The trailing " |" ties the pick to the reference cell rather than any cell holding
        // 10012.
        screen = app.Do("pick itemDataGrid 10012 |");
        Assert.Contains("(DeliveryListView)", screen);
        Assert.Contains("Harbour Cafe  100 Maple St", screen);
        Assert.Contains("Kidney Beans 400g | Red kidney beans, 400 g can | 3 | 0 | ea | 1.1", screen);
        Assert.Contains("Qty: 12.00", screen);

        // The row's Print icon opens the stop's pre-delivery invoice; its total is the loaded lines with their tax.
        app.Until("(PreInvoicePdfView)", app.Do("back", "tap itemDataGrid \"| 10012 |\" Print"));
        // The PDF text runs its cells together without spaces, so the quantity total, the 0.00
        // figure and the amount appear as one string.
        Assert.Contains("Total12.000.00¤50.50", app.Print("PreInvoicePdf.pdf"));
    }

    [Fact]
    public void AStopIsTransferredToAnotherTruck()
    {
        Stops();
        // Tapping Transfer with no order ticked only raises a message, which `Close` dismisses.
        app.Do("tap TransferBtn", "tap Transfer");
        app.Close("Select order for transfer.");

        // In the transfer popup, `pick` selects the order and tapping Border ticks it before
        // Transfer.
        string screen = app.Do("pick transferPopupDataGrid SO-10014", "tap Border", "tap Transfer");
        Assert.Contains("Are you sure you wish to transfer to Truck 2.", screen);
        app.Do("answer OK");
        Assert.DoesNotContain("| 10014 |", app.Close("Order transfer successfully.", "Synced successfully"));
        string id = OrderId("SO-10014");
        // The transfer does not change the old sup row in place. It flags that row deleted and
        // adds a live row on Truck 2, so both rows are checked.
        var sups = app.ServerRows("SalesOrderSupTbl").Where(r => (string)r["SalesOrderId"] == id).ToList();
        Assert.Contains(sups, r => (int)r["Status"] == 10 && (int)r["IsDeleted"] == 1);
        Assert.Contains(sups, r => (int)r["Status"] == 13 && (int)r["IsDeleted"] == 0 && (string)r["ShipMethodId"] == Truck2);
        Assert.Equal(Truck2, (string)app.ServerRows("SalesOrder").Single(r => (string)r["ID"] == id)["ShipMethodId"]);
    }

    [Fact]
    public void DeliveredQuantitiesAreConfirmedIntoAnInvoice()
    {
        Stops();
        app.Do("pick itemDataGrid 10013 |");
        // The three quantities 4 + 5 + 6 add up to the 15.00 shown as delivered.
        foreach (var (line, qty) in new[] { ("Plain Flour", 4), ("Cheddar", 5), ("Coffee", 6) })
        {
            // Picking the line first sends the typed quantity to that line.
            app.Do("pick itemDataGrid " + line, "type \"Deliver Quantity\" " + qty);
        }
        Assert.Contains("Delivered: 15.00", app.Do("show"));

        app.Do("tap Confirm Qty Delivered");
        string screen = app.Close("Are you sure you wish to Proceed?");
        Assert.Contains("(PaymentReceiveView)", screen);
        // `Line` returns the first screen line that starts with the label, so `EndsWith` checks
        // only the amount at its end.
        Assert.EndsWith("98.24", Line(screen, "Due Amount"));
        string id = OrderId("SO-10013");
        var invoice = MainDefinitions.InvoiceDB.GetItems().Single(i => i.SalesOrderId == id);
        Assert.Equal(98.24, invoice.Amount);
        // Sorting the quantities makes the check independent of the invoice's line order.
        Assert.Equal(new[] { 4.0, 5.0, 6.0 }, MainDefinitions.InvoiceLineItemDB.GetItems().Where(l => l.InvoiceId == invoice.ID).Select(l => l.Quantity).OrderBy(q => q));
        // Only the live sup row (`IsDeleted` 0) carries the order's current status.
        Assert.Equal((int)SalesOrderBase.OrderStatus.Delivery, MainDefinitions.SalesOrderSupTblDB.GetItems().Single(s => s.SalesOrderId == id && s.IsDeleted == 0).Status);
    }

    [Fact]
    public void PaymentsAndAnAdjustmentAreReceivedForADeliveredOrder()
    {
        Deliver("10101");
        app.Do("type paymentAmtPh 20", "type refNoPh CHK-1", "tap Add");
        // Payment row 1 is the 20 just added, and Adjust Payment acts on the row picked.
        string screen = app.Do("pick itemDataGrid 1", "tap Adjust Payment");
        Assert.Contains("Payment Adjustment", screen);
        // The popup's entries are addressed by number: 2 is the amount 5, 3 the memo CM-7, 4 the
        // note. Traced: 50.50 − 20 paid = 30.50, then − 5 adjusted = 25.50 due.
        screen = app.Do("type 2 5", "type 3 CM-7", "type 4 damaged can", "tap Apply");
        Assert.EndsWith("25.50", Line(screen, "Due Amount"));
        // The second payment takes the amount field as it stands and goes in by Check, which
        // brings the amount due to 0.00.
        screen = app.Do("pick combo Check", "tap Add");
        Assert.EndsWith("0.00", Line(screen, "Due Amount"));
        Assert.Contains("2 | Check |  | 25.5", screen);

        string id = OrderId("SO-10101");
        string invoiceId = MainDefinitions.InvoiceDB.GetItems().Single(i => i.SalesOrderId == id).ID;
        var payments = MainLib.ReceivePaymentDB.GetItems().Where(p => p.SalesOrderId == id).ToList();
        Assert.Equal(2, payments.Count);
        // The adjusted payment keeps its own 20 as its total, not the 30.50 then due.
        Assert.Contains(payments, p => p.AdjAmount == 5 && p.AdjNote == "damaged can" && p.Memo == "CM-7" && p.TotalAmount == 20);
        var applied = MainDefinitions.ReceivePaymentApplyToDB.GetItems().Where(a => payments.Any(p => p.ID == a.ReceivePaymentId)).OrderBy(a => a.Sequence).ToList();
        // Sequence numbers follow the order the payments were added; the Check payment has no
        // reference, so its `RefNumber` is empty.
        Assert.Equal(new[] { (1, 20.0, "CHK-1"), (2, 25.5, "") }, applied.Select(a => (a.Sequence, a.Amount, a.RefNumber)));
        Assert.All(applied, a => Assert.Equal(invoiceId, a.AppliedToTxnId));

        // Reset Delivered Qty brings the order back to the delivery page with its lines at 0.
        app.Do("tap Reset Delivered Qty", "answer Yes");
        app.Until("Kidney Beans 400g | Red kidney beans, 400 g can | 3 | 0 | ea");
    }

    [Fact]
    public void TheSignedInvoiceClosesTheDeliveryAndIsMailedAsAPdf()
    {
        Deliver("10102");
        app.Do("tap Add");
        // With the option off, the signature button opens `InvoicePaymentPdfView`; the next test
        // leaves it on and gets `InvoiceFormView`.
        AppFixture.PdfOption(false);
        try
        {
            Assert.Contains("(InvoicePaymentPdfView)", app.Do("tap Delivery Acceptance Signature"));
            Sign();
            // Mail files that exist now are noted so that `Mail` reads only those written by this
            // send.
            var before = app.Mails();
            app.Do("tap Email", "type txtEntry buyer@bistro.test", "tap Add", "tap Send Email");
            app.Close("Email sent successfully.");
            string mail = Mail(before);
            Assert.Contains("buyer@bistro.test", mail);
            // The attachment's file name in the MIME header ends in `.pdf` followed by the closing
            // quote.
            Assert.Contains(".pdf\"", mail);
            // Built again after signing, its quantity total is the 15 delivered, not twice that.
            Assert.Contains("Total15.00", app.Print("InvoicePdf.pdf").Replace(" ", ""));
        }
        finally
        {
            AppFixture.PdfOption(true);
        }
        string id = OrderId("SO-10102");
        var invoice = MainDefinitions.InvoiceDB.GetItems().Single(i => i.SalesOrderId == id);
        Assert.StartsWith("DRIVER", invoice.AckNumber);
        // The signature stored on the server must be a real image string, not empty, so its length
        // is checked to be over 100.
        Assert.Contains(app.ServerRows("SOIDocument"), r => (string)r["ReferenceId"] == invoice.ID && (int)r["DocumentType"] == 2 && ((string)r["SignatureBase64"]).Length > 100);
        Assert.Equal(1, (int)app.ServerRows("Invoice").Single(r => (string)r["ID"] == invoice.ID)["Status"]);
        Assert.Equal(4, (int)app.ServerRows("SalesOrder").Single(r => (string)r["ID"] == id)["Status"]);
        Assert.Contains(app.ServerRows("ReceivePaymentApplyTo"), r => (string)r["AppliedToTxnId"] == invoice.ID);
    }

    [Fact]
    public void ADeliveredStopIsReopenedMailedAndPrinted()
    {
        Deliver("10103");
        app.Do("tap Add");
        Assert.Contains("(InvoiceFormView)", app.Do("tap Delivery Acceptance Signature"));
        Sign();

        // Delivered Stops lists the closed stop, and with the PDF option on it reopens as the
        // invoice form with an Email button.
        string screen = app.Do("menu Delivered Stops", "pick itemDataGrid 10103 |");
        Assert.Contains("(InvoiceFormView)", screen);
        Assert.Contains("button Email", screen);
        app.Do("back");
        AppFixture.PdfOption(false);
        try
        {
            // With the option off, picking the same delivered stop opens the invoice PDF for the
            // customer instead.
            Assert.Contains("Invoice for Valley Wholesale", app.Do("pick itemDataGrid 10103 |"));
            Assert.Contains("10103", app.Print("InvoicePdf.pdf"));
            var before = app.Mails();
            app.Do("tap Email", "type txtEntry buyer@valley.test", "tap Add", "tap Send Email");
            app.Close("Email sent successfully.");
            Assert.Contains("buyer@valley.test", Mail(before));
        }
        finally
        {
            AppFixture.PdfOption(true);
        }
    }

    [Fact]
    public void TransferredStopsAreListedWithTheirLines()
    {
        // The transfer list is its own menu, so the test signs in directly rather than through
        // `Stops`.
        app.SignIn("driver", "driver123");
        string screen = app.Do("menu Transfer");
        // The columns read order, customer, from-truck, to-truck.
        Assert.Contains("SO-10106 | Valley Wholesale | Truck 1 | Truck 2", screen);

        screen = app.Do("pick itemDataGrid SO-10106");
        Assert.Contains("popup TransferOrderLineItemPopup", screen);
        Assert.Contains("Ground Coffee 500g |  | 6.0 | 7.9 | 47.4", screen);
        Assert.EndsWith("88.82", Line(screen, "Total Price"));
        app.Do("tap btnClose");
    }

    [Fact]
    public void AnOrderWithNothingDeliveredIsClosedOnlyWithAReason()
    {
        Stops();
        // With nothing delivered, Confirm offers Close Order instead of going to payment.
        Assert.Contains("Close Order", app.Do("pick itemDataGrid 10104 |", "tap Confirm Qty Delivered"));
        Assert.Contains("Please select reason for Close Order.", app.Do("tap CloseOrderBtn"));

        // `answer Ok` dismisses the missing-reason alert; a reason must be picked before
        // CloseOrderBtn is confirmed.
        app.Do("answer Ok", "pick Reason Damaged", "tap CloseOrderBtn", "answer Yes");
        Assert.Contains("(StopsView)", app.Close("Order Closed with 0 qty."));
        string id = OrderId("SO-10104");
        Assert.Equal((int)SalesOrderBase.OrderStatus.Delivery, (int)app.ServerRows("SalesOrder").Single(r => (string)r["ID"] == id)["Status"]);
        // Even with zero delivered, an invoice is written, with amount 0.
        Assert.Contains(app.ServerRows("Invoice"), r => (string)r["SalesOrderId"] == id && (double)r["Amount"] == 0 && (int)r["Status"] == 1);
        Assert.All(app.ServerRows("SOLineItemSupTbl").Where(r => (string)r["SalesOrderId"] == id), r => Assert.Equal(0, (double)r["DeliveredQty"]));
    }

    [Fact]
    public void AQuantityAboveTheLoadedOneAndAPaymentWithNoAmountAreRefused()
    {
        Stops();
        // Fill Deliver Qty sets each line to its loaded quantity, then Cheddar is raised to 9,
        // above what was loaded.
        app.Do("pick itemDataGrid 10105 |", "tap Fill Deliver Qty", "pick itemDataGrid Cheddar", "type \"Deliver Quantity\" 9");
        app.Do("tap Confirm Qty Delivered");
        Assert.Contains("(DeliveryListView)", app.Close("Delivered quantity does not match the loaded quantity."));
        // The mismatched line is drawn with the selector's Red style; `RowStyle` reads which style
        // the grid chose.
        Assert.Equal(nameof(DeliveryRowStyleSelector.Red), RowStyle("Cheddar Cheese"));
        string id = OrderId("SO-10105");
        Assert.DoesNotContain(MainDefinitions.InvoiceDB.GetItems(), i => i.SalesOrderId == id);

        // Cheddar is still the picked line, so 5 replaces the 9 and the quantities match again.
        app.Do("type \"Deliver Quantity\" 5", "tap Confirm Qty Delivered");
        app.Close("Are you sure you wish to Proceed?");
        app.Do("type paymentAmtPh 0", "tap Add");
        // A payment of 0 is refused and the amount due stays at the full 98.24.
        Assert.EndsWith("98.24", Line(app.Close("Please enter valid amount and try again."), "Due Amount"));
        Assert.DoesNotContain(MainLib.ReceivePaymentDB.GetItems(), p => p.SalesOrderId == id);
    }

    [Fact]
    public void TheAppsCellStyleSelectorPicksTheStyleOfARowsColourStatus()
    {
        // Only the selector and the chosen styles leave `HostPlatform.Invoke`; the grid and the
        // column are built inside it.
        var (selector, styles) = HostPlatform.Invoke(() =>
        {
            var s = (CellDecorationStyleSelector)Application.Current.Resources["MyStyleSelector"];
            var column = new DataGridTextColumn { PropertyName = "Name", CellDecorationStyleSelector = s };
            var grid = new RadDataGrid();
            var statuses = new[] { DeliveryGridColor.Normal, DeliveryGridColor.NewOrder, DeliveryGridColor.PendingStatus, DeliveryGridColor.AnyPickedQty,
                DeliveryGridColor.SampleOrder, DeliveryGridColor.BackOrderQty, DeliveryGridColor.ShortPickedQty, DeliveryGridColor.Complete };
            // The eight sub-order statuses give eight styles, and a `DeliveryGridProperty` row is
            // appended as the ninth.
            var picked = statuses.Select(c => grid.GetCellStyle(new SubOrderGridProperty { RowColorStatus = (int)c }, column))
                .Append(grid.GetCellStyle(new DeliveryGridProperty { RowColorStatus = (int)DeliveryGridColor.NewOrder }, column)).ToList();
            return (s, picked);
        });

        // Complete maps to `NormalStyle`, and the appended `DeliveryGridProperty` row also gets
        // `NormalStyle` even though its status is NewOrder, which a `SubOrderGridProperty` row
        // turns into `LastSaleStyle`.
        Assert.Equal(new DataGridStyle[] { selector.NormalStyle, selector.LastSaleStyle, selector.PendingStatusCellStyle, selector.AnyPickedQtyCellStyle,
            selector.SampleOrderCellStyle, selector.BackOrderQtyCellStyle, selector.ShortPickedQtyCellStyle, selector.NormalStyle, selector.NormalStyle }, styles);
        Assert.Equal(Color.FromArgb("#FFA16A"), selector.LastSaleStyle.BackgroundColor);
        Assert.Equal(Colors.Red, selector.ShortPickedQtyCellStyle.BackgroundColor);
    }

    // Which of the delivery page's row styles the grid gives the named line.
    static string RowStyle(string name)
    {
        return HostPlatform.Invoke(() =>
        {
            var page = (BelraTro.Views.DeliveryListView)Shell.Current.CurrentPage;
            var grid = page.FindByName<RadDataGrid>("itemDataGrid");
            var selector = (DeliveryRowStyleSelector)page.Resources["RowColorAlert"];
            // The style is asked for the named displayed row in the grid's first column; `Single`
            // fails unless exactly one row has that name.
            var style = grid.GetCellStyle(grid.DisplayedItems.Cast<DeliveryGridProperty>().Single(r => r.Name == name), grid.Columns[0]);
            // `GetValue` returns object, so `==` compares references and finds the selector
            // property that holds this exact style; `First` throws if none does.
            return typeof(DeliveryRowStyleSelector).GetProperties().First(p => p.GetValue(selector) == style).Name;
        });
    }

    // The driver on today's stops.
    string Stops()
    {
        app.SignIn("driver", "driver123");
        // `Until` waits on the screen from the menu command until the "Stops: " counter shows.
        return app.Until("Stops: ", app.Do("menu Stops"));
    }

    // The stop delivered as loaded, on its payment page.
    void Deliver(string reference)
    {
        Stops();
        // The reference with " |" is picked as in the list test, and Fill Deliver Qty makes every
        // line match its load before Confirm.
        app.Do("pick itemDataGrid " + reference + " |", "tap Fill Deliver Qty", "tap Confirm Qty Delivered");
        Assert.Contains("(PaymentReceiveView)", app.Close("Are you sure you wish to Proceed?"));
    }

    // Signs on the invoice page's pad and closes the order.
    void Sign()
    {
        // Three points draw one stroke on the signature pad before it is saved.
        app.Do("tap Sign", "type DrawingView 10,10 40,30 80,12", "tap SaveSignatureBtn");
        Assert.Contains("button Email", app.Close("Order closed successfully.", "Synced successfully"));
    }

    /// <summary>
    /// Trailing spaces are trimmed so `EndsWith` checks can match the amount at the end of the
    /// line.
    /// </summary>
    static string Line(string screen, string start) => screen.Split('\n').Select(l => l.TrimEnd()).FirstOrDefault(l => l.StartsWith(start));

    /// <summary>
    /// `Single` fails unless exactly one local order has that number.
    /// </summary>
    static string OrderId(string number) => MainLib.SalesOrderDB.GetItems().Single(o => o.RadiusOrderNumber == number).ID;

    string Mail(string[] before)
    {
        string mail = "";
        // Polls up to 100 times at 200 ms, about 20 seconds, and stops as soon as any new mail
        // text appears; it returns an empty string if none arrives.
        for (int i = 0; i < 100 && mail.Length == 0; i++)
        {
            Thread.Sleep(200);
            // The text of every new mail file is joined, so more than one new mail is read as one
            // string.
            mail = string.Concat(app.Mails().Except(before).Select(File.ReadAllText));
        }
        return mail;
    }
}
