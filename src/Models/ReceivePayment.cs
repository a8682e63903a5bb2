/*
 * Models a received payment in two forms. ReceivePayment is a GenericItem row with registered
 * columns, name-dispatched typed accessors and ReceivePaymentApplyTo declared as its child type.
 * ReceivePaymentServer is a plain property bag without that machinery. ConvertDates fills the tick
 * fields ITimeCreated, ITimeModified and lTxnDate from their string forms, and UpdatedCalc and
 * TxnDateCalc render ticks back to text, so ConvertDates must follow any change to those strings.
 */
using System;

namespace BelraTro.Models
{
    public class ReceivePayment : GenericItem
    {
        /// <summary>
        /// Sets the metadata, defaults the fields, registers fifteen columns and lists the child
        /// row type.
        /// </summary>
        public ReceivePayment()
        {            
            m_sTableName = "ReceivePayment";
            m_sAPITableName = "ReceivePayment";
            m_sHumanReadableName = "Receive Payment";
            m_sHumanReadablePluralName = "Receive Payments";
            // This must come after m_sAPITableName is assigned; moved earlier, it would copy
            // whatever value that field held before, not "ReceivePayment".
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            // Strings start empty and numbers at zero. AdjAmount and AdjNote are not set here and
            // keep 0 and null.
            PaymentMethodId = "";
            CustomerId = "";
            SalesOrderId = "";          
            Customer = "";
            Memo = "";           
            TotalAmount = 0;
            Identifier = "";
            SyncPending = 0;
            TimeModified = "";
            TxnDate = "";
            lTxnDate = 0;
            ITimeModified = 0;
            TimeCreated = "";
            ITimeCreated = 0;
            IsDeleted = 0;
          
            
            AddField("PaymentMethodId", "string");
            AddField("CustomerId", "string");
            AddField("SalesOrderId", "string");
            AddField("Customer", "string");
            AddField("Memo", "string");            
            AddField("TotalAmount", "double");
            AddField("Identifier", "string");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("TxnDate", "string");
            AddField("lTxnDate", "long");
            AddField("ITimeModified", "long");
            AddField("TimeCreated", "string");
            AddField("ITimeCreated", "long");
            AddField("IsDeleted", "int");
            // ReceivePaymentApplyTo is the only child type, matching that class's ReceivePaymentId
            // link back to this row.
            Children = new System.Collections.Generic.List<Type> { typeof(ReceivePaymentApplyTo) };
        }

        public override void SetDoubleValue(string sName, double dbValue)
        {
            // TotalAmount is the only double this setter maps; other double writes go to the base
            // alone.
            if (sName.CompareTo("TotalAmount") == 0)
                TotalAmount = dbValue;
            
            base.SetDoubleValue(sName, dbValue);
        }

        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;
            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;

            base.SetInt32Value(sName, nValue);
        }

        public override void SetInt64Value(string sName, long lValue)
        {
            // Each tick field is handled separately, and the base still receives the value
            // afterwards.
            if (sName.CompareTo("ITimeCreated") == 0)
                ITimeCreated = lValue;
            if (sName.CompareTo("ITimeModified") == 0)
                ITimeModified = lValue;
            if (sName.CompareTo("lTxnDate") == 0)
                lTxnDate = lValue;

            base.SetInt64Value(sName, lValue);
        }

        public override void SetStringValue(string sName, string sValue)
        {
            // Nine string columns are matched here. A TimeModified or TxnDate write leaves the
            // matching tick field stale until ConvertDates.
            if (sName.CompareTo("Memo") == 0)
                Memo = sValue;
            if (sName.CompareTo("TimeModified") == 0)
                TimeModified = sValue;            
            if (sName.CompareTo("PaymentMethodId") == 0)
                PaymentMethodId = sValue;
            if (sName.CompareTo("Identifier") == 0)
                Identifier = sValue;
            if (sName.CompareTo("CustomerId") == 0)
                CustomerId = sValue;
            if (sName.CompareTo("SalesOrderId") == 0)
                SalesOrderId = sValue;
            if (sName.CompareTo("Customer") == 0)
                Customer = sValue;
            if (sName.CompareTo("TimeCreated") == 0)
                TimeCreated = sValue;
            if (sName.CompareTo("TxnDate") == 0)
                TxnDate = sValue;

            base.SetStringValue(sName, sValue);
        }

        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Memo") == 0)
                return Memo;
            if (sName.CompareTo("TimeModified") == 0)
                return TimeModified;            
            if (sName.CompareTo("PaymentMethodId") == 0)
                return PaymentMethodId;
            if (sName.CompareTo("Identifier") == 0)
                return Identifier;
            if (sName.CompareTo("CustomerId") == 0)
                return CustomerId;
            if (sName.CompareTo("SalesOrderId") == 0)
                return SalesOrderId;
            if (sName.CompareTo("Customer") == 0)
                return Customer;
            if (sName.CompareTo("TimeCreated") == 0)
                return TimeCreated;
            if (sName.CompareTo("TxnDate") == 0)
                return TxnDate;

            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {
            // AdjAmount can be read by name here, but it has no AddField entry and no
            // SetDoubleValue branch, so only its property assigns it.
            if (sName.CompareTo("AdjAmount") == 0)
                return AdjAmount;
            if (sName.CompareTo("TotalAmount") == 0)
                return TotalAmount;

            return base.GetDoubleValue(sName);
        }

        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("SyncPending") == 0)
                return SyncPending;
            if (sName.CompareTo("IsDeleted") == 0)
                return IsDeleted;

            return base.GetInt32Value(sName);
        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                return ITimeModified;
            if (sName.CompareTo("ITimeCreated") == 0)
                return ITimeCreated;
            if (sName.CompareTo("lTxnDate") == 0)
                return lTxnDate;

            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Rebuilds all three tick fields from TimeCreated, TimeModified and TxnDate in one pass.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeCreated = BelraTro.Helpers.LQDate.GetInt64TicksFromDateTime(TimeCreated);
            ITimeModified = BelraTro.Helpers.LQDate.GetInt64TicksFromDateTime(TimeModified);
            lTxnDate = BelraTro.Helpers.LQDate.GetInt64TicksFromDateTime(TxnDate);
        }

        /// <summary>
        /// Formats ITimeModified, not the TimeModified string. For example, it shows the old time
        /// if TimeModified changed without a ConvertDates call.
        /// </summary>
        public string UpdatedCalc()
        {
            return BelraTro.Helpers.LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        public string TxnDateCalc()
        {
            return BelraTro.Helpers.LQDate.GetStringFromInt64DateTicks(lTxnDate);
        }
        /// <summary>
        /// AdjAmount and AdjNote are ordinary properties outside the AddField list.
        /// </summary>
        public double AdjAmount { get; set; }
        public string AdjNote { get; set; }
        public double TotalAmount { get; set; }
        public string Memo { get; set; }
        public string CustomerId { get; set; }
        public string SalesOrderId { get; set; }
        public string Customer { get; set; }
        public string PaymentMethodId { get; set; }
        public string Identifier { get; set; }
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public string TimeCreated { get; set; }
        public long ITimeCreated { get; set; }
        public string TxnDate { get; set; }
        public long lTxnDate { get; set; }
        public int IsDeleted { get; set; }

        /// <summary>
        /// Kept out of the SQLite columns; it only lists child types.
        /// </summary>
        [SQLite.Ignore]
        public System.Collections.Generic.List<Type> Children { get; set; }
        [SQLite.Ignore]
        public bool IsPut { get { return true; } }
    }
    
    /// <summary>
    /// Plain object with no base class, no field registration and no tick fields; dates stay as
    /// strings only.
    /// </summary>
    public class ReceivePaymentServer
    {
        /// <summary>
        /// AdjAmount, AdjNote, CustomerId and Customer are not initialised, so they start at 0 or
        /// null.
        /// </summary>
        public ReceivePaymentServer()
        {            
            ID = "";
            PaymentMethodId = "";
            Memo = "";
            Identifier = "";            
            TotalAmount = 0;
            TimeModified = "";
            TxnDate = "";
            IsDeleted = 0;
        }

        public string ID { get; set; }
        public double AdjAmount { get; set; }
        public string AdjNote { get; set; }
        public double TotalAmount { get; set; }
        public string Memo { get; set; }
        public string TimeModified { get; set; }
        public string TxnDate { get; set; }
        public string CustomerId { get; set; }
        public string Customer { get; set; }
        public string PaymentMethodId { get; set; }
        public string Identifier { get; set; }
        public int IsDeleted { get; set; }
    }
}
