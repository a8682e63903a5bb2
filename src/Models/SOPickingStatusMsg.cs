using Microsoft.Extensions.Primitives;
using BelraTro.Helpers;
using System;
using System.Collections.Generic;

namespace BelraTro.Models
{
    public class SOPickingStatusMsg : GenericItem
    {
        /// <summary>
        /// An int flag rather than a bool, so by-name access goes through
        /// SetInt32Value/GetInt32Value.
        /// </summary>
        public int SyncPending
        {
            get; set;
        }
        public string TimeModified
        {
            get; set;
        }
        /// <summary>
        /// Tick form of TimeModified. It changes only when ConvertDates runs, when SetInt64Value is
        /// called with this name, or when the property is assigned directly.
        /// </summary>
        public long ITimeModified
        {
            get; set;
        }
        public int IsDeleted
        {
            get; set;
        }
        public string Status
        {
            get; set;
        }
        public string DisplayPurpose
        {
            get; set;
        }
        public int DisplayPurposeId
        {
            get; set;
        }
        /// <summary>
        /// The attribute keeps this out of the SQLite table; the constructor starts it as an empty
        /// list.
        /// </summary>
        [SQLite.IgnoreAttribute]
        public List<Type> Children
        {
            get; set;
        }
        /// <summary>
        /// Read-only and always true; the attribute keeps it from becoming a column.
        /// </summary>
        [SQLite.IgnoreAttribute]
        public bool IsPut
        {
            get
            {
                return true;
            }
        }
        public SOPickingStatusMsg()
        {
            m_sTableName = "SOPickingStatusMsg";
            m_sAPITableName = "SOPickingStatusMsg";
            m_sHumanReadableName = "SOPickingStatusMsg";
            m_sHumanReadablePluralName = "SOPickingStatusMsg";
            // Copied from the API name, so this must stay after the m_sAPITableName assignment;
            // moved earlier, it would copy whatever that field held before.
            m_sRadiusSyncTableName = m_sAPITableName;

            m_isCustomfieldTable = false;

            // These names are the same strings the Set/Get overrides compare against, and the type
            // text matches the accessor pair that handles each one; for example,
            // "DisplayPurposeId" as "int" is served by the Int32 accessors.
            AddField("DisplayPurposeId", "int");
            AddField("DisplayPurpose", "string");
            AddField("Status", "string");
            AddField("TimeModified", "string");
            AddField("SyncPending", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("IsDeleted", "int");
            Children = new List<Type>();
        }
        /// <summary>
        /// This class has no double-typed column, so the call goes straight to the base class.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// The checks are separate ifs, not else-if, and the base call always runs afterwards, so a
        /// matching name updates the property and also reaches GenericItem. A null sName throws on
        /// CompareTo before anything is set.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }

            if (sName.CompareTo("DisplayPurposeId") == 0)
            {
                DisplayPurposeId = nValue;
            }

            base.SetInt32Value(sName, nValue);
        }
        public override void SetInt64Value(string sName, long lValue)
        {

            if (sName.CompareTo("ITimeModified") == 0)
            {
                ITimeModified = lValue;
            }

            base.SetInt64Value(sName, lValue);
        }

        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("Status") == 0)
            {
                this.Status = sValue;
            }
            if (sName.CompareTo("DisplayPurpose") == 0)
            {
                DisplayPurpose = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Returns the property for the three string names handled here; any other name, including
        /// an int or long column, falls through to the base implementation.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Status") == 0)
            {
                return this.Status;
            }
            if (sName.CompareTo("DisplayPurpose") == 0)
            {
                return DisplayPurpose;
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

        public override long GetInt64Value(string sName)
        {
            if (sName.CompareTo("ITimeModified") == 0)
            {
                return ITimeModified;
            }
            return base.GetInt64Value(sName);
        }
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

            if (sName.CompareTo("DisplayPurposeId") == 0)
            {
                return DisplayPurposeId;
            }

            return base.GetInt32Value(sName);
        }
        #region Date Functions
        /// <summary>
        /// Overwrites ITimeModified from the TimeModified text, replacing any tick value set
        /// earlier through SetInt64Value.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
        }


        /// <summary>
        /// Formats the stored ticks through LQDate without reading TimeModified, so the two can
        /// disagree until ConvertDates is called.
        /// </summary>
        public string UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }
        #endregion

    }
}
