#pragma warning disable 1591
using System.Collections.Generic;
using BelraTro.Helpers;

namespace BelraTro.Models
{


    /// <summary>
    /// Invoice or quote header stored locally and synced by field name; its line items are the
    /// InvoiceLineItem children.
    /// </summary>
    public class Invoice : GenericItem
    {
        /// <summary>
        /// Every value starts as "" or 0 so the by-name getters never hand back null for a field
        /// set up here; TimeCreated, ITimeCreated and SalesOrderId are left unset.
        /// </summary>
        public Invoice()
        {
            // The name of the object for storage purposes
            m_sTableName = "Invoice";

            // The name of the object when talking to the API
            m_sAPITableName = "Invoice";

            // The readable name of the object
            m_sHumanReadableName = "Invoice";

            // The readable plural name of the object
            m_sHumanReadablePluralName = "Invoices";

            // The name of the table in the Radius Sync system
            m_sRadiusSyncTableName = m_sAPITableName;


            // Is is a custom class that inherits custom fields?
            m_isCustomfieldTable = false;




            // The Id of the customer
            CustomerId = "";

            // The invoice number, assigned locally (used to be called DocumentNumber)
            RadiusInvoiceNumber = "";

            // The number supplied by the customer
            ReferenceNumber = "";

            // The sales rep assigned to this invoice
            SalesRepId = "";

            // The shipping method we are using
            ShipMethodId = "";


            // What type of invoice is this?
            // 0 is quote
            // 1 is invoice
            InvoiceType = 0;

            // Status means different things to office and ship users, so 0 has no single meaning
            // on its own.
            Status = 0;

            // The current balance
            Balance = 0.0;

            // The amount of the invoice
            Amount = 0.0;

            // The balance of the invoice that is overdue
            BalanceOverdue = 0.0;

            // Each date lives twice: the text form and a long tick form used for ordering.
            // ConvertDates rebuilds the ticks from the text, so set the text first.
            Date = "";
            lDate = 0;

            // Due date
            DueDate = "";
            lDueDate = 0;

            // The date we confirmed the sales order.
            ConfirmationDate = "";
            lConfirmationDate = 0;

            TrackingNum = "";

            POnumber = "";

            Memo = "";

            ProcessNotes = "";

            Identifier = "";

            SalesOrderIdentifier = "";

            // Marks whether this row still has to be sent to the server.
            SyncPending = 0;

            // The timestamp when the Invoice was last modified
            TimeModified = "";
            ITimeModified = 0;

            ShipDate = "";
            lShipDate = 0;

            // Stored as an int flag rather than removing the row.
            IsDeleted = 0;

            TermsId = "";

            DeliveryInfo_DeliveryTime = "";
            IDeliveryInfo_DeliveryTime = 0;
            DeliveryInfo_DeliveryType = "";

            // What is the payment method
            PaymentMethodId = "";

            DeliveredShipMethodId = "";

            FOB = "";

            Deposit = 0.0;

            ShippingAddress = "";
            BillingAddress = "";

            AckNumber = "";


            TaxItem = "";
            TaxItemId = "";

            // The subtotal value of the invoice
            Subtotal = 0.0;

            // The tax value of the invoice
            Tax = 0.0;

            // The percentage of the tax (max could be 100)
            TaxPercent = 0.0;

            ShippingAddressId = "";

            //QuickBooks Payment Fields
            IsPaid = 0;
            AmountPaid = 0.0;

            // The names and type words here must match the property names and the by-name
            // accessors below exactly. A field listed under one type but handled by a different
            // setter will not be written.
            AddField("CustomerId", "string");
            AddField("RadiusInvoiceNumber", "string");
            AddField("ReferenceNumber", "string");
            AddField("SalesRepId", "string");
            AddField("ShipMethodId", "string");
            AddField("InvoiceType", "int");
            AddField("Status", "int");
            AddField("Balance", "double");
            AddField("Amount", "double");
            AddField("BalanceOverdue", "double");
            AddField("Date", "string");
            AddField("lDate", "long");
            AddField("DueDate", "string");
            AddField("lDueDate", "long");
            AddField("ConfirmationDate", "string");
            AddField("lConfirmationDate", "long");
            AddField("TrackingNum", "string");
            AddField("POnumber", "string");
            AddField("Memo", "string");
            AddField("ProcessNotes", "string");
            AddField("Identifier", "string");
            AddField("SalesOrderIdentifier", "string");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("ShipDate", "string");
            AddField("lShipDate", "long");
            AddField("IsDeleted", "int");
            AddField("TermsId", "string");
            AddField("DeliveryInfo_DeliveryTime", "string");
            AddField("IDeliveryInfo_DeliveryTime", "long");
            AddField("DeliveryInfo_DeliveryType", "string");
            AddField("PaymentMethodId", "string");
            AddField("DeliveredShipMethodId", "string");
            AddField("FOB", "string");
            AddField("Deposit", "double");
            // SalesOrderId is registered here but gets no default in this constructor, so until it
            // is set it reads as null.
            AddField("SalesOrderId", "string");
            AddField("ShippingAddress", "string");
            AddField("BillingAddress", "string");
            AddField("AckNumber", "string");
            AddField("TaxItem", "string");
            AddField("TaxItemId", "string");
            AddField("Subtotal", "double");
            AddField("Tax", "double");
            AddField("TaxPercent", "double");
            AddField("ShippingAddressId", "string");
            AddField("IsPaid", "int");
            AddField("AmountPaid", "double");

            // What children are these related to
            Children = new List<System.Type>() { typeof(InvoiceLineItem) };
        }


        /// <summary>
        /// Matching is exact and case-sensitive because CompareTo is ordinal-like on these names;
        /// "customerid" falls through to the base class. Any name not listed here is passed to the
        /// base class.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            // A null sName throws here before the base class is reached.
            if (sName.CompareTo("CustomerId") == 0)
                return CustomerId;

            if (sName.CompareTo("RadiusInvoiceNumber") == 0)
                return RadiusInvoiceNumber;

            if (sName.CompareTo("ReferenceNumber") == 0)
                return ReferenceNumber;

            if (sName.CompareTo("SalesRepId") == 0)
                return SalesRepId;

            if (sName.CompareTo("ShipMethodId") == 0)
                return ShipMethodId;


            if (sName.CompareTo("TrackingNum") == 0)
                return TrackingNum;

            if (sName.CompareTo("POnumber") == 0)
                return POnumber;

            if (sName.CompareTo("Memo") == 0)
                return Memo;

            if (sName.CompareTo("ProcessNotes") == 0)
                return ProcessNotes;

            if (sName.CompareTo("Date") == 0)
                return Date;

            if (sName.CompareTo("ConfirmationDate") == 0)
                return ConfirmationDate;

            if (sName.CompareTo("Identifier") == 0)
                return Identifier;

            if (sName.CompareTo("SalesOrderIdentifier") == 0)
                return SalesOrderIdentifier;

            if (sName.CompareTo("TimeModified") == 0)
                return TimeModified;

            if (sName.CompareTo("ShipDate") == 0)
                return ShipDate;

            if (sName.CompareTo("TermsId") == 0)
                return TermsId;

            if (sName.CompareTo("DeliveryInfo_DeliveryTime") == 0)
                return DeliveryInfo_DeliveryTime;

            if (sName.CompareTo("DeliveryInfo_DeliveryType") == 0)
                return DeliveryInfo_DeliveryType;

            if (sName.CompareTo("PaymentMethodId") == 0)
                return PaymentMethodId;

            if (sName.CompareTo("DeliveredShipMethodId") == 0)
                return DeliveredShipMethodId;

            if (sName.CompareTo("FOB") == 0)
                return FOB;

            if (sName.CompareTo("SalesOrderId") == 0)
                return SalesOrderId;

            if (sName.CompareTo("ShippingAddress") == 0)
                return ShippingAddress;

            if (sName.CompareTo("BillingAddress") == 0)
                return BillingAddress;

            if (sName.CompareTo("AckNumber") == 0)
                return AckNumber;

            if (sName.CompareTo("TaxItem") == 0)
                return TaxItem;

            if (sName.CompareTo("TaxItemId") == 0)
                return TaxItemId;

            if (sName.CompareTo("ShippingAddressId") == 0)
                return ShippingAddressId;

            if (sName.CompareTo("DueDate") == 0)
                return DueDate;



            // The base class handles names this class does not own, so shared fields resolve
            // there.
            return base.GetStringValue(sName);
        }

        /// <summary>
        /// Only the eight double fields are matched here; a string or int field asked for by this
        /// method goes to the base class.
        /// </summary>
        public override double GetDoubleValue(string sName)
        {
            if (sName.CompareTo("Balance") == 0)
                return Balance;

            if (sName.CompareTo("Amount") == 0)
                return Amount;

            if (sName.CompareTo("BalanceOverdue") == 0)
                return BalanceOverdue;

            if (sName.CompareTo("Deposit") == 0)
                return Deposit;

            if (sName.CompareTo("Subtotal") == 0)
                return Subtotal;

            if (sName.CompareTo("Tax") == 0)
                return Tax;

            if (sName.CompareTo("TaxPercent") == 0)
                return TaxPercent;

            if (sName.CompareTo("AmountPaid") == 0)
                return AmountPaid;

            return base.GetDoubleValue(sName);
        }


        /// <summary>
        /// The flag fields IsDeleted, IsPaid and SyncPending are ints, so reading them with
        /// GetDoubleValue would miss them.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("InvoiceType") == 0)
                return InvoiceType;

            if (sName.CompareTo("Status") == 0)
                return Status;

            if (sName.CompareTo("SyncPending") == 0)
                return SyncPending;

            if (sName.CompareTo("IsDeleted") == 0)
                return IsDeleted;

            if (sName.CompareTo("IsPaid") == 0)
                return IsPaid;

            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// The tick twins of the date strings; ITimeModified and IDeliveryInfo_DeliveryTime begin
        /// with a capital I, not a lowercase l.
        /// </summary>
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("lDate") == 0)
                return lDate;

            if (sName.CompareTo("lDueDate") == 0)
                return lDueDate;

            if (sName.CompareTo("lConfirmationDate") == 0)
                return lConfirmationDate;

            if (sName.CompareTo("ITimeModified") == 0)
                return ITimeModified;

            if (sName.CompareTo("lShipDate") == 0)
                return lShipDate;

            if (sName.CompareTo("IDeliveryInfo_DeliveryTime") == 0)
                return IDeliveryInfo_DeliveryTime;

            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Unlike the getters, the setters do not return on a match, so base.SetInt32Value is
        /// always called as well, even for names set here.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("InvoiceType") == 0)
                InvoiceType = nValue;

            if (sName.CompareTo("Status") == 0)
                Status = nValue;

            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;

            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;

            if (sName.CompareTo("IsPaid") == 0)
                IsPaid = nValue;

            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// After a match the value still goes on to base.SetDoubleValue.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            if (sName.CompareTo("Balance") == 0)
                Balance = dbValue;

            if (sName.CompareTo("Amount") == 0)
                Amount = dbValue;

            if (sName.CompareTo("BalanceOverdue") == 0)
                BalanceOverdue = dbValue;

            if (sName.CompareTo("Deposit") == 0)
                Deposit = dbValue;

            if (sName.CompareTo("Subtotal") == 0)
                Subtotal = dbValue;

            if (sName.CompareTo("Tax") == 0)
                Tax = dbValue;

            if (sName.CompareTo("TaxPercent") == 0)
                TaxPercent = dbValue;

            if (sName.CompareTo("AmountPaid") == 0)
                AmountPaid = dbValue;

            base.SetDoubleValue(sName, dbValue);
        }



        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("lDate") == 0)
                lDate = lValue;

            if (sName.CompareTo("lDueDate") == 0)
                lDueDate = lValue;

            if (sName.CompareTo("lConfirmationDate") == 0)
                lConfirmationDate = lValue;

            if (sName.CompareTo("ITimeModified") == 0)
                ITimeModified = lValue;

            if (sName.CompareTo("lShipDate") == 0)
                lShipDate = lValue;

            if (sName.CompareTo("IDeliveryInfo_DeliveryTime") == 0)
                IDeliveryInfo_DeliveryTime = lValue;

            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// Every branch is tested even after a match, and the base setter always runs afterwards.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("CustomerId") == 0)
                CustomerId = sValue;

            if (sName.CompareTo("RadiusInvoiceNumber") == 0)
                RadiusInvoiceNumber = sValue;

            if (sName.CompareTo("ReferenceNumber") == 0)
                ReferenceNumber = sValue;

            if (sName.CompareTo("SalesRepId") == 0)
                SalesRepId = sValue;

            if (sName.CompareTo("ShipMethodId") == 0)
                ShipMethodId = sValue;



            if (sName.CompareTo("TrackingNum") == 0)
                TrackingNum = sValue;

            if (sName.CompareTo("POnumber") == 0)
                POnumber = sValue;

            if (sName.CompareTo("Memo") == 0)
                Memo = sValue;

            if (sName.CompareTo("ProcessNotes") == 0)
                ProcessNotes = sValue;

            if (sName.CompareTo("Date") == 0)
                Date = sValue;

            if (sName.CompareTo("ConfirmationDate") == 0)
                ConfirmationDate = sValue;

            if (sName.CompareTo("Identifier") == 0)
                Identifier = sValue;

            if (sName.CompareTo("SalesOrderIdentifier") == 0)
                SalesOrderIdentifier = sValue;

            if (sName.CompareTo("TimeModified") == 0)
                TimeModified = sValue;

            if (sName.CompareTo("ShipDate") == 0)
                ShipDate = sValue;

            if (sName.CompareTo("TermsId") == 0)
                TermsId = sValue;

            if (sName.CompareTo("DeliveryInfo_DeliveryTime") == 0)
                DeliveryInfo_DeliveryTime = sValue;

            if (sName.CompareTo("DeliveryInfo_DeliveryType") == 0)
                DeliveryInfo_DeliveryType = sValue;

            if (sName.CompareTo("PaymentMethodId") == 0)
                PaymentMethodId = sValue;

            if (sName.CompareTo("DeliveredShipMethodId") == 0)
                DeliveredShipMethodId = sValue;

            if (sName.CompareTo("FOB") == 0)
                FOB = sValue;

            if (sName.CompareTo("SalesOrderId") == 0)
                SalesOrderId = sValue;

            if (sName.CompareTo("ShippingAddress") == 0)
                ShippingAddress = sValue;

            if (sName.CompareTo("BillingAddress") == 0)
                BillingAddress = sValue;

            if (sName.CompareTo("AckNumber") == 0)
                AckNumber = sValue;

            if (sName.CompareTo("TaxItem") == 0)
                TaxItem = sValue;

            if (sName.CompareTo("TaxItemId") == 0)
                TaxItemId = sValue;

            if (sName.CompareTo("ShippingAddressId") == 0)
                ShippingAddressId = sValue;

            if (sName.CompareTo("DueDate") == 0)
                DueDate = sValue;

            // The base setter runs for every name, including the ones handled above.
            base.SetStringValue(sName, sValue);
        }


        /// <summary>
        /// Rebuild all tick fields from their text dates, for example after a sync writes only the
        /// strings. DeliveryInfo_DeliveryTime is converted here, but no Calc method reads its
        /// ticks.
        /// </summary>
        public override void ConvertDates()
        {
            lDate = LQDate.GetInt64TicksFromDateTime(Date);

            lDueDate = LQDate.GetInt64TicksFromDateTime(DueDate);

            lConfirmationDate = LQDate.GetInt64TicksFromDateTime(ConfirmationDate);

            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);

            lShipDate = LQDate.GetInt64TicksFromDateTime(ShipDate);

            IDeliveryInfo_DeliveryTime = LQDate.GetInt64TicksFromDateTime(DeliveryInfo_DeliveryTime);

        }
        /// <summary>
        /// The Calc methods turn the stored ticks back into display text, so they show whatever the
        /// last ConvertDates or SetInt64Value left there.
        /// </summary>
        public string UpdatedCalc()
        {

            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        public string TxnDateCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lDate);
        }

        public string DueDateCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lDueDate);
        }

        public string ConfirmationDateCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lConfirmationDate);
        }

        public string ShipDateCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lShipDate);
        }

        // The Id of the customer
        public string CustomerId
        { get; set; }

        // The invoice number, assigned locally (used to be called DocumentNumber)
        public string RadiusInvoiceNumber
        { get; set; }

        // The number supplied by the customer
        public string ReferenceNumber
        { get; set; }

        // The sales rep assigned to this invoice
        public string SalesRepId
        { get; set; }

        // The shipping method we are using
        public string ShipMethodId
        { get; set; }

        // What was that particular instance using
        public string DeliveredShipMethodId
        { get; set; }


        // What type of invoice is this?
        // 0 is quote
        // 1 is invoice
        public int InvoiceType
        { get; set; }

        // Has this been picked and is it ready to ship?
        //
        // So this changes depending on login.  If you are an office user then this is: SalesQuote, PendingOrder, PendingApprovalOrder0, PendingApprovalOrder1, PendingApprovalOrder2, FinalizedOrder, PendingFinalized, Deleted
        //      Just a way of tracking and keeping things organized behind the scenes
        //
        // If you are a ship user then ths is: Open,Picked
        //
        public int Status
        { get; set; }

        // The current balance
        public double Balance
        { get; set; }

        // The amount of the invoice
        public double Amount
        { get; set; }

        // The balance of the invoice that is overdue
        public double BalanceOverdue
        { get; set; }

        // When the invoice was created
        public string Date
        { get; set; }

        public long lDate
        { get; set; }

        // Due date
        public string DueDate
        { get; set; }

        public long lDueDate
        { get; set; }

        // The date we confirmed the sales order.
        public string ConfirmationDate
        { get; set; }

        public long lConfirmationDate
        { get; set; }

        // What is the tracking number
        public string TrackingNum
        { get; set; }

        // The PO number of the document
        public string POnumber
        { get; set; }

        // Any kind of memo on it
        public string Memo
        { get; set; }

        // The process notes for the order
        public string ProcessNotes
        { get; set; }

        // The serial number provided by the database
        public string Identifier
        { get; set; }

        public string SalesOrderIdentifier
        { get; set; }

        public string TermsId
        { get; set; }

        public string SalesOrderId
        { get; set; }

        // Is this item sync'd with the master
        public int SyncPending
        { get; set; }

        // Some older items use time created so we can't get rid of it yet
        public string TimeCreated
        { get; set; }

        // The timestamp when the Invoice was last modified
        public string TimeModified
        { get; set; }

        // The Date shipment ship date is set
        public string ShipDate
        { get; set; }

        // The timestamp when the Invoice was last modified
        public long ITimeModified
        { get; set; }


        /// <summary>
        /// Has no default and no by-name accessor in this class.
        /// </summary>
        public long ITimeCreated
        { get; set; }

        public long lShipDate
        { get; set; }

        // Has this item been deleted by an office user
        public int IsDeleted
        { get; set; }

        public string DeliveryInfo_DeliveryTime
        { get; set; }

        public long IDeliveryInfo_DeliveryTime
        { get; set; }

        public string DeliveryInfo_DeliveryType
        { get; set; }

        // What is the payment method
        public string PaymentMethodId
        { get; set; }



        public string FOB
        { get; set; }

        public double Deposit
        { get; set; }

        public string ShippingAddress
        { get; set; }
        public string BillingAddress
        { get; set; }

        // If this object can have children, this is a list of object types that can be children
        [SQLite.IgnoreAttribute]
        public List<System.Type> Children
        { get; set; }


        // Is this a PUT type API?
        [SQLite.IgnoreAttribute]
        public bool IsPut
        {
            // Always true for invoices.
            get { return true; }
        }


        public string AckNumber
        { get; set; }


        public string TaxItem
        { get; set; }

        public string TaxItemId
        { get; set; }

        // The subtotal value of the invoice
        public double Subtotal { get; set; }

        // The calculated amount of tax
        public double Tax
        { get; set; }

        // The percentage of the tax (max could be 100)
        public double TaxPercent
        { get; set; }

        public string ShippingAddressId
        { get; set; }

        public int IsPaid
        { get; set; }
        public double AmountPaid
        { get; set; }
    }
}
#pragma warning restore 1591
