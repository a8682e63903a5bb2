/*
 * Maps a configuration row holding ClientId, Name and Value strings plus IsDeleted and SyncPending
 * flags. It sets only table-level names and the Children list and passes nothing to AddField. It
 * overrides no typed accessors, so any by-name lookup falls through to GenericItem.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace BelraTro.Models
{
    public class AppConfig : GenericItem
    {
        public AppConfig()
        {
            m_sTableName = "AppConfig";
            m_sAPITableName = "AppConfig";
            m_sHumanReadableName = "AppConfig";
            m_sHumanReadablePluralName = "AppConfigs";
            m_isCustomfieldTable = false;
            Children = new List<Type>();
        }
        public string ClientId { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }
        /// <summary>
        /// The SQLite [Ignore] attribute keeps Children and IsPut out of the stored columns.
        /// </summary>
        [Ignore]
        public List<Type> Children { get; set; }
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
