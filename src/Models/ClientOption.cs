/*
 * Describes an option record that GenericItem code reads and writes by column name. It holds an
 * index, a name, a message, enum text, several status ints and an active flag. Unlike the other
 * models here, it flags its table as a custom-field table. The constructor sets table names and
 * defaults and registers thirteen columns. The Int32, Int64 and String override pairs map those
 * names to properties, always forward sets to the base class and let it answer unmatched gets.
 * ConvertDates and UpdatedCalc convert between TimeModified and ITimeModified, and ParentModel,
 * typed Client, is kept out of the table.
 */
namespace BelraTro.Models
{
    public class ClientOption : GenericItem
    {

        public ClientOption()
        {
            m_sTableName = "ClientOption";
            m_sAPITableName = "ClientOption";
            m_sHumanReadableName = "Client Option";
            m_sHumanReadablePluralName = "ClientOption";
            m_sRadiusSyncTableName = m_sAPITableName;
            // Unlike the catalog and Client models, this table is flagged as a custom-field table.
            m_isCustomfieldTable = true;

            // OptionIndex, Name, Message and OptionEnum get no default here, so the strings start
            // null and OptionIndex starts at 0 until a setter fills them.
            Status = 0;
            Identifier = "";
            SyncPending = 0;
            TimeModified = "";
            ITimeModified = 0;
            IsDeleted = 0;
            AdditionalStatus = 0;
            RequiredStatus = 0;
            IsActive = 0;


            // Seven of these columns are "int", one is "long" and five are "string"; each is
            // matched in the override pair of its type.
            AddField("OptionIndex", "int");
            AddField("Name", "string");
            AddField("Message", "string");
            AddField("OptionEnum", "string");
            AddField("Status", "int");
            AddField("Identifier", "string");
            AddField("SyncPending", "int");
            AddField("IsDeleted", "int");
            AddField("TimeModified", "string");
            AddField("ITimeModified", "long");
            AddField("AdditionalStatus", "int");
            AddField("RequiredStatus", "int");
            AddField("IsActive", "int");
        }

        /// <summary>
        /// No double column is registered, so this method and GetDoubleValue only pass names
        /// through to the base class.
        /// </summary>
        public override void SetDoubleValue(string sName, double dbValue)
        {

            base.SetDoubleValue(sName, dbValue);
        }

        /// <summary>
        /// Checks all seven int names in turn with CompareTo; at most one can match, and the pair
        /// is handed to the base class afterwards whether or not one did.
        /// </summary>
        public override void SetInt32Value(string sName, int nValue)
        {
            if (sName.CompareTo("Status") == 0)
            {
                Status = nValue;
            }
            if (sName.CompareTo("OptionIndex") == 0)
            {
                OptionIndex = nValue;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                SyncPending = nValue;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                IsDeleted = nValue;
            }
            if (sName.CompareTo("AdditionalStatus") == 0)
            {
                AdditionalStatus = nValue;
            }
            if (sName.CompareTo("RequiredStatus") == 0)
            {
                RequiredStatus = nValue;
            }
            if (sName.CompareTo("IsActive") == 0)
            {
                IsActive = nValue;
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

        /// <summary>
        /// Name, Message, OptionEnum, Identifier and TimeModified are matched here. Any other name goes only to
        /// the base class.
        /// </summary>
        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("Name") == 0)
            {
                Name = sValue;
            }
            if (sName.CompareTo("Message") == 0)
            {
                Message = sValue;
            }
            if (sName.CompareTo("OptionEnum") == 0)
            {
                OptionEnum = sValue;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
            }
            if (sName.CompareTo("TimeModified") == 0)
            {
                TimeModified = sValue;
            }

            base.SetStringValue(sName, sValue);
        }

        /// <summary>
        /// A field the constructor does not default, such as Name on a new instance, comes back as
        /// null here.
        /// </summary>
        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Name") == 0)
            {
                return Name;
            }
            if (sName.CompareTo("Message") == 0)
            {
                return Message;
            }
            if (sName.CompareTo("OptionEnum") == 0)
            {
                return OptionEnum;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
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
        /// Returns the matching property for the seven int names without touching the base. For
        /// example, GetInt32Value("IsActive") returns IsActive, which is 0 on a new instance.
        /// </summary>
        public override int GetInt32Value(string sName)
        {
            if (sName.CompareTo("Status") == 0)
            {
                return Status;
            }
            if (sName.CompareTo("OptionIndex") == 0)
            {
                return OptionIndex;
            }
            if (sName.CompareTo("SyncPending") == 0)
            {
                return SyncPending;
            }
            if (sName.CompareTo("IsDeleted") == 0)
            {
                return IsDeleted;
            }
            if (sName.CompareTo("AdditionalStatus") == 0)
            {
                return AdditionalStatus;
            }
            if (sName.CompareTo("RequiredStatus") == 0)
            {
                return RequiredStatus;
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

            return base.GetInt64Value(sName);
        }



        /// <summary>
        /// Replaces ITimeModified with the ticks LQDate derives from TimeModified, so it must
        /// follow any change to TimeModified for the two to agree.
        /// </summary>
        public override void ConvertDates()
        {
            ITimeModified = Helpers.LQDate.GetInt64TicksFromDateTime(TimeModified);
        }

        /// <summary>
        /// Reverses ConvertDates as a string result, leaving both properties unchanged.
        /// </summary>
        public string UpdatedCalc()
        {
            return Helpers.LQDate.GetStringFromInt64DateTicks(ITimeModified);
        }

        public int OptionIndex { get; set; }
        public string Name { get; set; }
        public string Message { get; set; }
        public string OptionEnum { get; set; }
        public string Identifier { get; set; }
        public int Status { get; set; }
        public int SyncPending { get; set; }
        public string TimeModified { get; set; }
        public Int64 ITimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }
        public int AdditionalStatus { get; set; }
        public int RequiredStatus { get; set; }

        /// <summary>
        /// Not mapped by SQLite and never assigned in this class.
        /// </summary>
        [SQLite.Ignore] public Client ParentModel { get; set; }
        [SQLite.Ignore]
        public bool IsPut { get { return true; } }
    }

}
