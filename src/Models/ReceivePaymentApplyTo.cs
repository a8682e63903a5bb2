/*
 * Models one application line of a received payment. It links to its ReceivePayment through
 * ReceivePaymentId and ParentModel and is listed as that class's child type. The constructor
 * registers twenty-two columns, and the typed Set/Get overrides map each of those names to a
 * property, passing any other name to the GenericItem base. Four amounts are doubles; Sequence,
 * SyncPending and IsDeleted are ints; and two dates are kept as strings with tick copies that
 * ConvertDates refreshes.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace BelraTro.Models
{
    public class ReceivePaymentApplyTo : GenericItem
    {
        /// <summary>
        /// Sets the metadata, gives each registered field a default, then registers the columns.
        /// Every AddField name below has a matching branch in the overrides for its type.
        /// </summary>
        public ReceivePaymentApplyTo()
        {
            
            m_sTableName = "ReceivePaymentApplyTo";
            m_sAPITableName = "ReceivePaymentApplyTo";
            m_sHumanReadableName = "Receive Payment Apply To";
            m_sHumanReadablePluralName = "Receive Payments Apply To";
            // Copies the API name just set above, so it must stay after that assignment.
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            // Defaults keep the string getters from returning null on a new row and set every
            // amount to zero.
            ReceivePaymentId = "";          
            AppliedToTxnId = "";           
            Description = "";
            TransactionReferenceNumber = "";
            Amount = 0;    
            PaymentAmount = 0;  
            DiscountAmount = 0;
            BalanceRemaining = 0;
            RefNumber = "";
            Identifier = "";
            AppliedToTxnIdentifier = "";
            ReceivePaymentIdentifier = "";
            TransactionType = "";
            DiscountAccount = "";
            DiscountAccountId = "";
            SyncPending = 0;
            Sequence = 0;
            TimeModified = "";
            TransactionDate = "";
            ITimeModified = 0;
            ITransactionDate = 0;
            IsDeleted = 0;

            // The registration order differs slightly from the default order above
            // (BalanceRemaining before DiscountAmount). Each name is still paired with the type
            // keyword its override expects.
            AddField("ReceivePaymentId", "string");
            AddField("AppliedToTxnId", "string");
            AddField("Description", "string");
            AddField("TransactionReferenceNumber", "string");
            AddField("Amount", "double");
            AddField("PaymentAmount", "double");  
            AddField("BalanceRemaining", "double");
            AddField("DiscountAmount", "double");  
            AddField("RefNumber", "string");
            AddField("Identifier", "string"); 
            AddField("AppliedToTxnIdentifier", "string");
            AddField("ReceivePaymentIdentifier", "string");
            AddField("TransactionType", "string");
            AddField("DiscountAccount", "string");
            AddField("DiscountAccountId", "string");
            AddField("SyncPending", "int");
            AddField("Sequence", "int");
            AddField("TimeModified", "string");
            AddField("TransactionDate", "string");
            AddField("ITimeModified", "long");
            AddField("ITransactionDate", "long");
            AddField("IsDeleted", "int");

            
        }

        /// <summary>
        /// Handles the four amount columns. For example, SetDoubleValue("PaymentAmount", 25.0) sets
        /// PaymentAmount to 25.0 and then passes the same pair to the base.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            if (sName.CompareTo("Amount") == 0)
                Amount = dbValue;
            if (sName.CompareTo("PaymentAmount") == 0)
                PaymentAmount = dbValue;
            if (sName.CompareTo("BalanceRemaining") == 0)
                BalanceRemaining = dbValue;
            if (sName.CompareTo("DiscountAmount") == 0)
                DiscountAmount = dbValue;

            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Sequence, SyncPending and IsDeleted are the only ints; every int write also reaches the
        /// base.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("Sequence") == 0)
                Sequence = nValue;
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;
            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;

            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// Writing a tick value here does not update the matching string, so TimeModified and
        /// TransactionDate can disagree with their ticks until the next ConvertDates overwrites the
        /// ticks.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                ITimeModified = lValue;
            if (sName.CompareTo("ITransactionDate") == 0)
                ITransactionDate = lValue;
           
            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// Thirteen string columns are matched. sName must be non-null, because CompareTo is called
        /// on it.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("ReceivePaymentId") == 0)
                ReceivePaymentId = sValue;
            if (sName.CompareTo("AppliedToTxnId") == 0)
                AppliedToTxnId = sValue;
            if (sName.CompareTo("Description") == 0)
                Description = sValue;
            if (sName.CompareTo("TransactionReferenceNumber") == 0)
                TransactionReferenceNumber = sValue;
            if (sName.CompareTo("RefNumber") == 0)
                RefNumber = sValue;
            if (sName.CompareTo("Identifier") == 0)
                Identifier = sValue;  
            if (sName.CompareTo("AppliedToTxnIdentifier") == 0)
                AppliedToTxnIdentifier = sValue;
            if (sName.CompareTo("ReceivePaymentIdentifier") == 0)
                ReceivePaymentIdentifier = sValue;
            if (sName.CompareTo("TimeModified") == 0)
                TimeModified = sValue;
            if (sName.CompareTo("TransactionDate") == 0)
                TransactionDate = sValue;
            if (sName.CompareTo("TransactionType") == 0)
                TransactionType = sValue;
            if (sName.CompareTo("DiscountAccount") == 0)
                DiscountAccount = sValue;
            if (sName.CompareTo("DiscountAccountId") == 0)
                DiscountAccountId = sValue;

            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns on the first match, otherwise the base's value. These thirteen names mirror the
        /// setter exactly, so a string written by name can be read back by name.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("ReceivePaymentId") == 0)
                return ReceivePaymentId;
            if (sName.CompareTo("AppliedToTxnId") == 0)
                return AppliedToTxnId;
            if (sName.CompareTo("Description") == 0)
                return Description;
            if (sName.CompareTo("TransactionReferenceNumber") == 0)
                return TransactionReferenceNumber;
            if (sName.CompareTo("RefNumber") == 0)
                return RefNumber;
            if (sName.CompareTo("Identifier") == 0)
                return Identifier;
            if (sName.CompareTo("AppliedToTxnIdentifier") == 0)
                return AppliedToTxnIdentifier;
            if (sName.CompareTo("ReceivePaymentIdentifier") == 0)
                return ReceivePaymentIdentifier;
            if (sName.CompareTo("TimeModified") == 0)
                return TimeModified;
            if (sName.CompareTo("TransactionDate") == 0)
                return TransactionDate;
            if (sName.CompareTo("TransactionType") == 0)
                return TransactionType;
            if (sName.CompareTo("DiscountAccount") == 0)
                return DiscountAccount;
            if (sName.CompareTo("DiscountAccountId") == 0)
                return DiscountAccountId;

            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {
            if (sName.CompareTo("Amount") == 0)
                return Amount;
            if (sName.CompareTo("PaymentAmount") == 0)
                return PaymentAmount;
            if (sName.CompareTo("BalanceRemaining") == 0)
                return BalanceRemaining;
            if (sName.CompareTo("DiscountAmount") == 0)
                return DiscountAmount;

            return base.GetDoubleValue(sName);
        }

        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("Sequence") == 0)
                return Sequence;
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
            if (sName.CompareTo("ITransactionDate") == 0)
                return ITransactionDate;

            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Rebuilds ITimeModified and ITransactionDate from their strings. Run it after the strings
        /// are set, before relying on the Calc methods.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = BelraTro.Helpers.LQDate.GetInt64TicksFromDateTime(TimeModified);
            ITransactionDate = BelraTro.Helpers.LQDate.GetInt64TicksFromDateTime(TransactionDate);
        }

        public string UpdatedCalc()
        {
            return BelraTro.Helpers.LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        /// <summary>
        /// Despite sharing its name with ReceivePayment's method, this reads ITransactionDate,
        /// since this class has no lTxnDate.
        /// </summary>
        public string TxnDateCalc()
        {
            return BelraTro.Helpers.LQDate.GetStringFromInt64DateTicks(ITransactionDate);
        }

        /// <summary>
        /// Annotation from System.ComponentModel.DataAnnotations.Schema naming ReceivePaymentId as
        /// the foreign key back to the parent payment.
        /// </summary>
        [ForeignKey("ReceivePaymentId")]
        public string ReceivePaymentId { get; set; }
        public double Amount { get; set; }
        public double PaymentAmount { get; set; }
        public string RefNumber { get; set; }
        public string AppliedToTxnIdentifier { get; set; }
        public string Identifier { get; set; }        
        public int Sequence { get; set; }
        public string TransactionReferenceNumber { get; set; }
        public string ReceivePaymentIdentifier { get; set; }
        public string AppliedToTxnId { get; set; }
        public double BalanceRemaining { get; set; }
        public string TransactionType { get; set; }
        public double DiscountAmount { get; set; }
        public string DiscountAccount { get; set; }
        public string DiscountAccountId { get; set; }
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public string TransactionDate { get; set; }
        public long ITransactionDate { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public bool IsPut { get { return true; } }

        public string Description { get; set; }        
        
        /// <summary>
        /// Ignored by SQLite; it is a navigation link, and this code never assigns it.
        /// </summary>
        [SQLite.Ignore]
        public ReceivePayment ParentModel { get; set; }
    }
}
