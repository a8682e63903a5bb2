/*
 * Models one invoice line as a row kept in a SQLite table and read or written by column name
 * through the GenericItem base. The constructor sets the table names, gives each property a
 * starting value and registers the columns with AddField under a name and a type tag. The typed
 * Set and Get overrides map a column name to its property, so generic code can move values without
 * knowing this class; names not listed fall through to the base. ConvertDates derives the tick
 * columns from date strings, and UpdatedCalc and TxnDateCalc turn ticks back into strings.
 */
using BelraTro.Helpers;
using SQLite;
using System;
using System.ComponentModel.DataAnnotations.Schema;

#nullable enable

namespace BelraTro.Models
{
    public class InvoiceLineItem : GenericItem
    {
        /// <summary>
        /// Table names come first because m_sRadiusSyncTableName copies m_sAPITableName at the
        /// moment it is assigned; that line must stay after the API name is set, or it would copy
        /// whatever value the base left. Strings start empty and numbers at zero, so a fresh item
        /// read through GetStringValue gives "" rather than null.
        /// </summary>
        public InvoiceLineItem() : base()
        {
            m_sTableName = "InvoiceLineItem";
            m_sAPITableName = "InvoiceLineItem";
            m_sHumanReadableName = "Invoice Line Item";
            m_sHumanReadablePluralName = "Invoice Line Items";
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            // Initialize all properties with default values
            InvoiceId = "";
            ItemId = "";
            OverrideUOMSetId = "";
            Quantity = 0;
            SalesOrderQuantity = 0;
            Rate = 0;
            Amount = 0;
            PriceLevelId = "";
            InventoryCode = 0;
            DiscountCode = 0;
            DiscountValue = 0;
            ReferenceItemId = "";
            Date = "";
            IDate = 0L;
            LineNumber = 0;
            RadiusLineNumber = 0;
            Identifier = "";
            SyncPending = 0;
            TimeModified = "";
            ITimeModified = 0L;
            IsDeleted = 0;
            InventorySiteId = "";
            InventorySiteIdentifier = "";
            InventorySite = "";
            InventorySiteLocationId = "";
            OptionForPriceRuleConflict = "";
            Other1 = "";
            Other2 = "";
            SerialNumber = "";
            LotNumber = "";
            SalesTaxCode = "";
            SalesTaxCodeId = "";
            Desc = "";
            TimeCreated = "";
            ServiceDate = "";
            RatePercent = 0;
            UnitOfMeasureId = "";

            // Each column is registered with a type tag, and in this class a name reaches its
            // property only through the Set/Get overload of that type, so a tag and its override
            // must agree; for example "Quantity" is tagged "double" and is handled in
            // SetDoubleValue and GetDoubleValue.
            AddField("InvoiceId", "string");
            AddField("ItemId", "string");
            AddField("OverrideUOMSetId", "string");
            AddField("Quantity", "double");
            AddField("SalesOrderQuantity", "double");
            AddField("Rate", "double");
            AddField("Amount", "double");
            AddField("PriceLevelId", "string");
            AddField("InventoryCode", "int");
            AddField("DiscountCode", "int");
            AddField("DiscountValue", "double");
            AddField("ReferenceItemId", "string");
            AddField("Date", "string");
            AddField("IDate", "long");
            AddField("LineNumber", "int");
            AddField("RadiusLineNumber", "int");
            AddField("Identifier", "string");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("InventorySiteId", "string");
            AddField("InventorySiteIdentifier", "string");
            AddField("InventorySite", "string");
            AddField("InventorySiteLocationId", "string");
            AddField("OptionForPriceRuleConflict", "string");
            AddField("Other1", "string");
            AddField("Other2", "string");
            AddField("SerialNumber", "string");
            // The registered key is "LotNumber " with a trailing space, and SetStringValue and
            // GetStringValue test that same spaced string, so the three must change together; a
            // lookup with plain "LotNumber" is not matched in this class and goes only to the
            // base. The same holds for "SalesTaxCodeId " and "UnitOfMeasureId " below.
            AddField("LotNumber ", "string");
            AddField("SalesTaxCode", "string");
            AddField("SalesTaxCodeId ", "string");
            AddField("Desc", "string");
            AddField("TimeCreated", "string");
            AddField("ServiceDate", "string");
            // ITimeCreated and IServiceDate are registered but not assigned above; as long
            // properties they start at 0, and ConvertDates does not fill them.
            AddField("ITimeCreated", "long");
            AddField("IServiceDate", "long");
            AddField("UnitOfMeasureId ", "string");
            AddField("RatePercent", "double");




        }
        /// <summary>
        /// Each name test is its own if with no return, so after a match the property is set and
        /// the call still reaches base.SetInt32Value, which sees every name too. sName must not be
        /// null, since CompareTo is called on it.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("InventoryCode") == 0)
            {
                InventoryCode = nValue;
            }
            if (sName.CompareTo("DiscountCode") == 0)
            {
                DiscountCode = nValue;
            }

            if (sName.CompareTo("LineNumber") == 0)
            {
                LineNumber = nValue;
            }
            if (sName.CompareTo("RadiusLineNumber")== 0)
            {
                RadiusLineNumber = nValue;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }
            base.SetInt32Value(sName, nValue);
        }
        /// <summary>
        /// Follows the same pattern as SetInt32Value: SetDoubleValue("Rate", 12.5) sets Rate to
        /// 12.5 and then forwards ("Rate", 12.5) to the base, while a name that matches nothing
        /// here, such as "Quantity2", changes only what the base handles.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            if (sName.CompareTo("Quantity") == 0)
            {
                Quantity = dbValue;
            }
            if (sName.CompareTo("SalesOrderQuantity") == 0)
            {
                SalesOrderQuantity = dbValue;
            }
            if (sName.CompareTo("Rate") == 0)
            {
                Rate = dbValue;
            }
            if (sName.CompareTo("Amount") == 0) 
            {
                Amount = dbValue;
            }
            if (sName.CompareTo("DiscountValue") == 0)
            {
                DiscountValue = dbValue;
            }
            if (sName.CompareTo("RatePercent") == 0) 
            {
                RatePercent = dbValue;
            }
            base.SetDoubleValue(sName, dbValue);
        }
        /// <summary>
        /// Returns on the first matching name, so the base is asked only for names not listed here;
        /// GetDoubleValue("Amount") returns Amount without calling the base.
        /// </summary>
        public override double GetDoubleValue(string sName)
        {
            if (sName.CompareTo("Quantity") == 0)
            {
                return Quantity;
            }
            if (sName.CompareTo("SalesOrderQuantity") == 0)
            {
                return SalesOrderQuantity;
            }
            if (sName.CompareTo("Rate") == 0)
            {
                return Rate;
            }
            if (sName.CompareTo("Amount") == 0)
            {
                return Amount;
            }
            if (sName.CompareTo("DiscountValue") == 0)
            {
                return DiscountValue;
            }
            if (sName.CompareTo("RatePercent") == 0)
            {
                return RatePercent;
            }
            return base.GetDoubleValue(sName);
        }
        /// <summary>
        /// Reads the same six int names that SetInt32Value writes; a name added to one method must
        /// be added to the other, or a value written by name could not be read back by name from
        /// this class.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("InventoryCode") == 0)
            {
                return InventoryCode;
            }
            if (sName.CompareTo("DiscountCode") == 0)
            {
                return DiscountCode;
            }

            if (sName.CompareTo("LineNumber") == 0)
            {
                return LineNumber;
            }
            if (sName.CompareTo("RadiusLineNumber") == 0)
            {
                return RadiusLineNumber;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                return SyncPending;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }
            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// Tests every string key in turn; the keys are distinct, so at most one property changes,
        /// and the call then goes to the base as well. A null sValue is stored as given, which the
        /// string? properties allow.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("PriceLevelId") == 0)
            {
                PriceLevelId = sValue;
            }

            if (sName.CompareTo("InvoiceId") == 0)
            {
                InvoiceId = sValue;
            }
            if (sName.CompareTo("ItemId") == 0)
            {
                ItemId = sValue;
            }
            if (sName.CompareTo("OverrideUOMSetId") == 0)
            {
                OverrideUOMSetId = sValue;
            }
            if (sName.CompareTo("ReferenceItemId") == 0)
            {
                ReferenceItemId = sValue;
            }
            if (sName.CompareTo("Date") == 0)
            {
                Date = sValue;
            }
            if (sName.CompareTo("Identifier") == 0) 
            {
                Identifier = sValue;
            }

            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            if (sName.CompareTo("InventorySiteId") == 0)
            {
                InventorySiteId = sValue;
            }
            if (sName.CompareTo("InventorySiteIdentifier") == 0) 
            {
                InventorySiteIdentifier = sValue;
            }
            // CompareTo compares whole strings, not prefixes, so "InventorySiteId" and
            // "InventorySiteIdentifier" do not also match "InventorySite".
            if (sName.CompareTo("InventorySite") == 0)
            {
                InventorySite = sValue;
            }
            if (sName.CompareTo("InventorySiteLocationId") == 0)
            {
                InventorySiteLocationId = sValue;
            }
            if (sName.CompareTo("OptionForPriceRuleConflict") == 0)
            {
                OptionForPriceRuleConflict = sValue;
            }
            if (sName.CompareTo("Other1") == 0) 
            {
                Other1 = sValue;
            }
            if (sName.CompareTo("Other2") == 0) 
            {
                Other2 = sValue;
            }
            if (sName.CompareTo("SerialNumber") == 0)
            {
                SerialNumber = sValue;
            }
            if (sName.CompareTo("LotNumber ") == 0) 
            {
                LotNumber = sValue;
            }
            if (sName.CompareTo("SalesTaxCode") == 0)
            {
                SalesTaxCode = sValue;
            }
            if (sName.CompareTo("SalesTaxCodeId ") == 0) 
            { 
                SalesTaxCodeId = sValue;
            }
            if (sName.CompareTo("Desc") == 0) 
            {
                Desc = sValue;
            }
            if (sName.CompareTo("TimeCreated") == 0) 
            {
                TimeCreated = sValue;
            }
            if (sName.CompareTo("ServiceDate") == 0)
            {
                ServiceDate = sValue;
            }
            if (sName.CompareTo("UnitOfMeasureId ") == 0) 
            {
                UnitOfMeasureId = sValue;
            }
            base.SetStringValue(sName, sValue);
        }
        /// <summary>
        /// Returns the property for the first matching key and otherwise asks the base. If null was
        /// stored through SetStringValue, null comes back even though the return type is string.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("PriceLevelId") == 0)
            {
                return PriceLevelId;
            }


            if (sName.CompareTo("InvoiceId") == 0)
            {
                return InvoiceId;
            }
            if (sName.CompareTo("ItemId") == 0)
            {
                return ItemId;
            }
            if (sName.CompareTo("OverrideUOMSetId") == 0)
            {
                return OverrideUOMSetId;
            }
            if (sName.CompareTo("ReferenceItemId") == 0)
            {
                return ReferenceItemId;
            }
            if (sName.CompareTo("Date") == 0)
            {
                return Date;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
            }

            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }
            if (sName.CompareTo("InventorySiteId") == 0)
            {
                return InventorySiteId;
            }
            if (sName.CompareTo("InventorySiteIdentifier") == 0)
            {
                return InventorySiteIdentifier;
            }
            if (sName.CompareTo("InventorySite") == 0)
            {
                return InventorySite;
            }
            if (sName.CompareTo("InventorySiteLocationId") == 0)
            {
                return InventorySiteLocationId;
            }
            if (sName.CompareTo("OptionForPriceRuleConflict") == 0)
            {
                return OptionForPriceRuleConflict;
            }
            if (sName.CompareTo("Other1") == 0)
            {
                return Other1;
            }
            if (sName.CompareTo("Other2") == 0)
            {
                return Other2;
            }
            if (sName.CompareTo("SerialNumber") == 0)
            {
                return SerialNumber;
            }
            if (sName.CompareTo("LotNumber ") == 0)
            {
                return LotNumber;
            }
            if (sName.CompareTo("SalesTaxCode") == 0)
            {
                return SalesTaxCode;
            }
            if (sName.CompareTo("SalesTaxCodeId ") == 0)
            {
                return SalesTaxCodeId;
            }
            if (sName.CompareTo("Desc") == 0)
            {
                return Desc;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                return TimeCreated;
            }
            if (sName.CompareTo("ServiceDate") == 0)
            {
                return ServiceDate;
            }
            if (sName.CompareTo("UnitOfMeasureId ") == 0)
            {
                return UnitOfMeasureId;
            }
            return base.GetStringValue(sName);
        }
        /// <summary>
        /// Handles the four tick columns; like the other setters it sets the matching property and
        /// then always forwards the call to the base.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("IDate") == 0)
            {
                IDate = lValue;
            }
            if ((sName.CompareTo("ITimeModified") == 0))
            {
                ITimeModified = lValue;
            }
            if ((sName.CompareTo("ITimeCreated") == 0)) 
            {
                ITimeCreated = lValue;
            }
            if ((sName.CompareTo("IServiceDate") == 0)) { 
                IServiceDate = lValue;
            }
            base.SetInt64Value(sName, lValue);
        }
        /// <summary>
        /// Returns the matching tick property, or the base's answer for any other name.
        /// </summary>
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("IDate") == 0)
            {
                return IDate;
            }
            if ((sName.CompareTo("ITimeModified") == 0))
            {
                return ITimeModified;
            }
            if ((sName.CompareTo("ITimeCreated") == 0)) 
            { 
                return ITimeCreated; 
            }
            if ((sName.CompareTo("IServiceDate") == 0))
            {
                return IServiceDate;
            }
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Recomputes IDate from Date and ITimeModified from TimeModified through LQDate,
        /// overwriting any ticks set earlier; it must run after the strings are set, or the tick
        /// columns keep their old values. TimeCreated and ServiceDate are not converted here, so
        /// ITimeCreated and IServiceDate keep whatever SetInt64Value last gave them.
        /// </summary>
        public override void ConvertDates()
        {
            IDate = LQDate.GetInt64TicksFromDateTime(Date);
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }


        /// <summary>
        /// Converts ITimeModified back to a string through LQDate; it reads the tick column, not
        /// TimeModified, so the result follows the last ConvertDates or SetInt64Value call.
        /// </summary>
        public string UpdatedCalc()
        {
            string sValue = LQDate.GetStringFromInt64DateTicks(ITimeModified);
            return sValue;
        }
        /// <summary>
        /// Converts the IDate ticks back to a string through LQDate, in the same way UpdatedCalc
        /// does for ITimeModified.
        /// </summary>
        public string TxnDateCalc()
        {
            string sValue = LQDate.GetStringFromInt64DateTicks(IDate);
            return sValue;
        }





        /// <summary>
        /// The DataAnnotations ForeignKey attribute here names InvoiceId itself; the Invoice object
        /// for the line is held separately in ParentModel, which is not stored.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("InvoiceId")]
        public string? InvoiceId { get; set; }

        public string? ItemId { get; set; }

        public string? OverrideUOMSetId { get; set; }

        public double Quantity { get; set; }

        public double SalesOrderQuantity { get; set; }

        public double Rate { get; set; }

        public double Amount { get; set; }

        public string? PriceLevelId { get; set; }

        public int InventoryCode { get; set; }

        public int DiscountCode { get; set; }

        public double DiscountValue { get; set; }

        public string? ReferenceItemId { get; set; }

        public string? Date { get; set; }

        public long IDate { get; set; }

        public int LineNumber { get; set; }

        public int RadiusLineNumber { get; set; }

        public string? Identifier { get; set; }

        public int SyncPending { get; set; }

        public string? TimeModified { get; set; }

        public long ITimeModified { get; set; }

        public int IsDeleted { get; set; }

        public string? InventorySiteId { get; set; }

        public string? InventorySiteIdentifier { get; set; }

        public string? InventorySite { get; set; }

        public string? InventorySiteLocationId { get; set; }

        public string? OptionForPriceRuleConflict { get; set; }

        public string? Other1 { get; set; }

        public string? Other2 { get; set; }

        public string? SerialNumber { get; set; }

        public string? LotNumber { get; set; }

        public string? SalesTaxCode { get; set; }

        public string? SalesTaxCodeId { get; set; }

        public string? Desc { get; set; }

        public string? TimeCreated { get; set; }

        public long ITimeCreated { get; set; }

        public string? ServiceDate { get; set; }

        public long IServiceDate { get; set; }

        public double RatePercent { get; set; }

        /// <summary>
        /// SQLite.Ignore keeps this reference out of the table, so it is neither saved nor loaded
        /// with the row; it is null after construction until code assigns it.
        /// </summary>
        [SQLite.Ignore]
        public Invoice? ParentModel { get; set; }

        /// <summary>
        /// A read-only flag that returns true for every line item; Ignore keeps it out of the
        /// table.
        /// </summary>
        [SQLite.Ignore]
        public bool IsPut
        {
            get
            {
                return true;
            }
        }

        public string? UnitOfMeasureId { get; set; }   

    }
}
