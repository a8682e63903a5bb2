/*
 * Holds the local data models for customers, for two kinds of customer-linked rows, and a flat
 * customer shape with no base class. Each of the three GenericItem subclasses sets its table and
 * display names in its constructor, registers every stored column with AddField by name and type
 * string, and overrides typed Set and Get accessors keyed by that same column name. A setter
 * copies a matching value into its property and then always passes the same pair on to the base
 * class. A getter returns the first matching property and falls back to the base for any other
 * name. ConvertDates and UpdatedCalc move the modification time between its string form and a long
 * tick count through LQDate.
 */
using System;
using System.Collections.Generic;
using BelraTro.Helpers;
using SQLite;
using System.Net.Http;
using Newtonsoft.Json;
using System.Linq.Expressions;
using System.ComponentModel.DataAnnotations.Schema;
using BelraTro;

namespace BelraTro.Models
{
    /// <summary>
    /// Every name given to AddField here has a branch in the typed accessor pair that matches its
    /// type string: "string" in Set/GetStringValue, "int" in the Int32 pair, "long" in the Int64
    /// pair and "double" in the Double pair. A new column therefore needs four edits: the property,
    /// the AddField call, a setter branch and a getter branch.
    /// </summary>
    public class Customer : GenericItem
    {
        /// <summary>
        /// Sets the table identifiers held by GenericItem, gives the string properties an empty
        /// value and the numbers zero, then registers the columns. TimeCreated is the one
        /// registered string that is not assigned here, so it stays null until
        /// SetStringValue("TimeCreated", ...) runs. Stage and ITimeCreated are not assigned either
        /// and start at the type default of 0.
        /// </summary>
        public Customer()
        {
            m_sTableName = "Customer";
            m_sAPITableName = "Customer";
            m_sHumanReadableName = "Customer";
            m_sHumanReadablePluralName = "Customers";
            // The sync table name is copied from the API name at this point, so the two match
            // unless one is reassigned later.
            m_sRadiusSyncTableName = m_sAPITableName;
            // The flag is false here and in both other GenericItem subclasses below.
            m_isCustomfieldTable = false;
            
            // Empty strings rather than null mean GetStringValue returns "" for these names on a
            // fresh instance.
            AccountNumber = "";
            BillingAddress = "";
            BillingCity = "";
            BillingCountry = "";
            BillingLine1 = "";
            BillingLine2 = "";
            BillingLine3 = "";
            BillingLine4 = "";
            BillingLine5 = "";
            BillingState = "";
            BillingPostalCode = "";
            PreferredPaymentMethodId = "";
            Contact = "";
            Email = "";
            Fax = "";
            Identifier = "";
            IsDeleted = 0;
            Name = "";
            Notes = "";
            Phone = "";
            PriceLevelId = "";
            ShippingAddress = "";
            ShippingAggregate = "";
            ShippingCity = "";
            ShippingCountry = "";
            ShippingLine1 = "";
            ShippingLine2 = "";
            ShippingLine3 = "";
            ShippingLine4 = "";
            ShippingLine5 = "";
            ShippingPostalCode = "";
            ShippingState = "";
            TaxCodeId = "";
            TermsId = "";
            TimeModified = "";
            ITimeModified = 0;
            IsActive = 0;
            ParentId = "";
            TaxItemId = "";
            SalesRepId = "";
            FullName = "";
            TypeId = "";
            Company = "";
            SyncPending = 0;
            DefaultShipToId = "";
            CreditLimit = 0;
            StopTime = "";
            PriceLevel = "";

            // The type strings used are "string", "int", "long" and "double". Each matches the C#
            // type of the property with the same name, and with it the typed Set/Get pair that
            // reads and writes that property.
            AddField("AccountNumber", "string");
            AddField("BillingAddress", "string");
            AddField("BillingCity", "string");
            AddField("BillingCountry", "string");
            AddField("BillingLine1", "string");
            AddField("BillingLine2", "string");
            AddField("BillingLine3", "string");
            AddField("BillingLine4", "string");
            AddField("BillingLine5", "string");
            AddField("BillingState", "string");
            AddField("BillingPostalCode", "string");
            AddField("PreferredPaymentMethodId", "string");
            AddField("Contact", "string");
            AddField("Email", "string");
            AddField("Fax", "string");
            AddField("Identifier", "string");
            AddField("IsDeleted", "int");
            AddField("Name", "string");
            AddField("Notes", "string");
            AddField("Phone", "string");
            AddField("PriceLevelId", "string");
            AddField("ShippingAddress", "string");
            AddField("ShippingAggregate", "string");
            AddField("ShippingCity", "string");
            AddField("ShippingCountry", "string");
            AddField("ShippingLine1", "string");
            AddField("ShippingLine2", "string");
            AddField("ShippingLine3", "string");
            AddField("ShippingLine4", "string");
            AddField("ShippingLine5", "string");
            AddField("ShippingPostalCode", "string");
            AddField("ShippingState", "string");
            AddField("TaxCodeId", "string");
            AddField("TermsId", "string");
            // TimeCreated is registered here and has a branch in both SetStringValue and
            // GetStringValue.
            AddField("TimeCreated", "string");
            AddField("TimeModified", "string");
            // Both tick columns are longs. ConvertDates derives only ITimeModified from its
            // string, so ITimeCreated changes only through SetInt64Value or a direct property
            // write.
            AddField("ITimeCreated", "long");
            AddField("ITimeModified", "long");
            AddField("IsActive", "int");
            AddField("Stage", "int");
            AddField("ParentId", "string");
            AddField("TaxItemId", "string");
            AddField("SalesRepId", "string");
            AddField("FullName", "string");
            AddField("TypeId", "string");
            AddField("Company", "string");
            AddField("SyncPending", "int");
            AddField("DefaultShipToId", "string");
            // CreditLimit is the only double column, so it is the only name with a branch in
            // SetDoubleValue and GetDoubleValue.
            AddField("CreditLimit", "double");
            AddField("StopTime", "string");
            AddField("PriceLevel", "string");

            
            // The list holds Type objects, not child rows, and a new list is built for each
            // instance. CustomerPriceList, one of the listed types, carries a CustomerId marked as
            // a foreign key.
            Children = new List<Type> { typeof(CustomerPriceList), typeof(CustomerShippingAddress), typeof(CustomerType) };
        }

        /// <summary>
        /// Stores the value only when sName exactly equals "CreditLimit". CompareTo is
        /// culture-aware and case-sensitive, so "creditlimit" does not match and reaches only the
        /// base. sName must not be null, because CompareTo is called on it. The base call runs
        /// whether or not a property was set.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            if (sName.CompareTo("CreditLimit") == 0)
            {
                CreditLimit = dbValue;
            }
            

            // Runs after the local assignment on every call, so the base sees names this class
            // handles as well as names it does not.
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// The four int columns are checked with separate ifs rather than else-if, so every
        /// comparison runs even after a match. This is harmless because the names differ. For
        /// example, SetInt32Value("IsActive", 1) sets IsActive to 1, fails the other three checks,
        /// then calls base.SetInt32Value("IsActive", 1).
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                IsActive = nValue;
            }
            if (sName.CompareTo("Stage") == 0)
            {
                Stage = nValue;
            }

            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// Stores raw tick values directly and does not touch TimeModified. After
        /// SetInt64Value("ITimeModified", n), the string and the tick value can differ until
        /// ConvertDates overwrites ITimeModified from the string.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }
            if (sName.CompareTo("ITimeCreated") == 0)
            {
                ITimeCreated = lValue;
            }

            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// One branch per registered string column. A null sValue is stored as null, replacing the
        /// empty default from the constructor. For example, SetStringValue("BillingCity", "Oslo")
        /// sets BillingCity, fails every later check, and then calls base.SetStringValue with the
        /// same pair. A name Customer does not declare, such as "Status", changes no property here
        /// and reaches only the base.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("AccountNumber") == 0)
            {
                AccountNumber = sValue;
            }
            if (sName.CompareTo("BillingAddress") == 0)
            {
                BillingAddress = sValue;
            }
            if (sName.CompareTo("BillingCity") == 0)
            {
                BillingCity = sValue;
            }
            if (sName.CompareTo("BillingCountry") == 0)
            {
                BillingCountry = sValue;
            }
            if (sName.CompareTo("BillingLine1") == 0)
            {
                BillingLine1 = sValue;
            }
            if (sName.CompareTo("BillingLine2") == 0)
            {
                BillingLine2 = sValue;
            }
            if (sName.CompareTo("BillingLine3") == 0)
            {
                BillingLine3 = sValue;
            }
            if (sName.CompareTo("BillingLine4") == 0)
            {
                BillingLine4 = sValue;
            }
            if (sName.CompareTo("BillingLine5") == 0)
            {
                BillingLine5 = sValue;
            }
            if (sName.CompareTo("BillingState") == 0)
            {
                BillingState = sValue;
            }
            if (sName.CompareTo("BillingPostalCode") == 0)
            {
                BillingPostalCode = sValue;
            }
            if (sName.CompareTo("PreferredPaymentMethodId") == 0)
            {
                PreferredPaymentMethodId = sValue;
            }
            if (sName.CompareTo("Contact") == 0)
            {
                Contact = sValue;
            }
            if (sName.CompareTo("Email") == 0)
            {
                Email = sValue;
            }
            if (sName.CompareTo("Fax") == 0)
            {
                Fax = sValue;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
            }
            
            if (sName.CompareTo("Name") == 0)
            {
                Name = sValue;
            }
            if (sName.CompareTo("Notes") == 0)
            {
                Notes = sValue;
            }
            if (sName.CompareTo("Phone") == 0)
            {
                Phone = sValue;
            }
            if (sName.CompareTo("PriceLevelId") == 0)
            {
                PriceLevelId = sValue;
            }
            if (sName.CompareTo("ShippingAddress") == 0)
            {
                ShippingAddress = sValue;
            }
            if (sName.CompareTo("ShippingAggregate") == 0)
            {
                ShippingAggregate = sValue;
            }
            if (sName.CompareTo("ShippingCity") == 0)
            {
                ShippingCity = sValue;
            }
            if (sName.CompareTo("ShippingCountry") == 0)
            {
                ShippingCountry = sValue;
            }
            if (sName.CompareTo("ShippingLine1") == 0)
            {
                ShippingLine1 = sValue;
            }
            if (sName.CompareTo("ShippingLine2") == 0)
            {
                ShippingLine2 = sValue;
            }
            if (sName.CompareTo("ShippingLine3") == 0)
            {
                ShippingLine3 = sValue;
            }
            if (sName.CompareTo("ShippingLine4") == 0)
            {
                ShippingLine4 = sValue;
            }
            if (sName.CompareTo("ShippingLine5") == 0)
            {
                ShippingLine5 = sValue;
            }
            if (sName.CompareTo("ShippingPostalCode") == 0)
            {
                ShippingPostalCode = sValue;
            }
            if (sName.CompareTo("ShippingState") == 0)
            {
                ShippingState = sValue;
            }
            if (sName.CompareTo("TaxCodeId") == 0)
            {
                TaxCodeId = sValue;
            }
            if (sName.CompareTo("TermsId") == 0)
            {
                TermsId = sValue;
            }
            // Setting the TimeModified string does not refresh ITimeModified. ConvertDates must be
            // called afterwards for the long column to follow.
            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            
            // Sets only the string. No method in this class derives ITimeCreated from it.
            if (sName.CompareTo("TimeCreated") == 0)
            {
                TimeCreated = sValue;
            }
            if (sName.CompareTo("ParentId") == 0)
            {
                ParentId = sValue;
            }
            if (sName.CompareTo("TaxItemId") == 0)
            {
                TaxItemId = sValue;
            }
            if (sName.CompareTo("SalesRepId") == 0)
            {
                SalesRepId = sValue;
            }
            
            if (sName.CompareTo("FullName") == 0)
            {
                FullName = sValue;
            }
            if (sName.CompareTo("TypeId") == 0)
            {
                TypeId = sValue;
            }
            if (sName.CompareTo("Company") == 0)
            {
                Company = sValue;
            }
            
            if (sName.CompareTo("DefaultShipToId") == 0)
            {
                DefaultShipToId = sValue;
            }
            if (sName.CompareTo("StopTime") == 0)
            {
                StopTime = sValue;
            }
            if (sName.CompareTo("PriceLevel") == 0)
            {
                PriceLevel = sValue;
            }

            // Always reached, even after a local match, so the base receives every string
            // assignment made through this method.
            base.SetStringValue(sName, sValue);

        }
        /// <summary>
        /// Returns on the first matching name, so each name needs exactly one branch to be found.
        /// Any name without a branch falls through to base.GetStringValue. Values come back as
        /// stored: on a fresh instance TimeCreated returns null and the other listed names return
        /// "".
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("AccountNumber") == 0)
            {
                return AccountNumber;
            }
            if (sName.CompareTo("BillingAddress") == 0)
            {
                return BillingAddress;
            }
            if (sName.CompareTo("BillingCity") == 0)
            {
                return BillingCity;
            }
            if (sName.CompareTo("BillingCountry") == 0)
            {
                return BillingCountry;
            }
            if (sName.CompareTo("BillingLine1") == 0)
            {
                return BillingLine1;
            }
            if (sName.CompareTo("BillingLine2") == 0)
            {
                return BillingLine2;
            }
            if (sName.CompareTo("BillingLine3") == 0)
            {
                return BillingLine3;
            }
            if (sName.CompareTo("BillingLine4") == 0)
            {
                return BillingLine4;
            }
            if (sName.CompareTo("BillingLine5") == 0)
            {
                return BillingLine5;
            }
            if (sName.CompareTo("BillingState") == 0)
            {
                return BillingState;
            }
            if (sName.CompareTo("BillingPostalCode") == 0)
            {
                return BillingPostalCode;
            }
            if (sName.CompareTo("PreferredPaymentMethodId") == 0)
            {
                return PreferredPaymentMethodId;
            }
            if (sName.CompareTo("Contact") == 0)
            {
                return Contact;
            }
            if (sName.CompareTo("Email") == 0)
            {
                return Email;
            }
            if (sName.CompareTo("Fax") == 0)
            {
                return Fax;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
            }
            
            if (sName.CompareTo("Name") == 0)
            {
                return Name;
            }
            if (sName.CompareTo("Notes") == 0)
            {
                return Notes;
            }
            if (sName.CompareTo("Phone") == 0)
            {
                return Phone;
            }
            if (sName.CompareTo("PriceLevelId") == 0)
            {
                return PriceLevelId;
            }
            if (sName.CompareTo("ShippingAddress") == 0)
            {
                return ShippingAddress;
            }
            if (sName.CompareTo("ShippingAggregate") == 0)
            {
                return ShippingAggregate;
            }
            if (sName.CompareTo("ShippingCity") == 0)
            {
                return ShippingCity;
            }
            if (sName.CompareTo("ShippingCountry") == 0)
            {
                return ShippingCountry;
            }
            if (sName.CompareTo("ShippingLine1") == 0)
            {
                return ShippingLine1;
            }
            if (sName.CompareTo("ShippingLine2") == 0)
            {
                return ShippingLine2;
            }
            if (sName.CompareTo("ShippingLine3") == 0)
            {
                return ShippingLine3;
            }
            if (sName.CompareTo("ShippingLine4") == 0)
            {
                return ShippingLine4;
            }
            if (sName.CompareTo("ShippingLine5") == 0)
            {
                return ShippingLine5;
            }
            if (sName.CompareTo("ShippingPostalCode") == 0)
            {
                return ShippingPostalCode;
            }
            if (sName.CompareTo("ShippingState") == 0)
            {
                return ShippingState;
            }
            if (sName.CompareTo("TaxCodeId") == 0)
            {
                return TaxCodeId;
            }
            if (sName.CompareTo("TermsId") == 0)
            {
                return TermsId;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }
            

            if (sName.CompareTo("TimeCreated") == 0)
            {
                return TimeCreated;
            }
            if (sName.CompareTo("ParentId") == 0)
            {
                return ParentId;
            }
            if (sName.CompareTo("TaxItemId") == 0)
            {
                return TaxItemId;
            }
            if (sName.CompareTo("TaxCodeId") == 0)
            {
                return TaxCodeId;
            }
            if (sName.CompareTo("SalesRepId") == 0)
            {
                return SalesRepId;
            }
            

            if (sName.CompareTo("FullName") == 0)
            {
                return FullName;
            }
            if (sName.CompareTo("TypeId") == 0)
            {
                return TypeId;
            }
            if (sName.CompareTo("Company") == 0)
            {
                return Company;
            }
           
            
            if (sName.CompareTo("DefaultShipToId") == 0)
            {
                return DefaultShipToId;
            }
            if (sName.CompareTo("StopTime") == 0)
            {
                return StopTime;
            }
            if (sName.CompareTo("PriceLevel") == 0)
            {
                return PriceLevel;
            }
            // Reached for any name not listed above.
            return base.GetStringValue(sName);
        }

        /// <summary>
        /// Only "CreditLimit" is answered here; every other name, including a differently cased
        /// one, is passed to the base.
        /// </summary>
        public override double GetDoubleValue(string sName)
        {

            if (sName.CompareTo("CreditLimit") == 0)
            {
                return CreditLimit;
            }

            return base.GetDoubleValue(sName);
        }

        /// <summary>
        /// The flags are plain ints, not bools. Whatever int was last set through SetInt32Value or
        /// the property is returned unchanged, with no check that it is 0 or 1.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("SyncPending") == 0)
            {
                return SyncPending;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }
            
            if (sName.CompareTo("IsActive") == 0)
            {
                return IsActive;
            }
            if (sName.CompareTo("Stage") == 0)
            {
                return Stage;
            }

            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// Returns the stored ticks as they are. On a fresh instance both are 0 until set or, for
        /// ITimeModified, until ConvertDates runs.
        /// </summary>
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }
            if (sName.CompareTo("ITimeCreated") == 0)
            {
                return ITimeCreated;
            }

            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Overwrites ITimeModified with the tick count LQDate derives from the TimeModified
        /// string, leaving ITimeCreated as it is. Call it after TimeModified changes, for example
        /// after SetStringValue("TimeModified", ...), so the long column matches the string.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        /// <summary>
        /// Works the other way from ConvertDates: it formats the stored ticks back into a string
        /// through LQDate without changing TimeModified. On a fresh instance ITimeModified is 0, so
        /// the result is whatever LQDate returns for zero ticks.
        /// </summary>
        public string UpdatedCalc() => LQDate.GetStringFromInt64DateTicks(ITimeModified);

        /// <summary>
        /// Each property name is the key used in the AddField calls and the accessor branches
        /// above. Renaming a property without changing those string literals leaves the name-based
        /// lookups pointing at the base class.
        /// </summary>
        public string AccountNumber { get; set; }
        public string BillingAddress { get; set; }
        public string BillingCity { get; set; }
        public string BillingCountry { get; set; }
        public string BillingLine1 { get; set; }
        public string BillingLine2 { get; set; }
        public string BillingLine3 { get; set; }
        public string BillingLine4 { get; set; }
        public string BillingLine5 { get; set; }
        public string BillingState { get; set; }
        public string BillingPostalCode { get; set; }
        public string PreferredPaymentMethodId { get; set; }
        public string Contact { get; set; }
        public string Email { get; set; }
        public string Fax { get; set; }
        public string Identifier { get; set; }
        public int IsDeleted { get; set; }
        
        public string Name { get; set; }
        public string Notes { get; set; }
        public string Phone { get; set; }
        public string PriceLevelId { get; set; }
        public string ShippingAddress { get; set; }
        public string ShippingAggregate { get; set; }
        public string ShippingCity { get; set; }
        public string ShippingCountry { get; set; }
        public string ShippingLine1 { get; set; }
        public string ShippingLine2 { get; set; }
        public string ShippingLine3 { get; set; }
        public string ShippingLine4 { get; set; }
        public string ShippingLine5 { get; set; }
        public string ShippingPostalCode { get; set; }
        public string ShippingState { get; set; }
        public string TaxCodeId { get; set; }
        public string TermsId { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public long ITimeCreated { get; set; }
        public int IsActive { get; set; }
        public int Stage { get; set; }
        public string ParentId { get; set; }
        public string TimeCreated { get; set; }
        public string TaxItemId { get; set; }
        public string SalesRepId { get; set; }
        public string FullName { get; set; }
        public string TypeId { get; set; }
        public string Company { get; set; }
        public int SyncPending { get; set; }
        public string DefaultShipToId { get; set; }
        /// <summary>
        /// Excludes this property from the sqlite-net table mapping, so the type list is never
        /// stored in or loaded from the table.
        /// </summary>
        [SQLite.Ignore]
        public List<Type> Children { get; set; }
        /// <summary>
        /// A computed, constant true with no setter and no AddField entry. It is also excluded from
        /// the table mapping.
        /// </summary>
        [SQLite.Ignore]
        public bool IsPut => true;
        public double CreditLimit { get; set; }
        public string StopTime { get; set; }
        public string PriceLevel { get; set; }
    }
    /// <summary>
    /// A plain shape with no GenericItem base, no AddField registration and no name-keyed
    /// accessors. Its names differ from Customer's: it has ship-to and bill-to fields, Status,
    /// DeliveryDays, LiqLicense and ExportStatus, but none of the Billing or Shipping line fields.
    /// </summary>
    public class CustomerServer
    {
        /// <summary>
        /// Gives every string an empty value, and ExportStatus and IsDeleted zero. CreditLimit is
        /// not assigned and keeps the double default of 0.
        /// </summary>
        public CustomerServer()
        {
            ID = "";
            Name = "";
            Contact = "";
            Phone = "";
            Fax = "";
            Email = "";
            ShipToAddressee = "";
            ShipToAddressId = "";
            BillToCustomerId = "";
            BillToAddressee = "";
            BillToAddressId = "";
            DeliveryDays = "";
            Status = "";
            Notes = "";
            ShipToAttention = "";
            BillToAttention = "";
            AccountNumber = "";
            Identifier = "";
            ExportStatus = 0;
            TaxCodeId = "";
            TermsId = "";
            LiqLicense = "";
            TimeModified = "";
            IsDeleted = 0;
            // Customer names its matching property DefaultShipToId. The two names differ by one
            // letter, so a copy that pairs properties by name will not pair these two.
            DefaultShipToIdd = "";
            PreferredPaymentMethodId = "";
            StopTime = "";
            PriceLevel = "";
        }

        public string ID { get; set; }
        public string Name { get; set; }
        public string Contact { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string ShipToAddressee { get; set; }
        public string ShipToAddressId { get; set; }
        public string BillToCustomerId { get; set; }
        public string BillToAddressee { get; set; }
        public string BillToAddressId { get; set; }
        public string DeliveryDays { get; set; }
        public string Status { get; set; }
        public string Notes { get; set; }
        public string ShipToAttention { get; set; }
        public string BillToAttention { get; set; }
        public string AccountNumber { get; set; }
        public string Identifier { get; set; }
        public int ExportStatus { get; set; }
        public string TaxCodeId { get; set; }
        public string TermsId { get; set; }
        public string TimeModified { get; set; }
        public string LiqLicense { get; set; }
        public int IsDeleted { get; set; }
        public string DefaultShipToIdd { get; set; }
        public double CreditLimit { get; set; }
        public string PreferredPaymentMethodId { get; set; }
        public string StopTime { get; set; }
        public string PriceLevel { get; set; }
    }
    /// <summary>
    /// A row model whose string keys point at a customer (CustomerId, marked as a foreign key, and
    /// CustomerIdentifier) and at a custom field (CustomFieldId and CustomFieldIdentifier), plus
    /// the stored DataExtValue. It follows the same register-then-dispatch pattern as Customer but
    /// has no double columns.
    /// </summary>
    public class CustomerCustomFieldsData : GenericItem
    {
        public CustomerCustomFieldsData()
        {
            m_sTableName = "CustomerCustomFieldsData";
            m_sAPITableName = "CustomerCustomFieldsData";
            m_sHumanReadableName = "CustomerCustomFieldsDatas";
            m_sHumanReadablePluralName = "CustomerCustomFieldsDatas";
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;
            // Every string starts as string.Empty, including TimeCreated, so unlike Customer no
            // registered string reads back null on a fresh instance.
            OwnerID = string.Empty;
            CustomFieldId = string.Empty;
            CustomFieldIdentifier = string.Empty;
            DataExtValue = string.Empty;
            CustomerId = string.Empty;
            CustomerIdentifier = string.Empty;
            TimeModified = string.Empty;
            ITimeModified = 0;
            TimeCreated = string.Empty;
            ITimeCreated = 0;
            IsDeleted = 0;
            SyncPending = 0;
            AddField("OwnerID", "string");
            AddField("CustomFieldId", "string");
            AddField("CustomFieldIdentifier", "string");
            AddField("DataExtValue", "string");
            AddField("CustomerId", "string");
            AddField("CustomerIdentifier", "string");
            // Both time strings and both tick values are registered, but ConvertDates updates only
            // ITimeModified.
            AddField("TimeCreated", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("ITimeCreated", "long");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
        }

        /// <summary>
        /// No double column is registered, so this override only forwards to the base and changes
        /// no property of this class.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Same pattern as Customer: a matching name sets the property, then the base always
        /// receives the pair.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }

            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// Both tick columns are handled here, unlike in CustomerPriceList, which has only
        /// ITimeModified.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }
            if (sName.CompareTo("ITimeCreated") == 0)
            {
                ITimeCreated = lValue;
            }

            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// Eight string columns, each with a branch. A null sValue replaces the empty default. The
        /// base call follows on every call.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("OwnerID") == 0)
            {
                OwnerID = sValue;
            }
            if (sName.CompareTo("CustomFieldId") == 0)
            {
                CustomFieldId = sValue;
            }
            if (sName.CompareTo("CustomFieldIdentifier") == 0)
            {
                CustomFieldIdentifier = sValue;
            }
            if (sName.CompareTo("DataExtValue") == 0)
            {
                DataExtValue = sValue;
            }
            if (sName.CompareTo("CustomerId") == 0)
            {
                CustomerId = sValue;
            }
            if (sName.CompareTo("CustomerIdentifier") == 0)
            {
                CustomerIdentifier = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                TimeCreated = sValue;
            }

            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns the first match in branch order, otherwise defers to base.GetStringValue. sName
        /// must not be null.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("OwnerID") == 0)
            {
                return OwnerID;
            }
            if (sName.CompareTo("CustomFieldId") == 0)
            {
                return CustomFieldId;
            }
            if (sName.CompareTo("CustomFieldIdentifier") == 0)
            {
                return CustomFieldIdentifier;
            }
            if (sName.CompareTo("DataExtValue") == 0)
            {
                return DataExtValue;
            }
            if (sName.CompareTo("CustomerId") == 0)
            {
                return CustomerId;
            }
            if (sName.CompareTo("CustomerIdentifier") == 0)
            {
                return CustomerIdentifier;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                return TimeCreated;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }
            return base.GetStringValue(sName);
        }

        /// <summary>
        /// Forwards every name to the base, because this class declares no double properties.
        /// </summary>
        public override double GetDoubleValue(string sName)
        {
            return base.GetDoubleValue(sName);
        }

        /// <summary>
        /// Returns the stored flag for "SyncPending" or "IsDeleted"; any other name is answered by
        /// the base.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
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
        /// Returns the raw ticks. ITimeCreated is never derived here, so it stays 0 unless set
        /// through SetInt64Value or the property.
        /// </summary>
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }
            if (sName.CompareTo("ITimeCreated") == 0)
            {
                return ITimeCreated;
            }

            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Derives ITimeModified from the TimeModified string through LQDate. TimeCreated and
        /// ITimeCreated are left unchanged.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        /// <summary>
        /// Formats ITimeModified back into a string through LQDate. The stored TimeModified string
        /// is not read or changed.
        /// </summary>
        public string UpdatedCalc() => LQDate.GetStringFromInt64DateTicks(ITimeModified);

        public string OwnerID { get; set; }
        public string CustomFieldId { get; set; }
        public string CustomFieldIdentifier { get; set; }
        public string DataExtValue { get; set; }
        /// <summary>
        /// The attribute, from DataAnnotations.Schema, names this same property. The setters store
        /// any string here, including an empty one, without checking it against a Customer row.
        /// </summary>
        [ForeignKey("CustomerId")]
        public string CustomerId { get; set; }
        public string CustomerIdentifier { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public string TimeCreated { get; set; }
        public long ITimeCreated { get; set; }
        public int SyncPending { get; set; }
        public int IsDeleted { get; set; }
        /// <summary>
        /// Not mapped by sqlite-net and never assigned in this class, so it is null unless code
        /// outside sets it after the row is created.
        /// </summary>
        [SQLite.Ignore]
        public Customer ParentModel { get; set; }
    }

    /// <summary>
    /// A row model linking a CustomerId to an ItemId, PriceLevelId, UnitOfMeasureId and
    /// OverrideUOMSetId, with CustomerLastSoldPrice as its only double column. Unlike the other two
    /// GenericItem classes, it has no creation-time fields.
    /// </summary>
    public class CustomerPriceList : GenericItem
    {
        public CustomerPriceList()
        {
            m_sTableName = "CustomerPriceList";
            m_sAPITableName = "CustomerPriceList";
            m_sHumanReadableName = "CustomerPriceList";
            m_sHumanReadablePluralName = "CustomerPriceLists";
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;
            CustomerId = string.Empty;
            SalesRepId = string.Empty;
            UnitOfMeasureId = string.Empty;
            ItemId = string.Empty;
            PriceLevelId = string.Empty;
            Identifier = string.Empty;
            TimeModified = string.Empty;
            ITimeModified = 0;
            IsDeleted = 0;
            SyncPending = 0;
            // Starts at 0, so a row that never received a price reads back 0 rather than a missing
            // value.
            CustomerLastSoldPrice = 0;
            OverrideUOMSetId = string.Empty;

            // Twelve columns are registered. The two int flags, the one long and the one double
            // each have a branch in the matching typed accessor pair; the remaining eight are
            // strings.
            AddField("CustomerId", "string");
            AddField("SalesRepId", "string");
            AddField("ItemId", "string");
            AddField("PriceLevelId", "string");
            AddField("Identifier", "string");
            AddField("UnitOfMeasureId", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
            AddField("CustomerLastSoldPrice", "double");
            AddField("OverrideUOMSetId", "string");
        }

        /// <summary>
        /// Stores the price only for the exact name "CustomerLastSoldPrice", then forwards the pair
        /// to the base on every call.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            if (sName.CompareTo("CustomerLastSoldPrice") == 0)
            {
                CustomerLastSoldPrice = dbValue;
            }

            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// IsDeleted and SyncPending are independent ifs, so both comparisons run before the base
        /// call.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }

            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// Only ITimeModified is handled. SetInt64Value("ITimeCreated", n) changes nothing here and
        /// goes straight to the base.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }

            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// Setting TimeModified here does not refresh ITimeModified; ConvertDates does that. Every
        /// call ends in base.SetStringValue with the same pair.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("CustomerId") == 0)
            {
                CustomerId = sValue;
            }
            if (sName.CompareTo("SalesRepId") == 0)
            {
                SalesRepId = sValue;
            }
            if (sName.CompareTo("PriceLevelId") == 0)
            {
                PriceLevelId = sValue;
            }
            if (sName.CompareTo("ItemId") == 0)
            {
                ItemId = sValue;
            }


            if (sName.CompareTo("UnitOfMeasureId") == 0)
            {
                UnitOfMeasureId = sValue;
            }

            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
            }
            if (sName.CompareTo("OverrideUOMSetId") == 0)
            {
                OverrideUOMSetId = sValue;
            }

            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Eight string branches mirror the setter, so every string set here can be read back by
        /// the same name. Any other name goes to the base.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("CustomerId") == 0)
            {
                return CustomerId;
            }
            if (sName.CompareTo("SalesRepId") == 0)
            {
                return SalesRepId;
            }
            if (sName.CompareTo("PriceLevelId") == 0)
            {
                return PriceLevelId;
            }
            if (sName.CompareTo("UnitOfMeasureId") == 0)
            {
                return UnitOfMeasureId;
            }
            if (sName.CompareTo("ItemId") == 0)
            {
                return ItemId;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
            }
            if (sName.CompareTo("OverrideUOMSetId") == 0)
            {
                return OverrideUOMSetId;
            }
            
            return base.GetStringValue(sName);
        }

        /// <summary>
        /// Returns CustomerLastSoldPrice for its exact name, otherwise defers to the base.
        /// </summary>
        public override double GetDoubleValue(string sName)
        {
            if (sName.CompareTo("CustomerLastSoldPrice") == 0)
            {
                return CustomerLastSoldPrice;
            }

            return base.GetDoubleValue(sName);
        }

        public override int GetInt32Value(string sName)
        {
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
        /// Answers only "ITimeModified" locally; "ITimeCreated" and every other name go to the
        /// base.
        /// </summary>
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }

            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Same conversion as the other two classes: the TimeModified string becomes ticks in
        /// ITimeModified through LQDate.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        public string UpdatedCalc() => LQDate.GetStringFromInt64DateTicks(ITimeModified);

        /// <summary>
        /// As in CustomerCustomFieldsData, the attribute names the property itself, and any string,
        /// including an empty one, is stored without a lookup.
        /// </summary>
        [ForeignKey("CustomerId")]
        public string CustomerId { get; set; }
        public string SalesRepId { get; set; }
        public string ItemId { get; set; }
        public string PriceLevelId { get; set; }
        public string UnitOfMeasureId { get; set; }
        public double CustomerLastSoldPrice { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int SyncPending { get; set; }
        public int IsDeleted { get; set; }
        /// <summary>
        /// Excluded from the table mapping and never assigned in this class, so it stays null
        /// unless set from outside.
        /// </summary>
        [SQLite.Ignore]
        public Customer ParentModel { get; set; }
        /// <summary>
        /// A constant true with no setter and no column, the same as on Customer.
        /// </summary>
        [SQLite.Ignore]
        public bool IsPut => true;
        /// <summary>
        /// Although it is declared after the ignored members, it is registered with AddField and
        /// handled in both string accessors like the other columns.
        /// </summary>
        public string OverrideUOMSetId { get; set; }
    }
}
