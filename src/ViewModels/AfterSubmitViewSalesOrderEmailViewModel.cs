/*
 * Builds the review screen for one sales order, either a pending order or one already submitted,
 * and renders it three ways: an HTML page for an in-app web view, an HTML email body, and a
 * Telerik fixed-layout PDF. Shell navigation fills ComingFrom and Customer. The Customer setter
 * runs DataParameterCalled, which loads the order, its lines, terms, shipping method, sales rep,
 * company and signature into observable properties and writes both HTML strings. The PDF path,
 * GenerateExportAndViewDocument through GenerateSampleDocument and the Get...Table builders, reads
 * those same properties, so it needs a completed load first. OpenEmailPopup passes the email body
 * to a popup with the signature attached as an inline image.
 */
using BelraTro.Helpers;
using BelraTro.Models;
using Microsoft.Maui.Controls;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Views;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.Export;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Editing.Tables;
using Telerik.Windows.Documents.Fixed.Model.ColorSpaces;
using Telerik.Documents.Core.Fonts;
using Application = Microsoft.Maui.Controls.Application;
using System.Net.Mail;
using BelraTro.PopUpPages;
using BelraTro.Views;
using static BelraTro.Helpers.LQDate;
using Image = Microsoft.Maui.Controls.Image;
using Border = Telerik.Windows.Documents.Fixed.Model.Editing.Border;
using Thickness = Telerik.Documents.Primitives.Thickness;
using Size = Telerik.Documents.Primitives.Size;
using HorizontalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.HorizontalAlignment;
using VerticalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.VerticalAlignment;
using FontFamily = Telerik.Documents.Core.Fonts.FontFamily;
using ImageSource = Telerik.Windows.Documents.Fixed.Model.Resources.ImageSource;
using FontsRepository = Telerik.Windows.Documents.Fixed.Model.Fonts.FontsRepository;
using FontWeights = Telerik.Documents.Core.Fonts.FontWeights;

namespace BelraTro.ViewModels
{
    [QueryProperty(nameof(ComingFrom), nameof(ComingFrom))]
    [QueryProperty(nameof(Customer), nameof(Customer))]
    public partial class AfterSubmitViewSalesOrderEmailViewModel : BBaseViewModel
    {
        /// <summary>
        /// Sets a provisional title from the logged-in user name. DataParameterCalled replaces it
        /// once a non-null Customer arrives. Both action buttons start visible.
        /// </summary>
        public AfterSubmitViewSalesOrderEmailViewModel()
        {
            Title = Radius360XGlobal.GetLoginUserName() + "-Sales Order";
            EmailBtnIsVisible = true;
            PrintBtnIsVisible = true;
        }
        /// <summary>
        /// Backing field for ComingFrom. Every branch on it compares with the exact text
        /// "Submitted", which selects the submitted-order path. Any other value, null included,
        /// selects the pending-order path.
        /// </summary>
        private string comingFrom;
        /// <summary>
        /// Base64 signature text read from the order's document record. The HTML embeds it as a
        /// data URI, and OpenEmailPopup decodes it into the email's inline attachment.
        /// </summary>
        [ObservableProperty]
        string signImage;
        private CustomerGridProperty customer;

        /*for Pdf Start*/
        [ObservableProperty]
        string product = "";
        /*end*/

        [CommunityToolkit.Mvvm.Input.RelayCommand]
        internal async Task BackButton(string sText)
        {
            // Pops one level off the Shell navigation stack, back to the page that opened this
            // one.
            await Microsoft.Maui.Controls.Shell.Current.GoToAsync("..");
        }
        /// <summary>
        /// HTML from DataParameterCalled whose signature tag points at content id "id1". The
        /// signature only renders when the body is sent with the linked resource that
        /// OpenEmailPopup builds under that id.
        /// </summary>
        [ObservableProperty]
        string emailBody;
        /// <summary>
        /// Must hold its final value before Customer is assigned, because the Customer setter runs
        /// DataParameterCalled at once and that method branches on this value.
        /// </summary>
        public string ComingFrom
        {
            get
            {
                return comingFrom;
            }
            set
            {
                comingFrom = value;
                OnPropertyChanged(nameof(ComingFrom));

            }
        }

        /// <summary>
        /// Order header that every rendering reads. It is loaded for pending and submitted orders
        /// alike. It stays null when the lookup finds nothing, so header cells stay empty and the
        /// HTML total prints 0.
        /// </summary>
        [ObservableProperty]
        SalesOrder unsentSalesOrderLocal;

        /// <summary>
        /// Lines of the loaded order. Only assigned when an order was found, so a load without one
        /// keeps the previous collection, which is null on the first load.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<SalesOrderInvoice> orderItems;

        [ObservableProperty]
        bool emailBtnIsVisible;

        [ObservableProperty]
        bool printBtnIsVisible;

        [ObservableProperty]
        string emailBtnText;

        [ObservableProperty]
        string clientAddress;

        [ObservableProperty]
        string printBtnText;

        /// <summary>
        /// Bytes of the last exported PDF, set by GenerateExportAndViewDocument before it writes
        /// them to disk.
        /// </summary>
        [ObservableProperty]
        byte[] byteArray;

        /// <summary>
        /// Signature used only by the PDF path. When empty, GenerateSampleDocument skips the
        /// signature block and draws the totals at y 935 instead of 910.
        /// </summary>
        [ObservableProperty]
        string signatureBase64;

        /// <summary>
        /// Company record for the logged-in user, or the demo company for demo users. It supplies
        /// the letterhead in the HTML, the PDF address cell and the contact block.
        /// </summary>
        [ObservableProperty]
        r360stats distributor;

        [ObservableProperty]
        User userdetail;

        /// <summary>
        /// Adds the back-order column to the PDF heading and value rows. It also switches
        /// GetPreferredWidth to its narrower widths so the extra column fits the same total.
        /// </summary>
        [ObservableProperty]
        bool isBackOrderQtyVisible;

        /// <summary>
        /// True only when the order names a tax item and at least one line is taxable. It adds a
        /// Tax column to every HTML row, the per-rate tax rows and the Total Tax row.
        /// </summary>
        [ObservableProperty]
        bool isAnyItemTaxable;

        /// <summary>
        /// Heading text over the billing address box in GetAddressTable. SetPdfDynamicText sets it
        /// to "BillTo".
        /// </summary>
        [ObservableProperty]
        string billTo;

        /// <summary>
        /// Heading text over the shipping address box in GetAddressTable.
        /// </summary>
        [ObservableProperty]
        string shipTo;

        /// <summary>
        /// PO number shown in the HTML header row, taken from the order record in either mode.
        /// GetInvoiceTable also uses it as the text of its first heading cell.
        /// </summary>
        [ObservableProperty]
        string pONo;

        /// <summary>
        /// Text of the second heading cell in the PDF order header block.
        /// </summary>
        [ObservableProperty]
        string terms;

        [ObservableProperty]
        string uom;

        /// <summary>
        /// Text of the third heading cell in the PDF order header block.
        /// </summary>
        [ObservableProperty]
        string rep;

        /// <summary>
        /// Ship date as short-date text, using today's UTC date when the order has none. The HTML
        /// prints it, and GetInvoiceTable uses it as the fourth heading cell.
        /// </summary>
        [ObservableProperty]
        string shipDate;

        /// <summary>
        /// Text of the fifth heading cell in the PDF order header block.
        /// </summary>
        [ObservableProperty]
        string shipVia;

        /// <summary>
        /// This property and the Quantity, BOQuantity, Rate and Amount properties below are the
        /// column heading texts that GetHeaderDesTable places over the PDF item rows. Product
        /// serves the first column.
        /// </summary>
        [ObservableProperty]
        string description;

        [ObservableProperty]
        string quantity;

        /// <summary>
        /// Sum of each line's Quantity, rounded to Radius360XGlobal.displayRoundudDigit places per
        /// line before adding. It shows in the HTML Total row in both column layouts.
        /// </summary>
        [ObservableProperty]
        double totalQuantity;

        /// <summary>
        /// Sum of each line's SQty, rounded per line the same way. It shows in the HTML Total row
        /// only with family automation.
        /// </summary>
        [ObservableProperty]
        double totalSQty;

        /// <summary>
        /// Sum of each line's back-order quantity, rounded per line. It shows in the HTML Total row
        /// when family automation is off.
        /// </summary>
        [ObservableProperty]
        double totalBOQuantity;

        [ObservableProperty]
        string bOQuantity;

        [ObservableProperty]
        string rate;

        [ObservableProperty]
        string amount;

        /// <summary>
        /// Order date as short-date text, using today's UTC date when the order has none. The HTML
        /// header box prints it, as does the PDF date cell beside the company address.
        /// </summary>
        [ObservableProperty]
        string date;

        /// <summary>
        /// Label text for the middle cell of the PDF totals row.
        /// </summary>
        [ObservableProperty]
        string total;

        /// <summary>
        /// Heading drawn centered in 16-point bold type beside the company address on each PDF
        /// page.
        /// </summary>
        [ObservableProperty]
        string pdfTitle;

        /// <summary>
        /// Text printed under the signature image in the PDF.
        /// </summary>
        [ObservableProperty]
        string signaturePrinted;

        /// <summary>
        /// Starts as the customer's billing address and is replaced by the order's billing address
        /// when an order is found. Printed in the HTML Bill To cell.
        /// </summary>
        [ObservableProperty]
        string billToAddress;

        /// <summary>
        /// Starts as the customer's shipping address and is replaced by the order's shipping
        /// address when an order is found. Printed in the HTML Ship To cell.
        /// </summary>
        [ObservableProperty]
        string shipToAddress;

        /// <summary>
        /// Payment terms looked up by Customer.TermsId. Its Name fills the Terms cell in both the
        /// HTML and the PDF.
        /// </summary>
        [ObservableProperty]
        Models.Term customerTerms;

        /// <summary>
        /// Customer email copied during the load.
        /// </summary>
        [ObservableProperty]
        string email;

        /// <summary>
        /// Shipping method found by the order's ShipMethodId. Its Name fills the HTML Ship Via
        /// cell.
        /// </summary>
        [ObservableProperty]
        ShippingMethod driver;

        /// <summary>
        /// HTML bound to the in-app web view, with the signature inlined as a data URI.
        /// </summary>
        [ObservableProperty]
        HtmlWebViewSource webViewSource;

        /// <summary>
        /// Order number shown under the second number heading. It and ClientOrderNo only fill in
        /// when ComingFrom is "Submitted", the same condition that adds their columns to the HTML
        /// date box.
        /// </summary>
        [ObservableProperty]
        string radiusOrderNo;

        /// <summary>
        /// The order's reference number, or the text "Pending" when the order has none.
        /// </summary>
        [ObservableProperty]
        string clientOrderNo;

        /// <summary>
        /// Client option read at each load. When set, the HTML item table shows CQty, SQty, CPrice
        /// and SPrice in place of UOM, Quantity, Back Order Qty and Rate.
        /// </summary>
        [ObservableProperty]
        bool isEnableFamilyAutomataion;
        /// <summary>
        /// Assigning this property loads the screen. The setter raises the change notice and then
        /// calls DataParameterCalled synchronously, so every assignment, including one from a Shell
        /// query parameter, rebuilds the data and both HTML strings.
        /// </summary>
        public CustomerGridProperty Customer
        {
            get
            {
                return customer;
            }
            set
            {
                customer = value;
                OnPropertyChanged(nameof(Customer));
                DataParameterCalled(customer);
            }
        }

        /// <summary>
        /// Loads the order data and builds the HTML in one pass. With a null Customer no lookups
        /// run, but the HTML is still built from whatever the properties hold, and null values
        /// print as empty text. Every row of the item sub-table spans seven columns, plus an eighth
        /// Tax cell while IsAnyItemTaxable is true, so the columns line up.
        /// </summary>
        public void DataParameterCalled(CustomerGridProperty Customer)
        {
            // Read on each call so the column layout follows the current client options.
            IsEnableFamilyAutomataion = Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION);
            // Client option text used as the document heading. Empty text falls back to "Sales
            // Order". A heading of exactly "Invoice" switches the number labels in the date box to
            // invoice wording.
            var title = Radius360XGlobal.GetClientOptionData(ClientOptionEnum.SOPDF_HEADER_TXT).ToString();
            if (string.IsNullOrEmpty(title))
            {
                title = "Sales Order";
            }
            if (Customer != null)
            {
                // Heading plus " for " plus the customer name becomes the page title, replacing
                // the one set in the constructor.
                Title = title + " for " + Customer?.CustomerName?.ToString();
                ShipToAddress = Customer.ShippingAddress;
                BillToAddress = Customer.BillingAddress;
                Distributor = new r360stats();
                // The company row is the one keyed by the logged-in user's GUID. For demo users
                // the demo company detail replaces whatever the lookup returned.
                Distributor = MainLib.r360statsDB.GetItemsFromIdOfField("userguid", Radius360XGlobal.GetLoginUserGUID()).FirstOrDefault();
                if (Radius360XGlobal.IsDemoUser)
                {
                    Distributor = Radius360XGlobal.GetDemoCompnayDetail();
                }
                if (Distributor != null)
                {
                    // User details are found through the company's userguid and later fill the
                    // contact block at the foot of the HTML.
                    Userdetail = MainLib.UsersDB.GetItemsFromIdOfField("ID", Distributor.userguid).FirstOrDefault();
                }

                if (Distributor != null)
                {
                    // Joins the non-empty company parts with ", ". For example, name "N", empty
                    // street, city "C" and state "S" give "N, C, S". A missing name leaves the
                    // text starting with ", ".
                    ClientAddress = "";
                    ClientAddress += string.IsNullOrEmpty(Distributor.name) ? "" : Distributor.name;
                    ClientAddress += string.IsNullOrEmpty(Distributor.street_address) ? "" : ", " + Distributor.street_address;
                    ClientAddress += string.IsNullOrEmpty(Distributor.city) ? "" : ", " + Distributor.city;
                    ClientAddress += string.IsNullOrEmpty(Distributor.state) ? "" : ", " + Distributor.state;
                    ClientAddress += string.IsNullOrEmpty(Distributor.zip) ? "" : ", " + Distributor.zip;
                    ClientAddress += string.IsNullOrEmpty(Distributor.country) ? "" : ", " + Distributor.country;
                }
                CustomerTerms = new Models.Term();
                CustomerTerms = MainLib.CustomerTermsDB.GetItem(Customer.TermsId);
                Email = Customer.Email;
                // Starts as an empty record, so the HTML rep cell prints blank when no order is
                // found.
                SalesRep = new Models.SalesRep();
                // In the submitted mode, Customer.Id is matched against the sales order's Id
                // field, so the order id arrives there, and the order's own CustomerId feeds the
                // invoice query with mode 1. The pending mode passes Customer.Id as the customer
                // id, with no order id and mode 0.
                if (ComingFrom == "Submitted")
                {
                    var salesOrder = MainLib.SalesOrderDB.GetItemsFromIdOfField("Id", Customer.Id).FirstOrDefault();
                    UnsentSalesOrderLocal = objRadius360XQuery.GetSalesOrderForInvoice(salesOrder.CustomerId, Customer.Id, 1);
                    RadiusOrderNo = salesOrder.RadiusOrderNumber;
                    ClientOrderNo = !string.IsNullOrEmpty(salesOrder.ReferenceNumber) ? salesOrder.ReferenceNumber : "Pending";
                    PONo = salesOrder.PONumber;
                }
                else
                {
                    UnsentSalesOrderLocal = objRadius360XQuery.GetSalesOrderForInvoice(Customer.Id, null, 0);
                    // A pending lookup that returns no order leaves PONo null.
                    PONo = UnsentSalesOrderLocal?.PONumber;
                }
                // Order-level data overrides the customer defaults set above: addresses, shipping
                // method, lines, sales rep, signature and both dates.
                if (UnsentSalesOrderLocal != null)
                {
                    ShipToAddress = UnsentSalesOrderLocal.ShippingAddress;
                    BillToAddress = UnsentSalesOrderLocal.BillingAddress;
                    // Kept for the HTML Ship Via cell. GetInvoiceTable looks the method up again
                    // by the same key.
                    Driver = MainLib.ShippingMethodDB.GetItem(UnsentSalesOrderLocal.ShipMethodId);
                    if (ComingFrom == "Submitted")
                    {
                        // Lines are fetched with the same 1 or 0 mode as the order, so submitted
                        // orders read their submitted lines.
                        OrderItems = new ObservableCollection<SalesOrderInvoice>(objRadius360XQuery.GetSalesOrderItemsForInvoice(UnsentSalesOrderLocal.ID, 1));
                    }
                    else
                    {
                        OrderItems = new ObservableCollection<SalesOrderInvoice>(objRadius360XQuery.GetSalesOrderItemsForInvoice(UnsentSalesOrderLocal.ID, 0));
                    }
                    // Taxable display needs both a tax item on the order and a taxable line. This
                    // method only ever sets the flag to true, never back to false.
                    if (!string.IsNullOrEmpty(UnsentSalesOrderLocal.TaxItemId))
                    {
                        if (OrderItems.Any(x => x.IsTaxable))
                        {
                            IsAnyItemTaxable = true;
                        }
                    }
                    // Replaces the empty rep created above with the order's rep, which may be null
                    // when the id matches nothing.
                    SalesRep = MainLib.SalesRepDB.GetItem(UnsentSalesOrderLocal.SalesRepId);

                    // The signature lives in a document record whose ReferenceId is the order ID.
                    // With no such record, SignImage keeps its earlier value.
                    var cust = MainDefinitions.SOIDocumentDB.GetItemsFromIdOfField("ReferenceId", UnsentSalesOrderLocal?.ID).FirstOrDefault();
                    if (cust != null)
                    {
                        SignImage = cust.SignatureBase64;
                    }
                    // A missing date falls back to today's UTC date as short-date text before
                    // parsing, so an order without one still shows a date.
                    var orderDate = string.IsNullOrEmpty(unsentSalesOrderLocal.Date) ? DateTime.UtcNow.Date.ToShortDateString() : unsentSalesOrderLocal.Date;

                    // GetDateTimeFromDate parses the stored text. The re-formatted short date is
                    // split on spaces and only its first part is kept.
                    string[] dateParts = GetDateTimeFromDate(orderDate).ToShortDateString().Split(' ');
                    Date = dateParts[0];

                    // The ship date follows the same fallback, parse and trim steps as the order
                    // date.
                    var shipDate = string.IsNullOrEmpty(unsentSalesOrderLocal.ShipDate) ? DateTime.UtcNow.Date.ToShortDateString() : unsentSalesOrderLocal.ShipDate;
                    dateParts = GetDateTimeFromDate(shipDate).ToShortDateString().Split(' ');
                    ShipDate = dateParts[0];
                }
            }
            // The signature goes in as a data URI for the web view. This same string is appended
            // near the end and later located by sb.Replace, which swaps it for the cid tag in the
            // email copy.
            string img = "<img style = \"background-color : white; height: " + "60" + "px;\"" + " src = \"data:image/png;base64, " + EncodeText(SignImage) + "\"/>";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // This stylesheet gives every table, header cell and data cell a 1px black border,
            // nested tables included.
            sb.AppendLine("<html>");
            sb.AppendLine("<style>");
            sb.AppendLine("table, th, td { ");
            sb.AppendLine("border:1px solid black;");
            sb.AppendLine("}");
            sb.AppendLine("</style>");
            sb.AppendLine("<body>");
            sb.AppendLine("<h2>");
            // Every data value goes through EncodeText, so markup characters in names, addresses
            // or notes show as text instead of becoming HTML.
            sb.AppendLine(EncodeText(title));
            sb.AppendLine("</h2> <h4 style=\"text-align:right;\">  </h4>");
            // Outer layout has four rows. Row one holds the company address and the date box, row
            // two Bill To and Ship To. Row three holds the order header table and row four the
            // item table, both spanning the two columns.
            sb.AppendLine("<table style=\"width:100%\">");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td>");
            sb.AppendLine("<p style=\" word-break: break-word; width:90%;\">");
            sb.Append(EncodeText(ClientAddress));
            sb.Append("</p>");
            sb.AppendLine("</td>");
            sb.AppendLine("<td>");
            sb.Append("<table align=\"center\">");
            sb.Append("<tr style=\"background:lightblue; \">");
            sb.Append("<th> Date </th>");
            // Number columns appear only for submitted orders. A pending order's box shows the
            // date alone.
            if (ComingFrom == "Submitted")
            {
                // A case-sensitive, exact match on the heading text chosen above.
                if (title.Equals("Invoice"))
                {
                    sb.Append("<th> Inv.No. </th>");
                    sb.Append("<th> R.Inv.No. </th>");
                }
                else
                {
                    sb.Append("<th> S.O.No. </th>");
                    sb.Append("<th> R.S.O.No. </th>");
                }
            }
            sb.Append("</tr>");
            sb.Append("<tr>");
            sb.Append("<td >");
            sb.Append("<p style=\"text-align:right;\">");
            sb.Append(EncodeText(Date));
            sb.Append("</p>");
            sb.Append("</td>");
            if (ComingFrom == "Submitted")
            {
                sb.Append("<td >");
                sb.Append("<p style=\"text-align:center;\">");
                // The reference number goes under the first number heading and RadiusOrderNo under
                // the R. heading.
                sb.Append(EncodeText(ClientOrderNo));
                sb.Append("</p>");
                sb.Append("</td>");
                sb.Append("<td >");
                sb.Append("<p style=\"text-align:center;\">");
                sb.Append(EncodeText(RadiusOrderNo));
                sb.Append("</p>");
                sb.Append("</td>");
            }
            sb.Append("</tr>");
            sb.Append("</table>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.Append("<td>");
            // Bill To and Ship To take one outer column each.
            sb.AppendLine("<p style=\"vertical-align: text-top;\"><b>Bill To:</b></p>");
            sb.AppendLine("<p style=\" word-break: break-word; width:90%;\">");
            sb.Append(EncodeText(BillToAddress));
            sb.AppendLine("</p>");
            sb.Append("</td>");
            sb.AppendLine("<td>");
            sb.AppendLine("<p><b>Ship To:</b></p>");
            sb.AppendLine("<p style=\" word-break: break-word; width:90%;\">");
            sb.Append(EncodeText(ShipToAddress));
            sb.Append("</p>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            // Order header row: five equal 20% cells for PO number, terms, rep, ship date and ship
            // method.
            sb.AppendLine("<td colspan=\"2\">");
            sb.AppendLine("<table width=\"100%\">");
            sb.AppendLine("<tr style=\"background:lightblue; \">");
            sb.AppendLine("<th width=\"20%\">");
            sb.AppendLine("<p><center><b>P.O.No.</b></center></p>");
            sb.AppendLine("</th>");
            sb.AppendLine("<th width=\"20%\">");
            sb.AppendLine("<p><center><b>Terms</b></center></p>");
            sb.AppendLine("</th>");
            sb.AppendLine("<th width=\"20%\">");
            sb.AppendLine("<p><center><b>Sales Rep</b></center></p>");
            sb.AppendLine("</th>");
            sb.AppendLine("<th width=\"20%\">");
            sb.AppendLine("<p><center><b>Ship Date</b></center></p>");
            sb.AppendLine("</th>");
            sb.AppendLine("<th width=\"20%\">");
            sb.AppendLine("<p><center><b>Ship Via</b></center></p>");
            sb.AppendLine("</th>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr height=\"20\">");
            sb.AppendLine("<td width=\"20%\" >");
            sb.AppendLine("<p style=\"text-align:center;\">");
            sb.AppendLine(EncodeText(PONo));
            sb.AppendLine("</p>");
            sb.AppendLine("</td>");
            sb.AppendLine("<td width=\"20%\">");
            sb.AppendLine("<p style=\"text-align:center;\">");
            sb.AppendLine(EncodeText(CustomerTerms?.Name));
            sb.AppendLine("</p>");
            sb.AppendLine("</td>");
            sb.AppendLine("<td width=\"20%\">");
            sb.AppendLine("<p style=\"text-align:center;\">");
            // The null-conditional covers an order whose rep lookup found nothing.
            sb.AppendLine(EncodeText(SalesRep?.SalesRepEntity));
            sb.AppendLine("</p>");
            sb.AppendLine("</td>");
            sb.AppendLine("<td width=\"20%\">");
            sb.AppendLine("<p style=\"text-align:right;\">");
            sb.Append(EncodeText(ShipDate));
            sb.AppendLine("</p>");
            sb.AppendLine("</td>");
            sb.AppendLine("<td width=\"20%\">");
            sb.AppendLine("<p style=\"text-align:center;\">");
            sb.AppendLine(EncodeText(Driver?.Name));
            sb.AppendLine("</p>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("</table>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            //Show item table
            sb.AppendLine("<tr >");
            // Item table: header, one row per line, optional tax rows, Total Tax, Total, rep note
            // and signature rows, all inside one nested table.
            sb.AppendLine("<td colspan=\"2\">");
            sb.AppendLine("<table width=\"100%\">");
            sb.AppendLine("<tr style=\"background:lightblue; \">");
            // Both layouts add up to 106.28% before the optional 8.28% Tax column. With family
            // automation the widths are 16.6 + 18.28 + 2×12.28 + 2×14.28 + 18.28; without it they
            // are 16.6 + 18.28 + 5×14.28.
            sb.AppendLine("<th width=\"16.6%\">");
            sb.AppendLine("<p><center><b>Item</b></center></p>");
            sb.AppendLine("</th>");
            sb.AppendLine("<th width=\"18.28%\">");
            sb.AppendLine("<p><center><b>Item Description</b></center></p>");
            sb.AppendLine("</th>");
            if (IsEnableFamilyAutomataion)
            {
                sb.AppendLine("<th width=\"12.28%\">");
                sb.AppendLine("<p><center><b>CQty</b></center></p>");
                sb.AppendLine("</th>");
                sb.AppendLine("<th width=\"12.28%\">");
                sb.AppendLine("<p><center><b>SQty</b></center></p>");
                sb.AppendLine("</th>");
                sb.AppendLine("<th width=\"14.28%\">");
                sb.AppendLine("<p><center><b>CPrice</b></center></p>");
                sb.AppendLine("</th>");
                sb.AppendLine("<th width=\"14.28%\">");
                sb.AppendLine("<p><center><b>SPrice</b></center></p>");
                sb.AppendLine("</th>");
                sb.AppendLine("<th width=\"18.28%\">");
                sb.AppendLine("<p><center><b>Amount</b></center></p>");
                sb.AppendLine("</th>");
            }
            else
            {
                sb.AppendLine("<th width=\"14.28%\">");
                sb.AppendLine("<p><center><b>UOM</b></center></p>");
                sb.AppendLine("</th>");
                sb.AppendLine("<th width=\"14.28%\">");
                sb.AppendLine("<p><center><b>Quantity</b></center></p>");
                sb.AppendLine("</th>");
                sb.AppendLine("<th width=\"14.28%\">");
                sb.AppendLine("<p><center><b>Back Order Qty</b></center></p>");
                sb.AppendLine("</th>");
                sb.AppendLine("<th width=\"14.28%\">");
                sb.AppendLine("<p><center><b>Rate</b></center></p>");
                sb.AppendLine("</th>");
                sb.AppendLine("<th width=\"14.28%\">");
                sb.AppendLine("<p><center><b>Amount</b></center></p>");
                sb.AppendLine("</th>");
            }

            // The Tax heading must appear exactly when each later row adds its eighth cell, and
            // both depend on the same flag.
            if (IsAnyItemTaxable)
            {
                sb.AppendLine("<th width=\"8.28%\">");
                sb.AppendLine("<p><center><b>Tax</b></center></p>");
                sb.AppendLine("</th>");
            }
            sb.AppendLine("</tr>");
            // Quantity and back-order totals restart at zero for each build.
            TotalQuantity = 0.00;
            TotalBOQuantity = 0.00;
            // OrderItems is only assigned when UnsentSalesOrderLocal was found, so a null order or
            // customer reaches this loop with OrderItems null, which is treated as no items.
            foreach (SalesOrderInvoice unsentSalesOrderItemLocal in OrderItems ?? new ObservableCollection<SalesOrderInvoice>())
            {
                // Unit lookup by the line's item and its chosen unit. With no match the UOM name
                // stays as loaded and no conversion happens.
                var uom = objRadius360XQuery.GetUnitOfMeasureByItemId(unsentSalesOrderItemLocal.ItemId, unsentSalesOrderItemLocal.UnitOfMeasureId);
                if (uom.Any())
                {
                    unsentSalesOrderItemLocal.UOMName = uom.FirstOrDefault().UnitName;
                    // Submitted lines are converted by the unit ratio: quantities are divided and
                    // the rate multiplied, which keeps quantity × rate unchanged. For example,
                    // ratio 12, Quantity 24 and Rate 1.50 become Quantity 2 and Rate 18.00. The
                    // change is made on the line objects, so the PDF builders later read the
                    // converted values.
                    if (ComingFrom == "Submitted")
                    {
                        var ratio = uom.FirstOrDefault().Ratio;
                        unsentSalesOrderItemLocal.Quantity = unsentSalesOrderItemLocal.Quantity / ratio;
                        unsentSalesOrderItemLocal.BackOrderQty = unsentSalesOrderItemLocal.BackOrderQty / ratio;
                        unsentSalesOrderItemLocal.Rate = unsentSalesOrderItemLocal.Rate * ratio;
                    }
                }
                // Each line is rounded before it is added. With 2 places, three lines of 0.333 add
                // to 0.99, not the 1.00 a rounded sum would give.
                TotalQuantity += Math.Round(unsentSalesOrderItemLocal.Quantity, Radius360XGlobal.displayRoundudDigit);
                TotalSQty += Math.Round(unsentSalesOrderItemLocal.SQty, Radius360XGlobal.displayRoundudDigit);
                TotalBOQuantity += Math.Round(unsentSalesOrderItemLocal.BackOrderQty, Radius360XGlobal.displayRoundudDigit);
                // Each line row starts with the item name. Both branches below then add six more
                // cells, keeping the seven-column count.
                sb.AppendLine("<tr>");
                sb.AppendLine("<td width=\"14.28%\">");
                sb.Append("<p>");
                sb.Append(EncodeText(unsentSalesOrderItemLocal.Name));
                sb.Append("</p>");
                // Family automation prints the line Quantity under CQty, SQty, Rate under CPrice,
                // SPrice and Amount. The other layout prints UOM, Quantity, back-order quantity,
                // Rate and Amount.
                if (IsEnableFamilyAutomataion)
                {
                    sb.AppendLine("</td>");
                    sb.AppendLine("<td width=\"18.28%\">");
                    sb.AppendLine("<p>");
                    sb.Append(EncodeText(unsentSalesOrderItemLocal.Description));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                    sb.AppendLine("<td width=\"12.28%\">");
                    sb.AppendLine("<p style=\"text-align:right;\">");
                    // Displayed numbers round to 2 places. Prices use the current culture's
                    // currency format with two decimals.
                    sb.Append(Math.Round(unsentSalesOrderItemLocal.Quantity, 2).ToString("0.00"));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                    sb.AppendLine("<td width=\"12.28%\">");
                    sb.AppendLine("<p style=\"text-align:right;\">");
                    sb.Append(Math.Round(unsentSalesOrderItemLocal.SQty, 2).ToString("0.00"));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                    sb.AppendLine("<td width=\"14.28%\">");
                    sb.AppendLine("<p style=\"text-align:right;\">");
                    sb.Append(Math.Round(unsentSalesOrderItemLocal.Rate, 2).ToString("C2"));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                    sb.AppendLine("<td width=\"14.28%\">");
                    sb.AppendLine("<p style=\"text-align:right;\">");
                    sb.Append(Math.Round(unsentSalesOrderItemLocal.SPrice, 2).ToString("C2"));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                    sb.AppendLine("<td width=\"18.28%\">");
                    sb.AppendLine("<p style=\"text-align:right;\">");
                    sb.Append(Math.Round(unsentSalesOrderItemLocal.Amount, 2).ToString("C2"));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                }
                else
                {
                    sb.AppendLine("</td>");
                    sb.AppendLine("<td width=\"18.28%\">");
                    sb.AppendLine("<p>");
                    sb.Append(EncodeText(unsentSalesOrderItemLocal.Description));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                    sb.AppendLine("<td width=\"14.28%\">");
                    sb.AppendLine("<p style=\"text-align:left;\">");
                    sb.Append(EncodeText(unsentSalesOrderItemLocal.UOMName));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                    sb.AppendLine("<td width=\"14.28%\">");
                    sb.AppendLine("<p style=\"text-align:right;\">");
                    sb.Append(Math.Round(unsentSalesOrderItemLocal.Quantity, 2).ToString("0.00"));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                    sb.AppendLine("<td width=\"14.28%\">");
                    sb.AppendLine("<p style=\"text-align:right;\">");
                    sb.Append(Math.Round(unsentSalesOrderItemLocal.BackOrderQty, 2).ToString("0.00"));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                    sb.AppendLine("<td width=\"14.28%\">");
                    sb.AppendLine("<p style=\"text-align:right;\">");
                    sb.Append(Math.Round(unsentSalesOrderItemLocal.Rate, 2).ToString("C2"));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                    sb.AppendLine("<td width=\"14.28%\">");
                    sb.AppendLine("<p style=\"text-align:right;\">");
                    sb.Append(Math.Round(unsentSalesOrderItemLocal.Amount, 2).ToString("C2"));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                }
                // The Tax cell is added to every line while the flag is on, matching the heading.
                if (IsAnyItemTaxable)
                {
                    sb.AppendLine("<td width=\"8.28%\">");
                    sb.AppendLine("<p style=\"text-align:left;\">");
                    sb.Append(EncodeText(unsentSalesOrderItemLocal.SalesTax));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                }
                sb.AppendLine("</tr>");
            }

            // Per-rate tax rows need all of the following: the sales-tax client option, a taxable
            // order, a non-empty tax group for the order's tax item and type, and at least one tax
            // detail on the order.
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_SALES_TAX))
            {
                if (IsAnyItemTaxable)
                {
                    var salesTax = objRadius360XQuery.GetSalesTax(UnsentSalesOrderLocal.TaxItemId);
                    // The tax type comes from the first sales tax record of the tax item. It is
                    // null when there is none and is passed on as it is.
                    var taxType = salesTax?.FirstOrDefault()?.Type;
                    var taxList = objRadius360XQuery.GetSalesTaxGroup(UnsentSalesOrderLocal.TaxItemId, true, taxType);
                    if (taxList != null && taxList.Count > 0 && objRadius360XQuery.GetTaxDetailsBySalesOrderId(UnsentSalesOrderLocal.ID, 0d, true).Any())
                    {
                        foreach (MasterMod tax in taxList)
                        {
                            // A holder for this row's name, rate and amount only. It is not added
                            // to OrderItems.
                            SalesOrderInvoice orderItemDetails = new SalesOrderInvoice();
                            orderItemDetails.Description = tax.Name;
                            orderItemDetails.Rate = tax.Rate;
                            // The row amount sums the order's tax details at this rate. For
                            // example, details of 1.25 and 0.75 at rate 8 print as 8% and, in a US
                            // culture, $2.00.
                            orderItemDetails.Amount = objRadius360XQuery.GetTaxDetailsBySalesOrderId(UnsentSalesOrderLocal.ID, tax.Rate, false).Sum(x => x.TaxAmount);
                            sb.AppendLine("<tr>");
                            // Seven cells again: a blank item cell, the tax name, three blanks,
                            // the rate as a percentage and the amount.
                            sb.AppendLine("<td width=\"14.28%\">");
                            sb.Append("<p>");
                            sb.Append("");
                            sb.Append("</p>");
                            sb.AppendLine("</td>");
                            sb.AppendLine("<td width=\"14.28%\">");
                            sb.AppendLine("<p>");
                            sb.Append(EncodeText(orderItemDetails.Description));
                            sb.Append("</p>");
                            sb.AppendLine("</td>");
                            sb.AppendLine("<td width=\"14.28%\">");
                            sb.AppendLine("<p style=\"text-align:left;\">");
                            sb.Append("");
                            sb.Append("</p>");
                            sb.AppendLine("</td>");
                            sb.AppendLine("<td width=\"14.28%\">");
                            sb.AppendLine("<p style=\"text-align:right;\">");
                            sb.Append("");
                            sb.Append("</p>");
                            sb.AppendLine("</td>");
                            sb.AppendLine("<td width=\"14.28%\">");
                            sb.AppendLine("<p style=\"text-align:right;\">");
                            sb.Append("");
                            sb.Append("</p>");
                            sb.AppendLine("</td>");
                            sb.AppendLine("<td width=\"14.28%\">");
                            sb.AppendLine("<p style=\"text-align:right;\">");
                            sb.Append(string.Format("{0}%", orderItemDetails.Rate));
                            sb.Append("</p>");
                            sb.AppendLine("</td>");
                            sb.AppendLine("<td width=\"14.28%\">");
                            sb.AppendLine("<p style=\"text-align:right;\">");
                            // Rounded to Radius360XGlobal.roundUpDigit places, then formatted as
                            // currency with two decimals.
                            sb.Append(Math.Round(orderItemDetails.Amount, Radius360XGlobal.roundUpDigit).ToString("C2"));
                            sb.Append("</p>");
                            sb.AppendLine("</td>");
                            if (IsAnyItemTaxable)
                            {
                                sb.AppendLine("<td width=\"8.28%\">");
                                sb.AppendLine("<p style=\"text-align:left;\">");
                                sb.Append(EncodeText(orderItemDetails.SalesTax));
                                sb.Append("</p>");
                                sb.AppendLine("</td>");
                            }
                            sb.AppendLine("</tr>");
                        }
                    }
                }
            }
            // Total Tax row: the label spans three columns and four cells follow, giving seven.
            // Its percentage and amount come from the order header's TaxPercent and Tax, not from
            // the rows above.
            if (IsAnyItemTaxable)
            {
                sb.AppendLine("<tr>");
                sb.AppendLine("<td colspan=\"3\">");
                sb.AppendLine("<p ><center> <b> Total Tax </b></center></p>");
                sb.AppendLine("</td>");
                sb.AppendLine("<td >");
                sb.AppendLine("<p style = \"text-align:right;\">");
                sb.AppendLine("");
                sb.AppendLine("</p>");
                sb.AppendLine("</td>");
                sb.AppendLine("<td >");
                sb.AppendLine("<p style = \"text-align:right;\">");
                sb.AppendLine("");
                sb.AppendLine("</p>");
                sb.AppendLine("</td>");
                sb.AppendLine("<td>");
                sb.AppendLine("<p style = \"text-align:right;\">");
                // Prints the order's tax percent followed by "%".
                sb.AppendLine(string.Format("{0}%", (UnsentSalesOrderLocal.TaxPercent)));
                sb.AppendLine("</p>");
                sb.AppendLine("</td>");
                sb.AppendLine("<td>");
                sb.AppendLine("<p style = \"text-align:right;\">");
                sb.AppendLine(Math.Round(UnsentSalesOrderLocal.Tax, 2).ToString("C2"));
                sb.AppendLine("</p>");
                sb.AppendLine("</td>");
                if (IsAnyItemTaxable)
                {
                    sb.AppendLine("<td width=\"8.28%\">");
                    sb.AppendLine("<p style=\"text-align:right;\">");
                    sb.Append("");
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                }
                sb.AppendLine("</tr>");
            }
            // Total row. With family automation the label spans Item and Description, then come
            // the CQty and SQty totals, then the amount across the three price columns. Otherwise
            // the label spans three columns, then come the quantity and back-order totals, then
            // the amount across two. Both give seven.
            sb.AppendLine("<tr>");
            if (IsEnableFamilyAutomataion)
            {
                sb.AppendLine("<td colspan=\"2\">");
                sb.AppendLine("<p ><center> <b> Total</b></center></p>");
                sb.AppendLine("</td>");
                sb.AppendLine("<td >");
                sb.AppendLine("<p style = \"text-align:right;\">");
                sb.AppendLine(TotalQuantity.ToString("0.00"));
                sb.AppendLine("</p>");
                sb.AppendLine("</td>");
                sb.AppendLine("<td >");
                sb.AppendLine("<p style = \"text-align:right;\">");
                sb.AppendLine(TotalSQty.ToString("0.00"));
                sb.AppendLine("</p>");
                sb.AppendLine("</td>");
                sb.AppendLine("<td colspan=\"3\">");
                sb.AppendLine("<p style = \"text-align:right;\">");
                // With no loaded order the total prints as zero currency.
                sb.AppendLine(Math.Round(UnsentSalesOrderLocal?.TotalAmount ?? 0, 2).ToString("C2"));
                sb.AppendLine("</p>");
                sb.AppendLine("</td>");
            }
            else
            {
                sb.AppendLine("<td colspan=\"3\">");
                sb.AppendLine("<p ><center> <b> Total</b></center></p>");
                sb.AppendLine("</td>");
                sb.AppendLine("<td >");
                sb.AppendLine("<p style = \"text-align:right;\">");
                sb.AppendLine(TotalQuantity.ToString("0.00"));
                sb.AppendLine("</p>");
                sb.AppendLine("</td>");
                sb.AppendLine("<td >");
                sb.AppendLine("<p style = \"text-align:right;\">");
                sb.AppendLine(TotalBOQuantity.ToString("0.00"));
                sb.AppendLine("</p>");
                sb.AppendLine("</td>");
                sb.AppendLine("<td colspan=\"2\">");
                sb.AppendLine("<p style = \"text-align:right;\">");
                sb.AppendLine(Math.Round(UnsentSalesOrderLocal?.TotalAmount ?? 0, 2).ToString("C2"));
                sb.AppendLine("</p>");
                sb.AppendLine("</td>");
            }
            if (IsAnyItemTaxable)
            {
                sb.AppendLine("<td width=\"8.28%\">");
                sb.AppendLine("<p style=\"text-align:right;\">");
                sb.Append("");
                sb.Append("</p>");
                sb.AppendLine("</td>");
            }
            sb.AppendLine("</tr>");
            // Rep notes always print in the HTML. The PDF prints them only under the REP_NOTES
            // client option.
            sb.AppendLine("<tr>");
            sb.AppendLine("<td >");
            sb.AppendLine("<p ><center> <b> Rep Note</b></center></p>");
            sb.AppendLine("</td>");
            sb.AppendLine("<td colspan=\"6\" >");
            sb.AppendLine("<p style = \"text-align:left; width: 300px; word-wrap: break-word;\">");
            sb.AppendLine(EncodeText(UnsentSalesOrderLocal?.RepNotes));
            sb.AppendLine("</p>");
            sb.AppendLine("</td>");
            if (IsAnyItemTaxable)
            {
                sb.AppendLine("<td width=\"8.28%\">");
                sb.AppendLine("<p style=\"text-align:right;\">");
                sb.Append("");
                sb.Append("</p>");
                sb.AppendLine("</td>");
            }
            sb.AppendLine("</tr>");
            // The signature image spans all seven columns of the item table.
            sb.AppendLine("<tr>");
            sb.AppendLine("<td colspan= \"7\">");
            sb.AppendLine(img);
            sb.AppendLine("</td>");
            if (IsAnyItemTaxable)
            {
                sb.AppendLine("<td width=\"8.28%\">");
                sb.AppendLine("<p style=\"text-align:right;\">");
                sb.Append("");
                sb.Append("</p>");
                sb.AppendLine("</td>");
            }
            sb.AppendLine("</tr>");
            sb.AppendLine("</table>");
            sb.AppendLine("</td>");
            //table completed
            sb.AppendLine("</tr>");
            sb.AppendLine("</table>");

            // Contact block under the table: user name, email and phone, then company name and
            // phone. Missing records print as empty lines.
            sb.AppendLine("<div>");
            sb.AppendLine(EncodeText(Userdetail?.FName + " " + Userdetail?.LastName));
            sb.AppendLine("<br>");
            sb.AppendLine(EncodeText(Userdetail?.Email));
            sb.AppendLine("<br>");
            sb.AppendLine(EncodeText(Userdetail?.PhoneNumber));
            sb.AppendLine("<br>");
            sb.AppendLine(EncodeText(Distributor?.name));
            sb.AppendLine("<br>");
            sb.AppendLine(EncodeText(Distributor?.phone));
            sb.AppendLine("<br>");
            sb.AppendLine("</div>");

            sb.AppendLine("</body>");
            sb.AppendLine("</html>");

            // The web view gets the copy that still holds the data-URI signature, taken before the
            // replacement below.
            WebViewSource = new HtmlWebViewSource { Html = sb.ToString() };

            // The email copy points at content id "id1". OpenEmailPopup attaches the signature as
            // a linked resource under that same id.
            string img2 = "<img style = \"background-color : white; height:60px;\" src = \"cid:id1\"/>";
            sb.Replace(img, img2);

            EmailBody = sb.ToString();

        }
        /// <summary>
        /// Converts any value with Convert.ToString, which returns an empty string for null, then
        /// HTML-encodes the result. Numbers and dates use the current culture.
        /// </summary>
        private static string EncodeText(object value)
        {
            return System.Net.WebUtility.HtmlEncode(Convert.ToString(value));
        }

        public byte[] ImageToByteArray(Image imageIn)
        {
            using (var ms = new MemoryStream())
            {
                return ms.ToArray();
            }
        }

        private void SetPdfDynamicText()
        {
            BillTo = "BillTo";
        }

        /// <summary>
        /// Builds the PDF, exports it with high image quality into ByteArray, and writes the bytes
        /// to a file in the folder NativeService reports, but only when that folder exists. A
        /// failed write is ignored. Any other failure shows its message in an alert. Being async
        /// void, the method cannot be awaited, and callers never see its exceptions.
        /// </summary>
        private async void GenerateExportAndViewDocument()
        {
            try
            {
                // GenerateSampleDocument returns a document even when one of its steps failed, so
                // the export may hold a partial layout.
                RadFixedDocument document = await GenerateSampleDocument();
                PdfFormatProvider provider = new PdfFormatProvider();
                provider.ExportSettings.ImageQuality = ImageQuality.High;
                ByteArray = provider.Export(document);
                NativeService nativeService = new NativeService();
                string folderPath = nativeService.GetPath();
                if (Directory.Exists(folderPath))
                {
                    string filePath = Path.Combine(folderPath, "PDFContent.html");
                    try
                    {
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            File.WriteAllBytes(filePath, ByteArray);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Lays the PDF out in two stages. First the editor flows one item table per order line
        /// into the area inside the margins, adding pages as needed. Then each resulting page gets
        /// the same header blocks, footer and totals drawn at fixed positions. A failure shows an
        /// alert, and the document is returned as far as it got.
        /// </summary>
        private async Task<RadFixedDocument> GenerateSampleDocument()
        {
            RadFixedDocument document = new RadFixedDocument();
            try
            {
                using (RadFixedDocumentEditor editor = new RadFixedDocumentEditor(document))
                {
                    // Thickness order is left, top, right, bottom. The 400-point top margin keeps
                    // flowed rows below the header blocks drawn from y 15 to 380. The 200-point
                    // bottom margin keeps them above the totals at 910 or 935 and the footer at
                    // 1020.
                    editor.SectionProperties.PageMargins = new Thickness(20, 400, 20, 200);
                    try
                    {
                        // Read once and passed to every page's totals table.
                        bool isRepNotesPrint = Radius360XGlobal.IsAllow(ClientOptionEnum.REP_NOTES);
                        Table table;
                        // One single-row table per order line, inserted in line order. A null
                        // OrderItems throws here and ends up in the alert below.
                        foreach (SalesOrderInvoice orderItem in OrderItems)
                        {
                            table = GetHeaderValueTable(orderItem);
                            editor.InsertTable(table);
                        }
                        // Runs after all lines are inserted, so it reaches every page they
                        // produced. Each page gets its own copy of the fixed blocks.
                        foreach (RadFixedPage page in editor.Document.Pages)
                        {
                            Block poweredByBlock = new Block();
                            // Grey text for the footer, centred near x 250 at the page bottom.
                            poweredByBlock.GraphicProperties.FillColor = new RgbColor(194, 195, 201);
                            poweredByBlock.TextProperties.FontSize = 12;
                            poweredByBlock.InsertText(Radius360XGlobal.Poweredby);
                            FixedContentEditor footerEditor = new FixedContentEditor(page);
                            footerEditor.Position.Translate(250, 1020);
                            footerEditor.DrawBlock(poweredByBlock);

                            // Header blocks from top to bottom: logo at y 15, company address and
                            // dates at 110, addresses at 210, order header at 330, column headings
                            // at 380. All sit 20 from the left except the logo at 10.
                            table = await GetCompanyLogoTable();
                            FixedContentEditor logoEditor = new FixedContentEditor(page);
                            logoEditor.Position.Translate(10, 15);
                            logoEditor.DrawTable(table);

                            table = GetComapnyAddressTable();
                            table.LayoutType = TableLayoutType.AutoFit;
                            FixedContentEditor companyAddressEditor = new FixedContentEditor(page);
                            // Each block is measured against a 600 by 120 area before it is drawn.
                            table.Measure(new Size(600, 120));
                            companyAddressEditor.Position.Translate(20, 110);
                            companyAddressEditor.DrawTable(table);
                            companyAddressEditor.DrawText(" ");

                            table = GetAddressTable();
                            table.LayoutType = TableLayoutType.AutoFit;
                            FixedContentEditor addressEditor = new FixedContentEditor(page);
                            table.Measure(new Size(600, 120));
                            addressEditor.Position.Translate(20, 210);
                            addressEditor.DrawTable(table);
                            addressEditor.DrawText(" ");

                            table = GetInvoiceTable();
                            table.LayoutType = TableLayoutType.AutoFit;
                            FixedContentEditor invoiceEditor = new FixedContentEditor(page);
                            table.Measure(new Size(600, 120));
                            invoiceEditor.Position.Translate(20, 330);
                            invoiceEditor.DrawTable(table);
                            invoiceEditor.DrawText(" ");

                            table = GetHeaderDesTable();
                            table.LayoutType = TableLayoutType.AutoFit;
                            FixedContentEditor headerEditor = new FixedContentEditor(page);
                            table.Measure(new Size(600, 120));
                            headerEditor.Position.Translate(20, 380);
                            headerEditor.DrawTable(table);

                            // With a signature, the totals move up to 910 and the signature block
                            // sits at 935. Without one, the totals take 935.
                            int totalTop;
                            if (!string.IsNullOrEmpty(SignatureBase64))
                            {
                                totalTop = 910;
                                table = GetSignatureWithCompanyInfoTable();
                                table.LayoutType = TableLayoutType.AutoFit;
                                FixedContentEditor signatureEditor = new FixedContentEditor(page);
                                signatureEditor.Position.Translate(20, 935);
                                signatureEditor.DrawTable(table);
                            }
                            else
                            {
                                totalTop = 935;
                            }
                            table = GetTotalTable(isRepNotesPrint);
                            table.LayoutType = TableLayoutType.AutoFit;
                            FixedContentEditor totalEditor = new FixedContentEditor(page);
                            totalEditor.Position.Translate(20, totalTop);
                            totalEditor.DrawTable(table);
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
        /// Builds one borderless row for an order line: item name, sales description, quantity,
        /// optional back-order quantity, unit rate and amount. Widths come from the value set in
        /// GetPreferredWidth. Name and description come from the item record found by the line's
        /// ItemId, not from the line itself.
        /// </summary>
        public Table GetHeaderValueTable(SalesOrderInvoice unsentSalesOrderItemLocal)
        {
            Table table = new Table();
            table.Borders = new TableBorders(null);
            HorizontalAlignment rightAlignment = HorizontalAlignment.Right;
            table.LayoutType = TableLayoutType.AutoFit;
            table.DefaultCellProperties.Padding = new Thickness(10, 0, 10, 0);
            FontFamily fontFamily = new FontFamily("Arial");
            TableRow row = table.Rows.AddTableRow();
            TableCell skuCell = row.Cells.AddTableCell();
            Thickness thickness = new Thickness(5, 10, 5, 5);
            var item = MainDefinitions.ItemDB.GetItem(unsentSalesOrderItemLocal.ItemId);
            string skuText = "";
            string quantityText = "";
            string backOrderQtyText = "";
            string rateText = "";
            string amountText = "";
            // Sales-tax lines print no name or quantities. Their Quantity is set to 1 on the line
            // object, and the rate fills both the rate and amount cells.
            if (item != null && item.Type == "SalesTax")
            {
                unsentSalesOrderItemLocal.Quantity = 1;
                amountText = Convert.ToDouble(unsentSalesOrderItemLocal.Rate).ToString("C2");
                rateText = Convert.ToDouble(unsentSalesOrderItemLocal.Rate).ToString("C2");
            }
            else
            {
                skuText = string.IsNullOrEmpty(item.Name) ? " " : item.Name;
                // Negative quantities print as 0.00.
                quantityText = (unsentSalesOrderItemLocal.Quantity < 0 ? 0 : unsentSalesOrderItemLocal.Quantity).ToString("F2");
                backOrderQtyText = (unsentSalesOrderItemLocal.BackOrderQty < 0 ? 0 : unsentSalesOrderItemLocal.BackOrderQty).ToString("F2");
                amountText = Math.Round(Convert.ToDouble(unsentSalesOrderItemLocal.Amount), 2).ToString("C2");
                // The printed rate is derived from the amount: the amount rounded to 2 places,
                // divided by the quantity. For example, amount 10.004 and quantity 4 give 10.00 /
                // 4 = $2.50. A zero amount over zero quantity gives NaN.
                rateText = Convert.ToDouble(Math.Round(Convert.ToDouble(unsentSalesOrderItemLocal.Amount), 2) / unsentSalesOrderItemLocal.Quantity).ToString("C2");
                // Replaces NaN text from a 0/0 division with 0.00.
                if (rateText == "NaN")
                {
                    rateText = "0.00";
                }
            }
            // Cell order here must match GetHeaderDesTable so values sit under their headings.
            // Both check IsBackOrderQtyVisible for the optional column.
            int preferredWidth = GetPreferredWidth("sku", false);
            PopulateHeaderValueCell(skuCell, thickness, preferredWidth, skuText, fontFamily, 1, HorizontalAlignment.Left);
            TableCell descriptionCell = row.Cells.AddTableCell();
            preferredWidth = GetPreferredWidth("des", false);
            string descriptionText = string.IsNullOrEmpty(item.SalesDescription) ? " " : item.SalesDescription;
            PopulateHeaderValueCell(descriptionCell, thickness, preferredWidth, descriptionText, fontFamily, 0, HorizontalAlignment.Left);
            preferredWidth = GetPreferredWidth("qty", false);
            PopulateHeaderValueCell(row.Cells.AddTableCell(), thickness, preferredWidth, quantityText, fontFamily, 0, rightAlignment);
            if (IsBackOrderQtyVisible)
            {
                preferredWidth = GetPreferredWidth("boqty", false);
                PopulateHeaderValueCell(row.Cells.AddTableCell(), thickness, preferredWidth, backOrderQtyText, fontFamily, 0, rightAlignment);
            }
            preferredWidth = GetPreferredWidth("rate", false);
            PopulateHeaderValueCell(row.Cells.AddTableCell(), thickness, preferredWidth, rateText, fontFamily, 0, rightAlignment);
            preferredWidth = GetPreferredWidth("totalprice", false);
            PopulateHeaderValueCell(row.Cells.AddTableCell(), thickness, preferredWidth, amountText, fontFamily, 0, rightAlignment);
            return table;
        }

        /// <summary>
        /// A one-cell borderless table for the logo, drawn at the top-left of every page.
        /// </summary>
        public async Task<Table> GetCompanyLogoTable()
        {
            Table table = new Table();
            table.Borders = new TableBorders(null);
            table.DefaultCellProperties.Borders = new TableCellBorders(null, null, null, null);
            table.LayoutType = TableLayoutType.AutoFit;
            table.DefaultCellProperties.Padding = new Thickness(10, 0, 10, 0);
            TableCell logoCell = table.Rows.AddTableRow().Cells.AddTableCell();
            int colspan = 1;
            await PopulateLogoColumnCell(logoCell, new Thickness(0), colspan, HorizontalAlignment.Center);
            return table;
        }

        /// <summary>
        /// Four rows. An empty first row gives spacing. Next comes the company address across 6
        /// columns beside the PDF title across 5. Then a blank filler beside the order date, then a
        /// blank filler beside today's local date as MM/dd/yyyy.
        /// </summary>
        public Table GetComapnyAddressTable()
        {
            Table table = new Table();
            RgbColor whiteColor = new RgbColor(255, 255, 255);
            table.DefaultCellProperties.Background = whiteColor;
            table.LayoutType = TableLayoutType.AutoFit;
            table.DefaultCellProperties.Padding = new Thickness(10, 0, 10, 0);
            table.Rows.AddTableRow();
            FontFamily fontFamily = new FontFamily("Arial");
            TableRow addressRow = table.Rows.AddTableRow();
            int colspan = 6;
            TableCell cell = addressRow.Cells.AddTableCell();
            Thickness thickness = new Thickness(5, 0, 5, 0);
            PopulateCompanyAddressCell(cell, thickness, colspan, fontFamily, HorizontalAlignment.Left);
            // The title cell and the date row's filler use this right-only padding. The date cells
            // after them switch to 5, 3, 5, 3.
            thickness = new Thickness(0, 0, 5, 0);
            cell = addressRow.Cells.AddTableCell();
            PopulatePdfTitleCell(cell, PdfTitle, thickness, fontFamily);
            colspan = 6;
            TableRow dateRow = table.Rows.AddTableRow();
            cell = dateRow.Cells.AddTableCell();
            PopulateCompanyAddressBlankCell(cell, thickness, colspan, fontFamily);
            thickness = new Thickness(5, 3, 5, 3);
            colspan = 2;
            cell = dateRow.Cells.AddTableCell();
            PopulateInvoiceCell(cell, Date, thickness, colspan, fontFamily);
            TableRow printDateRow = table.Rows.AddTableRow();
            colspan = 6;
            cell = printDateRow.Cells.AddTableCell();
            PopulateCompanyAddressBlankCell(cell, thickness, colspan, fontFamily);
            colspan = 2;
            cell = printDateRow.Cells.AddTableCell();
            // Print date, taken at the moment the PDF is built.
            PopulateInvoiceCell(cell, DateTime.Now.ToString("MM/dd/yyyy"), thickness, colspan, fontFamily);
            return table;
        }

        /// <summary>
        /// Bill To and Ship To headings over the two customer address boxes, each 384 points wide,
        /// with two spacer cells between them. An empty first row gives spacing.
        /// </summary>
        public Table GetAddressTable()
        {
            Table table = new Table()
            {
                Borders = new TableBorders(null),
                DefaultCellProperties =
                {
                    Borders = new TableCellBorders(null, null, null, null),
                    Padding = new Thickness(0)
                }
            };
            FontFamily fontFamily = new FontFamily("Arial");
            table.Rows.AddTableRow();
            int colspan = 1;
            Thickness thickness = new Thickness(5, 2, 5, 2);
            TableRow titleRow = table.Rows.AddTableRow();
            TableCell cell = titleRow.Cells.AddTableCell();
            PopulateAddressCell(cell, BillTo, thickness, colspan, fontFamily, HorizontalAlignment.Left);
            titleRow.Cells.AddTableCell().Blocks.AddBlock().InsertText("    ");
            titleRow.Cells.AddTableCell().Blocks.AddBlock().InsertText("    ");
            cell = titleRow.Cells.AddTableCell();
            PopulateAddressCell(cell, ShipTo, thickness, colspan, fontFamily, HorizontalAlignment.Left);
            TableRow valueRow = table.Rows.AddTableRow();
            cell = valueRow.Cells.AddTableCell();
            // The false and true flags choose the billing or the shipping address inside
            // PopulateAddressValueCell.
            PopulateAddressValueCell(cell, thickness, colspan, fontFamily, BillToAddress, false, HorizontalAlignment.Left);
            valueRow.Cells.AddTableCell().Blocks.AddBlock().InsertText("    ");
            valueRow.Cells.AddTableCell().Blocks.AddBlock().InsertText("    ");
            cell = valueRow.Cells.AddTableCell();
            PopulateAddressValueCell(cell, thickness, colspan, fontFamily, ShipToAddress, true, HorizontalAlignment.Left);
            return table;
        }

        /// <summary>
        /// Order header block: a spacing row, a heading row, then a value row. Heading widths 152 +
        /// 160 + 152 + 152 + 160 add up to 776, the same width as the column headings and the
        /// totals row. Reads UnsentSalesOrderLocal, CustomerTerms and SalesRep directly, so it
        /// needs a completed load.
        /// </summary>
        public Table GetInvoiceTable()
        {
            Table table = new Table();
            table.Borders = new TableBorders(null);
            table.DefaultCellProperties.Borders = new TableCellBorders(null, null, null, null);
            table.LayoutType = TableLayoutType.AutoFit;
            table.DefaultCellProperties.Padding = new Thickness(0, 5, 0, 5);
            FontFamily fontFamily = new FontFamily("Arial");
            table.Rows.AddTableRow();
            int colspan = 1;
            Thickness thickness = new Thickness(5);
            TableRow headerRow = table.Rows.AddTableRow();
            int width = 152;
            // The first heading cell shows the PONo property as its text.
            PopulateInvoiceHeaderCell(headerRow.Cells.AddTableCell(), width, PONo, thickness, colspan, fontFamily);
            width = 160;
            PopulateInvoiceHeaderCell(headerRow.Cells.AddTableCell(), width, Terms, thickness, colspan, fontFamily);
            width = 152;
            PopulateInvoiceHeaderCell(headerRow.Cells.AddTableCell(), width, Rep, thickness, colspan, fontFamily);
            PopulateInvoiceHeaderCell(headerRow.Cells.AddTableCell(), width, ShipDate, thickness, colspan, fontFamily);
            width = 160;
            PopulateInvoiceHeaderCell(headerRow.Cells.AddTableCell(), width, ShipVia, thickness, colspan, fontFamily);
            TableRow valueRow = table.Rows.AddTableRow();
            TableCell poCell = valueRow.Cells.AddTableCell();
            // An empty value prints a single space so the cell keeps a line of height.
            string poNumber = string.IsNullOrEmpty(UnsentSalesOrderLocal.PONumber) ? " " : UnsentSalesOrderLocal.PONumber;
            PopulateInvoiceHeaderValueCell(poCell, poNumber, thickness, colspan, fontFamily);
            TableCell termsCell = valueRow.Cells.AddTableCell();
            string termsName = string.IsNullOrEmpty(CustomerTerms.Name) ? " " : CustomerTerms.Name;
            PopulateInvoiceHeaderValueCell(termsCell, termsName, thickness, colspan, fontFamily);
            // The rep cell shows the rep's initials.
            PopulateInvoiceHeaderValueCell(valueRow.Cells.AddTableCell(), SalesRep.Initial, thickness, colspan, fontFamily);
            // Convert.ToDateTime parses with the current culture. An empty submitted ship date
            // prints blank.
            string submittedShipDate = string.IsNullOrEmpty(UnsentSalesOrderLocal.SubmittedShipDate) ? "" : Convert.ToDateTime(UnsentSalesOrderLocal.SubmittedShipDate).ToString("MM/dd/yyyy");
            PopulateInvoiceHeaderValueCell(valueRow.Cells.AddTableCell(), submittedShipDate, thickness, colspan, fontFamily);
            // Looked up by the order's ShipMethodId, the same key used for Driver.
            ShippingMethod shippingMethod = MainLib.ShippingMethodDB.GetItem(UnsentSalesOrderLocal.ShipMethodId);
            TableCell shipViaCell = valueRow.Cells.AddTableCell();
            string shipViaName = string.IsNullOrEmpty(shippingMethod.Name) ? " " : shippingMethod.Name;
            PopulateInvoiceHeaderValueCell(shipViaCell, shipViaName, thickness, colspan, fontFamily);
            return table;
        }

        /// <summary>
        /// Grey (230, 230, 230) heading row whose cells follow GetHeaderValueTable's order, with
        /// widths from the heading set in GetPreferredWidth.
        /// </summary>
        public Table GetHeaderDesTable()
        {
            Table table = new Table();
            RgbColor headerColor = new RgbColor(230, 230, 230);
            Border border = new Border();
            table.Borders = new TableBorders(null);
            table.DefaultCellProperties.Borders = new TableCellBorders(border, border, border, border);
            table.DefaultCellProperties.Background = headerColor;
            table.LayoutType = TableLayoutType.AutoFit;
            table.DefaultCellProperties.Padding = new Thickness(0, 5, 0, 5);
            FontFamily fontFamily = new FontFamily("Arial");
            TableRow row = table.Rows.AddTableRow();
            int preferredWidth = GetPreferredWidth("sku", true);
            Thickness thickness = new Thickness(5);
            PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness, preferredWidth, Product, fontFamily);
            TableCell descriptionCell = row.Cells.AddTableCell();
            preferredWidth = GetPreferredWidth("des", true);
            PopulateHeaderDesCell(descriptionCell, thickness, preferredWidth, Description, fontFamily);
            preferredWidth = GetPreferredWidth("qty", true);
            PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness, preferredWidth, Quantity, fontFamily);
            if (IsBackOrderQtyVisible)
            {
                preferredWidth = GetPreferredWidth("boqty", true);
                PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness, preferredWidth, BOQuantity, fontFamily);
            }
            preferredWidth = GetPreferredWidth("rate", true);
            PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness, preferredWidth, Rate, fontFamily);
            preferredWidth = GetPreferredWidth("totalprice", true);
            PopulateHeaderDesCell(row.Cells.AddTableCell(), thickness, preferredWidth, Amount, fontFamily);
            return table;
        }

        /// <summary>
        /// One row: rep notes 326 wide, the Total label 300 wide and the order total 150 wide, 776
        /// in all. Reads UnsentSalesOrderLocal, so it needs a loaded order.
        /// </summary>
        public Table GetTotalTable(bool isRepNotesPrint)
        {
            Table table = new Table();
            table.Borders = new TableBorders(null);
            table.LayoutType = TableLayoutType.AutoFit;
            table.DefaultCellProperties.Padding = new Thickness(10, 0, 10, 0);
            FontFamily fontFamily = new FontFamily("Arial");
            TableRow row = table.Rows.AddTableRow();
            int preferredWidth = 326;
            TableCell notesCell = row.Cells.AddTableCell();
            Thickness thickness = new Thickness(5);
            // With printing off or no notes, the cell holds a single space. Otherwise the notes
            // are prefixed with "Rep Notes: ".
            string repNotes = isRepNotesPrint ? (string.IsNullOrEmpty(UnsentSalesOrderLocal.RepNotes) ? " " : "Rep Notes: " + UnsentSalesOrderLocal.RepNotes) : " ";
            PopulateTotalCell(notesCell, thickness, preferredWidth, repNotes, fontFamily);
            TableCell totalLabelCell = row.Cells.AddTableCell();
            preferredWidth = 300;
            PopulateTotalValueCell(totalLabelCell, thickness, preferredWidth, Total, fontFamily);
            TableCell totalValueCell = row.Cells.AddTableCell();
            preferredWidth = 150;
            // Order total as currency in the current culture.
            double totalAmount = Convert.ToDouble(UnsentSalesOrderLocal.TotalAmount);
            PopulateTotalValueCell(totalValueCell, thickness, preferredWidth, totalAmount.ToString("C2"), fontFamily);
            return table;
        }

        /// <summary>
        /// Borders are given as left, top, right, bottom. The notes cell leaves out its right edge
        /// and the two value cells leave out their left edge, so the three cells draw as one
        /// outlined box.
        /// </summary>
        private static void PopulateTotalCell(TableCell cell, Thickness thickness, int preferredWidth, string txt, FontFamily fontFamily)
        {
            Border border = new Border();
            cell.Borders = new TableCellBorders(border, border, null, border);
            cell.Padding = thickness;
            cell.PreferredWidth = preferredWidth;
            Block block = cell.Blocks.AddBlock();
            block.VerticalAlignment = VerticalAlignment.Top;
            block.TextProperties.FontSize = 12;
            block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, txt);
        }

        private static void PopulateTotalValueCell(TableCell cell, Thickness thickness, int preferredWidth, string txt, FontFamily fontFamily)
        {
            Border border = new Border();
            cell.Borders = new TableCellBorders(null, border, border, border);
            cell.Padding = thickness;
            cell.PreferredWidth = preferredWidth;
            Block block = cell.Blocks.AddBlock();
            block.VerticalAlignment = VerticalAlignment.Top;
            block.HorizontalAlignment = HorizontalAlignment.Right;
            block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, txt);
        }

        /// <summary>
        /// A spacing row, then a 385-wide company info cell, a one-space spacer and the 387-wide
        /// signature cell.
        /// </summary>
        public Table GetSignatureWithCompanyInfoTable()
        {
            Table table = new Table();
            table.Borders = new TableBorders(null);
            table.DefaultCellProperties.Borders = new TableCellBorders(null, null, null, null);
            table.LayoutType = TableLayoutType.AutoFit;
            table.DefaultCellProperties.Padding = new Thickness(0, 10, 0, 10);
            FontFamily fontFamily = new FontFamily("Arial");
            table.Rows.AddTableRow();
            int colspan = 1;
            TableRow row = table.Rows.AddTableRow();
            TableCell cell = row.Cells.AddTableCell();
            Thickness thickness = new Thickness(5);
            PopulateCompanyInfoCell(cell, thickness, colspan, fontFamily, HorizontalAlignment.Left);
            row.Cells.AddTableCell().Blocks.AddBlock().InsertText(" ");
            cell = row.Cells.AddTableCell();
            PopulateSignatureCell(cell, thickness, colspan, fontFamily);
            return table;
        }

        /// <summary>
        /// Writes an empty bold run and a line break, giving the cell one line of height.
        /// </summary>
        private static void PopulateCompanyInfoCell(TableCell cell, Thickness thickness, int colspan, FontFamily fontFamily, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
        {
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            cell.PreferredWidth = 385;
            Block block = cell.Blocks.AddBlock();
            block.VerticalAlignment = VerticalAlignment.Top;
            block.HorizontalAlignment = horizontalAlignment;
            block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, "");
            block.InsertLineBreak();
        }

        /// <summary>
        /// Decodes SignatureBase64 into a centered 90 by 50 image with SignaturePrinted beneath it.
        /// Invalid Base64 or an unreadable image is logged, and the cell keeps only the settings
        /// made before the failure.
        /// </summary>
        private void PopulateSignatureCell(TableCell cell, Thickness thickness, int colspan, FontFamily fontFamily)
        {
            try
            {
                cell.Padding = thickness;
                cell.ColumnSpan = colspan;
                cell.PreferredWidth = 387;
                byte[] signatureBytes = Convert.FromBase64String(SignatureBase64);
                ImageSource imageSource = new ImageSource(new MemoryStream(signatureBytes));
                Block block = cell.Blocks.AddBlock();
                block.VerticalAlignment = VerticalAlignment.Top;
                block.HorizontalAlignment = HorizontalAlignment.Center;
                block.InsertImage(imageSource, new Size(90, 50));
                block.InsertLineBreak();
                block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, SignaturePrinted);
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Column widths in points for the PDF item rows. The heading set adds to 776 either way:
        /// 166 + 250 + 4×90 with the back-order column, 194 + 291 + 3×97 without it. The value set
        /// gives 175 + 264 + 4×95 = 819 or 200 + 300 + 3×100 = 800. Unknown names return 0.
        /// </summary>
        private int GetPreferredWidth(string colName, bool isHeader = false)
        {
            int width = 0;
            if (isHeader)
            {
                switch (colName)
                {
                    case "sku":
                        width = IsBackOrderQtyVisible ? 166 : 194;
                        break;
                    case "des":
                        width = IsBackOrderQtyVisible ? 250 : 291;
                        break;
                    case "qty":
                    // Quantity, back-order, rate and total columns share one width.
                    case "boqty":
                    case "rate":
                    case "totalprice":
                        width = IsBackOrderQtyVisible ? 90 : 97;
                        break;
                }
            }
            else
            {
                switch (colName)
                {
                    case "sku":
                        width = IsBackOrderQtyVisible ? 175 : 200;
                        break;
                    case "des":
                        width = IsBackOrderQtyVisible ? 264 : 300;
                        break;
                    case "qty":
                    case "boqty":
                    case "rate":
                    case "totalprice":
                        width = IsBackOrderQtyVisible ? 95 : 100;
                        break;
                }
            }
            return width;
        }

        /// <summary>
        /// Fills one value cell: no borders, the given padding and width, and bold, top-aligned
        /// text with the requested horizontal alignment.
        /// </summary>
        private static void PopulateHeaderValueCell(TableCell cell, Thickness thickness, int preferredWidth, string txt, FontFamily fontFamily, int colCount = 0, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
        {
            if (colCount == 1)
            {
                cell.Borders = new TableCellBorders(null, null, null, null);
            }
            else
            {
                cell.Borders = new TableCellBorders(null, null, null, null);
            }
            cell.Padding = thickness;
            cell.PreferredWidth = preferredWidth;
            Block block = cell.Blocks.AddBlock();
            block.HorizontalAlignment = horizontalAlignment;
            block.VerticalAlignment = VerticalAlignment.Top;
            block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, txt);
        }

        /// <summary>
        /// Sets up the borderless, 100-wide logo cell. If any of these settings throws, the
        /// fallback image name goes to AddBlockImage.
        /// </summary>
        private async Task PopulateLogoColumnCell(TableCell cell, Thickness thickness, int colspan, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
        {
            try
            {
                cell.Borders = new TableCellBorders(null, null, null, null);
                cell.Padding = thickness;
                cell.ColumnSpan = colspan;
                cell.PreferredWidth = 100;
            }
            catch
            {
                await AddBlockImage(cell, "nophotopdf.jpg", horizontalAlignment);
            }
        }

        public async Task AddBlockImage(TableCell cell, string productImgPath, HorizontalAlignment horizontalAlignment)
        {
        }

        private static async Task<string> GetImagePathName(string im)
        {
            return "";
        }

        /// <summary>
        /// Letterhead text from Distributor: the name in bold, the street, then city, state, zip
        /// and country joined with ", ", skipping empty parts. For example, city "C", empty state
        /// and zip "Z" give "C, Z". Requires a non-null Distributor.
        /// </summary>
        private void PopulateCompanyAddressCell(TableCell cell, Thickness thickness, int colspan, FontFamily fontFamily, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
        {
            cell.Borders = new TableCellBorders(null, null, null, null);
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            cell.PreferredWidth = 675;
            Block block = cell.Blocks.AddBlock();
            block.VerticalAlignment = VerticalAlignment.Top;
            block.HorizontalAlignment = horizontalAlignment;
            block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, Distributor.name);
            block.InsertLineBreak();
            block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Normal, Distributor.street_address);
            block.InsertLineBreak();
            string cityLine = "";
            cityLine += string.IsNullOrEmpty(Distributor.city) ? "" : Distributor.city;
            cityLine += string.IsNullOrEmpty(Distributor.state) ? "" : ", " + Distributor.state;
            cityLine += string.IsNullOrEmpty(Distributor.zip) ? "" : ", " + Distributor.zip;
            cityLine += string.IsNullOrEmpty(Distributor.country) ? "" : ", " + Distributor.country;
            block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Normal, cityLine);
        }

        /// <summary>
        /// Title cell spanning five columns, with centered 16-point bold text.
        /// </summary>
        private static void PopulatePdfTitleCell(TableCell cell, string txt, Thickness thickness, FontFamily fontFamily)
        {
            cell.Padding = thickness;
            cell.ColumnSpan = 5;
            Block block = cell.Blocks.AddBlock();
            block.VerticalAlignment = VerticalAlignment.Center;
            block.HorizontalAlignment = HorizontalAlignment.Center;
            block.TextProperties.FontSize = 16;
            block.TextProperties.Font = FontsRepository.Helvetica;
            block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, txt);
        }

        /// <summary>
        /// Prints the customer name first when the CUSTOMER_NAME_PRINT option is on and the name is
        /// set. Then it prints the customer's shipping or billing address, chosen by isShipAdd. Any
        /// exception is caught and dropped, leaving the cell with whatever was added before it.
        /// </summary>
        private void PopulateAddressValueCell(TableCell cell, Thickness thickness, int colspan, FontFamily fontFamily, string address, bool isShipAdd, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
        {
            try
            {
                Border border = new Border();
                cell.Borders = new TableCellBorders(border, border, border, border);
                cell.Padding = thickness;
                cell.ColumnSpan = colspan;
                cell.PreferredWidth = 384;
                Block block = cell.Blocks.AddBlock();
                block.VerticalAlignment = VerticalAlignment.Top;
                block.HorizontalAlignment = horizontalAlignment;
                block.TextProperties.FontSize = 12;
                if (Radius360XGlobal.IsAllow(ClientOptionEnum.CUSTOMER_NAME_PRINT) && !string.IsNullOrEmpty(Customer.CustomerName))
                {
                    block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, Customer.CustomerName);
                    block.InsertLineBreak();
                }
                string customerAddress = isShipAdd ? Customer.ShippingAddress : Customer.BillingAddress;
                if (!string.IsNullOrEmpty(customerAddress))
                {
                    block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, customerAddress);
                    block.InsertLineBreak();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Borderless heading cell with centered bold text. The grey background comes from the
        /// table default.
        /// </summary>
        private static void PopulateHeaderDesCell(TableCell cell, Thickness thickness, int preferredWidth, string txt, FontFamily fontFamily)
        {
            cell.Borders = new TableCellBorders(null, null, null, null);
            cell.Padding = thickness;
            cell.PreferredWidth = preferredWidth;
            Block block = cell.Blocks.AddBlock();
            block.VerticalAlignment = VerticalAlignment.Top;
            block.HorizontalAlignment = HorizontalAlignment.Center;
            block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, txt);
        }

        /// <summary>
        /// Fully bordered value cell with centered bold text for the order header block.
        /// </summary>
        private static void PopulateInvoiceHeaderValueCell(TableCell cell, string txt, Thickness thickness, int colspan, FontFamily fontFamily)
        {
            Border border = new Border();
            cell.Borders = new TableCellBorders(border, border, border, border);
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            Block block = cell.Blocks.AddBlock();
            block.VerticalAlignment = VerticalAlignment.Top;
            block.HorizontalAlignment = HorizontalAlignment.Center;
            block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, txt);
        }

        /// <summary>
        /// Bordered heading cell 384 wide. Its text sits at the bottom, just above the address box.
        /// </summary>
        private static void PopulateAddressCell(TableCell cell, string txt, Thickness thickness, int colspan, FontFamily fontFamily, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
        {
            Border border = new Border();
            cell.Borders = new TableCellBorders(border, border, border, border);
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            cell.PreferredWidth = 384;
            Block block = cell.Blocks.AddBlock();
            block.VerticalAlignment = VerticalAlignment.Bottom;
            block.HorizontalAlignment = horizontalAlignment;
            block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, txt);
        }

        /// <summary>
        /// Borderless filler that pushes the date cells to the right. The line break gives it one
        /// line of height.
        /// </summary>
        private static void PopulateCompanyAddressBlankCell(TableCell cell, Thickness thickness, int colspan, FontFamily fontFamily)
        {
            cell.Borders = new TableCellBorders(null, null, null, null);
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            Block block = cell.Blocks.AddBlock();
            block.VerticalAlignment = VerticalAlignment.Top;
            block.HorizontalAlignment = HorizontalAlignment.Right;
            block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, "");
            block.InsertLineBreak();
        }

        /// <summary>
        /// Bordered heading cell of the given width, with centered bold text aligned to the bottom.
        /// </summary>
        private static void PopulateInvoiceHeaderCell(TableCell cell, int width, string txt, Thickness thickness, int colspan, FontFamily fontFamily)
        {
            Border border = new Border();
            cell.Borders = new TableCellBorders(border, border, border, border);
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            cell.PreferredWidth = width;
            Block block = cell.Blocks.AddBlock();
            block.VerticalAlignment = VerticalAlignment.Bottom;
            block.HorizontalAlignment = HorizontalAlignment.Center;
            block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, txt);
        }

        /// <summary>
        /// Bordered, centered, 12-point bold date cell, 100 wide.
        /// </summary>
        private static void PopulateInvoiceCell(TableCell cell, string txt, Thickness thickness, int colspan, FontFamily fontFamily)
        {
            Border border = new Border();
            cell.Borders = new TableCellBorders(border, border, border, border);
            cell.Padding = thickness;
            cell.ColumnSpan = colspan;
            cell.PreferredWidth = 100;
            Block block = cell.Blocks.AddBlock();
            block.VerticalAlignment = VerticalAlignment.Top;
            block.HorizontalAlignment = HorizontalAlignment.Center;
            block.TextProperties.FontSize = 12;
            block.InsertText(fontFamily, FontStyles.Normal, FontWeights.Bold, txt);
        }

        [RelayCommand]
        public void EmailBtn()
        {

        }

        /// <summary>
        /// Wraps EmailBody as an HTML alternate view. It attaches the decoded signature as a linked
        /// resource with content id "id1", the id the body's image tag points to. A null SignImage
        /// decodes from empty text to zero bytes. Any failure, including no loaded order or invalid
        /// Base64, is logged and no popup opens. Being async void, it cannot be awaited.
        /// </summary>
        [RelayCommand]
        public async void OpenEmailPopup()
        {
            try
            {
                byte[] data = Convert.FromBase64String(SignImage != null ? SignImage : "");

                AlternateView av1 = AlternateView.CreateAlternateViewFromString(EmailBody, null, "text/html");
                LinkedResource lr = new LinkedResource(new MemoryStream(data), "image/jpeg");
                lr.ContentId = "id1";
                av1.LinkedResources.Add(lr);
                var shell = Microsoft.Maui.Controls.Shell.Current;
                string screenId = "";
                // The screen id tells the popup whether a submitted or a pending order sent the
                // email.
                if (ComingFrom == "Submitted")
                {
                    screenId = EnumSFAEmailScreens.SubmittedOrder.ToString();
                }
                else
                {
                    screenId = EnumSFAEmailScreens.SalesOrders.ToString();
                }
                // Passes the body, the page title, the loaded order's customer id, the alternate
                // view and the screen id; the last argument is null.
                await shell.ShowPopupAsync(new InvoiceEmailPopup(EmailBody, Title, UnsentSalesOrderLocal.CustomerId, av1, screenId, null));
            }
            catch (Exception ex)
            {

                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        [RelayCommand]
        public void PrintBtn()
        {

        }
    }
}
