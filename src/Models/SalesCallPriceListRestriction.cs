/*
 * Maps one sales-call price-list restriction row, keyed by the string SalesRepCustomerRelationId
 * instead of a generated id. The constructor tells the NonIdItem base that key's name and type,
 * and the same property carries SQLite's PrimaryKey attribute. Typed Set and Get overrides route
 * column names to properties. ConvertDates turns the TimeModified string into ITimeModified ticks,
 * and UpdatedCalc turns those ticks back into a string.
 */
using System;
using System.Collections.Generic;
using SQLite;
using BelraTro.Helpers;

namespace BelraTro.Models
{    
	public class SalesCallPriceListRestriction : NonIdItem
	{
		public SalesCallPriceListRestriction() : base()
		{
			m_sTableName = "SalesCallPriceListRestriction";
			m_sAPITableName = "SalesCallPriceListRestriction";
			m_sHumanReadableName = "Sales Call Price List Restriction";
			m_sHumanReadablePluralName = "Sales Call Price List Restrictions";
			m_sRadiusSyncTableName = m_sAPITableName;
			m_isCustomfieldTable = false;
			// This name and type must agree with the [PrimaryKey] property below. Renaming one
			// without the other would make the base class and SQLite use different keys.
			m_sPrimaryKeyFieldName = "SalesRepCustomerRelationId";
			m_sPrimaryKeyFieldType = "string";
			
			SalesRepCustomerRelationId = "";
			PriceListId = "";
			Identifier = "";
			TimeModified = "";
			ITimeModified = 0;
			IsDeleted = 0;
			SyncPending = 0;	
				
			AddField("SalesRepCustomerRelationId", "string");
			AddField("PriceListId", "string");
			AddField("Identifier", "string");
			AddField("TimeModified", "string");
			AddField("ITimeModified", "long");
			AddField("IsDeleted", "int");
			AddField("SyncPending", "int");
			Children = new List<System.Type>();
		}
		
		/// <summary>
		/// SQLite uses this column as the table key, so each SalesRepCustomerRelationId value
		/// identifies one row.
		/// </summary>
		[PrimaryKey]
		public string SalesRepCustomerRelationId { get; set; }
		
		public string PriceListId { get; set; }
		
		public string Identifier { get; set; }
		
		public string TimeModified { get; set; }
		
		public long ITimeModified { get; set; }
		
		public int IsDeleted {get; set;}
		
		public int SyncPending{get; set;}
				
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
		/// IsDeleted and SyncPending are the only int columns. Both checks run, and then the base
		/// setter always runs as well.
		/// </summary>
		public override void SetInt32Value(string sName, int nValue)
		{
			if(sName.CompareTo("IsDeleted") == 0)
				IsDeleted = nValue;
		
			if(sName.CompareTo("SyncPending") == 0)
				SyncPending = nValue;
			
			base.SetInt32Value(sName, nValue);
		}

		public override void SetInt64Value(string sName, long lValue)
		{
			if(sName.CompareTo("ITimeModified") == 0)
				ITimeModified = lValue;
			base.SetInt64Value(sName, lValue);
		}

		/// <summary>
		/// The primary key can also be set by name here, through the same path as the other string
		/// columns.
		/// </summary>
		public override void SetStringValue(string sName, string sValue)
		{
			if(sName.CompareTo("SalesRepCustomerRelationId") == 0)
				SalesRepCustomerRelationId = sValue;
			if(sName.CompareTo("PriceListId") == 0)
				PriceListId = sValue;
			if(sName.CompareTo("Identifier") == 0)				
				Identifier = sValue;
			if(sName.CompareTo("TimeModified") == 0)				
				TimeModified = sValue;
			
			base.SetStringValue(sName, sValue);
		}

		public override string GetStringValue(string sName)
		{
			if(sName.CompareTo("SalesRepCustomerRelationId") == 0)
				return SalesRepCustomerRelationId;
			if(sName.CompareTo("PriceListId") == 0)
				return PriceListId;
			if(sName.CompareTo("Identifier") == 0)
				return Identifier;
			if(sName.CompareTo("TimeModified") == 0)
				return TimeModified;
			
			return base.GetStringValue(sName);
		}

		public override double GetDoubleValue(string sName)
		{
			return base.GetDoubleValue(sName);
		}

		public override int GetInt32Value(string sName)
		{
			if(sName.CompareTo("IsDeleted") == 0)
				return IsDeleted;
			if(sName.CompareTo("SyncPending") == 0)
				return SyncPending;
			return base.GetInt32Value(sName);
		}

		public override long GetInt64Value(string sName)
		{
			if(sName.CompareTo("ITimeModified") == 0)
				return ITimeModified;
			return base.GetInt64Value(sName);
		}
		
		/// <summary>
		/// ITimeModified reflects TimeModified only after this runs, or after the value is written
		/// through SetInt64Value.
		/// </summary>
		public override void ConvertDates()
		{
			ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
		}

		/// <summary>
		/// Formats ITimeModified, not TimeModified, so its result is only as current as the last
		/// ConvertDates or SetInt64Value call.
		/// </summary>
		public string UpdatedCalc()
		{
			return LQDate.GetStringFromInt64DateTicks(ITimeModified);
		}
	}
}
