/*
 * Models how much of a received payment is applied to a credit memo, in two forms. The first is a
 * GenericItem table model that registers its columns and routes typed Set and Get calls by column
 * name. The second is a plain property class with the same fields and no table setup. In the table
 * model, ITimeModified is not set by the setters for TimeModified. It is recalculated from the
 * TimeModified string only when ConvertDates runs.
 */
using System;
using BelraTro.Helpers;

namespace BelraTro.Models
{
	public class ReceivePaymentsAppliedToSetCredit : GenericItem
	{
		public ReceivePaymentsAppliedToSetCredit() : base()
		{
			m_sTableName = "ReceivePaymentsAppliedToSetCredit";
			m_sAPITableName = "ReceivePaymentsAppliedToSetCredit";
			m_sHumanReadableName = "ReceivePaymentsAppliedToSetCredit";
			m_sHumanReadablePluralName = "ReceivePaymentsAppliedToSetCredits";
			// The sync table name is the same string as the API table name.
			m_sRadiusSyncTableName = m_sAPITableName;
			m_isCustomfieldTable = false;

			// Local Fields
			ReceivePaymentAppliedToId = string.Empty;
			ReceivePaymentAppliedToIdentifier = string.Empty;
			ReceivePaymentId = string.Empty;
			ReceivePaymentIdentifier = string.Empty;
			CreditMemoId = string.Empty;
			CreditMemoIdentifier = string.Empty;
			AppliedAmount = 0;
			Override = 0;
			TimeCreated = string.Empty;
			SyncPending = 0;
			// ITimeModified stays 0 until ConvertDates runs or a value arrives through
			// SetInt64Value.
			ITimeModified = 0;
			TimeModified = string.Empty;
			IsDeleted = 0;

			// Each column's type string matches the accessor pair that handles it. AppliedAmount
			// is in the Double pair and ITimeModified in the Int64 pair. SyncPending, Override and
			// IsDeleted are in the Int32 pair, and the remaining columns are in the String pair.
			AddField("ReceivePaymentAppliedToId", "string");
			AddField("ReceivePaymentAppliedToIdentifier", "string");
			AddField("ReceivePaymentId", "string");
			AddField("ReceivePaymentIdentifier", "string");
			AddField("CreditMemoId", "string");
			AddField("CreditMemoIdentifier", "string");
			AddField("AppliedAmount", "double");
			AddField("Override", "int");
			AddField("TimeCreated", "string");
			AddField("TimeModified", "string");
			AddField("SyncPending", "int");
			AddField("ITimeModified", "long");
			AddField("IsDeleted", "int");
		}

		public string ReceivePaymentId {get;set;}
		public string ReceivePaymentIdentifier { get; set; }
		public string ReceivePaymentAppliedToId { get; set; }
		public string ReceivePaymentAppliedToIdentifier { get; set; }
		public string CreditMemoId { get; set; }
		public string CreditMemoIdentifier { get; set; }
		public double AppliedAmount { get; set; }
		public int Override { get; set; }
		public int IsDeleted { get; set; }
		public string TimeCreated { get; set; }
		public string TimeModified { get; set; }
		public int SyncPending { get; set; }
		public long ITimeModified { get; set; }


		/************* Routines *************/
		public override void SetInt32Value(string sName, int nValue)
		{
			if (sName.CompareTo("SyncPending") == 0)
				SyncPending = nValue;
			if (sName.CompareTo("IsDeleted") == 0)
				IsDeleted = nValue;
			if (sName.CompareTo("Override") == 0)
				Override = nValue;
			base.SetInt32Value(sName, nValue);
		}

		/// <summary>
		/// AppliedAmount is the only double column, so every other name is left to the base.
		/// </summary>
		public override void SetDoubleValue(string sName, double dbValue)
		{
			if (sName.CompareTo("AppliedAmount") == 0)
				AppliedAmount = dbValue;
			base.SetDoubleValue(sName, dbValue);
		}

		public override double GetDoubleValue(string sName)
		{
			if (sName.CompareTo("AppliedAmount") == 0)
				return AppliedAmount;
			return base.GetDoubleValue(sName);
		}

		public override void SetInt64Value(string sName, long lValue)
		{
			if (sName.CompareTo("ITimeModified") == 0)
				ITimeModified = lValue;
			base.SetInt64Value(sName, lValue);
		}

		/// <summary>
		/// Sets one of the eight string properties when the name matches exactly, then always
		/// forwards to the base.
		/// </summary>
		public override void SetStringValue(string sName, string sValue)
		{
			if (sName.CompareTo("ReceivePaymentAppliedToId") == 0)
				ReceivePaymentAppliedToId = sValue;
			if (sName.CompareTo("ReceivePaymentAppliedToIdentifier") == 0)
				ReceivePaymentAppliedToIdentifier = sValue;
			if (sName.CompareTo("ReceivePaymentId") == 0)
				ReceivePaymentId = sValue;
			if (sName.CompareTo("ReceivePaymentIdentifier") == 0)
				ReceivePaymentIdentifier = sValue;
			if (sName.CompareTo("CreditMemoId") == 0)
				CreditMemoId = sValue;
			if (sName.CompareTo("CreditMemoIdentifier") == 0)
				CreditMemoIdentifier = sValue;
			if (sName.CompareTo("TimeCreated") == 0)
				TimeCreated = sValue;
			if (sName.CompareTo("TimeModified") == 0)
				TimeModified = sValue;
			base.SetStringValue(sName, sValue);
		}

		/// <summary>
		/// Returns the first matching property, so an unknown name falls through to
		/// base.GetStringValue.
		/// </summary>
		public override string GetStringValue(string sName)
		{
			if(sName.CompareTo("ReceivePaymentAppliedToId") == 0 )
				return ReceivePaymentAppliedToId;
			if (sName.CompareTo("ReceivePaymentAppliedToIdentifier") == 0 )
				return ReceivePaymentAppliedToIdentifier;
			if(sName.CompareTo("ReceivePaymentId") == 0 )
				return ReceivePaymentId;
			if(sName.CompareTo("ReceivePaymentIdentifier") == 0 )
				return ReceivePaymentIdentifier;
			if(sName.CompareTo("CreditMemoId") == 0 )
				return CreditMemoId;
			if(sName.CompareTo("CreditMemoIdentifier") == 0 )
				return CreditMemoIdentifier;
			if(sName.CompareTo("TimeCreated") == 0 )
				return TimeCreated;
			if(sName.CompareTo("TimeModified") == 0 )
				return TimeModified;
			return base.GetStringValue(sName);
		}

		public override int GetInt32Value(string sName)
		{
			if (sName.CompareTo("SyncPending") == 0)
				return SyncPending;
			if (sName.CompareTo("IsDeleted") == 0)
				return IsDeleted;
			if (sName.CompareTo("Override") == 0)
				return Override;
			return base.GetInt32Value(sName);
		}

		public override long GetInt64Value(string sName)
		{
			if (sName.CompareTo("ITimeModified") == 0)
				return ITimeModified;
			return base.GetInt64Value(sName);
		}

		/// <summary>
		/// Recomputes the tick count from the TimeModified string through LQDate. It must run after
		/// TimeModified changes, or ITimeModified keeps its earlier value.
		/// </summary>
		public override void ConvertDates()
		{
			ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
		}
	}

	/// <summary>
	/// Holds the same fields without table names, AddField registration or accessor overrides. Its
	/// constructor does not set TimeModified, so that property starts null while the other strings
	/// start empty.
	/// </summary>
	public class ReceivePaymentsAppliedToSetCreditServer 
	{
		public ReceivePaymentsAppliedToSetCreditServer() 
		{
			ReceivePaymentAppliedToId = string.Empty;
			ReceivePaymentAppliedToIdentifier = string.Empty;
			ReceivePaymentId = string.Empty;
			ReceivePaymentIdentifier = string.Empty;
			CreditMemoId = string.Empty;
			CreditMemoIdentifier = string.Empty;
			AppliedAmount = 0;
			Override = 0;
			TimeCreated = string.Empty;
			SyncPending = 0;
			ITimeModified = 0;
			IsDeleted = 0;
		}
		public string ReceivePaymentId { get; set; }
		public string ReceivePaymentIdentifier { get; set; }
		public string ReceivePaymentAppliedToId { get; set; }
		public string ReceivePaymentAppliedToIdentifier { get; set; }
		public string CreditMemoId { get; set; }
		public string CreditMemoIdentifier { get; set; }
		public double AppliedAmount { get; set; }
		public int Override { get; set; }
		public int IsDeleted { get; set; }
		public string TimeCreated { get; set; }
		public string TimeModified { get; set; }
		public int SyncPending { get; set; }
		public long ITimeModified { get; set; }
	}
}
