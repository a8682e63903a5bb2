/*
 * Represents a customer type as a GenericItem with names, a parent reference in three forms
 * (ParentId, ParentIdentifier and Parent), a sublevel, an active flag, and created and modified
 * times. The constructor defaults every stored property and registers fourteen columns, each
 * tagged string, long or int to match the typed override that handles it. Setters assign a
 * matching property and then always forward the same name and value to the base class, while
 * getters answer matching names and otherwise ask the base. ConvertDates fills both tick fields
 * from the text times, and UpdatedCalc turns the modified ticks back into text.
 */
using System;
using SQLite;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class CustomerType : GenericItem
    {
        public CustomerType()
        {
            m_sTableName = "CustomerType";
            m_sAPITableName = "CustomerType";
            m_sHumanReadableName = "CustomerType";
            m_sHumanReadablePluralName = "CustomerTypes";
            // The sync name is copied from the API name, so all three table names are
            // "CustomerType".
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            // Strings start as "" and numbers at 0. So an unset IsActive or Sublevel reads back as
            // 0 through GetInt32Value.
            Identifier = "";
            Name = "";
            FullName = "";
            ParentId = "";
            ParentIdentifier = "";
            Parent = "";
            TimeCreated = "";
            ITimeCreated = 0;
            TimeModified = "";
            ITimeModified = 0;
            SyncPending = 0;
            IsDeleted = 0;
            Sublevel = 0;
            IsActive = 0;


            // Eight "string", two "long" and four "int" names are registered. Adding a column
            // means adding it here and in both overrides for its tag, because the getters fall
            // through to the base for any name they do not list.
            AddField("Identifier", "string");
            AddField("Name", "string");
            AddField("FullName", "string");
            AddField("ParentId", "string");
            AddField("ParentIdentifier", "string");
            AddField("Parent", "string");
            AddField("TimeCreated", "string");
            AddField("ITimeCreated", "long");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
            AddField("Sublevel", "int");
            AddField("IsActive", "int");

        }

        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Four independent checks are followed by an unconditional base call. So ("Sublevel", 2)
        /// sets Sublevel to 2 and the base still receives ("Sublevel", 2), while names outside the
        /// four only reach the base.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }

            if (sName.CompareTo("IsActive") == 0)
            {
                IsActive = nValue;
            }

            if (sName.CompareTo("Sublevel") == 0)
            {
                Sublevel = nValue;
            }

            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }
            base.SetInt32Value(sName, nValue);
        }

        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }

            if (sName.CompareTo("ITimeCreated") == 0)
            {
                ITimeCreated = lValue;
            }

            base.SetInt64Value(sName, lValue);
        }

        /// <summary>
        /// ParentId, ParentIdentifier and Parent are three separate columns, and setting one leaves
        /// the others alone. For example, ("ParentId", "P1") changes neither ParentIdentifier nor
        /// Parent.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
            }

            if (sName.CompareTo("Name") == 0)
            {
                Name = sValue;
            }

            if (sName.CompareTo("FullName") == 0)
            {
                FullName = sValue;
            }

            if (sName.CompareTo("ParentId") == 0)
            {
                ParentId = sValue;
            }
            if (sName.CompareTo("ParentIdentifier") == 0)
            {
                ParentIdentifier = sValue;
            }

            if (sName.CompareTo("Parent") == 0)
            {
                Parent = sValue;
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
        /// Returns at the first of eight matching names. Any other name, numeric columns included,
        /// is answered by the base class.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
            }

            if (sName.CompareTo("Name") == 0)
            {
                return Name;
            }

            if (sName.CompareTo("FullName") == 0)
            {
                return FullName;
            }

            if (sName.CompareTo("ParentId") == 0)
            {
                return ParentId;
            }

            if (sName.CompareTo("ParentIdentifier") == 0)
            {
                return ParentIdentifier;
            }
            if (sName.CompareTo("Parent") == 0)
            {
                return Parent;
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

        public override double GetDoubleValue(string sName)
        {
            return base.GetDoubleValue(sName);
        }

        /// <summary>
        /// Each name matches at most one branch, so the order of these checks does not change the
        /// result.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("SyncPending") == 0)
            {
                return SyncPending;
            }

            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }

            if (sName.CompareTo("Sublevel") == 0)
            {
                return Sublevel;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                return IsActive;
            }
            return base.GetInt32Value(sName);
        }

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }

            if (sName.CompareTo("ITimeCreated") == 0)
            {
                return ITimeCreated;
            }

            return base.GetInt64Value(sName);
        }

        /// <summary>
        /// Overwrites both tick fields from the text times via LQDate, replacing any values set
        /// earlier through SetInt64Value.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
            ITimeCreated = LQDate.GetInt64TicksFromDateTime(TimeCreated);
        }

        public String UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        public string Identifier { get; set; }

        public string Name { get; set; }
        public string FullName { get; set; }

        public string ParentId { get; set; }

        public string ParentIdentifier { get; set; }

        public string Parent { get; set; }

        public int IsActive { get; set; }

        public string TimeCreated { get; set; }

        public long ITimeCreated { get; set; }

        public string TimeModified { get; set; }

        public long ITimeModified { get; set; }

        public int SyncPending { get; set; }

        public int IsDeleted { get; set; }
        public int Sublevel { get; set; }

        /// <summary>
        /// ParentModel holds a Customer in memory only. SQLite.Ignore keeps it out of the table,
        /// and it starts null.
        /// </summary>
        [SQLite.Ignore]
        public Customer ParentModel { get; set; }
    }
}
