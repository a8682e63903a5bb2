/*
 * Runs loader sessions through the shared fixture and checks the outcomes on the server's tables
 * through ServerRows. LoaderOnTruck1 signs the loader in, maps Truck 1 only when the page still
 * offers Start Loading, and then waits for the order list, so a test can start whether or not the
 * driver is already held. After each step, app.Close is given the alert texts that step is
 * expected to raise. Row colouring is read from the live grid by FirstRowStyle, through
 * HostPlatform.Invoke.
 */
using System.Text.Json.Nodes;
using BelraTro;
using BelraTroHost;
using Microsoft.Maui.Controls;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Xunit;

// Truck loading (jobs 48-50): the loader maps a driver, syncs, transfers an order and releases the
// driver; loads an order (picked quantities confirmed into a stop, or closed with nothing loaded); and
// mails and prints the order's pre-delivery invoice. Orders: SO-10007 is loaded, SO-10008 closed and
// SO-10009 transferred (all Truck 1); loader2 only ever tries Truck 1 while the loader holds it.
[Collection("app")]
public class LoadingJobsTests
{
    /// <summary>
    /// IDs of server rows matched by the checks below; they must match the seeded data.
    /// </summary>
    const string Truck2 = "DC3AD3EC-40E1-570C-8F91-94F80C2BB08F";
    const string So10007Sup = "BC8FC48F-9D7B-5A53-A47A-074333ACE5F0";
    const string So10008 = "C5747BD3-4F65-526D-AC43-43D4F951F196";
    const string So10009 = "B9E1E72E-E129-5EA9-B4F1-8C85626CBC39";

    readonly AppFixture app;

    public LoadingJobsTests(AppFixture app)
    {
        this.app = app;
    }

    [Fact]
    public void LoaderMapsADriverSyncsTransfersAnOrderAndReleasesTheDriver()
    {
        Assert.Contains("SO-10009", LoaderOnTruck1());
        // Mapping a driver writes an undeleted LoaderDriverMap row under the loader's name.
        Assert.Contains(app.ServerRows("LoaderDriverMap"), r => (string)r["Name"] == "loader" && (int)r["IsDeleted"] == 0);
        app.Do("tap RefreshBtn", "tap DataSyncBtn");
        app.Close("Synced successfully");
        app.Do("tap UpdateLoadingBtn");
        app.Close("Synced successfully");

        // Tapping Border after the pick ticks the order's row in the transfer popup before
        // Transfer.
        string screen = app.Do("tap TransferBtn", "pick transferPopupDataGrid SO-10009", "tap Border", "tap Transfer");
        Assert.Contains("Are you sure you wish to transfer to Truck 2.", screen);
        app.Do("answer OK");
        app.Close("Synced successfully", "Order transfer successfully.");
        var supRows = app.ServerRows("SalesOrderSupTbl").Where(r => (string)r["SalesOrderId"] == So10009).ToList();
        // The transfer soft-deletes the order's old row, which has Status 10, and adds a live row
        // with Status 12 on Truck 2.
        Assert.Contains(supRows, r => (int)r["IsDeleted"] == 1 && (int)r["Status"] == 10);
        Assert.Contains(supRows, r => (int)r["IsDeleted"] == 0 && (int)r["Status"] == 12 && (string)r["ShipMethodId"] == Truck2);

        app.Do("tap ReleaseDriverBtn", "answer Yes");
        app.Close("Synced successfully");
        // Start Loading showing again means the driver was released.
        app.Until("Start Loading");
        // Loaded on Truck 2, its pre-delivery invoice totals the loaded order, not the transferred row.
        app.Do("pick Driver Truck 2", "tap Start Loading");
        app.Do("pick itemDataGrid SO-10009", "tap FillPickedQtyBtn", "tap ConfirmQtyBtn", "answer Ok");
        app.Close("Stops Created.", "Synced successfully");
        string preInvoice = app.Print("PreInvoicePdf.pdf");
        app.Do("back", "tap ReleaseDriverBtn", "answer Yes");
        app.Close("Synced successfully");
        app.Until("Start Loading");
        // Checked only after the release, so a wrong total still leaves Truck 2 free for later
        // tests.
        Assert.Contains("139.64", preInvoice);
        Assert.DoesNotContain(app.ServerRows("LoaderDriverMap"), r => (string)r["Name"] == "loader" && (int)r["IsDeleted"] == 0);
    }

    [Fact]
    public void LoaderConfirmsThePickedQuantitiesIntoAStop()
    {
        LoaderOnTruck1();
        // Filling the picked quantities totals 12 for this order.
        Assert.Contains("Total Qty: 12.00", app.Do("pick itemDataGrid SO-10007", "tap FillPickedQtyBtn"));

        app.Do("tap ConfirmQtyBtn", "answer Ok");
        app.Close("Stops Created.", "Synced successfully");
        var sup = app.ServerRows("SalesOrderSupTbl").Single(r => (string)r["ID"] == So10007Sup);
        Assert.Equal(13, (int)sup["Status"]);
        // The loaded total must equal the order's TotalAmount to two decimal places.
        Assert.Equal((double)app.ServerRows("SalesOrder").Single(r => (string)r["ID"] == (string)sup["SalesOrderId"])["TotalAmount"], (double)sup["LoadedTotalAmount"], 2);
        var lines = app.ServerRows("SOLineItemSupTbl").Where(r => (string)r["SalesOrderSupId"] == So10007Sup).ToList();
        Assert.Equal(3, lines.Count);
        // After confirming, each of the order's three lines has its loading quantity equal to its
        // picking quantity.
        Assert.All(lines, r => Assert.Equal((double)r["PickingQty"], (double)r["LoadingQty"]));
    }

    [Fact]
    public void ThePreDeliveryInvoiceOfALoadedOrderIsMailedAndPrinted()
    {
        LoaderOnTruck1();
        app.Do("pick itemDataGrid SO-10007", "tap FillPickedQtyBtn", "tap ConfirmQtyBtn", "answer Ok");
        app.Close("Stops Created.", "Synced successfully");
        app.Until("(PreInvoicePdfView)");

        // Mail files that already exist are noted first, so only mail sent by this test is read.
        var before = app.Mails();
        app.Do("tap Email", "tap Send Email");
        app.Close("Email sent successfully.");
        string mail = "";
        // Polls up to 100 times at 200 ms, about 20 s, until a new mail names the attachment.
        for (int i = 0; i < 100 && !mail.Contains("Sales Order.pdf"); i++)
        {
            Thread.Sleep(200);
            mail = string.Concat(app.Mails().Except(before).Select(File.ReadAllText));
        }
        Assert.Contains("To: loader@belra.test", mail);
        Assert.Contains("Sales Order.pdf", mail);

        Assert.Contains("SO-10007", app.Print("PreInvoicePdf.pdf"));
    }

    [Fact]
    public void ADriverHeldByAnotherLoaderIsNotMapped()
    {
        LoaderOnTruck1();
        // The first loader still holds Truck 1, because LoaderOnTruck1 never releases it.
        app.SignIn("loader2", "loader2123");

        app.Do("pick Driver Truck 1", "tap Start Loading");
        app.Close("Driver already map with another Loader");
        Assert.Contains("Start Loading", app.Until("( loader )"));
        Assert.DoesNotContain(app.ServerRows("LoaderDriverMap"), r => (string)r["Name"] == "loader2");
    }

    [Fact]
    public void ALoadingQuantityAboveTheOrderedOneIsRefusedAndItsRowMarked()
    {
        LoaderOnTruck1();
        // The label is quoted because it contains spaces.
        app.Do("pick itemDataGrid SO-10007", "tap FillPickedQtyBtn", "pick itemDataGrid Cheddar", "type \"Qty in Truck\" 7");

        app.Do("tap ConfirmQtyBtn");
        Assert.Contains("(TruckLoadingDetailsView)", app.Close("Qty in Truck does not match the ordered qty."));
        // The over-quantity row takes the selector's NotMatchStyle; lowering the quantity to 3
        // returns it to NormalStyle.
        Assert.Equal(nameof(TruckLoadingDetailsRowStyleSelector.NotMatchStyle), FirstRowStyle());
        app.Do("type \"Qty in Truck\" 3");
        Assert.Equal(nameof(TruckLoadingDetailsRowStyleSelector.NormalStyle), FirstRowStyle());
    }

    [Fact]
    public void AnOrderWithNothingLoadedIsClosedOnlyWithAReason()
    {
        LoaderOnTruck1();
        Assert.Contains("Close Order", app.Do("pick itemDataGrid SO-10008", "tap ConfirmQtyBtn"));
        // Closing without a reason is refused with an alert.
        Assert.Contains("Please select reason for Close Order.", app.Do("tap CloseOrderBtn"));

        app.Do("answer Ok", "pick Reason Damaged", "tap CloseOrderBtn", "answer Yes");
        app.Close("Order Closed with 0 qty.", "Synced successfully");
        var lines = app.ServerRows("SOLineItemSupTbl").Where(r => (string)r["SalesOrderId"] == So10008).ToList();
        Assert.Equal(3, lines.Count);
        Assert.All(lines, r => Assert.Equal("Damaged", (string)r["TruckQuantityNotes"]));
        // The close creates an invoice of amount 0 for the order.
        Assert.Contains(app.ServerRows("Invoice"), r => (string)r["SalesOrderId"] == So10008 && (double)r["Amount"] == 0);
    }

    // The loader signed in on the loading page with Truck 1 mapped (mapping it when it is free).
    string LoaderOnTruck1()
    {
        // SignIn returns the screen. Without Start Loading on it, the loader already holds a
        // driver and no mapping is attempted.
        if (app.SignIn("loader", "loader123").Contains("Start Loading"))
        {
            app.Do("pick Driver Truck 1", "tap Start Loading");
        }
        return app.Until("SO-10007");
    }

    // Which of the page's row styles the loading grid gives its first row.
    static string FirstRowStyle()
    {
        return HostPlatform.Invoke(() =>
        {
            var page = (TruckLoadingDetailsView)Shell.Current.CurrentPage;
            var grid = page.FindByName<RadDataGrid>("itemDataGrid");
            var selector = (TruckLoadingDetailsRowStyleSelector)page.Resources["RowColorAlert"];
            // Asks the grid for the style of the first displayed row's first cell.
            var style = grid.GetCellStyle(grid.DisplayedItems[0], grid.Columns[0]);
            // Compares by reference against every property of the selector; Single throws unless
            // exactly one property holds that style. The property's name is returned so tests can
            // compare it with nameof.
            return typeof(TruckLoadingDetailsRowStyleSelector).GetProperties().Single(p => p.GetValue(selector) == style).Name;
        });
    }
}
