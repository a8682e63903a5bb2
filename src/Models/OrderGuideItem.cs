using Newtonsoft.Json;
using BelraTro.Helpers;
using SQLite;
using System;
using System.Collections.Generic;

namespace BelraTro.Models
{
    /// <summary>
    /// The C# implementation data model class of OrderGuide Items
    /// </summary>
    public class OrderGuideItem : GenericItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrderGuideItem" /> class.
        /// </summary>
        public OrderGuideItem()
        {
            // The local table name, the server table name and the sync table name are all set to
            // the same text. These names must match the stored table and the server's table, or
            // records will not line up.
            this.m_sTableName = "OrderGuideItem";
            this.m_sAPITableName = "OrderGuideItem";
            this.m_sHumanReadableName = "Order Guide Item";
            this.m_sHumanReadablePluralName = "Order Guide Items";
            // The sync table name copies the server table name already assigned on the line above.
            // Moving this line above that assignment would copy the value the base class had
            // before.
            this.m_sRadiusSyncTableName = m_sAPITableName;
            this.m_isCustomfieldTable = false;
            // Text fields start as empty strings rather than null. This lets the field-by-field
            // getters and the sync code read them before any server data arrives.
            this.SalesRepCustomerRelationId = "";
            this.ItemId = "";
            this.UnitOfMeasureId = "";
            this.Identifier = "";
            // The flag fields are plain ints holding 0 or 1, not bools. They are registered below
            // as "int" and travel through SetInt32Value and GetInt32Value.
            this.SyncPending = 0;
            this.TimeModified = "";
            this.TimeCreated = "";
            this.IsDeleted = 0;
            this.IsActive = 0;
            this.ITimeModified = 0;
            this.ITimeCreated = 0;

            // Each AddField name must be spelled exactly like the matching CompareTo text in the
            // getters and setters below. A field whose name matches no branch falls through to the
            // base class instead of reaching the property.
            AddField("SalesRepCustomerRelationId", "string");
            AddField("ItemId", "string");
            AddField("UnitOfMeasureId", "string");
            AddField("Identifier", "string");
            AddField("SyncPending", "int");
            AddField("TimeCreated", "string");
            AddField("TimeModified", "string");
            // ITimeModified and ITimeCreated are tick counts filled by ConvertDates from the text
            // times. They are registered as "long" so they go through the Int64 accessors.
            AddField("ITimeModified", "long");
            AddField("ITimeCreated", "long");
            AddField("IsDeleted", "int");
            AddField("IsActive", "int");
            // The list is empty, so this record declares no dependent record types.
            this.Children = new List<Type>();
        }

        /// <summary>
        /// Sets the double value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <param name="dbValue">The database value.</param>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Sets the int32 value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <param name="nValue">The n value.</param>
        public override void SetInt32Value(string sName, int nValue)
        {
            // Every branch is tested in turn, with no early return. The base setter also runs for
            // every name, including the names handled here.
            if (sName.CompareTo("IsActive") == 0)
            {
                this.IsActive = nValue;
            }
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
            // The tick fields accept whatever the caller passes. Nothing here checks that the
            // value matches the text times.
            if (sName.CompareTo("ITimeModified") == 0)
            {
                this.ITimeModified = lValue;
            }
            if (sName.CompareTo("ITimeCreated") == 0)
            {
                this.ITimeCreated = lValue;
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
            // Each registered text field has a branch in this setter. A value sent for it also
            // reaches the base setter.
            if (sName.CompareTo("SalesRepCustomerRelationId") == 0)
            {
                this.SalesRepCustomerRelationId = sValue;
            }
            if (sName.CompareTo("ItemId") == 0)
            {
                this.ItemId = sValue;
            }
            if (sName.CompareTo("UnitOfMeasureId") == 0)
            {
                this.UnitOfMeasureId = sValue;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                this.Identifier = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                this.TimeModified = sValue;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                this.TimeCreated = sValue;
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
            // Name matching uses CompareTo, which is culture-sensitive. Only an exact match
            // (result 0) returns the property; any other name goes to the base getter.
            if (sName.CompareTo("SalesRepCustomerRelationId") == 0)
            {
                return this.SalesRepCustomerRelationId;
            }
            if (sName.CompareTo("ItemId") == 0)
            {
                return this.ItemId;
            }
            if (sName.CompareTo("UnitOfMeasureId") == 0)
            {
                return this.UnitOfMeasureId;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                return this.Identifier;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                return this.TimeModified;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                return this.TimeCreated;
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
            // This record registers no "double" fields, so every name is handed to the base class.
            return base.GetDoubleValue(sName);
        }

        /// <summary>
        /// Gets the int32 value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <returns></returns>
        public override int GetInt32Value(string sName)
        {
            // This getter returns the same three int fields that SetInt32Value stores.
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
        /// Gets the int64 value.
        /// </summary>
        /// <param name="sName">The s name.</param>
        /// <returns></returns>
        public override long GetInt64Value(string sName)
        {
            // This getter returns the tick fields that ConvertDates fills.
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return this.ITimeModified;
            }
            if (sName.CompareTo("ITimeCreated") == 0)
            {
                return this.ITimeCreated;
            }
            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Converts the dates.
        /// </summary>
        public override void ConvertDates()
        {
            // This overwrites both tick fields from the text times. Call it after the text times
            // are set, for example after a server download, or the ticks stay at their old values,
            // such as 0.
            this.ITimeModified = LQDate.GetInt64TicksFromDateTime(this.TimeModified);
            // An empty TimeCreated, the default, is passed straight to LQDate. The result then
            // depends on how LQDate handles an empty string.
            this.ITimeCreated = LQDate.GetInt64TicksFromDateTime(this.TimeCreated);
        }

        /// <summary>
        /// Updates the calculate.
        /// </summary>
        /// <returns></returns>
        public string UpdatedCalc()
        {
            // This builds display text from the stored ticks, not from TimeModified. It is only
            // current if ConvertDates or SetInt64Value has run since TimeModified last changed.
            return LQDate.GetStringFromInt64DateTicks(this.ITimeModified);
        }

        #region Persistent properties
        public string SalesRepCustomerRelationId { get; set; }
        public string ItemId { get; set; }
        public string UnitOfMeasureId { get; set; }
        public string Identifier { get; set; }
        /// <summary>
        /// SyncPending, ITimeModified and ITimeCreated exist only on the device. The server model
        /// has no matching properties.
        /// </summary>
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public string TimeCreated { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }
        public long ITimeModified { get; set; }
        public long ITimeCreated { get; set; }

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
            // This always returns true, whatever the record's state.
            get
            {
                return true;
            }
        }
        #endregion
    }
}
