/*
 * Builds an invoice-style PDF for one sales order and exposes it to an on-screen PDF viewer, an
 * email popup and a print service. Navigation sets SalesOrderId, and its change handler loads the
 * order, its line items, the distributor and user details and the client option flags into
 * observable properties. Separately, the constructor queues GenerateExportAndViewDocument on the
 * dispatcher, which lays out a RadFixedDocument and exports it into DocumentSource. The layout
 * flows one item table across pages, then stamps the same header blocks (logo, company address,
 * customer addresses, order info, column headings) and footer blocks (totals, signature,
 * powered-by text) at fixed positions on every page. Column widths live in instance fields that
 * the item-row builders set and the heading, total and signature builders read, so item rows must
 * be built before those tables.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using BelraTro.Models;
using BelraTro.PopUpPages;
using BelraTro.ViewModels;
using Telerik.Documents.ImageUtils;
using Telerik.Documents.Primitives;
using Telerik.Maui.Controls.PdfViewer;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.ColorSpaces;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Editing.Tables;
using Telerik.Windows.Documents.Fixed.Model.Fonts;
using Telerik.Windows.Documents.Fixed.Model.Resources;
using Border = Telerik.Windows.Documents.Fixed.Model.Editing.Border;
using HorizontalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.HorizontalAlignment;
using VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment;
using ImageSource = Telerik.Windows.Documents.Fixed.Model.Resources.ImageSource;
using Size = Telerik.Documents.Primitives.Size;
using Thickness = Telerik.Documents.Primitives.Thickness;
using FontStyles = Telerik.Documents.Core.Fonts.FontStyles;
using FontWeights = Telerik.Documents.Core.Fonts.FontWeights;

namespace BelraTro;

[QueryProperty("SalesOrderId", "SalesOrderId")]
internal partial class PreInvoicePdfViewModel : BBaseViewModel
{
    /// <summary>
    /// Filled from the "SalesOrderId" navigation query parameter through the QueryProperty
    /// attribute; the generated change hook passes each new value to DataParameterCalled.
    /// </summary>
    [ObservableProperty]
    private string salesOrderId;
    /// <summary>
    /// Handed unchanged to InvoiceEmailPopup as the body text when EmailPopup runs.
    /// </summary>
    [ObservableProperty]
    private string emailBody;
    /// <summary>
    /// Order header loaded by DataParameterCalled. The table builders read its fields directly, so
    /// it must be non-null before GenerateSalesOrderPdfDocument runs.
    /// </summary>
    [ObservableProperty]
    private SalesOrderPdf preInvoiceOrder;
    /// <summary>
    /// Line items for the order. The non-family layout rewrites each item's UOMName, Quantity, Rate
    /// and BackOrderQty on these same objects while building rows.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<SalesOrderInvoice> orderItems;
    [ObservableProperty]
    private string emailBtnText;
    /// <summary>
    /// Comma-joined distributor address built in DataParameterCalled; the company block in the PDF
    /// builds its own text from Distributor.
    /// </summary>
    [ObservableProperty]
    private string clientAddress;
    [ObservableProperty]
    private string printBtnText;
    [ObservableProperty]
    private byte[] byteArray;
    /// <summary>
    /// Stats record for the logged-in user, looked up by user GUID; PopulateCompanyAddressCell
    /// reads its name and address fields.
    /// </summary>
    [ObservableProperty]
    private r360stats distributor;
    /// <summary>
    /// Starts with "User: " when a user record is found; a non-empty value is enough to make the
    /// signature block print on every page.
    /// </summary>
    [ObservableProperty]
    private string userdetail;
    /// <summary>
    /// In the non-family layout this adds a back-order column to rows, headings and totals, and it
    /// also changes the sku and description widths picked by GetWidth.
    /// </summary>
    [ObservableProperty]
    private bool isBackOrderQtyVisible;
    /// <summary>
    /// Ends up true only when the order has a TaxItemId, at least one item is taxable and the
    /// IS_ALLOW_SALES_TAX option is on. It adds the tax column, the synthetic tax rows and the
    /// sales-tax total block.
    /// </summary>
    [ObservableProperty]
    private bool isAnyItemTaxable;
    /// <summary>
    /// Controls whether the order's rep notes are printed in the signature block.
    /// </summary>
    [ObservableProperty]
    private bool isRepNotesPrint;
    /// <summary>
    /// Printed in bold under the signature image; null prints as empty text.
    /// </summary>
    [ObservableProperty]
    private string signaturePrinted;
    [ObservableProperty]
    private string billToAddress;
    [ObservableProperty]
    private string shipToAddress;
    /// <summary>
    /// Chooses the case-and-bottle layout (SQty and SPrice columns, no UOM, back-order or tax
    /// columns) and switches the Quantity and Rate heading texts.
    /// </summary>
    [ObservableProperty]
    private bool isEnableFamilyAutomataion;
    /// <summary>
    /// Exported bytes of Document that the viewer displays; set only after a successful export.
    /// </summary>
    [ObservableProperty]
    private DocumentSource documentSource;
    /// <summary>
    /// Kept after generation so EmailPopup and Print can export the same layout again without
    /// rebuilding it.
    /// </summary>
    [ObservableProperty]
    private RadFixedDocument document;
    /// <summary>
    /// Most recent export produced by EmailPopup or Print.
    /// </summary>
    [ObservableProperty]
    private byte[] bytes;
    /// <summary>
    /// File path read by PopulateLogoColumnCell on every page.
    /// </summary>
    [ObservableProperty]
    private string logoPath;
    /// <summary>
    /// This and the following string fields with default values are the fixed label texts printed
    /// in heading and label cells.
    /// </summary>
    [ObservableProperty]
    private string billTo = "Bill To";
    [ObservableProperty]
    private string shipTo = "Ship To";
    [ObservableProperty]
    private string pONo = "P.O.No.";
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
    /// Has no default; DataParameterCalled sets it to "CQty" or "Quantity" depending on family
    /// automation.
    /// </summary>
    [ObservableProperty]
    private string quantity;
    [ObservableProperty]
    private string sQuantity = "SQty";
    [ObservableProperty]
    private string sONo = "S.O.No.";
    /// <summary>
    /// Label printed above the reference value in the company block.
    /// </summary>
    [ObservableProperty]
    private string referenceNumber = "Invoice#";
    /// <summary>
    /// Sum of item quantities, each rounded to 2 digits before adding, e.g. 1.234 and 2.5 give 1.23
    /// + 2.5 = 3.73.
    /// </summary>
    [ObservableProperty]
    private double totalQuantity;
    /// <summary>
    /// Sum of the synthetic tax rows' rates, each rounded to roundUpDigit, printed with a "%"
    /// suffix in the sales-tax total block.
    /// </summary>
    [ObservableProperty]
    private double totalTaxRate;
    [ObservableProperty]
    private double totalTaxAmount;
    /// <summary>
    /// Accumulated only in the family layout and printed under the SQty column.
    /// </summary>
    [ObservableProperty]
    private double totalSQty;
    /// <summary>
    /// Accumulated only in the non-family layout, after the unit-of-measure conversion, and printed
    /// when the back-order column is visible.
    /// </summary>
    [ObservableProperty]
    private double totalBOQuantity;
    [ObservableProperty]
    private string bOQuantity = "BO Qty";
    /// <summary>
    /// Has no default; DataParameterCalled sets it to "CPrice" or "Rate".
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
    /// <summary>
    /// Printed large and bold at the top right of the company address block.
    /// </summary>
    [ObservableProperty]
    private string pdfTitle = "Invoice";

    /// <summary>
    /// Column widths in points shared by the builders. GetSalesOrderItemsRow and
    /// GetSalesOrderItemsRowWithCaseNBottle set them from GetPreferredWidth; the heading, total,
    /// sales-tax and signature tables read them so their cells line up with the item columns.
    /// Widths the chosen layout never sets stay 0.
    /// </summary>
    double skuWidth;
    double desWidth;
    double uomWidth;
    double qtyWidth;
    /// <summary>
    /// Set only by the family layout row builder.
    /// </summary>
    double sQtyWidth;
    /// <summary>
    /// Set only when the back-order column is visible in the non-family layout.
    /// </summary>
    double boQtyWidth;
    double rateWidth;
    double sRateWidth;
    double totalPriceWidth;
    /// <summary>
    /// Set only when the tax column is shown in the non-family layout.
    /// </summary>
    double taxWidth;

    /// <summary>
    /// Queues PDF generation on the UI dispatcher rather than doing it inline; the busy flag is
    /// raised first and is cleared only after a successful export.
    /// </summary>
    public PreInvoicePdfViewModel()
    {
        Application.Current.Dispatcher.Dispatch
        (
            async () =>
            {
                IsActivityInProgres = true;
                // Generation starts after this 200 ms pause and reads OrderItems, PreInvoiceOrder
                // and the flags that DataParameterCalled sets, so that handler has to have run by
                // then.
                await Task.Delay(200);
                await GenerateExportAndViewDocument();
            }
        );
    }

    /// <summary>
    /// Generated hook for SalesOrderId; it runs on every change, including the assignment made by
    /// navigation.
    /// </summary>
    partial void OnSalesOrderIdChanged(string value)
    {
        DataParameterCalled(value);
    }

    /// <summary>
    /// Navigates one level back in the Shell navigation stack.
    /// </summary>
    [RelayCommand]
    internal async Task BackButton(string sText)
    {
        await Shell.Current.GoToAsync("..");
    }

    /// <summary>
    /// Replaces the default "Bill To" label with the text "BillTo".
    /// </summary>
    void SetPdfDynamicText()
    {
        BillTo = "BillTo";
    }

    /// <summary>
    /// Loads everything the layout needs for one order into properties. An exception is logged and
    /// not rethrown, so whatever was assigned before the failure stays in place.
    /// </summary>
    public void DataParameterCalled(string salesOrderId)
    {
        try
        {
            IsEnableFamilyAutomataion = Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION);
            // Family automation swaps the quantity and rate headings to "CQty" and "CPrice";
            // otherwise "Quantity" and "Rate" are used.
            Quantity = IsEnableFamilyAutomataion ? "CQty" : "Quantity";
            Rate = IsEnableFamilyAutomataion ? "CPrice" : "Rate";

            // An empty SOPDF_HEADER_TXT option falls back to "Sales Order", so the page title
            // becomes "Sales Order for " followed by the customer name.
            string title = Radius360XGlobal.GetClientOptionData(ClientOptionEnum.SOPDF_HEADER_TXT).ToString();
            if (string.IsNullOrEmpty(title))
            {
                title = "Sales Order";
            }

            // With an empty id nothing is loaded and every property keeps its current value.
            if (!string.IsNullOrEmpty(salesOrderId))
            {
                PreInvoiceOrder = objRadius360XQuery.GetPreInvoiceOrderPdf(salesOrderId);
                // When no order is found the remaining details are skipped and the title is left
                // unchanged.
                if (PreInvoiceOrder != null)
                {
                    Title = title + " for " + PreInvoiceOrder?.CustomerName?.ToString();
                    Distributor = new r360stats();
                    // FirstOrDefault yields null when the user has no stats record; the company
                    // address and user details are then skipped.
                    Distributor = MainLib.r360statsDB.GetItemsFromIdOfField("userguid", Radius360XGlobal.GetLoginUserGUID()).FirstOrDefault();
                    if (Distributor != null)
                    {
                        if (Distributor != null)
                        {
                            // Parts are joined with ", " and empty ones are skipped, e.g. name "N"
                            // and city "C" with everything else empty give "N, C".
                            ClientAddress = "";
                            ClientAddress = ClientAddress + (string.IsNullOrEmpty(Distributor.name) ? "" : Distributor.name);
                            ClientAddress = ClientAddress + (string.IsNullOrEmpty(Distributor.street_address) ? "" : ", " + Distributor.street_address);
                            ClientAddress = ClientAddress + (string.IsNullOrEmpty(Distributor.city) ? "" : ", " + Distributor.city);
                            ClientAddress = ClientAddress + (string.IsNullOrEmpty(Distributor.state) ? "" : ", " + Distributor.state);
                            ClientAddress = ClientAddress + (string.IsNullOrEmpty(Distributor.zip) ? "" : ", " + Distributor.zip);
                            ClientAddress = ClientAddress + (string.IsNullOrEmpty(Distributor.country) ? "" : ", " + Distributor.country);
                        }

                        var _user = MainLib.UsersDB.GetItem(Distributor.userguid);
                        if (_user != null)
                        {
                            // Appends the user's LastName when FName is non-empty, then the email
                            // and phone, each prefixed with ", " and skipped when empty.
                            Userdetail = "User: ";
                            Userdetail = Userdetail + (string.IsNullOrEmpty(_user.FName) ? "" : _user.LastName);
                            Userdetail = Userdetail + (string.IsNullOrEmpty(_user.Email) ? "" : ", " + _user.Email);
                            Userdetail = Userdetail + (string.IsNullOrEmpty(_user.PhoneNumber) ? "" : ", " + _user.PhoneNumber);
                        }
                    }
                    ShipToAddress = PreInvoiceOrder.ShippingAddress;
                    BillToAddress = PreInvoiceOrder.BillingAddress;

                    // Items are fetched by the loaded order's own SalesOrderId rather than by the
                    // navigation parameter.
                    OrderItems = new ObservableCollection<SalesOrderInvoice>(objRadius360XQuery.GetPreInvoicesItemPdf(PreInvoiceOrder.SalesOrderId));

                    // Taxable is set only when the order carries a tax item and at least one line
                    // is flagged taxable; the client option check below can still turn it off.
                    if (!string.IsNullOrEmpty(PreInvoiceOrder.TaxItemId))
                    {
                        if (OrderItems.Any(x => x.IsTaxable))
                        {
                            IsAnyItemTaxable = true;
                        }
                    }
                    // Path of the logo image file, read later on every page.
                    LogoPath = objRadius360XQuery.GetLogoPath();
                    IsBackOrderQtyVisible = Radius360XGlobal.IsAllow(ClientOptionEnum.BACK_ORDER_QTY_VISIBLE);
                    // A taxable order still hides all tax output when the IS_ALLOW_SALES_TAX
                    // option is off.
                    if (IsAnyItemTaxable)
                    {
                        IsAnyItemTaxable = Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_SALES_TAX);
                    }

                    IsRepNotesPrint = Radius360XGlobal.IsAllow(ClientOptionEnum.REP_NOTES);
                }
            }
        }
        catch (Exception ex)
        {
            // Logs with the declaring type and method name found through reflection.
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }
    /// <summary>
    /// Builds the document, exports it at high image quality and hands the bytes to the viewer. On
    /// an exception the message is shown in an alert and IsActivityInProgres stays true.
    /// </summary>
    private async Task GenerateExportAndViewDocument()
    {
        try
        {
            this.Document = await GenerateSalesOrderPdfDocument();

            PdfFormatProvider pdfProvider = new PdfFormatProvider();
            pdfProvider.ExportSettings.ImageQuality = Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.Export.ImageQuality.High;
            // Registers a JPEG converter on the library-wide extensibility manager before
            // exporting; EmailPopup and Print repeat this before their own exports.
            Telerik.Windows.Documents.Extensibility.FixedExtensibilityManager.JpegImageConverter = new JpegImageConverter();
            this.DocumentSource = pdfProvider.Export(this.Document);
            IsActivityInProgres = false;
        }
        catch (Exception ex)
        {
            await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
        }
    }
    /// <summary>
    /// Lays out the whole order and always returns the document: exceptions are shown as alerts,
    /// and whatever was built before the failure is still returned.
    /// </summary>
    private async Task<RadFixedDocument> GenerateSalesOrderPdfDocument()
    {
        RadFixedDocument document = new RadFixedDocument();
        try
        {
            using (RadFixedDocumentEditor editor = new RadFixedDocumentEditor(document))
            {
                // Margins are left 20, top 400, right 20, bottom 200. The item table flows only
                // inside them, leaving the top 400 points for the header blocks drawn at y 15 to
                // 380 and the bottom 200 for the tax total, total, signature and powered-by text
                // drawn at y 885 to 1020.
                editor.SectionProperties.PageMargins = new Thickness(20, 400, 20, 200);
                try
                {
                    Table mainTable = new Table();

                    // The flowing item table has no outer borders and sizes its columns
                    // automatically from the preferred widths set on each cell.
                    mainTable.Borders = new TableBorders(null);
                    mainTable.LayoutType = TableLayoutType.AutoFit;
                    #region Item
                    // Family layout: quantities and SQty are totalled as they are, with no
                    // unit-of-measure conversion.
                    if (IsEnableFamilyAutomataion)
                    {
                        foreach (var x in OrderItems)
                        {
                            // Each value is rounded to 2 digits before it is added, so the total
                            // matches the sum of the rounded figures.
                            TotalQuantity += Math.Round(x.Quantity, 2);
                            TotalSQty += Math.Round(x.SQty, 2);

                            mainTable = await GetSalesOrderItemTableWithCaseNBottle(x, mainTable, true);
                        }
                    }
                    else
                    {
                        foreach (var x in OrderItems)
                        {
                            // When a unit-of-measure record exists, quantity and back order are
                            // divided by its Ratio and the rate is multiplied by it, leaving the
                            // line amount unchanged. Example: 24 at 1.50 with ratio 12 becomes 2
                            // at 18.00, still 36.00 in total; a back order of 6 becomes 0.5.
                            var unitOfMeasureList = objRadius360XQuery.GetUnitOfMeasureByItemId(x.ItemId, x.UnitOfMeasureId);
                            if (unitOfMeasureList.Any())
                            {
                                x.UOMName = unitOfMeasureList.FirstOrDefault().UnitName;
                                var ratio = unitOfMeasureList.FirstOrDefault().Ratio;
                                x.Quantity = x.Quantity / ratio;
                                x.Rate = x.Rate * ratio;
                                x.BackOrderQty = x.BackOrderQty / ratio;
                            }

                            TotalQuantity += Math.Round(x.Quantity, 2);
                            TotalBOQuantity += Math.Round(x.BackOrderQty, 2);

                            // Passing true makes the rate print as currency rather than as a
                            // percentage.
                            mainTable = await GetSalesOrderItemTable(x, mainTable, true);
                        }
                    }
                    #endregion
                    #region tax
                    // Tax rows are appended to the same item table, after all item rows.
                    if (IsAnyItemTaxable)
                    {
                        var taxItem = objRadius360XQuery.GetSalesTax(PreInvoiceOrder.TaxItemId);
                        // The tax type comes from the first sales tax record; it is null when none
                        // is found.
                        string itemType = taxItem?.FirstOrDefault()?.Type;
                        var taxItemDetail = objRadius360XQuery.GetSalesTaxGroup(PreInvoiceOrder.TaxItemId, true, itemType);

                        // Tax rows are added only when the tax group has details and the order
                        // itself has tax detail records.
                        if (taxItemDetail != null && taxItemDetail.Count > 0)
                        {
                            var taxDetails = objRadius360XQuery.GetTaxDetailsBySalesOrderId(PreInvoiceOrder.SalesOrderId, 0, true).ToList();
                            if (taxDetails.Any())
                            {
                                foreach (var detail in taxItemDetail)
                                {
                                    // Builds one synthetic row per tax group detail: blank name,
                                    // UOM and tax cells, zero quantities, the detail's name as the
                                    // description and its rate in the rate column.
                                    var item = new SalesOrderInvoice();
                                    item.Name = "";
                                    item.Description = detail.Name;
                                    item.UOMName = "";
                                    item.Quantity = 0;
                                    item.BackOrderQty = 0;
                                    item.Rate = detail.Rate;
                                    item.SalesTax = "";
                                    // The amount is the sum of TaxAmount over the order's tax
                                    // detail records at this detail's rate.
                                    item.Amount = objRadius360XQuery.GetTaxDetailsBySalesOrderId(PreInvoiceOrder.SalesOrderId, detail.Rate).Sum(x => x.TaxAmount);
                                    TotalTaxRate += Math.Round(item.Rate, Radius360XGlobal.roundUpDigit);
                                    TotalTaxAmount += Math.Round(item.Amount, Radius360XGlobal.roundUpDigit);

                                    // Called without the flag, so the rate prints as a percentage,
                                    // e.g. 8.25 becomes "8.25%".
                                    mainTable = await GetSalesOrderItemTable(item, mainTable);
                                }
                            }
                        }
                    }
                    #endregion
                    // The table is flowed across as many pages as it needs; those pages only exist
                    // after this call, which is why the per-page drawing loop comes after it.
                    editor.InsertTable(mainTable);

                    // Every page the table produced gets the same header and footer, totals and
                    // signature included, drawn at absolute positions with FixedContentEditor.
                    foreach (var page in editor.Document.Pages)
                    {
                        Block block = new Block();
                        block.Measure();
                        FixedContentEditor bottomConentEditor = new FixedContentEditor(page);
                        block = new Block();
                        // Light gray 12-point powered-by text drawn near the bottom of each page
                        // at (250, 1020).
                        block.GraphicProperties.FillColor = new RgbColor(194, 195, 201);
                        block.TextProperties.FontSize = 12;
                        block.InsertText(Radius360XGlobal.Poweredby);
                        block.Measure();
                        FixedContentEditor context = new FixedContentEditor(page);
                        context.Position.Translate(250, 1020);
                        context.DrawBlock(block);

                        // The logo table is rebuilt for each page, so the logo file is read once
                        // per page; it is drawn at (10, 15).
                        var _logo = await GetCompanyLogoTable();
                        FixedContentEditor logoContext = new FixedContentEditor(page);
                        logoContext.Position.Translate(10, 15);
                        logoContext.DrawTable(_logo);

                        //Company Address
                        var _table = GetComapnyAddressTable();
                        _table.LayoutType = TableLayoutType.AutoFit;
                        FixedContentEditor _contentEditor = new FixedContentEditor(page);
                        // Each header table is measured against a 600 by 120 area before it is
                        // drawn.
                        _table.Measure(new Size(600, 120));
                        // The company address block sits at y 120, below the logo.
                        _contentEditor.Position.Translate(20, 120);
                        _contentEditor.DrawTable(_table);
                        _contentEditor.DrawText(" ");

                        // Customer Address
                        _table = GetCustomerAddressTable();
                        _table.LayoutType = TableLayoutType.AutoFit;
                        FixedContentEditor _cutomerContentEditor = new FixedContentEditor(page);
                        _table.Measure(new Size(600, 120));
                        // The bill-to and ship-to block is drawn at y 210.
                        _cutomerContentEditor.Position.Translate(20, 210);
                        _cutomerContentEditor.DrawTable(_table);
                        _cutomerContentEditor.DrawText(" ");

                        // Order info
                        _table = GetOrderInfoTable();
                        _table.LayoutType = TableLayoutType.AutoFit;
                        FixedContentEditor _orderInfo = new FixedContentEditor(page);
                        _table.Measure(new Size(600, 120));
                        // The order info row of S.O., P.O., terms, rep, ship date and ship via is
                        // drawn at y 330.
                        _orderInfo.Position.Translate(20, 330);
                        _orderInfo.DrawTable(_table);
                        _orderInfo.DrawText(" ");


                        // Items Header
                        _table = GetItemHeaderTextTable();
                        _table.LayoutType = TableLayoutType.AutoFit;
                        FixedContentEditor _itemsHeader = new FixedContentEditor(page);
                        _table.Measure(new Size(600, 120));
                        // Column headings go at y 380, just above the 400-point top margin where
                        // the item table starts; their widths come from the fields set while the
                        // item rows were built.
                        _itemsHeader.Position.Translate(20, 380);
                        _itemsHeader.DrawTable(_table);

                        // The signature block is drawn only when there is a signature image or
                        // user details to show.
                        if (!string.IsNullOrEmpty(PreInvoiceOrder.SignatureBase64) || !string.IsNullOrEmpty(Userdetail))
                        {
                            //Signature and Company Info
                            _table = GetSignatureWithCompanyInfoTable();
                            _table.LayoutType = TableLayoutType.AutoFit;
                            FixedContentEditor _signatureAndCompInfo = new FixedContentEditor(page);
                            _signatureAndCompInfo.Position.Translate(20, 935);
                            _signatureAndCompInfo.DrawTable(_table);
                        }

                        if (IsAnyItemTaxable)
                        {
                            //sales tax total
                            _table = GetSalesTaxTotalTable();
                            _table.LayoutType = TableLayoutType.AutoFit;
                            FixedContentEditor _salesTaxTblCustEditor = new FixedContentEditor(page);
                            // The sales-tax total row sits at y 885, directly above the order
                            // total at y 910.
                            _salesTaxTblCustEditor.Position.Translate(20, 885);
                            _salesTaxTblCustEditor.DrawTable(_table);
                        }

                        //Total
                        _table = GetTotalTable();
                        _table.LayoutType = TableLayoutType.AutoFit;
                        FixedContentEditor _totalTblCustEditor = new FixedContentEditor(page);
                        // The order total row is drawn on every page, not only the last.
                        _totalTblCustEditor.Position.Translate(20, 910);
                        _totalTblCustEditor.DrawTable(_table);
                    }
                }
                catch (Exception ex)
                {
                    // An error inside the editor is shown as an alert, and the partly built
                    // document is still returned below.
                    await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
                }
            }
        }
        catch (Exception ex)
        {
            await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
        }

        return document;
    }
    /// <summary>
    /// Appends one row to the given table and returns that same table; the work runs synchronously.
    /// </summary>
    public async Task<Table> GetSalesOrderItemTable(SalesOrderInvoice sOrderItem, Table table, bool isTaxableItem = false)
    {
        GetSalesOrderItemsRow(sOrderItem, table, isTaxableItem);

        return table;
    }

    /// <summary>
    /// Writes one non-family row in the order item, description, UOM, quantity, optional back
    /// order, rate, amount, optional tax. Each call also records the column widths in the shared
    /// fields. Errors are logged, so a row can be left with fewer cells.
    /// </summary>
    private void GetSalesOrderItemsRow(SalesOrderInvoice sOrderItem, Table table, bool isTaxableItem)
    {
        try
        {
            TableRow row = table.Rows.AddTableRow();
            var halign = HorizontalAlignment.Right;
            table.DefaultCellProperties.Padding = new Thickness(10, 0, 10, 0);
            var fontFam = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
            TableCell cell = row.Cells.AddTableCell();
            Thickness PHcellThickness = new Thickness(5, 10, 5, 5);
            skuWidth = GetPreferredWidth("sku");
            PopulateHeaderValueCell(cell, PHcellThickness, skuWidth, sOrderItem.Name, fontFam);

            cell = row.Cells.AddTableCell();
            desWidth = GetPreferredWidth("des");
            PopulateHeaderValueCell(cell, PHcellThickness, desWidth, sOrderItem.Description, fontFam, 0,HorizontalAlignment.Left);

            cell = row.Cells.AddTableCell();
            uomWidth = GetPreferredWidth("uom");
            PopulateHeaderValueCell(cell, PHcellThickness, uomWidth, sOrderItem.UOMName ?? "", fontFam);

            cell = row.Cells.AddTableCell();
            qtyWidth = GetPreferredWidth("qty");
            // Formatted with roundUpDigit decimals and group separators, e.g. with 2 digits 1234.5
            // prints as "1,234.50" under an en-US culture.
            PopulateHeaderValueCell(cell, PHcellThickness, qtyWidth, sOrderItem.Quantity.ToString($"N{Radius360XGlobal.roundUpDigit}"), fontFam, 0, halign);

            if (IsBackOrderQtyVisible)
            {
                cell = row.Cells.AddTableCell();
                boQtyWidth = GetPreferredWidth("boqty");
                PopulateHeaderValueCell(cell, PHcellThickness, boQtyWidth, sOrderItem.BackOrderQty.ToString($"N{Radius360XGlobal.roundUpDigit}"), fontFam, 0, halign);
            }

            cell = row.Cells.AddTableCell();
            rateWidth = GetPreferredWidth("rate");
            // Item rows print the rate as currency, e.g. 18 as "$18.00" under en-US with 2 digits;
            // tax rows print the raw number followed by "%".
            var txtrate = isTaxableItem ? sOrderItem.Rate.ToString($"C{Radius360XGlobal.roundUpDigit}") : sOrderItem.Rate.ToString() + "%";
            PopulateHeaderValueCell(cell, PHcellThickness, rateWidth, txtrate, fontFam, 0, halign);
            cell = row.Cells.AddTableCell();

            totalPriceWidth = GetPreferredWidth("totalprice");
            PopulateHeaderValueCell(cell, PHcellThickness, totalPriceWidth, sOrderItem.Amount.ToString($"C{Radius360XGlobal.roundUpDigit}"), fontFam, 0, halign);

            if (IsAnyItemTaxable)
            {
                cell = row.Cells.AddTableCell();

                taxWidth = GetPreferredWidth("tax");
                // The tax cell shows the item's SalesTax text; synthetic tax rows set it to an
                // empty string.
                PopulateHeaderValueCell(cell, PHcellThickness, taxWidth, sOrderItem.SalesTax, fontFam, 0, halign);
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Appends one family-layout row to the given table and returns that same table; the work runs
    /// synchronously.
    /// </summary>
    public async Task<Table> GetSalesOrderItemTableWithCaseNBottle(SalesOrderInvoice sOrderItem, Table table, bool isTaxableItem = false)
    {
        GetSalesOrderItemsRowWithCaseNBottle(sOrderItem, table, isTaxableItem);

        return table;
    }

    /// <summary>
    /// Writes one family-layout row in the order item, description, quantity, SQty, rate, SPrice,
    /// amount; it has no UOM, back-order or tax cells whatever the flags are. Errors are logged and
    /// can leave the row short.
    /// </summary>
    private void GetSalesOrderItemsRowWithCaseNBottle(SalesOrderInvoice sOrderItem, Table table, bool isTaxableItem)
    {
        try
        {
            TableRow row = table.Rows.AddTableRow();
            var halign = HorizontalAlignment.Right;
            table.DefaultCellProperties.Padding = new Thickness(10, 0, 10, 0);
            var fontFam = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
            TableCell cell = row.Cells.AddTableCell();
            Thickness PHcellThickness = new Thickness(5, 10, 5, 5);
            skuWidth = GetPreferredWidth("sku");
            PopulateHeaderValueCell(cell, PHcellThickness, skuWidth, sOrderItem.Name, fontFam);

            cell = row.Cells.AddTableCell();
            desWidth = GetPreferredWidth("des");
            PopulateHeaderValueCell(cell, PHcellThickness, desWidth, sOrderItem.Description, fontFam, 0, HorizontalAlignment.Left);

            cell = row.Cells.AddTableCell();
            qtyWidth = GetPreferredWidth("qty");
            PopulateHeaderValueCell(cell, PHcellThickness, qtyWidth, sOrderItem.Quantity.ToString($"N{Radius360XGlobal.roundUpDigit}"), fontFam, 0, halign);

            cell = row.Cells.AddTableCell();
            sQtyWidth = GetPreferredWidth("sqty");
            PopulateHeaderValueCell(cell, PHcellThickness, sQtyWidth, sOrderItem.SQty.ToString($"N{Radius360XGlobal.roundUpDigit}"), fontFam, 0, halign);

            cell = row.Cells.AddTableCell();
            rateWidth = GetPreferredWidth("rate");
            PopulateHeaderValueCell(cell, PHcellThickness, rateWidth, sOrderItem.Rate.ToString($"C{Radius360XGlobal.roundUpDigit}"), fontFam, 0, halign);

            cell = row.Cells.AddTableCell();
            sRateWidth = GetPreferredWidth("srate");
            PopulateHeaderValueCell(cell, PHcellThickness, rateWidth, sOrderItem.SPrice.ToString($"C{Radius360XGlobal.roundUpDigit}"), fontFam, 0, halign);

            cell = row.Cells.AddTableCell();
            totalPriceWidth = GetPreferredWidth("totalprice");
            PopulateHeaderValueCell(cell, PHcellThickness, totalPriceWidth, sOrderItem.Amount.ToString($"C{Radius360XGlobal.roundUpDigit}"), fontFam, 0, halign);
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// One borderless auto-fit table with a single cell that holds the logo image.
    /// </summary>
    public async Task<Table> GetCompanyLogoTable()
    {
        Table table = new Table();
        table.Borders = new TableBorders(null);
        table.DefaultCellProperties.Borders = new TableCellBorders(null, null, null, null);
        table.LayoutType = TableLayoutType.AutoFit;
        table.DefaultCellProperties.Padding = new Thickness(10, 0, 5, 0);
        var row = table.Rows.AddTableRow();
        var cell = row.Cells.AddTableCell();
        var fontFam = new Telerik.Documents.Core.Fonts.FontFamily("Jokerman");
        var colSpan = 1;

        await PopulateLogoColumnCell(cell, new Thickness(0), colSpan, HorizontalAlignment.Center);

        return table;
    }

    /// <summary>
    /// Builds the company block: distributor name and address with the PDF title beside it, then
    /// labelled date and reference cells underneath.
    /// </summary>
    public Table GetComapnyAddressTable()
    {
        Table table = new Table();
        var bgcolor = new RgbColor(255, 255, 255);

        table.DefaultCellProperties.Background = bgcolor;
        table.LayoutType = TableLayoutType.AutoFit;
        table.DefaultCellProperties.Padding = new Thickness(10, 0, 10, 0);

        // This first row gets no cells, so the content starts on the second row.
        var row = table.Rows.AddTableRow();
        int colSpan = 1;

        #region  UserInfo
        var fontFam = new Telerik.Documents.Core.Fonts.FontFamily("Arial");

        var rowNo1 = table.Rows.AddTableRow();
        colSpan = 5;
        TableCell cell = rowNo1.Cells.AddTableCell();
        Thickness cellThickness = new Thickness(5, 0, 5, 0);
        PopulateCompanyAddressCell(cell, cellThickness, colSpan, fontFam);
         cell = rowNo1.Cells.AddTableCell();
        // The title cell spans 6 columns and sits to the right of the company address cell, which
        // spans 5.
        PopulatePdfTitleCell(cell, this.PdfTitle, cellThickness, fontFam);

        colSpan = 5;
        var rowNo2 = table.Rows.AddTableRow();
        cell = rowNo2.Cells.AddTableCell();
        PopulateCompanyAddressBlankCell(cell, cellThickness, colSpan, fontFam);

        // The date and reference rows use thinner vertical padding than the address row above
        // them.
        cellThickness = new Thickness(5, 1, 5, 1);
        colSpan = 3;

        cell = rowNo2.Cells.AddTableCell();
        PopulateInvoiceCell(cell, Date, cellThickness, colSpan, fontFam);
        cell = rowNo2.Cells.AddTableCell();
        PopulateInvoiceCell(cell, ReferenceNumber, cellThickness, colSpan, fontFam);

        var rowNo3 = table.Rows.AddTableRow();
        colSpan = 5;
        cell = rowNo3.Cells.AddTableCell();
        PopulateCompanyAddressBlankCell(cell, cellThickness, colSpan, fontFam);

        colSpan = 3;
        cell = rowNo3.Cells.AddTableCell();
        // The order date prints under the Date label, in the same column.
        PopulateInvoiceCell(cell, PreInvoiceOrder.Date, cellThickness, colSpan, fontFam);

        cell = rowNo3.Cells.AddTableCell();
        // An order without a reference number prints "Pending" in its place.
        var refNo = string.IsNullOrEmpty(PreInvoiceOrder.ReferenceNumber) ? "Pending" : PreInvoiceOrder.ReferenceNumber;
        PopulateInvoiceCell(cell, refNo, cellThickness, colSpan, fontFam);
        #endregion

        return table;
    }
    /// <summary>
    /// Builds the bill-to and ship-to block: an empty first row, a row of bordered labels and a row
    /// of address values, with two four-space spacer cells between the two columns.
    /// </summary>
    public Table GetCustomerAddressTable()
    {
        Table table = new Table { Borders = new TableBorders(null), DefaultCellProperties = { Borders = new TableCellBorders(null, null, null, null), Padding = new Thickness(0) } };

        var fontFam = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
        var rowNo1 = table.Rows.AddTableRow();
        int colSpan = 1;
        Thickness cellThickness = new Thickness(5, 2, 5, 2);
        TableRow row = table.Rows.AddTableRow();
        TableCell cell = row.Cells.AddTableCell();
        PopulateAddressCell(cell, BillTo, cellThickness, colSpan, fontFam);

        cell = row.Cells.AddTableCell();
        // The spacer cells hold four spaces each and separate the bill-to and ship-to columns.
        cell.Blocks.AddBlock().InsertText("    ");

        cell = row.Cells.AddTableCell();
        cell.Blocks.AddBlock().InsertText("    ");

        cell = row.Cells.AddTableCell();
        PopulateAddressCell(cell, ShipTo, cellThickness, colSpan, fontFam);


        var rowNo2 = table.Rows.AddTableRow();

        cell = rowNo2.Cells.AddTableCell();
        // Fills the bill-to side; the false flag selects the billing address.
        PopulateAddressValueCell(cell, cellThickness, colSpan, fontFam, BillToAddress, false);

        cell = rowNo2.Cells.AddTableCell();
        cell.Blocks.AddBlock().InsertText("    ");

        cell = rowNo2.Cells.AddTableCell();
        cell.Blocks.AddBlock().InsertText("    ");

        cell = rowNo2.Cells.AddTableCell();
        // The true flag makes the cell print the order's shipping address.
        PopulateAddressValueCell(cell, cellThickness, colSpan, fontFam, ShipToAddress, true);

        return table;
    }

    /// <summary>
    /// Builds the bordered order info row of six headings and their values. The preferred widths
    /// 129, 129, 129, 130, 130, 129 add up to 776, matching the total width of the non-family item
    /// columns.
    /// </summary>
    public Table GetOrderInfoTable()
    {
        Table table = new Table();

        var bgcolor = new RgbColor(200, 235, 250);
        var border = new Border();
        table.Borders = new TableBorders(null);
        table.DefaultCellProperties.Borders = new TableCellBorders(null, null, null, null);

        table.LayoutType = TableLayoutType.AutoFit;
        table.DefaultCellProperties.Padding = new Thickness(0, 5, 0, 5);

        var fontFam = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
        table.Rows.AddTableRow();
        int colSpan = 1;
        Thickness cellThickness = new Thickness(5);

        var row = table.Rows.AddTableRow();
        int width = 129;
        PopulateInvoiceHeaderCell(row.Cells.AddTableCell(), width, SONo, cellThickness, colSpan, fontFam);
        PopulateInvoiceHeaderCell(row.Cells.AddTableCell(), width, PONo, cellThickness, colSpan, fontFam);
        PopulateInvoiceHeaderCell(row.Cells.AddTableCell(), width, Terms, cellThickness, colSpan, fontFam);

        width = 130;
        PopulateInvoiceHeaderCell(row.Cells.AddTableCell(), width, Rep, cellThickness, colSpan, fontFam);
        PopulateInvoiceHeaderCell(row.Cells.AddTableCell(), width, ShipDate, cellThickness, colSpan, fontFam);

        width = 129;
        PopulateInvoiceHeaderCell(row.Cells.AddTableCell(), width, ShipVia, cellThickness, colSpan, fontFam);

        var row2 = table.Rows.AddTableRow();
        var cell = row2.Cells.AddTableCell();
        // An empty value prints as a single space, as do the P.O., terms, rep and ship method
        // below.
        var orderNo = string.IsNullOrEmpty(PreInvoiceOrder.RadiusOrderNumber) ? " " : PreInvoiceOrder.RadiusOrderNumber;
        PopulateInvoiceHeaderValueCell(cell, orderNo, cellThickness, colSpan, fontFam);

        cell = row2.Cells.AddTableCell();
        var pONumber = string.IsNullOrEmpty(PreInvoiceOrder.PONumber) ? " " : PreInvoiceOrder.PONumber;
        PopulateInvoiceHeaderValueCell(cell, pONumber, cellThickness, colSpan, fontFam);
        cell = row2.Cells.AddTableCell();

        var term = string.IsNullOrEmpty(PreInvoiceOrder.TermName) ? " " : PreInvoiceOrder.TermName;
        PopulateInvoiceHeaderValueCell(cell, term, cellThickness, colSpan, fontFam);

        cell = row2.Cells.AddTableCell();
        var rep = string.IsNullOrEmpty(PreInvoiceOrder.SalesRepEntity) ? " " : PreInvoiceOrder.SalesRepEntity;
        PopulateInvoiceHeaderValueCell(cell, rep, cellThickness, colSpan, fontFam);
        // A null ship date prints as empty text rather than a space.
        PopulateInvoiceHeaderValueCell(row2.Cells.AddTableCell(), PreInvoiceOrder.ShipDate ?? "", cellThickness, colSpan, fontFam);
        cell = row2.Cells.AddTableCell();
        var shipydate = string.IsNullOrEmpty(PreInvoiceOrder.ShipMethodName) ? " " : PreInvoiceOrder.ShipMethodName;
        PopulateInvoiceHeaderValueCell(cell, shipydate, cellThickness, colSpan, fontFam);
        return table;
    }

    /// <summary>
    /// Builds the gray, bordered column-heading table. The family layout delegates to its own
    /// builder; otherwise the labels follow the same order and shared widths as
    /// GetSalesOrderItemsRow.
    /// </summary>
    public Table GetItemHeaderTextTable()
    {
        Table table = new Table();
        var bgcolor = new RgbColor(230, 230, 230);
        var border = new Border();
        table.Borders = new TableBorders(null);
        table.DefaultCellProperties.Borders = new TableCellBorders(border, border, border, border);
        table.DefaultCellProperties.Background = bgcolor;

        table.LayoutType = TableLayoutType.AutoFit;
        table.DefaultCellProperties.Padding = new Thickness(0, 5, 0, 5);

        var fontFam = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
        // This row is added before the branch; in the family layout the helper puts the headings
        // on a second row and this one gets no cells.
        var row = table.Rows.AddTableRow();
        if (IsEnableFamilyAutomataion)
        {
            GetItemHeaderTextWithCaseBotttleTable(table);
        }
        else
        {
            var cellThickness = new Thickness(5);
            var cell = row.Cells.AddTableCell();

            #region  Product
            // Widths are read from the fields set while building item rows; with no items they are
            // still 0.
            PopulateHeaderDesCell(cell, cellThickness, skuWidth, Product, fontFam);

            cell = row.Cells.AddTableCell();
            PopulateHeaderDesCell(cell, cellThickness, desWidth, Description, fontFam);

            cell = row.Cells.AddTableCell();
            PopulateHeaderDesCell(cell, cellThickness, uomWidth, Uom, fontFam);

            cell = row.Cells.AddTableCell();
            PopulateHeaderDesCell(cell, cellThickness, qtyWidth, Quantity, fontFam);

            if (IsBackOrderQtyVisible)
            {
                cell = row.Cells.AddTableCell();
                PopulateHeaderDesCell(cell, cellThickness, boQtyWidth, BOQuantity, fontFam);
            }
            #endregion

            cell = row.Cells.AddTableCell();
            PopulateHeaderDesCell(cell, cellThickness, rateWidth, Rate, fontFam);

            cell = row.Cells.AddTableCell();
            PopulateHeaderDesCell(cell, cellThickness, totalPriceWidth, Amount, fontFam);

            if (IsAnyItemTaxable)
            {
                cell = row.Cells.AddTableCell();
                PopulateHeaderDesCell(cell, cellThickness, taxWidth, Tax, fontFam);
            }
        }

        return table;
    }

    #region FA updated code
    /// <summary>
    /// Adds the family-layout heading row (item, description, quantity, SQty, rate, SPrice, amount)
    /// to the given table, using the widths recorded by the family row builder.
    /// </summary>
    public Table GetItemHeaderTextWithCaseBotttleTable(Table table)
    {
        var fontFam = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
        var row = table.Rows.AddTableRow();
        var cellThickness = new Thickness(5);
        var cell = row.Cells.AddTableCell();

        #region  Product
        PopulateHeaderDesCell(cell, cellThickness, skuWidth, Product, fontFam);

        cell = row.Cells.AddTableCell();
        PopulateHeaderDesCell(cell, cellThickness, desWidth, Description, fontFam);

        cell = row.Cells.AddTableCell();
        PopulateHeaderDesCell(cell, cellThickness, qtyWidth, Quantity, fontFam);

        cell = row.Cells.AddTableCell();
        PopulateHeaderDesCell(cell, cellThickness, sQtyWidth, SQuantity, fontFam);
        #endregion

        cell = row.Cells.AddTableCell();
        PopulateHeaderDesCell(cell, cellThickness, rateWidth, Rate, fontFam);

        cell = row.Cells.AddTableCell();
        PopulateHeaderDesCell(cell, cellThickness, sRateWidth, SRate, fontFam);

        cell = row.Cells.AddTableCell();
        PopulateHeaderDesCell(cell, cellThickness, totalPriceWidth, Amount, fontFam);

        return table;
    }
    #endregion

    /// <summary>
    /// Builds the bordered, bold total row: a "Total" label, the quantity total, the optional
    /// back-order total, a blank cell under the rate and the order's TotalAmount.
    /// </summary>
    public Table GetTotalTable()
    {
        Table table = new Table();
        var bgcolor = new RgbColor(255, 255, 255);
        table.Borders = new TableBorders(null);
        table.DefaultCellProperties.Background = bgcolor;


        table.LayoutType = TableLayoutType.AutoFit;
        table.DefaultCellProperties.Padding = new Thickness(0, 5, 0, 5);

        var fontFam = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
        var row = table.Rows.AddTableRow();

        // The family layout gets its totals on a row added by the helper.
        if (IsEnableFamilyAutomataion)
        {
            GetTotalWithCaseNBottleTable(table);
        }
        else
        {
            var tbcBorder = new Border();
            var halign = HorizontalAlignment.Center;
            var _cellBorders = new TableCellBorders(tbcBorder, tbcBorder, tbcBorder, tbcBorder);
            TableCell cell = row.Cells.AddTableCell();

            Thickness cellThickness = new Thickness(5);
            // The "Total" label spans the item, description and UOM columns, e.g. 158 + 257 + 90.2
            // = 505.2 points when neither flag is on.
            double width = skuWidth;
            width += desWidth;
            width += uomWidth;

            PopulateTotalValueCell(cell, cellThickness, width, Total, fontFam, _cellBorders, halign);

            halign = HorizontalAlignment.Right;
            PopulateTotalValueCell(row.Cells.AddTableCell(), cellThickness, qtyWidth, TotalQuantity.ToString($"N{Radius360XGlobal.roundUpDigit}"), fontFam, _cellBorders, halign);

            if (IsBackOrderQtyVisible)
            {
                PopulateTotalValueCell(row.Cells.AddTableCell(), cellThickness, boQtyWidth, TotalBOQuantity.ToString($"N{Radius360XGlobal.roundUpDigit}"), fontFam, _cellBorders, halign);
            }
            // A blank cell keeps the amount aligned under the amount column.
            PopulateTotalValueCell(row.Cells.AddTableCell(), cellThickness, rateWidth, "", fontFam, _cellBorders, halign);

            // The amount cell also covers the tax column when it is shown, e.g. 90.2 + 40 = 130.2
            // points.
            width = totalPriceWidth;
            width += IsAnyItemTaxable ? taxWidth : 0;
            // Shows the order's own TotalAmount field rather than a sum of the printed line
            // amounts.
            PopulateTotalValueCell(row.Cells.AddTableCell(), cellThickness, width, PreInvoiceOrder.TotalAmount.ToString($"C{Radius360XGlobal.roundUpDigit}"), fontFam, _cellBorders, halign);
        }

        return table;
    }

    /// <summary>
    /// Adds the family-layout total row: label across item and description, then the quantity and
    /// SQty totals, then TotalAmount across the rate, SPrice and amount columns.
    /// </summary>
    public Table GetTotalWithCaseNBottleTable(Table table)
    {
        var fontFam = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
        var row = table.Rows.AddTableRow();

        var tbcBorder = new Border();
        var halign = HorizontalAlignment.Center;
        var _cellBorders = new TableCellBorders(tbcBorder, tbcBorder, tbcBorder, tbcBorder);
        TableCell cell = row.Cells.AddTableCell();

        Thickness cellThickness = new Thickness(5);
        double width = skuWidth;
        width += desWidth;

        PopulateTotalValueCell(cell, cellThickness, width, Total, fontFam, _cellBorders, halign);

        halign = HorizontalAlignment.Right;
        PopulateTotalValueCell(row.Cells.AddTableCell(), cellThickness, qtyWidth, TotalQuantity.ToString($"N{Radius360XGlobal.roundUpDigit}"), fontFam, _cellBorders, halign);
        PopulateTotalValueCell(row.Cells.AddTableCell(), cellThickness, sQtyWidth, TotalSQty.ToString($"N{Radius360XGlobal.roundUpDigit}"), fontFam, _cellBorders, halign);
        // With each of these columns at 90.2 points, the amount cell is 270.6 points wide.
        width = totalPriceWidth + rateWidth + sRateWidth;
        PopulateTotalValueCell(row.Cells.AddTableCell(), cellThickness, width, PreInvoiceOrder.TotalAmount.ToString($"C{Radius360XGlobal.roundUpDigit}"), fontFam, _cellBorders, halign);

        return table;
    }

    /// <summary>
    /// Builds the sales-tax total row: the "Sales Tax Total" label, an optional blank back-order
    /// cell, the summed tax rate and the summed tax amount.
    /// </summary>
    public Table GetSalesTaxTotalTable()
    {
        Table table = new Table { Borders = new TableBorders(null), LayoutType = TableLayoutType.AutoFit, DefaultCellProperties = { Padding = new Thickness(0, 5, 0, 5) } };

        var fontFam = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
        var row = table.Rows.AddTableRow();
        var tbcBorder = new Border();
        var halign = HorizontalAlignment.Center;
        // A leading cell with no content or width settings comes first in the row.
        _ = row.Cells.AddTableCell();

        // The cells have top, left and right borders but no bottom border.
        var _cellBorders = new TableCellBorders(tbcBorder, tbcBorder, tbcBorder, null);

        var cellThickness = new Thickness(5);
        // The label spans item, description, UOM and quantity, e.g. 98 + 187 + 90.2 + 90.2 = 465.4
        // points when both flags are on.
        var width = skuWidth;
        width += desWidth;
        width += uomWidth;
        width += qtyWidth;

        PopulateTotalValueCell(row.Cells.AddTableCell(), cellThickness, width, SalesTaxTotal, fontFam, _cellBorders, halign);

        if (IsBackOrderQtyVisible)
        {
            PopulateTotalValueCell(row.Cells.AddTableCell(), cellThickness, boQtyWidth, "", fontFam, _cellBorders, halign);
        }
        halign = HorizontalAlignment.Right;
        // The summed rate is printed with default number formatting followed by "%", e.g. 8.25
        // becomes "8.25%".
        PopulateTotalValueCell(row.Cells.AddTableCell(), cellThickness, rateWidth, TotalTaxRate.ToString() + "%", fontFam, _cellBorders, halign);

        width = totalPriceWidth;
        width += IsAnyItemTaxable ? taxWidth : 0;
        PopulateTotalValueCell(row.Cells.AddTableCell(), cellThickness, width, TotalTaxAmount.ToString($"C{Radius360XGlobal.roundUpDigit}"), fontFam, _cellBorders, halign);

        return table;
    }

    /// <summary>
    /// Fills a total-row cell with bold text, using the borders, padding, width and alignment the
    /// caller passes in.
    /// </summary>
    static void PopulateTotalValueCell(TableCell cell, Thickness thickness, double preferredWidth, string txt, Telerik.Documents.Core.Fonts.FontFamily fontFamily, TableCellBorders tCellborder, HorizontalAlignment hAlignment)
    {
        cell.Borders = tCellborder;
        cell.Padding = thickness;
        cell.PreferredWidth = preferredWidth;

        var bloc = cell.Blocks.AddBlock();
        bloc.VerticalAlignment = VerticalAlignment.Center;
        bloc.HorizontalAlignment = hAlignment;
        bloc.InsertText(fontFamily,
           Telerik.Documents.Core.Fonts.FontStyles.Normal,
           Telerik.Documents.Core.Fonts.FontWeights.Bold,
          txt);
    }

    /// <summary>
    /// Builds the footer block: an empty first row, then a row with rep notes and user details on
    /// the left, a spacer cell, and the signature image on the right.
    /// </summary>
    public Table GetSignatureWithCompanyInfoTable()
    {

        Table table = new Table();

        var bgcolor = new RgbColor(200, 235, 250);
        var border = new Border();
        table.Borders = new TableBorders(null);
        table.DefaultCellProperties.Borders = new TableCellBorders(null, null, null, null);
        table.LayoutType = TableLayoutType.AutoFit;
        table.DefaultCellProperties.Padding = new Thickness(0, 10, 0, 10);

        var fontFam = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
        table.Rows.AddTableRow();
        int colSpan = 1;

        var row2 = table.Rows.AddTableRow();
        var cell = row2.Cells.AddTableCell();

        // Resolves to " " when rep notes are off or empty, and to "Rep Notes: " followed by the
        // notes otherwise.
        var repNotes = IsRepNotesPrint ? string.IsNullOrEmpty(PreInvoiceOrder.RepNotes) ? " " : "Rep Notes: " + PreInvoiceOrder.RepNotes : " ";
        Thickness cellThickness = new Thickness(5);
        // Sums seven shared widths; those the current layout never set are 0. Non-family with both
        // flags: 98 + 187 + 90.2 + 90.2 + 0 + 90.2 + 90.2 = 645.8 points.
        var width = skuWidth + desWidth + uomWidth + qtyWidth + sQtyWidth + boQtyWidth + rateWidth;
        if (IsRepNotesPrint)
            PopulateHeaderValueCell(cell, cellThickness, width, repNotes, fontFam, 0, HorizontalAlignment.Left);


        row2.Cells.AddTableCell().Blocks.AddBlock().InsertText(" ");
        // Adds another block to the same first cell, so the user details print under the rep notes
        // when those are enabled.
        PopulateHeaderValueCell(cell, cellThickness, width, Userdetail, fontFam, 0, HorizontalAlignment.Left);
        cell = row2.Cells.AddTableCell();
        cellThickness = new Thickness(0, 5, 0, 5);
        // The signature cell gets tighter horizontal padding than the notes cell.
        PopulateSignatureCell(cell, cellThickness, colSpan, fontFam);
        return table;
    }

    /// <summary>
    /// Fills a 385-point cell with an empty bold text run followed by a line break.
    /// </summary>
    static void PopulateCompanyInfoCell(TableCell cell, Thickness thickness, int colspan, Telerik.Documents.Core.Fonts.FontFamily fontFamily, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
    {
        cell.Padding = thickness;
        cell.ColumnSpan = colspan;
        cell.PreferredWidth = 385;
        var bloc = cell.Blocks.AddBlock();
        bloc.VerticalAlignment = VerticalAlignment.Center;
        bloc.HorizontalAlignment = horizontalAlignment;

        var textColor = new RgbColor(5, 18, 180);

        bloc.InsertText(fontFamily,
           Telerik.Documents.Core.Fonts.FontStyles.Normal,
           Telerik.Documents.Core.Fonts.FontWeights.Bold,
            "");
        bloc.InsertLineBreak();
    }

    /// <summary>
    /// Draws the decoded signature image, centered at 90 by 50, with the printed name under it, in
    /// a cell as wide as the SPrice, amount and tax columns together. A null SignatureBase64 throws
    /// ArgumentNullException and invalid Base64 throws FormatException; both are logged and leave
    /// the cell without an image.
    /// </summary>
    void PopulateSignatureCell(TableCell cell, Thickness thickness, int colspan, Telerik.Documents.Core.Fonts.FontFamily fontFamily)
    {

        try
        {
            var border = new Border();

            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            var _preferedWidth = sRateWidth + totalPriceWidth + taxWidth;
            cell.PreferredWidth = _preferedWidth;
            byte[] bytes = Convert.FromBase64String(PreInvoiceOrder.SignatureBase64);
            using (MemoryStream memoryStream = new MemoryStream(bytes, true))
            {
                var _imgsource = new ImageSource(new MemoryStream(bytes));
                var bloc = cell.Blocks.AddBlock();
                bloc.VerticalAlignment = VerticalAlignment.Center;
                bloc.HorizontalAlignment = HorizontalAlignment.Center;
                bloc.InsertImage(_imgsource, new Size(90, 50));
                bloc.InsertLineBreak();
                // The printed signer name goes on the line under the image.
                bloc.InsertText(fontFamily,
                    Telerik.Documents.Core.Fonts.FontStyles.Normal,
                    Telerik.Documents.Core.Fonts.FontWeights.Bold,
                    SignaturePrinted ?? "");
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Maps a column key to its preferred width: "sku" and "des" depend on the visible columns via
    /// GetWidth, the numeric columns are 90.2, "tax" is 40, and any other key gets 0.
    /// </summary>
    double GetPreferredWidth(string colName, bool isHeader = false)
    {
        double width = 0;
        switch (colName)
        {
            case "sku":
                width = GetWidth(colName);
                break;
            case "des":
                width = GetWidth(colName);
                break;
            case "qty":
            case "uom":
            case "sqty":
            case "rate":
            case "boqty":
            case "srate":
            case "totalprice":
                width = 90.2;
                break;
            case "tax":
                width = 40;
                break;
            default:
                break;
        }
        return width;
    }

    /// <summary>
    /// Chooses the item and description widths so the full non-family row is about 776 points wide
    /// in each flag combination. Neither flag: 158 + 257 + 4 × 90.2 = 775.8; both flags: 98 + 187 +
    /// 5 × 90.2 + 40 = 776; back order only: 113 + 212 + 5 × 90.2 = 776; tax only: 143 + 232 + 4 ×
    /// 90.2 + 40 = 775.8.
    /// </summary>
    private int GetWidth(string colName)
    {
        int width = 0;
        if (!IsBackOrderQtyVisible && !IsAnyItemTaxable)
        {
            // Any key other than "sku" gets the description width.
            width = colName == "sku" ? 158 : 257;
        }
        else if (IsBackOrderQtyVisible && IsAnyItemTaxable)
        {
            width = colName == "sku" ? 98 : 187;
        }
        else if (IsBackOrderQtyVisible)
        {
            width = colName == "sku" ? 113 : 212;
        }
        else if (IsAnyItemTaxable)
        {
            width = colName == "sku" ? 143 : 232;
        }

        return width;
    }

    /// <summary>
    /// Fills a borderless item or notes cell with 12-point regular text at the given width and
    /// alignment.
    /// </summary>
    static void PopulateHeaderValueCell(TableCell cell, Thickness thickness, double preferredWidth, string txt, Telerik.Documents.Core.Fonts.FontFamily fontFamily, int colCount = 0, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
    {
        cell.Borders = new TableCellBorders(null, null, null, null);
        cell.Padding = thickness;
        cell.PreferredWidth = preferredWidth;

        var bloc = cell.Blocks.AddBlock();
        bloc.HorizontalAlignment = horizontalAlignment;
        bloc.TextProperties.FontSize = 12;
        bloc.VerticalAlignment = VerticalAlignment.Center;
        bloc.InsertText(fontFamily,
           Telerik.Documents.Core.Fonts.FontStyles.Normal,
           Telerik.Documents.Core.Fonts.FontWeights.Normal,
          txt);
    }

    /// <summary>
    /// Loads the logo file into a 100-point borderless cell as a centered 90 by 50 image. A missing
    /// file or bad path is logged and leaves the cell empty.
    /// </summary>
    async Task PopulateLogoColumnCell(TableCell cell, Thickness thickness, int colspan, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
    {
        var border = new Border();
        cell.Borders = new TableCellBorders(null, null, null, null);
        cell.Padding = thickness;
        cell.ColumnSpan = colspan;
        cell.PreferredWidth = 100;

        // Convert external image to ImageSource
        try
        {
            byte[] bytes = File.ReadAllBytes(LogoPath);
            if (bytes != null)
            {
                var _src = new ImageSource(new MemoryStream(bytes));
                var bloc = cell.Blocks.AddBlock();
                bloc.VerticalAlignment = VerticalAlignment.Center;
                bloc.HorizontalAlignment = HorizontalAlignment.Center;
                bloc.InsertImage(_src, new Size(90, 50));
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Fills the 585-point company cell with the distributor name in bold, then the street address,
    /// then city, state, zip and country on separate lines. Distributor must be non-null here; a
    /// null one throws and ends up as the alert in GenerateSalesOrderPdfDocument.
    /// </summary>
    void PopulateCompanyAddressCell(TableCell cell, Thickness thickness, int colspan, Telerik.Documents.Core.Fonts.FontFamily fontFamily, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
    {
        var border = new Border();
        cell.Borders = new TableCellBorders(null, null, null, null);
        cell.Padding = thickness;
        cell.ColumnSpan = colspan;
        cell.PreferredWidth = 585;

        var bloc = cell.Blocks.AddBlock();
        bloc.VerticalAlignment = VerticalAlignment.Center;
        bloc.HorizontalAlignment = horizontalAlignment;

        bloc.InsertText(fontFamily,
           FontStyles.Normal,
           FontWeights.Bold,
          Distributor.name);
        bloc.InsertLineBreak();

        bloc.InsertText(fontFamily,
         FontStyles.Normal,
         FontWeights.Normal,
                    Distributor.street_address);

        bloc.InsertLineBreak();

        // Parts are joined with ", " and empty ones are skipped, e.g. city "C" and zip "Z" give
        // "C, Z", while an empty city with state "S" gives ", S".
        string _addrs = "";
        _addrs += string.IsNullOrEmpty(Distributor.city) ? "" : Distributor.city;
        _addrs += string.IsNullOrEmpty(Distributor.state) ? "" : ", " + Distributor.state;
        _addrs += string.IsNullOrEmpty(Distributor.zip) ? "" : ", " + Distributor.zip;
        _addrs += string.IsNullOrEmpty(Distributor.country) ? "" : ", " + Distributor.country;

        bloc.InsertText(fontFamily,
        FontStyles.Normal,
        FontWeights.Normal,
       _addrs);
    }

    /// <summary>
    /// Fills the title cell with bold 18-point text spanning 6 columns, centered and aligned to the
    /// bottom.
    /// </summary>
    static void PopulatePdfTitleCell(TableCell cell, string txt, Thickness thickness, Telerik.Documents.Core.Fonts.FontFamily fontFamily)
    {
        cell.Padding = thickness;
        cell.ColumnSpan = 6;

        var bloc = cell.Blocks.AddBlock();
        bloc.VerticalAlignment = VerticalAlignment.Bottom;
        bloc.HorizontalAlignment = HorizontalAlignment.Center;
        bloc.TextProperties.FontSize = 18;
        bloc.TextProperties.Font = FontsRepository.Helvetica;
        bloc.InsertText(fontFamily,
           Telerik.Documents.Core.Fonts.FontStyles.Normal,
           Telerik.Documents.Core.Fonts.FontWeights.Bold,
          txt);
    }

    /// <summary>
    /// Fills a bordered 384-point address cell with the optional customer name and the address,
    /// then adds blank lines so short addresses take more vertical room. A null address throws at
    /// the length check and the empty catch hides it, leaving only what was already inserted.
    /// </summary>
    void PopulateAddressValueCell(TableCell cell, Thickness thickness, int colspan, Telerik.Documents.Core.Fonts.FontFamily fontFamily, string address, bool isShipAdd, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
    {
        try
        {
            var border = new Border();
            cell.Borders = new TableCellBorders(border, border, border, border);
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            cell.PreferredWidth = 384;

            var bloc = cell.Blocks.AddBlock();
            bloc.VerticalAlignment = VerticalAlignment.Center;
            bloc.HorizontalAlignment = horizontalAlignment;
            bloc.TextProperties.FontSize = 12;

            var textColor = new RgbColor(5, 18, 180);
            // The customer name is printed above the address only when the CUSTOMER_NAME_PRINT
            // option is on and the name is not empty.
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.CUSTOMER_NAME_PRINT))
            {
                if (!string.IsNullOrEmpty(PreInvoiceOrder.CustomerName))
                {
                    bloc.InsertText(fontFamily,
                           FontStyles.Normal,
                           FontWeights.Bold,
                          PreInvoiceOrder.CustomerName);
                    bloc.InsertLineBreak();
                }
            }
            var addr = "";
            // The text comes from PreInvoiceOrder: the shipping address when isShipAdd is true,
            // the billing address otherwise.
            addr = isShipAdd ? PreInvoiceOrder.ShippingAddress : PreInvoiceOrder.BillingAddress;
            // Addresses longer than 360 characters are cut to their first 357 characters plus
            // "...", exactly 360 in total.
            addr = addr.Length > 360 ? addr.Substring(0, 357) + "..." : addr;
            if (!string.IsNullOrEmpty(addr))
            {
                bloc.InsertText(fontFamily,
                  FontStyles.Normal,
                  FontWeights.Bold,
                 addr);

                bloc.InsertLineBreak();
            }

            // Adds one blank line per 60 characters short of 360, using integer division: 120
            // characters give 240 / 60 = 4 lines, 330 give 0, and a full 360 gives 0.
            var _length = (360 - addr.Length) / 60;
            for (int i = 0; i < _length; i++)
            {
                bloc.InsertText(fontFamily,
                 FontStyles.Normal,
                 FontWeights.Bold,
                 " ");

                bloc.InsertLineBreak();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Fills a borderless column-heading cell with centered 12-point regular text at the given
    /// width.
    /// </summary>
    static void PopulateHeaderDesCell(TableCell cell, Thickness thickness, double preferredWidth, string txt, Telerik.Documents.Core.Fonts.FontFamily fontFamily)
    {
        cell.Borders = new TableCellBorders(null, null, null, null);
        cell.Padding = thickness;
        cell.PreferredWidth = preferredWidth;

        var bloc = cell.Blocks.AddBlock();
        bloc.TextProperties.FontSize = 12;
        bloc.VerticalAlignment = VerticalAlignment.Center;
        bloc.HorizontalAlignment = HorizontalAlignment.Center;
        bloc.InsertText(fontFamily,
           Telerik.Documents.Core.Fonts.FontStyles.Normal,
           Telerik.Documents.Core.Fonts.FontWeights.Normal,
          txt);
    }

    /// <summary>
    /// Fills a bordered order-info value cell with centered bold text, leaving the width to the
    /// table layout.
    /// </summary>
    static void PopulateInvoiceHeaderValueCell(TableCell cell, string txt, Thickness thickness, int colspan, Telerik.Documents.Core.Fonts.FontFamily fontFamily)
    {
        var border = new Border();
        cell.Borders = new TableCellBorders(border, border, border, border);
        cell.Padding = thickness;
        cell.ColumnSpan = colspan;

        var bloc = cell.Blocks.AddBlock();
        bloc.VerticalAlignment = VerticalAlignment.Center;
        bloc.HorizontalAlignment = HorizontalAlignment.Center;

        bloc.InsertText(fontFamily,
           Telerik.Documents.Core.Fonts.FontStyles.Normal,
           Telerik.Documents.Core.Fonts.FontWeights.Bold,
          txt);
    }

    /// <summary>
    /// Fills a bordered 384-point label cell with top-aligned bold text such as the bill-to and
    /// ship-to labels.
    /// </summary>
    static void PopulateAddressCell(TableCell cell, string txt, Thickness thickness, int colspan, Telerik.Documents.Core.Fonts.FontFamily fontFamily, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
    {
        var border = new Border();
        cell.Borders = new TableCellBorders(border, border, border, border);
        cell.Padding = thickness;
        cell.ColumnSpan = colspan;
        cell.PreferredWidth = 384;

        var bloc = cell.Blocks.AddBlock();
        bloc.VerticalAlignment = VerticalAlignment.Top;
        bloc.HorizontalAlignment = horizontalAlignment;

        var textColor = new RgbColor(5, 18, 180);

        bloc.InsertText(fontFamily,
           Telerik.Documents.Core.Fonts.FontStyles.Normal,
           Telerik.Documents.Core.Fonts.FontWeights.Bold,
          txt);
    }

    /// <summary>
    /// Fills a borderless, right-aligned cell with nothing but empty bold text and a line break.
    /// </summary>
    static void PopulateCompanyAddressBlankCell(TableCell cell, Thickness thickness, int colspan, Telerik.Documents.Core.Fonts.FontFamily fontFamily)
    {
        cell.Borders = new TableCellBorders(null, null, null, null);
        cell.Padding = thickness;
        cell.ColumnSpan = colspan;

        var bloc = cell.Blocks.AddBlock();
        bloc.VerticalAlignment = VerticalAlignment.Center;
        bloc.HorizontalAlignment = HorizontalAlignment.Right;

        var textColor = new RgbColor(5, 18, 180);

        bloc.InsertText(fontFamily,
           Telerik.Documents.Core.Fonts.FontStyles.Normal,
           Telerik.Documents.Core.Fonts.FontWeights.Bold,
          "");
        bloc.InsertLineBreak();
    }

    /// <summary>
    /// Fills a bordered order-info heading cell with top-centered bold text at the width given by
    /// the caller.
    /// </summary>
    static void PopulateInvoiceHeaderCell(TableCell cell, int width, string txt, Thickness thickness, int colspan, Telerik.Documents.Core.Fonts.FontFamily fontFamily)
    {
        var bcBorder = new Border();
        cell.Borders = new TableCellBorders(bcBorder, bcBorder, bcBorder, bcBorder);
        cell.Padding = thickness;
        cell.ColumnSpan = colspan;
        cell.PreferredWidth = width;
        var bloc = cell.Blocks.AddBlock();
        bloc.VerticalAlignment = VerticalAlignment.Top;
        bloc.HorizontalAlignment = HorizontalAlignment.Center;

        bloc.InsertText(fontFamily,
           Telerik.Documents.Core.Fonts.FontStyles.Normal,
           Telerik.Documents.Core.Fonts.FontWeights.Bold,
          txt);
    }

    /// <summary>
    /// Fills a bordered, 95-point cell with centered 12-point bold text for the date and reference
    /// labels and values.
    /// </summary>
    static void PopulateInvoiceCell(TableCell cell, string txt, Thickness thickness, int colspan, Telerik.Documents.Core.Fonts.FontFamily fontFamily)
    {
        var border = new Border();
        cell.Borders = new TableCellBorders(border, border, border, border);
        cell.Padding = thickness;
        cell.ColumnSpan = colspan;
        cell.PreferredWidth = 95;

        var bloc = cell.Blocks.AddBlock();
        bloc.VerticalAlignment = VerticalAlignment.Center;
        bloc.HorizontalAlignment = HorizontalAlignment.Center;
        bloc.TextProperties.FontSize = 12;

        bloc.InsertText(fontFamily,
           Telerik.Documents.Core.Fonts.FontStyles.Normal,
           Telerik.Documents.Core.Fonts.FontWeights.Bold,
          txt);
    }

    /// <summary>
    /// Exports the current Document again and opens the invoice email popup with the email body,
    /// page title, customer id, screen type name and PDF bytes. Any error, including a null
    /// Document or order, is logged.
    /// </summary>
    [RelayCommand]
    public async Task EmailPopup()
    {
        try
        {
            PdfFormatProvider pdfProvider = new PdfFormatProvider();
            pdfProvider.ExportSettings.ImageQuality = Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.Export.ImageQuality.High;
            Telerik.Windows.Documents.Extensibility.FixedExtensibilityManager.JpegImageConverter = new JpegImageConverter();
            this.Bytes = pdfProvider.Export(Document);

			// The popup receives the enum member's name as the screen type string.
			var _screentype = EnumLoaderEmailScreens.InvoicePreDelivery.ToString();

			await Shell.Current.ShowPopupAsync(new InvoiceEmailPopup(EmailBody, Title, PreInvoiceOrder.CustomerId, null, _screentype, Bytes));
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Exports the current Document and sends it to the print service under the file name
    /// "PreInvoicePdf.pdf"; when the service reports it cannot print, nothing further happens.
    /// </summary>
    [RelayCommand]
    public async Task Print()
    {
        PdfFormatProvider pdfProvider = new PdfFormatProvider();
        pdfProvider.ExportSettings.ImageQuality = Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.Export.ImageQuality.High;
        Telerik.Windows.Documents.Extensibility.FixedExtensibilityManager.JpegImageConverter = new JpegImageConverter();
        this.Bytes = pdfProvider.Export(Document);

        // The print job reads from a stream over the freshly exported bytes.
        var stream = new MemoryStream(this.Bytes);
        PrintService print = new PrintService();
        if (print.CanPrint())
            await print.PrintFile(stream, "PreInvoicePdf.pdf");
    }
}
