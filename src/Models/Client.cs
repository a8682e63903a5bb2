/*
 * Models a client record with names, a time zone, a rotation start, a ship date offset and sync
 * flags, exposed to GenericItem by column name. The constructor sets the table names, empties the
 * strings and registers eight columns with type tags. The Double, Int32 and String override pairs
 * resolve those names to properties and forward sets and unmatched gets to the base class.
 * RotationWeek and RotationDay place a UTC date within a repeating cycle of RotationWeeks weeks
 * counted from RotationStartUtc.
 */
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class Client : GenericItem
    {

        public Client()
        {
            m_sTableName = "Client";
            m_sAPITableName = "Client";
            m_sHumanReadableName = "Client";
            m_sHumanReadablePluralName = "Clients";
            m_sRadiusSyncTableName = m_sAPITableName;
            m_isCustomfieldTable = false;

            Name = "";
            ShortName = "";
            TimeZone = "";
            RotationStartUtc = "";
            ShipDateOffset = 0;
            Identifier = "";
            IsDeleted = 0;
            SyncPending = 0;

            AddField("Name", "string");
            AddField("ShortName", "string");
            AddField("TimeZone", "string");
            AddField("RotationStartUtc", "string");
            // ShipDateOffset is the only "double" column, so SetDoubleValue and GetDoubleValue
            // handle it.
            AddField("ShipDateOffset", "double");
            AddField("Identifier", "string");
            AddField("IsDeleted", "int");
            AddField("SyncPending", "int");

            // Starts as an empty list, so callers can add to it without a null check; SQLite
            // mapping excludes it.
            Children = new List<Type>();
        }

        public override void SetDoubleValue(string sName, double dbValue)
        {

            if (sName.CompareTo("ShipDateOffset") == 0)
            {
                ShipDateOffset = dbValue;
            }
            base.SetDoubleValue(sName, dbValue);
        }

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
        /// No long column is registered for Client, so every name goes straight to the base class;
        /// GetInt64Value below does the same.
        /// </summary>
        public override void SetInt64Value(string sName, long lValue)
        {

            base.SetInt64Value(sName, lValue);
        }

        public override void SetStringValue(string sName, string sValue)
        {
            if (sName.CompareTo("Name") == 0)
            {
                Name = sValue;
            }
            if (sName.CompareTo("ShortName") == 0)
            {
                ShortName = sValue;
            }
            if (sName.CompareTo("TimeZone") == 0)
            {
                TimeZone = sValue;
            }
            if (sName.CompareTo("RotationStartUtc") == 0)
            {
                RotationStartUtc = sValue;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                Identifier = sValue;
            }

            base.SetStringValue(sName, sValue);
        }

        public override string GetStringValue(string sName)
        {
            if (sName.CompareTo("Name") == 0)
            {
                return Name;
            }
            if (sName.CompareTo("ShortName") == 0)
            {
                return ShortName;
            }
            if (sName.CompareTo("TimeZone") == 0)
            {
                return TimeZone;
            }
            if (sName.CompareTo("RotationStartUtc") == 0)
            {
                return RotationStartUtc;
            }
            if (sName.CompareTo("Identifier") == 0)
            {
                return Identifier;
            }

            return base.GetStringValue(sName);
        }

        public override double GetDoubleValue(string sName)
        {
            if (sName.CompareTo("ShipDateOffset") == 0)
            {
                return ShipDateOffset;
            }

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

        public override long GetInt64Value(string sName)
        {

            return base.GetInt64Value(sName);
        }




        public string Name { get; set; }
        public string ShortName { get; set; }
        public string TimeZone { get; set; }
        public string RotationStartUtc { get; set; }
        public int RotationWeeks { get; set; }
        public int IsDeleted { get; set; }
        public int SyncPending { get; set; }
        public double ShipDateOffset { get; set; }
        public string Identifier { get; set; }
        [SQLite.Ignore]
        public List<Type> Children { get; set; }

        [SQLite.Ignore]
        public bool IsPut { get { return true; } }

        /// <summary>
        /// Returns the zero-based week within the rotation: the whole days from the start date to
        /// utcDate's date, divided by 7, modulo RotationWeeks. For example, with RotationWeeks 2
        /// and utcDate 17 days after the start, 17 / 7 = 2 and 2 % 2 = 0, so the result is week 0.
        /// It returns 0 when RotationWeeks is 0, which also avoids a modulo by zero, or when the
        /// start lies more than 1000 years before utcDate.
        /// </summary>
        public int RotationWeek(DateTime utcDate)
        {
            DateTime dtStart = LQDate.ParseDateTime(RotationStartUtc);
            if ((RotationWeeks == 0) || (dtStart.Date.AddYears(1000) < utcDate))
            {
                return 0;
            }
            // Only the date parts are subtracted, so times of day do not shift the count. C#
            // integer division and remainder truncate toward zero, so a utcDate 10 days before the
            // start gives -10 / 7 = -1 and -1 % 2 = -1.
            TimeSpan ts = utcDate.Date - dtStart.Date;
            return (ts.Days / 7) % RotationWeeks;
        }

        /// <summary>
        /// Returns the day within the current week of the cycle, which is the days since the start
        /// modulo 7. A date 17 days after the start gives 3, and one 3 days before it gives -3,
        /// because the remainder keeps the sign of the day count. The same guard returns 0 when
        /// RotationWeeks is 0 or the start is over 1000 years back.
        /// </summary>
        public int RotationDay(DateTime utcDate)
        {
            DateTime dtStart = LQDate.ParseDateTime(RotationStartUtc);
            if ((RotationWeeks == 0) || (dtStart.Date.AddYears(1000) < utcDate))
            {
                return 0;
            }
            TimeSpan ts = utcDate.Date - dtStart.Date;
            return (ts.Days % 7);
        }


    }
}
