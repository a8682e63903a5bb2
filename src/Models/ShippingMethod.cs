/*
 * Keeps a shipping method record, with invoice prefix and invoice and credit-memo serial numbers,
 * for storage and sync through GenericItem. The constructor gives every stored property a default,
 * registers each field with its type name and creates an empty Children list. By-name access goes
 * through typed accessors: getters return at the first matching field, while setters assign it and
 * still forward the pair to the base class. ShippingMethodServer carries the same values plus an
 * ID but without the sync fields.
 */
using System;
using System.Collections.Generic;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class ShippingMethod : GenericItem
    {
        public ShippingMethod ()
        {
            m_sTableName = "ShippingMethod";
            m_sAPITableName = "ShippingMethod";
            m_sHumanReadableName = "ShippingMethod";
            m_sHumanReadablePluralName = "ShippingMethod";

            // The sync table name follows the API name.
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

			Name = "";
			Identifier = "";
			Description = "";
			InvoicePrefix = "";
			// Both serial numbers start at zero and are never incremented in this class; they
			// change only through SetInt32Value or direct assignment.
			InvoiceSerialNumber = 0;
			CreditMemoSerialNumber = 0;
			
			TimeModified = "";
			ITimeModified = 0;
			SyncPending = 0;
			IsDeleted = 0;

			IsActive = 0;

			AddField("Name", "string");
			AddField("Identifier", "string");
			AddField("Description", "string");
			AddField("TimeModified", "string");
			AddField("InvoiceSerialNumber", "int");
			AddField("CreditMemoSerialNumber", "int");
			AddField("InvoicePrefix", "string");

			AddField("SyncPending", "int");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");

            AddField("IsActive", "int");

            // Created empty and never filled in this class; it is ignored by SQLite, so its
            // contents are not stored.
            Children = new List<Type>();
        }

		public int SyncPending { get; set; }
		public string Name { get; set; }
		public string Identifier { get; set; }
		public string Description { get; set; }
		public string TimeModified { get; set; }
		public long ITimeModified { get; set; }
		public string InvoicePrefix { get; set; }
		public int InvoiceSerialNumber { get; set; }
		public int CreditMemoSerialNumber { get; set; }
		public int IsDeleted { get; set; }
		public int IsActive { get; set; }
        [SQLite.IgnoreAttribute]
        public List<Type> Children { get; set; }
        /// <summary>
        /// Always true and not stored.
        /// </summary>
        [SQLite.IgnoreAttribute]
		public bool IsPut { get { return true; } }

        #region Property Set Methods

        /// <summary>
        /// No double fields exist, so the call only forwards to the base.
        /// </summary>
        public override void SetDoubleValue(string sName, Double dbValue)
        {
			base.SetDoubleValue(sName, dbValue);
		}

		/// <summary>
		/// Five int fields are handled here, the two serial numbers among them; the base class
		/// always receives the pair afterwards.
		/// </summary>
		public override void SetInt32Value(string sName, int nValue)
        {
			if(sName.CompareTo("InvoiceSerialNumber") == 0)
			{
				InvoiceSerialNumber = nValue;
			}
			if(sName.CompareTo("CreditMemoSerialNumber") == 0)
			{
				CreditMemoSerialNumber = nValue;
			}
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
			if(sName.CompareTo("ITimeModified") == 0)
			{
				ITimeModified = lValue;
			}
			base.SetInt64Value(sName, lValue);
		}

		/// <summary>
		/// A null sValue replaces the empty default with null, and the base is still called with
		/// the same pair.
		/// </summary>
		public override void SetStringValue(string sName, string sValue)
        {
			if(sName.CompareTo("Identifier") == 0)
			{
				Identifier = sValue;
			}
			if(sName.CompareTo("Name") == 0)
			{
				Name = sValue;
			}
			if(sName.CompareTo("Description") == 0)
			{
				Description = sValue;
			}
			if(sName.CompareTo("TimeModified") == 0)
			{
				TimeModified = sValue;
			}
			if(sName.CompareTo("InvoicePrefix") == 0)
			{
				InvoicePrefix = sValue;
			}

			base.SetStringValue(sName, sValue);
		}
        #endregion

        #region Property Get Methods

        /// <summary>
        /// Names not listed, including the int and long fields, are answered by the base class.
        /// </summary>
        public override string GetStringValue(string sName)
        {
			if(sName.CompareTo("Identifier") == 0)
			{
				return Identifier;
			}
			if(sName.CompareTo("Name") == 0)
			{
				return Name;
			}
			if(sName.CompareTo("Description") == 0)
			{
				return Description;
			}
			if(sName.CompareTo("TimeModified") == 0)
			{
				return TimeModified;
			}
			if(sName.CompareTo("InvoicePrefix") == 0)
			{
				return InvoicePrefix;
			}

			return base.GetStringValue(sName);
		}

		public override double GetDoubleValue(string sName)
        {
			return base.GetDoubleValue(sName);
		}

		public override int GetInt32Value(string sName)
        {
			if(sName.CompareTo("InvoiceSerialNumber") == 0)
			{
				return InvoiceSerialNumber;
			}
			if(sName.CompareTo("CreditMemoSerialNumber") == 0)
			{
				return CreditMemoSerialNumber;
			}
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

		public override long GetInt64Value(string sName)
        {
			if(sName.CompareTo("ITimeModified") == 0)
			{
				return ITimeModified;
			}
			return base.GetInt64Value(sName);
		}

		#endregion

		/// <summary>
		/// Call after TimeModified changes so that ITimeModified matches it.
		/// </summary>
		public override void ConvertDates()
        {
			ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
		}

		/// <summary>
		/// Formats the numeric ITimeModified back into a string through LQDate.
		/// </summary>
		public string UpdatedCalc()
        {
			return LQDate.GetStringFromInt64DateTicks(ITimeModified);
		}
	}
}
