/*
 * Records a picking status row for a sales order, holding picker, customer, driver and status
 * strings alongside the sync fields. The constructor only names the tables and registers fields.
 * Properties keep their C# defaults, so strings are null and ints zero until a setter or caller
 * assigns them. Generic code reads and writes by field name through the typed accessors, which
 * handle this class's fields and pass every other name to GenericItem.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class SOPickingStatus : GenericItem
    {
		public SOPickingStatus ()
        {
			m_sTableName = "SOPickingStatus";
			m_sAPITableName = "SOPickingStatus";
			m_sHumanReadableName = "SOPickingStatus";
			m_sHumanReadablePluralName = "SOPickingStatus";

			// The sync table name is copied from the API name, so both change together.
			m_sRadiusSyncTableName = m_sAPITableName;
			m_isCustomfieldTable = false;

			AddField("PickerId", "string");
			AddField("CustomerId", "string");
			AddField("SalesOrderId", "string");
			AddField("Status", "string");
			AddField("Driver", "string");
			AddField("TimeModified", "string");
			AddField("SyncPending", "int");
			AddField("TimeModified", "string");
			AddField("ITimeModified", "long");
			AddField("IsDeleted", "int");
		}

		public string PickerId { get; set; }

		public string CustomerId { get; set; }

		[ForeignKey("SalesOrderId")]
		public string SalesOrderId { get; set; }

		/// <summary>
		/// A plain string; no fixed set of status values is checked anywhere in this class.
		/// </summary>
		public string Status { get; set; }

		public string Driver { get; set; }

		public int SyncPending { get; set; }

		public string TimeModified { get; set; }

		public long ITimeModified { get; set; }

		public int IsDeleted { get; set; }

		/// <summary>
		/// Ignored by SQLite and never set here, so it stays null until a caller assigns the owning
		/// order.
		/// </summary>
		[IgnoreAttribute]
		public SalesOrder ParentModel { get; set; }

		/// <summary>
		/// Always true and not stored.
		/// </summary>
		[IgnoreAttribute]
		public bool IsPut { get { return true; } }

        #region Property Set Methods

        /// <summary>
        /// No double fields exist here, so the call only forwards to the base class.
        /// </summary>
        public override void SetDoubleValue(string sName, Double dbValue)
        {
			base.SetDoubleValue(sName, dbValue);
		}

		/// <summary>
		/// Stores the passed value for SyncPending or IsDeleted and then always forwards the pair
		/// to the base.
		/// </summary>
		public override void SetInt32Value(string sName, int nValue)
        {
			if(sName.CompareTo("SyncPending") == 0)
			{
				SyncPending = nValue;
			}
			if(sName.CompareTo("IsDeleted") == 0)
			{
				IsDeleted = nValue;
			}
			base.SetInt32Value(sName, nValue);
		}


		public override void SetInt64Value(string sName, long lValue)
        {
			if(sName.CompareTo("ITimeModified") == 0)
			{
				ITimeModified = lValue;
			}
			base.SetInt64Value(sName, lValue);
		}

		/// <summary>
		/// All five string properties plus TimeModified are tested in turn; a null value is stored
		/// as is, and the base class always receives the pair afterwards.
		/// </summary>
		public override void SetStringValue(string sName, string sValue)
        {
			if(sName.CompareTo("PickerId") == 0)
			{
				PickerId = sValue;
			}
			if(sName.CompareTo("CustomerId") == 0)
			{
				CustomerId = sValue;
			}
			if(sName.CompareTo("SalesOrderId") == 0)
			{
				SalesOrderId = sValue;
			}
			if(sName.CompareTo("Status") == 0)
			{
				Status = sValue;
			}
			if(sName.CompareTo("Driver") == 0)
			{
				Driver = sValue;
			}

			if(sName.CompareTo("TimeModified") == 0)
			{
				TimeModified = sValue;
			}
			base.SetStringValue(sName, sValue);
		}
		#endregion

		/// <summary>
		/// Returns null for fields never set, because the constructor assigns no defaults.
		/// </summary>
		public override string GetStringValue(string sName)
        {
			if(sName.CompareTo("PickerId") == 0)
			{
				return PickerId;
			}
			if(sName.CompareTo("CustomerId") == 0)
			{
				return CustomerId;
			}
			if(sName.CompareTo("SalesOrderId") == 0)
			{
				return SalesOrderId;
			}
			if(sName.CompareTo("Status") == 0)
			{
				return Status;
			}
			if(sName.CompareTo("Driver") == 0)
			{
				return Driver;
			}
			if(sName.CompareTo("TimeModified") == 0)
			{
				return TimeModified;
			}

			return base.GetStringValue(sName);
		}

		public override double GetDoubleValue(string sName)
        {
			return base.GetDoubleValue(sName);
		}

		public override long GetInt64Value(string sName)
        {
			if(sName.CompareTo("ITimeModified") == 0)
			{
				return ITimeModified;
			}
			return base.GetInt64Value(sName);
		}

		public override int GetInt32Value(string sName)
        {
			if(sName.CompareTo("SyncPending") == 0)
			{
				return SyncPending;
			}
			if(sName.CompareTo("IsDeleted") == 0)
			{
				return IsDeleted;
			}
			return base.GetInt32Value(sName);
		}

		/// <summary>
		/// Passes TimeModified, which is null until assigned, to LQDate and keeps the numeric
		/// result in ITimeModified.
		/// </summary>
		public override void ConvertDates()
        {
			ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
		}

		/// <summary>
		/// Reads ITimeModified, so a change to TimeModified shows here only after ConvertDates.
		/// </summary>
		public string UpdatedCalc()
        {
			return LQDate.GetStringFromInt64DateTicks(ITimeModified);
		}
	}
}
