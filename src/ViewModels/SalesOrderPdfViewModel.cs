/*
 * Builds a sales order PDF with the Telerik fixed-document model, gives it to a PDF viewer, and
 * exports it again for emailing or printing. Shell navigation sets SalesOrderId, and its change
 * hook loads the order, its items, the distributor, the user and the client option flags into
 * properties. Separately, the constructor queues generation. Generation flows all item and tax
 * rows into one table across pages, then draws fixed-position header and footer tables on every
 * page. Column widths are stored in fields while item rows are built and are read again by the
 * header, total, tax and signature tables, so the rows must be built first.
 */
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Graphics;
using BelraTro.Models;
using BelraTro.PopUpPages;
using System.Collections.ObjectModel;
using System.Reflection;
using Telerik.Maui.Controls.PdfViewer;
using Telerik.Windows.Documents.Extensibility;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.Export;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.ColorSpaces;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Editing.Tables;
using Telerik.Windows.Documents.Fixed.Model.Resources;
using Telerik.Documents.ImageUtils;
using HorizontalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.HorizontalAlignment;
using ImageSource = Telerik.Windows.Documents.Fixed.Model.Resources.ImageSource;
namespace BelraTro.ViewModels
{
    [QueryProperty(nameof(ComingFrom), "ComingFrom")]
    [QueryProperty(nameof(SalesOrderId), "SalesOrderId")]
    internal partial class SalesOrderPdfViewModel : BBaseViewModel
    {
        #region Observable Properties

        /// <summary>
        /// Set from the SalesOrderId navigation parameter. Its change hook loads every
        /// order-related property, so this is where the data enters the view model.
        /// </summary>
        [ObservableProperty]
        private string salesOrderId;

        /// <summary>
        /// Navigation parameter compared with "Submitted" to choose the item query flag and the
        /// email screen type. It is read during the SalesOrderId load, so if it arrives after that
        /// load, the non-submitted branch is taken.
        /// </summary>
        [ObservableProperty]
        private string comingFrom;

        [ObservableProperty]
        private string emailBody;

        /// <summary>
        /// Order header loaded by DataParameterCalled. The company address, customer address, order
        /// info, total, tax and signature builders all read it while the document is generated.
        /// </summary>
        [ObservableProperty]
        private SalesOrderPdf salesOrder;

        /// <summary>
        /// Source rows of the item table. They come from the item query in DataParameterCalled and
        /// are iterated once during generation to add rows and sum the quantity totals.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<SalesOrderInvoice> orderItems;

        [ObservableProperty]
        private string emailBtnText;

        /// <summary>
        /// Comma-joined distributor address built in DataParameterCalled. The PDF builds its own
        /// address lines from the Distributor fields in PopulateCompanyAddressCell.
        /// </summary>
        [ObservableProperty]
        private string clientAddress;

        [ObservableProperty]
        private string printBtnText;

        [ObservableProperty]
        private byte[] byteArray;

        /// <summary>
        /// Distributor record of the logged-in user. Its fields feed the company address block at
        /// the top of each page, and its userguid selects the user shown in Userdetail.
        /// </summary>
        [ObservableProperty]
        private r360stats distributor;

        /// <summary>
        /// Either null or text beginning with "User: ". It is set only when the distributor's user
        /// is found, and a non-empty value alone is enough to make the signature footer print.
        /// </summary>
        [ObservableProperty]
        private string userdetail;

        /// <summary>
        /// Client option that gates the back-order column in item rows, headers, totals and tax
        /// totals. It is also one of the two inputs to GetWidth.
        /// </summary>
        [ObservableProperty]
        private bool isBackOrderQtyVisible;

        /// <summary>
        /// True only when the order has a TaxItemId, at least one item is taxable and the sales-tax
        /// client option allows it. It adds the tax column, the tax rows and the sales-tax total
        /// line, and it narrows the SKU and description columns.
        /// </summary>
        [ObservableProperty]
        private bool isAnyItemTaxable;

        /// <summary>
        /// When set, the footer's first cell gets a "Rep Notes: " line taken from the order.
        /// </summary>
        [ObservableProperty]
        private bool isRepNotesPrint;

        /// <summary>
        /// Column and caption labels with fixed defaults follow. Quantity and rate have no default
        /// because DataParameterCalled picks them from the family-automation option.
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
        /// Header text for the quantity column, either "CQty" or "Quantity" depending on family
        /// automation. It stays empty until DataParameterCalled runs.
        /// </summary>
        [ObservableProperty]
        private string quantity;

        [ObservableProperty]
        private string sQuantity = "SQty";

        [ObservableProperty]
        private string sONo = "S.O.No.";

        [ObservableProperty]
        private string rSONo = "R.S.O.No.";

        /// <summary>
        /// Running totals that accumulate during generation by adding to whatever value they
        /// already hold, starting from zero on a new instance. They are printed in the total and
        /// sales-tax total tables.
        /// </summary>
        [ObservableProperty]
        private double totalQuantity = 0.00;

        /// <summary>
        /// Sum of the listed tax rates, each rounded to roundUpDigit and printed with a "%" suffix;
        /// rates of 5 and 2.5 print as "7.5%".
        /// </summary>
        [ObservableProperty]
        private double totalTaxRate;

        [ObservableProperty]
        private double totalTaxAmount;

        [ObservableProperty]
        private double totalSQty;

        /// <summary>
        /// Back-order quantity sum. It is accumulated only in the standard layout, because the
        /// case-and-bottle layout has no back-order column.
        /// </summary>
        [ObservableProperty]
        private double totalBOQuantity;

        [ObservableProperty]
        private string bOQuantity = "BO Qty";

        /// <summary>
        /// Header text for the rate column, either "CPrice" or "Rate" depending on family
        /// automation, chosen in DataParameterCalled.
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
        /// Large right-aligned title placed beside the distributor address in the company address
        /// table.
        /// </summary>
        [ObservableProperty]
        private string pdfTitle = "Sales Order";

        /// <summary>
        /// Text drawn under the signature image; an empty string is used when it is null.
        /// </summary>
        [ObservableProperty]
        private string signaturePrinted;

        /// <summary>
        /// Copied from the order in DataParameterCalled. The address cells read the order's billing
        /// and shipping fields directly when they are filled.
        /// </summary>
        [ObservableProperty]
        private string billToAddress;

        [ObservableProperty]
        private string shipToAddress;

        /// <summary>
        /// Family automation switch. It selects the case-and-bottle layout for rows, headers and
        /// totals, and relabels the quantity and rate columns.
        /// </summary>
        [ObservableProperty]
        private bool isEnableFamilyAutomataion;

        #endregion

        #region Properties

        /// <summary>
        /// Exported PDF handed to the viewer once generation and export succeed.
        /// </summary>
        [ObservableProperty]
        private DocumentSource documentSource;

        /// <summary>
        /// The generated document. Email and Print export it again rather than reusing
        /// DocumentSource, so generation has to finish before those commands produce a full PDF.
        /// </summary>
        [ObservableProperty]
        private RadFixedDocument document;

        /// <summary>
        /// Bytes from the most recent export done by EmailPopup or Print.
        /// </summary>
        [ObservableProperty]
        private byte[] bytes;

        #endregion

        #region Defined Column Width

        /// <summary>
        /// Column widths are written by the row builders through GetPreferredWidth and read by the
        /// header, total, tax and signature tables. They stay zero when no item row is built, and
        /// boQtyWidth, taxWidth and sQtyWidth stay zero whenever their column is never added.
        /// </summary>
        private double skuWidth;

        private double desWidth;

        private double uomWidth;

        private double qtyWidth;

        private double sQtyWidth;

        private double boQtyWidth;

        private double rateWidth;

        private double sRateWidth;

        private double totalPriceWidth;

        private double taxWidth;

        #endregion

        /// <summary>
        /// Path of the logo image, read with File.ReadAllBytes when the logo cell is built.
        /// </summary>
        [ObservableProperty]
        private string logoPath;

        #region Relay Commands
        /// <summary>
        /// Pops back one level in Shell navigation.
        /// </summary>
        [RelayCommand]
        internal async Task BackButton(string sText)
        {
            await Shell.Current.GoToAsync("..");
        }
        #endregion
        /// <summary>
        /// Generation is queued on the UI dispatcher instead of running here. It reads SalesOrder
        /// and OrderItems, which are filled only when SalesOrderId is applied, and the dispatch
        /// plus the 200 ms delay let it start after construction. If they are still unset when it
        /// runs, the item loop throws and the message appears as an alert.
        /// </summary>
        public SalesOrderPdfViewModel()
        {
            Application.Current.Dispatcher.Dispatch(async () =>
            {
                // Busy flag raised before generation; GenerateExportAndViewDocument clears it
                // after the export.
                IsActivityInProgres = true;
                await Task.Delay(200);
                await GenerateExportAndViewDocument();
            });
        }
        private void SetPdfDynamicText()
        {
            BillTo = "BillTo";
        }

        /// <summary>
        /// Generated change hook of the SalesOrderId property. It runs synchronously whenever Shell
        /// applies a new value, so all loading happens inside the setter.
        /// </summary>
        partial void OnSalesOrderIdChanged(string value)
        {
            DataParameterCalled(value);
        }
        
        /// <summary>
        /// Loads everything the PDF needs into properties: the labels chosen by family automation,
        /// the title, the distributor address, the user detail, the addresses, the items, the logo
        /// path and the back-order, tax and rep-notes flags. An empty id or an order that is not
        /// found leaves all order properties unset. Any exception is logged and stops the load at
        /// that point.
        /// </summary>
        public void DataParameterCalled(string salesOrderId)
        {
            try
            {
                IsEnableFamilyAutomataion = Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION);
                // Family automation swaps the quantity and rate headings to "CQty" and "CPrice";
                // the other labels keep their defaults.
                Quantity = IsEnableFamilyAutomataion ? "CQty" : "Quantity";
                Rate = IsEnableFamilyAutomataion ? "CPrice" : "Rate";

                // Client option text for the title prefix. An empty value falls back to "Sales
                // Order", which gives a title such as "Sales Order for <customer name>".
                string pdfHeaderTxt = Radius360XGlobal.GetClientOptionData(ClientOptionEnum.SOPDF_HEADER_TXT).ToString();
                if (string.IsNullOrEmpty(pdfHeaderTxt))
                {
                    pdfHeaderTxt = "Sales Order";
                }

                if (!string.IsNullOrEmpty(salesOrderId))
                {
                    SalesOrder = objRadius360XQuery.GetSalesOrderForSubmitted(salesOrderId);

                    if (SalesOrder != null)
                    {
                        Title = pdfHeaderTxt + " for " + SalesOrder?.CustomerName?.ToString();

                        Distributor = new r360stats();
                        // Null when no distributor record matches the login user, and then both
                        // the address and the user detail are skipped.
                        Distributor = MainLib.r360statsDB.GetItemsFromIdOfField("userguid", Radius360XGlobal.GetLoginUserGUID()).FirstOrDefault();
                        if (Distributor!=null)
                        {
                            if (Distributor != null)
                            {
                                // Each part is appended only when it is non-empty, with ", "
                                // before it. An empty name with street "1 Main St" and city
                                // "Springfield" gives ", 1 Main St, Springfield".
                                ClientAddress = "";
                                ClientAddress = ClientAddress + (string.IsNullOrEmpty(Distributor.name) ? "" : Distributor.name);
                                ClientAddress = ClientAddress + (string.IsNullOrEmpty(Distributor.street_address) ? "" : ", " + Distributor.street_address);
                                ClientAddress = ClientAddress + (string.IsNullOrEmpty(Distributor.city) ? "" : ", " + Distributor.city);
                                ClientAddress = ClientAddress + (string.IsNullOrEmpty(Distributor.state) ? "" : ", " + Distributor.state);
                                ClientAddress = ClientAddress + (string.IsNullOrEmpty(Distributor.zip) ? "" : ", " + Distributor.zip);
                                ClientAddress = ClientAddress + (string.IsNullOrEmpty(Distributor.country) ? "" : ", " + Distributor.country);
                            }

                            // User record of the distributor, looked up by its userguid.
                            var u = MainLib.UsersDB.GetItem(Distributor.userguid);

                            if(u != null)
                            {
                                // The text starts with "User: ", so Userdetail is non-empty as
                                // soon as the user exists. Email and phone follow after ", " when
                                // they are present.
                                Userdetail = "User: ";
                                Userdetail = Userdetail + (string.IsNullOrEmpty(u.FName) ? "" : u.LastName);
                                Userdetail = Userdetail + (string.IsNullOrEmpty(u.Email) ? "" : ", " + u.Email);
                                Userdetail = Userdetail + (string.IsNullOrEmpty(u.PhoneNumber) ? "" : ", " + u.PhoneNumber);
                            }
                        }

                        ShipToAddress = SalesOrder.ShippingAddress;
                        BillToAddress = SalesOrder.BillingAddress;

                        // ComingFrom selects the item query flag: 1 for exactly "Submitted",
                        // otherwise 0. The comparison is case-sensitive.
                        if (ComingFrom == "Submitted")
                        {
                            OrderItems = new ObservableCollection<SalesOrderInvoice>(
                                                            objRadius360XQuery.GetSalesOrderItemsForInvoice(SalesOrder.SalesOrderId, 1));
                        }
                        else
                        {
                            OrderItems = new ObservableCollection<SalesOrderInvoice>(
                                                            objRadius360XQuery.GetSalesOrderItemsForInvoice(SalesOrder.SalesOrderId, 0));
                        }
                        // First part of the tax test: the order must carry a TaxItemId and at
                        // least one item must be taxable.
                        if (!string.IsNullOrEmpty(SalesOrder.TaxItemId))
                        {
                            if (OrderItems.Any(x => x.IsTaxable))
                            {
                                IsAnyItemTaxable = true;
                            }
                        }
                        LogoPath = objRadius360XQuery.GetLogoPath();

                        IsBackOrderQtyVisible = Radius360XGlobal.IsAllow(ClientOptionEnum.BACK_ORDER_QTY_VISIBLE);

                        // The sales-tax option can only clear the flag, never set it, so all three
                        // conditions must hold for the tax column to appear.
                        if (IsAnyItemTaxable)
                        {
                            IsAnyItemTaxable = Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_SALES_TAX);
                        }
                        IsRepNotesPrint = Radius360XGlobal.IsAllow(ClientOptionEnum.REP_NOTES);
                    }                    
                }
            }
            catch (Exception e)
            {
                // Logs the exception with this class and method name; the properties set before
                // the failure stay as they are.
                AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Builds the document, exports it as high-quality PDF bytes into DocumentSource for the
        /// viewer, then clears the busy flag. An exception from the export is shown to the user as
        /// an alert containing the exception message.
        /// </summary>
        private async Task GenerateExportAndViewDocument()
        {
            try
            {
                Document = await GenerateSalesOrderPdfDocument();

                PdfFormatProvider provider = new PdfFormatProvider
                {
                    ExportSettings =
                    {
                        ImageQuality = ImageQuality.High
                    }
                };
                // The JPEG converter is a static setting of the Telerik extensibility manager used
                // during export. Each export path in this class sets it before exporting.
                FixedExtensibilityManager.JpegImageConverter = new JpegImageConverter();
                DocumentSource = provider.Export(Document);
                IsActivityInProgres = false;
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
        }
        /// <summary>
        /// Builds the item table and inserts it through the editor so it flows across as many pages
        /// as needed. It then draws the same header and footer tables at fixed positions on each
        /// page. Errors are shown as alerts, and the document built so far is still returned.
        /// </summary>
        private async Task<RadFixedDocument> GenerateSalesOrderPdfDocument()
        {
            RadFixedDocument document = new RadFixedDocument();
            try
            {
                using (RadFixedDocumentEditor editor = new RadFixedDocumentEditor(document))
                {
                    // The margins are left 20, top 400, right 20 and bottom 200. The flowed item
                    // table starts below the fixed header tables, which are drawn at y offsets up
                    // to 380, and the large bottom margin leaves room for the footer tables drawn
                    // from y 885.
                    editor.SectionProperties.PageMargins = new Telerik.Documents.Primitives.Thickness(20, 400, 20, 200);
                    try
                    {
                        Table table = new Table();
                        // The item table has no borders. Each item adds one row, and building its
                        // cells stores the column widths in the width fields.
                        table.Borders = new TableBorders(null);
                        table.LayoutType = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.TableLayoutType.ContentBased;

                        // Both loops also accumulate totals, rounding each quantity to two places
                        // before adding: 2.456 and 1.004 add up as 2.46 + 1.00 = 3.46. The
                        // case-and-bottle loop leaves TotalBOQuantity at zero.
                        if (IsEnableFamilyAutomataion)
                        {
                            foreach (var orderItem in OrderItems)
                            {
                                TotalQuantity = TotalQuantity + Math.Round(orderItem.Quantity, 2);
                                TotalSQty = TotalSQty + Math.Round(orderItem.SQty, 2);
                                // Product rows pass true, which formats the rate as currency. The
                                // tax rows added later use the default, so their rate shows as a
                                // percentage.
                                table = await GetSalesOrderItemTableWithCaseNBottle(orderItem, table, true);
                            }
                        }
                        else
                       {
                        foreach (var orderItem in OrderItems)
                            {
                                TotalQuantity = TotalQuantity + Math.Round(orderItem.Quantity, 2);
                                TotalSQty = TotalSQty + Math.Round(orderItem.SQty, 2);
                                TotalBOQuantity = TotalBOQuantity + Math.Round(orderItem.BackOrderQty, 2);
                                table = await GetSalesOrderItemTable(orderItem, table, true);
                            }
                       }
                        // Tax rows are appended to the same item table, so they follow the
                        // products across page breaks.
                        if (IsAnyItemTaxable)
                        {
                            // The type of the first tax record is used to fetch the tax group;
                            // when no record exists, null is passed as the type.
                            var taxRates = objRadius360XQuery.GetSalesTax(SalesOrder.TaxItemId);
                            string taxType = taxRates?.FirstOrDefault()?.Type;
                            var taxList = objRadius360XQuery.GetSalesTaxGroup(SalesOrder.TaxItemId, true, taxType);

                            if (taxList != null && taxList.Count > 0)
                            {
                                // Tax rows are added only when the order has stored tax details at
                                // all.
                                var isTax = objRadius360XQuery.GetTaxDetailsBySalesOrderId(SalesOrder.SalesOrderId, 0, true).Any();

                                if (isTax)
                                {
                                    // Adds one row per tax in the group. The rate shows as a
                                    // percentage, and the amount is the sum of the order's tax
                                    // detail amounts at that rate. Each rate and amount is added
                                    // to the running tax totals after rounding to roundUpDigit.
                                    foreach (MasterMod tax in taxList)
                                    {
                                        SalesOrderInvoice taxItems = new SalesOrderInvoice();
                                        taxItems.Name = "";
                                        taxItems.Description = tax.Name;
                                        taxItems.UOMName = "";
                                        taxItems.Quantity = 0.00;
                                        taxItems.BackOrderQty = 0.00;
                                        taxItems.Rate = tax.Rate;
                                        taxItems.SalesTax = "";
                                        // Two detail entries of 1.20 and 0.80 at the same rate
                                        // give an amount of 2.00 for that tax row.
                                        taxItems.Amount = objRadius360XQuery.GetTaxDetailsBySalesOrderId(SalesOrder.SalesOrderId, tax.Rate, false).Sum(x=>x.TaxAmount);

                                        TotalTaxRate = TotalTaxRate + Math.Round(taxItems.Rate, Radius360XGlobal.roundUpDigit);
                                        TotalTaxAmount = TotalTaxAmount + Math.Round(taxItems.Amount, Radius360XGlobal.roundUpDigit);

                                        table = IsEnableFamilyAutomataion
                                            ? await GetSalesOrderItemTableWithCaseNBottle(taxItems, table)
                                            : await GetSalesOrderItemTable(taxItems, table);
                                    }
                                }
                            }
                        }
                        // Inserting the table lays it out on as many pages as it needs within the
                        // margins above. The page loop below covers the pages created by this
                        // insertion.
                        editor.InsertTable(table);
                        _ = editor.Document.Pages;
                        // Every page gets the full header and footer, so the totals and signature
                        // repeat on each page rather than appearing only on the last one.
                        foreach (var page in editor.Document.Pages)
                        {
                            Block block1 = new Block();
                            block1.Measure();

                            FixedContentEditor graphicCntedit = new FixedContentEditor(page);

                            block1 = new Block();
                            // Gray 12-point footer text placed at x 250, y 1020.
                            block1.GraphicProperties.FillColor = new RgbColor(194,195,201);
                            block1.TextProperties.FontSize = 12;
                            block1.InsertText(Radius360XGlobal.Poweredby);
                            block1.Measure();
                            FixedContentEditor graphicCnted = new FixedContentEditor(page);
                            graphicCnted.Position.Translate(250, 1020);
                            graphicCnted.DrawBlock(block1);

                            // The logo table is drawn at (10, 15), above the company address
                            // block.
                            table = await GetCompanyLogoTable();
                            FixedContentEditor graphicCntedLogo = new FixedContentEditor(page);
                            graphicCntedLogo.Position.Translate(10, 15);
                            graphicCntedLogo.DrawTable(table);

                            table = GetComapnyAddressTable();
                            table.LayoutType = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.TableLayoutType.ContentBased;
                            FixedContentEditor graphicCntedCom = new FixedContentEditor(page);
                            // Each header table is measured against a 600 by 120 area before it is
                            // drawn at its fixed offset: the company block at y 120, the addresses
                            // at 210, the order info at 330 and the column header row at 380, just
                            // above the 400 top margin.
                            table.Measure(new Telerik.Documents.Primitives.Size(600, 120));
                            graphicCntedCom.Position.Translate(20, 120);
                            graphicCntedCom.DrawTable(table);
                            graphicCntedCom.DrawText(" ");

                            table = GetCustomerAddressTable();
                            table.LayoutType = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.TableLayoutType.ContentBased;
                            FixedContentEditor graphicCntBT = new FixedContentEditor(page);
                            table.Measure(new Telerik.Documents.Primitives.Size(600, 120));
                            graphicCntBT.Position.Translate(20, 210);
                            graphicCntBT.DrawTable(table);
                            graphicCntBT.DrawText(" ");

                            table = GetOrderInfoTable();
                            table.LayoutType = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.TableLayoutType.ContentBased;
                            FixedContentEditor graphicCntedOrder = new FixedContentEditor(page);
                            table.Measure(new Telerik.Documents.Primitives.Size(600, 120));
                            graphicCntedOrder.Position.Translate(20, 330);
                            graphicCntedOrder.DrawTable(table);
                            graphicCntedOrder.DrawText(" ");

                            // The header row reads the column width fields set while the item rows
                            // were built; building it before the item loop would give zero widths.
                            table = GetItemHeaderTextTable();
                            table.LayoutType = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.TableLayoutType.ContentBased;
                            FixedContentEditor graphicCntedItemHeader = new FixedContentEditor(page);
                            table.Measure(new Telerik.Documents.Primitives.Size(600, 120));
                            graphicCntedItemHeader.Position.Translate(20, 380);
                            graphicCntedItemHeader.DrawTable(table);

                            // The signature footer prints when there is a signature or any user
                            // detail.
                            if (!string.IsNullOrEmpty(SalesOrder.SignatureBase64) || !string.IsNullOrEmpty(Userdetail))
                            {
                                table = GetSignatureWithCompanyInfoTable();
                                table.LayoutType = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.TableLayoutType.ContentBased;
                                FixedContentEditor graphicSign = new FixedContentEditor(page);
                                graphicSign.Position.Translate(20, 935);
                                graphicSign.DrawTable(table);
                            }

                            // The sales-tax line at y 885 sits directly above the Total line at y
                            // 910.
                            if (IsAnyItemTaxable)
                            {
                                table = GetSalesTaxTotalTable();
                                table.LayoutType = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.TableLayoutType.ContentBased;
                                FixedContentEditor graphicCnteTax = new FixedContentEditor(page);
                                graphicCnteTax.Position.Translate(20, 885);
                                graphicCnteTax.DrawTable(table);
                            }

                            // The totals row is drawn on every page whatever the flags, in the
                            // layout chosen by family automation.
                            table = GetTotalTable();
                            table.LayoutType = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.TableLayoutType.ContentBased;
                            FixedContentEditor graphicCntedTotal = new FixedContentEditor(page);
                            graphicCntedTotal.Position.Translate(20, 910);
                            graphicCntedTotal.DrawTable(table);
                        }
                    }

                    catch (Exception ex)
                    {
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
        /// Appends one standard-layout row to the given table and returns that same table. Nothing
        /// is awaited, so it completes synchronously.
        /// </summary>
        public async Task<Table> GetSalesOrderItemTable(SalesOrderInvoice sOrderItem, Table table, bool isTaxableItem = false)
        {
            GetSalesOrderItemsRow(sOrderItem, table, isTaxableItem);
            return table;
        }
        /// <summary>
        /// Column order is SKU, description, UOM, quantity, optional back order, rate, amount and
        /// optional tax. GetItemHeaderTextTable, GetTotalTable and GetSalesTaxTotalTable lay out
        /// matching cells, so a column change has to be made in all four. Exceptions are logged and
        /// leave a partial row.
        /// </summary>
        private void GetSalesOrderItemsRow(SalesOrderInvoice sOrderItem, Table table, bool isTaxableItem)
        {
            try
            {
                TableRow row = table.Rows.AddTableRow();
                var horizontalCenterHorizontalAlignment = HorizontalAlignment.Center;
                table.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(10, 0, 10, 0);
                Telerik.Documents.Core.Fonts.FontFamily fontFamily = new Telerik.Documents.Core.Fonts.FontFamily("Arial");

                var cell1 = row.Cells.AddTableCell();
                Telerik.Documents.Primitives.Thickness thickness1 = new Telerik.Documents.Primitives.Thickness(5, 10, 5, 5);
                // SKU and description widths depend on the back-order and tax flags; the other
                // widths are fixed values from GetPreferredWidth.
                skuWidth = GetPreferredWidth("sku");
                PopulateHeaderValueCell(cell1, thickness1, skuWidth, sOrderItem.Name, fontFamily,1);

                desWidth = GetPreferredWidth("des");
                var cell2 = row.Cells.AddTableCell();
                PopulateHeaderValueCell(cell2, thickness1, desWidth, sOrderItem.Description, fontFamily);

                uomWidth = GetPreferredWidth("uom");
                var cell10 = row.Cells.AddTableCell();
                PopulateHeaderValueCell(cell10, thickness1, uomWidth, sOrderItem.UOMName, fontFamily);

                qtyWidth = GetPreferredWidth("qty");
                var cell3 = row.Cells.AddTableCell();
                // Quantities use the number format with roundUpDigit decimals; with roundUpDigit
                // 2, 1234.5 prints as "1,234.50" in an en-US culture.
                PopulateHeaderValueCell(cell3, thickness1, qtyWidth, sOrderItem.Quantity.ToString("N" + Radius360XGlobal.roundUpDigit), fontFamily, 0,
                    horizontalCenterHorizontalAlignment);

                if (IsBackOrderQtyVisible)
                {
                    boQtyWidth = GetPreferredWidth("boqty");
                    var cell4 = row.Cells.AddTableCell();
                    PopulateHeaderValueCell(cell4, thickness1, boQtyWidth, sOrderItem.BackOrderQty.ToString("N" + Radius360XGlobal.roundUpDigit),
                        fontFamily, 0, horizontalCenterHorizontalAlignment);
                }

                rateWidth = GetPreferredWidth("rate");
                var cell5 = row.Cells.AddTableCell();
                // Product rows show the rate as currency with roundUpDigit decimals. Tax rows show
                // the raw rate followed by "%", so 8.25 becomes "8.25%".
                var txt = isTaxableItem ? sOrderItem.Rate.ToString("C" + Radius360XGlobal.roundUpDigit) : sOrderItem.Rate.ToString()+"%";
                PopulateHeaderValueCell(cell5, thickness1, rateWidth, txt, fontFamily, 0,
                    horizontalCenterHorizontalAlignment);

                totalPriceWidth = GetPreferredWidth("totalprice");
                var cell7 = row.Cells.AddTableCell();
                PopulateHeaderValueCell(cell7, thickness1, totalPriceWidth,
                sOrderItem.Amount.ToString("C" + Radius360XGlobal.roundUpDigit), fontFamily, 0,
                    horizontalCenterHorizontalAlignment);

                // The tax cell shows the item's SalesTax text; tax rows carry an empty string
                // there.
                if (IsAnyItemTaxable)
                {
                    taxWidth = GetPreferredWidth("tax");
                    var cell8 = row.Cells.AddTableCell();
                    PopulateHeaderValueCell(cell8, thickness1, taxWidth, sOrderItem.SalesTax, fontFamily, 0,
                        horizontalCenterHorizontalAlignment);
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Appends one case-and-bottle row to the given table and returns that same table,
        /// synchronously.
        /// </summary>
        public async Task<Table> GetSalesOrderItemTableWithCaseNBottle(SalesOrderInvoice sOrderItem, Table table, bool isTaxableItem = false)
        {
            GetSalesOrderItemsRowWithCaseNBottle(sOrderItem, table, isTaxableItem);
            return table;
        }
        /// <summary>
        /// Case-and-bottle layout: SKU, description, quantity, SQty, rate, SPrice and amount. It
        /// has no UOM, back-order or tax cells even when those flags are on.
        /// GetItemHeaderTextWithCaseBotttleTable and GetTotalWithCaseNBottleTable follow the same
        /// order.
        /// </summary>
        private void GetSalesOrderItemsRowWithCaseNBottle(SalesOrderInvoice sOrderItem, Table table, bool isTaxableItem)
        {
            try
            {
                TableRow row = table.Rows.AddTableRow();
                var horizontalCenterHorizontalAlignment = HorizontalAlignment.Center;
                table.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(10, 0, 10, 0);
                Telerik.Documents.Core.Fonts.FontFamily fontFamily = new Telerik.Documents.Core.Fonts.FontFamily("Arial");

                var cell1 = row.Cells.AddTableCell();
                Telerik.Documents.Primitives.Thickness thickness1 = new Telerik.Documents.Primitives.Thickness(5, 10, 5, 5);
                skuWidth = GetPreferredWidth("sku");
                PopulateHeaderValueCell(cell1, thickness1, skuWidth, sOrderItem.Name, fontFamily, 1);

                desWidth = GetPreferredWidth("des");
                var cell2 = row.Cells.AddTableCell();
                PopulateHeaderValueCell(cell2, thickness1, desWidth, sOrderItem.Description, fontFamily);

                qtyWidth = GetPreferredWidth("qty");
                var cell3 = row.Cells.AddTableCell();
                PopulateHeaderValueCell(cell3, thickness1, qtyWidth, sOrderItem.Quantity.ToString("N" + Radius360XGlobal.roundUpDigit), fontFamily, 0,
                    horizontalCenterHorizontalAlignment);

                sQtyWidth = GetPreferredWidth("sqty");
                var cell4 = row.Cells.AddTableCell();
                PopulateHeaderValueCell(cell4, thickness1, sQtyWidth, sOrderItem.SQty.ToString("N" + Radius360XGlobal.roundUpDigit),
                        fontFamily, 0, horizontalCenterHorizontalAlignment);

                rateWidth = GetPreferredWidth("rate");
                var cell5 = row.Cells.AddTableCell();
                // Same rate formatting as the standard row: currency for product rows, raw value
                // plus "%" for tax rows.
                var rateTxt = isTaxableItem ? sOrderItem.Rate.ToString("C" + Radius360XGlobal.roundUpDigit) : sOrderItem.Rate.ToString() + "%";
                PopulateHeaderValueCell(cell5, thickness1, rateWidth, rateTxt, fontFamily, 0,
                    horizontalCenterHorizontalAlignment);

                sRateWidth = GetPreferredWidth("srate");
                var cell6 = row.Cells.AddTableCell();
                PopulateHeaderValueCell(cell6, thickness1, rateWidth, sOrderItem.SPrice.ToString("C" + Radius360XGlobal.roundUpDigit), fontFamily, 0,
                    horizontalCenterHorizontalAlignment);

                totalPriceWidth = GetPreferredWidth("totalprice");
                var cell7 = row.Cells.AddTableCell();
                PopulateHeaderValueCell(cell7, thickness1, totalPriceWidth,
                sOrderItem.Amount.ToString("C" + Radius360XGlobal.roundUpDigit), fontFamily, 0,
                    horizontalCenterHorizontalAlignment);

            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Single borderless cell holding the logo image, right-aligned within a 100-wide cell and
        /// drawn at (10, 15) on every page.
        /// </summary>
        public async Task<Table> GetCompanyLogoTable()
        {
            Table table = new Table();
            table.Borders = new TableBorders(null);
            table.DefaultCellProperties.Borders = new TableCellBorders(null, null, null, null);
            table.LayoutType = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.TableLayoutType.ContentBased;
            table.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(10, 0, 5, 0);

            Telerik.Documents.Core.Fonts.FontFamily fontFamily = new Telerik.Documents.Core.Fonts.FontFamily("Jokerman");

            TableRow row = table.Rows.AddTableRow();
            int span = 1;

            var cell = row.Cells.AddTableCell();

            await PopulateLogoColumnCell(cell, new Telerik.Documents.Primitives.Thickness(0), span,
                HorizontalAlignment.Right);
            return table;

        }
        /// <summary>
        /// Reads the file at LogoPath and inserts it scaled to 90 by 50. A null or missing path
        /// throws inside the inner try, which logs the error and leaves the cell without an image.
        /// </summary>
        private async Task PopulateLogoColumnCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness,
                                   int colspan, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
        {
            try
            {
                Telerik.Windows.Documents.Fixed.Model.Editing.Border borderEmpty = new Telerik.Windows.Documents.Fixed.Model.Editing.Border();
                cell.Borders = new TableCellBorders(null, null, null, null);
                cell.Padding = thickness;
                cell.ColumnSpan = colspan;
                cell.PreferredWidth = 100;

                try
                {
                    try
                    {
                        var m = File.ReadAllBytes(LogoPath);
                        if (m != null)
                        {
                            var imageSource = new ImageSource(new MemoryStream(m));
                            var blockImage = cell.Blocks.AddBlock();
                            blockImage.VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment.Bottom;
                            blockImage.HorizontalAlignment = horizontalAlignment;
                            blockImage.InsertImage(imageSource, new Telerik.Documents.Primitives.Size(90, 50));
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
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Top block of each page: the distributor address beside the PDF title, then a label row
        /// and a value row for the date, S.O. number and R.S.O. number. The value cells read
        /// SalesOrder directly, so the order must be loaded.
        /// </summary>
        public Table GetComapnyAddressTable()
        {
            Table table = new Table();
            RgbColor now = new RgbColor(255, 255, 255);
            table.DefaultCellProperties.Background = now;
            table.LayoutType = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.TableLayoutType.ContentBased;
            table.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(10, 0, 10, 0);
            TableRow row = table.Rows.AddTableRow();
            int span = 1;

            Telerik.Documents.Core.Fonts.FontFamily fontFamily = new Telerik.Documents.Core.Fonts.FontFamily("Arial");

            TableRow row1 = table.Rows.AddTableRow();

            span = 5;
            var cell = row1.Cells.AddTableCell();
            Telerik.Documents.Primitives.Thickness thickness = new Telerik.Documents.Primitives.Thickness(5, 0, 5, 0);
            // The address spans five columns and the title six. Blank five-column cells in the
            // rows below keep the label and value cells aligned to the right.
            PopulateCompanyAddressCell(cell, thickness, span, fontFamily);

            cell = row1.Cells.AddTableCell();
            PopulatePdfTitleCell(cell,PdfTitle, thickness,fontFamily);


            span = 5;
            TableRow row3 = table.Rows.AddTableRow();
            cell = row3.Cells.AddTableCell();
            PopulateCompanyAddressBlankCell(cell, thickness, span, fontFamily);

            thickness = new Telerik.Documents.Primitives.Thickness(5, 1, 5, 1);
            span = 3;
            cell = row3.Cells.AddTableCell();
            PopulateInvoiceCell(cell, Date, thickness, span, fontFamily);
            cell = row3.Cells.AddTableCell();
            PopulateInvoiceCell(cell, SONo, thickness, span, fontFamily);
            cell = row3.Cells.AddTableCell();
            PopulateInvoiceCell(cell, RSONo, thickness, span, fontFamily);

            TableRow row4 = table.Rows.AddTableRow();

            span = 5;
            cell = row4.Cells.AddTableCell();

            PopulateCompanyAddressBlankCell(cell, thickness, span, fontFamily);

            span = 3;
            cell = row4.Cells.AddTableCell();
            PopulateInvoiceCell(cell, SalesOrder.Date, thickness, span, fontFamily);
            cell = row4.Cells.AddTableCell();
            // S.O.No. shows ReferenceNumber and R.S.O.No. shows RadiusOrderNumber; either one
            // prints "Pending" when it is empty.
            var refNoTxt = (string.IsNullOrEmpty(SalesOrder.ReferenceNumber) ? "Pending" : SalesOrder.ReferenceNumber);
            PopulateInvoiceCell(cell, refNoTxt, thickness, span, fontFamily);
            cell = row4.Cells.AddTableCell();
            var radOrderNoTxt = (string.IsNullOrEmpty(SalesOrder.RadiusOrderNumber) ? "Pending" : SalesOrder.RadiusOrderNumber);
            PopulateInvoiceCell(cell, radOrderNoTxt, thickness, span, fontFamily);

            return table;


        }
        /// <summary>
        /// Three lines: the name in bold, the street, then city, state, zip and country joined with
        /// ", ". Every line tolerates a null Distributor.
        /// </summary>
        private void PopulateCompanyAddressCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness,
                                              int colspan, Telerik.Documents.Core.Fonts.FontFamily fontFamily, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
        {
            cell.Borders = new TableCellBorders(null, null, null, null);
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            cell.PreferredWidth = 490;
            var blockValue = cell.Blocks.AddBlock();
            blockValue.VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment.Top;
            blockValue.HorizontalAlignment = horizontalAlignment;

            blockValue.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Bold,
                Distributor?.name);
            blockValue.InsertLineBreak();

            blockValue.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Normal,
            Distributor?.street_address);
            blockValue.InsertLineBreak();

            var address2 = "";
            // A missing city leaves a leading separator: state "TX" and zip "75001" alone give ",
            // TX, 75001".
            address2 = address2 + (string.IsNullOrEmpty(Distributor?.city) ? "" : Distributor.city);
            address2 = address2 + (string.IsNullOrEmpty(Distributor?.state) ? "" : ", " + Distributor.state);
            address2 = address2 + (string.IsNullOrEmpty(Distributor?.zip) ? "" : ", " + Distributor.zip);
            address2 = address2 + (string.IsNullOrEmpty(Distributor?.country) ? "" : ", " + Distributor.country);


            blockValue.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Normal,
            address2);
        }
        /// <summary>
        /// Right-aligned, bottom-aligned bold title at 18 points, spanning six columns.
        /// </summary>
        private static void PopulatePdfTitleCell(TableCell cell, string txt, Telerik.Documents.Primitives.Thickness thickness,
                                              Telerik.Documents.Core.Fonts.FontFamily fontFamily)
        {
            cell.Padding = thickness;
            cell.ColumnSpan = 6;
            var block = cell.Blocks.AddBlock();
            block.VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment.Bottom;
            block.HorizontalAlignment = HorizontalAlignment.Right;
            block.TextProperties.FontSize = 18;
            block.TextProperties.Font = Telerik.Windows.Documents.Fixed.Model.Fonts.FontsRepository.Helvetica;
            block.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Bold, txt);
        }
        /// <summary>
        /// Fills a bill-to or ship-to cell. It writes an optional bold customer name, then the
        /// order's shipping or billing address picked by isShipAdd, truncated and padded with blank
        /// lines according to its length. Any exception is swallowed, and whatever was already
        /// inserted stays in the cell.
        /// </summary>
        private void PopulateAddressValueCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness, int colspan,
                                              Telerik.Documents.Core.Fonts.FontFamily fontFamily, string address, bool isShipAdd,
                                              HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
        {
            try
            {
                Telerik.Windows.Documents.Fixed.Model.Editing.Border borderEmpty = new Telerik.Windows.Documents.Fixed.Model.Editing.Border();
                cell.Borders = new TableCellBorders(borderEmpty, borderEmpty, borderEmpty, borderEmpty);
                cell.Padding = thickness;
                cell.ColumnSpan = colspan;
                cell.PreferredWidth = 384;
                var block = cell.Blocks.AddBlock();
                block.VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment.Top;
                block.HorizontalAlignment = horizontalAlignment;
                block.TextProperties.FontSize = 12;
                RgbColor now = new RgbColor(5, 18, 180);




                // The customer name line needs both the client option and a non-empty name.
                if (Radius360XGlobal.IsAllow(ClientOptionEnum.CUSTOMER_NAME_PRINT)&&
                    !string.IsNullOrEmpty(SalesOrder.CustomerName))
                {
                    block.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Bold,
                        SalesOrder.CustomerName);
                    block.InsertLineBreak();
                }

                var finalAddress = "";
                finalAddress = (isShipAdd ? SalesOrder.ShippingAddress : SalesOrder.BillingAddress) ?? "";

                // Addresses over 360 characters become their first 357 characters plus "...",
                // exactly 360 in total.
                finalAddress = finalAddress.Length > 360 ? finalAddress.Substring(0, 357) + "..." : finalAddress;
                if (!string.IsNullOrEmpty(finalAddress))
                {
                    block.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Bold,
                    finalAddress);
                    block.InsertLineBreak();
                }

                // One blank line is added for each full 60 characters the address is short of 360.
                // A 100-character address gets 260 / 60 = 4 blank lines, an empty one gets 6, and
                // a 360-character one gets none.
                var totalLength = 360 - finalAddress.Length;
                var toAddBlankLines = (totalLength) / 60;

                for (int i = 0; i < toAddBlankLines; i++)
                {
                    block.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Bold,
                       " ");
                    block.InsertLineBreak();
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Bill To and Ship To labels, then their address cells. Each pair is separated by two
        /// spacer cells of four spaces, so the columns line up in both rows.
        /// </summary>
        public Table GetCustomerAddressTable()
        {
            Table table = new Table
            {
                Borders = new TableBorders(null),
                DefaultCellProperties =
                {
                    Borders = new TableCellBorders(null, null, null, null),
                    Padding = new Telerik.Documents.Primitives.Thickness(0)
                }
            };

            Telerik.Documents.Core.Fonts.FontFamily fontFamily = new Telerik.Documents.Core.Fonts.FontFamily("Arial");

            TableRow rowHeader = table.Rows.AddTableRow();
            int span = 1;
            Telerik.Documents.Primitives.Thickness thickness1 = new Telerik.Documents.Primitives.Thickness(5, 2, 5, 2);

            TableRow rowValue = table.Rows.AddTableRow();
            TableCell cell = rowValue.Cells.AddTableCell();
            PopulateAddressCell(cell, BillTo, thickness1, span, fontFamily);
            rowValue.Cells.AddTableCell().Blocks.AddBlock().InsertText("    ");
            rowValue.Cells.AddTableCell().Blocks.AddBlock().InsertText("    ");

            cell = rowValue.Cells.AddTableCell();
            PopulateAddressCell(cell, ShipTo, thickness1, span, fontFamily);

            TableRow rowValue1 = table.Rows.AddTableRow();

            cell = rowValue1.Cells.AddTableCell();
            PopulateAddressValueCell(cell, thickness1, span, fontFamily, BillToAddress, false);

            rowValue1.Cells.AddTableCell().Blocks.AddBlock().InsertText("    ");
            rowValue1.Cells.AddTableCell().Blocks.AddBlock().InsertText("    ");

            cell = rowValue1.Cells.AddTableCell();
            PopulateAddressValueCell(cell, thickness1, span, fontFamily, ShipToAddress, true);

            return table;
        }
        /// <summary>
        /// Bold label cell 384 wide, vertically centered, with empty borders.
        /// </summary>
        private static void PopulateAddressCell(TableCell cell, string txt, Telerik.Documents.Primitives.Thickness thickness,
                                  int colspan,
                                  Telerik.Documents.Core.Fonts.FontFamily fontFamily, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
        {
            Telerik.Windows.Documents.Fixed.Model.Editing.Border borderEmpty = new Telerik.Windows.Documents.Fixed.Model.Editing.Border();
            cell.Borders = new TableCellBorders(borderEmpty, borderEmpty, borderEmpty, borderEmpty);
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            cell.PreferredWidth = 384;
            var block = cell.Blocks.AddBlock();
            block.VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment.Center;
            block.HorizontalAlignment = horizontalAlignment;
            RgbColor now = new RgbColor(5, 18, 180);

            block.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Bold, txt);
        }
        /// <summary>
        /// Label row for P.O. number, terms, rep, ship date and ship via, with preferred widths
        /// 152, 160, 152, 152 and 160 adding up to 776, then a value row. Empty values print as a
        /// single space, except ShipDate, which prints as an empty string when null.
        /// </summary>
        public Table GetOrderInfoTable()
        {
            Table table = new Table();
            RgbColor oRgbColor = new RgbColor(200, 235, 250);
            Telerik.Windows.Documents.Fixed.Model.Editing.Border oBorder = new Telerik.Windows.Documents.Fixed.Model.Editing.Border();
            table.Borders = new TableBorders(null);
            table.DefaultCellProperties.Borders = new TableCellBorders(null, null, null, null);
            table.LayoutType = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.TableLayoutType.ContentBased;
            table.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(0, 5, 0, 5);
            Telerik.Documents.Core.Fonts.FontFamily fontFamilyArial = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
            TableRow row = table.Rows.AddTableRow();
            int span = 1;
            Telerik.Documents.Primitives.Thickness thickness1 = new Telerik.Documents.Primitives.Thickness(5);

            TableRow row3 = table.Rows.AddTableRow();
            var width = 152;
            var cell = row3.Cells.AddTableCell();
            PopulateInvoiceHeaderCell(cell, width, PONo, thickness1, span, fontFamilyArial);
            cell = row3.Cells.AddTableCell();
            width = 160;
            PopulateInvoiceHeaderCell(cell, width, Terms, thickness1, span, fontFamilyArial);
            width = 152;
            cell = row3.Cells.AddTableCell();
            PopulateInvoiceHeaderCell(cell, width, Rep, thickness1, span, fontFamilyArial);
            cell = row3.Cells.AddTableCell();
            PopulateInvoiceHeaderCell(cell, width, ShipDate, thickness1, span, fontFamilyArial);
            cell = row3.Cells.AddTableCell();
            width = 160;
            PopulateInvoiceHeaderCell(cell, width, ShipVia, thickness1, span, fontFamilyArial);

            TableRow row4 = table.Rows.AddTableRow();

            cell = row4.Cells.AddTableCell();

            var txt = string.IsNullOrEmpty(SalesOrder.PONumber) ? " " : SalesOrder.PONumber;
            PopulateInvoiceHeaderValueCell(cell, txt, thickness1, span, fontFamilyArial);
            cell = row4.Cells.AddTableCell();
            var txt1 = string.IsNullOrEmpty(SalesOrder.TermName) ? " " : SalesOrder.TermName;
            PopulateInvoiceHeaderValueCell(cell, txt1, thickness1, span, fontFamilyArial);
            cell = row4.Cells.AddTableCell();
            var txt2 = string.IsNullOrEmpty(SalesOrder.SalesRepEntity) ? " " : SalesOrder.SalesRepEntity;
            PopulateInvoiceHeaderValueCell(cell, txt2, thickness1, span, fontFamilyArial);
            cell = row4.Cells.AddTableCell();
            PopulateInvoiceHeaderValueCell(cell, SalesOrder.ShipDate ?? "", thickness1, span, fontFamilyArial);
            cell = row4.Cells.AddTableCell();
            var txt3 = string.IsNullOrEmpty(SalesOrder.ShipMethodName) ? " " : SalesOrder.ShipMethodName;
            PopulateInvoiceHeaderValueCell(cell, txt3, thickness1, span, fontFamilyArial);

            return table;
        }
        /// <summary>
        /// Bold value cell, top- and right-aligned, with empty borders and no explicit width, so it
        /// takes the width set by the label above it.
        /// </summary>
        private static void PopulateInvoiceHeaderValueCell(TableCell cell, string txt, Telerik.Documents.Primitives.Thickness thickness, int colspan,
                                          Telerik.Documents.Core.Fonts.FontFamily fontFamily)
        {
            Telerik.Windows.Documents.Fixed.Model.Editing.Border oBorder = new Telerik.Windows.Documents.Fixed.Model.Editing.Border();
            cell.Borders = new TableCellBorders(oBorder, oBorder, oBorder, oBorder);
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;

            var block = cell.Blocks.AddBlock();
            block.VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment.Top;
            block.HorizontalAlignment = HorizontalAlignment.Right;
            block.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Bold, txt);
        }
        /// <summary>
        /// Gray column header row drawn at y 380 on each page. The standard branch matches
        /// GetSalesOrderItemsRow cell by cell, using the same flags and width fields. Family
        /// automation adds a second row through the case-and-bottle builder, and the row added
        /// first stays empty.
        /// </summary>
        public Table GetItemHeaderTextTable()
        {
            Table table = new Table();
            RgbColor oRgbColor = new RgbColor(230, 230, 230);
            Telerik.Windows.Documents.Fixed.Model.Editing.Border oBorder = new Telerik.Windows.Documents.Fixed.Model.Editing.Border();
            table.Borders = new TableBorders(null);
            table.DefaultCellProperties.Borders = new TableCellBorders(oBorder, oBorder, oBorder, oBorder);
            table.DefaultCellProperties.Background = oRgbColor;
            table.LayoutType = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.TableLayoutType.ContentBased;
            table.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(0, 5, 0, 5);
            Telerik.Documents.Core.Fonts.FontFamily fontFamilyJN = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
            TableRow row = table.Rows.AddTableRow();
            Telerik.Documents.Primitives.Thickness thickness1 = new Telerik.Documents.Primitives.Thickness(5);
            if(IsEnableFamilyAutomataion)
            {
                GetItemHeaderTextWithCaseBotttleTable(table);
            }
            else
            {
                PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness1, skuWidth, Product, fontFamilyJN);
                PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness1, desWidth, Description, fontFamilyJN);
                PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness1, uomWidth, Uom, fontFamilyJN);
                PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness1, qtyWidth, Quantity, fontFamilyJN);
                if (IsBackOrderQtyVisible)
                {
                    PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness1, boQtyWidth, BOQuantity, fontFamilyJN);
                }
                PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness1, rateWidth, Rate, fontFamilyJN);
                PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness1, totalPriceWidth, Amount, fontFamilyJN);

                if (IsAnyItemTaxable)
                {
                    PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness1, taxWidth, Tax, fontFamilyJN);
                }
            }
            return table;
        }

        /// <summary>
        /// Header row for the case-and-bottle layout, in the same order as its item rows.
        /// </summary>
        public Table GetItemHeaderTextWithCaseBotttleTable(Table table)
        {
            Telerik.Documents.Core.Fonts.FontFamily fontFamilyJN = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
            TableRow row = table.Rows.AddTableRow();
            Telerik.Documents.Primitives.Thickness thickness1 = new Telerik.Documents.Primitives.Thickness(5);
            PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness1, skuWidth, Product, fontFamilyJN);
            PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness1, desWidth, Description, fontFamilyJN);
            PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness1, qtyWidth, Quantity, fontFamilyJN);
            PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness1, sQtyWidth, SQuantity, fontFamilyJN);
            PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness1, rateWidth, Rate, fontFamilyJN);
            PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness1, sRateWidth, SRate, fontFamilyJN);
            PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness1, totalPriceWidth, Amount, fontFamilyJN);
            
            return table;
        }

        /// <summary>
        /// Totals row aligned under the item columns. The label spans the SKU, description and UOM
        /// widths, followed by the total quantity, an optional back-order total, a blank rate cell,
        /// and the order's TotalAmount across the amount and tax widths. With no tax and no
        /// back-order column, the label spans 158 + 257 + 90.2 = 505.2.
        /// </summary>
        public Table GetTotalTable()
        {
            Table table = new Table();
            RgbColor oRgbColor = new RgbColor(255, 255, 255);
            table.Borders = new TableBorders(null);
            table.DefaultCellProperties.Background = oRgbColor;
            table.LayoutType = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.TableLayoutType.ContentBased;
            table.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(0, 5, 0, 5);
            Telerik.Documents.Core.Fonts.FontFamily fontFamilyJN = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
            TableRow row = table.Rows.AddTableRow();

            if (IsEnableFamilyAutomataion)
            {
                GetTotalWithCaseNBottleTable(table);
            }
            else
            {
                Telerik.Windows.Documents.Fixed.Model.Editing.Border oBorder = new Telerik.Windows.Documents.Fixed.Model.Editing.Border();
                var rightAlignment = HorizontalAlignment.Right;
                Telerik.Windows.Documents.Fixed.Model.Editing.Tables.TableCellBorders oTableCellBorders = new Telerik.Windows.Documents.Fixed.Model.Editing.Tables.TableCellBorders(oBorder, oBorder, oBorder, oBorder);

                var cell = row.Cells.AddTableCell();
                Telerik.Documents.Primitives.Thickness thickness1 = new Telerik.Documents.Primitives.Thickness(5);
                double width = skuWidth;
                width = width + desWidth;
                width = width + uomWidth;
                PopulateTotalValueCell(cell, thickness1, width, Total, fontFamilyJN, oTableCellBorders,
                    rightAlignment);

                var horizontalCenterHorizontalAlignment = HorizontalAlignment.Center;
                PopulateTotalValueCell(row.Cells.AddTableCell(), thickness1, qtyWidth,
                    TotalQuantity.ToString("N" + Radius360XGlobal.roundUpDigit), fontFamilyJN, oTableCellBorders, horizontalCenterHorizontalAlignment);
                if (IsBackOrderQtyVisible)
                {
                    PopulateTotalValueCell(row.Cells.AddTableCell(), thickness1, boQtyWidth,
                        TotalBOQuantity.ToString("N" + Radius360XGlobal.roundUpDigit), fontFamilyJN, oTableCellBorders, horizontalCenterHorizontalAlignment);
                }
                PopulateTotalValueCell(row.Cells.AddTableCell(), thickness1, rateWidth, "", fontFamilyJN, oTableCellBorders, horizontalCenterHorizontalAlignment);

                // Amount and tax share one cell, so the row still spans the same total width as
                // the item rows.
                width = totalPriceWidth;
                width = width + (IsAnyItemTaxable ? taxWidth : 0);
                PopulateTotalValueCell(row.Cells.AddTableCell(), thickness1, width,
                    SalesOrder.TotalAmount.ToString("C" + Radius360XGlobal.roundUpDigit), fontFamilyJN, oTableCellBorders,
                    horizontalCenterHorizontalAlignment);
            }
            
            
            return table;
        }

        /// <summary>
        /// Case-and-bottle totals: the label spans SKU plus description, then the total quantity
        /// and total SQty, and TotalAmount spans the rate, SPrice and amount widths.
        /// </summary>
        public Table GetTotalWithCaseNBottleTable(Table table)
        {
            Telerik.Documents.Core.Fonts.FontFamily fontFamilyJN = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
            TableRow row = table.Rows.AddTableRow();
            Telerik.Windows.Documents.Fixed.Model.Editing.Border oBorder = new Telerik.Windows.Documents.Fixed.Model.Editing.Border();
            var rightAlignment = HorizontalAlignment.Right;
            Telerik.Windows.Documents.Fixed.Model.Editing.Tables.TableCellBorders oTableCellBorders = new Telerik.Windows.Documents.Fixed.Model.Editing.Tables.TableCellBorders(oBorder, oBorder, oBorder, oBorder);

            var cell = row.Cells.AddTableCell();
            Telerik.Documents.Primitives.Thickness thickness1 = new Telerik.Documents.Primitives.Thickness(5);
            double width = skuWidth;
            width = width + desWidth;
            PopulateTotalValueCell(cell, thickness1, width, Total, fontFamilyJN, oTableCellBorders,
                rightAlignment);

            var horizontalCenterHorizontalAlignment = HorizontalAlignment.Center;
            PopulateTotalValueCell(row.Cells.AddTableCell(), thickness1, qtyWidth,
                TotalQuantity.ToString("N" + Radius360XGlobal.roundUpDigit), fontFamilyJN, oTableCellBorders, horizontalCenterHorizontalAlignment);
            PopulateTotalValueCell(row.Cells.AddTableCell(), thickness1, sQtyWidth,
                TotalSQty.ToString("N" + Radius360XGlobal.roundUpDigit), fontFamilyJN, oTableCellBorders, horizontalCenterHorizontalAlignment);
            
            width = 0;
            width = totalPriceWidth + rateWidth + sRateWidth;
            PopulateTotalValueCell(row.Cells.AddTableCell(), thickness1, width,
                SalesOrder.TotalAmount.ToString("C" + Radius360XGlobal.roundUpDigit), fontFamilyJN, oTableCellBorders,
                horizontalCenterHorizontalAlignment);
            return table;
        }
        /// <summary>
        /// Sales-tax total line drawn at y 885. The label spans the SKU, description, UOM and
        /// quantity widths, followed by an optional blank back-order cell, the summed rate with
        /// "%", and TotalTaxAmount across the amount and tax widths. With tax on and back order
        /// off, the label spans 143 + 232 + 90.2 + 90.2 = 555.4.
        /// </summary>
        public Table GetSalesTaxTotalTable()
        {
            Table table = new Table();
            table.Borders = new TableBorders(null);
            table.LayoutType = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.TableLayoutType.ContentBased;
            table.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(0, 5, 0, 5);
            Telerik.Documents.Core.Fonts.FontFamily fontFamilyJN = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
            TableRow row = table.Rows.AddTableRow();
            Telerik.Windows.Documents.Fixed.Model.Editing.Border oOrderBorder = new Telerik.Windows.Documents.Fixed.Model.Editing.Border();
            var rightAlignment = HorizontalAlignment.Right;
            var cell = row.Cells.AddTableCell();
            // Cells have left, top and right borders but no bottom border, so this line meets the
            // Total row drawn 25 units lower.
            Telerik.Windows.Documents.Fixed.Model.Editing.Tables.TableCellBorders oTableCellBorders =
                new Telerik.Windows.Documents.Fixed.Model.Editing.Tables.TableCellBorders(oOrderBorder, oOrderBorder, oOrderBorder, null);
            Telerik.Documents.Primitives.Thickness thickness1 = new Telerik.Documents.Primitives.Thickness(5);
            double width = skuWidth;
            width = width + desWidth;
            width = width + uomWidth;
            width = width + qtyWidth;
            PopulateTotalValueCell(row.Cells.AddTableCell(), thickness1, width, SalesTaxTotal, fontFamilyJN, oTableCellBorders,
                rightAlignment);

            if (IsBackOrderQtyVisible)
            {
                PopulateTotalValueCell(row.Cells.AddTableCell(), thickness1, boQtyWidth, "", fontFamilyJN, oTableCellBorders,
                rightAlignment);
            }
            var horizontalCenterHorizontalAlignment = HorizontalAlignment.Center;
            // The rate total uses default double formatting, not roundUpDigit, so 7.5 prints as
            // "7.5%".
            PopulateTotalValueCell(row.Cells.AddTableCell(), thickness1, rateWidth, TotalTaxRate.ToString() + "%", fontFamilyJN, oTableCellBorders,
                horizontalCenterHorizontalAlignment);

            width = totalPriceWidth;
            width = width + (IsAnyItemTaxable ? taxWidth : 0);

            PopulateTotalValueCell(row.Cells.AddTableCell(), thickness1, width,
                TotalTaxAmount.ToString("C" + Radius360XGlobal.roundUpDigit), fontFamilyJN, oTableCellBorders,
                horizontalCenterHorizontalAlignment);
            return table;
        }
  
        /// <summary>
        /// Bold, top-aligned total cell whose borders, width and alignment all come from the
        /// caller.
        /// </summary>
        private static void PopulateTotalValueCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness,
            double preferredWidth, string txt, Telerik.Documents.Core.Fonts.FontFamily fontFamily,
            Telerik.Windows.Documents.Fixed.Model.Editing.Tables.TableCellBorders tCellborder,
            HorizontalAlignment hAlignment)
        {

            cell.Borders = tCellborder;
            cell.Padding = thickness;
            cell.PreferredWidth = preferredWidth;

            var block = cell.Blocks.AddBlock();
            block.VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment.Top;
            block.HorizontalAlignment = hAlignment;
            block.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Bold, txt);
        }
        /// <summary>
        /// Footer drawn at y 935: a wide first cell with rep notes (when enabled) above the user
        /// detail, then a spacer cell, then the signature cell. The first cell's width adds up
        /// seven column width fields; columns absent from the current layout contribute zero.
        /// </summary>
        public Table GetSignatureWithCompanyInfoTable()
        {
            Table table = new Table();
            RgbColor oRgbColor = new RgbColor(200, 235, 250);
            Telerik.Windows.Documents.Fixed.Model.Editing.Border oBorder = new Telerik.Windows.Documents.Fixed.Model.Editing.Border();
            table.Borders = new TableBorders(null);
            table.DefaultCellProperties.Borders = new TableCellBorders(null, null, null, null);
            table.LayoutType = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.TableLayoutType.ContentBased;
            table.DefaultCellProperties.Padding = new Telerik.Documents.Primitives.Thickness(0, 10, 0, 10);
            Telerik.Documents.Core.Fonts.FontFamily fontFamilyJN = new Telerik.Documents.Core.Fonts.FontFamily("Arial");
            TableRow row1 = table.Rows.AddTableRow();
            int span = 1;
            TableRow row = table.Rows.AddTableRow();

            var cell = row.Cells.AddTableCell();

            // Rep notes print as "Rep Notes: " plus the text only when the option is on and notes
            // exist; otherwise the text is a single space.
            string txt = IsRepNotesPrint ?
                            string.IsNullOrEmpty(SalesOrder.RepNotes) ? 
                            " " : "Rep Notes: " + SalesOrder.RepNotes : 
                            " ";
            Telerik.Documents.Primitives.Thickness thickness1 = new Telerik.Documents.Primitives.Thickness(5);
            double width = skuWidth + desWidth + uomWidth + qtyWidth + sQtyWidth + boQtyWidth + rateWidth;
            if (IsRepNotesPrint)
            {
                PopulateHeaderValueCell(cell, thickness1, width, txt, fontFamilyJN);
            }
            row.Cells.AddTableCell().Blocks.AddBlock().InsertText(" ");
            PopulateHeaderValueCell(cell, thickness1, width, Userdetail, fontFamilyJN);
            cell = row.Cells.AddTableCell();
           
            thickness1 = new Telerik.Documents.Primitives.Thickness(0, 5, 0, 5);
            PopulateSignatureCell(cell, thickness1, span, fontFamilyJN);
            return table;
        }
        private static void PopulateCompanyInfoCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness, int colspan, Telerik.Documents.Core.Fonts.FontFamily fontFamily,
                                                      HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
        {

            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            cell.PreferredWidth = 385;

            var block = cell.Blocks.AddBlock();
            block.VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment.Top;
            block.HorizontalAlignment = horizontalAlignment;
            RgbColor now = new RgbColor(5, 18, 180);

            block.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Bold, "");
            block.InsertLineBreak();
        }
        /// <summary>
        /// The cell width spans the SPrice, amount and tax widths. A non-blank SignatureBase64 is
        /// decoded and drawn right-aligned at 90 by 50, with SignaturePrinted below it. Invalid
        /// Base64 throws a FormatException, which is logged and leaves the cell without an image.
        /// </summary>
        private void PopulateSignatureCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness, int colspan, Telerik.Documents.Core.Fonts.FontFamily fontFamily)
        {
            try
            {
                Telerik.Windows.Documents.Fixed.Model.Editing.Border borderEmpty = new Telerik.Windows.Documents.Fixed.Model.Editing.Border();

                cell.Padding = thickness;
                cell.ColumnSpan = colspan;
                cell.PreferredWidth = sRateWidth + totalPriceWidth + taxWidth;
                if (!string.IsNullOrWhiteSpace(SalesOrder.SignatureBase64))
                {
                    var imgByte = Convert.FromBase64String(SalesOrder.SignatureBase64);
                    using (var ms = new MemoryStream(imgByte, writable: true))
                    {
                        var imageSource = new ImageSource(new MemoryStream(imgByte));
                        var blockImage = cell.Blocks.AddBlock();
                        blockImage.VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment.Top;
                        blockImage.HorizontalAlignment = HorizontalAlignment.Right;
                        blockImage.InsertImage(imageSource, new Telerik.Documents.Primitives.Size(90, 50));
                        blockImage.InsertLineBreak();

                        blockImage.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Bold, SignaturePrinted ?? "");

                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Maps a column key to its preferred width. SKU and description come from GetWidth, the
        /// numeric columns are 90.2 and tax is 40; any other key gives 0.
        /// </summary>
        private double GetPreferredWidth(string colName, bool isHeader = false)
        {
            double getWidth = 0;
            switch (colName)
            {
                #region SKU
                case "sku":
                    {
                        getWidth = GetWidth(colName);
                        break;
                    }
                #endregion
                #region DESCRIPTION
                case "des":
                    {
                        getWidth = GetWidth(colName);
                        break;
                    }
                #endregion
                #region QUANTITY,UOM,PRICE,TOTAL PRICE
                case "qty":
                    {
                        getWidth = 90.2;
                        break;
                    }
                case "uom":
                    {
                        getWidth = 90.2;
                        break;
                    }
                case "sqty":
                    {
                        getWidth = 90.2;
                        break;
                    }
                case "rate":
                    {
                        getWidth = 90.2;
                        break;
                    }
                case "boqty":
                    {
                        getWidth = 90.2;
                        break;
                    }
                case "srate":
                    {
                        getWidth = 90.2;
                        break;
                    }
                case "totalprice":
                    {
                        getWidth = 90.2;
                        break;
                    }
                #endregion
                #region TAXABLE
                case "tax":
                    {
                        getWidth = 40;
                        break;
                    }
                    #endregion
            }
            return getWidth;
        }

        /// <summary>
        /// SKU and description shrink as optional columns appear, keeping a standard row at about
        /// 776. With neither column: 158 + 257 + 4 × 90.2 = 775.8. Back order only: 113 + 212 + 5 ×
        /// 90.2 = 776. Tax only: 143 + 232 + 4 × 90.2 + 40 = 775.8. Both: 98 + 187 + 5 × 90.2 + 40
        /// = 776. Any key other than "sku" gets the description width.
        /// </summary>
        private int GetWidth(string colName)
        {
            int getWidth = 0;

            if (!IsBackOrderQtyVisible && !IsAnyItemTaxable)
            {
                if (colName == "sku")
                {
                    getWidth = 158;
                }
                else
                {
                    getWidth = 257;
                }
            }
            else if (IsBackOrderQtyVisible && IsAnyItemTaxable)
            {
                if (colName == "sku")
                {
                    getWidth = 98;
                }
                else
                {
                    getWidth = 187;
                }
            }
            else if (IsBackOrderQtyVisible)
            {
                if (colName == "sku")
                {
                    getWidth = 113;
                }
                else
                {
                    getWidth = 212;
                }
            }
            else if (IsAnyItemTaxable)
            {
                if (colName == "sku")
                {
                    getWidth = 143;
                }
                else
                {
                    getWidth = 232;
                }
            }

            return getWidth;
        }

        /// <summary>
        /// Borderless, 12-point, normal-weight cell used for item values and footer text;
        /// preferredWidth is the value held in the width field for its column.
        /// </summary>
        private static void PopulateHeaderValueCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness, double preferredWidth,
                                                   string txt, Telerik.Documents.Core.Fonts.FontFamily fontFamily, int colCount = 0,
                                                   HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
        {
            cell.Borders = new TableCellBorders(null, null, null, null);
            cell.Padding = thickness;
            cell.PreferredWidth = preferredWidth;
            var block = cell.Blocks.AddBlock();
            block.HorizontalAlignment = horizontalAlignment;
            block.TextProperties.FontSize = 12;
            block.VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment.Top;
            block.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Normal, txt);
        }
        /// <summary>
        /// Header label cell: right-aligned, 12 points, with its own empty borders in place of the
        /// table default. The gray background still comes from the table default.
        /// </summary>
        private static void PopulateHeaderDesCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness, double preferredWidth,
                                                  string txt, Telerik.Documents.Core.Fonts.FontFamily fontFamily)
        {
            cell.Borders = new TableCellBorders(null, null, null, null);
            cell.Padding = thickness;
            cell.PreferredWidth = preferredWidth;
            var block = cell.Blocks.AddBlock();
            block.TextProperties.FontSize = 12;
            block.VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment.Top;
            block.HorizontalAlignment = HorizontalAlignment.Right;
            block.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Normal, txt);
        }
        /// <summary>
        /// Placeholder spanning colspan columns that holds an empty bold run and a line break, so a
        /// cell occupies those columns in its row.
        /// </summary>
        private static void PopulateCompanyAddressBlankCell(TableCell cell, Telerik.Documents.Primitives.Thickness thickness,
                                               int colspan, Telerik.Documents.Core.Fonts.FontFamily fontFamily)
        {
            cell.Borders = new TableCellBorders(null, null, null, null);
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            var block = cell.Blocks.AddBlock();
            block.VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment.Top;
            block.HorizontalAlignment = HorizontalAlignment.Center;
            RgbColor now = new RgbColor(5, 18, 180);

            block.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Bold, "");
            block.InsertLineBreak();
        }
        /// <summary>
        /// Bold, right-aligned, vertically centered label with an explicit preferred width, which
        /// GetOrderInfoTable passes for each column.
        /// </summary>
        private static void PopulateInvoiceHeaderCell(TableCell cell, int width, string txt,
                                          Telerik.Documents.Primitives.Thickness thickness, int colspan,
                                          Telerik.Documents.Core.Fonts.FontFamily fontFamily)
        {
            Telerik.Windows.Documents.Fixed.Model.Editing.Border oBorder = new Telerik.Windows.Documents.Fixed.Model.Editing.Border();
            cell.Borders = new TableCellBorders(oBorder, oBorder, oBorder, oBorder);
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            cell.PreferredWidth = width;

            var block = cell.Blocks.AddBlock();
            block.VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment.Center;
            block.HorizontalAlignment = HorizontalAlignment.Right;
            block.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Bold, txt);
        }
        /// <summary>
        /// Bold, 12-point, right-aligned cell fixed at width 95, used for both the labels and the
        /// values of the date and order number block.
        /// </summary>
        private static void PopulateInvoiceCell(TableCell cell, string txt,
                                          Telerik.Documents.Primitives.Thickness thickness, int colspan,
                                          Telerik.Documents.Core.Fonts.FontFamily fontFamily)
        {
            Telerik.Windows.Documents.Fixed.Model.Editing.Border oBorder = new Telerik.Windows.Documents.Fixed.Model.Editing.Border();
            cell.Borders = new TableCellBorders(oBorder, oBorder, oBorder, oBorder);
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            cell.PreferredWidth = 95;

            var block = cell.Blocks.AddBlock();
            block.VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment.Top;
            block.HorizontalAlignment = HorizontalAlignment.Right;
            block.TextProperties.FontSize = 12;
            block.InsertText(fontFamily, Telerik.Documents.Core.Fonts.FontStyles.Normal, Telerik.Documents.Core.Fonts.FontWeights.Bold, txt);
        }
        /// <summary>
        /// Exports Document again to PDF bytes and opens the email popup with them, choosing the
        /// screen type from ComingFrom. Errors are logged, and no popup opens.
        /// </summary>
        [RelayCommand]
        public async Task EmailPopup()
        {
            try
            {
                PdfFormatProvider provider = new PdfFormatProvider
                {
                    ExportSettings =
                    {
                        ImageQuality = ImageQuality.High
                    }
                };
                FixedExtensibilityManager.JpegImageConverter = new JpegImageConverter();
                Bytes = provider.Export(Document);

                string ScreenType = "";
                if (ComingFrom == "Submitted")
                {
                    ScreenType = EnumSFAEmailScreens.SubmittedOrder.ToString();
                }
                else
                {
                    ScreenType = EnumSFAEmailScreens.SalesOrders.ToString();
                }
                await Shell.Current.ShowPopupAsync(new InvoiceEmailPopup(EmailBody, Title, SalesOrder.CustomerId, null, ScreenType, Bytes));
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Exports Document to bytes and sends them to PrintService as "OrderPdf.pdf" when it
        /// reports that it can print; otherwise nothing happens. Exceptions are not caught here.
        /// </summary>
        [RelayCommand]
        public async Task Print()
        {
            PdfFormatProvider provider = new PdfFormatProvider
            {
                ExportSettings =
                    {
                        ImageQuality = ImageQuality.High
                    }
            };
            FixedExtensibilityManager.JpegImageConverter = new JpegImageConverter();
            Bytes = provider.Export(Document);

            Stream stream = new MemoryStream(Bytes);
            PrintService printService = new PrintService();
            if (printService.CanPrint())
            {
                await printService.PrintFile(stream,"OrderPdf.pdf");
            }
        }
    }
}
