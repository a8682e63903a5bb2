/*
 * Maps one custom-field value for a sales order line item to a local SQLite table through
 * GenericItem, with name-based accessors for its string, int and long columns. The constructor
 * sets the table names, empties every string and zeroes every number, then registers the columns
 * with AddField. The class has no double overrides, so double lookups go straight to the base
 * class. A second plain class repeats the same properties plus an ID, without the base class or
 * any accessors.
 */
using System;
using SQLite;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    /// <summary>
	/// Base model class for object represeting data in the
    /// YY table of the local Sqlite data base.
	/// </summary>
	public class SalesOrderLineItemCustomFieldsData : GenericItem
	{

        /// <summary>
        /// Default constructor
        /// </summary>
		public SalesOrderLineItemCustomFieldsData()
		{
			m_sTableName = "SalesOrderLineItemCustomFieldsData";
			m_sAPITableName = "SalesOrderLineItemCustomFieldsData";

			m_sHumanReadableName = "SalesOrderLineItemCustomFieldsData";
			m_sHumanReadablePluralName = "SalesOrderLineItemCustomFieldsData";
            // Must follow the m_sAPITableName assignment it copies.
            m_sRadiusSyncTableName = this.m_sAPITableName;

            //This is a not a custom filed table
			m_isCustomfieldTable = false;

            // Every string starts as string.Empty and every number at 0, so the string getter
            // returns no null for a new object.
            OwnerID = string.Empty;
			CustomFieldId = string.Empty;
			CustomFieldIdentifier = string.Empty;
            DataExtValue = string.Empty;
            SalesOrderId = string.Empty;
            SalesOrderIdentifier = string.Empty;
            SalesOrderLineItemId = string.Empty;
            SalesOrderLineItemIdentifier = string.Empty;
            TimeCreated = string.Empty;
            SyncPending = 0;
			ITimeModified = 0;
            TimeModified = string.Empty;
            IsDeleted = 0;
            IsActive = 0;

            // Registers 10 "string", 3 "int" and 1 "long" columns. No "double" column exists here,
            // which matches the absence of double overrides.
            AddField("OwnerID", "string");
			AddField("CustomFieldId", "string");
			AddField("CustomFieldIdentifier", "string");
			AddField("DataExtValue", "string");
			AddField("SalesOrderId", "string");
			AddField("SalesOrderIdentifier", "string");
			AddField("SalesOrderLineItemId", "string");
			AddField("SalesOrderLineItemIdentifier", "string");
			AddField("TimeCreated", "string");
			AddField("TimeModified", "string");
			AddField("SyncPending", "int");
            AddField("ITimeModified", "long");
			AddField("IsActive", "int");
			AddField("IsDeleted", "int");
        }

        /// <summary>
        /// Sets an int type field
        /// </summary>
        /// <param name="sName">name of the field</param>
        /// <param name="nValue">value of the field</param>
		public override void SetInt32Value(string sName, Int32 nValue)
		{
            /// SyncPending
            if (sName.CompareTo("SyncPending") == 0)
			{
				// The three flags use separate ifs, and the base setter always runs afterwards
				// with the same arguments.
				SyncPending = nValue;
			}
            /// IsDeleted
            if (sName.CompareTo("IsDeleted") == 0)
			{
				IsDeleted = nValue;
			}
            /// IsActive
            if (sName.CompareTo("IsActive") == 0)
			{
				IsActive = nValue;
			}

            /// parent class
            base.SetInt32Value(sName, nValue);
		}

		/// <summary>
		/// ITimeModified set here is replaced by the next ConvertDates call.
		/// </summary>
		public override void SetInt64Value(string sName, Int64 lValue)
		{
            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }

            /// parent class
            base.SetInt64Value(sName, lValue);
		}

        /// <summary>
        /// Sets a string type field
        /// </summary>
        /// <param name="sName">name of the field</param>
        /// <param name="sValue">value of the field</param>
		public override void SetStringValue(string sName, string sValue)
		{
			/// OwnerID
			if (sName.CompareTo("OwnerID") == 0)
			{
				// Ten string columns are handled. TimeCreated has no numeric twin in this class;
				// only TimeModified is converted.
				OwnerID = sValue;
			}
			/// CustomFieldId
			if (sName.CompareTo("CustomFieldId") == 0)
			{
				CustomFieldId = sValue;
			}
			/// CustomFieldIdentifier
			if (sName.CompareTo("CustomFieldIdentifier") == 0)
			{
				CustomFieldIdentifier = sValue;
			}
			/// DataExtValue
			if (sName.CompareTo("DataExtValue") == 0)
			{
				DataExtValue = sValue;
			}
            /// SalesOrderId
            if (sName.CompareTo("SalesOrderId") == 0)
            {
                SalesOrderId = sValue;
            }
            /// SalesOrderIdentifier
            if (sName.CompareTo("SalesOrderIdentifier") == 0)
            {
                SalesOrderIdentifier = sValue;
            }
            /// SalesOrderLineItemId
            if (sName.CompareTo("SalesOrderLineItemId") == 0)
            {
                SalesOrderLineItemId = sValue;
            }
            /// SalesOrderLineItemIdentifier
            if (sName.CompareTo("SalesOrderLineItemIdentifier") == 0)
            {
                SalesOrderLineItemIdentifier = sValue;
            }
			/// TimeCreated
			if (sName.CompareTo("TimeCreated") == 0)
			{
				TimeCreated = sValue;
			}
			/// TimeModified
			if (sName.CompareTo("TimeModified") == 0)
			{
				TimeModified = sValue;
			}

            /// parent class
            base.SetStringValue(sName, sValue);
		}

		public override string GetStringValue(string sName)
		{
			/// OwnerID
			if (sName.CompareTo("OwnerID") == 0)
			{
				// Returns on the first match; unknown names go to the base getter.
				return OwnerID;
			}
			/// CustomFieldId
			if (sName.CompareTo("CustomFieldId") == 0)
			{
				return CustomFieldId;
			}
			/// CustomFieldIdentifier
			if (sName.CompareTo("CustomFieldIdentifier") == 0)
			{
				return CustomFieldIdentifier;
			}
			/// DataExtValue
			if (sName.CompareTo("DataExtValue") == 0)
			{
				return DataExtValue;
			}
            /// SalesOrderId
            if (sName.CompareTo("SalesOrderId") == 0)
            {
                return SalesOrderId;
            }
            /// SalesOrderIdentifier
            if (sName.CompareTo("SalesOrderIdentifier") == 0)
            {
                return SalesOrderIdentifier;
            }
            /// SalesOrderLineItemId
            if (sName.CompareTo("SalesOrderLineItemId") == 0)
            {
                return SalesOrderLineItemId;
            }
            /// SalesOrderLineItemIdentifier
            if (sName.CompareTo("SalesOrderLineItemIdentifier") == 0)
            {
                return SalesOrderLineItemIdentifier;
            }
			/// TimeCreated
			if (sName.CompareTo("TimeCreated") == 0)
			{
				return TimeCreated;
			}
			/// TimeModified
			if (sName.CompareTo("TimeModified") == 0)
			{
				return TimeModified;
			}

            /// parent class
            return base.GetStringValue(sName);
		}

        /// <summary>
        /// Gets an int type field
        /// </summary>
        /// <param name="sName">name of the field</param>
		public override int GetInt32Value(string sName)
		{
			/// SyncPending
			if (sName.CompareTo("SyncPending") == 0)
			{
				// Early-return lookup over the three int flags, with base fallback.
				return SyncPending;
			}
			/// IsDeleted
			if (sName.CompareTo("IsDeleted") == 0)
			{
				return IsDeleted;
			}
			/// IsActive
			if (sName.CompareTo("IsActive") == 0)
			{
				return IsActive;
			}

            /// parent class
            return base.GetInt32Value(sName);
		}

		public override Int64 GetInt64Value(string sName)
		{
            if (sName.CompareTo("ITimeModified") == 0)
            {
                // ITimeModified is the only Int64 column answered here.
                return ITimeModified;
            }

            /// parent class
            return base.GetInt64Value(sName);
		}

        /// <summary>
        /// Convert the public fields to integers
        /// </summary>
		public override void ConvertDates()
		{
            // Converts only TimeModified; TimeCreated stays text because there is no ITimeCreated
            // here.
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
		}

		public string OwnerID { get; set; }

		public string CustomFieldId { get; set; }

		public string CustomFieldIdentifier { get; set; }

		public string DataExtValue { get; set; }

		public string SalesOrderId { get; set; }

		public string SalesOrderIdentifier { get; set; }

        public string SalesOrderLineItemId { get; set; }

        public string SalesOrderLineItemIdentifier { get; set; }

        public int IsDeleted { get; set; }

		public int IsActive { get; set; }

		public string TimeCreated { get; set; }

		public string TimeModified { get; set; }

		public int SyncPending { get; set; }

		public Int64 ITimeModified { get; set; }
	}

    /// <summary>
    /// Has the same properties plus ID, but no base class, AddField calls or accessors, so generic
    /// by-name code cannot reach it. No conversion to or from the local class is defined in this
    /// file.
    /// </summary>
    public class SalesOrderLineItemCustomFieldsDataServer
    {
        public String ID { get; set; }

        public String OwnerID { get; set; }

        public String CustomFieldId { get; set; }

        public String CustomFieldIdentifier { get; set; }

        public String DataExtValue { get; set; }

        public String SalesOrderId { get; set; }

        public String SalesOrderIdentifier { get; set; }

        public String SalesOrderLineItemId { get; set; }

        public String SalesOrderLineItemIdentifier { get; set; }

        public int IsDeleted { get; set; }

        public int IsActive { get; set; }

        public string TimeCreated { get; set; }

        public string TimeModified { get; set; }

        public int SyncPending { get; set; }

        public Int64 ITimeModified { get; set; }

        public SalesOrderLineItemCustomFieldsDataServer()
        {
            // Sets ID and every other string to string.Empty and all numbers to 0, so a new
            // instance carries no null strings.
            ID = string.Empty;
            OwnerID = string.Empty;
            CustomFieldId = string.Empty;
            CustomFieldIdentifier = string.Empty;
            DataExtValue = string.Empty;
            SalesOrderId = string.Empty;
            TimeModified = string.Empty;
            SalesOrderIdentifier = string.Empty;
            SalesOrderLineItemId = string.Empty;
            SalesOrderLineItemIdentifier = string.Empty;
            TimeCreated = string.Empty;
            SyncPending = 0;
            ITimeModified = 0;
            IsDeleted = 0;
            IsActive = 0;
        }
    }
}
