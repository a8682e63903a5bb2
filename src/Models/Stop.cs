using Microsoft.Extensions.Primitives;
using BelraTro.Helpers;
using System;
using System.Collections.Generic;

namespace BelraTro.Models
{
    public class Stop : GenericItem
    {
        public string RouteId
        {
            get; set;
        }

        public string CustomerId
        {
            get; set;
        }

        public string DriverId
        {
            get; set;
        }

        public string SalesOrderId
        {
            get; set;
        }

        public string StartTime
        {
            get; set;
        }

        /// <summary>
        /// Tick value paired with StartTime. ConvertDates sets it from the string, and
        /// StartTimeCalc formats it back.
        /// </summary>
        public long lStartTime
        {
            get; set;
        }

        public string EndTime
        {
            get; set;
        }

        public long lEndTime
        {
            get; set;
        }

        public string Notes
        {
            get; set;
        }

        /// <summary>
        /// An int code read and written through the Int32 accessors; the values it can take are not
        /// defined in this class.
        /// </summary>
        public int Status
        {
            get; set;
        }

        public string Identifier
        {
            get; set;
        }

        /// <summary>
        /// Int flags, not bools, exchanged by name through SetInt32Value/GetInt32Value.
        /// </summary>
        public int SyncPending
        {
            get; set;
        }
        public string TimeModified
        {
            get; set;
        }
        public string InvoiceId
        {
            get; set;
        }
        public long ITimeModified
        {
            get; set;
        }
        public int IsDeleted
        {
            get; set;
        }
        /// <summary>
        /// The attribute keeps this out of the SQLite table; the constructor starts it as an empty
        /// list.
        /// </summary>
        [SQLite.IgnoreAttribute]
        public List<Type> Children
        {
            get; set;
        }
        /// <summary>
        /// Read-only and always true; the attribute keeps it from becoming a column.
        /// </summary>
        [SQLite.IgnoreAttribute]
        public bool IsPut
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Every string starts as string.Empty and every number as zero, so a new Stop returns
        /// empty text rather than null for its own string columns until something else is assigned.
        /// </summary>
        public Stop()
        {
            m_sTableName = "Stop";
            m_sAPITableName = "Stop";
            m_sHumanReadableName = "Stop";
            m_sHumanReadablePluralName = "Stops";
            // Copied from m_sAPITableName, so the assignment order above must be kept.
            m_sRadiusSyncTableName = m_sAPITableName;

            m_isCustomfieldTable = false;

            RouteId = string.Empty;
            InvoiceId = string.Empty;
            CustomerId = string.Empty;
            DriverId = string.Empty;
            SalesOrderId = string.Empty;
            StartTime = string.Empty;
            lStartTime = 0;
            EndTime = string.Empty;
            lEndTime = 0;
            Notes = string.Empty;
            Status = 0;
            Identifier = string.Empty;
            SyncPending = 0;
            TimeModified = string.Empty;
            ITimeModified = 0;
            IsDeleted = 0;

            // Registers all sixteen data properties, one per column. Children and IsPut are not
            // registered, which matches their SQLite ignore attributes.
            AddField("RouteId", "string");
            AddField("InvoiceId", "string");
            AddField("CustomerId", "string");
            AddField("DriverId", "string");
            AddField("SalesOrderId", "string");
            AddField("StartTime", "string");
            AddField("lStartTime", "long");
            AddField("EndTime", "string");
            AddField("lEndTime", "long");
            AddField("Notes", "string");
            AddField("Status", "int");
            AddField("Identifier", "string");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            Children = new List<Type>();
        }
        /// <summary>
        /// Stop has no double column, so the call is passed through unchanged.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Handles the three int columns. Each check is a separate if and the base call follows
        /// unconditionally, so the base class also sees every value, including ones matched here. A
        /// null sName throws on CompareTo.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("Status") == 0)
            {
                Status = nValue;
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
        /// For example, SetInt64Value("lEndTime", 5) sets lEndTime to 5 and then passes the same
        /// pair to the base. "lendtime", with different casing, does not compare equal and only
        /// reaches the base.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("lStartTime") == 0)
            {
                lStartTime = lValue;
            }
            if (sName.CompareTo("lEndTime") == 0)
            {
                lEndTime = lValue;
            }
            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }

            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// Maps ten string columns. String.CompareTo is culture-sensitive rather than ordinal, and
        /// every call, matched or not, ends in the base setter.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("RouteId") == 0)
            {
                RouteId = sValue;
            }
            if (sName.CompareTo("InvoiceId") == 0)
            {
                InvoiceId = sValue;
            }
            if (sName.CompareTo("CustomerId") == 0)
            {
                CustomerId = sValue;
            }
            if (sName.CompareTo("DriverId") == 0)
            {
                DriverId = sValue;
            }
            if (sName.CompareTo("SalesOrderId") == 0)
            {
                SalesOrderId = sValue;
            }
            if (sName.CompareTo("StartTime") == 0)
            {
                StartTime = sValue;
            }
            if (sName.CompareTo("EndTime") == 0)
            {
                EndTime = sValue;
            }
            if (sName.CompareTo("Notes") == 0)
            {
                Notes = sValue;
            }

            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Checks names in the same order as SetStringValue and returns on the first match; names
        /// not listed here, such as the tick columns, are answered by the base class.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("RouteId") == 0)
            {
                return RouteId;
            }
            if (sName.CompareTo("InvoiceId") == 0)
            {
                return InvoiceId;
            }
            if (sName.CompareTo("CustomerId") == 0)
            {
                return CustomerId;
            }
            if (sName.CompareTo("DriverId") == 0)
            {
                return DriverId;
            }
            if (sName.CompareTo("SalesOrderId") == 0)
            {
                return SalesOrderId;
            }
            if (sName.CompareTo("StartTime") == 0)
            {
                return StartTime;
            }
            if (sName.CompareTo("EndTime") == 0)
            {
                return EndTime;
            }
            if (sName.CompareTo("Notes") == 0)
            {
                return Notes;
            }

            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }

            return base.GetStringValue(sName);
        }
        /// <summary>
        /// Passed through for the same reason as SetDoubleValue: no double columns here.
        /// </summary>
        public override double GetDoubleValue(string sName)
        {
            return base.GetDoubleValue(sName);
        }
        /// <summary>
        /// Mirrors SetInt32Value for Status, SyncPending and IsDeleted; other names go to the base.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("Status") == 0)
            {
                return Status;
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
        /// Returns the tick fields as stored and never derives them from the strings, so if only
        /// StartTime, EndTime or TimeModified were set, ConvertDates must run first.
        /// </summary>
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("lStartTime") == 0)
            {
                return lStartTime;
            }
            if (sName.CompareTo("lEndTime") == 0)
            {
                return lEndTime;
            }
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }

            return base.GetInt64Value(sName);
        }





        #region Date Functions
        /// <summary>
        /// Recomputes all three tick values from their strings in one pass, overwriting any ticks
        /// set earlier through SetInt64Value.
        /// </summary>
        public override void ConvertDates()
        {
            lStartTime = LQDate.GetInt64TicksFromDateTime(StartTime);
            lEndTime = LQDate.GetInt64TicksFromDateTime(EndTime);
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        /// <summary>
        /// StartTimeCalc, EndTimeCalc and UpdatedCalc each format one tick field through LQDate,
        /// the reverse of ConvertDates, and leave the string properties untouched.
        /// </summary>
        public string StartTimeCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lStartTime);
        }
        public string EndTimeCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lEndTime);
        }
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }
        #endregion

    }

    /// <summary>
    /// A plain class, not a GenericItem, with no table registration or accessors. It has Stop's
    /// string and int values plus an ID, but no tick fields, SyncPending, Children or IsPut.
    /// </summary>
    public class StopServer
    {
        public string ID
        {
            get; set;
        }
        public string RouteId
        {
            get; set;
        }

        public string CustomerId
        {
            get; set;
        }

        public string DriverId
        {
            get; set;
        }

        public string SalesOrderId
        {
            get; set;
        }

        public string StartTime
        {
            get; set;
        }

        public string EndTime
        {
            get; set;
        }
        public string Notes
        {
            get; set;
        }

        public int Status
        {
            get; set;
        }

        public string Identifier
        {
            get; set;
        }

        public string TimeModified
        {
            get; set;
        }

        public string InvoiceId
        {
            get; set;
        }

        public int IsDeleted
        {
            get; set;
        }

        /// <summary>
        /// Starts every string as empty and both ints as zero, so none of its members begin as
        /// null.
        /// </summary>
        public StopServer()
        {
            ID = string.Empty;
            RouteId = string.Empty;
            CustomerId = string.Empty;
            DriverId = string.Empty;
            SalesOrderId = string.Empty;
            StartTime = string.Empty;
            EndTime = string.Empty;
            Notes = string.Empty;
            Status = 0;
            Identifier = string.Empty;
            TimeModified = string.Empty;
            InvoiceId = string.Empty;
            IsDeleted = 0;

        }
    }
    /// <summary>
    /// A property bag with no constructor, so its strings start as null and its numbers as zero.
    /// Counts such as TotalSOQty, ItemCount and TotalTruckQty are held as strings, while Amount and
    /// the tax values are doubles.
    /// </summary>
    public class StopsGridProperty
    {
        public string InvoiceId
        {
            get; set;
        }
        public string SalesOrderId
        {
            get; set;
        }
        public string SalesOrderSupId
        {
            get; set;
        }
        public string CustomerId
        {
            get; set;
        }
        public string PaymentMethodId
        {
            get; set;
        }
        public string TotalSOQty { get; set; }
        public string CustomerName
        {
            get; set;
        }
        public int OrdType
        {
            get; set;
        }

        public string CancelStop
        {
            get; set;
        }

        public string ItemCount
        {
            get; set;
        }
        public string Truck
        {
            get; set;
        }
        public string CustomerAddress
        {
            get; set;
        }
        public string ClientAddress
        {
            get; set;
        }
        public string CustomerAccount
        {
            get; set;
        }
        public string Open
        {
            get; set;
        }
        public double Amount
        {
            get; set;
        }
        public string ReferenceNumber
        {
            get; set;
        }
        public string RepNotes
        {
            get; set;
        }
        public string TotalTruckQty { get; set; }
        public string Delivery { get; set; }
        public string PONumber
        {
            get; set;
        }
        public string TxnDate
        {
            get; set;
        }

        public string ShipDate
        {
            get; set;
        }
        /// <summary>
        /// InvoiceStatus and RowColorStatus are int codes whose meanings are not defined in this
        /// class.
        /// </summary>
        public int InvoiceStatus
        {
            get; set;
        }
        public string SyncStatus { get; set; }
        public string PrintStatus { get; set; }
        public string Print { get; set; }
        public string Select
        {
            get; set;
        }
        public int RowColorStatus
        {
            get; set;
        }
        public string ShipMethod
        {
            get; set;
        }
        public string PickingStatus
        {
            get; set;
        }
        public string TaxItem
        {
            get; set;
        }

        public string TaxItemId
        {
            get; set;
        }
        public double TaxPercent
        {
            get; set;
        }
        public double Tax
        {
            get; set;
        }
        public double SalesTax
        {
            get; set;
        }


    }
    /// <summary>
    /// A smaller bag of order and ship-method fields with no constructor; all its members are
    /// strings and start as null.
    /// </summary>
    public class TrfGridProperty
    {
        public string SalesOrderId
        {
            get; set;
        }

        public string SalesOrderSupId { get; set; }

        public string RadiusOrderNumber { get; set; }

        public string ReferenceNumber { get; set; }

        public string CustomerName { get; set; }

        public string ShipMethod { get; set; }

        public string ShipMethodId { get; set; }

        public string Column6 { get; set; }


    }
}
