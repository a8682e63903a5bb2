/*
 * Maps one renew-statistic row to a local table through its base class: the constructor names the
 * table, sets defaults and registers each column with a type string through AddField. The typed
 * Set and Get overrides turn a column name into the matching property. Matched names are handled
 * here, and every setter also passes the value on to the base. Children and IsPut are kept out of
 * the table mapping.
 */
using System.Collections.Generic;
using SQLite;

namespace BelraTro.Models
{
	public class RMRenewStats : GenericItem
	{
		/// <summary>
		/// Every string column starts as "" and every int column as 0, so a fresh object has no
		/// null column values before the setters fill it.
		/// </summary>
		public RMRenewStats() : base()
		{
			m_sTableName = "RMRenewStats";
			m_sAPITableName = "RMRenewStats";
			m_sHumanReadableName = "Radius360 Renew Statistic";
			m_sHumanReadablePluralName = "Radius360 Renew Statistics";
			m_isCustomfieldTable = false;
			
			progid = "";
			name = "";
			timestamp = "";
			status = 0;
			percent = 0;
			TimeModified = "";
			IsDeleted = 0;
			SyncPending = 0;
        	
			// These column names must match the strings tested in the Set and Get overrides below.
			// Any name those overrides do not test is left entirely to the base class.
			AddField("progid", "string");
            AddField("name", "string");
			AddField("timestamp", "string");
			AddField("status", "int");
			AddField("percent", "int");
			AddField("TimeModified", "string");
			AddField("IsDeleted", "int");
			AddField("SyncPending", "int");
			Children = new List<System.Type>();
		}	
		public string progid {get; set;}
		
		public string name {get; set;}
		
		public string timestamp {get; set;}
		
		public int status {get; set;}
		
		public int percent {get; set;}
		
		public string TimeModified { get; set; }
		
		public int IsDeleted { get; set; }
		
		public int SyncPending { get; set; }
		
		
		/// <summary>
		/// SQLite's Ignore attribute keeps this list and IsPut out of the generated table, so they
		/// are never stored or read back.
		/// </summary>
		[IgnoreAttribute]
		public List<System.Type> Children { get; set; }
		
		[IgnoreAttribute]
		public bool IsPut
		{
			get
			{
				return true;
			}
		}
		
		public override void SetDoubleValue(string sName, double dbValue)
		{
			base.SetDoubleValue(sName, dbValue);
		}

		/// <summary>
		/// The checks are separate ifs with no early return, and the base call always runs. The
		/// base therefore sees every value, including those for status, percent, IsDeleted and
		/// SyncPending that were already set here.
		/// </summary>
		public override void SetInt32Value(string sName, int nValue)
		{
			if(sName.CompareTo("status") == 0)
				status = nValue;
			if(sName.CompareTo("percent") == 0)
				percent = nValue;
			if(sName.CompareTo("IsDeleted") == 0)
				IsDeleted = nValue;
			if(sName.CompareTo("SyncPending") == 0 )
				SyncPending = nValue;
			base.SetInt32Value(sName, nValue);
		}

		public override void SetInt64Value(string sName, long lValue)
		{
			base.SetInt64Value(sName, lValue);
		}

		/// <summary>
		/// Same pattern as SetInt32Value: a matching string column is set here and the value is
		/// then always forwarded to base.SetStringValue.
		/// </summary>
		public override void SetStringValue(string sName, string sValue)
		{
			if(sName.CompareTo("progid") == 0 )
			{
				progid = sValue;
			}
			
			if(sName.CompareTo("name") == 0 )
			{
				name = sValue;
			}
			
			if(sName.CompareTo("timestamp") == 0 )
			{
				timestamp = sValue;
			}
			
			if(sName.CompareTo("TimeModified") == 0 )
			{
				TimeModified = sValue;
			}
			base.SetStringValue(sName, sValue);
		}


		/// <summary>
		/// Returns at the first name that matches. Any other name, including the int columns, is
		/// answered by base.GetStringValue.
		/// </summary>
		public override string GetStringValue(string sName)
		{
			if(sName.CompareTo("progid") == 0 )
				return progid;
			
			if(sName.CompareTo("name") == 0 )
				return name;
			
			if(sName.CompareTo("timestamp") == 0 )
				return timestamp;
			
			if(sName.CompareTo("TimeModified") == 0 )
				return TimeModified;

			return base.GetStringValue(sName);
		}

		public override double GetDoubleValue(string sName)
		{
			return base.GetDoubleValue(sName);
		}

		public override long GetInt64Value(string sName)
		{
			return base.GetInt64Value(sName);
		}
		
		public override int GetInt32Value(string sName)
		{
			if(sName.CompareTo("status") == 0)
				return status;
			if(sName.CompareTo("percent") == 0)
				return percent;
			if(sName.CompareTo("IsDeleted") == 0)
				return IsDeleted;
			if(sName.CompareTo("SyncPending") == 0 )
				return SyncPending;
			return base.GetInt32Value(sName);
		}
	}
}
