using Newtonsoft.Json;
using BelraTro.Helpers;
using SQLite;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace BelraTro.Models
{
    /// <summary>
    /// The PriceLevelPerItem data model class
    /// </summary>
    public class PriceLevelPerItem : GenericItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PriceLevelPerItem" /> class.
        /// </summary>
        public PriceLevelPerItem()
        {
            // The local, server and sync table names are all "PriceLevelPerItem".
            this.m_sTableName = "PriceLevelPerItem";
            this.m_sAPITableName = "PriceLevelPerItem";
            this.m_sHumanReadableName = "Price Level Per Item";
            this.m_sHumanReadablePluralName = "Price Level Per Items";
            // The sync table name copies the server table name set above, so it must stay after
            // that assignment.
            this.m_sRadiusSyncTableName = m_sAPITableName;
            this.m_isCustomfieldTable = false;
            // TimeCreated is not initialised here, unlike the other text fields, so it stays null
            // until a value is set.
            this.PriceLevelId = "";
            this.ItemId = "";
            this.AdjustRelativeTo = "";
            // All price values start at 0, so an unset price reads as 0 rather than as missing.
            this.CustomPricePercent = 0;
            this.CustomPrice = 0;
            this.AdjustPercentage = 0;
            this.SyncPending = 0;
            this.IsDeleted = 0;
            this.TimeModified = "";
            this.ITimeModified = 0;
            this.SPrice = 0;

            // PriceLevelId is the link to the parent PriceLevel.
            AddField("PriceLevelId", "string");
            AddField("ItemId", "string");
            // TimeCreated is registered as a "string" field and is handled by the string getter
            // and setter.
            AddField("TimeCreated", "string");
            // CustomPricePercent, CustomPrice, AdjustPercentage and SPrice are the four "double"
            // fields, and all four go through SetDoubleValue.
            AddField("CustomPricePercent", "double");
            AddField("CustomPrice", "double");
            AddField("AdjustPercentage", "double");
            AddField("AdjustRelativeTo", "string");
            AddField("SyncPending", "int");
            AddField("IsDeleted", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            // SPrice is registered and synced like the other doubles.
            AddField("SPrice", "double");
        }

        /// <summary>
        /// Sets the double value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <param name="dbValue">The database value.</param>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            // All four double fields are stored with no early return, and the base setter still
            // runs.
            if (sName.CompareTo("CustomPrice") == 0)
            {
                this.CustomPrice = dbValue;
            }
            if (sName.CompareTo("CustomPricePercent") == 0)
            {
                this.CustomPricePercent = dbValue;
            }
            if (sName.CompareTo("AdjustPercentage") == 0)
            {
                this.AdjustPercentage = dbValue;
            }
            if (sName.CompareTo("SPrice") == 0)
            {
                this.SPrice = dbValue;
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
            // The int fields are SyncPending and IsDeleted only; this record has no IsActive.
            if (sName.CompareTo("SyncPending") == 0)
            {
                this.SyncPending = nValue;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                this.IsDeleted = nValue;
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
            // ITimeModified is the only "long" field on this record.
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
            // PriceLevelId is stored as plain text. Nothing here checks that a matching PriceLevel
            // exists.
            if (sName.CompareTo("PriceLevelId") == 0)
            {
                this.PriceLevelId = sValue;
            }
            if (sName.CompareTo("ItemId") == 0)
            {
                this.ItemId = sValue;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                this.TimeCreated = sValue;
            }
            if (sName.CompareTo("AdjustRelativeTo") == 0)
            {
                this.AdjustRelativeTo = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                this.TimeModified = sValue;
            }
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Gets the string value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <returns></returns>
        public override string GetStringValue(string sName)
        {
            // All five registered string fields are returned here, including TimeCreated.
            if (sName.CompareTo("PriceLevelId") == 0)
            {
                return this.PriceLevelId;
            }
            if (sName.CompareTo("ItemId") == 0)
            {
                return this.ItemId;
            }
            if (sName.CompareTo("AdjustRelativeTo") == 0)
            {
                return this.AdjustRelativeTo;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                return this.TimeCreated;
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
            // All four registered double fields are returned here. Other double names go to the
            // base getter.
            if (sName.CompareTo("CustomPrice") == 0)
            {
                return this.CustomPrice;
            }
            if (sName.CompareTo("CustomPricePercent") == 0)
            {
                return this.CustomPricePercent;
            }
            if (sName.CompareTo("AdjustPercentage") == 0)
            {
                return this.AdjustPercentage;
            }
            if (sName.CompareTo("SPrice") == 0)
            {
                return this.SPrice;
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
            // The int getter returns the same two fields the int setter stores.
            if (sName.CompareTo("SyncPending") == 0)
            {
                return this.SyncPending;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return this.IsDeleted;
            }
            return base.GetInt32Value(sName);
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

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is deleted; otherwise, <c>false</c>.
        /// </value>
        public int IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the custom price.
        /// </summary>
        /// <value>
        /// The custom price.
        /// </value>
        public double CustomPrice { get; set; }

        /// <summary>
        /// Gets or sets the price level identifier.
        /// </summary>
        /// <value>
        /// The price level identifier.
        /// </value>
        [ForeignKey("PriceLevelId")]       // Specify its a foriegn key
        public string PriceLevelId { get; set; }

        /// <summary>
        /// Gets or sets the item identifier.
        /// </summary>
        /// <value>
        /// The item identifier.
        /// </value>
        public string ItemId { get; set; }

        /// <summary>
        /// Gets or sets the custom price percent.
        /// </summary>
        /// <value>
        /// The custom price percent.
        /// </value>
        public double CustomPricePercent { get; set; }

        /// <summary>
        /// Gets or sets the adjust percentage.
        /// </summary>
        /// <value>
        /// The adjust percentage.
        /// </value>
        public double AdjustPercentage { get; set; }

        /// <summary>
        /// Gets or sets the adjust relative to.
        /// </summary>
        /// <value>
        /// The adjust relative to.
        /// </value>
        public string AdjustRelativeTo { get; set; }

        /// <summary>
        /// Gets or sets the synchronize pending.
        /// </summary>
        /// <value>
        /// The synchronize pending.
        /// </value>
        public int SyncPending { get; set; }

        /// <summary>
        /// Gets or sets the time modified.
        /// </summary>
        /// <value>
        /// The time modified.
        /// </value>
        public string TimeModified { get; set; }

        /// <summary>
        /// Gets or sets the i time modified.
        /// </summary>
        /// <value>
        /// The i time modified.
        /// </value>
        public Int64 ITimeModified { get; set; }

        /// <summary>
        /// Gets or sets the time created.
        /// </summary>
        /// <value>
        /// The time created.
        /// </value>
        public string TimeCreated { get; set; }

        /// <summary>
        /// Gets or sets the parent model.
        /// </summary>
        /// <value>
        /// The parent model.
        /// </value>
        [Ignore]
        public PriceLevel ParentModel { get; set; }

        /// <summary>
        /// Gets or sets the s price.
        /// </summary>
        /// <value>
        /// The s price.
        /// </value>
        public double SPrice { get; set; }
    }
}
