/*
 * Builds an invoice PDF with the Telerik fixed-document model, shows it in the PDF viewer, and
 * lets the user email or print it. When Shell assigns InvoiceId, DataParameterCalled loads the
 * invoice, its lines, the logged-in user's stats row, payment info and client option flags into
 * observable properties. The constructor dispatches the build, which flows item rows and any
 * sales-tax rows through a RadFixedDocumentEditor that breaks them across pages. It then draws the
 * same header, address, totals, notes and signature tables at fixed coordinates on every page. Row
 * builders write the column-width fields and the header and footer tables read them, so rows must
 * be built first.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using BelraTro.Models;
using System.Net.NetworkInformation;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.Model.Editing.Tables;
using Telerik.Documents.ImageUtils;
using Telerik.Windows.Documents.Extensibility;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.ColorSpaces;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Resources;
using Telerik.Documents.Core.Fonts;
using Telerik.Windows.Documents.Fixed.Model.Fonts;
using Telerik.Maui.Controls.PdfViewer;
using Border = Telerik.Windows.Documents.Fixed.Model.Editing.Border;
using HorizontalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.HorizontalAlignment;
using VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment;
using FontWeights = Telerik.Documents.Core.Fonts.FontWeights;
using BelraTro.Helpers;
using BelraTro.PopUpPages;
using CommunityToolkit.Maui.Views;
using System.Reflection;
using Microsoft.Maui.Platform;
using BelraTro.Services;
using SQLite;
using System.Threading.Tasks;
namespace BelraTro.ViewModels;

[QueryProperty(nameof(InvoiceId), nameof(InvoiceId))]
internal partial class InvoicePdfViewModel : BBaseViewModel
{
    #region Members
    /// <summary>
    /// Column widths shared between the row builders and the header, total and footer tables: each
    /// is written by GetPreferredWidth while an item row is built and read later when the per-page
    /// tables are drawn. With no item rows and no tax rows they all remain 0. Fields for columns
    /// not built in the current layout also stay 0, so adding them into a width sum changes
    /// nothing.
    /// </summary>
    private double skuWidth = 0;
    private double desWidth = 0;
    private double uomWidth = 0;
    private double qtyWidth = 0;
    /// <summary>
    /// Written only by the case-and-bottle row builder, so in the standard layout it stays 0 and
    /// adds nothing where footer tables sum it.
    /// </summary>
    private double sQtyWidth = 0;
    /// <summary>
    /// Written only when IsBackOrderQtyVisible is true at the time the rows are built.
    /// </summary>
    private double boQtyWidth = 0;
    private double rateWidth = 0;
    /// <summary>
    /// Written only in the case-and-bottle layout, like sQtyWidth.
    /// </summary>
    private double sRateWidth = 0;
    private double totalPriceWidth = 0;
    /// <summary>
    /// Written only in the standard layout and only when IsAnyItemTaxable is true; at 40 it is the
    /// narrowest column.
    /// </summary>
    private double taxWidth = 0;
    #endregion

    #region Constructor and Initial Methods

    /// <summary>
    /// Generation reads Invoice and InvoiceItems, which DataParameterCalled loads when Shell
    /// assigns InvoiceId. Dispatching the work runs it after the constructor has returned rather
    /// than inside it.
    /// </summary>
    public InvoicePdfViewModel()
    {

        Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(async () =>
        {
            // Raised here and lowered at the end of GenerateExportAndViewDocument, once
            // DocumentSource holds the exported PDF.
            IsActivityInProgres = true;
            await Task.Delay(200);
              // Exceptions inside are caught in GenerateExportAndViewDocument and shown as an
              // alert with the message.
              await GenerateExportAndViewDocument();
        });
    }
    #endregion

    #region Properties
    /// <summary>
    /// Shell writes the navigation query value here through the QueryProperty attribute on the
    /// class. The generated setter calls OnInvoiceIdChanged only when the new value differs from
    /// the current one.
    /// </summary>
    [ObservableProperty]
    private string invoiceId;

    /// <summary>
    /// Loads all invoice data synchronously each time the id changes; the PDF builders read the
    /// properties filled by this call.
    /// </summary>
    partial void OnInvoiceIdChanged(string value)
    {
        DataParameterCalled(value);
    }


    [ObservableProperty]
    private string emailBody;

    /// <summary>
    /// Null until DataParameterCalled finds the invoice; most table builders read its fields
    /// directly.
    /// </summary>
    [ObservableProperty]
    private SalesOrderPdf invoice;

    /// <summary>
    /// Line items laid out as flowed rows; DataParameterCalled replaces the whole collection rather
    /// than editing it.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<InvoiceFormGridProperty> invoiceItems;

    [ObservableProperty]
    private string emailBtnText;

    [ObservableProperty]
    private string clientAddress;

    [ObservableProperty]
    private string printBtnText;

    [ObservableProperty]
    private byte[] byteArray;

    /// <summary>
    /// Stats row of the logged-in user, used for the company address. It is null when no row
    /// matches, and then the company address cell stays empty.
    /// </summary>
    [ObservableProperty]
    private r360stats distributor;

    /// <summary>
    /// One-line user summary printed under the payment modes in the signature table.
    /// </summary>
    [ObservableProperty]
    private string userdetail;

    /// <summary>
    /// When the client option allows it, adds the back-order column to rows, header, totals and the
    /// sales-tax total.
    /// </summary>
    [ObservableProperty]
    bool isBackOrderQtyVisible;

    /// <summary>
    /// True only when the invoice has a tax item id, at least one line is taxable and the sales-tax
    /// option is allowed. It adds the tax column, the sales-tax rows and the sales-tax footer.
    /// </summary>
    [ObservableProperty]
    bool isAnyItemTaxable;

    /// <summary>
    /// Controls whether Invoice.RepNotes is printed in the payments/credits row.
    /// </summary>
    [ObservableProperty]
    bool isRepNotesPrint;

    [ObservableProperty]
    private string billTo = "Bill To";

    [ObservableProperty]
    private string shipTo = "Ship To";

    [ObservableProperty]
    private string pONo = "P.O.No.";

    [ObservableProperty]
    private string sONo = "S.O.No.";

    [ObservableProperty]
    private string terms = "Terms";

    [ObservableProperty]
    private string uom = "Uom";

    [ObservableProperty]
    private string rep = "Sales Rep";


    [ObservableProperty]
    private string shipDate = "Ship Date";

    [ObservableProperty]
    private string shipVia = "Ship Via";

    [ObservableProperty]
    private string product = "Item";

    [ObservableProperty]
    private string description = "Item Description";

    /// <summary>
    /// Column label set in DataParameterCalled: "CQty" with family automation, "Quantity"
    /// otherwise.
    /// </summary>
    [ObservableProperty]
    private string quantity;

    [ObservableProperty]
    private string sQuantity = "SQty";

    [ObservableProperty]
    private string ackNo = "Ack No.";

    [ObservableProperty]
    private string invNo = "Invoice No.";

    [ObservableProperty]
    private string rInvNo = "R.Inv.No.";

    /// <summary>
    /// Running totals reset to zero at the start of each document build. Each line's value is
    /// rounded to 2 places before it is added.
    /// </summary>
    [ObservableProperty]
    private double totalQuantity;

    /// <summary>
    /// Sum of the rates of all sales-tax groups, printed with a trailing % in the sales-tax total
    /// row; groups at 6 and 2 show 8%.
    /// </summary>
    [ObservableProperty]
    private double totalTaxRate;

    /// <summary>
    /// Sum of per-group tax amounts, each rounded to Radius360XGlobal.roundUpDigit places before it
    /// is added.
    /// </summary>
    [ObservableProperty]
    private double totalTaxAmount;

    [ObservableProperty]
    private double totalSQty;

    [ObservableProperty]
    private double totalBOQuantity;

    [ObservableProperty]
    private string bOQuantity = "BO Qty";

    /// <summary>
    /// Column label set in DataParameterCalled: "CPrice" with family automation, "Rate" otherwise.
    /// </summary>
    [ObservableProperty]
    private string rate;

    [ObservableProperty]
    private string sRate = "SPrice";

    [ObservableProperty]
    private string amount = "Amount";

    [ObservableProperty]
    private string tax = "Tax";

    [ObservableProperty]
    private string date = "Date";

    [ObservableProperty]
    private string total = "Total";

    [ObservableProperty]
    private string salesTaxTotal = "Sales Tax Total";

    [ObservableProperty]
    private string signaturePrinted;

    /// <summary>
    /// Large heading drawn beside the company address in the header block.
    /// </summary>
    [ObservableProperty]
    private string pdfTitle = "Invoice";

    [ObservableProperty]
    private string billToAddress;

    [ObservableProperty]
    private string shipToAddress;

    /// <summary>
    /// Chooses the case-and-bottle layout (quantity, SQty, rate and SPrice columns) over the
    /// standard one (UOM, quantity, optional back-order, rate, optional tax).
    /// </summary>
    [ObservableProperty]
    private bool isEnableFamilyAutomataion;

    /// <summary>
    /// Comma-separated payment list built in DataParameterCalled. It stays empty when the invoice
    /// has no payments, leaving only the label in the signature table.
    /// </summary>
    [ObservableProperty]
    private string paymentModeWithPrice = "";

    /// <summary>
    /// Bound to the viewer; assigned the exported PDF at the end of GenerateExportAndViewDocument.
    /// </summary>
    [ObservableProperty]
    private DocumentSource documentSource;

    /// <summary>
    /// The built document, kept after export so EmailPopup and Print can export it again without
    /// rebuilding.
    /// </summary>
    [ObservableProperty]
    private RadFixedDocument document;

    /// <summary>
    /// Latest export from EmailPopup or Print; each call overwrites it.
    /// </summary>
    [ObservableProperty]
    private byte[] bytes;

    /// <summary>
    /// File path read by PopulateLogoColumnCell for the logo on every page.
    /// </summary>
    [ObservableProperty]
    private string logoPath;

    #endregion

    #region Commands
    [RelayCommand]
    internal async Task BackButton(string sText)
    {
        // Pops one level off the Shell navigation stack.
        await Shell.Current.GoToAsync("..");
    }
    /// <summary>
    /// Changes the bill-to label to "BillTo"; only tables built after the call use the new text.
    /// </summary>
    private void SetPdfDynamicText()
    {
        BillTo = "BillTo";
    }

    /// <summary>
    /// Fills every property the PDF builders read. Any exception is logged, and properties keep
    /// whatever values were set before it. With an empty id or an unknown invoice, only the option
    /// flag and the Quantity and Rate labels change.
    /// </summary>
    public void DataParameterCalled(string invoiceId)
    {

        try
        {
            #region Code
            // Read first because the Quantity and Rate labels below depend on it, and the row and
            // table builders later branch on it.
            IsEnableFamilyAutomataion = Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION);
            Quantity = IsEnableFamilyAutomataion ? "CQty" : "Quantity";
            Rate = IsEnableFamilyAutomataion ? "CPrice" : "Rate";
            var invoiceTitle = "";
            if (string.IsNullOrEmpty(invoiceTitle))
            {
                invoiceTitle = "Invoice";
            }

            if (!string.IsNullOrEmpty(invoiceId))
            {
                Invoice = objRadius360XQuery.GetInvoiceById(invoiceId);

                if (Invoice != null)
                {
                    // Title becomes, for example, "Invoice for Corner Market"; the email popup
                    // also receives it as the subject.
                    Title = invoiceTitle + " for " + Invoice?.CustomerName?.ToString();

                    Distributor = new r360stats();
                    // FirstOrDefault leaves Distributor null when no stats row has the login
                    // user's GUID, and then the address and user lines are skipped.
                    Distributor = MainLib.r360statsDB.GetItemsFromIdOfField("userguid", Radius360XGlobal.GetLoginUserGUID()).FirstOrDefault();

                    if (Distributor != null)
                    {
                        if (Distributor != null)
                        {
                            // Builds a comma-joined address from the non-empty parts. Name "North
                            // Depot", an empty street and city "Springfield" give "North Depot,
                            // Springfield".
                            ClientAddress = "";
                            ClientAddress += string.IsNullOrEmpty(Distributor.name) ? "" : Distributor.name;
                            ClientAddress += string.IsNullOrEmpty(Distributor.street_address) ? "" : ", " + Distributor.street_address;
                            ClientAddress += string.IsNullOrEmpty(Distributor.city) ? "" : ", " + Distributor.city;
                            ClientAddress += string.IsNullOrEmpty(Distributor.state) ? "" : ", " + Distributor.state;
                            ClientAddress += string.IsNullOrEmpty(Distributor.zip) ? "" : ", " + Distributor.zip;
                            ClientAddress += string.IsNullOrEmpty(Distributor.country) ? "" : ", " + Distributor.country;
                        }

                        // The user is looked up by the stats row's userguid, the same GUID the
                        // stats row was matched on.
                        User user = MainLib.UsersDB.GetItem(Distributor.userguid);
                        if (user != null)
                        {
                            // Email and phone are each appended after a comma only when non-empty.
                            Userdetail = "User: ";
                            Userdetail += string.IsNullOrEmpty(user.FName) ? "" : user.LastName;
                            Userdetail += string.IsNullOrEmpty(user.Email) ? "" : ", " + user.Email;
                            Userdetail += string.IsNullOrEmpty(user.PhoneNumber) ? "" : ", " + user.PhoneNumber;
                        }
                    }

                    ShipToAddress = Invoice.ShippingAddress;
                    BillToAddress = Invoice.BillingAddress;

                    // Items are fetched by the loaded record's InvoiceId, not by the string that
                    // was passed in.
                    InvoiceItems = new ObservableCollection<InvoiceFormGridProperty>(objRadius360XQuery.GetInvoiceItemsByInvoiceId(Invoice.InvoiceId));

                    // The flag starts from the data (a tax item id plus a taxable line) and is
                    // checked against the client option further down.
                    if (!string.IsNullOrEmpty(Invoice.TaxItemId))
                    {
                        if (InvoiceItems.Any(x => x.IsTaxable))
                        {
                            IsAnyItemTaxable = true;
                        }
                    }

                    // Path of the logo drawn on each page; if the file can't be read, the logo
                    // cell stays empty and the rest of the page is still drawn.
                    LogoPath = this.objRadius360XQuery.GetLogoPath();

                    var paymentInfo = objRadius360XQuery.GetPaymentInfo(invoiceId);

                    if (paymentInfo.Any())
                    {
                        // Each payment becomes Name-amount, rounded to 2 places and
                        // currency-formatted in the current culture. Payments Cash 10 and Check
                        // 7.5 give "Cash-$10.00, Check-$7.50" under en-US.
                        this.PaymentModeWithPrice = string.Join(", ", paymentInfo.Select(x => x.Name + "-" + Math.Round(x.TotalAmount, 2).ToString("C2")));
                    }

                    // These options are read only after an invoice is found, so with no invoice
                    // they keep their previous values.
                    IsBackOrderQtyVisible = Radius360XGlobal.IsAllow(ClientOptionEnum.BACK_ORDER_QTY_VISIBLE);
                    if (IsAnyItemTaxable)
                    {
                        // A taxable invoice still shows no tax column, tax rows or tax footer
                        // unless the sales-tax option is allowed.
                        IsAnyItemTaxable = Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_SALES_TAX);
                    }
                    IsRepNotesPrint = Radius360XGlobal.IsAllow(ClientOptionEnum.REP_NOTES);
                }
            }
            #endregion

        }
        catch (Exception ex)
        {
            // Logs with the type and method names. The method then returns normally, so the later
            // build runs on whatever was loaded.
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Builds the document, exports it to PDF bytes for the viewer and clears the busy flag. Any
    /// error shows an alert with the exception message.
    /// </summary>
    internal async Task GenerateExportAndViewDocument()
    {
        try
        {
            // Builds every page first, because the export below needs the finished document.
            Document = await GetInvoiceItemTableWithCaseNBottle();
            PdfFormatProvider pdfFormatProvider = new PdfFormatProvider();
            pdfFormatProvider.ExportSettings.ImageQuality = Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.Export.ImageQuality.High;
            FixedExtensibilityManager.JpegImageConverter = new JpegImageConverter(); //Needed for image support
            // Serializes the whole document once here; EmailPopup and Print export Document again
            // with the same settings.
            DocumentSource = pdfFormatProvider.Export(Document);
            // Reached only after a successful export.
            IsActivityInProgres = false;

        }
        catch (Exception ex)
        {
            await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
        }
    }

    /// <summary>
    /// Builds the paged document. Item and tax rows flow through the editor, which breaks them
    /// across pages inside the margins, and every resulting page then gets the same header and
    /// footer tables drawn at absolute positions. Any exception shows an alert, and the document
    /// built so far is returned.
    /// </summary>
    private async Task<RadFixedDocument> GetInvoiceItemTableWithCaseNBottle()
    {
        var document = new RadFixedDocument();
        try
        {
            using (RadFixedDocumentEditor editor = new RadFixedDocumentEditor(document))
            {
                // Margins are left, top, right and bottom. The 400 top margin keeps the flowed
                // rows below the header tables drawn from y 15 to 380, and the 200 bottom margin
                // leaves a band for the footer tables drawn from y 860.
                editor.SectionProperties.PageMargins = new Telerik.Documents.Primitives.Thickness(20, 400, 20, 200);
                try
                {
                    // Holds every item row and tax row; the editor splits it across pages when it
                    // is inserted.
                    var mainTable = new Table();
                    mainTable.Borders = new TableBorders(null);
                    mainTable.LayoutType = TableLayoutType.AutoFitToContents;

                    // Reset before summing so that a second build does not double the totals.
                    TotalQuantity = TotalSQty = TotalBOQuantity = 0;
                    // The two branches differ in row layout and in whether back-order quantities
                    // are summed.
                    if (IsEnableFamilyAutomataion)
                    {
                        foreach (InvoiceFormGridProperty invoiceItem in InvoiceItems)
                        {
                            // Each value is rounded to 2 places before summing: 2.456 and 3.1 give
                            // 2.46 + 3.1 = 5.56.
                            this.TotalQuantity += Math.Round(invoiceItem.Quantity, 2);
                            this.TotalSQty += Math.Round(invoiceItem.SQty, 2);
                            // Passing true makes the Rate cell a currency value for real items.
                            mainTable = await GetInvoiceItemTableWithCaseNBottle(invoiceItem, mainTable, true);
                        }
                    }
                    else
                    {
                        foreach (InvoiceFormGridProperty invoiceItem in InvoiceItems)
                        {
                            this.TotalQuantity += Math.Round(invoiceItem.Quantity, 2);
                            this.TotalSQty += Math.Round(invoiceItem.SQty, 2);
                            // Back-order totals are gathered only in the standard layout, where
                            // the back-order column can exist.
                            this.TotalBOQuantity += Math.Round(invoiceItem.BackOrderQty, 2);
                            mainTable = await GetInvoiceItemTable(invoiceItem, mainTable, true);
                        }
                    }

                    if (IsAnyItemTaxable)
                    {
                        // The Type of the first tax record selects which group set is returned.
                        var tax = objRadius360XQuery.GetSalesTax(this.Invoice.TaxItemId);
                        string taxType = tax?.FirstOrDefault()?.Type;
                        var salesTaxGroup = objRadius360XQuery.GetSalesTaxGroup(this.Invoice.TaxItemId, true, taxType);
                        if (salesTaxGroup != null && salesTaxGroup.Count > 0)
                        {
                            // Tax rows are added only when the invoice has tax detail rows at all.
                            if (objRadius360XQuery.GetTaxDetailsByInvoiceId(Invoice.InvoiceId, 0, true).Any())
                            {
                                // Reset because the group loop below adds into these.
                                TotalTaxRate = 0;
                                TotalTaxAmount = 0;
                                foreach (var g in salesTaxGroup)
                                {
                                    // Each tax group becomes a synthetic line with blank item
                                    // fields, so it can reuse the item row builders.
                                    var customInvoiceItem = new InvoiceFormGridProperty();
                                    customInvoiceItem.Name = "";
                                    customInvoiceItem.Description = g.Name;
                                    customInvoiceItem.UOM = "";
                                    customInvoiceItem.Quantity = 0;
                                    customInvoiceItem.BackOrderQty = 0;
                                    customInvoiceItem.Rate = g.Rate;
                                    customInvoiceItem.SalesTax = "";
                                    // Amount is the sum of the invoice's tax details at this
                                    // group's rate; details of 1.20 and 0.30 at rate 6 give 1.50.
                                    customInvoiceItem.Amount = objRadius360XQuery.GetTaxDetailsByInvoiceId(Invoice.InvoiceId, g.Rate, false).Sum(x => x.TaxAmount);
                                    this.TotalTaxRate += Math.Round(customInvoiceItem.Rate, Radius360XGlobal.roundUpDigit);
                                    this.TotalTaxAmount += Math.Round(customInvoiceItem.Amount, Radius360XGlobal.roundUpDigit);
                                    // isTaxableItem is left false, so the Rate cell shows the rate
                                    // as a percentage, such as "6%", instead of currency.
                                    mainTable = IsEnableFamilyAutomataion
                                        ? await GetInvoiceItemTableWithCaseNBottle(customInvoiceItem, mainTable)
                                        : await GetInvoiceItemTable(customInvoiceItem, mainTable);
                                }
                            }
                        }
                    }

                    // Must come before the page loop: the pages it walks exist only once the
                    // editor has laid out the table.
                    editor.InsertTable(mainTable);
                    // Every page gets the same fixed layout. Positions are absolute and don't
                    // depend on how many rows a page holds.
                    foreach (var page in editor.Document.Pages)
                    {
                        //Paid Stamp
                        Block block = new Block();
                        block.Measure();
                        FixedContentEditor contentEditor = new FixedContentEditor(page);
                        // The stamp is drawn on every page at (350, 600), turned 45 degrees,
                        // only when no balance is outstanding.
                        block.GraphicProperties.FillColor = new RgbColor(152, 224, 173);
                        block.TextProperties.FontSize = 70;
                        block.InsertText("PAID");
                        contentEditor.Position.Translate((350), 600);
                        contentEditor.Position.Rotate(-45);
                        // A balance of 0 or less counts as paid; a balance of 0.01 leaves the
                        // stamp off.
                        if (Invoice.Balance <= 0)
                            contentEditor.DrawBlock(block);

                        // A fresh block is needed because inserting into the stamp block would add
                        // to its PAID text.
                        block = new Block();
                        block.GraphicProperties.FillColor = new RgbColor(194, 195, 201);
                        block.TextProperties.FontSize = 12;
                        // Grey 12-point "powered by" text taken from the global settings.
                        block.InsertText(Radius360XGlobal.Poweredby);
                        block.Measure();
                        FixedContentEditor contentEditor1 = new FixedContentEditor(page);
                        // Drawn near the bottom of each page, below the signature table at y 960.
                        contentEditor1.Position.Translate(250, 1030);
                        contentEditor1.DrawBlock(block);

                        // Rebinding mainTable does no harm because the item table is already
                        // inserted. From here the variable holds each header or footer table in
                        // turn.
                        mainTable = await GetCompanyLogoTable();
                        FixedContentEditor contentEditor4 = new FixedContentEditor(page);
                        contentEditor4.Position.Translate(10, 15);
                        contentEditor4.DrawTable(mainTable);

                        mainTable = GetComapnyAddressTable();
                        mainTable.LayoutType = TableLayoutType.AutoFitToContents;
                        FixedContentEditor contentEditor5 = new FixedContentEditor(page);
                        // Measured before drawing so the table's size is computed within 600 by
                        // 120.
                        mainTable.Measure(new Telerik.Documents.Primitives.Size(600, 120));
                        contentEditor5.Position.Translate(20, 120);
                        contentEditor5.DrawTable(mainTable);
                        contentEditor5.DrawText(" ");

                        mainTable = GetCustomerAddressTable();
                        mainTable.LayoutType = TableLayoutType.AutoFitToContents;
                        FixedContentEditor contentEditor6 = new FixedContentEditor(page);
                        mainTable.Measure(new Telerik.Documents.Primitives.Size(600, 120));
                        // Placed at y 210, below the company table drawn at y 120.
                        contentEditor6.Position.Translate(20, 210);
                        contentEditor6.DrawTable(mainTable);
                        contentEditor6.DrawText(" ");

                        mainTable = GetOrderInfoTable();
                        mainTable.LayoutType = TableLayoutType.AutoFitToContents;
                        FixedContentEditor contentEditor7 = new FixedContentEditor(page);
                        mainTable.Measure(new Telerik.Documents.Primitives.Size(600, 120));
                        contentEditor7.Position.Translate(20, 330);
                        contentEditor7.DrawTable(mainTable);
                        contentEditor7.DrawText(" ");

                        mainTable = GetItemHeaderTextTable();
                        mainTable.LayoutType = TableLayoutType.AutoFitToContents;
                        FixedContentEditor contentEditor8 = new FixedContentEditor(page);
                        mainTable.Measure(new Telerik.Documents.Primitives.Size(600, 120));
                        // The header row at y 380 sits just above the 400 top margin where the
                        // flowed rows begin.
                        contentEditor8.Position.Translate(20, 380);
                        contentEditor8.DrawTable(mainTable);

                        // Without tax, y 860 stays empty and the totals begin 25 points lower.
                        if (IsAnyItemTaxable)
                        {
                            mainTable = GetSalesTaxTotalTable();
                            mainTable.LayoutType = TableLayoutType.AutoFitToContents;
                            FixedContentEditor contentEditor9 = new FixedContentEditor(page);
                            contentEditor9.Position.Translate(20, 860);
                            contentEditor9.DrawTable(mainTable);
                        }

                        // Footer tables are spaced 25 points apart, from y 885 to y 960.
                        mainTable = GetTotalTable();
                        mainTable.LayoutType = TableLayoutType.AutoFitToContents;
                        FixedContentEditor contentEditor10 = new FixedContentEditor(page);
                        contentEditor10.Position.Translate(20, 885);
                        contentEditor10.DrawTable(mainTable);

                        mainTable = GetPaymentCreditsTable();
                        mainTable.LayoutType = TableLayoutType.AutoFitToContents;
                        FixedContentEditor contentEditor11 = new FixedContentEditor(page);
                        contentEditor11.Position.Translate(20, 910);
                        contentEditor11.DrawTable(mainTable);


                        mainTable = GetBalanceDueTable();
                        mainTable.LayoutType = TableLayoutType.AutoFitToContents;
                        FixedContentEditor contentEditor12 = new FixedContentEditor(page);
                        contentEditor12.Position.Translate(20, 935);
                        contentEditor12.DrawTable(mainTable);

                        mainTable = GetSignatureWithCompanyInfoTable();
                        mainTable.LayoutType = TableLayoutType.AutoFitToContents;
                        FixedContentEditor contentEditor13 = new FixedContentEditor(page);
                        contentEditor13.Position.Translate(20, 960);
                        contentEditor13.DrawTable(mainTable);
                    }
                }
                catch (Exception ex)
                {
                    // Inner failures raise an alert and fall through, so the document as built so
                    // far is still returned.
                    await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
                }
            }
        }
        catch (Exception ex)
        {
            await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
        }

        // Returned even after a failure, so the caller exports whatever pages exist.
        return document;
    }

    /// <summary>
    /// Adds one standard-layout row to table and returns the same table, so callers can reassign it
    /// in a loop.
    /// </summary>
    public async Task<Table> GetInvoiceItemTable(InvoiceFormGridProperty invoiceItem, Table table, bool isTaxableItem = false)
    {
        GetInvoiceItemsRow(invoiceItem, table, isTaxableItem);

        return table;
    }
    /// <summary>
    /// Builds cells in the order SKU, description, UOM, quantity, optional back-order, rate,
    /// amount, optional tax. Each cell also stores its width in the matching field for the header
    /// and footer tables. A failure partway through is logged and leaves a row with fewer cells.
    /// </summary>
    private void GetInvoiceItemsRow(InvoiceFormGridProperty invoiceItem, Table table, bool isTaxableItem)
    {

        try
        {

            var tableRow = table.Rows.AddTableRow();
            var horizontalAlignment = HorizontalAlignment.Right;
            // Sets the same padding on every call; it is the table's default for all its cells.
            table.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(10, 0, 10, 0);
            var fontFamily = new FontFamily("Arial");
            var cell = tableRow.Cells.AddTableCell();
            var thickness = new Telerik.Documents.Primitives.Thickness(5, 10, 5, 5);
            skuWidth = GetPreferredWidth("sku");
            // SKU and description are left-aligned; the numeric cells that follow are
            // right-aligned.
            PopulateHeaderValueCell(cell, thickness, skuWidth, invoiceItem.Name, fontFamily, colCount: 1, horizontalAlignment: HorizontalAlignment.Left);

            desWidth = GetPreferredWidth("des");
            cell = tableRow.Cells.AddTableCell();
            // The stock note is appended to the item's own Description, so the shared item object
            // is changed, not a copy.
            invoiceItem.Description = invoiceItem.Description + GetOutOfShortStockMessage(Invoice.SalesOrderId, invoiceItem.ItemId, invoiceItem.LineNumber.ToString(), invoiceItem.Quantity);
            PopulateHeaderValueCell(cell, thickness, desWidth, invoiceItem.Description, fontFamily, colCount: 0, horizontalAlignment: HorizontalAlignment.Left);

            cell = tableRow.Cells.AddTableCell();
            uomWidth = GetPreferredWidth("uom");
            PopulateHeaderValueCell(cell, thickness, uomWidth, invoiceItem.UOM ?? "", fontFamily);

            cell = tableRow.Cells.AddTableCell();
            qtyWidth = GetPreferredWidth("qty");
            // Format "N" plus roundUpDigit; with 2 digits, 1234.5 prints as 1,234.50 in en-US.
            PopulateHeaderValueCell(cell, thickness, qtyWidth, invoiceItem.Quantity.ToString("N" + Radius360XGlobal.roundUpDigit), fontFamily, colCount: 0, horizontalAlignment);

            if (IsBackOrderQtyVisible)
            {
                cell = tableRow.Cells.AddTableCell();
                boQtyWidth = GetPreferredWidth("boqty");
                PopulateHeaderValueCell(cell, thickness, boQtyWidth, invoiceItem.BackOrderQty.ToString("N" + Radius360XGlobal.roundUpDigit), fontFamily, colCount: 0, horizontalAlignment);
            }

            cell = tableRow.Cells.AddTableCell();
            rateWidth = GetPreferredWidth("rate");
            // True, used for real items, gives currency such as $4.50. False, used for tax rows,
            // gives the raw rate with %, such as 6.25%.
            string tempinvoiceItemRate = isTaxableItem == true ? invoiceItem.Rate.ToString("C" + Radius360XGlobal.roundUpDigit) : invoiceItem.Rate.ToString() + "%";
            PopulateHeaderValueCell(cell, thickness, rateWidth, tempinvoiceItemRate, fontFamily, colCount: 0, horizontalAlignment);

            cell = tableRow.Cells.AddTableCell();
            totalPriceWidth = GetPreferredWidth("totalprice");
            PopulateHeaderValueCell(cell, thickness, totalPriceWidth, invoiceItem.Amount.ToString("C" + Radius360XGlobal.roundUpDigit), fontFamily, colCount: 0, horizontalAlignment);

            // The tax cell shows SalesTax as stored; tax rows set it to an empty string.
            if (IsAnyItemTaxable)
            {
                cell = tableRow.Cells.AddTableCell();
                taxWidth = GetPreferredWidth("tax");
                PopulateHeaderValueCell(cell, thickness, taxWidth, invoiceItem.SalesTax, fontFamily, colCount: 0, horizontalAlignment);
            }

        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Returns a note appended to a line's description when the invoiced quantity differs from the
    /// ordered quantity, or an empty string otherwise. The sales-order line is matched by order id
    /// and line number, and a supplemental row keyed by item id and that line's ID must also exist.
    /// </summary>
    public string GetOutOfShortStockMessage(string invoiceSalesOrderId, string itemId, string lineNumber, double invoiceQuantity)
    {
        string tempStockMessage = "";

        if (!string.IsNullOrEmpty(invoiceSalesOrderId))
        {
            var soItem = MainLib.SalesOrderLineItemDB.GetItemsFromIdOfTwoField("SalesOrderId", invoiceSalesOrderId,
                "LineNumber", lineNumber)?.FirstOrDefault();

            if (soItem != null)
            {
                var soSupniteItem = MainDefinitions.SOLineItemSupTblDB.GetItemsFromIdOfTwoField("ItemId", itemId, "SalesOrderLineItemId", soItem.ID)?.FirstOrDefault();

                if (soSupniteItem != null)
                {
                    // The ordered quantity is quantity plus back-order on the sales-order line.
                    double soItemQuantity = soItem.BackOrderQty + soItem.Quantity;

                    // The comparison is exact on doubles, so any difference counts.
                    if (soItemQuantity != invoiceQuantity)
                    {
                        // An invoiced quantity of zero against an order of 5 gives " (Out of
                        // stock, 5 ordered)".
                        if (invoiceQuantity == 0 || invoiceQuantity == 0)
                        {
                            tempStockMessage = string.Format(" (Out of stock, {0} ordered)", soItemQuantity);
                        }
                        else if (soItemQuantity > invoiceQuantity)
                        {
                            // Invoicing 3 of 5 gives " (Short stock, 5 ordered)"; invoicing more
                            // than was ordered leaves the note empty.
                            tempStockMessage = string.Format(" (Short stock, {0} ordered)", soItemQuantity);
                        }
                    }
                }
            }
        }

        return tempStockMessage;
    }

    /// <summary>
    /// Case-and-bottle counterpart of GetInvoiceItemTable: adds one row and returns the same table.
    /// </summary>
    public async Task<Table> GetInvoiceItemTableWithCaseNBottle(InvoiceFormGridProperty invoiceItem, Table table, bool isTaxableItem = false)
    {
        GetInvoiceItemsTableWithCaseNBottle(invoiceItem, table, isTaxableItem);

        return table;
    }
    /// <summary>
    /// Columns are SKU, description, quantity, SQty, rate, SPrice and amount. Unlike the standard
    /// builder, it adds no stock note and no UOM, back-order or tax cell.
    /// </summary>
    private void GetInvoiceItemsTableWithCaseNBottle(InvoiceFormGridProperty invoiceItem, Table table, bool isTaxableItem)
    {

        try
        {

            var tableRow = table.Rows.AddTableRow();
            var horizontalAlignment = HorizontalAlignment.Right;
            table.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(10, 0, 10, 0);
            var fontFamily = new FontFamily("Arial");
            var cell = tableRow.Cells.AddTableCell();
            var thickness = new Telerik.Documents.Primitives.Thickness(5, 10, 5, 5);
            skuWidth = GetPreferredWidth("sku");
            PopulateHeaderValueCell(cell, thickness, skuWidth, invoiceItem.Name, fontFamily, colCount: 1, horizontalAlignment: HorizontalAlignment.Left);

            desWidth = GetPreferredWidth("des");
            cell = tableRow.Cells.AddTableCell();
            PopulateHeaderValueCell(cell, thickness, desWidth, invoiceItem.Description, fontFamily, colCount: 0, horizontalAlignment: HorizontalAlignment.Left);

            cell = tableRow.Cells.AddTableCell();
            qtyWidth = GetPreferredWidth("qty");
            PopulateHeaderValueCell(cell, thickness, qtyWidth, invoiceItem.Quantity.ToString("N" + Radius360XGlobal.roundUpDigit), fontFamily, colCount: 0, horizontalAlignment);

            cell = tableRow.Cells.AddTableCell();
            sQtyWidth = GetPreferredWidth("sqty");
            PopulateHeaderValueCell(cell, thickness, sQtyWidth, invoiceItem.SQty.ToString("N" + Radius360XGlobal.roundUpDigit), fontFamily, colCount: 0, horizontalAlignment);

            cell = tableRow.Cells.AddTableCell();
            rateWidth = GetPreferredWidth("rate");
            // Uses the same currency-or-percent rule as the standard row.
            var rateTxt = isTaxableItem ? invoiceItem.Rate.ToString("C" + Radius360XGlobal.roundUpDigit) : invoiceItem.Rate.ToString() + "%";
            PopulateHeaderValueCell(cell, thickness, rateWidth, rateTxt, fontFamily, colCount: 0, horizontalAlignment);

            cell = tableRow.Cells.AddTableCell();
            // sRateWidth is recorded for the header and footer tables; the cell itself gets
            // rateWidth, which has the same 90.2 value.
            sRateWidth = GetPreferredWidth("srate");
            PopulateHeaderValueCell(cell, thickness, rateWidth, invoiceItem.SPrice.ToString("C" + Radius360XGlobal.roundUpDigit), fontFamily, colCount: 0, horizontalAlignment);

            cell = tableRow.Cells.AddTableCell();
            totalPriceWidth = GetPreferredWidth("totalprice");
            PopulateHeaderValueCell(cell, thickness, totalPriceWidth, invoiceItem.Amount.ToString("C" + Radius360XGlobal.roundUpDigit), fontFamily, colCount: 0, horizontalAlignment);

        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }

    }

    #region Table methods
    /// <summary>
    /// Builds a one-cell borderless table holding the logo image. It is rebuilt, and the logo file
    /// read again, for every page.
    /// </summary>
    public async Task<Table> GetCompanyLogoTable()
    {
        var mainTable = new Table();
        mainTable.Borders = new TableBorders(null);
        mainTable.DefaultCellProperties.Borders = new TableCellBorders(null, null, null, null);
        mainTable.LayoutType = TableLayoutType.AutoFitToContents;
        mainTable.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(10, 0, 5, 0);
        var tableRow = mainTable.Rows.AddTableRow();
        var fontFamily = new FontFamily("Jokerman");
        var cell = tableRow.Cells.AddTableCell();
        var thickness = new Telerik.Documents.Primitives.Thickness(0);
        var colspan = 1;
        await PopulateLogoColumnCell(cell, thickness, colspan, HorizontalAlignment.Center);
        return mainTable;
    }

    /// <summary>
    /// Builds the header block in four rows: an empty row, the company address beside the PDF
    /// title, four labels, and their values. The label and value rows each start with a borderless
    /// blank cell.
    /// </summary>
    public Table GetComapnyAddressTable()
    {
        var _maintable = new Table();
        var myCommentColor = new Telerik.Windows.Documents.Fixed.Model.ColorSpaces.RgbColor(255, 255, 255);
        _maintable.DefaultCellProperties.Background = myCommentColor;
        _maintable.LayoutType = TableLayoutType.AutoFitToContents;
        _maintable.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(10, 0, 10, 0);
        // This row gets no cells and only adds an empty row at the top.
        var tr = _maintable.Rows.AddTableRow();
        int colspan = 1;
        FontFamily fontFamily = new FontFamily("Arial");
        //2
        var r = _maintable.Rows.AddTableRow();
        // The address cell spans 5 columns and the title cell 9.
        colspan = 5;
        var cell = r.Cells.AddTableCell();
        var thickness = new Telerik.Documents.Primitives.Thickness(5, 0, 5, 0);
        PopulateCompanyAddressCell(cell, thickness, colspan, fontFamily, HorizontalAlignment.Left);
        cell = r.Cells.AddTableCell();
        PopulatePdfTitleCell(cell, PdfTitle, thickness, fontFamily);

        //3
        colspan = 3;
        var r1 = _maintable.Rows.AddTableRow();
        cell = r1.Cells.AddTableCell();
        PopulateCompanyAddressBlankCell(cell, thickness, colspan, fontFamily);
        // Label and value cells use thinner top and bottom padding than the address row.
        thickness = new Telerik.Documents.Primitives.Thickness(5, 1, 5, 1);
        colspan = 3;
        cell = r1.Cells.AddTableCell();
        PopulateInvoiceCell(cell, AckNo, thickness, colspan, fontFamily);
        cell = r1.Cells.AddTableCell();
        PopulateInvoiceCell(cell, Date, thickness, colspan, fontFamily);
        cell = r1.Cells.AddTableCell();
        PopulateInvoiceCell(cell, InvNo, thickness, colspan, fontFamily);
        cell = r1.Cells.AddTableCell();
        PopulateInvoiceCell(cell, RInvNo, thickness, colspan, fontFamily);

        //4
        var r2 = _maintable.Rows.AddTableRow();
        colspan = 3;
        cell = r2.Cells.AddTableCell();
        PopulateCompanyAddressBlankCell(cell, thickness, colspan, fontFamily);
        colspan = 3;
        cell = r2.Cells.AddTableCell();
        // A missing acknowledgement number prints as an empty cell.
        PopulateInvoiceCell(cell, Invoice.AckNumber ?? "", thickness, colspan, fontFamily);
        cell = r2.Cells.AddTableCell();
        PopulateInvoiceCell(cell, Invoice.Date, thickness, colspan, fontFamily);
        cell = r2.Cells.AddTableCell();
        // The Invoice No. column shows ReferenceNumber and R.Inv.No. shows RadiusOrderNumber;
        // either prints "Pending" when empty.
        var invoiceReferenceNumber = string.IsNullOrEmpty(Invoice.ReferenceNumber) ? "Pending" : Invoice.ReferenceNumber;
        PopulateInvoiceCell(cell, invoiceReferenceNumber, thickness, colspan, fontFamily);
        cell = r2.Cells.AddTableCell();
        var radiusOrderNumber = string.IsNullOrEmpty(Invoice.RadiusOrderNumber) ? "Pending" : Invoice.RadiusOrderNumber;
        PopulateInvoiceCell(cell, radiusOrderNumber, thickness, colspan, fontFamily);

        return _maintable;
    }

    /// <summary>
    /// Builds the Bill To and Ship To block: an empty row, a label row and an address row. In each
    /// row, two spacer cells of four spaces separate the two columns.
    /// </summary>
    public Table GetCustomerAddressTable()
    {
        var _maintable = new Table();
        _maintable.Borders = new TableBorders(null);
        _maintable.DefaultCellProperties.Borders = new TableCellBorders(null, null, null, null);
        _maintable.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(0);
        FontFamily fontFamily = new FontFamily("Arial");
        _maintable.Rows.AddTableRow();
        var tr = _maintable.Rows.AddTableRow();
        int colspan = 1;
        var cell = tr.Cells.AddTableCell();
        var thickness = new Telerik.Documents.Primitives.Thickness(5, 2, 5, 2);
        PopulateAddressCell(cell, BillTo, thickness, colspan, fontFamily, HorizontalAlignment.Left);
        var cell3 = tr.Cells.AddTableCell();
        cell3.Blocks.AddBlock().InsertText("    ");
        var cell4 = tr.Cells.AddTableCell();
        cell4.Blocks.AddBlock().InsertText("    ");
        cell = tr.Cells.AddTableCell();
        PopulateAddressCell(cell, ShipTo, thickness, colspan, fontFamily, HorizontalAlignment.Left);
        var tr1 = _maintable.Rows.AddTableRow();
        cell = tr1.Cells.AddTableCell();
        // The bill-to side passes false and the ship-to side true; the cell picks the invoice
        // address from that flag.
        PopulateAddressValueCell(cell, thickness, colspan, fontFamily, BillToAddress, false, HorizontalAlignment.Left);
        cell3 = tr1.Cells.AddTableCell();
        cell3.Blocks.AddBlock().InsertText("    ");
        cell4 = tr1.Cells.AddTableCell();
        cell4.Blocks.AddBlock().InsertText("    ");
        cell = tr1.Cells.AddTableCell();
        PopulateAddressValueCell(cell, thickness, colspan, fontFamily, ShipToAddress, true, HorizontalAlignment.Left);
        return _maintable;
    }

    /// <summary>
    /// Builds the order-info block: an empty first row, six bordered label cells, then a row of
    /// values in the same order.
    /// </summary>
    public Table GetOrderInfoTable()
    {
        var mainTable = new Table();
        var myCommentColor = new Telerik.Windows.Documents.Fixed.Model.ColorSpaces.RgbColor(200, 235, 250);
        var commentBorder = new Border();
        mainTable.Borders = new TableBorders(null);
        mainTable.DefaultCellProperties.Borders = new TableCellBorders(null, null, null, null);

        mainTable.LayoutType = TableLayoutType.AutoFitToContents;
        mainTable.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(0, 5, 0, 5);
        FontFamily fontFamily = new FontFamily("Arial");
        mainTable.Rows.AddTableRow();
        //2
        var tableRow = mainTable.Rows.AddTableRow();
        var thickness = new Telerik.Documents.Primitives.Thickness(5, 5, 5, 5);
        // The six widths sum to 129 × 4 + 130 × 2 = 776, about the width of an item row. For
        // example, a row with no back-order or tax column is 158 + 257 + 4 × 90.2 = 775.8.
        int width = 129;
        PopulateInvoiceHeaderCell(tableRow.Cells.AddTableCell(), width, SONo,
            thickness, 1, fontFamily);
        PopulateInvoiceHeaderCell(tableRow.Cells.AddTableCell(), width,
            PONo, thickness, 1, fontFamily);
        PopulateInvoiceHeaderCell(tableRow.Cells.AddTableCell(), width,
            Terms, thickness, 1, fontFamily);
        width = 130;
        PopulateInvoiceHeaderCell(tableRow.Cells.AddTableCell(), width,
            Rep, thickness, 1, fontFamily);
        PopulateInvoiceHeaderCell(tableRow.Cells.AddTableCell(), width,
            ShipDate, thickness, 1, fontFamily);
        width = 129;
        PopulateInvoiceHeaderCell(tableRow.Cells.AddTableCell(), width,
            ShipVia, thickness, 1, fontFamily);

        //4
        var tableRow1 = mainTable.Rows.AddTableRow();
        var cell = tableRow1.Cells.AddTableCell();
        // Empty fields print as a single space so the cell keeps a line of text; ShipDate falls
        // back to an empty string instead.
        var invoiceSONumber = string.IsNullOrEmpty(Invoice.SONumber) ? " " : Invoice.SONumber;
        PopulateInvoiceHeaderValueCell(cell, invoiceSONumber, thickness, 1, fontFamily);
        cell = tableRow1.Cells.AddTableCell();
        var invoicePONumber = string.IsNullOrEmpty(Invoice.PONumber) ? " " : Invoice.PONumber;
        PopulateInvoiceHeaderValueCell(cell, invoicePONumber, thickness, 1, fontFamily);
        cell = tableRow1.Cells.AddTableCell();
        var invoiceTermNumber = string.IsNullOrEmpty(Invoice.TermName) ? " " : Invoice.TermName;
        PopulateInvoiceHeaderValueCell(cell, invoiceTermNumber, thickness, 1, fontFamily);
        cell = tableRow1.Cells.AddTableCell();
        var invoiceSalesRepName = string.IsNullOrEmpty(Invoice.SalesRepEntity) ? " " : Invoice.SalesRepEntity;
        PopulateInvoiceHeaderValueCell(cell, invoiceSalesRepName, thickness, 1, fontFamily);
        PopulateInvoiceHeaderValueCell(tableRow1.Cells.AddTableCell(), Invoice.ShipDate ?? "", thickness, 1, fontFamily);
        cell = tableRow1.Cells.AddTableCell();
        var invoiceShipMethodName = string.IsNullOrEmpty(Invoice.ShipMethodName) ? " " : Invoice.ShipMethodName;
        PopulateInvoiceHeaderValueCell(cell, invoiceShipMethodName, thickness, 1, fontFamily);

        return mainTable;
    }

    /// <summary>
    /// Builds the grey column-header row from the width fields the row builders wrote, so it must
    /// run after the rows are built. Before any row is built, every width is 0.
    /// </summary>
    public Table GetItemHeaderTextTable()
    {
        var mainTable = new Table();
        var myCommentColor = new Telerik.Windows.Documents.Fixed.Model.ColorSpaces.RgbColor(230, 230, 230);
        var commentBorder = new Border();
        mainTable.Borders = new TableBorders(null);
        mainTable.DefaultCellProperties.Borders = new TableCellBorders(commentBorder, commentBorder, commentBorder, commentBorder);
        mainTable.DefaultCellProperties.Background = myCommentColor;

        mainTable.LayoutType = TableLayoutType.AutoFitToContents;
        mainTable.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(0, 5, 0, 5);
        FontFamily fontFamily = new FontFamily("Arial");
        var tableRow = mainTable.Rows.AddTableRow();

        // In the case-and-bottle layout the helper adds its own row, so the row added above gets
        // no cells.
        if (IsEnableFamilyAutomataion)
        {
            this.GetItemHeaderTextWithCaseBotttleTable(mainTable);
        }
        else
        {

            var thickness = new Telerik.Documents.Primitives.Thickness(5);
            PopulateHeaderDesCell(tableRow.Cells.AddTableCell(), thickness, skuWidth, Product, fontFamily);
            PopulateHeaderDesCell(tableRow.Cells.AddTableCell(), thickness, desWidth, Description, fontFamily);
            PopulateHeaderDesCell(tableRow.Cells.AddTableCell(), thickness, uomWidth, Uom, fontFamily);
            PopulateHeaderDesCell(tableRow.Cells.AddTableCell(), thickness, qtyWidth, Quantity, fontFamily);

            if (IsBackOrderQtyVisible)
            {
                PopulateHeaderDesCell(tableRow.Cells.AddTableCell(), thickness, boQtyWidth, BOQuantity, fontFamily);
            }

            PopulateHeaderDesCell(tableRow.Cells.AddTableCell(), thickness, rateWidth, Rate, fontFamily);
            PopulateHeaderDesCell(tableRow.Cells.AddTableCell(), thickness, totalPriceWidth, Amount, fontFamily);

            if (IsAnyItemTaxable)
            {
                PopulateHeaderDesCell(tableRow.Cells.AddTableCell(), thickness, taxWidth, Tax, fontFamily);
            }
        }

        return mainTable;
    }

    /// <summary>
    /// Appends the case-and-bottle header row to the given table and returns it; the column order
    /// matches GetInvoiceItemsTableWithCaseNBottle.
    /// </summary>
    public Table GetItemHeaderTextWithCaseBotttleTable(Table mainTable)
    {
        FontFamily fontFamily = new FontFamily("Arial");
        var tableRow = mainTable.Rows.AddTableRow();
        var thickness = new Telerik.Documents.Primitives.Thickness(5);
        PopulateHeaderDesCell(tableRow.Cells.AddTableCell(), thickness, skuWidth, Product, fontFamily);
        PopulateHeaderDesCell(tableRow.Cells.AddTableCell(), thickness, desWidth, Description, fontFamily);
        PopulateHeaderDesCell(tableRow.Cells.AddTableCell(), thickness, qtyWidth, Quantity, fontFamily);
        PopulateHeaderDesCell(tableRow.Cells.AddTableCell(), thickness, sQtyWidth, SQuantity, fontFamily);
        PopulateHeaderDesCell(tableRow.Cells.AddTableCell(), thickness, rateWidth, Rate, fontFamily);
        PopulateHeaderDesCell(tableRow.Cells.AddTableCell(), thickness, sRateWidth, SRate, fontFamily);
        PopulateHeaderDesCell(tableRow.Cells.AddTableCell(), thickness, totalPriceWidth, Amount, fontFamily);
        return mainTable;
    }

    /// <summary>
    /// Builds the bordered totals row. It holds a "Total" label spanning the leading text columns,
    /// the quantity total, the optional back-order total, a blank rate cell and the invoice total.
    /// </summary>
    public Table GetTotalTable()
    {
        var mainTable = new Table();
        var myCommentColor = new Telerik.Windows.Documents.Fixed.Model.ColorSpaces.RgbColor(255, 255, 255);
        mainTable.Borders = new TableBorders(null);
        mainTable.DefaultCellProperties.Background = myCommentColor;
        mainTable.LayoutType = TableLayoutType.AutoFitToContents;

        mainTable.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(0, 5, 0, 5);
        FontFamily fontFamily = new FontFamily("Arial");
        //2
        var tableRow = mainTable.Rows.AddTableRow();

        // As in the header table, the case-and-bottle helper adds a second row and the first stays
        // empty.
        if (IsEnableFamilyAutomataion)
        {
            this.GetTotalWithCaseNBottleTable(mainTable);
        }
        else
        {
            Border border = new Border();
            HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center;
            TableCellBorders tableCellborder = new TableCellBorders(border, border, border, border);
            var cell = tableRow.Cells.AddTableCell();
            var thickness = new Telerik.Documents.Primitives.Thickness(5);
            // The label spans the SKU, description and UOM widths; with no back-order or tax
            // column that is 158 + 257 + 90.2 = 505.2.
            var preferredWidth = skuWidth;
            preferredWidth += desWidth;
            preferredWidth += uomWidth;
            PopulateTotalValueCell(cell, thickness, preferredWidth, Total, fontFamily, tableCellborder, horizontalAlignment);

            horizontalAlignment = HorizontalAlignment.Right;
            cell = tableRow.Cells.AddTableCell();
            PopulateTotalValueCell(cell, thickness, qtyWidth, TotalQuantity.ToString("N" + Radius360XGlobal.roundUpDigit), fontFamily, tableCellborder, horizontalAlignment);

            if (IsBackOrderQtyVisible)
            {
                cell = tableRow.Cells.AddTableCell();
                PopulateTotalValueCell(cell, thickness, boQtyWidth, TotalBOQuantity.ToString("N" + Radius360XGlobal.roundUpDigit), fontFamily, tableCellborder, horizontalAlignment);
            }

            cell = tableRow.Cells.AddTableCell();
            PopulateTotalValueCell(cell, thickness, rateWidth, "", fontFamily, tableCellborder, horizontalAlignment);

            cell = tableRow.Cells.AddTableCell();
            preferredWidth = totalPriceWidth;
            // When the tax column is present the total cell also covers it, 90.2 + 40 = 130.2, so
            // the row ends where item rows end.
            preferredWidth += IsAnyItemTaxable == true ? taxWidth : 0;
            PopulateTotalValueCell(cell, thickness, preferredWidth, Invoice.TotalAmount.ToString("C" + Radius360XGlobal.roundUpDigit), fontFamily, tableCellborder, horizontalAlignment);
        }

        return mainTable;
    }

    /// <summary>
    /// Appends the case-and-bottle totals row. Its last cell spans the amount, rate and SPrice
    /// widths, 3 × 90.2 = 270.6.
    /// </summary>
    public Table GetTotalWithCaseNBottleTable(Table mainTable)
    {
        FontFamily fontFamily = new FontFamily("Arial");
        //2
        var tableRow = mainTable.Rows.AddTableRow();
        Border border = new Border();
        HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center;
        TableCellBorders tableCellborder = new TableCellBorders(border, border, border, border);
        var cell = tableRow.Cells.AddTableCell();
        var thickness = new Telerik.Documents.Primitives.Thickness(5);
        var preferredWidth = skuWidth;
        preferredWidth += desWidth;
        PopulateTotalValueCell(cell, thickness, preferredWidth, Total, fontFamily, tableCellborder, horizontalAlignment);

        horizontalAlignment = HorizontalAlignment.Right;
        cell = tableRow.Cells.AddTableCell();
        PopulateTotalValueCell(cell, thickness, qtyWidth, TotalQuantity.ToString("N" + Radius360XGlobal.roundUpDigit), fontFamily, tableCellborder, horizontalAlignment);

        cell = tableRow.Cells.AddTableCell();
        PopulateTotalValueCell(cell, thickness, sQtyWidth, TotalSQty.ToString("N" + Radius360XGlobal.roundUpDigit), fontFamily, tableCellborder, horizontalAlignment);

        cell = tableRow.Cells.AddTableCell();
        preferredWidth = totalPriceWidth + rateWidth + sRateWidth;
        PopulateTotalValueCell(cell, thickness, preferredWidth, Invoice.TotalAmount.ToString("C" + Radius360XGlobal.roundUpDigit), fontFamily, tableCellborder, horizontalAlignment);

        return mainTable;
    }

    /// <summary>
    /// Builds the sales-tax total row, drawn only when IsAnyItemTaxable. It shows the summed tax
    /// rate and the summed tax amount.
    /// </summary>
    public Table GetSalesTaxTotalTable()
    {
        var mainTable = new Table();
        Border border = new Border();
        mainTable.Borders = new TableBorders(null);
        mainTable.LayoutType = TableLayoutType.AutoFitToContents;
        mainTable.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(0, 5, 0, 5);
        FontFamily fontFamily = new FontFamily("Arial");
        var tableRow = mainTable.Rows.AddTableRow();
        HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center;

        // This cell gets no content; the label goes into the next cell added below.
        var cell = tableRow.Cells.AddTableCell();

        // The left, top and right edges are drawn but not the bottom.
        TableCellBorders tableCellborder = new TableCellBorders(border, border, border, null);
        var thickness = new Telerik.Documents.Primitives.Thickness(5);
        // The label spans the SKU, description, UOM and quantity widths.
        var preferredWidth = skuWidth;
        preferredWidth += desWidth;
        preferredWidth += uomWidth;
        preferredWidth += qtyWidth;
        PopulateTotalValueCell(cell = tableRow.Cells.AddTableCell(), thickness, preferredWidth, SalesTaxTotal, fontFamily, tableCellborder, horizontalAlignment);

        if (IsBackOrderQtyVisible)
        {
            cell = tableRow.Cells.AddTableCell();
            PopulateTotalValueCell(cell, thickness, boQtyWidth, "", fontFamily, tableCellborder, horizontalAlignment);
        }

        horizontalAlignment = HorizontalAlignment.Right;
        cell = tableRow.Cells.AddTableCell();
        // The rate sum prints with default number formatting and a % sign, such as 8.25%.
        PopulateTotalValueCell(cell, thickness, rateWidth, TotalTaxRate.ToString() + "%", fontFamily, tableCellborder, horizontalAlignment);

        cell = tableRow.Cells.AddTableCell();
        preferredWidth = totalPriceWidth;
        preferredWidth += IsAnyItemTaxable == true ? taxWidth : 0;
        PopulateTotalValueCell(cell, thickness, preferredWidth, TotalTaxAmount.ToString("C" + Radius360XGlobal.roundUpDigit), fontFamily, tableCellborder, horizontalAlignment);
        return mainTable;
    }

    /// <summary>
    /// Shared by the totals and footer rows. It sets borders, padding and width, then writes the
    /// text in bold, vertically centered.
    /// </summary>
    private static void PopulateTotalValueCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness, double preferredWidth,
    string txt, FontFamily fontFamily, TableCellBorders tableCellborder, HorizontalAlignment hAlignment)
    {

        cell.Borders = tableCellborder;
        cell.Padding = thickness;
        cell.PreferredWidth = preferredWidth;
        var cell1 = cell.Blocks.AddBlock();
        cell1.VerticalAlignment = VerticalAlignment.Center;
        cell1.HorizontalAlignment = hAlignment;
        cell1.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, txt);

    }

    /// <summary>
    /// Builds the signature row after an empty first row. It holds a cell with the payment modes
    /// and user summary, a one-space cell, and the signature cell.
    /// </summary>
    public Table GetSignatureWithCompanyInfoTable()
    {
        var mainTable = new Table();
        var myCommentColor = new Telerik.Windows.Documents.Fixed.Model.ColorSpaces.RgbColor(200, 235, 250);
        var commentBorder = new Border();
        mainTable.Borders = new TableBorders(null);
        mainTable.DefaultCellProperties.Borders = new TableCellBorders(null, null, null, null);
        mainTable.LayoutType = TableLayoutType.AutoFitToContents;
        mainTable.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(0, 10, 0, 10);
        FontFamily fontFamily = new FontFamily("Arial");
        //2
        var tableRow = mainTable.Rows.AddTableRow();
        var tableRow1 = mainTable.Rows.AddTableRow();
        var cell = tableRow1.Cells.AddTableCell();
        // With no payments the text is only the "Mode of payments: " label.
        var modeString = "Mode of payments: " + this.PaymentModeWithPrice;
        var thickness = new Telerik.Documents.Primitives.Thickness(5);
        // Sums the widths of the columns left of the amount; columns not built in this layout add
        // 0.
        var preferredWidth = skuWidth + desWidth + uomWidth + qtyWidth + sQtyWidth + boQtyWidth + rateWidth;
        PopulateHeaderValueCell(cell, thickness, preferredWidth, modeString, fontFamily, colCount: 0);

        tableRow1.Cells.AddTableCell().Blocks.AddBlock().InsertText(" ");
        // Written into the same cell as the payment modes, as a second block below them.
        PopulateHeaderValueCell(cell, thickness, preferredWidth, Userdetail, fontFamily, colCount: 0);

        cell = tableRow1.Cells.AddTableCell();
        //signature cell
        thickness = new Telerik.Documents.Primitives.Thickness(0, 5, 0, 5);
        PopulateSignatureCell(cell, thickness, 1, fontFamily);
        return mainTable;
    }
    /// <summary>
    /// Builds the payments/credits row: rep notes on the left, the label in the middle and the paid
    /// amount on the right.
    /// </summary>
    public Table GetPaymentCreditsTable()
    {
        var mainTable = new Table();
        var myCommentColor = new Telerik.Windows.Documents.Fixed.Model.ColorSpaces.RgbColor(255, 255, 255);
        mainTable.Borders = new TableBorders(null);
        mainTable.DefaultCellProperties.Background = myCommentColor;
        mainTable.LayoutType = TableLayoutType.AutoFitToContents;
        mainTable.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(0, 5, 0, 5);
        FontFamily fontFamily = new FontFamily("Arial");
        //2
        var tableRow = mainTable.Rows.AddTableRow();
        var border = new Border();
        HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center;
        TableCellBorders tableCellborder = new TableCellBorders(border, border, border, border);
        var cell = tableRow.Cells.AddTableCell();
        var thickness = new Telerik.Documents.Primitives.Thickness(5);
        var preferredWidth = skuWidth;
        preferredWidth += desWidth;
        preferredWidth += uomWidth;
        preferredWidth += sQtyWidth;
        preferredWidth += sRateWidth;
        preferredWidth += boQtyWidth;
        // Rep notes print as "Rep Notes: ..." only when the option is on and notes exist;
        // otherwise a single space keeps the cell non-empty.
        var repNotesString = (IsRepNotesPrint == true) ? (string.IsNullOrEmpty(Invoice.RepNotes)) ? " " : "Rep Notes: " + Invoice.RepNotes : " ";
        horizontalAlignment = HorizontalAlignment.Left;
        PopulateTotalValueCell(cell = tableRow.Cells.AddTableCell(), thickness, preferredWidth, repNotesString, fontFamily, tableCellborder, horizontalAlignment);

        preferredWidth = rateWidth + qtyWidth;
        horizontalAlignment = HorizontalAlignment.Center;
        PopulateTotalValueCell(cell = tableRow.Cells.AddTableCell(), thickness, preferredWidth, "Payments/Credits", fontFamily, tableCellborder, horizontalAlignment);

        // Paid is total minus balance, so a total of 100 and a balance of 30 give 70.00. A zero
        // total gives 0 whatever the balance.
        var paidAmount = Invoice.TotalAmount != 0 ? Invoice.TotalAmount - Invoice.Balance : 0;
        preferredWidth = totalPriceWidth;
        preferredWidth += IsAnyItemTaxable == true ? taxWidth : 0;
        horizontalAlignment = HorizontalAlignment.Right;
        PopulateTotalValueCell(cell = tableRow.Cells.AddTableCell(), thickness, preferredWidth, paidAmount.ToString("C" + Radius360XGlobal.roundUpDigit), fontFamily, tableCellborder, horizontalAlignment);

        return mainTable;
    }

    /// <summary>
    /// Appends a case-and-bottle row to the given table: the "Total" label, the quantity and SQty
    /// totals, two blank rate-width cells and the invoice total.
    /// </summary>
    public Table GetPaymentCreditsWithCaseNBottleTable(Table mainTable)
    {
        FontFamily fontFamily = new FontFamily("Arial");
        //2
        var tableRow = mainTable.Rows.AddTableRow();
        Border border = new Border();
        HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center;
        TableCellBorders tableCellborder = new TableCellBorders(border, border, border, border);
        var cell = tableRow.Cells.AddTableCell();
        var thickness = new Telerik.Documents.Primitives.Thickness(5);
        var preferredWidth = skuWidth;
        preferredWidth += desWidth;
        PopulateTotalValueCell(cell, thickness, preferredWidth, Total, fontFamily, tableCellborder, horizontalAlignment);

        horizontalAlignment = HorizontalAlignment.Right;
        cell = tableRow.Cells.AddTableCell();
        PopulateTotalValueCell(cell, thickness, qtyWidth, TotalQuantity.ToString("N" + Radius360XGlobal.roundUpDigit), fontFamily, tableCellborder, horizontalAlignment);

        cell = tableRow.Cells.AddTableCell();
        PopulateTotalValueCell(cell, thickness, sQtyWidth, TotalSQty.ToString("N" + Radius360XGlobal.roundUpDigit), fontFamily, tableCellborder, horizontalAlignment);

        cell = tableRow.Cells.AddTableCell();
        PopulateTotalValueCell(cell, thickness, rateWidth, "", fontFamily, tableCellborder, horizontalAlignment);

        cell = tableRow.Cells.AddTableCell();
        PopulateTotalValueCell(cell, thickness, rateWidth, "", fontFamily, tableCellborder, horizontalAlignment);

        cell = tableRow.Cells.AddTableCell();
        preferredWidth = totalPriceWidth;
        PopulateTotalValueCell(cell, thickness, preferredWidth, Invoice.TotalAmount.ToString("C" + Radius360XGlobal.roundUpDigit), fontFamily, tableCellborder, horizontalAlignment);

        return mainTable;
    }

    /// <summary>
    /// Builds the balance-due row: process notes on the left, the label in the middle and
    /// Invoice.Balance on the right. Widths match the payments/credits row above it.
    /// </summary>
    public Table GetBalanceDueTable()
    {
        var mainTable = new Table();
        var myCommentColor = new Telerik.Windows.Documents.Fixed.Model.ColorSpaces.RgbColor(255, 255, 255);
        mainTable.Borders = new TableBorders(null);
        mainTable.DefaultCellProperties.Background = myCommentColor;
        mainTable.LayoutType = TableLayoutType.AutoFitToContents;

        mainTable.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(0, 5, 0, 5);
        FontFamily fontFamily = new FontFamily("Arial");
        //2
        var tableRow = mainTable.Rows.AddTableRow();
        var border = new Border();
        HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center;
        TableCellBorders tableCellborder = new TableCellBorders(border, border, border, border);
        var cell = tableRow.Cells.AddTableCell();
        var thickness = new Telerik.Documents.Primitives.Thickness(5);
        var preferredWidth = skuWidth;
        preferredWidth += desWidth;
        preferredWidth += uomWidth;
        preferredWidth += sQtyWidth;
        preferredWidth += sRateWidth;
        preferredWidth += boQtyWidth;
        // Process notes are printed with their label when present; otherwise a single space is
        // printed.
        var remarkNotesString = !string.IsNullOrEmpty(Invoice.ProcessNotes) ? ("Process Notes: " + Invoice.ProcessNotes) : " ";
        horizontalAlignment = HorizontalAlignment.Left;
        PopulateTotalValueCell(cell = tableRow.Cells.AddTableCell(), thickness, preferredWidth, remarkNotesString, fontFamily, tableCellborder, horizontalAlignment);

        preferredWidth = rateWidth + qtyWidth;
        horizontalAlignment = HorizontalAlignment.Center;
        PopulateTotalValueCell(cell = tableRow.Cells.AddTableCell(), thickness, preferredWidth, "Balance Due", fontFamily, tableCellborder, horizontalAlignment);

        preferredWidth = totalPriceWidth;
        preferredWidth += IsAnyItemTaxable == true ? taxWidth : 0;
        horizontalAlignment = HorizontalAlignment.Right;
        // A negative balance prints as a negative currency value in the current culture's format.
        PopulateTotalValueCell(cell = tableRow.Cells.AddTableCell(), thickness, preferredWidth, Invoice.Balance.ToString("C" + Radius360XGlobal.roundUpDigit), fontFamily, tableCellborder, horizontalAlignment);
        return mainTable;
    }

    /// <summary>
    /// Sets up a 385-wide cell that holds only an empty bold run and a line break.
    /// </summary>
    private static void PopulateCompanyInfoCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness, int colspan, FontFamily fontFamily, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
    {

        cell.Padding = thickness;
        cell.ColumnSpan = colspan;
        cell.PreferredWidth = 385;

        var block1 = cell.Blocks.AddBlock();
        block1.VerticalAlignment = VerticalAlignment.Center;
        block1.HorizontalAlignment = horizontalAlignment;
        var myColor = new Telerik.Windows.Documents.Fixed.Model.ColorSpaces.RgbColor(5, 18, 180);
        block1.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, "");
        block1.InsertLineBreak();


    }

    /// <summary>
    /// Builds the signature cell from Invoice.SignatureBase64: the decoded image at 90 by 50, with
    /// SignaturePrinted (or nothing) on the line below. A null or malformed string makes
    /// Convert.FromBase64String throw. That is logged, and the cell keeps its padding and width but
    /// gets no content.
    /// </summary>
    private void PopulateSignatureCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness, int colspan, FontFamily fontFamily)
    {
        try
        {
            Border Border = new Border();
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            // The width covers the SPrice, amount and tax columns; any of these not built in the
            // current layout adds 0.
            cell.PreferredWidth = sRateWidth + totalPriceWidth + taxWidth;
            byte[] bytes = Convert.FromBase64String(Invoice.SignatureBase64);
            using (MemoryStream stream = new MemoryStream(bytes, true))
            {
                Telerik.Windows.Documents.Fixed.Model.Resources.ImageSource imageSource = new Telerik.Windows.Documents.Fixed.Model.Resources.ImageSource(new MemoryStream(bytes));
                var block = cell.Blocks.AddBlock();
                block.VerticalAlignment = VerticalAlignment.Center;
                block.HorizontalAlignment = HorizontalAlignment.Center;
                block.InsertImage(imageSource, new Telerik.Documents.Primitives.Size(90, 50));
                block.InsertLineBreak();
                block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, SignaturePrinted ?? "");
            }

        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }

    }

    /// <summary>
    /// Maps a column key to its width. SKU and description depend on which optional columns are
    /// shown, the numeric columns are fixed at 90.2, tax is 40, and any other key gets 0.
    /// </summary>
    double GetPreferredWidth(string colName, bool isHeader = false)
    {
        double preferredWidth = 0;
        switch (colName)
        {
            case "sku":
                preferredWidth = GetWidth(colName);
                break;
            case "des":
                preferredWidth = GetWidth(colName);
                break;
            case "qty":
            case "uom":
            case "sqty":
            case "rate":
            case "boqty":
            case "srate":
            case "totalprice":
                preferredWidth = 90.2;
                break;
            case "tax":
                preferredWidth = 40;
                break;
        }
        return preferredWidth;
    }

    /// <summary>
    /// Returns SKU and description widths for each optional-column combination; every combination
    /// keeps a full row near 776. With neither option, 158 + 257 plus four 90.2 columns = 775.8.
    /// With back-order and tax, 98 + 187 + five 90.2 columns + 40 = 776. Any name other than "sku"
    /// gets the description width.
    /// </summary>
    int GetWidth(string colName)
    {
        int widthReturn = 0;

        if (!IsBackOrderQtyVisible && !IsAnyItemTaxable)
            widthReturn = colName == "sku" ? 158 : 257;
        else if (IsBackOrderQtyVisible && IsAnyItemTaxable)
            widthReturn = colName == "sku" ? 98 : 187;
        else if (IsBackOrderQtyVisible)
            widthReturn = colName == "sku" ? 113 : 212;
        else if (IsAnyItemTaxable)
            widthReturn = colName == "sku" ? 143 : 232;

        return widthReturn;
    }

    /// <summary>
    /// Borderless 12-point cell used for item values and the signature-table text; left-aligned
    /// unless the caller passes another alignment.
    /// </summary>
    private static void PopulateHeaderValueCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness, double preferredWidth,
    string txt, FontFamily fontFamily, int colCount = 0, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
    {

        cell.Borders = new TableCellBorders(null, null, null, null);
        cell.Padding = thickness;
        cell.PreferredWidth = preferredWidth;

        var block1 = cell.Blocks.AddBlock();
        block1.HorizontalAlignment = horizontalAlignment;
        block1.TextProperties.FontSize = 12;
        block1.VerticalAlignment = VerticalAlignment.Center;
        block1.InsertText(fontFamily, FontStyles.Normal, FontWeights.Normal, txt);

    }

    /// <summary>
    /// Reads the logo file at LogoPath into a 90 by 50 image. A null path or a missing file throws
    /// inside the inner try and is logged, leaving a bordered 100-wide cell with no image.
    /// </summary>
    private async Task PopulateLogoColumnCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness, int colspan, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
    {
        try
        {
            var border = new Border();
            cell.Borders = new TableCellBorders(border, border, border, border);
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            cell.PreferredWidth = 100;
            try
            {
                byte[] bytes = File.ReadAllBytes(this.LogoPath);

                if (bytes != null)
                {
                    Telerik.Windows.Documents.Fixed.Model.Resources.ImageSource imageSource = new Telerik.Windows.Documents.Fixed.Model.Resources.ImageSource(new MemoryStream(bytes));
                    var block = cell.Blocks.AddBlock();
                    block.VerticalAlignment = VerticalAlignment.Center;
                    block.HorizontalAlignment = horizontalAlignment;
                    block.InsertImage(imageSource, new Telerik.Documents.Primitives.Size(90, 50));
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Writes the distributor's name in bold, the street on the next line, then city, state, zip
    /// and country joined by commas, all in a borderless 484-wide cell.
    /// </summary>
    private void PopulateCompanyAddressCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness, int colspan, FontFamily fontFamily, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
    {
        Border border = null;
        cell.Borders = new TableCellBorders(border);
        cell.Padding = thickness;
        cell.ColumnSpan = colspan;
        cell.PreferredWidth = 484;

        var block1 = cell.Blocks.AddBlock();
        block1.VerticalAlignment = VerticalAlignment.Center;
        block1.HorizontalAlignment = horizontalAlignment;


        // The cell stays empty when DataParameterCalled found no stats row for the logged-in
        // user.
        if (Distributor == null)
            return;
        block1.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, Distributor.name);
        block1.InsertLineBreak();

        block1.InsertText(fontFamily, FontStyles.Normal, FontWeights.Normal, Distributor.street_address);
        block1.InsertLineBreak();

        string companyaddress = "";
        companyaddress += string.IsNullOrEmpty(Distributor.city) ? "" : Distributor.city;
        companyaddress += string.IsNullOrEmpty(Distributor.state) ? "" : ", " + Distributor.state;
        companyaddress += string.IsNullOrEmpty(Distributor.zip) ? "" : ", " + Distributor.zip;
        // City "Springfield", state "IL", an empty zip and country "US" give "Springfield, IL,
        // US".
        companyaddress += string.IsNullOrEmpty(Distributor.country) ? "" : ", " + Distributor.country;
        block1.InsertText(fontFamily, FontStyles.Normal, FontWeights.Normal, companyaddress);




    }

    /// <summary>
    /// Title cell spanning 9 columns, bottom-aligned, centered, 18-point bold.
    /// </summary>
    private static void PopulatePdfTitleCell(TableCell cell, string txt, Telerik.Documents.Primitives.Thickness thickness, FontFamily fontFamily)
    {
        {
            cell.Padding = thickness;
            cell.ColumnSpan = 9;
            var cell2 = cell.Blocks.AddBlock();
            cell2.VerticalAlignment = VerticalAlignment.Bottom;
            cell2.HorizontalAlignment = HorizontalAlignment.Center;
            cell2.TextProperties.FontSize = 18;
            cell2.TextProperties.Font = FontsRepository.Helvetica;
            cell2.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, txt);
        }
    }

    /// <summary>
    /// Fills an address cell with an optional bold customer name, then the bill-to or ship-to
    /// address chosen by isShipAdd, then blank filler lines. Errors are swallowed with no log.
    /// </summary>
    private void PopulateAddressValueCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness, int colspan,
    FontFamily fontFamily, string address, bool isShipAdd, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
    {
        try
        {
            Border border = new Border();
            cell.Borders = new TableCellBorders(border, border, border, border);
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            cell.PreferredWidth = 384;


            var block1 = cell.Blocks.AddBlock();
            block1.VerticalAlignment = VerticalAlignment.Center;
            block1.HorizontalAlignment = horizontalAlignment;
            block1.TextProperties.FontSize = 12;
            var myColor = new Telerik.Windows.Documents.Fixed.Model.ColorSpaces.RgbColor(5, 18, 180);

            // The customer name is printed only when the CUSTOMER_NAME_PRINT option is allowed and
            // the name is non-empty.
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.CUSTOMER_NAME_PRINT) && !string.IsNullOrEmpty(Invoice.CustomerName))
            {
                block1.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, Invoice.CustomerName);
                block1.InsertLineBreak();
            }

            string tempaddress = "";
            tempaddress = (isShipAdd ? Invoice.ShippingAddress : Invoice.BillingAddress) ?? "";

            // Addresses longer than 360 characters are cut to 357 characters plus "...", 360 in
            // all.
            tempaddress = tempaddress.Length > 360 ? tempaddress.Substring(0, 357) + "..." : tempaddress;
            if (!string.IsNullOrEmpty(tempaddress))
            {
                block1.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, tempaddress);
                block1.InsertLineBreak();
            }
            // Adds one filler line for each full 60 characters the address falls short of 360. A
            // 120-character address gets (360 - 120) / 60 = 4 lines, an empty one 6, and a
            // 359-character one 0.
            int tempaddresslength = (360 - tempaddress.Length) / 60;
            for (int i = 0; i < tempaddresslength; i++)
            {
                block1.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, " ");
                block1.InsertLineBreak();
            }
        }
        catch { };
    }

    /// <summary>
    /// Borderless, centered 12-point header label with the width the caller passes.
    /// </summary>
    private static void PopulateHeaderDesCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness, double preferredWidth,
    string txt, FontFamily fontFamily)
    {
        cell.Borders = new TableCellBorders(null, null, null, null);
        cell.Padding = thickness;
        cell.PreferredWidth = preferredWidth;

        var block1 = cell.Blocks.AddBlock();
        block1.TextProperties.FontSize = 12;

        block1.VerticalAlignment = VerticalAlignment.Center;
        block1.HorizontalAlignment = HorizontalAlignment.Center;
        block1.InsertText(fontFamily, FontStyles.Normal, FontWeights.Normal, txt);
    }
    /// <summary>
    /// Bordered, centered bold value cell for the order-info row; no width is set, so the table
    /// layout sizes it.
    /// </summary>
    private static void PopulateInvoiceHeaderValueCell(TableCell cell, string txt, Telerik.Documents.Primitives.Thickness thickness, int colspan, FontFamily fontFamily)
    {

        Border border = new Border();
        cell.Borders = new TableCellBorders(border, border, border, border);
        cell.Padding = thickness;
        cell.ColumnSpan = colspan;


        var block1 = cell.Blocks.AddBlock();
        block1.VerticalAlignment = VerticalAlignment.Center;
        block1.HorizontalAlignment = HorizontalAlignment.Center;
        block1.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, txt);

    }
    /// <summary>
    /// Bordered, 384-wide, top-aligned bold label cell for Bill To and Ship To.
    /// </summary>
    private static void PopulateAddressCell(TableCell cell, string txt, Telerik.Documents.Primitives.Thickness thickness, int colspan,
    FontFamily fontFamily, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
    {
        Border border = new Border();
        cell.Borders = new TableCellBorders(border, border, border, border);
        cell.Padding = thickness;
        cell.ColumnSpan = colspan;
        cell.PreferredWidth = 384;


        var block1 = cell.Blocks.AddBlock();
        block1.VerticalAlignment = VerticalAlignment.Top;
        block1.HorizontalAlignment = horizontalAlignment;
        var myColor = new Telerik.Windows.Documents.Fixed.Model.ColorSpaces.RgbColor(5, 18, 180);
        block1.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, txt);

    }
    /// <summary>
    /// Borderless cell with an empty bold run and a line break; it leads the invoice label and
    /// value rows.
    /// </summary>
    private static void PopulateCompanyAddressBlankCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness, int colspan, FontFamily fontFamily)
    {
        cell.Borders = new TableCellBorders(null, null, null, null);
        cell.Padding = thickness;
        cell.ColumnSpan = colspan;


        var block1 = cell.Blocks.AddBlock();
        block1.VerticalAlignment = VerticalAlignment.Center;
        block1.HorizontalAlignment = HorizontalAlignment.Right;
        var myColor = new Telerik.Windows.Documents.Fixed.Model.ColorSpaces.RgbColor(5, 18, 180);
        block1.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, "");
        block1.InsertLineBreak();


    }


    /// <summary>
    /// Bordered, top-aligned, bold label cell with an explicit width.
    /// </summary>
    private static void PopulateInvoiceHeaderCell(TableCell cell, int width, string txt, Telerik.Documents.Primitives.Thickness thickness, int colspan, FontFamily fontFamily)
    {

        Border border = new Border();
        cell.Borders = new TableCellBorders(border, border, border, border);
        cell.Padding = thickness;
        cell.ColumnSpan = colspan;
        cell.PreferredWidth = width;

        var block1 = cell.Blocks.AddBlock();
        block1.VerticalAlignment = VerticalAlignment.Top;
        block1.HorizontalAlignment = HorizontalAlignment.Center;
        block1.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, txt);

    }

    /// <summary>
    /// Bordered, 95-wide, centered 12-point bold cell for the invoice labels and values.
    /// </summary>
    private static void PopulateInvoiceCell(TableCell cell, string txt, Telerik.Documents.Primitives.Thickness thickness, int colspan, FontFamily fontFamily)
    {

        Border border = new Border();
        cell.Borders = new TableCellBorders(border, border, border, border);
        cell.Padding = thickness;
        cell.ColumnSpan = colspan;
        cell.PreferredWidth = 95;


        var block1 = cell.Blocks.AddBlock();
        block1.VerticalAlignment = VerticalAlignment.Center;
        block1.HorizontalAlignment = HorizontalAlignment.Center;
        block1.TextProperties.FontSize = 12;
        block1.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, txt);

    }
    #endregion

    #region Email PopUp
    /// <summary>
    /// Exports Document again and opens the email popup with the body, title, customer id, a screen
    /// key and the PDF bytes. Failures are logged.
    /// </summary>
    [RelayCommand]
    public virtual async Task EmailPopup()
    {
        try
        {
            PdfFormatProvider pdfFormatProvider = new PdfFormatProvider();
            pdfFormatProvider.ExportSettings.ImageQuality = Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.Export.ImageQuality.High;
            FixedExtensibilityManager.JpegImageConverter = new JpegImageConverter(); //Needed for image support
            this.Bytes = pdfFormatProvider.Export(Document);

            var currentPage = Shell.Current;
            var emailScreenEnum = "";
            // Screen key per app: SFA uses Invoice, RM uses Delivery and LOADER uses Invoices; DSD
            // and any other app pass an empty string.
            switch (App.SelectedApp)
            {
                case AppType.SFA:
                    emailScreenEnum = EnumSFAEmailScreens.Invoice.ToString();
                    break;
                case AppType.RM:
                    emailScreenEnum = EnumRMEmailScreens.Delivery.ToString();
                    break;
                case AppType.LOADER:
                    emailScreenEnum = EnumLoaderEmailScreens.Invoices.ToString();
                    break;
                case AppType.DSD:
                    break;
                default:
                    break;
            }
            // Reads Invoice.CustomerId here, so an invoice must be loaded for the popup to open.
            await currentPage.ShowPopupAsync(new InvoiceEmailPopup(EmailBody, Title, Invoice.CustomerId,null, emailScreenEnum, Bytes));
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    #endregion

    #region Print
    /// <summary>
    /// Exports Document again, wraps the bytes in a stream and sends it to PrintService as
    /// InvoicePdf.pdf when CanPrint is true. When printing is unavailable nothing happens, and any
    /// exception is dropped with no log or alert.
    /// </summary>
    [RelayCommand]
    public async Task Print()
    {
        try
        {
            PdfFormatProvider pdfFormatProvider = new PdfFormatProvider();
            pdfFormatProvider.ExportSettings.ImageQuality = Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.Export.ImageQuality.High;
            FixedExtensibilityManager.JpegImageConverter = new JpegImageConverter(); //Needed for image support
            this.Bytes = pdfFormatProvider.Export(Document);

            #region Print
            Stream iStream = new MemoryStream(this.Bytes);
            PrintService printService = new PrintService();
            if (printService.CanPrint())
            {
                await printService.PrintFile(iStream, "InvoicePdf.pdf");
            }
            #endregion
        }
        catch (Exception _)
        {

        }
    }
    #endregion
    #endregion

}
