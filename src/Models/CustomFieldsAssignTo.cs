/*
 * Holds one link row that ties a custom field, by CustomFieldId and CustomFieldIdentifier, to an
 * object, a table name and a status. It is a GenericItem whose columns can be read and written by
 * name. The constructor sets defaults for every stored property and registers eleven columns, each
 * tagged to match the string, long or int override that serves it. Each setter assigns a matching
 * property and then always forwards to the base class, while each getter returns on the first
 * match and otherwise asks the base. ConvertDates derives both tick fields from their text times.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class CustomFieldsAssignTo : GenericItem
    {
        public CustomFieldsAssignTo()
        {
            m_sTableName = "CustomFieldsAssignTo";
            m_sAPITableName = "CustomFieldsAssignTo";
            m_sHumanReadableName = "CustomFieldsAssignTos";
            m_sHumanReadablePluralName = "CustomFieldsAssignTos";
            // All three table names resolve to "CustomFieldsAssignTo" because the sync name is
            // copied from the API name.
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            // String columns start as "" so name-based reads of an untouched record return an
            // empty string rather than null. The numeric columns start at 0.
            CustomFieldId = string.Empty;
            CustomFieldIdentifier = string.Empty;
            AssignToObject = string.Empty;
            TableName = string.Empty;
            this.Status = string.Empty;
            TimeModified = string.Empty;
            ITimeModified = 0;
            TimeCreated = string.Empty;
            ITimeCreated = 0;
            IsDeleted = 0;
            SyncPending = 0;

            AddField("CustomFieldId", "string");
            AddField("CustomFieldIdentifier", "string");
            AddField("AssignToObject", "string");
            AddField("TableName", "string");
            AddField("Status", "string");
            AddField("TimeCreated", "string");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("ITimeCreated", "long");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");
        }

        public override void SetDoubleValue(string sName, double dbValue)
        {
            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Both checks always run and the base call follows unconditionally. So ("SyncPending", 1)
        /// sets SyncPending to 1 and also passes ("SyncPending", 1) to the base.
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
        /// A matching name such as "TableName" assigns its property, and the pair then still goes
        /// to the base. A name matching none of the seven string columns leaves every property
        /// unchanged here.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("CustomFieldId") == 0)
            {
                CustomFieldId = sValue;
            }

            if (sName.CompareTo("CustomFieldIdentifier") == 0)
            {
                CustomFieldIdentifier = sValue;
            }

            if (sName.CompareTo("AssignToObject") == 0)
            {
                AssignToObject = sValue;
            }

            if (sName.CompareTo("TableName") == 0)
            {
                TableName = sValue;
            }

            if (sName.CompareTo("Status") == 0)
            {
                Status = sValue;
            }

            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }
            if (sName.CompareTo("TimeCreated") == 0)
            {
                TimeCreated = sValue;
            }


            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// Seven string columns are served from properties. Any other name, numeric columns
        /// included, is delegated to the base class.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("CustomFieldId") == 0)
            {
                return CustomFieldId;
            }

            if (sName.CompareTo("CustomFieldIdentifier") == 0)
            {
                return CustomFieldIdentifier;
            }

            if (sName.CompareTo("AssignToObject") == 0)
            {
                return AssignToObject;
            }

            if (sName.CompareTo("TableName") == 0)
            {
                return TableName;
            }

            if (sName.CompareTo("Status") == 0)
            {
                return Status;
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
            return base.GetInt32Value(sName);
        }

        /// <summary>
        /// ITimeModified and ITimeCreated are matched. Other names are answered by the base class.
        /// </summary>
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
        /// Recomputes both ITimeModified and ITimeCreated from the text times via LQDate,
        /// overwriting any ticks set earlier through SetInt64Value. Run it after the string times
        /// are filled in.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = LQDate.GetInt64TicksFromDateTime(TimeModified);
            ITimeCreated = LQDate.GetInt64TicksFromDateTime(TimeCreated);
        }

        /// <summary>
        /// Converts ITimeModified back to text via LQDate, so the result follows the ticks rather
        /// than the TimeModified string.
        /// </summary>
        public String UpdatedCalc()
        {
            return LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        /// <summary>
        /// The ForeignKey attribute names the property itself. Although declared nullable, the
        /// value starts as "" from the constructor.
        /// </summary>
        [ForeignKey("CustomFieldId")]
        public string? CustomFieldId { get; set; }


        public string CustomFieldIdentifier { get; set; }

        public string AssignToObject { get; set; }

        public string TableName { get; set; }

        public string Status { get; set; }

        public string TimeModified { get; set; }

        public long ITimeModified { get; set; }

        public string TimeCreated { get; set; }

        public long ITimeCreated { get; set; }

        public int SyncPending { get; set; }

        public int IsDeleted { get; set; }

        /// <summary>
        /// SQLite.Ignore keeps ParentModel out of the table. It holds a CustomField in memory only
        /// and is null until assigned.
        /// </summary>
        [SQLite.Ignore]
        public CustomField ParentModel { get; set; }
    }
}
