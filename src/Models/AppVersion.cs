/*
 * Maps a stored application version row whose Major, Minor and Revision parts are strings,
 * alongside AppGuid, ProgramId, PlatformGuid and the IsDeleted and SyncPending flags. The
 * constructor defaults and registers six of these columns, and typed accessor overrides serve them
 * by name before deferring to GenericItem.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace BelraTro.Models
{
    public class AppVersion : GenericItem
    {
        /// <summary>
        /// AppGuid, Major, Minor and Revision start as "". ProgramId, PlatformGuid and UserId are
        /// not assigned, so they stay null.
        /// </summary>
        public AppVersion()
        {
            m_sTableName = "AppVersion";
            m_sAPITableName = "AppVersion";
            m_sHumanReadableName = "Database AppVersion";
            m_sHumanReadablePluralName = "Database AppVersion";
            m_isCustomfieldTable = false;
            AppGuid = "";
            Major = "";
            Minor = "";
            Revision = "";
            IsDeleted = 0;
            SyncPending = 0;
            // ProgramId and PlatformGuid are handled by the string accessors but are not passed to
            // AddField, and UserId appears in neither.
            AddField("AppGuid", "string");
            AddField("Major", "string");
            AddField("Minor", "string");
            AddField("Revision", "string");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
            Children = new List<Type>();
        }

        /// <summary>
        /// Separate ifs are followed by an unconditional base call, so GenericItem still sees every
        /// flag value.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }
            base.SetInt32Value(sName, nValue);
        }

        /// <summary>
        /// Besides the four registered strings, ProgramId and PlatformGuid are also stored locally.
        /// Any other name reaches only the base setter.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("Major") == 0)
            {
                Major = sValue;
            }
            if (sName.CompareTo("Minor") == 0)
            {
                Minor = sValue;
            }
            if (sName.CompareTo("Revision") == 0)
            {
                Revision = sValue;
            }
            if (sName.CompareTo("AppGuid") == 0)
            {
                AppGuid = sValue;
            }
            if (sName.CompareTo("ProgramId") == 0)
            {
                ProgramId = sValue;
            }
            if (sName.CompareTo("PlatformGuid") == 0)
            {
                PlatformGuid = sValue;
            }
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns on the first matching name and otherwise falls back to GenericItem. UserId has
        /// no case here, so reading it by name goes to the base.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Major") == 0)
            {
                return Major;
            }
            if (sName.CompareTo("Minor") == 0)
            {
                return Minor;
            }
            if (sName.CompareTo("Revision") == 0)
            {
                return Revision;
            }
            if (sName.CompareTo("AppGuid") == 0)
            {
                return AppGuid;
            }
            if (sName.CompareTo("ProgramId") == 0)
            {
                return ProgramId;
            }
            if (sName.CompareTo("PlatformGuid") == 0)
            {
                return PlatformGuid;
            }
            return base.GetStringValue(sName);
        }


        /// <summary>
        /// Adds no names of its own and only forwards to the base getter.
        /// </summary>
        public override double GetDoubleValue(string sName)
        {
            return base.GetDoubleValue(sName);
        }


        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                return SyncPending;
            }
            return base.GetInt32Value(sName);
        }

        public string UserId { get; set; }
        public string AppGuid { get; set; }
        public string ProgramId { get; set; }
        public string PlatformGuid { get; set; }
        public string Major { get; set; }
        public string Minor { get; set; }
        public string Revision { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }
        [Ignore]
        public List<Type> Children { get; set; }
        /// <summary>
        /// The SQLite [Ignore] attribute keeps Children and IsPut out of the AppVersion table.
        /// </summary>
        [Ignore]
        public bool IsPut
        {
            get
            {
                return true;
            }
        }
    }
}
