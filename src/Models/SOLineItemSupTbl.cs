/*
 * Holds one supplementary line row tied to a sales order. It carries Order, Loading, Delivered and
 * Submitted quantity/rate pairs plus PickingQty, several note strings and unit-of-measure ids.
 * Like the other GenericItem models, it registers each field with a type name in the constructor
 * and exposes it through typed by-name accessors that check their own fields and otherwise defer
 * to the base class. Getters return at the first match, while setters assign the property and then
 * also forward the pair to the base. ConvertDates fills both numeric time fields from their
 * strings.
 */
using System;
using SQLite;
using System.ComponentModel.DataAnnotations.Schema;
using BelraTro.Helpers;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;

namespace BelraTro.Models
{
    public class SOLineItemSupTbl : GenericItem
    {
        public SOLineItemSupTbl ()
        {
            m_sTableName = "SOLineItemSupTbl";
			m_sAPITableName = "SOLineItemSupTbl";
			m_sHumanReadableName = "SO Line Item SupTbl";
			m_sHumanReadablePluralName = "SO Line Item SupTbl";

			// The sync table name follows the API name, so the two must be changed together.
			m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

			// Every stored string starts empty and every number at zero, so getters return no null
			// for a new row; ParentModel is not set and stays null.
			SalesOrderId = "";
			SalesOrderSupId = "";
			SalesOrderLineItemId = "";
			ItemId = "";
			PriceLevelId = "";
			PickingQty = 0;
			OrderQty = 0;
			OrderRate = 0;
			LoadingQty = 0;
			LoadingRate = 0;
			DeliveredQty = 0;
			DeliveredRate = 0;
			SubmittedRate = 0;
			SubmittedQty = 0;
			SyncPending = 0;
			IsDeleted = 0;
			IsActive = 0;

			TimeCreated = "";
			ITimeCreated = 0;
			TimeModified = "";
			ITimeModified = 0;
			TruckQuantityNotes = "";
			DeliveryPriceNotes = "";
			DeliveryQuantityNotes = "";
			ProcessNotes = "";
			OverrideUOMSetId = "";
			DeliveryOverrideUOMSetId = "";
			DeliveryUnitOfMeasureId= "";
			UnitOfMeasureId = "";

			// Type names here must match the accessor that handles the field: the nine "double"
			// fields are served only by Get/SetDoubleValue, "int" by the Int32 pair, "long" by the
			// Int64 pair and "string" by the string pair.
			AddField("SalesOrderId","string");
			AddField("SalesOrderSupId","string");
			AddField("SalesOrderLineItemId","string");
			AddField("ItemId","string");
			AddField("PriceLevelId","string");
			AddField("PickingQty","double");
			AddField("OrderQty","double");
			AddField("OrderRate","double");
			AddField("LoadingQty","double");
			AddField("LoadingRate","double");
			AddField("DeliveredQty","double");
			AddField("DeliveredRate","double");
			AddField("SubmittedRate","double");
			AddField("SubmittedQty","double");
			AddField("SyncPending","int");
			AddField("TimeCreated","string");
			AddField("ITimeCreated","long");
			AddField("TimeModified","string");
			AddField("ITimeModified","long");
			AddField("IsDeleted","int");
			AddField("IsActive","int");
			AddField("TruckQuantityNotes","string");
			AddField("DeliveryPriceNotes","string");
			AddField("DeliveryQuantityNotes","string");
			AddField("ProcessNotes","string");
			AddField("OverrideUOMSetId","string");
			AddField("DeliveryOverrideUOMSetId","string");
			AddField("DeliveryUnitOfMeasureId","string");
			AddField("UnitOfMeasureId","string");
		}

        #region Properties
        [ForeignKey("SalesOrderId")]
        public string SalesOrderId { get; set; }

		public string SalesOrderSupId { get; set; }

		public string SalesOrderLineItemId { get; set; }

		public string ItemId { get; set; }

		public string PriceLevelId { get; set; }

		public double SubmittedQty { get; set; }

		public double SubmittedRate { get; set; }

		public double PickingQty { get; set; }

		public double OrderQty { get; set; }

		public double OrderRate { get; set; }

		public double LoadingQty { get; set; }

		public double LoadingRate { get; set; }

		public double DeliveredQty { get; set; }

		public double DeliveredRate { get; set; }

		public int IsActive { get; set; }

		public int IsDeleted { get; set; }

		public string TimeCreated { get; set; }

		public long ITimeCreated { get; set; }

		public string TimeModified { get; set; }

		public long ITimeModified { get; set; }

		public int SyncPending { get; set; }

		public string TruckQuantityNotes { get; set; }

		public string DeliveryPriceNotes { get; set; }

		public string DeliveryQuantityNotes { get; set; }

		public string ProcessNotes { get; set; }

		/// <summary>
		/// Ignored by sqlite-net and never assigned in this class, so it stays null until a caller
		/// sets the owning order.
		/// </summary>
		[SQLite.IgnoreAttribute]
		public SalesOrder ParentModel { get; set; }

		/// <summary>
		/// Read-only and always true; as an ignored member it is neither stored nor registered with
		/// AddField.
		/// </summary>
		[SQLite.IgnoreAttribute]
		public bool IsPut { get { return true; } }

		public string OverrideUOMSetId { get; set; }
		public string DeliveryOverrideUOMSetId { get; set; }
		public string DeliveryUnitOfMeasureId { get; set; }
		public string UnitOfMeasureId { get; set; }

        #endregion

        #region Property Set Methods
        /// <summary>
        /// Each field has its own if with no else, so after a match the remaining comparisons still
        /// run but cannot match again because the names differ. Every call ends by forwarding the
        /// pair to base.SetDoubleValue.
        /// </summary>
        public override void SetDoubleValue(string sName, Double dbValue)
        {
			if(sName.CompareTo("PickingQty") == 0)
			{
				PickingQty = dbValue;
			}
			if(sName.CompareTo("OrderQty") == 0)
			{
				OrderQty = dbValue;
			}
			if(sName.CompareTo("OrderRate") == 0)
			{
				OrderRate = dbValue;
			}
			if(sName.CompareTo("LoadingQty") == 0)
			{
				LoadingQty = dbValue;
			}
			if(sName.CompareTo("LoadingRate") == 0)
			{
				LoadingRate = dbValue;
			}
			if(sName.CompareTo("DeliveredQty") == 0)
			{
				DeliveredQty = dbValue;
			}
			if(sName.CompareTo("DeliveredRate") == 0)
			{
				DeliveredRate = dbValue;
			}
			if(sName.CompareTo("SubmittedRate") == 0)
			{
				SubmittedRate = dbValue;
			}
			if(sName.CompareTo("SubmittedQty") == 0)
			{
				SubmittedQty = dbValue;
			}

			base.SetDoubleValue(sName, dbValue);
		}

		/// <summary>
		/// The three int fields store whatever value is passed; this class gives no meaning to
		/// particular numbers.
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
			if(sName.CompareTo("IsActive") == 0)
			{
				IsActive = nValue;
			}

			base.SetInt32Value(sName, nValue);
		}

		public override void SetInt64Value(string sName, long lValue)
        {
			if(sName.CompareTo("ITimeCreated") == 0)
			{
				ITimeCreated = lValue;
			}
			if(sName.CompareTo("ITimeModified") == 0)
			{
				ITimeModified = lValue;
			}

			base.SetInt64Value(sName, lValue);
		}

		/// <summary>
		/// A null sValue is stored as null, replacing the constructor's empty default, and the base
		/// call still receives the same pair.
		/// </summary>
		public override void SetStringValue(string sName, string sValue)
        {
			if(sName.CompareTo("SalesOrderId") == 0)
			{
				SalesOrderId = sValue;
			}
			if(sName.CompareTo("SalesOrderSupId") == 0)
			{
				SalesOrderSupId = sValue;
			}
			if(sName.CompareTo("SalesOrderLineItemId") == 0)
			{
				SalesOrderLineItemId = sValue;
			}
			if(sName.CompareTo("ItemId") == 0)
			{
				ItemId = sValue;
			}
			if(sName.CompareTo("PriceLevelId") == 0)
			{
				PriceLevelId = sValue;
			}

			if(sName.CompareTo("TimeCreated") == 0)
			{
				TimeCreated = sValue;
			}

			if(sName.CompareTo("TimeModified") == 0)
			{
				TimeModified = sValue;
			}

			if(sName.CompareTo("TruckQuantityNotes") == 0)
			{
				TruckQuantityNotes = sValue;
			}
			if(sName.CompareTo("DeliveryPriceNotes") == 0)
			{
				DeliveryPriceNotes = sValue;
			}
			if(sName.CompareTo("DeliveryQuantityNotes") == 0)
			{
				DeliveryQuantityNotes = sValue;
			}
			if(sName.CompareTo("ProcessNotes") == 0)
			{
				ProcessNotes = sValue;
			}
			if(sName.CompareTo("OverrideUOMSetId") == 0)
			{
				OverrideUOMSetId = sValue;
			}
			if(sName.CompareTo("DeliveryOverrideUOMSetId") == 0)
			{
				DeliveryOverrideUOMSetId = sValue;
			}
			if(sName.CompareTo("DeliveryUnitOfMeasureId") == 0)
			{
				DeliveryUnitOfMeasureId = sValue;
			}
			if(sName.CompareTo("UnitOfMeasureId") == 0)
			{
				UnitOfMeasureId = sValue;
			}

			base.SetStringValue(sName, sValue);
		}

		#endregion
		#region Property Get Methods

		/// <summary>
		/// Returns at the first matching name; any name not listed here, including fields
		/// registered as double, int or long, is answered by the base class.
		/// </summary>
		public override string GetStringValue(string sName)
        {
			
			if(sName.CompareTo("SalesOrderId") == 0)
			{
				return SalesOrderId;
			}
			if(sName.CompareTo("SalesOrderSupId") == 0)
			{
				return SalesOrderSupId;
			}
			if(sName.CompareTo("SalesOrderLineItemId") == 0)
			{
				return SalesOrderLineItemId;
			}
			if(sName.CompareTo("ItemId") == 0)
			{
				return ItemId;
			}
			if(sName.CompareTo("UnitOfMeasureId") == 0)
			{
				return UnitOfMeasureId;
			}
			if(sName.CompareTo("PriceLevelId") == 0)
			{
				return PriceLevelId;
			}

			if(sName.CompareTo("TimeCreated") == 0)
			{
				return TimeCreated;
			}

			if(sName.CompareTo("TimeModified") == 0)
			{
				return TimeModified;
			}

			if(sName.CompareTo("TruckQuantityNotes") == 0)
			{
				return TruckQuantityNotes;
			}
			if(sName.CompareTo("DeliveryPriceNotes") == 0)
			{
				return DeliveryPriceNotes;
			}
			if(sName.CompareTo("DeliveryQuantityNotes") == 0)
			{
				return DeliveryQuantityNotes;
			}
			if(sName.CompareTo("ProcessNotes") == 0)
			{
				return ProcessNotes;
			}
			if(sName.CompareTo("OverrideUOMSetId") == 0)
			{
				return OverrideUOMSetId;
			}
			if(sName.CompareTo("DeliveryOverrideUOMSetId") == 0)
			{
				return DeliveryOverrideUOMSetId;
			}
			if(sName.CompareTo("DeliveryUnitOfMeasureId") == 0)
			{
				return DeliveryUnitOfMeasureId;
			}
			if(sName.CompareTo("UnitOfMeasureId") == 0)
			{
				return UnitOfMeasureId;
			}

			return base.GetStringValue(sName);
		}

		/// <summary>
		/// Returns the stored double unchanged, with no rounding or unit conversion, so a quantity
		/// comes back exactly as it was set.
		/// </summary>
		public override double GetDoubleValue(string sName)
        {

			if(sName.CompareTo("PickingQty") == 0)
			{
				return PickingQty;
			}
			if(sName.CompareTo("OrderQty") == 0)
			{
				return OrderQty;
			}
			if(sName.CompareTo("OrderRate") == 0)
			{
				return OrderRate;
			}
			if(sName.CompareTo("LoadingQty") == 0)
			{
				return LoadingQty;
			}
			if(sName.CompareTo("LoadingRate") == 0)
			{
				return LoadingRate;
			}
			if(sName.CompareTo("DeliveredQty") == 0)
			{
				return DeliveredQty;
			}
			if(sName.CompareTo("DeliveredRate") == 0)
			{
				return DeliveredRate;
			}
			if(sName.CompareTo("SubmittedRate") == 0)
			{
				return SubmittedRate;
			}
			if(sName.CompareTo("SubmittedQty") == 0)
			{
				return SubmittedQty;
			}

			return base.GetDoubleValue(sName);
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
			if(sName.CompareTo("IsActive") == 0)
			{
				return IsActive;
			}

			return base.GetInt32Value(sName);
		}

		/// <summary>
		/// Only the two time values are handled here; other long names go to the base.
		/// </summary>
		public override long GetInt64Value(string sName)
        {

			if(sName.CompareTo("ITimeCreated") == 0)
			{
				return ITimeCreated;
			}
			if(sName.CompareTo("ITimeModified") == 0)
			{
				return ITimeModified;
			}

			return base.GetInt64Value (sName);
		}
		#endregion

		/// <summary>
		/// Both string times are converted, so this should be called after either TimeCreated or
		/// TimeModified changes for the numeric copies to stay in step.
		/// </summary>
		public override void ConvertDates()
        {
			ITimeCreated = LQDate.GetInt64TicksFromDateTime(TimeCreated);
			ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
		}

		/// <summary>
		/// Formats ITimeCreated rather than ITimeModified, so the result changes only when the
		/// creation value does.
		/// </summary>
		public string UpdatedCalc()
        {
			return LQDate.GetStringFromInt64DateTicks(ITimeCreated);
		}
    }
}
