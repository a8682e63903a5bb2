/*
 * Defines a pricing-module record as a GenericItem. The constructor sets the table and display
 * names kept by the base class, seeds some defaults and registers each column name with a type tag
 * through AddField. The typed Get/Set overrides map those same names onto properties, so generic
 * code can read and write fields by name. ConvertDates and UpdatedCalc convert between the
 * TimeModified string and the ITimeModified tick count, in opposite directions.
 */
using BelraTro.Helpers;
using SQLite;

namespace BelraTro.Models
{
	public class PricingModule : GenericItem
	{

		public PricingModule()
		{
			m_sTableName = "PricingModule";

			m_sAPITableName = "PricingModule";

			m_sHumanReadableName = "PricingModule";

			m_sHumanReadablePluralName = "Pricing Modules";

			// The sync table name is copied from the API name at this point, so a later change to
			// m_sAPITableName does not reach it.
			m_sRadiusSyncTableName = this.m_sAPITableName;

			// not a custom table
			m_isCustomfieldTable = false;


			SyncPending = 0;

			TimeModified = "";

			ITimeModified = 0;

			Formula = "";


			//allfields is used to create a table of same fields in database
			AddField("ModuleName", "string");
			// Each registered name must match the literal tested in the accessor pair of the same
			// type below: "ITimeModified" with "long" is served by GetInt64Value and
			// SetInt64Value, and any name not tested there goes to the base class.
			AddField("IsEnable", "int");
			AddField("Identifier", "string");
			AddField("SyncPending", "int");
			AddField("IsDeleted", "int");
			AddField("TimeModified", "string");
			AddField("ITimeModified", "long");
			AddField("Formula", "string");

			Children = new List<Type>();
		}

		public override void SetInt32Value(string sName, int nValue)
		{
			// The checks are separate ifs rather than else-if, so every comparison runs. CompareTo
			// is case-sensitive, so "isenable" sets nothing here. The base setter then runs for
			// every name, matched or not.
			if (sName.CompareTo("IsEnable") == 0) IsEnable = nValue;
			if (sName.CompareTo("SyncPending") == 0) SyncPending = nValue;
			if (sName.CompareTo("IsDeleted") == 0) IsDeleted = nValue;

			base.SetInt32Value(sName, nValue);
		}

		public override void SetInt64Value(string sName, long lValue)
		{
			if (sName.CompareTo("ITimeModified") == 0) ITimeModified = lValue;

			base.SetInt64Value(sName, lValue);
		}

		public override void SetStringValue(string sName, string sValue)
		{
			if (sName.CompareTo("ModuleName") == 0) ModuleName = sValue;
			if (sName.CompareTo("Formula") == 0) Formula = sValue;
			if (sName.CompareTo("TimeModified") == 0) TimeModified = sValue;
			if (sName.CompareTo("Identifier") == 0) Identifier = sValue;

			base.SetStringValue(sName, sValue);
		}

		public override string GetStringValue(string sName)
		{
			// Returns at the first match; only unmatched names reach the base class.
			if (sName.CompareTo("ModuleName") == 0) return ModuleName;
			if (sName.CompareTo("Formula") == 0) return Formula;
			if (sName.CompareTo("TimeModified") == 0) return TimeModified;
			if (sName.CompareTo("Identifier") == 0) return Identifier;


			return base.GetStringValue(sName);
		}

		public override int GetInt32Value(string sName)
		{
			if (sName.CompareTo("IsEnable") == 0) return IsEnable;
			if (sName.CompareTo("SyncPending") == 0) return SyncPending;
			if (sName.CompareTo("IsDeleted") == 0) return IsDeleted;


			return base.GetInt32Value(sName);
		}

		public override long GetInt64Value(string sName)
		{
			if (sName.CompareTo("ITimeModified") == 0) return ITimeModified;

			return base.GetInt64Value(sName);
		}

		public override void ConvertDates()
		{
			// ITimeModified is derived from TimeModified, so this must run after TimeModified
			// changes or the long column keeps the old ticks.
			ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
		}

		public string ModuleName { get; set; }
		public int IsEnable { get; set; }
		public string Identifier { get; set; }
		public int SyncPending { get; set; }
		public int IsDeleted { get; set; }
		public string TimeModified { get; set; }
		public long ITimeModified { get; set; }
		public string Formula { get; set; }

		// children records that need to be sent/received from server too.
		// note: it doesnt need to be disk stored
		[Ignore]
		public List<Type> Children { get; set; }

		// no need to apply updates on server as is done on client
		[Ignore]
		public bool IsPut
		{
			get
			{
				return true;
			}
		}

		public string UpdatedCalc()
		{

			// Reads only ITimeModified, so its result reflects TimeModified only after
			// ConvertDates has run.
			return LQDate.GetStringFromInt64DateTicks(this.ITimeModified);
		}

	}

}
