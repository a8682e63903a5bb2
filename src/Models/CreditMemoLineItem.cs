/*
 * Defines two kinds of credit memo record: the line items and the custom-field values attached to
 * them. Each kind comes in a GenericItem-based form and a plain Server form. The GenericItem forms
 * name their tables, register every column with a type tag through AddField, and override typed
 * Set/Get methods that route a column name to the matching property and then to the base class.
 * Loaded values arrive by name through SetStringValue, SetInt32Value, SetInt64Value or
 * SetDoubleValue. ConvertDates must run after TimeModified is filled, to derive ITimeModified. The
 * Server forms carry the same properties plus ID, with no field registry or name routing.
 */
using System.ComponentModel.DataAnnotations.Schema;
using BelraTro.Helpers;

namespace BelraTro.Models;

/// <summary>
/// Line item of a credit memo held as a GenericItem: the inherited m_ names and AddField registry
/// describe the table, while this class holds the typed properties and maps column names onto them.
/// </summary>
public class CreditMemoLineItem : GenericItem
{
	/// <summary>
	/// Sets up table naming, gives every property a non-null starting value (empty string or 0) and
	/// registers the columns, so a new object reads back empty strings and zeros until the setters
	/// are called.
	/// </summary>
	public CreditMemoLineItem()
	{
		// Initialize the TableName and HumanReadableName of the table from which the object will be fetched.
		m_sTableName = "CreditMemoLineItem";
		m_sAPITableName = "CreditMemoLineItem";
		m_sHumanReadableName = "CreditMemoLineItem";
		m_sHumanReadablePluralName = "CreditMemoLineItems";

		// Copies m_sAPITableName, so it must stay after that assignment; placed earlier it would
		// copy whatever the field held before.
		m_sRadiusSyncTableName = m_sAPITableName;
		m_isCustomfieldTable = false;

		//Initlaise value of the members.

		CreditMemoId = string.Empty;
		Desc = string.Empty;
		Identifier = string.Empty;
		InventorySiteId = string.Empty;
		InventorySiteIdentifier = string.Empty;
		IsDeleted = 0;
		Amount = 0;
		Quantity = 0;
		Rate = 0;
		lTxnDate = 0;
		lUpdated = 0;
		OverrideUOMSetId = string.Empty;
		PriceLevelId = string.Empty;
		ItemId = string.Empty;
		Status = 0;
		TimeModified = string.Empty;
		InventorySiteLocationId = string.Empty;
		LotNumber = string.Empty;
		Other1 = string.Empty;
		Other2 = string.Empty;
		PaymentGroupingCode = 0;
		PaymentStatus = string.Empty;
		RatePercent = 0;
		SalesTaxCode = string.Empty;
		SalesTaxCodeId = string.Empty;
		SalesTaxCodeIdentifier = string.Empty;
		SerialNumber = string.Empty;
		TimeCreated = string.Empty;

		// ITimeModified stays 0 until ConvertDates or SetInt64Value assigns it.
		SyncPending = 0;
		ITimeModified = 0;

		// The names registered here are the same strings the typed overrides compare against, and
		// each tag matches the override family that handles that name, e.g. "double" for Amount,
		// which SetDoubleValue and GetDoubleValue handle.
		AddField("CreditMemoId", "string");
		AddField("Desc", "string");
		AddField("Identifier", "string");
		AddField("InventorySiteId", "string");
		AddField("InventorySiteIdentifier", "string");
		AddField("IsDeleted", "int");
		AddField("Amount", "double");
		AddField("Quantity", "double");
		AddField("Rate", "double");
		AddField("lTxnDate", "long");
		AddField("lUpdated", "long");
		AddField("OverrideUOMSetId", "string");
		AddField("PriceLevelId", "string");
		AddField("ItemId", "string");
		AddField("Status", "int");
		AddField("TimeModified", "string");
		AddField("InventorySiteLocationId", "string");
		AddField("LotNumber", "string");
		AddField("Other1", "string");
		AddField("Other2", "string");
		AddField("PaymentGroupingCode", "int");
		AddField("PaymentStatus", "string");
		AddField("RatePercent", "double");
		AddField("SalesTaxCode", "string");
		AddField("SalesTaxCodeId", "string");
		AddField("SalesTaxCodeIdentifier", "string");
		AddField("SerialNumber", "string");
		AddField("TimeCreated", "string");
		AddField("SyncPending", "int");
		AddField("ITimeModified", "long");
	}
	/// <summary>
	/// Assigns the double column named sName to its property, then always forwards the same pair to
	/// base.SetDoubleValue, so the base class sees every value too. Names not listed here, or
	/// listed under another type (SetDoubleValue("Status", 1) for example), leave this class's
	/// properties unchanged and only reach the base. Example: SetDoubleValue("Quantity", 3.5) sets
	/// Quantity to 3.5, then calls the base with "Quantity", 3.5.
	/// </summary>
	public override void SetDoubleValue(string sName, double dbValue)
	{
		if (sName.CompareTo("Amount") == 0) Amount = dbValue;

		if (sName.CompareTo("Quantity") == 0) Quantity = dbValue;

		if (sName.CompareTo("Rate") == 0) Rate = dbValue;

		if (sName.CompareTo("RatePercent") == 0) RatePercent = dbValue;
		base.SetDoubleValue(sName, dbValue);

	}
	/// <summary>
	/// Same pattern for int columns: SyncPending, IsDeleted, Status and PaymentGroupingCode are set
	/// on a name match, and the call is always forwarded to the base afterwards.
	/// </summary>
	public override void SetInt32Value(string sName, int nValue)
	{
		if (sName.CompareTo("SyncPending") == 0) SyncPending = nValue;

		if (sName.CompareTo("IsDeleted") == 0) IsDeleted = nValue;

		if (sName.CompareTo("Status") == 0) Status = nValue;

		if (sName.CompareTo("PaymentGroupingCode") == 0) PaymentGroupingCode = nValue;
		base.SetInt32Value(sName, nValue);

	}
	/// <summary>
	/// Handles the three long columns; an ITimeModified set here is overwritten the next time
	/// ConvertDates runs.
	/// </summary>
	public override void SetInt64Value(string sName, long lValue)
	{
		if (sName.CompareTo("ITimeModified") == 0) ITimeModified = lValue;

		if (sName.CompareTo("lTxnDate") == 0) lTxnDate = lValue;

		if (sName.CompareTo("lUpdated") == 0) lUpdated = lValue;
		base.SetInt64Value(sName, lValue);

	}
	/// <summary>
	/// Tests sName against every string column in turn without stopping at a match, then calls the
	/// base. A column of another type passed here, such as "Amount", changes no property of this
	/// class and only reaches base.SetStringValue. The value is stored as given, so a null sValue
	/// replaces the empty string set by the constructor.
	/// </summary>
	public override void SetStringValue(string sName, string sValue)
	{
		if (sName.CompareTo("CreditMemoId") == 0) CreditMemoId = sValue;

		if (sName.CompareTo("CreditMemoId") == 0) CreditMemoId = sValue;

		if (sName.CompareTo("Desc") == 0) Desc = sValue;

		if (sName.CompareTo("Identifier") == 0) Identifier = sValue;

		if (sName.CompareTo("InventorySiteId") == 0) InventorySiteId = sValue;

		if (sName.CompareTo("InventorySiteIdentifier") == 0) InventorySiteIdentifier = sValue;

		if (sName.CompareTo("PriceLevelId") == 0) PriceLevelId = sValue;

		if (sName.CompareTo("ItemId") == 0) ItemId = sValue;

		if (sName.CompareTo("TimeModified") == 0) TimeModified = sValue;

		if (sName.CompareTo("InventorySiteLocationId") == 0) InventorySiteLocationId = sValue;

		if (sName.CompareTo("OverrideUOMSetId") == 0) OverrideUOMSetId = sValue;

		if (sName.CompareTo("LotNumber") == 0) LotNumber = sValue;

		if (sName.CompareTo("Other1") == 0) Other1 = sValue;

		if (sName.CompareTo("Other2") == 0) Other2 = sValue;

		if (sName.CompareTo("PaymentStatus") == 0) PaymentStatus = sValue;

		if (sName.CompareTo("SalesTaxCode") == 0) SalesTaxCode = sValue;

		if (sName.CompareTo("SalesTaxCodeId") == 0) SalesTaxCodeId = sValue;

		if (sName.CompareTo("SalesTaxCodeIdentifier") == 0) SalesTaxCodeIdentifier = sValue;

		if (sName.CompareTo("SerialNumber") == 0) SerialNumber = sValue;

		if (sName.CompareTo("TimeCreated") == 0) TimeCreated = sValue;

		if (sName.CompareTo("TimeModified") == 0) TimeModified = sValue;
		base.SetStringValue(sName, sValue);

	}
	/// <summary>
	/// Returns at the first matching name, otherwise defers to base.GetStringValue; only string
	/// columns are answered here, so asking for "Amount" goes to the base rather than formatting
	/// the double.
	/// </summary>
	public override string GetStringValue(string sName)
	{
		if (sName.CompareTo("CreditMemoId") == 0) return CreditMemoId;

		if (sName.CompareTo("Desc") == 0) return Desc;

		if (sName.CompareTo("Identifier") == 0) return Identifier;

		if (sName.CompareTo("InventorySiteId") == 0) return InventorySiteId;

		if (sName.CompareTo("InventorySiteIdentifier") == 0) return InventorySiteIdentifier;

		if (sName.CompareTo("PriceLevelId") == 0) return PriceLevelId;

		if (sName.CompareTo("ItemId") == 0) return ItemId;

		if (sName.CompareTo("TimeModified") == 0) return TimeModified;

		if (sName.CompareTo("InventorySiteLocationId") == 0) return InventorySiteLocationId;

		if (sName.CompareTo("OverrideUOMSetId") == 0) return OverrideUOMSetId;

		if (sName.CompareTo("LotNumber") == 0) return LotNumber;

		if (sName.CompareTo("Other1") == 0) return Other1;

		if (sName.CompareTo("Other2") == 0) return Other2;

		if (sName.CompareTo("PaymentStatus") == 0) return PaymentStatus;

		if (sName.CompareTo("SalesTaxCode") == 0) return SalesTaxCode;

		if (sName.CompareTo("SalesTaxCodeId") == 0) return SalesTaxCodeId;

		if (sName.CompareTo("SalesTaxCodeIdentifier") == 0) return SalesTaxCodeIdentifier;

		if (sName.CompareTo("SerialNumber") == 0) return SerialNumber;

		if (sName.CompareTo("TimeCreated") == 0) return TimeCreated;

		if (sName.CompareTo("TimeModified") == 0) return TimeModified;
		return base.GetStringValue(sName);

	}
	/// <summary>
	/// Returns one of the four double columns by name, else the base result.
	/// </summary>
	public override double GetDoubleValue(string sName)
	{
		if (sName.CompareTo("Amount") == 0) return Amount;

		if (sName.CompareTo("Quantity") == 0) return Quantity;

		if (sName.CompareTo("Rate") == 0) return Rate;

		if (sName.CompareTo("RatePercent") == 0) return RatePercent;
		return base.GetDoubleValue(sName);

	}
	/// <summary>
	/// Int counterpart of the getters above; the order of checks has no effect because the names
	/// are distinct.
	/// </summary>
	public override int GetInt32Value(string sName)
	{
		if (sName.CompareTo("Status") == 0) return Status;

		if (sName.CompareTo("SyncPending") == 0) return SyncPending;

		if (sName.CompareTo("IsDeleted") == 0) return IsDeleted;

		if (sName.CompareTo("PaymentGroupingCode") == 0) return PaymentGroupingCode;
		return base.GetInt32Value(sName);

	}
	/// <summary>
	/// Long counterpart; ITimeModified reflects whichever of ConvertDates or SetInt64Value ran
	/// last.
	/// </summary>
	public override long GetInt64Value(string sName)
	{
		if (sName.CompareTo("lTxnDate") == 0) return lTxnDate;

		if (sName.CompareTo("lUpdated") == 0) return lUpdated;

		if (sName.CompareTo("ITimeModified") == 0) return ITimeModified;
		return base.GetInt64Value(sName);

	}

	/// <summary>
	/// Derives ITimeModified from the TimeModified text via LQDate.GetInt64TicksFromDateTime, so it
	/// must be called after TimeModified is loaded. Setting TimeModified alone never updates
	/// ITimeModified, and an empty TimeModified (the constructor default) is passed to the helper
	/// as is.
	/// </summary>
	public override void ConvertDates()
	{
		ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);

	}
	/// <summary>
	/// Carries the ForeignKey data annotation from System.ComponentModel.DataAnnotations.Schema,
	/// naming this same property; it is the only property in these classes with a schema attribute.
	/// </summary>
	[ForeignKey(nameof(CreditMemoId))]
	public string CreditMemoId { get; set; }
	public string Desc { get; set; }
	public string Identifier { get; set; }
	public string InventorySiteId { get; set; }
	public string InventorySiteIdentifier { get; set; }
	public int IsDeleted { get; set; }
	public double Amount { get; set; }
	public double Quantity { get; set; }
	public double Rate { get; set; }
	public long lTxnDate { get; set; }
	public long lUpdated { get; set; }
	public string OverrideUOMSetId { get; set; }
	public string PriceLevelId { get; set; }
	public string ItemId { get; set; }
	public int Status { get; set; }
	public string TimeModified { get; set; }
	public string InventorySiteLocationId { get; set; }
	public string LotNumber { get; set; }
	public string Other1 { get; set; }
	public string Other2 { get; set; }
	public int PaymentGroupingCode { get; set; }
	public string PaymentStatus { get; set; }
	public double RatePercent { get; set; }
	public string SalesTaxCode { get; set; }
	public string SalesTaxCodeId { get; set; }
	public string SalesTaxCodeIdentifier { get; set; }
	public string SerialNumber { get; set; }
	public string TimeCreated { get; set; }
	public int SyncPending { get; set; }
	/// <summary>
	/// Numeric form of TimeModified, filled by ConvertDates.
	/// </summary>
	public long ITimeModified { get; set; }
}


/// <summary>
/// Plain property bag with the line item's columns plus ID. It has no base class, table names,
/// AddField registry or ConvertDates, so nothing routes values into it by column name and
/// ITimeModified holds whatever the caller assigns.
/// </summary>
public class CreditMemoLineItemServer

{

	public string ID { get; set; }
	public string CreditMemoId { get; set; }
	public string Desc { get; set; }
	public string Identifier { get; set; }
	public string InventorySiteId { get; set; }
	public string InventorySiteIdentifier { get; set; }
	public int IsDeleted { get; set; }
	public double Amount { get; set; }
	public double Quantity { get; set; }
	public double Rate { get; set; }
	public long lTxnDate { get; set; }
	public long lUpdated { get; set; }
	public string OverrideUOMSetId { get; set; }
	public string PriceLevelId { get; set; }
	public string ItemId { get; set; }
	public int Status { get; set; }
	public string TimeModified { get; set; }
	public string InventorySiteLocationId { get; set; }
	public string LotNumber { get; set; }
	public string Other1 { get; set; }
	public string Other2 { get; set; }
	public int PaymentGroupingCode { get; set; }
	public string PaymentStatus { get; set; }
	public double RatePercent { get; set; }
	public string SalesTaxCode { get; set; }
	public string SalesTaxCodeId { get; set; }
	public string SalesTaxCodeIdentifier { get; set; }
	public string SerialNumber { get; set; }
	public string TimeCreated { get; set; }
	public int SyncPending { get; set; }
	public long ITimeModified { get; set; }

	/// <summary>
	/// Starts every string, ID included, at empty and every number at 0, so a fresh instance holds
	/// no null strings.
	/// </summary>
	public CreditMemoLineItemServer()
	{
		//Initlaise value of the members.
		ID = string.Empty;
		CreditMemoId = string.Empty;
		Desc = string.Empty;
		Identifier = string.Empty;
		InventorySiteId = string.Empty;
		InventorySiteIdentifier = string.Empty;
		IsDeleted = 0;
		Amount = 0;
		Quantity = 0;
		Rate = 0;
		lTxnDate = 0;
		lUpdated = 0;
		OverrideUOMSetId = string.Empty;
		PriceLevelId = string.Empty;
		ItemId = string.Empty;
		Status = 0;
		TimeModified = string.Empty;
		InventorySiteLocationId = string.Empty;
		LotNumber = string.Empty;
		Other1 = string.Empty;
		Other2 = string.Empty;
		PaymentGroupingCode = 0;
		PaymentStatus = string.Empty;
		RatePercent = 0;
		SalesTaxCode = string.Empty;
		SalesTaxCodeId = string.Empty;
		SalesTaxCodeIdentifier = string.Empty;
		SerialNumber = string.Empty;
		TimeCreated = string.Empty;
		SyncPending = 0;
		ITimeModified = 0;
	}

}
/// <summary>
/// Custom-field value attached to a credit memo line item, stored as a GenericItem with its own
/// table names; it refers to both the memo and the line item by Id and by Identifier.
/// </summary>
public class CreditMemoLineItemCustomFieldsData : GenericItem
{
	/// <summary>
	/// Registers fourteen columns; IsActive and IsDeleted are registered but not assigned here, so
	/// they start at the int default of 0.
	/// </summary>
	public CreditMemoLineItemCustomFieldsData()
	{
		// Initialize the TableName and HumanReadableName of the table from which the object will be fetched.
		m_sTableName = "CreditMemoLineItemCustomFieldsData";
		m_sAPITableName = "CreditMemoLineItemCustomFieldsData";
		m_sHumanReadableName = "CreditMemoLineItemCustomFieldsData";
		m_sHumanReadablePluralName = "CreditMemoLineItemCustomFieldsData";
		// Must follow the m_sAPITableName assignment for the same reason as in CreditMemoLineItem.
		m_sRadiusSyncTableName = m_sAPITableName;
		m_isCustomfieldTable = false;

		//Initlaise value of the members.

		OwnerID = string.Empty;
		CustomFieldId = string.Empty;
		CustomFieldIdentifier = string.Empty;
		DataExtValue = string.Empty;
		CreditMemoId = string.Empty;
		CreditMemoIdentifier = string.Empty;
		CreditMemoLineItemId = string.Empty;
		CreditMemoLineItemIdentifier = string.Empty;
		TimeCreated = string.Empty;
		SyncPending = 0;
		ITimeModified = 0;
		TimeModified = string.Empty;

		AddField("OwnerID", "string");
		AddField("CustomFieldId", "string");
		AddField("CustomFieldIdentifier", "string");
		AddField("DataExtValue", "string");
		AddField("CreditMemoId", "string");
		AddField("CreditMemoIdentifier", "string");
		AddField("CreditMemoLineItemId", "string");
		AddField("CreditMemoLineItemIdentifier", "string");
		AddField("IsActive", "int");
		AddField("IsDeleted", "int");
		AddField("TimeCreated", "string");
		AddField("TimeModified", "string");
		AddField("SyncPending", "int");
		AddField("ITimeModified", "long");
	}
	/// <summary>
	/// Routes SyncPending, IsDeleted and IsActive, then forwards to the base; this class has no
	/// double override, so SetDoubleValue calls go straight to the inherited version.
	/// </summary>
	public override void SetInt32Value(string sName, int nValue)
	{
		if (sName.CompareTo("SyncPending") == 0) SyncPending = nValue;

		if (sName.CompareTo("IsDeleted") == 0) IsDeleted = nValue;

		if (sName.CompareTo("IsActive") == 0) IsActive = nValue;
		base.SetInt32Value(sName, nValue);

	}
	public override void SetInt64Value(string sName, long lValue)
	{
		if (sName.CompareTo("ITimeModified") == 0) ITimeModified = lValue;
		base.SetInt64Value(sName, lValue);

	}
	/// <summary>
	/// Same routing without early exit, over the ten string columns, followed by the base call.
	/// </summary>
	public override void SetStringValue(string sName, string sValue)
	{
		if (sName.CompareTo("OwnerID") == 0) OwnerID = sValue;

		if (sName.CompareTo("CustomFieldId") == 0) CustomFieldId = sValue;

		if (sName.CompareTo("CustomFieldIdentifier") == 0) CustomFieldIdentifier = sValue;

		if (sName.CompareTo("DataExtValue") == 0) DataExtValue = sValue;

		if (sName.CompareTo("CreditMemoId") == 0) CreditMemoId = sValue;

		if (sName.CompareTo("CreditMemoIdentifier") == 0) CreditMemoIdentifier = sValue;

		if (sName.CompareTo("CreditMemoLineItemId") == 0) CreditMemoLineItemId = sValue;

		if (sName.CompareTo("CreditMemoLineItemIdentifier") == 0) CreditMemoLineItemIdentifier = sValue;

		if (sName.CompareTo("TimeCreated") == 0) TimeCreated = sValue;

		if (sName.CompareTo("TimeModified") == 0) TimeModified = sValue;
		base.SetStringValue(sName, sValue);

	}
	/// <summary>
	/// The first match returns; names that are unknown or not string columns go to
	/// base.GetStringValue.
	/// </summary>
	public override string GetStringValue(string sName)
	{
		if (sName.CompareTo("OwnerID") == 0) return OwnerID;

		if (sName.CompareTo("CustomFieldId") == 0) return CustomFieldId;

		if (sName.CompareTo("CustomFieldIdentifier") == 0) return CustomFieldIdentifier;

		if (sName.CompareTo("DataExtValue") == 0) return DataExtValue;

		if (sName.CompareTo("CreditMemoId") == 0) return CreditMemoId;

		if (sName.CompareTo("CreditMemoIdentifier") == 0) return CreditMemoIdentifier;

		if (sName.CompareTo("CreditMemoLineItemId") == 0) return CreditMemoLineItemId;

		if (sName.CompareTo("CreditMemoLineItemIdentifier") == 0) return CreditMemoLineItemIdentifier;

		if (sName.CompareTo("TimeCreated") == 0) return TimeCreated;

		if (sName.CompareTo("TimeModified") == 0) return TimeModified;
		return base.GetStringValue(sName);

	}
	/// <summary>
	/// Returns the three int columns by name; IsActive reads 0 until it is set, since the
	/// constructor leaves it at its default.
	/// </summary>
	public override int GetInt32Value(string sName)
	{
		if (sName.CompareTo("SyncPending") == 0) return SyncPending;

		if (sName.CompareTo("IsDeleted") == 0) return IsDeleted;

		if (sName.CompareTo("IsActive") == 0) return IsActive;
		return base.GetInt32Value(sName);

	}
	public override long GetInt64Value(string sName)
	{
		if (sName.CompareTo("ITimeModified") == 0) return ITimeModified;
		return base.GetInt64Value(sName);

	}

	/// <summary>
	/// Same derivation as in CreditMemoLineItem: rerun it whenever TimeModified has changed, or
	/// ITimeModified goes stale.
	/// </summary>
	public override void ConvertDates()
	{
		ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);

	}
	public string OwnerID { get; set; }
	public string CustomFieldId { get; set; }
	public string CustomFieldIdentifier { get; set; }
	public string DataExtValue { get; set; }
	public string CreditMemoId { get; set; }
	public string CreditMemoIdentifier { get; set; }
	public string CreditMemoLineItemId { get; set; }
	public string CreditMemoLineItemIdentifier { get; set; }
	public int IsDeleted { get; set; }
	public int IsActive { get; set; }
	public string TimeCreated { get; set; }
	public string TimeModified { get; set; }
	public int SyncPending { get; set; }
	public long ITimeModified { get; set; }
}

/// <summary>
/// Server-side shape of the custom-field row: the same properties plus ID, with no base class or
/// name routing.
/// </summary>
public class CreditMemoLineItemCustomFieldsDataServer

{

	public string ID { get; set; }
	public string OwnerID { get; set; }
	public string CustomFieldId { get; set; }
	public string CustomFieldIdentifier { get; set; }
	public string DataExtValue { get; set; }
	public string CreditMemoId { get; set; }
	public string CreditMemoIdentifier { get; set; }
	public string CreditMemoLineItemId { get; set; }
	public string CreditMemoLineItemIdentifier { get; set; }
	public int IsDeleted { get; set; }
	public int IsActive { get; set; }
	public string TimeCreated { get; set; }
	public string TimeModified { get; set; }
	public int SyncPending { get; set; }
	public long ITimeModified { get; set; }

	/// <summary>
	/// IsDeleted and IsActive are not assigned and so start at 0; every string, ID included, starts
	/// empty.
	/// </summary>
	public CreditMemoLineItemCustomFieldsDataServer()
	{
		//Initlaise value of the members.
		ID = string.Empty;
		OwnerID = string.Empty;
		CustomFieldId = string.Empty;
		CustomFieldIdentifier = string.Empty;
		DataExtValue = string.Empty;
		CreditMemoId = string.Empty;
		CreditMemoIdentifier = string.Empty;
		CreditMemoLineItemId = string.Empty;
		CreditMemoLineItemIdentifier = string.Empty;
		TimeModified = string.Empty;
		TimeCreated = string.Empty;
		SyncPending = 0;
		ITimeModified = 0;
	}

}
