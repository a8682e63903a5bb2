using Newtonsoft.Json;
using BelraTro.Helpers;
using SQLite;
using System;
using System.Collections.Generic;

namespace BelraTro.Models
{
    /// <summary>
    /// The PriceLevel data model class
    /// </summary>
    public class PriceLevel : GenericItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PriceLevel" /> class.
        /// </summary>
        public PriceLevel()
        {
            // Unlike the other records, the readable names here have no space ("PriceLevel",
            // "PriceLevels").
            this.m_sTableName = "PriceLevel";
            this.m_sAPITableName = "PriceLevel";
            this.m_sHumanReadableName = "PriceLevel";
            this.m_sHumanReadablePluralName = "PriceLevels";
            // The sync table name copies the server table name, so it must follow that assignment.
            this.m_sRadiusSyncTableName = m_sAPITableName;
            this.m_isCustomfieldTable = false;
            this.Name = "";
            this.Identifier = "";
            this.TimeModified = "";
            this.SyncPending = 0;
            this.IsDeleted = 0;
            this.ITimeModified = 0;
            // PriceLevelFixedPercentage is the only "double" field. It starts at 0.
            this.PriceLevelFixedPercentage = 0;
            this.PriceLevelType = "";
            this.TimeCreated = "";
            this.IsActive = 0; ;
            
            // Every registered name must appear, spelled the same, in the matching typed getter
            // and setter, or it is served by the base class.
            AddField("Name", "string");
            AddField("Identifier", "string");
            AddField("TimeCreated", "string");
            AddField("PriceLevelType", "string");
            AddField("TimeModified", "string");
            AddField("PriceLevelFixedPercentage", "double");
            AddField("SyncPending", "int");
            AddField("IsDeleted", "int");
            AddField("ITimeModified", "long");
            AddField("IsActive", "int");
            // This registers PriceLevelPerItem as the dependent record type of a price level. Of
            // the records here, it is the only one with a non-empty Children list.
            this.Children = new List<Type>
            {
                typeof(PriceLevelPerItem)
            };
        }

        /// <summary>
        /// Sets the double value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <param name="dbValue">The database value.</param>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            // This is the only double branch. Every other name goes to the base setter alone.
            if (sName.CompareTo("PriceLevelFixedPercentage") == 0)
            {
                this.PriceLevelFixedPercentage = dbValue;
            }
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Sets the int32 value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <param name="nValue">The n value.</param>
        public override void SetInt32Value(string sName, int nValue)
        {

            // These three int fields are stored here, and the base setter also runs for every
            // name.
            if (sName.CompareTo("SyncPending") == 0)
            {
                this.SyncPending = nValue;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                this.IsDeleted = nValue;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                this.IsActive = nValue;
            }
            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// Sets the int64 value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <param name="lValue">The l value.</param>
        public override void SetInt64Value(string sName, long lValue)
        {
            // ITimeModified is the only "long" field. No TimeCreated ticks are kept for this
            // record.
            if (sName.CompareTo("ITimeModified") == 0)
            {
                this.ITimeModified = lValue;
            }
            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// Sets the string value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <param name="sValue">The s value.</param>
        public override void SetStringValue(string sName, string sValue)
        {
            // All five string fields are matched with no early return, and the base setter runs
            // afterwards.
            if (sName.CompareTo("Name") == 0)
            {
                this.Name = sValue;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                this.Identifier = sValue;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                this.TimeCreated = sValue;
            }
            if (sName.CompareTo("PriceLevelType") == 0)
            {
                this.PriceLevelType = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                this.TimeModified = sValue;
            }
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Sets the bool value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <param name="bValue">if set to <c>true</c> [b value].</param>
        public override void SetBoolValue(string sName, bool bValue)
        {
            // This record registers no bool fields, so bool values are handled by the base class
            // alone.
            base.SetBoolValue(sName, bValue);
        }

        /// <summary>
        /// Gets the string value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <returns></returns>
        public override string GetStringValue(string sName)
        {
            // The string getter mirrors the string setter field for field.
            if (sName.CompareTo("Name") == 0)
            {
                return this.Name;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                return this.Identifier;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                return this.TimeCreated;
            }
            if (sName.CompareTo("PriceLevelType") == 0)
            {
                return this.PriceLevelType;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return this.TimeModified;
            }
            return base.GetStringValue(sName);
        }

        /// <summary>
        /// Gets the double value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <returns></returns>
        public override double GetDoubleValue(string sName)
        {
            // This is the double field that SetDoubleValue stores.
            if (sName.CompareTo("PriceLevelFixedPercentage") == 0)
            {
                return this.PriceLevelFixedPercentage;
            }
            return base.GetDoubleValue(sName);
        }

        /// <summary>
        /// Gets the int32 value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <returns></returns>
        public override int GetInt32Value(string sName)
        {

            // The int getter returns the same three fields the int setter stores.
            if (sName.CompareTo("SyncPending") == 0)
            {
                return this.SyncPending;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return this.IsDeleted;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                return this.IsActive;
            }
            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// Gets the bool value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <returns></returns>
        public override bool GetBoolValue(string sName)
        {
            // Every bool name is handed to the base class.
            return base.GetBoolValue(sName);
        }

        /// <summary>
        /// Gets the int64 value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <returns></returns>
        public override long GetInt64Value(string sName)
        {
            // Any other long name is handed to the base class.
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return this.ITimeModified;
            }
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Converts the dates.
        /// </summary>
        public override void ConvertDates()
        {
            // This recomputes the ticks from TimeModified and overwrites any value set directly.
            this.ITimeModified = LQDate.GetInt64TicksFromDateTime(this.TimeModified);
        }

        /// <summary>
        /// Updateds the calc.
        /// </summary>
        /// <returns></returns>
        public string UpdatedCalc()
        {
            // This formats from the ticks, so it is current only after ConvertDates.
            return LQDate.GetStringFromInt64DateTicks(this.ITimeModified);
        }

        #region Persistent properties
        public string Name { get; set; }
        public string PriceLevelType { get; set; }
        /// <summary>
        /// The percentage is a double; no range is enforced on it here.
        /// </summary>
        public double PriceLevelFixedPercentage { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public string TimeCreated { get; set; }
        public int SyncPending { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }
        public Int64 ITimeModified { get; set; }
        #endregion

        #region Others
        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        [Ignore]
        public List<Type> Children { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is put.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is put; otherwise, <c>false</c>.
        /// </value>
        [Ignore]
        public bool IsPut
        {
            // This always returns true.
            get
            {
                return true;
            }
        }
        #endregion
    }
}
