/*
 * Defines the local model for a delivery order, a child row type and a plain server-side
 * counterpart. DeliveryOrder stores each field in a typed property and registers it by name and
 * type string through AddField. The Get and Set overrides map those names onto the properties, and
 * any other name goes to GenericItem. Dates are held twice: as strings and as long values.
 * ConvertDates refreshes the longs from the strings, and the Calc methods turn the longs back into
 * strings, so ConvertDates has to run after the string dates change.
 */
using System;
using System.Collections.Generic;
using SQLite;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    /// <summary>
    /// Its table name and API table name are both "DeliveryOrder", and the sync table name reuses
    /// the API name.
    /// </summary>
    public class DeliveryOrder : GenericItem
    {
        /// <summary>
        /// Every AddField name must match a name tested in the Get/Set overrides below; otherwise
        /// reads and writes for that name reach only the base class.
        /// </summary>
        public DeliveryOrder():base()
        {
            m_sTableName = "DeliveryOrder";
            m_sAPITableName = "DeliveryOrder";
            m_sHumanReadableName = "Delivery Order"; ;
            m_sHumanReadablePluralName = "Delivery Orders";
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            // Strings start empty and numbers start at zero, so the getters return "" or 0 rather
            // than null until a caller assigns null.
            StopID = "";
            DeliveryDate = "";
            lDeliveryDate = 0;
            OrderNumber = "";
            DeliveryStatus = 0;
            SyncPending = 0;
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;

            AddField("StopID", "string");
            AddField("DeliveryDate", "string");
            AddField("lDeliveryDate", "long");
            AddField("OrderNumber", "string");
            AddField("DeliveryStatus", "int");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            // Lists DeliveryOrderItem as the only child type.
            Children = new List<Type>() { typeof(DeliveryOrderItem) };
        }

        
        /// <summary>
        /// No double field belongs to this class, so every name passes straight to the base.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Each name is tested in its own if statement rather than an else chain. For example,
        /// SetInt32Value("DeliveryStatus", 2) sets DeliveryStatus to 2, skips the other two tests,
        /// and then still calls base with ("DeliveryStatus", 2).
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {

            // CompareTo is called on sName, so a null name throws NullReferenceException before
            // any field is touched.
            if (sName.CompareTo("DeliveryStatus") == 0)
            {
                DeliveryStatus = nValue;
            }

            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }

            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }

            // Runs for every name, matched or not, so the base class sees the same value the
            // property received.
            base.SetInt32Value(sName, nValue);
        }

        public override void SetInt64Value(string sName, long lValue)
        {

            if (sName.CompareTo("lDeliveryDate") == 0)
            {
                lDeliveryDate = lValue;
            }

            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }

            base.SetInt64Value(sName,lValue);
        }

        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("StopID") == 0)
            {
                StopID = sValue;
            }

            if (sName.CompareTo("DeliveryDate") == 0)
            {
                DeliveryDate = sValue;
            }


            if (sName.CompareTo("OrderNumber") == 0)
            {
                OrderNumber = sValue;
            }

            

            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }

            

            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns at the first matching name; any other name, such as "Status", falls through to
        /// the base getter.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("StopID") == 0)
            {
                return StopID;
            }

            if (sName.CompareTo("DeliveryDate") == 0)
            {
                return DeliveryDate;
            }

            if (sName.CompareTo("OrderNumber") == 0)
            {
                return OrderNumber;
            }

            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }

            

            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {
            
            return base.GetDoubleValue(sName);
        }

        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("DeliveryStatus") == 0)
            {
                return DeliveryStatus;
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
            if (sName.CompareTo("lDeliveryDate") == 0)
            {
                return lDeliveryDate;
            }

            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }

            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Overwrites both long fields from their string forms. A value set directly through
        /// SetInt64Value("lDeliveryDate", …) never updates DeliveryDate, and it is replaced the
        /// next time this runs.
        /// </summary>
        public override void ConvertDates()
        {
            lDeliveryDate = LQDate.GetInt64TicksFromDateTime(DeliveryDate);
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
            
        }

        public string UpdatedCalc()
        {
           // Reads only the long field, so it shows the value from the last ConvertDates or
           // SetInt64Value, not the current TimeModified string.
           return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        public string DeliveryDateCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(lDeliveryDate);
        }
        public string StopID { get; set; }
        public string DeliveryDate { get; set; }
        public long lDeliveryDate { get; set; }
        public string OrderNumber { get; set; }
        public int DeliveryStatus { get; set; }
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        /// <summary>
        /// Ignore comes from sqlite-net and keeps this property out of the mapped table columns.
        /// </summary>
        [Ignore]
        public List<Type> Children { get; set; }
        [Ignore]
        public bool IsPut => true;
    }

    /// <summary>
    /// Has no base class. It adds ID and carries dates only as strings; it has no long date mirrors
    /// and no SyncPending.
    /// </summary>
    public class DeliveryOrderServer 
    {
        public DeliveryOrderServer()
        {
            ID = "";
            StopID = "";
            DeliveryDate = "";
            OrderNumber = "";
            DeliveryStatus = 0;
            TimeModified = "";
            IsDeleted = 0;
        }


        public string ID { get; set; }
        public string StopID { get; set; }
        public string DeliveryDate { get; set; }
        public string OrderNumber { get; set; }
        public int DeliveryStatus { get; set; }
        public string TimeModified { get; set; }
        public int IsDeleted { get; set; }
        
    }


}
