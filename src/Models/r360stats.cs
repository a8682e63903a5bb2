/*
 * Stores one r360stats row as a GenericItem. It holds user and program identifiers, a name and
 * icons, and an address with a parallel set of remit_ fields. It also holds phone, fax and
 * web_url, a territory prefix with sequence and rotation values, and the TimeModified, IsDeleted
 * and SyncPending columns. The constructor sets table and display names, empties every string,
 * zeroes the four ints and registers twenty-nine columns, all tagged string or int. The string and
 * int Get/Set overrides map those names to properties. The double and long overrides only pass
 * calls to GenericItem, because no column here uses those types.
 */
using SQLite;

namespace BelraTro.Models
{
    public class r360stats : GenericItem
    {
        public string user { get; set; }
        public string LoginUserName { get; set; }
        public string userguid { get; set; }
        public string programid { get; set; }
        public string checks_payable_to { get; set; }
        public string name { get; set; }
        public string icon { get; set; }
        public string iconlarge { get; set; }
        public string street_address { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string country { get; set; }
        public string zip { get; set; }
        public string phone { get; set; }
        public string fax { get; set; }
        public string web_url { get; set; }
        public string TerritoryPrefix { get; set; }
        /// <summary>
        /// SequenceNumber and RotationCountWeeks are the only int columns apart from the IsDeleted
        /// and SyncPending flags; both start at 0.
        /// </summary>
        public int SequenceNumber { get; set; }
        /// <summary>
        /// Dates in this class stay strings: there is no long tick column and no ConvertDates
        /// override here, so RotationStartUtc and TimeModified are stored exactly as set.
        /// </summary>
        public string RotationStartUtc { get; set; }
        public int RotationCountWeeks { get; set; }
        public string remit_name { get; set; }
        public string remit_street_address { get; set; }
        public string remit_city { get; set; }
        public string remit_state { get; set; }
        public string remit_country { get; set; }
        public string remit_zip { get; set; }
        public string TimeModified { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }

        // children records that need to be sent/received from server too.
        // note: it doesnt need to be disk stored
        [IgnoreAttribute]
        public List<Type> Children { get; set; }

        // no need to apply updates on server as is done on client
        [IgnoreAttribute]
        public bool IsPut
        {
            get
            {
                // Constant true; the Ignore attribute keeps it out of the table mapping.
                return true;
            }
        }

        public r360stats()
        {

            // The table and API names use the class name's exact lower-case spelling, while the
            // display names are separate strings used only for presentation.
            m_sTableName = "r360stats";

            m_sAPITableName = "r360stats";

            m_sHumanReadableName = "Radius360 Statistic";
            m_sHumanReadablePluralName = "Radius360 Statistics";

            // not a custom table
            m_isCustomfieldTable = false;

            // Every string starts as "" rather than null, so GetStringValue returns an empty
            // string for any field never assigned.
            user = "";
            LoginUserName = "";
            userguid = "";
            programid = "";
            checks_payable_to = "";
            name = "";
            icon = "";
            iconlarge = "";
            street_address = "";
            city = "";
            state = "";
            country = "";
            zip = "";
            phone = "";
            fax = "";
            web_url = "";
            TerritoryPrefix = "";
            SequenceNumber = 0;
            RotationStartUtc = "";
            RotationCountWeeks = 0;
            remit_name = "";
            remit_street_address = "";
            remit_city = "";
            remit_state = "";
            remit_country = "";
            remit_zip = "";
            TimeModified = "";
            IsDeleted = 0;
            SyncPending = 0;


            //allfields is used to create a table of same fields in database
            AddField("user", "string");
            AddField("LoginUserName", "string");
            AddField("userguid", "string");
            AddField("programid", "string");
            AddField("checks_payable_to", "string");
            AddField("name", "string");
            AddField("icon", "string");
            AddField("iconlarge", "string");
            AddField("street_address", "string");
            AddField("city", "string");
            AddField("state", "string");
            AddField("country", "string");
            AddField("zip", "string");
            AddField("phone", "string");
            AddField("fax", "string");
            AddField("web_url", "string");
            AddField("TerritoryPrefix", "string");
            AddField("SequenceNumber", "int");
            AddField("RotationStartUtc", "string");
            AddField("RotationCountWeeks", "int");
            AddField("remit_name", "string");
            AddField("remit_street_address", "string");
            AddField("remit_city", "string");
            AddField("remit_state", "string");
            AddField("remit_country", "string");
            AddField("remit_zip", "string");
            AddField("TimeModified", "string");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");

            // The collection expression yields an empty List<Type>, so Children is never null
            // after construction.
            Children = [];
        }


        public override void SetDoubleValue(string sName, double dbValue)
        {
            // No double column exists in this class, so every name is handled by GenericItem.
            base.SetDoubleValue(sName, dbValue);
        }

        public override void SetInt32Value(string sName, int nValue)
        {
            // These are four separate checks with no early exit, and the base setter then runs for
            // every name, matched or not.
            if (sName.CompareTo("SequenceNumber") == 0) SequenceNumber = nValue;
            if (sName.CompareTo("RotationCountWeeks") == 0) RotationCountWeeks = nValue;
            if (sName.CompareTo("IsDeleted") == 0) IsDeleted = nValue;
            if (sName.CompareTo("SyncPending") == 0) SyncPending = nValue;

            base.SetInt32Value(sName, nValue);
        }

        public override void SetInt64Value(string sName, long lValue)
        {

            // No long column exists here, so this override only forwards the call.
            base.SetInt64Value(sName, lValue);
        }

        public override void SetStringValue(string sName, string sValue)
        {
            // All 25 string names are compared on every call because the branches are plain ifs;
            // the base setter runs last regardless.
            if (sName.CompareTo("user") == 0) user = sValue;
            if (sName.CompareTo("LoginUserName") == 0) LoginUserName = sValue;
            if (sName.CompareTo("userguid") == 0) userguid = sValue;
            if (sName.CompareTo("programid") == 0) programid = sValue;
            if (sName.CompareTo("checks_payable_to") == 0) checks_payable_to = sValue;
            if (sName.CompareTo("name") == 0) name = sValue;
            if (sName.CompareTo("icon") == 0) icon = sValue;
            if (sName.CompareTo("iconlarge") == 0) iconlarge = sValue;
            if (sName.CompareTo("street_address") == 0) street_address = sValue;
            if (sName.CompareTo("city") == 0) city = sValue;
            if (sName.CompareTo("state") == 0) state = sValue;
            if (sName.CompareTo("country") == 0) country = sValue;
            if (sName.CompareTo("zip") == 0) zip = sValue;
            if (sName.CompareTo("phone") == 0) phone = sValue;
            if (sName.CompareTo("fax") == 0) fax = sValue;
            if (sName.CompareTo("web_url") == 0) web_url = sValue;
            if (sName.CompareTo("TerritoryPrefix") == 0) TerritoryPrefix = sValue;
            if (sName.CompareTo("RotationStartUtc") == 0) RotationStartUtc = sValue;
            if (sName.CompareTo("remit_name") == 0) remit_name = sValue;
            if (sName.CompareTo("remit_street_address") == 0) remit_street_address = sValue;
            if (sName.CompareTo("remit_city") == 0) remit_city = sValue;
            if (sName.CompareTo("remit_state") == 0) remit_state = sValue;
            if (sName.CompareTo("remit_country") == 0) remit_country = sValue;
            if (sName.CompareTo("remit_zip") == 0) remit_zip = sValue;
            if (sName.CompareTo("TimeModified") == 0) TimeModified = sValue;

            base.SetStringValue(sName, sValue);
        }

        public override string GetStringValue(string sName)
        {
            // Returns at the first match. A name served by another type, such as "SequenceNumber",
            // is not listed here and is passed to the base class.
            if (sName.CompareTo("user") == 0) return user;
            if (sName.CompareTo("LoginUserName") == 0) return LoginUserName;
            if (sName.CompareTo("userguid") == 0) return userguid;
            if (sName.CompareTo("programid") == 0) return programid;
            if (sName.CompareTo("checks_payable_to") == 0) return checks_payable_to;
            if (sName.CompareTo("name") == 0) return name;
            if (sName.CompareTo("icon") == 0) return icon;
            if (sName.CompareTo("iconlarge") == 0) return iconlarge;
            if (sName.CompareTo("street_address") == 0) return street_address;
            if (sName.CompareTo("city") == 0) return city;
            if (sName.CompareTo("state") == 0) return state;
            if (sName.CompareTo("country") == 0) return country;
            if (sName.CompareTo("zip") == 0) return zip;
            if (sName.CompareTo("phone") == 0) return phone;
            if (sName.CompareTo("fax") == 0) return fax;
            if (sName.CompareTo("web_url") == 0) return web_url;
            if (sName.CompareTo("TerritoryPrefix") == 0) return TerritoryPrefix;
            if (sName.CompareTo("RotationStartUtc") == 0) return RotationStartUtc;
            if (sName.CompareTo("remit_name") == 0) return remit_name;
            if (sName.CompareTo("remit_street_address") == 0) return remit_street_address;
            if (sName.CompareTo("remit_city") == 0) return remit_city;
            if (sName.CompareTo("remit_state") == 0) return remit_state;
            if (sName.CompareTo("remit_country") == 0) return remit_country;
            if (sName.CompareTo("remit_zip") == 0) return remit_zip;
            if (sName.CompareTo("TimeModified") == 0) return TimeModified;

            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {
            // Forwards unchanged, since there is no double column to map.
            return base.GetDoubleValue(sName);
        }

        public override long GetInt64Value(string sName)
        {
            // Forwards unchanged, since there is no long column to map.
            return base.GetInt64Value(sName);
        }

        public override int GetInt32Value(string sName)
        {
            // For example, GetInt32Value("RotationCountWeeks") on a new object returns the
            // constructor default of 0. Names not listed here reach the base class.
            if (sName.CompareTo("SequenceNumber") == 0) return SequenceNumber;
            if (sName.CompareTo("RotationCountWeeks") == 0) return RotationCountWeeks;
            if (sName.CompareTo("IsDeleted") == 0) return IsDeleted;
            if (sName.CompareTo("SyncPending") == 0) return SyncPending;

            return base.GetInt32Value(sName);
        }
    }
}
