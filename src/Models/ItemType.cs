/*
 * Defines an item-type row as a GenericItem holding an identifier, a name and the shared timestamp
 * and status fields. The constructor names the table, sets defaults and registers six fields, and
 * the typed Set/Get overrides route those names to the properties. ConvertDates fills
 * ITimeModified from TimeModified, and UpdatedCalc formats it back as text.
 */
using System;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class ItemType : GenericItem
    {


        public ItemType()
        {
            m_sTableName = "ItemType";
            m_sAPITableName = "ItemType";
            m_sHumanReadableName = "Item Type";
            m_sHumanReadablePluralName = "Item Types";
            // Reads m_sTableName, so it has to follow that assignment.
            m_sRadiusSyncTableName = m_sTableName;
            m_isCustomfieldTable = false;


            Identifier = "";
            Name = "";
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;
            SyncPending = 0;


            this.AddField("Identifier", "string");
            this.AddField("Name", "string");
            this.AddField("TimeModified", "string");
            this.AddField("ITimeModified", "long");
            this.AddField("IsDeleted", "int");
            this.AddField("SyncPending", "int");
        }

        /// <summary>
        /// No double fields exist on this class, so every call goes straight to the base.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
           
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Matches exact, case-sensitive names with no else and always calls the base afterwards; a
        /// name of another type, such as "Name", sets nothing here.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("IsDeleted") == 0) this.IsDeleted = nValue;
            if (sName.CompareTo("SyncPending") == 0) this.SyncPending = nValue;
            base.SetInt32Value(sName, nValue);
        }
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0) this.ITimeModified = lValue;
           
            base.SetInt64Value(sName, lValue);
        }
        public override void SetStringValue(string sName, string sValue)
        {

            if (sName.CompareTo("Identifier") == 0) this.Identifier = sValue;

            if (sName.CompareTo("Name") == 0) this.Name = sValue;

            if (sName.CompareTo("TimeModified") == 0) this.TimeModified = sValue;

            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns at the first match; other names, such as "IsDeleted", are answered by the base.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Identifier") == 0) return this.Identifier;

            if (sName.CompareTo("Name") == 0) return this.Name;

            if (sName.CompareTo("TimeModified") == 0) return this.TimeModified;

            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {
           

            return base.GetDoubleValue(sName);
        }

        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("IsDeleted") == 0) return this.IsDeleted;
            if (sName.CompareTo("SyncPending") == 0) return this.SyncPending;

            return base.GetInt32Value(sName);
        }
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0) return this.ITimeModified;
           

            return base.GetInt64Value(sName);
        }
      

        /// <summary>
        /// Overwrites any ITimeModified set earlier through SetInt64Value with the value computed
        /// from the current TimeModified text.
        /// </summary>
        public override void ConvertDates()
        {
            this.ITimeModified = LQDate.GetInt64TicksFromDateTime(this.TimeModified);
         
        }
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(this.ITimeModified);
        }
        public string Identifier { get; set; }
        public string Name { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }
        /// <summary>
        /// Ignored by the SQLite mapping and never set in this class, so it stays null until a
        /// caller assigns it.
        /// </summary>
        [SQLite.Ignore]
        public Item ParentModel { get; set; }
        [SQLite.Ignore]
        public bool IsPut { get { return true; } }

    }
}
