/*
 * Defines the line-item model that belongs to a delivery order, plus a plain server-side
 * counterpart. DeliveryOrderItem registers its fields by name through AddField and exposes them
 * through the typed Get/Set overrides; any name it does not recognise is passed to GenericItem.
 * Only TimeModified has a long mirror, which ConvertDates refreshes and UpdatedCalc formats back
 * to a string. ParentModel holds an in-memory link to the owning DeliveryOrder and is not stored.
 */
using System;
using SQLite;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    /// <summary>
    /// Its table name and API table name are both "DeliveryOrderItem", and the sync table name
    /// reuses the API name.
    /// </summary>
    public class DeliveryOrderItem : GenericItem
    {
        /// <summary>
        /// Unlike DeliveryOrder, this class declares no Children list.
        /// </summary>
        public DeliveryOrderItem():base()
        {
            m_sTableName = "DeliveryOrderItem";
            m_sAPITableName = "DeliveryOrderItem";
            m_sHumanReadableName = "Delivery Order Item"; ;
            m_sHumanReadablePluralName = "Delivery Order Items";
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            DeliveryOrderID = "";
            ProductID = "";
            PackageID = "";
            Quantity = 0;
            SyncPending = 0;
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;

            AddField("DeliveryOrderID", "string");
            AddField("ProductID", "string");
            AddField("PackageID", "string");
            // Quantity is the one double field, so it is handled in SetDoubleValue and
            // GetDoubleValue rather than the int overrides.
            AddField("Quantity", "double");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
        }

        /// <summary>
        /// Only SyncPending and IsDeleted are int fields here; every call still reaches base after
        /// the two checks.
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

        /// <summary>
        /// For example, SetDoubleValue("Quantity", 2.5) stores 2.5 in Quantity and then passes the
        /// same pair to base. Any other name only reaches base.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            if (sName.CompareTo("Quantity") == 0)
            {
                Quantity = dbValue;
            }

            base.SetDoubleValue(sName, dbValue);
        }

        public override void SetInt64Value(string sName, long lValue)
        {
           

            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }

            base.SetInt64Value(sName, lValue);
        }

        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("DeliveryOrderID") == 0)
            {
                DeliveryOrderID = sValue;
            }

            if (sName.CompareTo("ProductID") == 0)
            {
                ProductID = sValue;
            }

            if (sName.CompareTo("PackageID") == 0)
            {
                PackageID = sValue;
            }

            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            // Called even when one of the four names matched, so the base class always receives
            // the value as well.
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Each name returns directly. A name that is not one of the four string fields, or is in a
        /// different case, falls through to base.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("DeliveryOrderID") == 0)
            {
                return DeliveryOrderID;
            }

            if (sName.CompareTo("ProductID") == 0)
            {
                return ProductID;
            }

            if (sName.CompareTo("PackageID") == 0)
            {
                return PackageID;
            }

            if (sName.CompareTo("TimeModified") == 0)
            {
                return TimeModified;
            }

            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {
            if (sName.CompareTo("Quantity") == 0)
            {
                return Quantity;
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

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }

            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Converts only TimeModified, because this item has no other date field.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        public string DeliveryOrderID { get; set; }
        public string ProductID { get; set; }
        public string PackageID { get; set; }
        public double Quantity { get; set; }
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }

        /// <summary>
        /// Excluded from the table mapping, and nothing in this class assigns it, so it is null
        /// until some caller sets it.
        /// </summary>
        [Ignore]
        public DeliveryOrder ParentModel { get; set; }
    }

    /// <summary>
    /// Has no base class. It mirrors the stored fields plus ID, with no ITimeModified and no
    /// SyncPending.
    /// </summary>
    public class DeliveryOrderItemServer 
    {
        public DeliveryOrderItemServer()
        {
            ID = "";
            DeliveryOrderID = "";
            ProductID = "";
            PackageID = "";
            Quantity = 0;
           
            TimeModified = "";
            IsDeleted = 0;
        }


        public string ID { get; set; }
        public string DeliveryOrderID { get; set; }
        public string ProductID { get; set; }
        public string PackageID { get; set; }
        public double Quantity { get; set; }
       
        public string TimeModified { get; set; }
        public int IsDeleted { get; set; }

       
    }


}
