/*
 * Maps one supplementary row tied to a sales order to a local SQLite table through GenericItem,
 * holding ship method, rep, driver, loaded and delivered totals, and status. The constructor sets
 * the table names and start values, then registers the columns with AddField. The Set…Value and
 * Get…Value overrides serve those columns by name and send any other name to the base class.
 * ConvertDates fills three long tick fields from their text dates, and UpdatedCalc formats the
 * creation ticks back to text.
 */
using System;
using SQLite;
using BelraTro.Helpers;
using System.ComponentModel.DataAnnotations.Schema;

namespace BelraTro.Models
{
    /// <summary>
	/// Base model class for object represeting data in the
    /// YY table of the local Sqlite data base.
	/// </summary>
	public class SalesOrderSupTbl : GenericItem
	{
        /// <summary>
        /// Default constructor
        /// </summary>
		public SalesOrderSupTbl()
		{
			m_sTableName = "SalesOrderSupTbl";
			m_sAPITableName = "SalesOrderSupTbl";

			m_sHumanReadableName = "Sales Order SupTbl";
			m_sHumanReadablePluralName = "Sales Order SupTbl";
            // Copies m_sAPITableName, so it must stay after the assignment above.
            m_sRadiusSyncTableName = this.m_sAPITableName;

            // The four totals are double properties, and the 0.00f literals widen to 0.0.
            // ISubmittedShipDate is not assigned here, so it starts at the long default of 0.
            SalesOrderId = string.Empty;
			SubmittedShipMethodId = string.Empty;
			ShipMethodId = string.Empty;
			SalesRepId = string.Empty;
			DriverId = string.Empty;
			LoadedTotalAmount = 0.00f;
			DeliveredTotalQuantity = 0.00f;
			DeliveredTotalAmount = 0.00f;
			LoadedTotalQuantity = 0.00f;
			SubmittedShipDate = string.Empty;
			SyncPending = 0;
			IsDeleted = 0;
			IsActive = 0;
			TimeCreated = string.Empty;
			ITimeCreated = 0;
			TimeModified = string.Empty;
			ITimeModified = 0;
			Status = 0;

            // Registers 18 columns: 8 "string", 4 "double", 4 "int" and 2 "long".
            // ISubmittedShipDate is not among them, although the Int64 accessors handle it.
            AddField("SalesOrderId", "string");
			AddField("SubmittedShipMethodId", "string");
			AddField("ShipMethodId", "string");
			AddField("SalesRepId", "string");
			AddField("DriverId", "string");
			AddField("LoadedTotalQuantity", "double");
			AddField("LoadedTotalAmount", "double");
			AddField("DeliveredTotalQuantity", "double");
			AddField("DeliveredTotalAmount", "double");
			AddField("SyncPending", "int");
			AddField("TimeCreated", "string");
			AddField("SubmittedShipDate", "string");
			AddField("ITimeCreated", "long");
			AddField("TimeModified", "string");
			AddField("ITimeModified", "long");
			AddField("IsDeleted", "int");
			AddField("IsActive", "int");
			AddField("Status", "int");
        }

		/// <summary>
		/// The ForeignKey attribute names this same property; ParentModel holds the in-memory
		/// order.
		/// </summary>
		[ForeignKey("SalesOrderId")]
		public string SalesOrderId { get; set; }

		public double LoadedTotalQuantity { get; set; }

		public double LoadedTotalAmount { get; set; }

		public double DeliveredTotalQuantity { get; set; }

		public double DeliveredTotalAmount { get; set; }

		public string SubmittedShipMethodId { get; set; }

		public string ShipMethodId { get; set; }

		public string SalesRepId { get; set; }

		public string DriverId { get; set; }

		public string SubmittedShipDate { get; set; }

		/// <summary>
		/// Filled by ConvertDates from SubmittedShipDate and reachable through the Int64 accessors,
		/// but it has no AddField entry.
		/// </summary>
		public long ISubmittedShipDate { get; set; }

		public int IsActive { get; set; }

		public int IsDeleted { get; set; }

		public int Status { get; set; }

		public string TimeCreated { get; set; }

		public long ITimeCreated { get; set; }

		public string TimeModified { get; set; }

		public long ITimeModified { get; set; }

		public int SyncPending { get; set; }

		/// <summary>
		/// The sqlite-net Ignore attribute keeps this reference out of the table mapping; this
		/// class never assigns it.
		/// </summary>
		[SQLite.IgnoreAttribute]
        public SalesOrder ParentModel { get; set; }

		/// <summary>
		/// Excluded from mapping; it always returns true.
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
        /// Sets a double type field
        /// </summary>
        /// <param name="sName">name of the field</param>
        /// <param name="dbValue">value of the field</param>
        public override void SetDoubleValue(string sName, double dbValue)
		{
            /// LoadedTotalQuantity
            if (sName.CompareTo("LoadedTotalQuantity") == 0)
			{
				// The ifs cover the loaded and delivered totals separately, so a match does not
				// stop later comparisons, and the base setter always runs.
				LoadedTotalQuantity = dbValue;
			}
            /// LoadedTotalAmount
            if (sName.CompareTo("LoadedTotalAmount") == 0)
			{
				LoadedTotalAmount = dbValue;
			}
            /// DeliveredTotalQuantity
            if (sName.CompareTo("DeliveredTotalQuantity") == 0)
			{
				DeliveredTotalQuantity = dbValue;
			}
            /// DeliveredTotalAmount
            if (sName.CompareTo("DeliveredTotalAmount") == 0)
			{
				DeliveredTotalAmount = dbValue;
			}

            /// parent class
            base.SetDoubleValue(sName, dbValue);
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
				// Example: SetInt32Value("Status", 2) sets Status to 2, then the base setter
				// receives ("Status", 2) as well.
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
            if (sName.CompareTo("Status") == 0)
            {
                Status = nValue;
            }
            /// parent class
            base.SetInt32Value(sName, nValue);
		}

		public override void SetInt64Value(string sName, Int64 lValue)
		{
            // Each of the three tick fields can be set here, but ConvertDates recomputes all of
            // them from their text twins.
            if (sName.CompareTo("ITimeCreated") == 0)
            {
                ITimeCreated = lValue;
            }
            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }
            if (sName.CompareTo("ISubmittedShipDate") == 0)
            {
                ISubmittedShipDate = lValue;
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
			/// SalesOrderId
			if (sName.CompareTo("SalesOrderId") == 0)
			{
				// Eight string columns are handled; setting a date string here leaves its tick
				// twin unchanged until ConvertDates runs.
				SalesOrderId = sValue;
			}
			/// DriverId
			if (sName.CompareTo("DriverId") == 0)
			{
				DriverId = sValue;
			}
			/// SubmittedShipMethodId
			if (sName.CompareTo("SubmittedShipMethodId") == 0)
			{
				SubmittedShipMethodId = sValue;
			}
			/// ShipMethodId
			if (sName.CompareTo("ShipMethodId") == 0)
			{
				ShipMethodId = sValue;
			}
			/// SalesRepId
			if (sName.CompareTo("SalesRepId") == 0)
			{
				SalesRepId = sValue;
			}
			/// SubmittedShipDate
			if (sName.CompareTo("SubmittedShipDate") == 0)
			{
				SubmittedShipDate = sValue;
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
			/// SalesOrderId
			if (sName.CompareTo("SalesOrderId") == 0)
			{
				// Returns on the first match, so at most one property is read; unknown names fall
				// to the base getter.
				return SalesOrderId;
			}
			/// DriverId
			if (sName.CompareTo("DriverId") == 0)
			{
				return DriverId;
			}
			/// SubmittedShipMethodId
			if (sName.CompareTo("SubmittedShipMethodId") == 0)
			{
				return SubmittedShipMethodId;
			}
			/// ShipMethodId
			if (sName.CompareTo("ShipMethodId") == 0)
			{
				return ShipMethodId;
			}
			/// SalesRepId
			if (sName.CompareTo("SalesRepId") == 0)
			{
				return SalesRepId;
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
			/// SubmittedShipDate
			if (sName.CompareTo("SubmittedShipDate") == 0)
			{
				return SubmittedShipDate;
			}


            /// parent class
            return base.GetStringValue(sName);
		}

        /// <summary>
        /// Gets a double type field
        /// </summary>
        /// <param name="sName">name of the field</param>
        public override double GetDoubleValue(string sName)
		{
            /// LoadedTotalQuantity
            if (sName.CompareTo("LoadedTotalQuantity") == 0)
			{
				// Early-return lookup over the four totals, with base fallback.
				return LoadedTotalQuantity;
			}
            /// LoadedTotalAmount
            if (sName.CompareTo("LoadedTotalAmount") == 0)
			{
				return LoadedTotalAmount;
			}
            /// DeliveredTotalQuantity
            if (sName.CompareTo("DeliveredTotalQuantity") == 0)
			{
				return DeliveredTotalQuantity;
			}
            /// DeliveredTotalAmount
            if (sName.CompareTo("DeliveredTotalAmount") == 0)
			{
				return DeliveredTotalAmount;
			}

            /// parent class
            return base.GetDoubleValue(sName);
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
				// Early-return lookup over the four int columns, Status included.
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
			/// Status
			if (sName.CompareTo("Status") == 0)
			{
				return Status;
			}

            /// parent class
            return base.GetInt32Value(sName);
		}

		public override Int64 GetInt64Value(string sName)
		{
            // Answers the three tick fields, including the unregistered ISubmittedShipDate.
            if (sName.CompareTo("ITimeCreated") == 0)
            {
                return ITimeCreated;
            }
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }
            if (sName.CompareTo("ISubmittedShipDate") == 0)
            {
                return ISubmittedShipDate;
            }

            /// parent class
            return base.GetInt64Value(sName);
		}

        /// <summary>
        /// Convert the public fields to integers
        /// </summary>
		public override void ConvertDates()
		{
            // All three tick fields are recomputed on every call. Example: after
            // SetStringValue("SubmittedShipDate", s), ISubmittedShipDate keeps its old number
            // until this runs.
            ITimeCreated = LQDate.GetInt64TicksFromDateTime(TimeCreated);
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
            ISubmittedShipDate = LQDate.GetInt64TicksFromDateTime(SubmittedShipDate);
		}

        /// <summary>
        /// Formats ITimeCreated, the creation ticks, and not ITimeModified as the line item class
        /// does.
        /// </summary>
        public String UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeCreated);
        }
    }
}
