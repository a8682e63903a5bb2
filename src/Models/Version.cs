/*
 * Holds a Version row as a GenericItem subclass with app_guid, the major, minor and revision
 * numbers, and delete and sync flags. The constructor registers those six columns via AddField and
 * the typed overrides map the same names to properties, passing any other name to the base class.
 */
using SQLite;
using System;
using System.Collections.Generic;



namespace BelraTro.Models
{
    public class Version : GenericItem
    {
        /// <summary>
        /// app_guid is registered but given no default, so it stays null on a new instance until
        /// set.
        /// </summary>
        public Version()
        {
            m_sTableName = "Version";
            m_sAPITableName = "Version";
            m_sHumanReadableName = "Database Version";
            m_sHumanReadablePluralName = "Database Versions";

            m_isCustomfieldTable = false;
            major = 0;
            minor = 0;
            revision = 0;
            IsDeleted = 0;
            SyncPending = 0;

            AddField("app_guid", "string");
            AddField("major", "int");
            AddField("minor", "int");
            AddField("revision", "int");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");

            Children = new List<System.Type>();
        }

        /// <summary>
        /// All five int columns are checked in turn, and the base is always called afterwards, even
        /// when a name matched.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("major") == 0)
                major = nValue;
            if (sName.CompareTo("minor") == 0)
                minor = nValue;
            if (sName.CompareTo("revision") == 0)
                revision = nValue;
            if (sName.CompareTo("IsDeleted") == 0)
                IsDeleted = nValue;
            if (sName.CompareTo("SyncPending") == 0)
                SyncPending = nValue;

            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// app_guid is the only string column, so every other string name goes to the base
        /// unchanged.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("app_guid") == 0)
                app_guid = sValue;
            base.SetStringValue(sName, sValue);
        }

        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("app_guid") == 0)
                return app_guid;
            return base.GetStringValue(sName);
        }

        /// <summary>
        /// Adds nothing and forwards straight to the base.
        /// </summary>
        public override double GetDoubleValue(string sName)
        {
            return base.GetDoubleValue(sName);
        }

        public override int GetInt32Value(string sName)
        {

            if (sName.CompareTo("major") == 0)
                return major;
            if (sName.CompareTo("minor") == 0)
                return minor;
            if (sName.CompareTo("revision") == 0)
                return revision;
            if (sName.CompareTo("IsDeleted") == 0)
                return IsDeleted;
            if (sName.CompareTo("SyncPending") == 0)
                return SyncPending;
            return base.GetInt32Value(sName);
        }
        public string app_guid { get; set; }

        public int major { get; set; }

        public int minor { get; set; }

        public int revision { get; set; }

        public int IsDeleted { get; set; }

        public int SyncPending { get; set; }

        /// <summary>
        /// Ignore keeps the empty Children list out of SQLite's table mapping.
        /// </summary>
        [Ignore]
        public List<System.Type> Children { get; set; }
    }
}
