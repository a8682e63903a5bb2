/*
 * Models a customer's shipping address in two shapes. CustomerShippingAddress is a locally stored
 * GenericItem whose columns can be reached by name through typed Set/Get overrides.
 * CustomerShippingAddressServer is a plain property bag that can be built from it. The local class
 * registers fifteen string columns, two int flags and two long tick fields, and pairs each
 * registration with a branch in the matching override. Its setters update the property and always
 * forward to the base class, while its getters answer matching names and delegate the rest.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class CustomerShippingAddress : GenericItem
    {
        public CustomerShippingAddress()
        {
            m_sTableName = "CustomerShippingAddress";
            m_sAPITableName = "CustomerShippingAddress";
            m_sHumanReadableName = "CustomerShippingAddress";
            m_sHumanReadablePluralName = "CustomerShippingAddress";
            // The sync table name is copied from the API name, so every table name here is
            // "CustomerShippingAddress".
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            // Each name must match a branch in the override for its tag: the fifteen "string"
            // names in SetStringValue and GetStringValue, the two "int" names in the Int32 pair,
            // and the two "long" names in the Int64 pair.
            AddField("City", "string");
            AddField("Name", "string");
            AddField("Country", "string");
            AddField("Addr2", "string");
            AddField("Addr3", "string");
            AddField("Addr4", "string");
            AddField("Addr5", "string");
            AddField("Addr1", "string");
            AddField("PostalCode", "string");
            AddField("State", "string");
            AddField("Note", "string");
            AddField("CustomerId", "string");
            AddField("County", "string");
            AddField("TimeModified", "string");
            AddField("TimeCreated", "string");
            AddField("SyncPending", "int");
            AddField("IsDeleted", "int");
            AddField("ITimeModified", "long");
            AddField("ITimeCreated", "long");

            // Defaults values
            City = "";
            // ITimeModified and ITimeCreated are not assigned in this constructor. They keep the
            // long default of 0 until ConvertDates or SetInt64Value runs.
            Name = "";
            Country = "";
            Addr2 = "";
            Addr3 = "";
            Addr4 = "";
            Addr5 = "";
            Addr1 = "";
            PostalCode = "";
            State = "";
            Note = "";
            CustomerId = "";
            County = "";
            TimeModified = "";
            TimeCreated = "";

            SyncPending = 0;

            IsDeleted = 0;
        }

        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Both checks run and the base is then always called. So ("IsDeleted", 1) sets IsDeleted
        /// to 1 and the base receives the same pair.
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

            base.SetInt32Value(sName, nValue);
        }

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
        /// All fifteen comparisons run on every call. For example, ("PostalCode", "1000") assigns
        /// only PostalCode, and the base then gets ("PostalCode", "1000"). A null sName throws at
        /// the first CompareTo, before any property or the base is touched.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("City") == 0)
            {
                City = sValue;
            }

            if (sName.CompareTo("Name") == 0)
            {
                Name = sValue;
            }

            if (sName.CompareTo("Country") == 0)
            {
                Country = sValue;
            }
            if (sName.CompareTo("Addr2") == 0)
            {
                Addr2 = sValue;
            }

            if (sName.CompareTo("Addr3") == 0)
            {
                Addr3 = sValue;
            }

            if (sName.CompareTo("Addr4") == 0)
            {
                Addr4 = sValue;
            }
            if (sName.CompareTo("Addr5") == 0)
            {
                Addr5 = sValue;
            }

            if (sName.CompareTo("Addr1") == 0)
            {
                Addr1 = sValue;
            }

            if (sName.CompareTo("PostalCode") == 0)
            {
                PostalCode = sValue;
            }

            if (sName.CompareTo("State") == 0)
            {
                State = sValue;
            }

            if (sName.CompareTo("Note") == 0)
            {
                Note = sValue;
            }
            if (sName.CompareTo("CustomerId") == 0)
            {
                CustomerId = sValue;
            }

            if (sName.CompareTo("County") == 0)
            {
                County = sValue;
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
        /// Returns at the first matching name. Anything else, including the int and long columns,
        /// is answered by the base class.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("City") == 0)
            {
                return City;
            }

            if (sName.CompareTo("Name") == 0)
            {
                return Name;
            }

            if (sName.CompareTo("Country") == 0)
            {
                return Country;
            }
            if (sName.CompareTo("Addr2") == 0)
            {
                return Addr2;
            }
            if (sName.CompareTo("Addr3") == 0)
            {
                return Addr3;
            }

            if (sName.CompareTo("Addr4") == 0)
            {
                return Addr4;
            }
            if (sName.CompareTo("Addr5") == 0)
            {
                return Addr5;
            }

            if (sName.CompareTo("Addr1") == 0)
            {
                return Addr1;
            }

            if (sName.CompareTo("PostalCode") == 0)
            {
                return PostalCode;
            }

            if (sName.CompareTo("State") == 0)
            {
                return State;
            }

            if (sName.CompareTo("Note") == 0)
            {
                return Note;
            }
            if (sName.CompareTo("CustomerId") == 0)
            {
                return CustomerId;
            }

            if (sName.CompareTo("County") == 0)
            {
                return County;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                return TimeCreated;
            }
            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {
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
        /// Both tick fields are recomputed from the current text times, replacing any values set
        /// directly through SetInt64Value.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
            ITimeCreated = LQDate.GetInt64TicksFromDateTime(TimeCreated);
        }

        /// <summary>
        /// Returns the modified time as text, converted from the ITimeModified ticks via LQDate.
        /// </summary>
        public String UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        public string Name { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string Addr2 { get; set; }

        public string Addr3 { get; set; }

        public string Addr1 { get; set; }

        public string PostalCode { get; set; }
        public string State { get; set; }

        public string Addr4 { get; set; }

        public string Addr5 { get; set; }

        public string Note { get; set; }

        /// <summary>
        /// ParentModel is kept out of the SQLite table and stays null until assigned.
        /// </summary>
        [SQLite.Ignore]
        public Customer ParentModel { get; set; }
        /// <summary>
        /// The ForeignKey attribute names the property itself. The constructor starts the value as
        /// "".
        /// </summary>
        [ForeignKey("CustomerId")]
        public string? CustomerId { get; set; }
        public string County { get; set; }

        public int IsDeleted { get; set; }

        public int SyncPending { get; set; }

        public long ITimeModified { get; set; }

        public string TimeModified { get; set; }

        public long ITimeCreated { get; set; }

        public string TimeCreated { get; set; }
        [SQLite.Ignore]
        public bool IsPut => true;
    }

    /// <summary>
    /// This class has no base class and no name-based accessors. It adds an ID, a nullable
    /// IsDeleted and a DefaultShipTo, none of which the local model declares.
    /// </summary>
    public class CustomerShippingAddressServer
    {
        /// <summary>
        /// This constructor does not assign Name, TimeModified or DefaultShipTo, so they start null
        /// while the other strings start as "".
        /// </summary>
        public CustomerShippingAddressServer()
        {
            // Defaults values
            ID = "";
            City = "";
            Country = "";
            County = "";
            Addr1 = "";
            Addr2 = "";
            Addr3 = "";
            Addr4 = "";
            Addr5 = "";
            PostalCode = "";
            State = "";
            Note = "";
            CustomerId = "";
            IsDeleted = 0;
            TimeCreated = "";

        }
        /// <summary>
        /// Copies values from the local model field by field. SyncPending, ITimeModified and
        /// ITimeCreated are not carried over, and DefaultShipTo stays null. The int IsDeleted
        /// becomes a non-null int?. A null t throws at the first read of t.ID.
        /// </summary>
        public CustomerShippingAddressServer(CustomerShippingAddress t)
        {
            ID = t.ID;
            Name = t.Name;
            City = t.City;
            Country = t.Country;
            Addr2 = t.Addr2;
            Addr3 = t.Addr3;
            Addr1 = t.Addr1;
            PostalCode = t.PostalCode;
            State = t.State;
            Addr4 = t.Addr4;
            Addr5 = t.Addr5;
            Note = t.Note;
            CustomerId = t.CustomerId;
            County = t.County;
            IsDeleted = t.IsDeleted;
            TimeCreated = t.TimeCreated;
            TimeModified = t.TimeModified;

        }
        public string ID { get; set; }
        public string Name { get; set; }
        public string City { get; set; }

        public string Country { get; set; }

        public string Addr2 { get; set; }

        public string Addr3 { get; set; }

        public string Addr1 { get; set; }

        public string PostalCode { get; set; }
        public string State { get; set; }

        public string Addr4 { get; set; }

        public string Addr5 { get; set; }

        public string Note { get; set; }

        public string CustomerId { get; set; }

        public int? DefaultShipTo { get; set; }

        public string County { get; set; }

        /// <summary>
        /// This property is nullable, so an instance can hold null here even though both
        /// constructors assign a number.
        /// </summary>
        public int? IsDeleted { get; set; }

        public string TimeCreated { get; set; }

        public string TimeModified { get; set; }
    }

}
