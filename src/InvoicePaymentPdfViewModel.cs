/*
 * Runs a sign-then-send flow for an invoice PDF, driven by the text of the first button. While
 * that text is "Sign", EmailPopup only shows the signature pad. SaveSignature then stores the
 * drawing as a base64 document row for the invoice, writes an acknowledgement number onto the
 * invoice and updates order, invoice and payment rows through UpdateStatus. If there is a
 * connection, it pushes those tables to the server, rebuilds the PDF and switches the buttons to
 * Email and Print. After that, EmailPopup exports the current Document and opens an email popup
 * for the active app.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using BelraTro.Models;
using BelraTro.PopUpPages;
using BelraTro.Services;
using BelraTro.ViewModels;
using Color = Microsoft.Maui.Graphics.Color;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.Export;
using Telerik.Documents.ImageUtils;
using Telerik.Windows.Documents.Extensibility;
using Telerik.Windows.Documents.Fixed.Model;

namespace BelraTro
{
    partial class InvoicePaymentPdfViewModel : InvoicePdfViewModel
    {
        /// <summary>
        /// The "Sign" value is the state test used by EmailPopup and ClosePopup; SaveSignature
        /// replaces it with "Email" once strokes exist.
        /// </summary>
        [ObservableProperty]
        private string button1Text = "Sign";

        [ObservableProperty]
        private bool isVisibleButton1 = true;

        [ObservableProperty]
        private string button2Text = "";

        /// <summary>
        /// Filled by GenerateAcknowlegdeNumber and copied onto the stored invoice when not empty.
        /// </summary>
        [ObservableProperty]
        private string ack = "";

        [ObservableProperty]
        private bool isVisibleButton2;

        [ObservableProperty]
        private bool isVisibleSignature;

        public override async Task EmailPopup()
        {
            try
            {
                // In the signing state the call only reveals the pad and returns before any PDF
                // export or popup.
                if (Button1Text == "Sign")
                {
                    IsVisibleSignature = true; return;
                }


                PdfFormatProvider formatProvider = new PdfFormatProvider();

                formatProvider.ExportSettings.ImageQuality = ImageQuality.High;


                // The converter is assigned to a static property of FixedExtensibilityManager
                // before export, so JPEG images in the document can be encoded.
                Telerik.Documents.ImageUtils.JpegImageConverter jpe = new Telerik.Documents.ImageUtils.JpegImageConverter();

                FixedExtensibilityManager.JpegImageConverter = jpe;

                // Bytes is rebuilt on every call, so the email carries the document as last
                // regenerated, including the signature.
                Bytes = formatProvider.Export(Document);

                Page page = Shell.Current;

                string Screen = "";

                // For DSD, or any other app value, Screen stays empty when passed to the popup.
                switch (App.SelectedApp)
                {
                    case AppType.SFA:
                        Screen = EnumSFAEmailScreens.Invoice.ToString();
                        break;

                    case AppType.RM:
                        Screen = EnumRMEmailScreens.Delivery.ToString();
                        break;

                    case AppType.LOADER:
                        Screen = EnumLoaderEmailScreens.Invoices.ToString();
                        break;

                    case AppType.DSD:
                        break;
                }

                await page.ShowPopupAsync(new InvoiceEmailPopup(EmailBody, Title, Invoice.CustomerId, null, Screen,Bytes));
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        private async Task SaveSignature(DrawingView dv)
        {
            try
            {
                // With no strokes nothing runs, so the buttons keep their signing state.
                if (dv.Lines.Any())
                {
                    IsActivityInProgres = true;

                    await Task.Delay(10);
                    // The signature is captured as a 400 by 500 image stream.
                    using (var s = await dv.GetImageStream(400, 500))
                    {
                        string base64Data = ConvertToBase64(s);

                        if (!string.IsNullOrEmpty(base64Data))
                        {
                            SOIDocument vSs = new SOIDocument();

                            // An existing signature row for this invoice (type "2") is reused when
                            // it has an ID, so saving again overwrites it rather than adding a
                            // row; TimeCreated is still reset below.
                            var item = MainDefinitions.SOIDocumentDB.GetItemsFromIdOfTwoField("ReferenceId", Invoice.InvoiceId, "DocumentType", "2")?.FirstOrDefault();
                            if (item != null && !String.IsNullOrEmpty(item.ID))
                            {
                                vSs = item;
                            }
                            vSs.CustomerId = Invoice.CustomerId;
                            vSs.ReferenceId = Invoice.InvoiceId;
                            vSs.DocumentType = 2;
                            vSs.Name = "";
                            vSs.SignatureBase64 = base64Data;
                            vSs.SyncPending = 1;
                            vSs.IsDeleted = 0;
                            vSs.TimeModified = Radius360XGlobal.FormulateDate();
                            vSs.TimeCreated = Radius360XGlobal.FormulateDate();
                            vSs.ConvertDates();
                            MainDefinitions.SOIDocumentDB.SaveItem(vSs);

                            dv.Clear();
                        }

                        // Runs even if the base64 conversion returned empty and no signature was
                        // saved.
                        GenerateAcknowlegdeNumber();

                        // A failed username lookup leaves only the date digits, so Ack is still
                        // non-empty here.
                        if (!string.IsNullOrEmpty(Ack))
                        {
                            var v = MainDefinitions.InvoiceDB.GetItem(Invoice.InvoiceId);
                            if (v != null && !String.IsNullOrEmpty(v.ID))
                            {
                                v.AckNumber = Ack;
                                MainDefinitions.InvoiceDB.SaveItem(v);
                            }
                        }
                        UpdateStatus();
                        if (Radius360XGlobal.IsConnection())
                        {
                            // These are the table types sent in the bulk upload after the status
                            // changes above.
                            GenericItem[] arrItem = {new SalesOrder(),
                                                        new SalesOrderLineItem(),
                                                        new SOIDocument(),
                                                        new SalesOrderSupTbl(),
                                                        new SOLineItemSupTbl(),
                                                        new Invoice(),
                                                        new InvoiceLineItem(),
                                                        new ReceivePayment(),
                                                        new ReceivePaymentApplyTo(),
                                                        new ShippingMethod()

                                                    };
                            // Blocks on the check's result; the upload is then waited on for at
                            // most 5000 ms, after which the flow continues whether or not it
                            // finished.
                            bool b = HttpService.CheckProgramIdFromUserManagmentAndReSetDataBase(true).Result;
                            if (b)
                                Generics.UpdateDataCommon.HTTP_BULK_PUT(arrItem,true).Wait(5000);

                        }
                        await Task.Delay(5);

                        // Button1Text is still "Sign" at this point, so ClosePopup takes its early
                        // branch and hides the pad.
                        ClosePopup();

                        await Shell.Current.DisplayAlert("Success", "Order closed successfully.", "Ok");

                        DataParameterCalled(Invoice.InvoiceId);
                        // The PDF is regenerated on the dispatcher with the busy flag set for that
                        // run, so the viewer shows the signed version.
                        Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(async() =>
                        {
                            IsActivityInProgres = true;
                            await Task.Delay(200);
                            await GenerateExportAndViewDocument();
                            IsActivityInProgres = false;
                        });
                    }
                    // Reached whenever strokes existed, moving the first button to Email and
                    // revealing Print.
                    IsVisibleButton2 = true;
                    Button1Text = "Email";
                    Button2Text = "Print";
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        [RelayCommand]
        private void ClosePopup(DrawingView drawingView = null)
        {

            drawingView?.Clear();
            // Both branches leave the pad hidden; the view, when passed, is cleared first.
            if (Button1Text == "Sign") { IsVisibleSignature = false; return; }

            IsVisibleSignature = false;
        }

        [RelayCommand]
        private void ClearSignature(DrawingView drawingView)
        {
            try
            {
                drawingView.Clear();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// A MemoryStream is copied whole with ToArray, whatever its position. Any other stream
        /// must support Length and Seek, because it is rewound and read in full. Any exception is
        /// logged and yields an empty string.
        /// </summary>
        public string ConvertToBase64(Stream stream)
        {
            try
            {
                if (stream is MemoryStream stream1)
                {
                    return Convert.ToBase64String(stream1.ToArray());
                }
                else
                {
                    byte[] bytes = new byte[stream.Length];
                    stream.Seek(0, SeekOrigin.Begin);
                    stream.Read(bytes, 0, (int)stream.Length);
                    return Convert.ToBase64String(bytes);
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            return "";
        }


        private void GenerateAcknowlegdeNumber()
        {
            // The username comes from the driver map entry whose ShipMethodId matches the mapped
            // driver id; it is null when none matches.
            var username = objRadius360XQuery.GetDriverMap().Where(x => x.ShipMethodId == Radius360XGlobal.MapedDriverId)?.FirstOrDefault()?.UserName;

            // The current UTC time is taken through a string round trip, and its parts are used
            // below.
            DateTime date = System.Convert.ToDateTime(DateTime.UtcNow.ToString().ToString());

            string Day = date.Day.ToString();
            string Month = date.Month.ToString();
            string Hour = date.Hour.ToString();
            string Min = date.Minute.ToString();
            string Sec = date.Second.ToString();

            // The parts are not zero-padded. For user "ab" at 14:07:09 UTC on 5 March, for
            // example, this yields "AB531479", so the length varies with the date and time.
            Ack = username?.ToUpper() + Day + Month + Hour + Min + Sec;
        }

        /// <summary>
        /// Updates the status of the sales order, its support tables and line items, the invoice
        /// and its lines, and the payment rows. The last argument of each call names the column
        /// matched against the id, and it is empty for the header tables. Failures are logged and
        /// not rethrown.
        /// </summary>
        private void UpdateStatus()
        {
            try
            {
                objRadius360XQuery.UpdateOrderStatus(Invoice.SalesOrderId, MainDefinitions.SalesOrderSupTblDB.m_sTableName, -1, 1, 1, "SalesOrderId");//Sales Order
                objRadius360XQuery.UpdateOrderStatus(Invoice.SalesOrderId, MainDefinitions.SOLineItemSupTblDB.m_sTableName, -1, 1, 1, "SalesOrderId");//Sales Order
                objRadius360XQuery.UpdateOrderStatus(Invoice.SalesOrderId, MainLib.SalesOrderDB.m_sTableName, 4, -1, 1, "");//Sales Order
                objRadius360XQuery.UpdateOrderStatus(Invoice.SalesOrderId, MainLib.SalesOrderLineItemDB.m_sTableName, -1, -1, 1, "SalesOrderId");//Sales  Order line items

                objRadius360XQuery.UpdateOrderStatus(Invoice.InvoiceId, MainDefinitions.InvoiceDB.m_sTableName, 1, -1, 1, "");//Invoice
                objRadius360XQuery.UpdateOrderStatus(Invoice.InvoiceId, MainDefinitions.InvoiceLineItemDB.m_sTableName, -1, -1, 1, "InvoiceId");//Invoice

                objRadius360XQuery.UpdateOrderStatus(Invoice.SalesOrderId, MainLib.ReceivePaymentDB.m_sTableName, -1, -1, 1, "SalesOrderId");//Payment
                // Payment apply-to rows are matched on AppliedToTxnId against the invoice id, not
                // the sales order id.
                objRadius360XQuery.UpdateOrderStatus(Invoice.InvoiceId, MainDefinitions.ReceivePaymentApplyToDB.m_sTableName, -1, -1, 1, "AppliedToTxnId");//Payment

            }
            catch(Exception ex)
            {
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }

        }
    }
}
