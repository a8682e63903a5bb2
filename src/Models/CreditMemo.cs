/*
 * Holds one credit memo record for the GenericItem machinery, plus CreditMemoServer, a plain shape
 * with the same columns. The CreditMemo constructor names the table, sets defaults and registers
 * each column with AddField. After that, code reads and writes columns by name through typed
 * Set/Get overrides: String covers ids, dates and text, Int32 covers flags and counts, Int64
 * covers the l-prefixed values and ITimeModified, and Double covers only Amount. ConvertDates
 * derives two of the long values from their string forms. It has to be called again whenever those
 * strings change, because the setters do not keep them in step.
 */
using BelraTro.Helpers;
using System;

namespace BelraTro.Models
{
	/// <summary>
	/// Unlike CompanyDetail, this model has a double amount column, and some dates appear twice, as
	/// text and as a long, such as ShipDate and lShipDate.
	/// </summary>
	public class CreditMemo : GenericItem
	{

		/// <summary>
		/// The implicit base constructor runs before this body, so the m_ fields below overwrite
		/// whatever GenericItem set.
		/// </summary>
		public CreditMemo()
		{
			m_sTableName = "CreditMemo";
			m_sAPITableName = "CreditMemo";
			m_sHumanReadableName = "CreditMemo";
			m_sHumanReadablePluralName = "CreditMemos";
			// Copies the current m_sAPITableName, so this line must stay after the assignment
			// above it. Placed earlier, it would copy the value from before "CreditMemo" was
			// assigned.
			m_sRadiusSyncTableName = m_sAPITableName;
			m_isCustomfieldTable = false;
			CustomerId = "";
			ReferenceNumber = "";
			Identifier = "";
			IsDeleted = 0;
			// The long date fields start at 0. lShipDate changes through ConvertDates or
			// SetInt64Value; lTxnDate and lUpdated change only through SetInt64Value, because
			// ConvertDates does not touch them.
			lShipDate = 0;
			lTxnDate = 0;
			lUpdated = 0;
			PONumber = "";
			RadiusMemoNumber = "";
			SalesRepId = "";
			ShipDate = "";
			ShipMethodId = "";
			Status = 0;
			TermsId = "";
			Amount = 0;
			Date = "";
			TimeModified = "";
			TimeCreated = "";
			CustomerSalesTaxCodeId = "";
			ItemCount = 0;
			DepartmentId = "";
			DueDate = "";
			FOB = "";
			AccountsReceivableId = "";
			Memo = "";
			Tax = 0;
			TaxItemId = "";
			TransactionCount = 0;
			// Column registrations. SyncPending and ITimeModified are registered without an
			// explicit default above; as int and long they start at 0.
			AddField("CustomerId", "string");
			AddField("ReferenceNumber", "string");
			AddField("Identifier", "string");
			AddField("IsDeleted", "int");
			AddField("lShipDate", "long");
			AddField("lTxnDate", "long");
			AddField("lUpdated", "long");
			AddField("PONumber", "string");
			AddField("RadiusMemoNumber", "string");
			AddField("SalesRepId", "string");
			AddField("ShipDate", "string");
			// Status is registered once, as "int", matching the property and the accessors.
			AddField("Status", "int");
			AddField("ShipMethodId", "string");
			AddField("TermsId", "string");
			// Amount is the only "double" column, which is why SetDoubleValue and GetDoubleValue
			// each have a single branch.
			AddField("Amount", "double");
			AddField("Date", "string");
			AddField("TimeModified", "string");
			AddField("TimeCreated", "string");
			AddField("CustomerSalesTaxCodeId", "string");
			AddField("ItemCount", "int");
			AddField("DepartmentId", "string");
			AddField("DueDate", "string");
			AddField("FOB", "string");
			AddField("AccountsReceivableId", "string");
			AddField("Memo", "string");
			// Tax is an int column, so it is handled by the Int32 accessors alongside the counts
			// and flags.
			AddField("Tax", "int");
			AddField("TaxItemId", "string");
			AddField("TransactionCount", "int");
			AddField("SyncPending", "int");
			// ITimeModified begins with a capital I, not the lowercase l of lShipDate; every
			// lookup must use that exact spelling.
			AddField("ITimeModified", "long");

		}

		// Column Variables
		public string CustomerId { get; set; }
		public string ReferenceNumber { get; set; }
		public string Identifier { get; set; }
		public int IsDeleted { get; set; }
		public long lShipDate { get; set; }
		public long lTxnDate { get; set; }
		public long lUpdated { get; set; }
		public string PONumber { get; set; }
		public string RadiusMemoNumber { get; set; }
		public string SalesRepId { get; set; }
		public string ShipDate { get; set; }
		public string ShipMethodId { get; set; }
		public int Status { get; set; }
		public string TermsId { get; set; }
		public double Amount { get; set; }
		public string Date { get; set; }
		public string TimeModified { get; set; }
		public string TimeCreated { get; set; }
		public string CustomerSalesTaxCodeId { get; set; }
		public int ItemCount { get; set; }
		public string DepartmentId { get; set; }
		public string DueDate { get; set; }
		public string FOB { get; set; }
		public string AccountsReceivableId { get; set; }
		public string Memo { get; set; }
		public int Tax { get; set; }
		public string TaxItemId { get; set; }
		public int TransactionCount { get; set; }
		public int SyncPending { get; set; }
		/// <summary>
		/// Set either by SetInt64Value or by ConvertDates from the TimeModified string; the later
		/// call wins.
		/// </summary>
		public long ITimeModified { get; set; }


		/// <summary>
		/// Only Amount is matched; any other name reaches GenericItem alone.
		/// </summary>
		public override void SetDoubleValue(string sName, double dbValue)
		{

			if (sName.CompareTo("Amount") == 0)
			{
				Amount = dbValue;
			}
			base.SetDoubleValue(sName, dbValue);
		}


		/// <summary>
		/// TransactionCount is set here and read back by name in GetInt32Value.
		/// </summary>
		public override void SetInt32Value(string sName, int nValue)
		{

			// Independent if blocks: every comparison runs, and base.SetInt32Value is always
			// called afterwards.
			if (sName.CompareTo("Status") == 0)
			{
				Status = nValue;
			}
			if (sName.CompareTo("ItemCount") == 0)
			{
				ItemCount = nValue;
			}
			if (sName.CompareTo("Tax") == 0)
			{
				Tax = nValue;
			}
			if (sName.CompareTo("TransactionCount") == 0)
			{
				TransactionCount = nValue;
			}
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
		/// Stores a raw long for the four long columns. It does not update the ShipDate or
		/// TimeModified strings, so the text and long forms can differ until ConvertDates rebuilds
		/// the long ones.
		/// </summary>
		public override void SetInt64Value(string sName, long lValue)
		{
			if (sName.CompareTo("lShipDate") == 0)
			{
				lShipDate = lValue;
			}

			if (sName.CompareTo("lUpdated") == 0)
			{
				lUpdated = lValue;
			}

			if (sName.CompareTo("lTxnDate") == 0)
			{
				lTxnDate = lValue;
			}
			if (sName.CompareTo("ITimeModified") == 0)
			{
				ITimeModified = lValue;
			}

			base.SetInt64Value(sName, lValue);
		}

		/// <summary>
		/// Assigns the matching string property, then always forwards to the base. Writing ShipDate
		/// or TimeModified here leaves lShipDate and ITimeModified unchanged until ConvertDates
		/// runs.
		/// </summary>
		public override void SetStringValue(string sName, string sValue)
		{
			if (sName.CompareTo("CustomerId") == 0)
			{
				CustomerId = sValue;
			}
			if (sName.CompareTo("ReferenceNumber") == 0)
			{
				ReferenceNumber = sValue;
			}
			if (sName.CompareTo("Identifier") == 0)
			{
				Identifier = sValue;
			}
			if (sName.CompareTo("PONumber") == 0)
			{
				PONumber = sValue;
			}
			if (sName.CompareTo("RadiusMemoNumber") == 0)
			{
				RadiusMemoNumber = sValue;
			}
			if (sName.CompareTo("SalesRepId") == 0)
			{
				SalesRepId = sValue;
			}
			if (sName.CompareTo("ShipDate") == 0)
			{
				ShipDate = sValue;
			}
			if (sName.CompareTo("ShipMethodId") == 0)
			{
				ShipMethodId = sValue;
			}
			if (sName.CompareTo("TermsId") == 0)
			{
				TermsId = sValue;
			}
			if (sName.CompareTo("Date") == 0)
			{
				Date = sValue;
			}
			if (sName.CompareTo("TimeModified") == 0)
			{
				TimeModified = sValue;
			}
			if (sName.CompareTo("TimeCreated") == 0)
			{
				TimeCreated = sValue;
			}
			if (sName.CompareTo("CustomerSalesTaxCodeId") == 0)
			{
				CustomerSalesTaxCodeId = sValue;
			}

			if (sName.CompareTo("DepartmentId") == 0)
			{
				DepartmentId = sValue;
			}
			if (sName.CompareTo("DueDate") == 0)
			{
				DueDate = sValue;
			}
			if (sName.CompareTo("FOB") == 0)
			{
				FOB = sValue;
			}
			if (sName.CompareTo("Memo") == 0)
			{
				Memo = sValue;
			}

			if (sName.CompareTo("TaxItemId") == 0)
			{
				TaxItemId = sValue;
			}
			if (sName.CompareTo("AccountsReceivableId") == 0)
			{
				AccountsReceivableId = sValue;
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



		/// <summary>
		/// No bool column is registered; the override only forwards.
		/// </summary>
		public override void SetBoolValue(string sName, bool bValue)
		{

			base.SetBoolValue(sName, bValue);
		}



		/// <summary>
		/// Returns the property for any registered string column. Names of the double, int and long
		/// columns are not matched here and go to GenericItem.
		/// </summary>
		public override string GetStringValue(string sName)
		{

			if (sName.CompareTo("CustomerId") == 0)
			{
				return CustomerId;
			}

			if (sName.CompareTo("CustomerId") == 0)
			{
				return CustomerId;
			}
			if (sName.CompareTo("ReferenceNumber") == 0)
			{
				return ReferenceNumber;
			}
			if (sName.CompareTo("Identifier") == 0)
			{
				return Identifier;
			}
			if (sName.CompareTo("PONumber") == 0)
			{
				return PONumber;
			}
			if (sName.CompareTo("RadiusMemoNumber") == 0)
			{
				return RadiusMemoNumber;
			}
			if (sName.CompareTo("SalesRepId") == 0)
			{
				return SalesRepId;
			}
			if (sName.CompareTo("ShipDate") == 0)
			{
				return ShipDate;
			}
			if (sName.CompareTo("ShipMethodId") == 0)
			{
				return ShipMethodId;
			}
			if (sName.CompareTo("TermsId") == 0)
			{
				return TermsId;
			}
			if (sName.CompareTo("Date") == 0)
			{
				return Date;
			}
			if (sName.CompareTo("TimeModified") == 0)
			{
				return TimeModified;
			}
			if (sName.CompareTo("TimeCreated") == 0)
			{
				return TimeCreated;
			}
			if (sName.CompareTo("CustomerSalesTaxCodeId") == 0)
			{
				return CustomerSalesTaxCodeId;
			}

			if (sName.CompareTo("DepartmentId") == 0)
			{
				return DepartmentId;
			}
			if (sName.CompareTo("DueDate") == 0)
			{
				return DueDate;
			}
			if (sName.CompareTo("FOB") == 0)
			{
				return FOB;
			}
			if (sName.CompareTo("Memo") == 0)
			{
				return Memo;
			}

			if (sName.CompareTo("TaxItemId") == 0)
			{
				return TaxItemId;
			}
			if (sName.CompareTo("AccountsReceivableId") == 0)
			{
				return AccountsReceivableId;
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
		/// Example: after SetDoubleValue("Amount", 12.5), this returns 12.5 from the property
		/// without consulting the base.
		/// </summary>
		public override double GetDoubleValue(string sName)
		{
			if (sName.CompareTo("Amount") == 0)
			{
				return Amount;
			}
			return base.GetDoubleValue(sName);
		}


		/// <summary>
		/// Mirrors SetInt32Value for the six int columns, so a column added to one method needs the
		/// same name added to the other.
		/// </summary>
		public override int GetInt32Value(string sName)
		{
			if (sName.CompareTo("Status") == 0)
			{
				return Status;
			}
			if (sName.CompareTo("SyncPending") == 0)
			{
				return SyncPending;
			}
			if (sName.CompareTo("IsDeleted") == 0)
			{
				return IsDeleted;
			}
			if (sName.CompareTo("Tax") == 0)
			{
				return Tax;
			}
			if (sName.CompareTo("ItemCount") == 0)
			{
				return ItemCount;
			}
			if (sName.CompareTo("TransactionCount") == 0)
			{
				return TransactionCount;
			}
			return base.GetInt32Value(sName);
		}

		/// <summary>
		/// Forwards only; there is no bool column on this model.
		/// </summary>
		public override bool GetBoolValue(string sName)
		{

			return base.GetBoolValue(sName);
		}

		/// <summary>
		/// Returns the stored long values. lShipDate and ITimeModified match their strings only if
		/// ConvertDates has run since those strings last changed.
		/// </summary>
		public override long GetInt64Value(string sName)
		{
			if (sName.CompareTo("lShipDate") == 0)
			{
				return lShipDate;
			}
			if (sName.CompareTo("lUpdated") == 0)
			{
				return lUpdated;
			}
			if (sName.CompareTo("lTxnDate") == 0)
			{
				return lTxnDate;
			}
			if (sName.CompareTo("ITimeModified") == 0)
			{
				return ITimeModified;
			}
			return base.GetInt64Value(sName);
		}
		/// <summary>
		/// Rebuilds lShipDate from ShipDate and ITimeModified from TimeModified through
		/// LQDate.GetInt64TicksFromDateTime, overwriting any value set through SetInt64Value.
		/// lTxnDate and lUpdated are left as they are. Call this after the string dates are loaded
		/// and before reading the long forms.
		/// </summary>
		public override void ConvertDates()
		{
			lShipDate = LQDate.GetInt64TicksFromDateTime(ShipDate);
			ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
		}

	}

	/// <summary>
	/// A plain property bag: no base class, no AddField registrations and no name-based accessors,
	/// so the Set/Get methods above cannot be used on it. It adds an ID column that CreditMemo
	/// lacks and has no SyncPending or ITimeModified.
	/// </summary>
	public class CreditMemoServer
	{
		public string ID { get; set; }
		public string CustomerId { get; set; }
		public string ReferenceNumber { get; set; }
		public string Identifier { get; set; }
		public int IsDeleted { get; set; }
		public long lShipDate { get; set; }
		public long lTxnDate { get; set; }
		public long lUpdated { get; set; }
		public string PONumber { get; set; }
		public string RadiusMemoNumber { get; set; }
		public string SalesRepId { get; set; }
		public string ShipDate { get; set; }
		public string ShipMethodId { get; set; }
		public int Status { get; set; }
		public string TermsId { get; set; }
		public double Amount { get; set; }
		public string Date { get; set; }
		public string TimeModified { get; set; }
		public string TimeCreated { get; set; }
		public string CustomerSalesTaxCodeId { get; set; }
		public int ItemCount { get; set; }
		public string DepartmentId { get; set; }
		public string DueDate { get; set; }
		public string FOB { get; set; }
		public string AccountsReceivableId { get; set; }
		public string Memo { get; set; }
		public int Tax { get; set; }
		public string TaxItemId { get; set; }
		public int TransactionCount { get; set; }

		/// <summary>
		/// Gives every string an empty value and every number 0, matching the CreditMemo defaults,
		/// so a new instance holds no null strings.
		/// </summary>
		public CreditMemoServer()
		{
			ID = "";
			CustomerId = "";
			ReferenceNumber = "";
			Identifier = "";
			IsDeleted = 0;
			lShipDate = 0;
			lTxnDate = 0;
			lUpdated = 0;
			PONumber = "";
			RadiusMemoNumber = "";
			SalesRepId = "";
			ShipDate = "";
			ShipMethodId = "";
			Status = 0;
			TermsId = "";
			Amount = 0;
			Date = "";
			TimeModified = "";
			TimeCreated = "";
			CustomerSalesTaxCodeId = "";
			ItemCount = 0;
			DepartmentId = "";
			DueDate = "";
			FOB = "";
			AccountsReceivableId = "";
			Memo = "";
			Tax = 0;
			TaxItemId = "";
			TransactionCount = 0;
		}
	}

}
