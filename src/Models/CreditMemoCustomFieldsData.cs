/*
 * Stores one row linking CreditMemoId and CustomFieldId columns to a DataExtValue string, in the
 * same GenericItem pattern as the other models. The constructor names the table, sets defaults and
 * registers each column. Typed Set/Get overrides then map column names to properties, and any
 * unmatched name goes to the base class. String columns carry the ids, the value and the
 * timestamps, Int32 carries the flags, and Int64 carries only ITimeModified, which ConvertDates
 * derives from TimeModified. CreditMemoCustomFieldsDataServer is a plain property bag with an
 * extra ID column.
 */
using BelraTro.Helpers;
using System;

namespace BelraTro.Models
{
	public class CreditMemoCustomFieldsData : GenericItem
	{
		public CreditMemoCustomFieldsData()
		{
			m_sTableName = "CreditMemoCustomFieldsData";//Defines table name
			m_sAPITableName = "CreditMemoCustomFieldsData";
			m_sHumanReadableName = "CreditMemoCustomFieldsData";
			m_sHumanReadablePluralName = "CreditMemoCustomFieldsData";
			// Takes the current m_sAPITableName, so this line must follow that assignment.
			m_sRadiusSyncTableName = m_sAPITableName;
			m_isCustomfieldTable = false;
			OwnerID = string.Empty;
			CustomFieldId = string.Empty;
			CustomFieldIdentifier = string.Empty;
			DataExtValue = string.Empty;
			CreditMemoId = string.Empty;
			CreditMemoIdentifier = string.Empty;
			TimeCreated = string.Empty;
			SyncPending = 0;
			ITimeModified = 0;
			TimeModified = string.Empty;
			IsDeleted = 0;
			IsActive = 0;

			// String columns come first, then the int and long ones. Every name here has a
			// matching branch in the typed accessors below, spelled identically.
			AddField("OwnerID", "string");
			AddField("CustomFieldId", "string");
			AddField("CustomFieldIdentifier", "string");
			AddField("DataExtValue", "string");
			AddField("CreditMemoId", "string");
			AddField("CreditMemoIdentifier", "string");
			AddField("TimeCreated", "string");
			AddField("TimeModified", "string");

			AddField("SyncPending", "int");
			AddField("ITimeModified", "long");
			AddField("IsActive", "int");
			AddField("IsDeleted", "int");
		}


		// Column properties
		public string OwnerID { get; set; }
		public string CustomFieldId { get; set; }
		public string CustomFieldIdentifier { get; set; }
		public string DataExtValue { get; set; }
		public string CreditMemoId { get; set; }
		public string CreditMemoIdentifier { get; set; }
		public int IsDeleted { get; set; }
		public int IsActive { get; set; }
		public string TimeCreated { get; set; }

		public string TimeModified { get; set; }
		public int SyncPending { get; set; }
		public long ITimeModified { get; set; }


		/// <summary>
		/// Handles the three int flags with independent if statements, then always forwards to the
		/// base.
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
			if (sName.CompareTo("IsActive") == 0)
			{
				IsActive = nValue;
			}
			base.SetInt32Value(sName, nValue);
		}

		/// <summary>
		/// ITimeModified is the only long column. A value stored here is replaced the next time
		/// ConvertDates runs.
		/// </summary>
		public override void SetInt64Value(string sName, long lValue)
		{


			if (sName.CompareTo("ITimeModified") == 0)
			{
				ITimeModified = lValue;
			}
			base.SetInt64Value(sName, lValue);
		}

		/// <summary>
		/// Assigns any of the eight string columns, storing null as given, and always forwards the
		/// pair to GenericItem afterwards.
		/// </summary>
		public override void SetStringValue(string sName, string sValue)
		{

			if (sName.CompareTo("OwnerID") == 0)
			{
				OwnerID = sValue;
			}

			if (sName.CompareTo("CustomFieldId") == 0)
			{
				CustomFieldId = sValue;
			}

			if (sName.CompareTo("CustomFieldIdentifier") == 0)
			{
				CustomFieldIdentifier = sValue;
			}

			if (sName.CompareTo("DataExtValue") == 0)
			{
				DataExtValue = sValue;
			}

			if (sName.CompareTo("CreditMemoId") == 0)
			{
				CreditMemoId = sValue;
			}

			if (sName.CompareTo("CreditMemoIdentifier") == 0)
			{
				CreditMemoIdentifier = sValue;
			}

			if (sName.CompareTo("TimeCreated") == 0)
			{
				TimeCreated = sValue;
			}

			if (sName.CompareTo("TimeModified") == 0)
			{
				TimeModified = sValue;
			}
			base.SetStringValue(sName, sValue);
		}






		//Get Values



		public override string GetStringValue(string sName)
		{


			// Checks names in the same order as SetStringValue. An unmatched name, including an
			// int column name, is answered by the base class.
			if (sName.CompareTo("OwnerID") == 0)
			{
				return OwnerID;
			}

			if (sName.CompareTo("CustomFieldId") == 0)
			{
				return CustomFieldId;
			}

			if (sName.CompareTo("CustomFieldIdentifier") == 0)
			{
				return CustomFieldIdentifier;
			}

			if (sName.CompareTo("DataExtValue") == 0)
			{
				return DataExtValue;
			}

			if (sName.CompareTo("CreditMemoId") == 0)
			{
				return CreditMemoId;
			}

			if (sName.CompareTo("CreditMemoIdentifier") == 0)
			{
				return CreditMemoIdentifier;
			}

			if (sName.CompareTo("TimeCreated") == 0)
			{
				return TimeCreated;
			}

			if (sName.CompareTo("TimeModified") == 0)
			{
				return TimeModified;
			}

			return base.GetStringValue(sName);
		}



		/// <summary>
		/// Example: SetInt32Value("IsActive", 1) followed by GetInt32Value("IsActive") returns 1
		/// from the property. "isactive" in lower case misses every branch and goes to GenericItem.
		/// </summary>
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
			if (sName.CompareTo("IsActive") == 0)
			{
				return IsActive;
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
		/// Rebuilds ITimeModified from the TimeModified string with
		/// LQDate.GetInt64TicksFromDateTime, so it must run after TimeModified is loaded.
		/// TimeCreated has no long counterpart and is not converted.
		/// </summary>
		public override void ConvertDates()
		{
			ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
		}
	}
	/// <summary>
	/// Carries the same columns as CreditMemoCustomFieldsData plus an ID, without GenericItem
	/// registration or name-based accessors.
	/// </summary>
	public class CreditMemoCustomFieldsDataServer
	{
		public string ID { get; set; }
		public string OwnerID { get; set; }
		public string CustomFieldId { get; set; }
		public string CustomFieldIdentifier { get; set; }
		public string DataExtValue { get; set; }
		public string CreditMemoId { get; set; }
		public string CreditMemoIdentifier { get; set; }
		public int IsDeleted { get; set; }
		public int IsActive { get; set; }
		public string TimeCreated { get; set; }

		public string TimeModified { get; set; }
		public int SyncPending { get; set; }
		public long ITimeModified { get; set; }

		/// <summary>
		/// Empty strings and zeros, so no property starts as null.
		/// </summary>
		public CreditMemoCustomFieldsDataServer()
		{
			ID = string.Empty;
			OwnerID = string.Empty;
			CustomFieldId = string.Empty;
			CustomFieldIdentifier = string.Empty;
			DataExtValue = string.Empty;
			CreditMemoId = string.Empty;
			CreditMemoIdentifier = string.Empty;
			TimeModified = string.Empty;
			TimeCreated = string.Empty;
			SyncPending = 0;
			ITimeModified = 0;
			IsActive = 0;
			IsDeleted = 0;
		}
	}
}
