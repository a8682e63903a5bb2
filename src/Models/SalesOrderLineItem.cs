/*
 * Maps one sales order line item to a local SQLite table through the GenericItem base, so generic
 * code can read and write its columns by name instead of by property. The constructor sets the
 * table names, gives every property an empty or zero start value, and registers each column with a
 * type name through AddField. The Set…Value and Get…Value overrides pair with those type names
 * ("string", "double", "int", "long"), and each passes any name it does not own on to the base
 * class. ConvertDates turns the TimeModified text into the ITimeModified number, and UpdatedCalc
 * turns that number back into text.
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
	public class SalesOrderLineItem : GenericItem
	{
        /// <summary>
        /// Default constructor
        /// </summary>
		public SalesOrderLineItem()
		{
			m_sTableName = "SalesOrderLineItem";
			m_sAPITableName = "SalesOrderLineItem";
            
			m_sHumanReadableName = "Sales Order Line Item";
			m_sHumanReadablePluralName = "Sales Order Line Items";
            // Reads m_sAPITableName, so it must stay after the assignment above; changing the API
            // name changes this sync name too.
            m_sRadiusSyncTableName = this.m_sAPITableName;

            //This is a not a custom filed table
			m_isCustomfieldTable = false;

            // Every string starts as "" and every number at zero, so the getters return no null
            // for a new object. TimeModified starts empty, so ConvertDates on a new object is
            // handed an empty string.
            SalesOrderId = "";
			TimeModified = "";
			ITimeModified = 0;
			BackOrderQty = 0.0;
			BackQtyResposeNote = "";
			LineNumber = 0;
			Identifier = "";
			InventorySiteId = "";
			InventorySiteIdentifier = "";
			InventorySite = "";
			OverrideUOMSetId = "";
			// Rate, Quantity, Amount and RatePercent are double properties; the float literals
			// widen to 0.0 with no loss.
			Rate = 0.0f;
			PriceLevelId = "";
			ItemId = "";
			Quantity = 0.0f;
			RadiusLineNumber = 0;
			ItemLineRepNotes = "";
			Amount = 0.0f;
			SalesTaxCode = "";
			SalesTaxCodeId = "";
			SalesTaxCodeIdentifier = "";
			RatePercent = 0.0f;
			Invoiced = 0;
			IsManuallyClosed = 0;
			Other1 = "";
			Other2 = "";
			LotNumber = "";
			Desc = "";
			InventorySiteLocationId = "";
			OptionForPriceRuleConflict = "";
			SerialNumber = "";
			UnitOfMeasureId = "";
			SyncPending = 0;
			IsDeleted = 0;
            ItemTypeId = "";
            IsFree = 0;
            SingleQty = 0.0;
            SingleRate = 0.0;
            Family = "";
            QtyPerCase = 0.0;

			// Each registered column has a matching branch in the accessor pair for its type name:
			// 24 "string", 8 "double", 7 "int" and 1 "long". A new column needs an entry here and
			// a branch in both the setter and the getter of its type.
			AddField("SalesOrderId", "string");
			AddField("BackOrderQty", "double");
			AddField("BackQtyResposeNote", "string");
			AddField("LineNumber", "int");
			AddField("Identifier", "string");
			AddField("InventorySiteId", "string");
			AddField("InventorySiteIdentifier", "string");
			AddField("InventorySite", "string");
			AddField("OverrideUOMSetId", "string");
			AddField("Rate", "double");
			AddField("PriceLevelId", "string");
			AddField("ItemId", "string");
			AddField("Quantity", "double");
			AddField("RadiusLineNumber", "int");
			AddField("ItemLineRepNotes", "string");
			AddField("Amount", "double");
			AddField("SalesTaxCode", "string");
			AddField("SalesTaxCodeId", "string");
			AddField("SalesTaxCodeIdentifier", "string");
			AddField("RatePercent", "double");
			AddField("Invoiced", "int");
			AddField("IsManuallyClosed", "int");
			AddField("Other1", "string");
			AddField("Other2", "string");
			AddField("LotNumber", "string");
			AddField("Desc", "string");
			AddField("InventorySiteLocationId", "string");
			AddField("OptionForPriceRuleConflict", "string");
			AddField("SerialNumber", "string");
			AddField("UnitOfMeasureId", "string");
			AddField("SyncPending", "int");
			AddField("TimeModified", "string");
            AddField("ItemTypeId", "string");
            // ITimeModified is the one "long" column and goes through the Int64 pair; ConvertDates
            // also derives it from TimeModified.
            AddField("ITimeModified", "long");
			AddField("IsDeleted", "int");
            AddField("IsFree", "int");
            AddField("SingleQty", "double");
            AddField("SingleRate", "double");
            AddField("Family", "string");
            AddField("QtyPerCase", "double");
        }

        /// <summary>
        /// Sets a double type field
        /// </summary>
        /// <param name="sName">name of the field</param>
        /// <param name="dbValue">value of the field</param>
        public override void SetDoubleValue(string sName, double dbValue)
		{
            /// BackOrderQty
            if (sName.CompareTo("BackOrderQty") == 0)
			{
				// The ifs are separate rather than an else chain, so a name is compared against
				// all eight double fields even after a match. The base setter runs on every call,
				// matched or not. A null sName throws NullReferenceException at the first
				// CompareTo.
				BackOrderQty = dbValue;
			}
            /// Rate
            if (sName.CompareTo("Rate") == 0)
			{
				Rate = dbValue;
			}
            /// Quantity
            if (sName.CompareTo("Quantity") == 0)
			{
				Quantity = dbValue;
			}
            /// Amount
            if (sName.CompareTo("Amount") == 0)
			{
				Amount = dbValue;
			}
            /// RatePercent
            if (sName.CompareTo("RatePercent") == 0)
			{
				RatePercent = dbValue;
			}

            // Example: SetDoubleValue("Quantity", 3.5) sets Quantity to 3.5, fails the three later
            // comparisons, and still passes ("Quantity", 3.5) to the base setter.
            if (sName.CompareTo("SingleQty") == 0)
            {
                SingleQty = dbValue;
            }
            if (sName.CompareTo("SingleRate") == 0)
            {
                SingleRate = dbValue;
            }
            if (sName.CompareTo("QtyPerCase") == 0)
            {
                QtyPerCase = dbValue;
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
            /// RadiusLineNumber
            if (sName.CompareTo("RadiusLineNumber") == 0)
			{
				// Handles the seven "int" columns in the same way. SetInt32Value("Status", 1)
				// changes nothing here because this class has no Status, and only the base setter
				// sees it.
				RadiusLineNumber = nValue;
			}
            /// LineNumber
            if (sName.CompareTo("LineNumber") == 0)
			{
				LineNumber = nValue;
			}
            /// SyncPending
            if (sName.CompareTo("SyncPending") == 0)
			{
				SyncPending = nValue;
			}
            /// IsDeleted
            if (sName.CompareTo("IsDeleted") == 0)
			{
				IsDeleted = nValue;
			}
            /// IsFree
            if (sName.CompareTo("IsFree") == 0)
			{
				IsFree = nValue;
			}
            /// Invoiced
            if (sName.CompareTo("Invoiced") == 0)
			{
				Invoiced = nValue;
			}
            /// IsManuallyClosed
            if (sName.CompareTo("IsManuallyClosed") == 0)
			{
				IsManuallyClosed = nValue;
			}

            /// parent class
            base.SetInt32Value(sName, nValue);
		}

		/// <summary>
		/// Only ITimeModified is handled here; the next ConvertDates call overwrites a value stored
		/// this way.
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
		/// Covers all 24 "string" columns. Setting TimeModified here does not touch ITimeModified
		/// until ConvertDates runs.
		/// </summary>
		public override void SetStringValue(string sName, string sValue)
		{
			/// SalesOrderId
			if (sName.CompareTo("SalesOrderId") == 0)
			{
				SalesOrderId = sValue;
			}
			/// Identifier
			if (sName.CompareTo("Identifier") == 0)
			{
				Identifier = sValue;
			}
			/// TimeModified
			if (sName.CompareTo("TimeModified") == 0)
			{
				TimeModified = sValue;
			}
			/// BackQtyResposeNote
			if (sName.CompareTo("BackQtyResposeNote") == 0)
			{
				BackQtyResposeNote = sValue;
			}
			/// InventorySiteId
			if (sName.CompareTo("InventorySiteId") == 0)
			{
				InventorySiteId = sValue;
			}
			/// InventorySiteIdentifier
			if (sName.CompareTo("InventorySiteIdentifier") == 0)
			{
				InventorySiteIdentifier = sValue;
			}
			/// InventorySite
			if (sName.CompareTo("InventorySite") == 0)
			{
				InventorySite = sValue;
			}
			/// OverrideUOMSetId
			if (sName.CompareTo("OverrideUOMSetId") == 0)
			{
				OverrideUOMSetId = sValue;
			}
			/// PriceLevelId
			if (sName.CompareTo("PriceLevelId") == 0)
			{
				PriceLevelId = sValue;
			}
			/// ItemId
			if (sName.CompareTo("ItemId") == 0)
			{
				ItemId = sValue;
			}
			/// ItemLineRepNotes
			if (sName.CompareTo("ItemLineRepNotes") == 0)
			{
				ItemLineRepNotes = sValue;
			}
			/// SalesTaxCode
			if (sName.CompareTo("SalesTaxCode") == 0)
			{
				SalesTaxCode = sValue;
			}
			/// SalesTaxCodeId
			if (sName.CompareTo("SalesTaxCodeId") == 0)
			{
				SalesTaxCodeId = sValue;
			}
			/// SalesTaxCodeIdentifier
			if (sName.CompareTo("SalesTaxCodeIdentifier") == 0)
			{
				SalesTaxCodeIdentifier = sValue;
			}
			/// Other1
			if (sName.CompareTo("Other1") == 0)
			{
				Other1 = sValue;
			}
			/// Other2
			if (sName.CompareTo("Other2") == 0)
			{
				Other2 = sValue;
			}
			/// LotNumber
			if (sName.CompareTo("LotNumber") == 0)
			{
				LotNumber = sValue;
			}
			/// Desc
			if (sName.CompareTo("Desc") == 0)
			{
				Desc = sValue;
			}
			/// InventorySiteLocationId
			if (sName.CompareTo("InventorySiteLocationId") == 0)
			{
				InventorySiteLocationId = sValue;
			}
			/// OptionForPriceRuleConflict
			if (sName.CompareTo("OptionForPriceRuleConflict") == 0)
			{
				OptionForPriceRuleConflict = sValue;
			}
			/// SerialNumber
			if (sName.CompareTo("SerialNumber") == 0)
			{
				SerialNumber = sValue;
			}
			/// UnitOfMeasureId
			if (sName.CompareTo("UnitOfMeasureId") == 0)
			{
				UnitOfMeasureId = sValue;
			}
            /// Item Type ID
			if (sName.CompareTo("ItemTypeId") == 0)
			{
				ItemTypeId = sValue;
            }
            if (sName.CompareTo("Family") == 0)
            {
                Family = sValue;
            }

            /// parent class
            base.SetStringValue(sName, sValue);
		}

		/// <summary>
		/// Returns on the first match, so at most one property is read; unmatched names fall
		/// through to the base getter. The result is "" rather than null unless a caller stored
		/// null.
		/// </summary>
		public override string GetStringValue(string sName)
		{
			/// SalesOrderId
			if (sName.CompareTo("SalesOrderId") == 0)
			{
				return SalesOrderId;
			}
			/// Identifier
			if (sName.CompareTo("Identifier") == 0)
			{
				return Identifier;
			}
			/// TimeModified
			if (sName.CompareTo("TimeModified") == 0)
			{
				return TimeModified;
			}
			/// BackQtyResposeNote
			if (sName.CompareTo("BackQtyResposeNote") == 0)
			{
				return BackQtyResposeNote;
			}
			/// InventorySiteId
			if (sName.CompareTo("InventorySiteId") == 0)
			{
				return InventorySiteId;
			}
			/// InventorySiteIdentifier
			if (sName.CompareTo("InventorySiteIdentifier") == 0)
			{
				return InventorySiteIdentifier;
			}
			/// InventorySite
			if (sName.CompareTo("InventorySite") == 0)
			{
				return InventorySite;
			}
			/// OverrideUOMSetId
			if (sName.CompareTo("OverrideUOMSetId") == 0)
			{
				return OverrideUOMSetId;
			}
			/// PriceLevelId
			if (sName.CompareTo("PriceLevelId") == 0)
			{
				return PriceLevelId;
			}
			/// ItemId
			if (sName.CompareTo("ItemId") == 0)
			{
				return ItemId;
			}
			/// ItemLineRepNotes
			if (sName.CompareTo("ItemLineRepNotes") == 0)
			{
				return ItemLineRepNotes;
			}
			/// SalesTaxCode
			if (sName.CompareTo("SalesTaxCode") == 0)
			{
				return SalesTaxCode;
			}
			/// SalesTaxCodeId
			if (sName.CompareTo("SalesTaxCodeId") == 0)
			{
				return SalesTaxCodeId;
			}
			/// SalesTaxCodeIdentifier
			if (sName.CompareTo("SalesTaxCodeIdentifier") == 0)
			{
				return SalesTaxCodeIdentifier;
			}
			/// Other1
			if (sName.CompareTo("Other1") == 0)
			{
				return Other1;
			}
			/// Other2
			if (sName.CompareTo("Other2") == 0)
			{
				return Other2;
			}
			/// LotNumber
			if (sName.CompareTo("LotNumber") == 0)
			{
				return LotNumber;
			}
			/// Desc
			if (sName.CompareTo("Desc") == 0)
			{
				return Desc;
			}
			/// InventorySiteLocationId
			if (sName.CompareTo("InventorySiteLocationId") == 0)
			{
				return InventorySiteLocationId;
			}
			/// OptionForPriceRuleConflict
			if (sName.CompareTo("OptionForPriceRuleConflict") == 0)
			{
				return OptionForPriceRuleConflict;
			}
			/// SerialNumber
			if (sName.CompareTo("SerialNumber") == 0)
			{
				return SerialNumber;
			}
			/// UnitOfMeasureId
			if (sName.CompareTo("UnitOfMeasureId") == 0)
			{
				return UnitOfMeasureId;
			}
            /// Item Type ID
			if (sName.CompareTo("ItemTypeId") == 0)
			{
                return ItemTypeId;
            }
            if (sName.CompareTo("Family") == 0)
            {
                return Family;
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
            /// BackOrderQty
            if (sName.CompareTo("BackOrderQty") == 0)
			{
				// Same early-return lookup over the eight double columns; any other name is
				// answered by the base class.
				return BackOrderQty;
			}
            /// Rate
            if (sName.CompareTo("Rate") == 0)
			{
				return Rate;
			}
            /// Quantity
            if (sName.CompareTo("Quantity") == 0)
			{
				return Quantity;
			}
            /// Amount
            if (sName.CompareTo("Amount") == 0)
			{
				return Amount;
			}
            /// RatePercent
            if (sName.CompareTo("RatePercent") == 0)
			{
				return RatePercent;
			}

            if (sName.CompareTo("SingleQty") == 0)
            {
                return SingleQty;
            }
            if (sName.CompareTo("SingleRate") == 0)
            {
                return SingleRate;
            }
            if (sName.CompareTo("QtyPerCase") == 0)
            {
                return QtyPerCase;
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
            /// RadiusLineNumber
            if (sName.CompareTo("RadiusLineNumber") == 0)
			{
				// Same lookup over the seven int columns, with base fallback.
				return RadiusLineNumber;
			}
            /// LineNumber
            if (sName.CompareTo("LineNumber") == 0)
			{
				return LineNumber;
			}
            /// SyncPending
            if (sName.CompareTo("SyncPending") == 0)
			{
				return SyncPending;
			}
            /// IsDeleted
            if (sName.CompareTo("IsDeleted") == 0)
			{
				return IsDeleted;
			}
            /// IsFree
            if (sName.CompareTo("IsFree") == 0)
			{
				return IsFree;
			}
            /// Invoiced
            if (sName.CompareTo("Invoiced") == 0)
			{
				return Invoiced;
			}
            /// IsManuallyClosed
            if (sName.CompareTo("IsManuallyClosed") == 0)
			{
				return IsManuallyClosed;
			}

            /// parent class
            return base.GetInt32Value(sName);
		}

		public override Int64 GetInt64Value(string sName)
		{
            // ITimeModified is the only Int64 column this class answers itself.
            if (sName.CompareTo("ITimeModified") == 0)
            {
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
            // Recomputes ITimeModified from the TimeModified text through LQDate. Call it after
            // TimeModified changes, or ITimeModified keeps the older number.
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
		}

        /// <summary>
        /// Goes the opposite way from ConvertDates: it formats ITimeModified as text. The result
        /// follows the tick value, so it shows 0 or a value from SetInt64Value if ConvertDates has
        /// not run.
        /// </summary>
        public String UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

		/// <summary>
		/// The ForeignKey attribute names this same property; ParentModel below holds the in-memory
		/// order object.
		/// </summary>
		[ForeignKey("SalesOrderId")]
		public string SalesOrderId { get; set; }

        public double BackOrderQty { get; set; }

        public string BackQtyResposeNote { get; set; }

        public int LineNumber { get; set; }

        public string Identifier { get; set; }

        public string InventorySiteId { get; set; }

        public string InventorySiteIdentifier { get; set; }

        public string InventorySite { get; set; }

        public string OverrideUOMSetId { get; set; }

        public double Rate { get; set; }

        public string PriceLevelId { get; set; }

        public string ItemId { get; set; }

        public double Quantity { get; set; }

        public int RadiusLineNumber { get; set; }

        public string ItemLineRepNotes { get; set; }

        public double Amount { get; set; }

        public string SalesTaxCode { get; set; }

        public string SalesTaxCodeId { get; set; }

        public string SalesTaxCodeIdentifier { get; set; }

        public double RatePercent { get; set; }

        public int Invoiced { get; set; }

        public int IsManuallyClosed { get; set; }

        public string Other1 { get; set; }

        public string Other2 { get; set; }

        public string LotNumber { get; set; }

        public string Desc { get; set; }

        public string InventorySiteLocationId { get; set; }

        public string OptionForPriceRuleConflict { get; set; }

        public string SerialNumber { get; set; }

        public string UnitOfMeasureId { get; set; }

        /// <summary>
        /// UnitOfMeasureRatio has no AddField entry and no branch in the named accessors, so only
        /// direct property access reads or sets it.
        /// </summary>
        public double UnitOfMeasureRatio { get; set; }

        public string TimeModified { get; set; }

        public Int64 ITimeModified { get; set; }

        public int IsDeleted { get; set; }

        public int IsFree { get; set; }

        public int SyncPending { get; set; }

        public string ItemTypeId { get; set; }

		/// <summary>
		/// The sqlite-net Ignore attribute keeps this reference out of the table mapping; nothing
		/// in this class assigns it.
		/// </summary>
		[SQLite.IgnoreAttribute]
		public SalesOrder ParentModel { get; set; }

		/// <summary>
		/// Also excluded from mapping; the getter has no setter and returns true for every
		/// instance.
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
        /// These four are registered in the constructor and handled by the double and string
        /// accessors like the older columns.
        /// </summary>
        public double SingleQty { get; set; }
        public double SingleRate { get; set; }
        public string Family { get; set; }
        public double QtyPerCase { get; set; }

        /// <summary>
        /// IsManualPricing, like UnitOfMeasureRatio, has no AddField entry and no accessor branch.
        /// </summary>
        public bool IsManualPricing { get; set; }

    }
}
