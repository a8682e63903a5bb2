/*
 * Builds a printable invoice for one stop or order from local database records and shows it as
 * HTML, and also lets the user sign or email that invoice. The constructor queues a dispatcher
 * action that loads InvoiceItems (invoice lines, or pre-invoice lines of the sales order when
 * there is no invoice id) and then calls DataParameterCalled. DataParameterCalled gathers header,
 * payment, tax and signature data, renders the whole document with a StringBuilder, assigns it to
 * WebViewSource and keeps a copy in EmailBody. SaveSignature stores the drawn signature, stamps an
 * acknowledgement number, updates statuses, pushes changed tables when online, then reloads the
 * items and renders again. GetMoreItems pages receipts into PaymentList using the paging counters
 * that ReloadGrid resets.
 */
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using BelraTro.Models;
using BelraTro.PopUpPages;
using BelraTro.Services;
using BelraTro.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace BelraTro;

[QueryProperty(nameof(Deo), nameof(Deo))]
public partial class InvoiceFormViewModel : BBaseViewModel
{
    #region Property
    /// <summary>
    /// Backing field for Deo, the stop or order record passed in by navigation. It is a plain
    /// field, so changing it raises no property-change notification.
    /// </summary>
    StopsGridProperty deo;
    /// <summary>
    /// Each [ObservableProperty] field generates a public property with a PascalCase name that
    /// raises change notification. The code below reads and writes those generated properties, such
    /// as Product or SignImage, rather than the fields.
    /// </summary>
    [ObservableProperty]
    string product = "";
    /// <summary>
    /// Holds the stored signature as base64 PNG text. DataParameterCalled reads it from the
    /// SOIDocument whose ReferenceId is the invoice id and embeds it in the HTML.
    /// </summary>
    [ObservableProperty]
    string signImage;
    [ObservableProperty]
    double totalQty;
    [ObservableProperty]
    string emailBody;
    [ObservableProperty]
    StopsGridProperty deliveredOrder;
    [ObservableProperty]
    ObservableCollection<PaymentReceiveGridProperty> paymentList;
    [ObservableProperty]
    ObservableCollection<MasterMod> paymentMethods;
    [ObservableProperty]
    MasterMod paymentMethod;
    [ObservableProperty]
    double paymentAmount;
    [ObservableProperty]
    double totalAmount;
    /// <summary>
    /// Set from the invoice Balance. It drives the Balance Due row and the "PAID" watermark, and it
    /// is subtracted when PaymentAmount is derived.
    /// </summary>
    [ObservableProperty]
    double dueAmount;
    [ObservableProperty]
    bool isVisibleAdjsut;
    [ObservableProperty]
    bool isVisibleSignature;
    /// <summary>
    /// Payment rows for the invoice, from GetPaymentInfo, or an empty list when there is no
    /// invoice. The payments table iterates this list, so it must not be null when the notes
    /// section is rendered.
    /// </summary>
    [ObservableProperty]
    List<PaymentGridProperty> paymentMethodList;
    [ObservableProperty]
    bool isVisibleEmail;
    [ObservableProperty]
    int srNumber;
    [ObservableProperty]
    string refNumber;
    [ObservableProperty]
    SalesOrder unsentSalesOrderLocal;
    [ObservableProperty]
    ObservableCollection<InvoiceFormGridProperty> invoiceItems;
    [ObservableProperty]
    bool emailBtnIsVisible;
    [ObservableProperty]
    bool printBtnIsVisible;
    [ObservableProperty]
    string emailBtnText;
    [ObservableProperty]
    string printBtnText;
    [ObservableProperty]
    byte[] byteArray;
    [ObservableProperty]
    string signatureBase64;
    /// <summary>
    /// Comma-joined names of the entries in PaymentMethodList, built in DataParameterCalled.
    /// </summary>
    [ObservableProperty]
    string paymentData;
    /// <summary>
    /// Company record whose name and address parts are joined into the Address block at the top of
    /// the invoice.
    /// </summary>
    [ObservableProperty]
    r360stats distributor;
    [ObservableProperty]
    bool isBackOrderQtyVisible;
    [ObservableProperty]
    string billTo;
    [ObservableProperty]
    string shipTo;
    [ObservableProperty]
    string pONo;
    [ObservableProperty]
    string terms;
    [ObservableProperty]
    string rep;
    [ObservableProperty]
    string shipDate;
    [ObservableProperty]
    string shipVia;
    [ObservableProperty]
    string description;
    [ObservableProperty]
    string quantity;
    [ObservableProperty]
    string bOQuantity;
    [ObservableProperty]
    string rate;
    [ObservableProperty]
    string amount;
    [ObservableProperty]
    string date;
    [ObservableProperty]
    string total;
    [ObservableProperty]
    string pdfTitle;
    [ObservableProperty]
    string signaturePrinted;
    [ObservableProperty]
    string billToAddress;
    [ObservableProperty]
    string shipToAddress;
    /// <summary>
    /// Terms record looked up from the customer's TermsId. Its Name fills the Terms column.
    /// </summary>
    [ObservableProperty]
    Term customerTerms;
    [ObservableProperty]
    string email;
    [ObservableProperty]
    string processNote;
    [ObservableProperty]
    string repNote;
    [ObservableProperty]
    string radiusInvoiceNumber;
    [ObservableProperty]
    string invoiceNumber;
    [ObservableProperty]
    ShippingMethod driver;
    [ObservableProperty]
    HtmlWebViewSource webViewSource;
    /// <summary>
    /// Mode switch shared by SignEmail, ClosePopup and SaveSignature. "Sign" opens or closes the
    /// signature pad, and any other value opens the email popup or closes the email view.
    /// </summary>
    [ObservableProperty]
    string signEmailText;
    /// <summary>
    /// Sales order id stored on the loaded invoice. When it is set, each item row looks up its
    /// sales order line to add out-of-stock or short-stock notes.
    /// </summary>
    [ObservableProperty]
    string invoiceSalesOrderId;
    [ObservableProperty]
    string ack;
    /// <summary>
    /// True only when Deo has a TaxItemId and at least one loaded item is taxable. It adds the Tax
    /// column to every row and enables the tax group, total tax and padding cells, so header and
    /// body cells stay aligned.
    /// </summary>
    [ObservableProperty]
    bool isAnyItemTaxable;
    #endregion

    #region Constructor
    /// <summary>
    /// Starts in "Sign" mode and defers all loading to a dispatcher action, so the work runs after
    /// the constructor returns. By then the navigation query may have assigned Deo.
    /// </summary>
    public InvoiceFormViewModel()
    {
        // Every branch below sets "Email" except one: an invoice with InvoiceStatus below 1 when
        // the app is not SFA. Only that case keeps the signature flow available.
        SignEmailText = "Sign";
        Application.Current.Dispatcher.Dispatch(() =>
        {
            // Start with an empty collection so that InvoiceItems is never null, even when Deo is
            // missing. The tax check and the render loop enumerate it unconditionally.
            InvoiceItems = new ObservableCollection<InvoiceFormGridProperty>();
            if (Deo != null && !string.IsNullOrEmpty(Deo.InvoiceId))
            {
                if (Deo.InvoiceStatus >= 1)
                {
                    SignEmailText = "Email";
                }
                //First we are Calling GetInvoicesItem Method from SQL Getter
                if (App.SelectedApp == AppType.SFA)
                {
                    SignEmailText = "Email";
                    // SFA and the other app types call the same query but pass a different second
                    // argument. The SFA path also always switches to email mode, whatever the
                    // invoice status.
                    InvoiceItems = new ObservableCollection<InvoiceFormGridProperty>((objRadius360XQuery.GetInvoicesItem(Deo?.InvoiceId, false)));
                }
                else
                {
                    InvoiceItems = new ObservableCollection<InvoiceFormGridProperty>((objRadius360XQuery.GetInvoicesItem(Deo?.InvoiceId, true)));
                }
            }
            //Without an invoice we load the pre-invoice items of the sales order
            else
            {
                // With no invoice id, the items come from the sales order's pre-invoice lines, and
                // email is the only action offered. Deo may be null here, in which case a null id
                // is passed.
                InvoiceItems = new ObservableCollection<InvoiceFormGridProperty>((objRadius360XQuery.GetPreInvoicesItem(Deo?.SalesOrderId)));
                SignEmailText = "Email";
            }
            if (!string.IsNullOrEmpty(Deo?.TaxItemId))
            {
                // The tax column appears only when a tax item is set and at least one line is
                // taxable. With a tax item but no taxable line, the flag stays false.
                if (InvoiceItems.Any(x => x.IsTaxable))
                {
                    IsAnyItemTaxable = true;
                }
            }

            // This must run after InvoiceItems is filled, because the renderer walks that
            // collection to build the item rows and the quantity total.
            DataParameterCalled(Deo);
        });

    }

    #endregion

    #region Methods

    /// <summary>
    /// Assigned from the "Deo" navigation query parameter through the QueryProperty attribute on
    /// the class. The constructor's queued work and every command read it, and DataParameterCalled
    /// also writes Tax, TaxPercent and ClientAddress back into it.
    /// </summary>
    public StopsGridProperty Deo { get => deo; set => deo = value; }

    /// <summary>
    /// Loads everything the invoice shows and renders it, in two phases. First it resolves the
    /// sales order, the customer, and either the stored invoice or a temporary one built from the
    /// sales order, then fills the bound header, amount and signature properties. Second it writes
    /// the HTML document from those properties and from InvoiceItems. Any exception is logged, and
    /// WebViewSource and EmailBody then keep their previous values.
    /// </summary>
    public void DataParameterCalled(StopsGridProperty data)
    {
        try
        {
            // Stays empty unless a real or built invoice exists, so the Rep cell renders blank in
            // that case.
            string salesRepEntity = "";
            // Begins as an empty object rather than null. When SalesOrderId is empty it stays that
            // way, so the ship-method lookup below still takes the sales order branch and uses
            // that object's ShipMethodId.
            SalesOrder salesOrder = new SalesOrder();
            Invoice invoiceNew = null;
            if (data != null)
            {

                Title = "Sales Order Report for " + data?.CustomerName?.ToString();

                //To Check SalesOrder
                if (!string.IsNullOrEmpty(data.SalesOrderId))
                {
                    salesOrder = MainLib.SalesOrderDB.GetItemsFromIdOfField("ID", data.SalesOrderId).FirstOrDefault();
                }
                // The customer is used later for Terms and Email, so its record must exist for the
                // header to complete.
                Customer c = MainDefinitions.CustomerDB.GetItemsFromIdOfField("ID", data.CustomerId).FirstOrDefault();
                //To Check Invoice
                if (!string.IsNullOrEmpty(data.InvoiceId))
                {
                    // The invoice is resolved in order: by the explicit InvoiceId, then by an
                    // invoice linked to the sales order, then by an in-memory invoice built from
                    // the sales order.
                    invoiceNew = MainDefinitions.InvoiceDB.GetItemsFromIdOfField("ID", data.InvoiceId).FirstOrDefault();
                }
                else
                {
                    invoiceNew = MainDefinitions.InvoiceDB.GetItemsFromIdOfField("SalesOrderId", data.SalesOrderId).FirstOrDefault();
                    if (invoiceNew == null)
                    {
                        SalesOrder so = MainLib.SalesOrderDB.GetItemsFromIdOfField("ID", data.SalesOrderId).FirstOrDefault();
                        if (so != null)
                        {
                            // The built invoice is never saved; it only feeds the display. Its
                            // Balance of 0 makes DueAmount 0. The sales order's Memo becomes
                            // ProcessNotes and its RepNotes becomes Memo, matching how the report
                            // prints Memo as "Rep Note" and ProcessNotes as "Process Note".
                            invoiceNew = new Invoice();
                            invoiceNew.Tax = so == null ? 0.00 : so.Tax;
                            invoiceNew.TaxPercent = so == null ? 0.00 : so.TaxPercent;
                            invoiceNew.SalesRepId = so == null ? "" : so.SalesRepId;
                            invoiceNew.Balance = 0.00;
                            invoiceNew.Amount = so.TotalAmount;
                            invoiceNew.RadiusInvoiceNumber = so.RadiusOrderNumber;
                            invoiceNew.ReferenceNumber = so.ReferenceNumber;
                            invoiceNew.ShippingAddress = so.ShippingAddress;
                            invoiceNew.BillingAddress = so.BillingAddress;
                            invoiceNew.ProcessNotes = string.IsNullOrEmpty(so.Memo) ? "" : so.Memo;
                            invoiceNew.Memo = string.IsNullOrEmpty(so.RepNotes) ? "" : so.RepNotes;
                        }
                    }
                }
                int count = invoiceNew == null ? 0 : ((List<ReceivePaymentApplyTo>)MainLib.ReceivePaymentApplyTODB.GetItemsFromIdOfField("AppliedToTxnId", invoiceNew.ID)).Count;
                // An empty list stands in when there is no invoice, so later code can count and
                // iterate it safely.
                PaymentMethodList = invoiceNew == null ? new List<PaymentGridProperty>() : objRadius360XQuery.GetPaymentInfo(invoiceNew.ID);
                PaymentData = "";
                if (PaymentMethodList != null && PaymentMethodList.Count > 0)
                {
                    foreach (var item in PaymentMethodList)
                    {
                        if (item != null)
                        {
                            PaymentData = PaymentData + item.Name.ToString() + ",";
                        }
                    }
                    // Drops the trailing comma left by the loop: names "Cash" and "Check" build
                    // "Cash,Check," and end as "Cash,Check".
                    PaymentData = PaymentData.Remove(PaymentData.Length - 1);
                }

                //To Shipmethod
                ShippingMethod s;
                string[] strDate;
                // The ship method comes from the sales order when one is loaded, otherwise from
                // the stop's own ShipMethod id. ShipVia stays unchanged when no match is found.
                if (salesOrder != null)
                {
                    s = MainLib.ShippingMethodDB.GetItemsFromIdOfField("ID", salesOrder?.ShipMethodId).FirstOrDefault();
                }
                else
                {
                    s = MainLib.ShippingMethodDB.GetItemsFromIdOfField("ID", data?.ShipMethod).FirstOrDefault();
                }
                if (s != null)
                {
                    ShipVia = s.Name;
                }
                // Keeps only the text before the first space, which drops a time part such as "
                // 00:00:00". The date is parsed again later for display.
                strDate = data?.ShipDate.Split(' ');
                ShipDate = strDate[0];
                Date = data?.TxnDate;
                // With no invoice, every amount falls back to 0 and every text field to null,
                // which the renderer later prints as 0.00 or blank.
                DueAmount = invoiceNew == null ? 0.00 : invoiceNew.Balance;
                // Writes tax values back into the shared Deo object. The Total Tax row reads them
                // from there, not from invoiceNew.
                Deo.Tax = invoiceNew == null ? 0.00 : invoiceNew.Tax;
                Deo.TaxPercent = invoiceNew == null ? 0.00 : invoiceNew.TaxPercent;
                InvoiceSalesOrderId = invoiceNew == null ? "" : invoiceNew.SalesOrderId;
                TotalAmount = invoiceNew == null ? 0.00 : invoiceNew.Amount;
                RadiusInvoiceNumber = invoiceNew?.RadiusInvoiceNumber;
                InvoiceNumber = invoiceNew?.ReferenceNumber;
                Ack = invoiceNew?.AckNumber;
                ShipToAddress = invoiceNew?.ShippingAddress;
                ProcessNote = string.IsNullOrEmpty(invoiceNew?.ProcessNotes) ? "" : invoiceNew?.ProcessNotes;
                BillToAddress = invoiceNew?.BillingAddress;
                // The stored company record for the logged-in user replaces this empty object. For
                // demo users, the built-in demo company details replace it again.
                Distributor = new r360stats();
                //For Distributor object
                Distributor = MainLib.r360statsDB.GetItemsFromIdOfField("userguid", Radius360XGlobal.GetLoginUserGUID()).FirstOrDefault();
                if (Radius360XGlobal.IsDemoUser)
                {
                    Distributor = Radius360XGlobal.GetDemoCompnayDetail();
                }
                // Joins the non-empty parts with ", " into data.ClientAddress, which feeds the
                // Address cell. With only name and city set, the result is name + ", " + city. If
                // no record is found, ClientAddress is left as it was.
                if (Distributor != null)
                {
                    data.ClientAddress = "";
                    data.ClientAddress += string.IsNullOrEmpty(Distributor.name) ? "" : Distributor.name;
                    data.ClientAddress += string.IsNullOrEmpty(Distributor.street_address) ? "" : ", " + Distributor.street_address;
                    data.ClientAddress += string.IsNullOrEmpty(Distributor.city) ? "" : ", " + Distributor.city;
                    data.ClientAddress += string.IsNullOrEmpty(Distributor.state) ? "" : ", " + Distributor.state;
                    data.ClientAddress += string.IsNullOrEmpty(Distributor.zip) ? "" : ", " + Distributor.zip;
                    data.ClientAddress += string.IsNullOrEmpty(Distributor.country) ? "" : ", " + Distributor.country;
                }
                CustomerTerms = new Term();
                CustomerTerms = MainLib.CustomerTermsDB.GetItem(c.TermsId);
                Email = c.Email;
                // Paid so far is the total minus what is still due. The stop's Amount is used when
                // it is non-zero, otherwise the invoice Amount. Example: Amount 0, TotalAmount 120
                // and DueAmount 20 give 100.
                PaymentAmount = data.Amount != 0.00 ? data.Amount - DueAmount : TotalAmount - DueAmount;
                if (invoiceNew != null)
                {
                    salesRepEntity = MainLib.SalesRepDB.GetItem(null != invoiceNew ? invoiceNew.SalesRepId : "").SalesRepEntity;
                    // SaveSignature stores the signature under the same ReferenceId (the invoice
                    // id), which is how a saved signature appears here on the next render.
                    SOIDocument signature = MainDefinitions.SOIDocumentDB.GetItemsFromIdOfField("ReferenceId", invoiceNew?.ID).FirstOrDefault();
                    if (signature != null)
                    {
                        SignImage = signature.SignatureBase64;
                    }
                }
            }

            // Exact markup searched for when the email copy is made. At the end of this method,
            // sb.Replace swaps every occurrence of this text for a cid reference.
            string imgVrb = "<img style = \"background-color : white; height: 60px;\" src = \"data:image/png;base64, " + SignImage + "\"/>";
            var sb = new StringBuilder();
            sb.AppendLine("<!DOCTYPE html>");
            sb.AppendLine("<html>");
            sb.AppendLine("<head>");
            sb.AppendLine("<style>");
            // firstDiv and firstPara position the large rotated "PAID" watermark. firsttableid
            // uses z-index 1 against the watermark's 0, so the invoice table draws above it.
            sb.AppendLine(".tdclass { width:16.6%; } #firstDiv {position:fixed; left: 60% ; top:30%; margin-left: -15em; z-index:0; margin:50% background:white;display:block;min-height:40%; min-width:40%;color:yellow;} ");
            sb.AppendLine("#firsttableid {width:100%;position:absolute;z-index:1;} ");
            sb.AppendLine("#firstPara {position:absolute;text-align:center; color:lightgreen;font-size:110px;transform:rotate(300deg);-webkit-transform:rotate(300deg);} ");
            sb.AppendLine("table, th, td { ");
            sb.AppendLine("border:1px solid black;");
            sb.AppendLine("}");
            sb.AppendLine(".fw { ");
            sb.AppendLine("width:100%;");
            sb.AppendLine("}");
            sb.AppendLine(".hw { ");
            sb.AppendLine("width:50%;");
            sb.AppendLine("}");
            sb.AppendLine(".fh { ");
            sb.AppendLine("height:100%;");
            sb.AppendLine("}");
            sb.AppendLine(".qw { ");
            sb.AppendLine("width:25%;");
            sb.AppendLine("}");
            sb.AppendLine(".tinywidth { ");
            sb.AppendLine("width:8.28%;");
            sb.AppendLine("}");
            sb.AppendLine(".lbColor { ");
            sb.AppendLine("background:lightblue;");
            sb.AppendLine("}");
            sb.AppendLine(".ralign { ");
            sb.AppendLine("text-align:right;");
            sb.AppendLine("}");
            sb.AppendLine(".lalign { ");
            sb.AppendLine("text-align:left;");
            sb.AppendLine("}");
            sb.AppendLine(".calign { ");
            sb.AppendLine("text-align:center;");
            sb.AppendLine("}");
            sb.AppendLine(".uhw { ");
            sb.AppendLine("width:25%;height:100%;");
            sb.AppendLine("}");
            sb.AppendLine(".tabstyle { ");
            sb.AppendLine("width:100%; height:100%;  border:0px solid white;");
            sb.AppendLine("}");
            sb.AppendLine("#secTab { ");
            sb.AppendLine("width:100%; border:0px solid white;");
            sb.AppendLine("}");
            sb.AppendLine(".pstyle { ");
            sb.AppendLine("text-align:left;word-break: break-word; width:90%;");
            sb.AppendLine("}");
            sb.AppendLine(".topvertical{ ");
            sb.AppendLine("vertical-align: top;");
            sb.AppendLine("}");

            sb.AppendLine("#trstyle{ ");
            sb.AppendLine("height:20px; border:0px solid white;");
            sb.AppendLine("}");
            sb.AppendLine(".imgstyle{ ");
            sb.AppendLine("background-color : white; height: 60px;");
            sb.AppendLine("}");
            sb.AppendLine("#bottomdivStyle{ ");
            sb.AppendLine("text-align:center;position: relative;");
            sb.AppendLine("}");
            sb.AppendLine("#powerby{ ");
            sb.AppendLine("position: fixed; bottom: 0; width:100%; text-align: center;");
            sb.AppendLine("}");
            sb.AppendLine("</style>");
            sb.AppendLine("</head>");
            sb.AppendLine("<body>");
            // The watermark reads "PAID" only when nothing is due and an invoice id exists. A
            // pre-invoice view built from a sales order never shows it, even though its DueAmount
            // is 0.
            string T = DueAmount == 0.00 && DueAmount == 0.00 && !string.IsNullOrEmpty(Deo.InvoiceId) ? "PAID" : "";
            sb.AppendLine($"<div id=\"firstDiv\"><p id=\"firstPara\">{T}</p></div>");
            sb.AppendLine("<h2  class=\"calign\"> Invoice </h2>");
            sb.AppendLine("<table id=\"firsttableid\">");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td>");
            sb.AppendLine("<table id=\"secTab\">");
            sb.AppendLine("<tr class=\"lbcolor\">");
            sb.AppendLine("<th> Address </th>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td>");
            sb.AppendLine("<p class = \"pstyle\">");
            // Every database value goes through HtmlText, so characters such as < or & in names
            // and addresses are shown as text instead of being read as markup.
            sb.Append(HtmlText(data.ClientAddress));
            sb.Append("</p>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("</table>");
            sb.AppendLine("</td>");
            sb.AppendLine("<td class=\"topvertical\">");
            sb.AppendLine("<table class=\"tabstyle\">");
            sb.AppendLine("<tr class=\"lbcolor\">");
            sb.AppendLine("<th class=\"qw\">Ack No.</th>");
            sb.AppendLine("<th class=\"qw\"> Invoice No.</th>");
            sb.AppendLine("<th class=\"qw\"> R.Inv.No. </th>");
            sb.AppendLine("<th class=\"qw\"> Date </th>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr class=\"fh\">");
            sb.AppendLine($"<td class=\"qw fh calign\">{HtmlText(Ack)}</td>");
            sb.AppendLine("<td class=\"qw fh\"> <p class=\"calign\">");
            sb.AppendLine(HtmlText(InvoiceNumber));
            sb.AppendLine("</p></td>");
            sb.AppendLine("<td class=\"qw fh\"><p class=\"calign\">");
            sb.AppendLine(HtmlText(RadiusInvoiceNumber));
            sb.AppendLine("</p></td>");
            sb.AppendLine("<td class=\"qw fh\">");
            sb.AppendLine("<p class=\"ralign\">");
            // An empty Date prints today's date. A value that fails to parse leaves dtime at
            // DateTime.MinValue, which prints as 01-01-0001.
            DateTime.TryParse(string.IsNullOrEmpty(Date) ? DateTime.Now.ToString() : Date, out DateTime dtime);
            sb.Append(dtime.ToString("MM-dd-yyyy"));
            sb.AppendLine("</p>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("</table>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.Append("<td>");
            sb.AppendLine("<p class=\"topvertical\"><b>Bill To:</b></p>");
            sb.AppendLine("<p class=\" pstyle\">");
            sb.Append(HtmlText(BillToAddress));
            sb.AppendLine("</p>");
            sb.Append("</td>");
            sb.AppendLine("<td>");
            sb.AppendLine("<p><b>Ship To:</b></p>");
            sb.AppendLine("<p class=\" pstyle\">");
            sb.Append(HtmlText(ShipToAddress));
            sb.Append("</p>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td colspan=\"2\">");
            sb.AppendLine("<table class=\"tabstyle\">");
            sb.AppendLine("<tr class=\"lbcolor\">");
            sb.AppendLine("<th class=\"tdclass\">");
            sb.AppendLine("<p class=\"calign\"><b>S.O.No.</b></p>");
            sb.AppendLine("</th>");
            sb.AppendLine("<th class=\"tdclass\">");
            sb.AppendLine("<p class=\"calign\"><b>P.O.No.</b>  </p>");
            sb.AppendLine("</th>");
            sb.AppendLine("<th class=\"tdclass\">");
            sb.AppendLine("<p class=\"calign\"><b>Terms</b>  </p>");
            sb.AppendLine("</th>");
            sb.AppendLine("<th class=\"tdclass\">");
            sb.AppendLine("<p class=\"calign\"><b>Rep</b>  </p>");
            sb.AppendLine("</th>");
            sb.AppendLine("<th class=\"tdclass\">");
            sb.AppendLine("<p class=\"calign\"><b>Ship Date</b>  </p>");
            sb.AppendLine("</th>");
            sb.AppendLine("<th class=\"tdclass\">");
            sb.AppendLine("<p class=\"calign\"><b>Ship Via</b>  </p>");
            sb.AppendLine("</th>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr class=\"fh\">");
            sb.AppendLine("<td > <p class=\"calign\"> ");
            sb.Append(HtmlText(salesOrder?.RadiusOrderNumber));
            sb.AppendLine(" </p> </td>");
            sb.AppendLine("<td class=\"tdclass\" >");
            sb.AppendLine("<p class=\"calign\">");
            sb.AppendLine(HtmlText(salesOrder?.PONumber));
            sb.AppendLine("</p>");
            sb.AppendLine("</td>");
            sb.AppendLine("<td class=\"tdclass\">");
            sb.AppendLine("<p class=\"calign\">");
            sb.AppendLine(HtmlText(CustomerTerms?.Name));
            sb.AppendLine("</p>");
            sb.AppendLine("</td>");
            sb.AppendLine("<td class=\"tdclass\">");
            sb.AppendLine("<p class=\"calign\">");
            sb.AppendLine(HtmlText(salesRepEntity));
            sb.AppendLine("</p>");
            sb.AppendLine("</td>");
            sb.AppendLine("<td class=\"tdclass\">");
            sb.AppendLine("<p class=\"ralign\">");
            // ShipDate is handled the same way: blank means today, and unparsable text prints
            // DateTime.MinValue.
            DateTime.TryParse(string.IsNullOrEmpty(ShipDate) ? DateTime.Now.ToString() : ShipDate, out DateTime dt);
            sb.Append(dt.ToString("MM-dd-yyyy"));
            sb.AppendLine("</p>");
            sb.AppendLine("</td>");
            sb.AppendLine("<td class=\"tdclass\">");
            sb.AppendLine("<p class=\"calign\">");
            sb.AppendLine(HtmlText(ShipVia));
            sb.AppendLine("</p>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("</table>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td colspan=\"2\">");
            sb.AppendLine("<table class=\"tabstyle\">");
            sb.AppendLine("<tr class=\"lbcolor\">");
            sb.AppendLine("<th class=\"tdclass\">");
            sb.AppendLine("<p class=\"calign\"><b>Item</b>  </p>");
            sb.AppendLine("</th>");
            sb.AppendLine("<th class=\"tdclass\">");
            sb.AppendLine("<p class=\"calign\"><b>Item Description</b>  </p>");
            sb.AppendLine("</th>");
            // The UOM column exists only when the family automation option is off. The same check
            // in the row loop keeps the item cells matched to these headers.
            if (!Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
            {
                sb.AppendLine("<th class=\"tdclass\">");
                sb.AppendLine("<p class=\"calign\"><b>UOM</b>  </p>");
                sb.AppendLine("</th>");
            }
            sb.AppendLine("<th class=\"tdclass\">");
            sb.AppendLine("<p class=\"calign\"><b>Quantity</b>  </p>");
            sb.AppendLine("</th>");
            sb.AppendLine("<th class=\"tdclass\">");
            sb.AppendLine("<p class=\"calign\"><b>Rate</b>  </p>");
            sb.AppendLine("</th>");
            // Amount spans four columns in the header, every item row and every total row, so the
            // column counts of all rows line up.
            sb.AppendLine("<th colspan=\"4\">");
            sb.AppendLine("<p class=\"calign\"><b>Amount</b>  </p>");
            sb.AppendLine("</th>");
            if(IsAnyItemTaxable)
            {
                sb.AppendLine("<th width=\"6.5%\">");
                sb.AppendLine("<p class=\"calign\"><b>Tax</b>  </p>");
                sb.AppendLine("</th>");
            }
            sb.AppendLine("</tr>");
            //Setting Up TotalQty
            TotalQty = 0.00;
            // Each pass converts one line from its stored unit to its display unit, adds the
            // converted quantity to TotalQty, and writes the row. The line's UOM and BackOrderQty
            // are changed in place, which is why SaveSignature reloads InvoiceItems before
            // rendering again.
            foreach (var inItem in InvoiceItems)
            {
                double inv = 0;
                double invRatio = 0;
                //Converting UOM Options
                var lstUomToConvert = objRadius360XQuery.GetUnitOfMeasureByItemId(inItem.ItemId, inItem.UnitOfMeasureId);
                if (lstUomToConvert.Any())
                {
                    inItem.UOM = lstUomToConvert.FirstOrDefault().UnitName;
                    double Ratio = lstUomToConvert.FirstOrDefault().Ratio;
                    // Quantity is divided by the ratio and rate multiplied by it. Example:
                    // Quantity 24, Ratio 12 and Rate 1.50 display as quantity 2 at 18.00;
                    // BackOrderQty 12 becomes 1.
                    invRatio = inItem.Quantity / Ratio;
                    inv = inItem.Rate * Ratio;
                    inItem.BackOrderQty = inItem.BackOrderQty / Ratio;
                }
                // The total adds each rounded converted quantity, so it matches the per-row
                // figures at displayRoundudDigit decimals.
                TotalQty += Math.Round(invRatio, Radius360XGlobal.displayRoundudDigit);
                sb.AppendLine("<tr class=\"fh\">");
                sb.AppendLine("<td class=\"tdclass\">");
                sb.Append("<p>");
                sb.Append(HtmlText(inItem.Name));
                sb.Append("</p>");
                sb.AppendLine("</td>");
                sb.AppendLine("<td class=\"tdclass\">");
                sb.AppendLine("<p>");

                string itFooter = "";
                // Stock notes apply only when the invoice links to a sales order, the matching
                // sales order line and its supplementary row exist, and the item itself has no
                // SalesOrderId.
                if (!string.IsNullOrEmpty(InvoiceSalesOrderId))
                {
                    SalesOrderLineItem sli = MainLib.SalesOrderLineItemDB.GetItemsFromIdOfTwoField("SalesOrderId", InvoiceSalesOrderId, "LineNumber", inItem.LineNumber.ToString())?.FirstOrDefault();
                    if (null != sli)
                    {
                        SOLineItemSupTbl slitem = MainDefinitions.SOLineItemSupTblDB.GetItemsFromIdOfTwoField("ItemId", inItem.ItemId, "SalesOrderLineItemId", sli.ID)?.FirstOrDefault();
                        if (slitem != null)
                        {
                            // The requested amount is the shipped plus back-ordered quantity on
                            // the sales order line. Example: Quantity 8 and BackOrderQty 2 give
                            // 10. An invoiced 0 appends " (Out of stock, 10 ordered)"; an invoiced
                            // 6 appends " (Short stock, 10 ordered)"; an invoiced 10 appends
                            // nothing.
                            double requestedQty = sli.BackOrderQty + sli.Quantity;
                            if ((string.IsNullOrEmpty(inItem.SalesOrderId)) && requestedQty != invRatio)
                            {
                                if (invRatio == 0.00 || invRatio == 0 || invRatio == 0.0)
                                {
                                    itFooter = string.Format(" ({0}, {1} ordered)", "Out of stock", requestedQty);
                                }
                                else if (requestedQty > invRatio)
                                {
                                    itFooter = string.Format(" ({0}, {1} ordered)", "Short stock", requestedQty);
                                }

                            }
                        }
                    }
                }
                // The note is encoded together with the description, so it appears inside the same
                // cell.
                sb.Append(HtmlText(inItem.Description + itFooter));
                sb.Append("</p>");
                sb.AppendLine("</td>");

                if (!Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                {
                    sb.AppendLine("<td class=\"tdclass\">");
                    sb.AppendLine("<p class=\"lalign\">");
                    sb.Append(HtmlText(inItem.UOM));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                }
                sb.AppendLine("<td class=\"tdclass\">");
                sb.AppendLine("<p class=\"ralign\">");
                // The quantity is printed with displayRoundudDigit decimal places and group
                // separators; for example, 2 with two digits shows as "2.00".
                sb.Append(invRatio
                    .ToString($"N{Radius360XGlobal.displayRoundudDigit}"));
                sb.Append("</p>");
                sb.AppendLine("</td>");
                sb.AppendLine("<td class=\"tdclass\">");
                sb.AppendLine("<p class=\"ralign\">");
                // The rate and amounts use the "C2" currency format of the current culture,
                // rounded to two decimals first.
                sb.Append(Math.Round(inv, 2).ToString("C2"));
                sb.Append("</p>");
                sb.AppendLine("</td>");
                sb.AppendLine("<td colspan=\"4\">");
                sb.AppendLine("<p class=\"ralign\">");
                sb.Append(Math.Round(inItem.Amount, 2).ToString("C2"));
                sb.Append("</p>");
                sb.AppendLine("</td>");
                if (IsAnyItemTaxable)
                {
                    sb.AppendLine("<td class=\"tinywidth\">");
                    sb.AppendLine("<p class=\"lalign\">");
                    sb.Append(HtmlText($"{inItem.SalesTax}"));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                }
                sb.AppendLine("</tr>");

            }
            #region Tax Group
            //Get Tax from TaxFromSalesGroup
            if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_SALES_TAX) && IsAnyItemTaxable)
            {
                var lstSalesTax = objRadius360XQuery.GetSalesTax(Deo.TaxItemId);
                string iSalestype = lstSalesTax?.FirstOrDefault()?.Type;
                var taxSalesGroup = objRadius360XQuery.GetSalesTaxGroup(Deo.TaxItemId, true, iSalestype);
                if (taxSalesGroup != null && taxSalesGroup.Count > 0)
                {
                    bool isTaxAvlb = false;
                    // Tax details are checked by sales order when there is no invoice id, and by
                    // invoice otherwise. Without any such details, no group rows are written.
                    if (string.IsNullOrEmpty(Deo.InvoiceId))
                    {
                        isTaxAvlb = objRadius360XQuery.GetTaxDetailsBySalesOrderId(Deo.SalesOrderId, 0).Any();
                    }
                    else
                    {
                        isTaxAvlb = objRadius360XQuery.GetTaxDetailsByInvoiceId(Deo.InvoiceId, 0).Any();
                    }
                    if (isTaxAvlb)
                    {
                        // Each group member becomes one row with a blank item cell, its name as
                        // the description and its rate as a percent. Its amount is the sum of the
                        // TaxAmount of the stored tax details at that rate.
                        foreach (var item in taxSalesGroup)
                        {
                            InvoiceFormGridProperty gp = new InvoiceFormGridProperty();
                            gp.Description = item.Name;
                            gp.Rate = item.Rate;
                            if (string.IsNullOrEmpty(Deo.InvoiceId))
                            {
                                gp.Amount = (double)objRadius360XQuery.GetTaxDetailsBySalesOrderId(Deo.SalesOrderId, item.Rate, false).Sum(x => x.TaxAmount);
                            }
                            else
                            {
                                gp.Amount = (double)objRadius360XQuery.GetTaxDetailsByInvoiceId(Deo.InvoiceId, item.Rate, false).Sum(x => x.TaxAmount);
                            }
                            TotalQty += Math.Round(gp.Quantity, Radius360XGlobal.displayRoundudDigit);

                            sb.AppendLine("<tr class=\"fh\">");
                            sb.AppendLine("<td class=\"tdclass\">");
                            sb.Append("<p>");
                            sb.Append("");
                            sb.Append("</p>");
                            sb.AppendLine("</td>");
                            sb.AppendLine("<td class=\"tdclass\">");
                            sb.AppendLine("<p>");
                            sb.Append(HtmlText(gp.Description));
                            sb.Append("</p>");
                            sb.AppendLine("</td>");
                            sb.AppendLine("<td class=\"tdclass\">");
                            sb.AppendLine("<p class=\"lalign\">");
                            sb.Append("");
                            sb.Append("</p>");
                            sb.AppendLine("</td>");
                            sb.AppendLine("<td class=\"tdclass\">");
                            sb.AppendLine("<p class=\"ralign\">");
                            sb.Append("");
                            sb.Append("</p>");
                            sb.AppendLine("</td>");
                            sb.AppendLine("<td class=\"tdclass\">");
                            sb.AppendLine("<p class=\"ralign\">");
                            sb.Append($"{gp.Rate}%");
                            sb.Append("</p>");
                            sb.AppendLine("</td>");
                            sb.AppendLine("<td colspan=\"4\">");
                            sb.AppendLine("<p class=\"ralign\">");
                            // The amount is rounded to roundUpDigit places but then shown with the
                            // two-decimal currency format.
                            sb.Append(Math.Round(gp.Amount, Radius360XGlobal.roundUpDigit).ToString("C2"));
                            sb.Append("</p>");
                            sb.AppendLine("</td>");
                            if (IsAnyItemTaxable)
                            {
                                sb.AppendLine("<td width=\"6.28%\">");
                                sb.AppendLine("<p class=\"lalign\">");
                                sb.Append(HtmlText($"{gp.SalesTax}"));
                                sb.Append("</p>");
                                sb.AppendLine("</td>");
                            }
                            sb.AppendLine("</tr>");
                        }
                    }
                }

            }
            #endregion
            // The Total Tax row shows Deo.TaxPercent and Deo.Tax, which were copied from the
            // invoice earlier in this method.
            if (IsAnyItemTaxable)
            {
                sb.AppendLine("<tr>");
                sb.AppendLine("<td colspan=\"4\" class=\"calign\"> <b> Total Tax </b>  </td>");
                sb.AppendLine("<td>");
                sb.AppendLine("<p class=\"ralign\">");
                sb.Append($"{Deo.TaxPercent}%");
                sb.Append("</p>");
                sb.AppendLine("</td>");

                sb.AppendLine("<td colspan=\"4\">");
                sb.AppendLine("<p class=\"ralign\">");
                sb.Append(Math.Round(Deo.Tax, 2).ToString("C2"));
                sb.Append("</p>");
                sb.AppendLine("</td>");

                sb.AppendLine("<td class=\"tinywidth\">");
                sb.AppendLine("<p>");
                sb.Append("");
                sb.Append("</p>");
                sb.AppendLine("</td>");
                sb.AppendLine("</tr>");
            }

            // The total quantity is the sum built in the item loop. The amount uses the same
            // choice as PaymentAmount: the stop's Amount when non-zero, otherwise TotalAmount.
            sb.AppendLine("<tr>");
            sb.AppendLine("<td colspan=\"3\" class=\"calign\"><b> Total </b>  </td>");
            sb.AppendLine("<td>");
            sb.AppendLine("<p class=\"ralign\">");
            sb.AppendLine(TotalQty.ToString($"N{Radius360XGlobal.displayRoundudDigit}"));
            sb.AppendLine("</p>");
            sb.AppendLine("</td>");
            sb.AppendLine("<td>");
            sb.AppendLine("<p class=\"calign\"> <b></b>  </p>");
            sb.AppendLine("</td>");
            sb.AppendLine("<td colspan=\"4\">");
            sb.AppendLine("<p class=\"ralign\">");
            sb.AppendLine(data.Amount != 0.00 ? Math.Round(data.Amount, 2).ToString("C2") : Math.Round(TotalAmount, 2).ToString("C2"));
            sb.AppendLine("</p>");
            sb.AppendLine("</td>");
            if (IsAnyItemTaxable)
            {
                sb.AppendLine("<td class=\"tinywidth\">");
                sb.AppendLine("<p class=\"ralign\">");
                sb.Append("");
                sb.Append("</p>");
                sb.AppendLine("</td>");
            }
            sb.AppendLine("</tr>");
            // Notes, payments, balance and signature rows appear only when the stop refers to an
            // invoice or a sales order.
            if (!string.IsNullOrEmpty(Deo.InvoiceId) || !string.IsNullOrEmpty(Deo.SalesOrderId))
            {
                sb.AppendLine("<tr>");
                sb.AppendLine("<td class=\"calign\"><b> Rep Note </b>  </td>");
                sb.AppendLine("<td colspan=\"3\">");
                // Rep Note prints invoiceNew.Memo, which for a built invoice holds the sales
                // order's RepNotes.
                sb.AppendLine(HtmlText(invoiceNew?.Memo));
                sb.AppendLine("</td>");
                sb.AppendLine("<td>");
                sb.AppendLine("<p class=\"calign\"> <b> Payment/Credits</b>  </p>");
                sb.AppendLine("</td>");
                sb.AppendLine("<td colspan=\"4\">");
                sb.AppendLine("<p class=\"ralign\">");
                sb.AppendLine(Math.Round(PaymentAmount, 2).ToString("C2"));
                sb.AppendLine("</p>");
                sb.AppendLine("</td>");
                if (IsAnyItemTaxable)
                {
                    sb.AppendLine("<td class=\"tinywidth\">");
                    sb.AppendLine("<p>");
                    sb.Append("");
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                }
                sb.AppendLine("</tr>");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td class=\"calign\"><b> Process Note</b>  </td>");
                sb.AppendLine("<td colspan=\"3\">");
                sb.AppendLine(HtmlText(ProcessNote));
                sb.AppendLine("</td>");
                sb.AppendLine("<td >");
                sb.AppendLine("<p class=\"calign\"> <b> Balance Due</b>  </p>");
                sb.AppendLine("</td>");
                sb.AppendLine("<td colspan=\"4\">");
                sb.AppendLine("<p class=\"ralign\">");
                sb.AppendLine(Math.Round(DueAmount, 2).ToString("C2"));
                sb.AppendLine("</p>");
                sb.AppendLine("</td>");
                if (IsAnyItemTaxable)
                {
                    sb.AppendLine("<td class=\"tinywidth\">");
                    sb.AppendLine("<p>");
                    sb.Append("");
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                }
                sb.AppendLine("</tr>");
                sb.AppendLine("<tr class=\"tinywidth\">");
                sb.AppendLine("<td colspan=\"10\">");
                sb.AppendLine("<table class=\"tabstyle\">");
                sb.AppendLine("<tr class=\"lbcolor\">");
                sb.AppendLine("<th class=\"hw\">");
                sb.AppendLine("<p class=\"calign\"><b>Payment Mode</b>  </p>");
                sb.AppendLine("</th>");
                sb.AppendLine("<th class=\"hw\">");
                sb.AppendLine("<p class=\"calign\"><b>Paid Amount</b>  </p>");
                sb.AppendLine("</th>");
                sb.AppendLine("</tr>");

                // One row per payment entry: its name, and its TotalAmount as currency.
                foreach (PaymentGridProperty item in PaymentMethodList)
                {
                    sb.AppendLine("<tr class=\"tinywidth\">");
                    sb.AppendLine("<td class=\"hw\">");
                    sb.Append("<p>");
                    sb.Append(HtmlText(item.Name));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                    sb.AppendLine("<td class=\"hw\">");
                    sb.AppendLine("<p class=\"ralign\">");
                    sb.Append(Math.Round(item.TotalAmount, 2).ToString("C2"));
                    sb.Append("</p>");
                    sb.AppendLine("</td>");
                    sb.AppendLine("</tr>");
                }


                sb.AppendLine("</table>");
                sb.AppendLine("</td>");
                sb.AppendLine("</tr>");

                sb.AppendLine("<tr id=\"trstyle\">");
                sb.AppendLine("<td colspan=\"10\">");
                // The signature is embedded as a PNG data URI. A null SignImage leaves only the
                // "data:image/png;base64," prefix, so no picture appears.
                sb.AppendLine("<img class = \"imgstyle \" src = \"data:image/png;base64, ");
                sb.AppendLine(HtmlText(SignImage));
                sb.AppendLine("\"/>");
                sb.AppendLine("</td>");
                sb.AppendLine("</tr>");
            }
            sb.AppendLine("</table>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("</table>");
            sb.AppendLine("</body>");
            sb.AppendLine("</html>");

            //Invoice Main Html
            HtmlWebViewSource html = new HtmlWebViewSource
            {
                Html = sb.ToString()
            };
            // Assigning the generated property pushes the finished HTML to the bound web view.
            WebViewSource = html;
            // Replacement markup using a cid: URL, which points to a message part by content ID
            // (id1) instead of carrying the image data inline.
            string pv = "<img style = \"background-color : white; height:60px;\" src = \"cid:id1\"/>";
            // The replacement runs after the preview HTML was copied into WebViewSource, so only
            // EmailBody gets the cid version and the on-screen view keeps its original markup.
            sb.Replace(imgVrb, pv);
            //Email Body HTML
            EmailBody = sb.ToString();
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// In "Sign" mode, opens the signature pad. Otherwise it opens the email popup with the
    /// rendered EmailBody, the invoice number and the customer id.
    /// </summary>
    [RelayCommand]
    void SignEmail()
    {
        if (SignEmailText == "Sign")
        {
            IsVisibleSignature = true;
            return;
        }
        // Shell.Current serves as the host for the popup.
        var currentPage = Shell.Current; // Gets Current Page

        if (App.SelectedApp == AppType.SFA)
        {
            // The email screen name depends on the app type, and app types other than SFA and
            // LOADER open nothing. The popup task is not awaited, so the command returns at once.
            currentPage.ShowPopupAsync(new InvoiceEmailPopup(EmailBody, InvoiceNumber, Deo.CustomerId, null, EnumSFAEmailScreens.Invoice.ToString()));
        }
        else if (App.SelectedApp == AppType.LOADER)
        {
            currentPage.ShowPopupAsync(new InvoiceEmailPopup(EmailBody, InvoiceNumber, Deo.CustomerId, null, EnumLoaderEmailScreens.Invoices.ToString()));
        }
    }

    /// <summary>
    /// Closes whichever overlay the current mode opened: the signature pad in "Sign" mode, the
    /// email view otherwise.
    /// </summary>
    [RelayCommand]
    void ClosePopup()
    {
        if (SignEmailText == "Sign")
        {
            IsVisibleSignature = false;
            return;
        }
        IsVisibleEmail = false;

    }

    /// <summary>
    /// Wipes the strokes drawn so far; errors are logged instead of thrown.
    /// </summary>
    [RelayCommand]
    void ClearSignature(DrawingView drawingView)
    {
        try
        {
            drawingView.Clear();
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    [RelayCommand]
    void CloseSignature()
    {
    }

    /// <summary>
    /// Captures the drawing as a 400 by 500 image and converts it to base64. It stores the result
    /// as the invoice's signature document, stamps and saves an acknowledgement number, updates
    /// order and invoice statuses, and pushes the changed tables when online. It then shows a
    /// success message and renders the invoice again. However it ends, the finally block clears the
    /// busy flag, closes the pad and switches to email mode.
    /// </summary>
    [RelayCommand]
    async Task SaveSignature(DrawingView dv)
    {
        try
        {
            IsActivityInProgres = true;
            // After the busy flag is set, the short delay yields to the UI loop before the capture
            // starts.
            await Task.Delay(10);
            using (Stream streamImage = await dv.GetImageStream(400, 500))
            {
                string res = ConvertToBase64(streamImage);
                if (!string.IsNullOrEmpty(res))
                {
                    SOIDocument mObject = new SOIDocument();
                    // An existing signature document (DocumentType "2") for this invoice is
                    // reused, so signing again updates that record instead of adding a second one.
                    var result = MainDefinitions.SOIDocumentDB.GetItemsFromIdOfTwoField("ReferenceId", Deo.InvoiceId, "DocumentType", "2");
                    var localData = result != null ? result.FirstOrDefault() : null;
                    if (localData != null && !string.IsNullOrEmpty(localData.ID))
                    {
                        mObject = localData;
                    }
                    mObject.CustomerId = Deo.CustomerId;
                    mObject.ReferenceId = Deo.InvoiceId;
                    mObject.DocumentType = 2;
                    mObject.Name = "";
                    mObject.SignatureBase64 = res;
                    // SyncPending 1 marks the record for upload. Both time stamps are set to the
                    // current formatted date.
                    mObject.SyncPending = 1;
                    mObject.IsDeleted = 0;
                    mObject.TimeModified = Radius360XGlobal.FormulateDate();
                    mObject.TimeCreated = Radius360XGlobal.FormulateDate();
                    mObject.ConvertDates();
                    MainDefinitions.SOIDocumentDB.SaveItem(mObject);
                    dv.Clear();
                }
                //We Generate Acknowledgement Number
                GenerateAcknowlegdeNumber();
                //We Save Acknowldegemnt Number in Database
                if (!string.IsNullOrEmpty(Ack))
                {
                    Invoice incvNew = MainDefinitions.InvoiceDB.GetItem(Deo.InvoiceId);
                    if (incvNew != null && !string.IsNullOrEmpty(incvNew.ID))
                    {
                        incvNew.AckNumber = Ack;
                        MainDefinitions.InvoiceDB.SaveItem(incvNew);
                    }
                }

                // Statuses are updated only after the signature and Ack are saved, so the bulk
                // upload below carries all three.
                UpdateStatus();

                if (Radius360XGlobal.IsConnection())
                {
                    // Every table touched by signing and status updates is listed, so one bulk PUT
                    // sends all pending rows.
                    GenericItem[] obj =
                    {
                        new SalesOrder(),
                        new SalesOrderLineItem(),
                        new SOIDocument(),
                        new SalesOrderSupTbl(),
                        new SOLineItemSupTbl(),
                        new Invoice(),
                        new InvoiceLineItem(),
                        //To Update ReceivePaymentApply Type
                        new ReceivePayment(),
                        new ReceivePaymentApplyTo(),
                        new ShippingMethod()

                    };
                    if (await HttpService.CheckProgramIdFromUserManagmentAndReSetDataBase(true))
                    {
                        // Waits for the upload or for 5 seconds, whichever finishes first. The
                        // upload task keeps running if the delay wins, and its result is not
                        // checked.
                        await Task.WhenAny(Generics.UpdateDataCommon.HTTP_BULK_PUT(obj, true), Task.Delay(5000));
                    }
                }
                await Shell.Current.DisplayAlert(
                    "Success",
                    "Order closed successfully.",
                    "Ok"
                    );
                // Items are reloaded before rendering again, because the previous render divided
                // BackOrderQty and rewrote UOM on these objects. Rendering the same objects again
                // would convert them a second time.
                InvoiceItems = new ObservableCollection<InvoiceFormGridProperty>((objRadius360XQuery.GetInvoicesItem(Deo?.InvoiceId, true)));
                DataParameterCalled(Deo);
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
        finally
        {
            // ClosePopup runs while the mode is still "Sign", so it hides the signature pad. Only
            // then does the mode switch to "Email", which makes the next SignEmail open the email
            // popup.
            IsActivityInProgres = false;
            await Task.Delay(5);
            ClosePopup();
            SignEmailText = "Email";
        }
    }

    /// <summary>
    /// Updates status columns for every record tied to this order, in the same set of tables that
    /// SaveSignature uploads. The first argument is the id to match, and the last argument names
    /// the column it is matched against; it is empty for the sales order and invoice header tables.
    /// </summary>
    [RelayCommand]
    void UpdateStatus()
    {
        try
        {
            //Sales Order
            objRadius360XQuery.UpdateOrderStatus(Deo.SalesOrderId, MainDefinitions.SalesOrderSupTblDB.m_sTableName, -1, 1, 1, "SalesOrderId");
            objRadius360XQuery.UpdateOrderStatus(Deo.SalesOrderId, MainDefinitions.SOLineItemSupTblDB.m_sTableName, -1, 1, 1, "SalesOrderId");
            objRadius360XQuery.UpdateOrderStatus(Deo.SalesOrderId, MainLib.SalesOrderDB.m_sTableName, 4, -1, 1, "");
            objRadius360XQuery.UpdateOrderStatus(Deo.SalesOrderId, MainLib.SalesOrderLineItemDB.m_sTableName, -1, -1, 1, "SalesOrderId");
            //Invoice
            objRadius360XQuery.UpdateOrderStatus(Deo.InvoiceId, MainDefinitions.InvoiceDB.m_sTableName, 1, -1, 1, "");
            objRadius360XQuery.UpdateOrderStatus(Deo.InvoiceId, MainDefinitions.InvoiceLineItemDB.m_sTableName, -1, -1, 1, "InvoiceId");
            //ReceivePaymentApply
            objRadius360XQuery.UpdateOrderStatus(Deo.SalesOrderId, MainLib.ReceivePaymentDB.m_sTableName, -1, -1, 1, "SalesOrderId");
            objRadius360XQuery.UpdateOrderStatus(Deo.InvoiceId, MainDefinitions.ReceivePaymentApplyToDB.m_sTableName, -1, -1, 1, "AppliedToTxnId");

        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Restarts paging: it clears PaymentList in place, so bound views keep the same collection,
    /// resets the paging counters and the no-data flag, then loads the first batch.
    /// </summary>
    public void ReloadGrid()
    {
        if (PaymentList == null)
        {
            PaymentList = new ObservableCollection<PaymentReceiveGridProperty>();
        }
        try
        {
            if (PaymentList != null)
            {
                PaymentList.Clear();
            }
            loadedItemCount = 0;
            currentCount = 0;
            itemLoadMoreItem = true;
            IsVisibleNoData = false;
            GetMoreItems(PaymentList);
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }

    }

    /// <summary>
    /// Loads one batch of payment receipts for DeliveredOrder's sales order. The offset is
    /// currentCount × batchCount; for example, batchCount 20 with currentCount 2 skips 40 rows. A
    /// full batch leaves itemLoadMoreItem set, a short batch clears it, and an empty first batch
    /// turns on the no-data view.
    /// </summary>
    public void GetMoreItems(ObservableCollection<PaymentReceiveGridProperty> mainItemList)
    {
        if (mainItemList == null)
        {
            mainItemList = new ObservableCollection<PaymentReceiveGridProperty>();
        }
        List<PaymentReceiveGridProperty> gridList = null;
        try
        {
            //For Pagination
            int alreadyRunned = 0;
            if (currentCount > 0)
            {
                alreadyRunned = currentCount * batchCount;
            }
            //To Get List
            gridList = objRadius360XQuery.GetOrderPaymentReceive(alreadyRunned, batchCount, DeliveredOrder?.SalesOrderId);
            //Adding Item in View
            foreach (var item in gridList)
            {
                // Items are appended to the caller's collection. When null was passed, a local
                // collection is created and its items are not seen by the caller.
                mainItemList.Add(item);
            }
            //Checks For List is not null
            if (gridList != null && batchCount == gridList.Count())
            {
                loadedItemCount += batchCount;
                IsVisibleNoData = false;
            }
            else
            {
                //For GridNoData View
                if (alreadyRunned == 0 && gridList.Count() <= 0)
                {
                    IsVisibleNoData = true;
                }
                loadedItemCount += gridList.Count();
                // A batch shorter than batchCount means the end was reached, so further load-more
                // requests stop until ReloadGrid resets this flag.
                itemLoadMoreItem = false;
            }
            //For Setting up pagination
            currentCount++;
        }
        catch (Exception ex)
        {
            Logger.LogInfo(MethodBase.GetCurrentMethod().DeclaringType.Name, $"{MethodBase.GetCurrentMethod().DeclaringType.Name} -" + ex.Message);
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    /// <summary>
    /// Builds the acknowledgement code from the mapped driver's user name in upper case followed by
    /// day, month, hour, minute and second, none of them zero-padded. Example: day 5, month 11,
    /// 09:07:03 gives the name followed by "511973". If no driver maps, only the digits remain.
    /// </summary>
    private void GenerateAcknowlegdeNumber()
    {
        string dwName = objRadius360XQuery.GetDriverMap().Where(x => x.ShipMethodId == Radius360XGlobal.MapedDriverId)?.FirstOrDefault()?.UserName;
        // The value comes from DateTime.UtcNow, so the digits reflect UTC time rather than local
        // time.
        DateTime dateTime = Convert.ToDateTime(DateTime.UtcNow.ToString().ToString());
        string day = dateTime.Day.ToString();
        string month = dateTime.Month.ToString();
        string hour = dateTime.Hour.ToString();
        string min = dateTime.Minute.ToString();
        string sec = dateTime.Second.ToString();
        string strResult = (dwName != null ? dwName.ToUpper() : "") + day + month + hour + min + sec;
        Ack = strResult;
    }
    /// <summary>
    /// Encodes &lt;, &gt;, &amp;, quotes and similar characters as HTML entities. A null input
    /// returns null, which StringBuilder appends as nothing.
    /// </summary>
    private static string HtmlText(string value)
    {
        return WebUtility.HtmlEncode(value);
    }
    /// <summary>
    /// Returns the stream's bytes as base64, or an empty string on any error; SaveSignature skips
    /// storing the signature in that case. A MemoryStream is read whole with ToArray, regardless of
    /// its position. Any other stream must support Length and Seek, and is read from the start.
    /// </summary>
    public string ConvertToBase64(Stream stream)
    {
        try
        {
            var memoryStream = stream as MemoryStream;
            if (memoryStream != null)
            {
                return Convert.ToBase64String(memoryStream.ToArray());
            }
            byte[] ba = new byte[(int)stream.Length];
            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(ba, 0, (int)stream.Length);
            return Convert.ToBase64String(ba);
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
        return "";
    }
    #endregion
}
