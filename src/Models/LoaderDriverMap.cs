/*
 * Stores a row of string identifiers (LoaderID, DriverID, ProgramId), an access token, a name, and
 * created and modified timestamps as a GenericItem. The constructor names the table, sets some
 * defaults, registers the fields with type strings and creates an empty Children list. The typed
 * Set/Get overrides then route names to properties. ConvertDates derives both long timestamps from
 * their text fields, and UpdatedCalc formats the modified one back as text.
 */
using System;
using System.Collections.Generic;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class LoaderDriverMap : GenericItem
    {


        public LoaderDriverMap()
        {
            m_sTableName = "LoaderDriverMap";
            m_sAPITableName = "LoaderDriverMap";
            m_sHumanReadableName = "LoaderDriverMap";
            m_sHumanReadablePluralName = "LoaderDriverMaps";
            // Copies m_sAPITableName, so it must come after that assignment.
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;


            // Only these six properties get defaults; Name, Identifier, DriverID,
            // LoaderAccessToken and TimeCreated start null until they are set.
            this.TimeModified = "";
            this.ITimeModified = 0;
            this.SyncPending = 0;
            this.IsDeleted = 0;

            this.LoaderID = "";
            this.ProgramId = "";
            this.AddField("SyncPending", "int");
            this.AddField("IsDeleted", "int");

            this.AddField("LoaderID", "string");
            this.AddField("LoaderAccessToken", "string");

            this.AddField("DriverID", "string");
            this.AddField("ProgramId", "string");

            this.AddField("Name", "string");
            this.AddField("TimeModified", "string");
            this.AddField("ITimeModified", "long");

            this.AddField("TimeCreated", "string");
            this.AddField("ITimeCreated", "long");
            // Children starts empty and is ignored by the SQLite mapping; nothing in this class
            // adds to it.
            Children = new List<Type>();
        }

        public override void SetDoubleValue(string sName, double dbValue)
        {

            base.SetDoubleValue(sName, dbValue);
        }

        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("SyncPending") == 0) this.SyncPending = nValue;
            if (sName.CompareTo("IsDeleted") == 0) this.IsDeleted = nValue;

            base.SetInt32Value(sName, nValue);
        }
        /// <summary>
        /// ITimeModified and ITimeCreated are caught here, but ConvertDates later recomputes both
        /// from their text fields and overwrites what was set this way.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {
            if (sName.CompareTo("ITimeModified") == 0) this.ITimeModified = lValue;
            if (sName.CompareTo("ITimeCreated") == 0) this.ITimeCreated = lValue;
            base.SetInt64Value(sName, lValue);
        }
        /// <summary>
        /// Checks eight string names with no else and always calls the base afterwards. For
        /// example, SetStringValue("DriverID", "d1") sets DriverID and then passes the pair on.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {

            if (sName.CompareTo("Identifier") == 0) this.Identifier = sValue;
            if (sName.CompareTo("Name") == 0) this.Name = sValue;
            if (sName.CompareTo("LoaderAccessToken") == 0) this.LoaderAccessToken = sValue;
            if (sName.CompareTo("TimeModified") == 0) this.TimeModified = sValue;
            if (sName.CompareTo("TimeCreated") == 0) this.TimeCreated = sValue;
            if (sName.CompareTo("DriverID") == 0) this.DriverID = sValue;
            if (sName.CompareTo("LoaderID") == 0) this.LoaderID = sValue;
            if (sName.CompareTo("ProgramId") == 0) this.ProgramId = sValue;
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns the stored string at the first match, which can be null for fields the
        /// constructor leaves unset, such as DriverID; unmatched names fall through to the base.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Identifier") == 0) return this.Identifier;
            if (sName.CompareTo("Name") == 0) return this.Name;
            if (sName.CompareTo("LoaderAccessToken") == 0) return this.LoaderAccessToken;
            if (sName.CompareTo("TimeModified") == 0) return this.TimeModified;
            if (sName.CompareTo("TimeCreated") == 0) return this.TimeCreated;
            if (sName.CompareTo("DriverID") == 0) return this.DriverID;
            if (sName.CompareTo("LoaderID") == 0) return this.LoaderID;
            if (sName.CompareTo("ProgramId") == 0) return this.ProgramId;
            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {


            return base.GetDoubleValue(sName);
        }

        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("SyncPending") == 0) return this.SyncPending;
            if (sName.CompareTo("IsDeleted") == 0) return this.IsDeleted;
           

            return base.GetInt32Value(sName);
        }
        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0) return this.ITimeModified;
            if (sName.CompareTo("ITimeCreated") == 0) return this.ITimeCreated;

            return base.GetInt64Value(sName);
        }


        /// <summary>
        /// Reads TimeModified and TimeCreated, so both should be set first; each run makes the
        /// longs follow the current text.
        /// </summary>
        public override void ConvertDates()
        {
            this.ITimeModified = LQDate.GetInt64TicksFromDateTime(this.TimeModified);
            this.ITimeCreated = LQDate.GetInt64TicksFromDateTime(this.TimeCreated);
            
        }
        /// <summary>
        /// Only the modified time has a text-formatting helper; ITimeCreated is reachable only as a
        /// long through GetInt64Value or the property.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(this.ITimeModified);
        }
        public int SyncPending { get; set; }
        public string Name { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public long ITimeModified { get; set; }
        public string TimeCreated { get; set; }
        public long ITimeCreated { get; set; }
        public int IsDeleted { get; set; }
        public string LoaderID { get; set; }
        public string DriverID { get; set; }
        public string ProgramId { get; set; }
        public string LoaderAccessToken { get; set; }
        /// <summary>
        /// SQLite.Ignore keeps Children and IsPut out of the stored columns.
        /// </summary>
        [SQLite.Ignore]
        public List<Type> Children { get; set; }
        [SQLite.Ignore]
        public bool IsPut { get { return true; } }
    }
}
