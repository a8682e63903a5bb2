/*
 * Defines a record that holds a SalesRepId and a CustomerId together with a type code, identifier
 * and time columns, built on the same GenericItem pattern as the other models. The constructor
 * sets the table names and registers eleven fields by name and type string. The typed Set
 * overrides write the matching property and always pass the value on to the base, while the Get
 * overrides return the first match or defer to the base. ConvertDates derives both long tick
 * fields, ITimeModified and ITimeCreated, from their string forms.
 */
using Newtonsoft.Json;
using BelraTro.Helpers;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;

namespace BelraTro.Models
{
    public class SalesRepCustomerRelation : GenericItem
    {
        public SalesRepCustomerRelation()
        {
            // As in the other models, the sync table name copies the API name.
            m_sTableName = "SalesRepCustomerRelation";
            m_sAPITableName = "SalesRepCustomerRelation";
            m_sHumanReadableName = "SalesRep Customer Relation";
            m_sHumanReadablePluralName = "SalesRep Customer Relations";
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;
            TypeCode = "";
            SalesRepId = "";
            CustomerId = "";
            Identifier = "";
            SyncPending = 0;
            TimeModified = "";
            TimeCreated = "";
            IsDeleted = 0;
            ITimeModified = 0;
            ITimeCreated = 0;
            IsActive = 0;
            // Two date pairs are registered: each string (TimeModified, TimeCreated) has a long
            // twin that ConvertDates fills.
            AddField("TypeCode", "string");
            AddField("SalesRepId", "string");
            AddField("CustomerId", "string");
            AddField("Identifier", "string");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("TimeCreated", "string");
            AddField("ITimeCreated", "long");
            AddField("IsDeleted", "int");
            AddField("IsActive", "int");
        }
        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }
        /// <summary>
        /// The ifs are independent: a matched name is set here and still passed to
        /// base.SetInt32Value, and any other name reaches only the base.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("IsActive") == 0)
            {
                IsActive = nValue;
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
        /// Both tick fields can be set directly, bypassing their string forms, which stay as they
        /// were.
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
        /// String dates written here are not parsed; ITimeModified and ITimeCreated keep their old
        /// values until ConvertDates runs.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("TypeCode") == 0)
            {
                TypeCode = sValue;
            }
            if (sName.CompareTo("SalesRepId") == 0)
            {
                SalesRepId = sValue;
            }
            if (sName.CompareTo("CustomerId") == 0)
            {
                CustomerId = sValue;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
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
        /// Returns at the first match; GetStringValue("CustomerId"), for example, returns
        /// CustomerId without consulting the base.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("TypeCode") == 0)
            {
                return TypeCode;
            }
            if (sName.CompareTo("SalesRepId") == 0)
            {
                return SalesRepId;
            }
            if (sName.CompareTo("CustomerId") == 0)
            {
                return CustomerId;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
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
            if (sName.CompareTo("IsActive") == 0)
            {
                return IsActive;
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
        /// Must run after the string dates are loaded, since setting TimeModified or TimeCreated
        /// through SetStringValue alone leaves the ticks unchanged. It also overwrites any ticks
        /// set earlier through SetInt64Value.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
            ITimeCreated = LQDate.GetInt64TicksFromDateTime(TimeCreated);
        }



        /// <summary>
        /// Formats only ITimeModified; ITimeCreated has no matching helper here.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }


        public string TypeCode { get; set; }

        /// <summary>
        /// Carries the DataAnnotations ForeignKey attribute naming this same property; the value
        /// pairs with SalesRep, the type whose Children list names this class.
        /// </summary>
        [ForeignKey("SalesRepId")]
        public string SalesRepId { get; set; }

        public string CustomerId { get; set; }
        public string Identifier { get; set; }
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }
        public long ITimeModified { get; set; }


        /// <summary>
        /// Not mapped to a column; the constructor leaves it null, so code reading it has to handle
        /// null.
        /// </summary>
        [IgnoreAttribute]
        public SalesRep? ParentModel { get; set; }

        [IgnoreAttribute]
        public bool IsPut
        {
            get
            {
                return true;
            }
        }
        public string TimeCreated { get; set; }
        public long ITimeCreated { get; set; }

    }
}
