/*
 * Holds a vendor record as a GenericItem subclass. The constructor sets the table names, gives
 * every registered field an empty or zero default and registers each column with its type via
 * AddField; the typed Get and Set overrides then map those column names onto the properties by
 * string comparison, passing any other name to the base class. TimeModified is kept both as a
 * string and as the long ITimeModified, which ConvertDates recomputes from the string, so
 * ConvertDates must run after the string changes for the long copy to stay in step.
 */
using System;
using BelraTro.Helpers;


namespace BelraTro.Models
{
    public class Vendor : GenericItem
    {
        /// <summary>
        /// Handled by the string accessors but neither given a default nor passed to AddField, so
        /// it stays null on a new instance until SetStringValue or the setter assigns it.
        /// </summary>
        public string Identifier { get; set; }

        public string Name { get; set; }

        public string Salutation { get; set; }

        public string FirstName { get; set; }

        public string MiddleInitial { get; set; }

        public string LastName { get; set; }

        public string JobTitle { get; set; }

        public string Company { get; set; }

        public string Contact { get; set; }


        public string AccountNumber { get; set; }

        /// <summary>
        /// This flag, like IsDeleted and IsActive, is a plain int that starts at 0 and takes any
        /// int passed to SetInt32Value; nothing here limits it to 0 or 1.
        /// </summary>
        public int IsTaxAgency { get; set; }

        public string TypeId { get; set; }

        /// <summary>
        /// Registered as int, as is Balance, so both are read and written through the Int32
        /// accessors and never through the double ones.
        /// </summary>
        public int CreditLimit { get; set; }

        public string VendorTaxIdent { get; set; }

        public string AlternateContact { get; set; }

        public string Phone { get; set; }

        public string Fax { get; set; }

        public string AlternatePhone { get; set; }

        public string Email { get; set; }

        public string Cc { get; set; }

        public string Notes { get; set; }

        public string BillingAddress { get; set; }

        public string BillingNote { get; set; }

        public string ShippingAddress { get; set; }

        public string ShippingCity { get; set; }

        public string ShippingState { get; set; }

        public string ShippingPostalCode { get; set; }

        public string ShippingCountry { get; set; }

        public string ShippingNote { get; set; }

        public int Balance { get; set; }


        public int IsDeleted { get; set; }

        public int IsActive { get; set; }

        /// <summary>
        /// Both timestamps are plain strings; the only place this class reads one is ConvertDates,
        /// which uses TimeModified.
        /// </summary>
        public string TimeCreated { get; set; }

        public string TimeModified { get; set; }

        public int SyncPending { get; set; }

        /// <summary>
        /// Long copy of TimeModified, filled by ConvertDates or by SetInt64Value, and the only
        /// column this record registers as long.
        /// </summary>
        public Int64 ITimeModified { get; set; }
        /// <summary>
        /// Defaults every registered field to an empty string or 0 so none starts null; the type
        /// string given to each AddField call must agree with the typed accessor that handles that
        /// name.
        /// </summary>
        public Vendor()
        {
            m_sTableName = "Vendor";
            m_sAPITableName = "Vendor";
            m_sHumanReadableName = "Vendor";
            m_sHumanReadablePluralName = "Vendors";

            // Copied from the API name, so it must follow that assignment.
            m_sRadiusSyncTableName = m_sAPITableName;
            // Sets m_isCustomfieldTable to false for the base class to read.
            m_isCustomfieldTable = false;

            Name = string.Empty;
            Salutation = string.Empty;
            FirstName = string.Empty;
            MiddleInitial = string.Empty;
            LastName = string.Empty;
            JobTitle = string.Empty;
            Company = string.Empty;
            Contact = string.Empty;
            AccountNumber = string.Empty;
            IsTaxAgency = 0;
            TypeId = string.Empty;
            CreditLimit = 0;
            VendorTaxIdent = string.Empty;
            AlternateContact = string.Empty;
            Phone = string.Empty;
            Fax = string.Empty;
            AlternatePhone = string.Empty;
            Email = string.Empty;
            Cc = string.Empty;
            Notes = string.Empty;
            BillingAddress = string.Empty;
            BillingNote = string.Empty;
            ShippingAddress = string.Empty;
            ShippingCity = string.Empty;
            ShippingState = string.Empty;
            ShippingPostalCode = string.Empty;
            ShippingCountry = string.Empty;
            ShippingNote = string.Empty;
            Balance = 0;
            IsDeleted = 0;
            IsActive = 0;
            TimeModified = "";
            ITimeModified = 0;
            TimeCreated = string.Empty;
            SyncPending = 0;

            // Each name here must match a case in the overrides of the same type exactly, since
            // CompareTo is case-sensitive; a mismatch would send reads and writes of that name to
            // the base class instead.
            AddField("Name", "string");
            AddField("Salutation", "string");
            AddField("FirstName", "string");
            AddField("MiddleInitial", "string");
            AddField("LastName", "string");
            AddField("JobTitle", "string");
            AddField("Company", "string");
            AddField("Contact", "string");
            AddField("AccountNumber", "string");
            AddField("IsTaxAgency", "int");
            AddField("TypeId", "string");
            AddField("CreditLimit", "int");
            AddField("VendorTaxIdent", "string");
            AddField("AlternateContact", "string");
            AddField("Phone", "string");
            AddField("Fax", "string");
            AddField("AlternatePhone", "string");
            AddField("Email", "string");
            AddField("Cc", "string");
            AddField("Notes", "string");
            AddField("BillingAddress", "string");
            AddField("BillingNote", "string");
            AddField("ShippingAddress", "string");
            AddField("ShippingCity", "string");
            AddField("ShippingState", "string");
            AddField("ShippingPostalCode", "string");
            AddField("ShippingCountry", "string");
            AddField("ShippingNote", "string");
            AddField("Balance", "int");
            AddField("IsDeleted", "int");
            AddField("IsActive", "int");
            AddField("TimeCreated", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("SyncPending", "int");

        }


        /// <summary>
        /// Checks run one after another with no early exit; only one can match because the names
        /// differ, and the base class is always called afterwards with the same name and value.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("CreditLimit") == 0)
                CreditLimit = nValue;
            if (sName.CompareTo("IsTaxAgency") == 0)
                IsTaxAgency = nValue;
            if (sName.CompareTo("Balance") == 0)
                Balance = nValue;
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;
            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;
            if (sName.CompareTo("IsActive") == 0)
                IsActive = nValue;

            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// ITimeModified is the only long name caught here; every name, including this one, is also
        /// passed on to the base class.
        /// </summary>
        public override void SetInt64Value(string sName, Int64 lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                ITimeModified = lValue;
            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// Covers Identifier as well as every registered string column; for example
        /// SetStringValue("Phone", "x") sets Phone to "x" and then passes the same pair to the base
        /// class.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("Identifier") == 0)
                Identifier = sValue;
            if (sName.CompareTo("Name") == 0)
                Name = sValue;
            if (sName.CompareTo("Salutation") == 0)
                Salutation = sValue;
            if (sName.CompareTo("FirstName") == 0)
                FirstName = sValue;
            if (sName.CompareTo("MiddleInitial") == 0)
                MiddleInitial = sValue;
            if (sName.CompareTo("LastName") == 0)
                LastName = sValue;
            if (sName.CompareTo("JobTitle") == 0)
                JobTitle = sValue;
            if (sName.CompareTo("Company") == 0)
                Company = sValue;
            if (sName.CompareTo("Contact") == 0)
                Contact = sValue;
            if (sName.CompareTo("AccountNumber") == 0)
                AccountNumber = sValue;
            if (sName.CompareTo("TypeId") == 0)
                TypeId = sValue;
            if (sName.CompareTo("VendorTaxIdent") == 0)
                VendorTaxIdent = sValue;
            if (sName.CompareTo("AlternateContact") == 0)
                AlternateContact = sValue;
            if (sName.CompareTo("Phone") == 0)
                Phone = sValue;
            if (sName.CompareTo("Fax") == 0)
                Fax = sValue;
            if (sName.CompareTo("AlternatePhone") == 0)
                AlternatePhone = sValue;
            if (sName.CompareTo("Email") == 0)
                Email = sValue;
            if (sName.CompareTo("Cc") == 0)
                Cc = sValue;
            if (sName.CompareTo("Notes") == 0)
                Notes = sValue;
            if (sName.CompareTo("BillingAddress") == 0)
                BillingAddress = sValue;
            if (sName.CompareTo("BillingNote") == 0)
                BillingNote = sValue;
            if (sName.CompareTo("ShippingAddress") == 0)
                ShippingAddress = sValue;
            if (sName.CompareTo("ShippingCity") == 0)
                ShippingCity = sValue;
            if (sName.CompareTo("ShippingState") == 0)
                ShippingState = sValue;
            if (sName.CompareTo("ShippingPostalCode") == 0)
                ShippingPostalCode = sValue;
            if (sName.CompareTo("ShippingCountry") == 0)
                ShippingCountry = sValue;
            if (sName.CompareTo("ShippingNote") == 0)
                ShippingNote = sValue;
            if (sName.CompareTo("TimeCreated") == 0)
                TimeCreated = sValue;
            if (sName.CompareTo("TimeModified") == 0)
                TimeModified = sValue;

            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns on the first match in the same order as the setter; a name not listed, such as a
        /// misspelled column, falls through to base.GetStringValue.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Identifier") == 0)
                return Identifier;
            if (sName.CompareTo("Name") == 0)
                return Name;
            if (sName.CompareTo("Salutation") == 0)
                return Salutation;
            if (sName.CompareTo("FirstName") == 0)
                return FirstName;
            if (sName.CompareTo("MiddleInitial") == 0)
                return MiddleInitial;
            if (sName.CompareTo("LastName") == 0)
                return LastName;
            if (sName.CompareTo("JobTitle") == 0)
                return JobTitle;
            if (sName.CompareTo("Company") == 0)
                return Company;
            if (sName.CompareTo("Contact") == 0)
                return Contact;
            if (sName.CompareTo("AccountNumber") == 0)
                return AccountNumber;
            if (sName.CompareTo("TypeId") == 0)
                return TypeId;
            if (sName.CompareTo("VendorTaxIdent") == 0)
                return VendorTaxIdent;
            if (sName.CompareTo("AlternateContact") == 0)
                return AlternateContact;
            if (sName.CompareTo("Phone") == 0)
                return Phone;
            if (sName.CompareTo("Fax") == 0)
                return Fax;
            if (sName.CompareTo("AlternatePhone") == 0)
                return AlternatePhone;
            if (sName.CompareTo("Email") == 0)
                return Email;
            if (sName.CompareTo("Cc") == 0)
                return Cc;
            if (sName.CompareTo("Notes") == 0)
                return Notes;
            if (sName.CompareTo("BillingAddress") == 0)
                return BillingAddress;
            if (sName.CompareTo("BillingNote") == 0)
                return BillingNote;
            if (sName.CompareTo("ShippingAddress") == 0)
                return ShippingAddress;
            if (sName.CompareTo("ShippingCity") == 0)
                return ShippingCity;
            if (sName.CompareTo("ShippingState") == 0)
                return ShippingState;
            if (sName.CompareTo("ShippingPostalCode") == 0)
                return ShippingPostalCode;
            if (sName.CompareTo("ShippingCountry") == 0)
                return ShippingCountry;
            if (sName.CompareTo("ShippingNote") == 0)
                return ShippingNote;
            if (sName.CompareTo("TimeCreated") == 0)
                return TimeCreated;
            if (sName.CompareTo("TimeModified") == 0)
                return TimeModified;
            return base.GetStringValue(sName);
        }

        /// <summary>
        /// Mirrors SetInt32Value for the same six int columns; unmatched names go to the base
        /// class.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("CreditLimit") == 0)
                return CreditLimit;
            if (sName.CompareTo("IsTaxAgency") == 0)
                return IsTaxAgency;
            if (sName.CompareTo("Balance") == 0)
                return Balance;
            if (sName.CompareTo("SyncPending") == 0)
                return SyncPending;
            if (sName.CompareTo("IsDeleted") == 0)
                return IsDeleted;
            if (sName.CompareTo("IsActive") == 0)
                return IsActive;
            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// Only ITimeModified is answered here; any other long name is resolved by the base class.
        /// </summary>
        public override Int64 GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
                return ITimeModified;
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Derives ITimeModified from the TimeModified string through LQDate, overwriting any value
        /// set earlier through SetInt64Value, so calling it after loading a long value replaces
        /// that value with one computed from the string.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }
    }
}
