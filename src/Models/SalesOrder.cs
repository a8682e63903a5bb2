/*
 * Holds one sales order as a GenericItem. The constructor names its tables, gives every property
 * an empty or zero default and registers each field name with a type string through AddField. The
 * typed Set*Value and Get*Value overrides map those same name strings onto the properties. Every
 * setter also passes the pair on to the base class, while a getter falls back to the base only
 * when no name matches. Each date is kept twice, as a string and as long ticks: ConvertDates fills
 * the ticks from the strings, and the *Calc methods turn ticks back into text. CopyOrderItem
 * copies a subset of fields onto another order.
 */
using BelraTro.Helpers;
using SQLite;

namespace BelraTro.Models
{
    public class SalesOrder : GenericItem
    {
        /// <summary>
        /// Sets the table names first, then a default for every property, then the field registry.
        /// A new order therefore reads as empty strings, zero numbers and Status Working until
        /// values arrive through the setters.
        /// </summary>
        public SalesOrder()
        {
            m_sTableName = "SalesOrder";
            m_sAPITableName = "SalesOrder";
            m_sHumanReadableName = "Sales Order";
            m_sHumanReadablePluralName = "Sales Orders";
            // Copies m_sAPITableName, so it must stay after the line that sets it. With that order
            // the sync table name ends up "SalesOrder", like the other two names.
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            SalesRepId = "";
            CustomerId = "";
            RadiusOrderNumber = "";
            PONumber = "";
            RepNotes = "";
            // This is the only default that is not empty or zero. GetInt32Value("Status") reports
            // it as the enum's underlying int.
            Status = SalesOrderBase.OrderStatus.Working;
            ReferenceNumber = "";
            ShipDate = "";
            lShipDate = 0;
            ShipMethodId = "";
            Memo = "";
            Date = "";
            lDate = 0;
            ConfirmationDate = "";
            lConfirmationDate = 0;
            SubmittedShipDate = "";
            lSubmittedShipDate = 0;
            SubmittedShipMethodId = "";
            Identifier = "";
            SyncPending = 0;
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;

            Stage = 0;
            OrdType = 0;
            IsFullyInvoiced = 0;
            IsManuallyClosed = 0;
            ItemCount = 0;
            TransactionCount = 0;
            ItemAggregate = "";
            CustomerTaxCode = "";
            CustomerTaxCodeId = "";
            DueDate = "";
            FOB = "";
            Message = "";
            MessageId = "";
            TaxItem = "";
            TaxItemId = "";
            TermsId = "";
            TransactionAggregate = "";
            ShippingAddress = "";
            BillingAddress = "";
            Subtotal = 0.00;
            Tax = 0.00;
            TaxPercent = 0;
            TotalAmount = 0;
            ItemQuantity = 0;
            ShippingAddressId = "";
            Remark = "";

            // Each name registered here is also the exact key the typed setters and getters test,
            // and its type string matches the accessor pair that serves it. For example,
            // "lShipDate" is "long" and is handled by SetInt64Value and GetInt64Value, while
            // "Status" is "int" even though the property is an enum. A new field needs a property,
            // a default, an AddField call and a branch in the matching setter and getter.
            AddField("SalesRepId", "string");
            AddField("CustomerId", "string");
            AddField("RadiusOrderNumber", "string");
            AddField("PONumber", "string");
            AddField("Status", "int");
            AddField("RepNotes", "string");
            AddField("ReferenceNumber", "string");
            AddField("ShipDate", "string");
            AddField("lShipDate", "long");
            AddField("ShipMethodId", "string");
            AddField("Memo", "string");
            AddField("Date", "string");
            AddField("lDate", "long");
            AddField("ConfirmationDate", "string");
            AddField("lConfirmationDate", "long");
            AddField("SubmittedShipDate", "string");
            AddField("lSubmittedShipDate", "long");
            // SubmittedShipMethodId is registered as a string field and is handled by the string
            // getter and setter below.
            AddField("SubmittedShipMethodId", "string");
            AddField("Identifier", "string");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("OrdType", "int");
            AddField("Stage", "int");
            AddField("IsFullyInvoiced", "int");
            AddField("IsManuallyClosed", "int");
            AddField("ItemCount", "int");
            AddField("TransactionCount", "int");
            AddField("ItemAggregate", "string");
            AddField("CustomerTaxCode", "string");
            AddField("CustomerTaxCodeId", "string");
            AddField("DueDate", "string");
            AddField("FOB", "string");
            AddField("Message", "string");
            AddField("MessageId", "string");
            AddField("TaxItem", "string");
            AddField("TaxItemId", "string");
            AddField("TermsId", "string");
            AddField("TransactionAggregate", "string");
            AddField("ShippingAddress", "string");
            AddField("BillingAddress", "string");
            AddField("ShippingAddressId", "string");
            // These five money and quantity fields are the only ones registered as "double". That
            // is why SetDoubleValue and GetDoubleValue test exactly these five names.
            AddField("Subtotal", "double");
            AddField("Tax", "double");
            AddField("TaxPercent", "double");
            AddField("TotalAmount", "double");
            AddField("ItemQuantity", "double");
            AddField("Remark", "string");
            // Child record types for an order. The [Ignore] on the property keeps this list out of
            // the SQLite table mapping.
            Children = new List<Type>
            {
                typeof(SalesOrderLineItem)
                ,typeof(SalesOrderSupTbl)
            };
        }

        /// <summary>
        /// Despite the indentation, each if below stands alone, because the first if's body is only
        /// the Subtotal assignment. The names are distinct, so at most one property changes, and
        /// the pair then goes to base.SetDoubleValue whether or not it matched. Example:
        /// "TaxPercent" fails the Subtotal and Tax tests, sets TaxPercent, fails the last two
        /// tests, then reaches base.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            // CompareTo is case-sensitive, so "subtotal" does not match and goes only to base. A
            // null sName throws NullReferenceException at this first comparison.
            if (sName.CompareTo("Subtotal") == 0)
           
                Subtotal = dbValue;
    
                if (sName.CompareTo("Tax") == 0)
                    Tax = dbValue;

                if (sName.CompareTo("TaxPercent") == 0)
                    TaxPercent = dbValue;

                if (sName.CompareTo("TotalAmount") == 0)
                    TotalAmount = dbValue;

                if (sName.CompareTo("ItemQuantity") == 0)
                    ItemQuantity = dbValue;
            

            // Runs for matched names too, so the base class receives every double assignment as
            // well.
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Uses the same pattern as SetDoubleValue, over the nine names registered as "int".
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        { 

            // The enum cast accepts any int. A value with no named OrderStatus member is stored as
            // it is and returned unchanged by GetInt32Value.
            if (sName.CompareTo("Status") == 0)
                Status = (SalesOrderBase.OrderStatus)nValue;
            
            
                if (sName.CompareTo("SyncPending") == 0)
                    SyncPending = nValue;
            

                if (sName.CompareTo("IsDeleted") == 0)
                    IsDeleted = nValue;
            

                if (sName.CompareTo("Stage") == 0)
                    Stage = nValue;
            

                if (sName.CompareTo("OrdType") == 0)
                    OrdType = nValue;
            

                if (sName.CompareTo("IsFullyInvoiced") == 0)
                    IsFullyInvoiced = nValue;
            

                if (sName.CompareTo("IsManuallyClosed") == 0)
                    IsManuallyClosed = nValue;
            

                if (sName.CompareTo("ItemCount") == 0)
                    ItemCount = nValue;
            
            
                if (sName.CompareTo("TransactionCount") == 0)
                    TransactionCount = nValue;
            

            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// Handles the five "long" tick fields. A value set here lasts only until ConvertDates,
        /// which recomputes all five from their string dates.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("lShipDate") == 0)
                lShipDate = lValue;
            
                if (sName.CompareTo("lDate") == 0)
                    lDate = lValue;
            

                if (sName.CompareTo("lConfirmationDate") == 0)
                    lConfirmationDate = lValue;
            

                if (sName.CompareTo("lSubmittedShipDate") == 0)
                    lSubmittedShipDate = lValue;
            

                // The key is "ITimeModified", spelled as registered and as the property is named.
                // Any other spelling falls through to base without setting the property.
                if (sName.CompareTo("ITimeModified") == 0)
                    ITimeModified = lValue;
            

            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// Covers the registered string fields. Setting a string date such as ShipDate does not
        /// touch its tick twin lShipDate; the two agree only after ConvertDates runs.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("SalesRepId") == 0)
                SalesRepId = sValue;
            
                if (sName.CompareTo("CustomerId") == 0)
                    CustomerId = sValue;
            

                if (sName.CompareTo("RadiusOrderNumber") == 0)
                    RadiusOrderNumber = sValue;
            

                if (sName.CompareTo("PONumber") == 0)
                    PONumber = sValue;
            
            
                if (sName.CompareTo("RepNotes") == 0)
                    RepNotes = sValue;
            

                if (sName.CompareTo("ReferenceNumber") == 0)
                    ReferenceNumber = sValue;
            

                if (sName.CompareTo("ShipDate") == 0)
                    ShipDate = sValue;
            

                if (sName.CompareTo("ShipMethodId") == 0)
                    ShipMethodId = sValue;
            

                if (sName.CompareTo("Memo") == 0)
                    Memo = sValue;
            

                if (sName.CompareTo("Date") == 0)
                    Date = sValue;
            

                if (sName.CompareTo("ConfirmationDate") == 0)
                    ConfirmationDate = sValue;

                if (sName.CompareTo("SubmittedShipDate") == 0)
                    SubmittedShipDate = sValue;

                if (sName.CompareTo("SubmittedShipMethodId") == 0)
                    SubmittedShipMethodId = sValue;
            

                if (sName.CompareTo("Identifier") == 0)
                    Identifier = sValue;
            

                if (sName.CompareTo("TimeModified") == 0)
                    TimeModified = sValue;
            

                if (sName.CompareTo("ItemAggregate") == 0)
                    ItemAggregate = sValue;
            

                if (sName.CompareTo("CustomerTaxCode") == 0)
                    CustomerTaxCode = sValue;
            

                if (sName.CompareTo("CustomerTaxCodeId") == 0)
                    CustomerTaxCodeId = sValue;
            

                if (sName.CompareTo("DueDate") == 0)
                    DueDate = sValue;
            

                if (sName.CompareTo("FOB") == 0)
                    FOB = sValue;
            

                if (sName.CompareTo("Message") == 0)
                    Message = sValue;
            

                if (sName.CompareTo("MessageId") == 0)
                    MessageId = sValue;
            

                if (sName.CompareTo("TaxItem") == 0)
                    TaxItem = sValue;
            

                if (sName.CompareTo("TaxItemId") == 0)
                    TaxItemId = sValue;
            

                if (sName.CompareTo("TermsId") == 0)
                    TermsId = sValue;
            

                if (sName.CompareTo("TransactionAggregate") == 0)
                    TransactionAggregate = sValue;
            

                if (sName.CompareTo("ShippingAddress") == 0)
                    ShippingAddress = sValue;
            

                if (sName.CompareTo("BillingAddress") == 0)
                    BillingAddress = sValue;
            
            
                if (sName.CompareTo("ShippingAddressId") == 0)
                    ShippingAddressId = sValue;
            

                if (sName.CompareTo("Remark") == 0)
                    Remark = sValue;
            

            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// No field is registered as "bool", so every name is handed straight to the base class.
        /// GetBoolValue mirrors this.
        /// </summary>
        public override void SetBoolValue(string sName, bool bValue)
        {
            base.SetBoolValue(sName, bValue);
        }

        /// <summary>
        /// Returns the first matching string field; unmatched names fall through to the base
        /// class.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            // A string property set to null through SetStringValue is returned as null. The
            // constructor's empty strings hold only until a setter replaces them.
            if (sName.CompareTo("SalesRepId") == 0)
                return SalesRepId;
            
                if (sName.CompareTo("CustomerId") == 0)
                    return CustomerId;
            

                if (sName.CompareTo("RadiusOrderNumber") == 0)
                    return RadiusOrderNumber;
            

                if (sName.CompareTo("PONumber") == 0)
                    return PONumber;
            

                if (sName.CompareTo("RepNotes") == 0)
                    return RepNotes;
            

                if (sName.CompareTo("ReferenceNumber") == 0)
                    return ReferenceNumber;
            

                if (sName.CompareTo("ShipDate") == 0)
                    return ShipDate;
            

                if (sName.CompareTo("ShipMethodId") == 0)
                    return ShipMethodId;
            

                if (sName.CompareTo("Memo") == 0)
                    return Memo;
            

                if (sName.CompareTo("Date") == 0)
                    return Date;
            

                if (sName.CompareTo("ConfirmationDate") == 0)
                    return ConfirmationDate;

                if (sName.CompareTo("SubmittedShipDate") == 0)
                    return SubmittedShipDate;

                if (sName.CompareTo("SubmittedShipMethodId") == 0)
                    return SubmittedShipMethodId;
            

                if (sName.CompareTo("Identifier") == 0)
                    return Identifier;
            

                if (sName.CompareTo("TimeModified") == 0)
                    return TimeModified;
            

                if (sName.CompareTo("ItemAggregate") == 0)
                    return ItemAggregate;
            

                if (sName.CompareTo("MessageId") == 0)
                    return MessageId;
            

                if (sName.CompareTo("CustomerTaxCode") == 0)
                    return CustomerTaxCode;
            

                if (sName.CompareTo("CustomerTaxCodeId") == 0)
                    return CustomerTaxCodeId;
            

                if (sName.CompareTo("DueDate") == 0)
                    return DueDate;
            

                if (sName.CompareTo("FOB") == 0)
                    return FOB;
            

                if (sName.CompareTo("Message") == 0)
                    return Message;
            
            
                if (sName.CompareTo("TaxItem") == 0)
                    return TaxItem;
            

                if (sName.CompareTo("TaxItemId") == 0)
                    return TaxItemId;
            

                if (sName.CompareTo("TermsId") == 0)
                    return TermsId;
            

                if (sName.CompareTo("TransactionAggregate") == 0)
                    return TransactionAggregate;
            

                if (sName.CompareTo("ShippingAddress") == 0)
                    return ShippingAddress;
            

                if (sName.CompareTo("BillingAddress") == 0)
                    return BillingAddress;
            

                if (sName.CompareTo("ShippingAddressId") == 0)
                    return ShippingAddressId;
            

                if (sName.CompareTo("Remark") == 0)
                    return Remark;
            

            return base.GetStringValue(sName);
        }

        /// <summary>
        /// Returns on the first matching name, so base.GetDoubleValue is reached only for names
        /// other than the five double fields.
        /// </summary>
        public override double GetDoubleValue(string sName)
        {
            if (sName.CompareTo("Subtotal") == 0)
                return Subtotal;
            
                if (sName.CompareTo("Tax") == 0)
                    return Tax;
            

                if (sName.CompareTo("TaxPercent") == 0)
                    return TaxPercent;
            

                if (sName.CompareTo("TotalAmount") == 0)
                    return TotalAmount;
            

                if (sName.CompareTo("ItemQuantity") == 0)
                    return ItemQuantity;
            

            return base.GetDoubleValue(sName);
        }

        /// <summary>
        /// Status is cast back to int, so the round trip keeps the value: SetInt32Value("Status",
        /// 7) followed by GetInt32Value("Status") gives 7, whether or not 7 names an OrderStatus
        /// member.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("Status") == 0)
                return (int)Status;
            
                if (sName.CompareTo("SyncPending") == 0)
                    return SyncPending;
            

                if (sName.CompareTo("IsDeleted") == 0)
                    return IsDeleted;
            

                if (sName.CompareTo("Stage") == 0)
                    return Stage;
            

                if (sName.CompareTo("OrdType") == 0)
                    return OrdType;
            

                if (sName.CompareTo("IsFullyInvoiced") == 0)
                    return IsFullyInvoiced;
            
            
                if (sName.CompareTo("IsManuallyClosed") == 0)
                    return IsManuallyClosed;
            

                if (sName.CompareTo("ItemCount") == 0)
                    return ItemCount;
            

                if (sName.CompareTo("TransactionCount") == 0)
                    return TransactionCount;
            

            return base.GetInt32Value(sName);
        }

        public override bool GetBoolValue(string sName)
        {
            return base.GetBoolValue(sName);
        }

        /// <summary>
        /// Returns the stored ticks. These reflect the string dates only if ConvertDates has run
        /// since those strings last changed.
        /// </summary>
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("lShipDate") == 0)
                return lShipDate;
            
            
                if (sName.CompareTo("lDate") == 0)
                    return lDate;
            

                if (sName.CompareTo("lConfirmationDate") == 0)
                    return lConfirmationDate;
            

                if (sName.CompareTo("lSubmittedShipDate") == 0)
                    return lSubmittedShipDate;
            

                if (sName.CompareTo("ITimeModified") == 0)
                    return ITimeModified;
            
            
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Recomputes every tick field from its string twin in one pass, overwriting any value set
        /// through SetInt64Value. DueDate has no tick field and is not converted. Call this after
        /// the string dates are loaded and before reading the long fields or the *Calc methods.
        /// </summary>
        public override void ConvertDates()
        {
            lShipDate = LQDate.GetInt64TicksFromDateTime(ShipDate);
            lDate = LQDate.GetInt64TicksFromDateTime(Date);
            lConfirmationDate = LQDate.GetInt64TicksFromDateTime(ConfirmationDate);
            lSubmittedShipDate = LQDate.GetInt64TicksFromDateTime(SubmittedShipDate);
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        /// <summary>
        /// Reads lShipDate rather than ShipDate, so the text comes from the ticks. Before
        /// ConvertDates it reflects the default 0 or whatever SetInt64Value stored. The next three
        /// methods work the same way for their own tick fields.
        /// </summary>
        public string ShipDateCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lShipDate);
        }

        public string SubmittedShipDateCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lSubmittedShipDate);
        }

        public string ConfirmationDateCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lConfirmationDate);
        }

        public string DateCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lDate);
        }

        /// <summary>
        /// Built from ITimeModified, the tick twin of TimeModified.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        /// <summary>
        /// String dates below are paired with long tick properties (ShipDate with lShipDate, Date
        /// with lDate and so on). ConvertDates and the *Calc methods move values between the two
        /// forms.
        /// </summary>
        public string SalesRepId { get; set; }
        public string CustomerId { get; set; }
        public string RadiusOrderNumber { get; set; }
        public string PONumber { get; set; }
        public string RepNotes { get; set; }
        /// <summary>
        /// Stored as the enum but registered and exchanged as "int" through the Int32 accessors.
        /// </summary>
        public SalesOrderBase.OrderStatus Status { get; set; }
        public string ReferenceNumber { get; set; }
        public string ShipDate { get; set; }
        public long lShipDate { get; set; }
        public string ShipMethodId { get; set; }
        public string Memo { get; set; }
        public string Date { get; set; }
        public long lDate { get; set; }
        public string ConfirmationDate { get; set; }
        public long lConfirmationDate { get; set; }
        public string SubmittedShipDate { get; set; }
        public long lSubmittedShipDate { get; set; }
        public string SubmittedShipMethodId { get; set; }
        public string Identifier { get; set; }
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }          
        public int Stage { get; set; }
        public int OrdType { get; set; }
        public int IsFullyInvoiced { get; set; }
        public int IsManuallyClosed { get; set; }
        public int ItemCount { get; set; }
        public int TransactionCount { get; set; }
        public string ItemAggregate { get; set; }
        public string CustomerTaxCode { get; set; }
        public string CustomerTaxCodeId { get; set; }
        public string DueDate { get; set; }
        public string FOB { get; set; }
        public string Message { get; set; }
        public string MessageId { get; set; }
        public string TaxItem { get; set; }
        public string TaxItemId { get; set; }
        public string TermsId { get; set; }
        public string TransactionAggregate { get; set; }
        public string ShippingAddress { get; set; }
        public string BillingAddress { get; set; }
        public double Subtotal { get; set; }
        public double Tax { get; set; }
        public double TaxPercent { get; set; }
        public double TotalAmount { get; set; }
        public double ItemQuantity { get; set; }
        public string ShippingAddressId { get; set; }

        [Ignore]
        public List<Type> Children { get; set; }

        /// <summary>
        /// A computed property that is always true. [Ignore] keeps it, like Children, out of the
        /// table mapping, and it has no setter and no AddField entry.
        /// </summary>
        [Ignore]
        public bool IsPut => true;
        public string Remark { get; set; }

        /// <summary>
        /// Copies identity, reference, status, date and ship-method fields, plus Stage, OrdType and
        /// Remark, onto item. Every other target field keeps its own value. item must already
        /// exist, because a null item throws at the first assignment.
        /// </summary>
        public void CopyOrderItem(ref SalesOrder item)
        {
            // ID comes from the base class and is copied too, so the target takes this order's
            // identity.
            item.ID = ID;
            item.CustomerId = CustomerId;
            item.SalesRepId = SalesRepId;
            item.RadiusOrderNumber = RadiusOrderNumber;
            item.PONumber = PONumber;
            item.RepNotes = RepNotes;
            item.Status = Status;
            item.ReferenceNumber = ReferenceNumber;
            // Both the string and the tick form of each date are copied. The copy's pairs are
            // therefore exactly as consistent as this order's, with no ConvertDates call needed.
            item.ShipDate = ShipDate;
            item.lShipDate = lShipDate;
            item.ShipMethodId = ShipMethodId;
            item.Memo = Memo;
            item.Date = Date;
            item.lDate = lDate;
            item.ConfirmationDate = ConfirmationDate;
            item.lConfirmationDate = lConfirmationDate;
            item.SubmittedShipDate = SubmittedShipDate;
            item.lSubmittedShipDate = lSubmittedShipDate;
            item.SubmittedShipMethodId = SubmittedShipMethodId;
            item.Identifier = Identifier;
            item.SyncPending = SyncPending;
            item.TimeModified = TimeModified;
            item.ITimeModified = ITimeModified;
            // The list ends here. IsDeleted, IsFullyInvoiced, IsManuallyClosed, the count and
            // aggregate fields, the tax, terms, message and address fields, DueDate, FOB and the
            // money fields are not copied.
            item.Stage = Stage;
            item.OrdType = OrdType;
            item.Remark = Remark;
        }
    }


}
