/*
 * Stores a picker's note for one item of a sales order as a GenericItem. The constructor names the
 * tables and registers the fields, and the typed accessors map names to properties, deferring
 * unmatched names to the base class. No property is given a default, so strings read back as null
 * and numbers as zero until they are set. The double accessors only forward to the base, as the
 * class has no double fields.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using BelraTro.Helpers;
using SQLite;

namespace BelraTro.Models
{
    public class SOPickingOrderItemNote : GenericItem
    {
		public SOPickingOrderItemNote() : base()
        {
			m_sTableName = "SOPickingOrderItemNote";
			m_sAPITableName = "SOPickingOrderItemNote";
			m_sHumanReadableName = "SOPickingOrderItemNote";
			m_sHumanReadablePluralName = "SOPickingOrderItemNotes";

			// The sync table name follows the API name.
			m_sRadiusSyncTableName = m_sAPITableName;
			m_isCustomfieldTable = false;

			AddField("TimeModified", "string");
			AddField("SyncPending", "int");
			AddField("TimeModified", "string");
			AddField("ITimeModified", "long");
			AddField("IsDeleted", "int");
			AddField("SalesOrderItemId", "string");
			AddField("SalesOrderId", "string");
			AddField("PickerNote", "string");
		}

		#region Property Set Methods

		/// <summary>
		/// With no double properties here, every call goes straight to the base class.
		/// </summary>
		public override void SetDoubleValue(string sName, Double dbValue)
        {
			base.SetDoubleValue(sName, dbValue);
		}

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
		/// Each name is tested against all four string properties; the base class is always called
		/// afterwards with the same pair.
		/// </summary>
		public override void SetStringValue(string sName, string sValue)
        {
			if(sName.CompareTo("SalesOrderItemId") == 0)
			{
				SalesOrderItemId = sValue;
			}
			if(sName.CompareTo("SalesOrderId") == 0)
			{
				SalesOrderId = sValue;
			}
			if(sName.CompareTo("PickerNote") == 0)
			{
				PickerNote = sValue;
			}

			if(sName.CompareTo("TimeModified") == 0)
			{
				TimeModified = sValue;
			}
			base.SetStringValue(sName, sValue);
		}
		#endregion

		/// <summary>
		/// Returns null for any of these fields that has not yet been assigned, since the
		/// constructor sets no defaults.
		/// </summary>
		public override string GetStringValue(string sName)
        {
			if(sName.CompareTo("SalesOrderItemId") == 0)
			{
				return SalesOrderItemId;
			}
			if(sName.CompareTo("SalesOrderId") == 0)
			{
				return SalesOrderId;
			}
			if(sName.CompareTo("PickerNote") == 0)
			{
				return PickerNote;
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

		#region Properties

		public int SyncPending { get; set; }

		public string TimeModified { get; set; }

		public long ITimeModified { get; set; }

		public int IsDeleted { get; set; }

		[ForeignKey("SalesOrderId")]
		public string SalesOrderId { get; set; }

		public string SalesOrderItemId { get; set; }

		public string PickerNote { get; set; }

		/// <summary>
		/// Excluded from SQLite and never set in this class, so it stays null until a caller
		/// assigns it.
		/// </summary>
		[IgnoreAttribute]
		public SalesOrder ParentModel { get; set; }

		/// <summary>
		/// Always true and not stored.
		/// </summary>
		[IgnoreAttribute]
		public bool IsPut { get { return true; } }
		#endregion

		/// <summary>
		/// Calling this before TimeModified is assigned passes null to LQDate.
		/// </summary>
		public override void ConvertDates()
        {
			ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
		}

		/// <summary>
		/// Formats the numeric value, so it reflects the last ConvertDates or SetInt64Value call.
		/// </summary>
		public string UpdatedCalc()
        {
			return LQDate.GetStringFromInt64DateTicks(ITimeModified);
		}
	}
}
