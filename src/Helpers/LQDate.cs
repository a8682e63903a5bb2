/*
 * Converts date strings, DateTime values, tick counts and epoch offsets into one another, and
 * formats them as display strings. Most methods that take a string pass it through ParseDateTime,
 * so its rules carry into all of them: null or empty input becomes the current UTC time, and
 * unparseable input becomes 1970-01-01. Several callers test Year == 1970 to detect that fallback,
 * so a real date in 1970 takes the same path. Epoch arithmetic counts from a 1970-01-01 DateTime
 * of Unspecified kind, with no time-zone adjustment.
 */
using System;
using System.Globalization;

namespace BelraTro.Helpers
{
	/// <summary>
	/// Every member is static, and the empty instance constructor holds no state.
	/// </summary>
	public class LQDate
	{
		public LQDate ()
		{
		}

		/// <summary>
		/// Compares only year, month and day, each read in the value's own clock, so the offset,
		/// Kind and time of day are ignored, e.g. 2021-03-06 01:00 +05:00 equals DateTime
		/// 2021-03-06 even though that instant is still March 5 in UTC.
		/// </summary>
		public static bool DateEqual(DateTimeOffset dateA, DateTime dateB)
		{
			if ((dateA.Year == dateB.Year) && (dateA.Month == dateB.Month) && (dateA.Day == dateB.Day))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Orders by year, then month, then day, and returns false on the same calendar day, e.g.
		/// 2021-03-05 23:00 +02:00 against 2021-03-04 gives true.
		/// </summary>
		public static bool DateGreaterThan(DateTimeOffset dateA, DateTime dateB)
		{
			if ((dateA.Year == dateB.Year) && (dateA.Month == dateB.Month) && (dateA.Day == dateB.Day))
			{
				return false;
			}

			if (dateA.Year > dateB.Year)
			{
				return true;
			}
			else if (dateA.Year == dateB.Year)
			{
				if (dateA.Month > dateB.Month)
				{
					return true;
				}
				else if (dateA.Month == dateB.Month)
				{
					if (dateA.Day > dateB.Day)
					{
						return true;
					}
				}
			}

			return false;
		}
		/// <summary>
		/// Mirror of DateGreaterThan with the comparisons reversed, so equal calendar days give
		/// false here too.
		/// </summary>
		public static bool DateLessThan(DateTimeOffset dateA, DateTime dateB)
		{
			if ((dateA.Year == dateB.Year) && (dateA.Month == dateB.Month) && (dateA.Day == dateB.Day))
			{
				return false;
			}

			if (dateA.Year < dateB.Year)
			{
				return true;
			}
			else if (dateA.Year == dateB.Year)
			{
				if (dateA.Month < dateB.Month)
				{
					return true;
				}
				else if (dateA.Month == dateB.Month)
				{
					if (dateA.Day < dateB.Day)
					{
						return true;
					}
				}
			}

			return false;
		}
		/// <summary>
		/// Tries a fixed list of exact formats and then a culture-dependent parse, returning the
		/// first success; if nothing matches it returns midnight 1970-01-01, which callers read as
		/// failure.
		/// </summary>
		public static DateTime ParseDateTime (string sDateStringT)
		{
			if (sDateStringT == null) {
				//return default of current date;
				return DateTime.UtcNow;
			}
			if (sDateStringT.Length == 0) {
				return DateTime.UtcNow;
			}
			DateTime timev;

			// Exact formats use the invariant culture, so month names must be English, and
			// DateTimeStyles.None leaves Kind Unspecified with no zone shift, e.g. "Mar 5 2021
			// 3:07PM" matches here and gives 15:07.
			if (DateTime.TryParseExact (sDateStringT, "MMM d yyyy h:mmtt", CultureInfo.InvariantCulture, DateTimeStyles.None, out timev)) {
				return timev;
			}
			if (DateTime.TryParseExact (sDateStringT, "MMM d yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out timev)) {
				return timev;
			}
			if (DateTime.TryParseExact (sDateStringT, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out timev)) {
				return timev;
			}
			// "MMMM" needs the full month name, e.g. "March 5 2021 15:07:09.123".
			if (DateTime.TryParseExact (sDateStringT, "MMMM d yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture, DateTimeStyles.None, out timev)) {
				return timev;
			}
			if (DateTime.TryParseExact (sDateStringT, "yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture, DateTimeStyles.None, out timev)) {
				return timev;
			}
			if (DateTime.TryParseExact (sDateStringT, "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture, DateTimeStyles.None, out timev)) {
				return timev;
			}
			if (DateTime.TryParseExact (sDateStringT, "MMMM d yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out timev)) {
				return timev;
			}
			if (DateTime.TryParseExact (sDateStringT, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out timev)) {
				return timev;
			}
			if (DateTime.TryParseExact (sDateStringT, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out timev)) {
				return timev;
			}
			if (DateTime.TryParseExact (sDateStringT, "dddd MMMM d, yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out timev)) {
				return timev;
			}
			if (DateTime.TryParseExact (sDateStringT, "yyyy-MM-ddTHH:mm:ss.ff", CultureInfo.InvariantCulture, DateTimeStyles.None, out timev)) {
				return timev;
			}
			if (DateTime.TryParseExact (sDateStringT, "yyyy-MM-ddTHH:mm:ss.f", CultureInfo.InvariantCulture, DateTimeStyles.None, out timev)) {
				return timev;
			}
			// The culture-dependent fallback converts a value that carries a zone to UTC. A value
			// with no zone is left unconverted, as the exact formats leave it.
			if (DateTime.TryParse (sDateStringT, CultureInfo.CurrentCulture, DateTimeStyles.AdjustToUniversal, out timev))
			{
				return timev;
			}
			// This value is the failure marker that ChangeDateFormatUsingEpoch,
			// CompareDateTimes_A_greaterthan_equal_B and GetSecondsFromEpoch test by its year.
			timev = new DateTime(1970, 1, 1, 0, 0, 0);
			return timev;
		}
		/// <summary>
		/// Fills each ref string with one component as plain decimal with no padding, e.g. minute 7
		/// gives "7", and the weekday as its enum name, e.g. "Friday".
		/// </summary>
		public static void GetDateTimeValues (ref string sYear, ref string sMonDay, ref string sMonth, ref string sWeekDay,
			ref string sHour, ref string sMin, ref string sSec, DateTime timevGiven)
		{
			sYear =  timevGiven.Year.ToString ("d");
			sMonDay = timevGiven.Day.ToString ("d");
			sMonth = timevGiven.Month.ToString ("d");
			sWeekDay = timevGiven.DayOfWeek.ToString ();
			sHour = timevGiven.Hour.ToString ("d");
			sMin = timevGiven.Minute.ToString ("d");
			sSec = timevGiven.Second.ToString ("d");
		}

		/// <summary>
		/// Any value outside 1–12 falls to the default and gives "Jan".
		/// </summary>
		private static string getShortMonthFromInt(int nMonth)
		{
			switch (nMonth)
			{
				case 1:
					return "Jan";
				case 2:
					return "Feb";
				case 3:
					return "Mar";
				case 4:
					return "Apr";
				case 5:
					return "May";
				case 6:
					return "Jun";
				case 7:
					return "Jul";
				case 8:
					return "Aug";
				case 9:
					return "Sep";
				case 10:
					return "Oct";
				case 11:
					return "Nov";
				case 12:
					return "Dec";
				default:
					return "Jan";
			}
		}

		public static String MonthShortName(int nMonth)
		{
			return getShortMonthFromInt(nMonth);
		}
		/// <summary>
		/// Formats the time as hours without a leading zero, two-digit minutes and the AM/PM
		/// designator, e.g. 15:07 gives "3:07PM".
		/// </summary>
		public static string GetTimeNowGiven (string sDateGiven)
		{
			DateTime timev;
			if (sDateGiven == null) {
				//return default of current date;
				timev = DateTime.UtcNow;
			}
			else if(sDateGiven.Length == 0)
			{
				timev = DateTime.UtcNow;
			}
			else
			{
				timev = ParseDateTime(sDateGiven);
			}
			// "hh" yields a zero-padded 12-hour value such as "03"; parsing it as an int and
			// writing it back drops the zero.
			string hours = Int32.Parse (timev.ToString ("hh")).ToString ();
			// ToString without a provider uses the current culture, so the designator text depends
			// on it.
			string tt = timev.ToString ("tt");
			string sTime = hours + ":" + timev.ToString ("mm");
			sTime = sTime + tt;
			return sTime;
		}
		/// <summary>
		/// Builds "MMM d, yyyy" text with the month name taken from MonthShortName, and returns ""
		/// if any step throws.
		/// </summary>
		public static string GetShortDateNow (string sDateGiven)
		{
            string sDate = "";
            DateTime timev;
            if (sDateGiven == null)
            {
                //return default of current date;
                timev = DateTime.UtcNow;
            }
            else if (sDateGiven.Length == 0)
            {
                timev = DateTime.UtcNow;
            }
            else
            {
                timev = ParseDateTime(sDateGiven);
            }
            try
            {
                // E.g. 2021-03-05 gives "Mar 5, 2021".
                string smonth = LQDate.MonthShortName(timev.Month);
                sDate = smonth.ToString();
                sDate = sDate + " ";
                sDate = sDate + timev.Day.ToString("d");
                sDate = sDate + ", ";
                sDate = sDate + timev.Year.ToString("d");
            }
            catch (Exception ex)
            {
                sDate = "";
            }
            return sDate;
		}

		/// <summary>
		/// Today's UTC date as unpadded month/day/year, e.g. "3/5/2021", the same shape as the
		/// "M/d/yyyy" format ParseDateTime accepts.
		/// </summary>
		public static string GetDateNow ()
		{
			DateTime timeNow = DateTime.UtcNow;
			string sDate = timeNow.Month.ToString ("d");
			sDate = sDate + "/";
			sDate = sDate + timeNow.Day.ToString ("d");
			sDate = sDate + "/";
			sDate = sDate + timeNow.Year.ToString ("d");
			return sDate;
		}
		public static string GetTimeNow ()
		{
			DateTime timev = DateTime.UtcNow;
			string hours = Int32.Parse (timev.ToString ("hh")).ToString ();
			// The designator comes from the current culture and can be empty where that culture
			// has none.
			string tt = timev.ToString ("tt");
			string sTime = hours + ":" + timev.ToString ("mm");
			sTime = sTime + tt;
			return sTime;
		}
		/// <summary>
		/// Writes month, day and year zero-padded, then the hour in 12-hour form without padding,
		/// e.g. 15:07 gives "03/05/2021 @ 3:07 PM".
		/// </summary>
		public static string GetGeneralDateFromTicks (long lTicks)
		{
			string hours = "";
			DateTime dtMsgTime = GetDateTimeFromDateTicks (lTicks);
			int nTimeAdjusted;
			if (dtMsgTime.Hour < 12) {
				hours = string.Format("{0:D2}/{1:D2}/{2:D4} @ {3:D}:{4:D2} AM", dtMsgTime.Month, dtMsgTime.Day, dtMsgTime.Year, dtMsgTime.Hour, dtMsgTime.Minute);
			}
			else
			{
				nTimeAdjusted = dtMsgTime.Hour;
				// Hour 12 is kept as 12 PM; only hours 13–23 have 12 subtracted.
				if (nTimeAdjusted > 12)
				{
					nTimeAdjusted = dtMsgTime.Hour - 12;
				}
				hours = string.Format("{0:D2}/{1:D2}/{2:D4} @ {3:D}:{4:D2} PM", dtMsgTime.Month, dtMsgTime.Day, dtMsgTime.Year, nTimeAdjusted, dtMsgTime.Minute);
			}
			return hours;
		}

		/// <summary>
		/// Returns "" only for the 1970 fallback; null or empty input formats today's UTC date
		/// instead.
		/// </summary>
		public static string ChangeDateFormatUsingEpoch (string sDateStringT)
		{
			DateTime timev = ParseDateTime(sDateStringT);
			if ((timev.Year) == 1970) {
				return "";
			}
			// "/" in a custom format is replaced by the current culture's date separator, so the
			// output need not contain slashes.
			string sFormat = timev.ToString ("MM/dd/yyyy");
			return sFormat;
		}
		public static string ChangeAltDateFormatUsingEpoch (string sDateStringT)
		{
			DateTime timev = ParseDateTime(sDateStringT);
			if ((timev.Year) == 1970) {
				return "";
			}
			// "R" gives RFC 1123 text such as "Fri, 05 Mar 2021 15:07:00 GMT".
			string sFormat = timev.ToString ("R");
			return sFormat;
		}
		public static bool CompareDateTimes_A_greaterthan_equal_B(string sDateA, string sDateB)
		{
			// If either string falls back to 1970 the answer is false before any comparison;
			// otherwise the result follows CompareTo on the two parsed values.
			DateTime timev = ParseDateTime(sDateA);
			if ((timev.Year) == 1970) {
				return false;
			}
			DateTime timeB = ParseDateTime(sDateB);
			if ((timeB.Year) == 1970) {
				return false;
			}
			int ntime = timev.CompareTo (timeB);
			if (ntime<0) {
				//A is less than
				return false;
			} else if (ntime==0) {
				//A and B are same
				return false;
			} else {
				//A is greaterthan
				return true;
			}
		}
		/// <summary>
		/// The difference in 100 ns ticks is divided down to whole seconds before the cast to
		/// int.
		/// </summary>
		public static int GetIntSecondsFromDateEpoch (string szDateStringT)
		{
			DateTime dtCurrentTime = new DateTime (1970, 1, 1, 0, 0, 0);
			DateTime timev = ParseDateTime(szDateStringT);
			// Unparseable input yields the epoch itself and so 0, and null yields the seconds up
			// to now, e.g. "Jan 2 1970" gives 86400.
			long ticks = timev.Ticks - dtCurrentTime.Ticks;
			return (int)(ticks / TimeSpan.TicksPerSecond);
		}
		/// <summary>
		/// Returns the raw difference in 100 ns ticks, with no division into seconds.
		/// </summary>
		public static long GetLongSecondsFromDateEpoch (string szDateStringT)
		{
			DateTime dtCurrentTime = new DateTime (1970, 1, 1, 0, 0, 0);
			DateTime timev = ParseDateTime(szDateStringT);
			long ticks = timev.Ticks - dtCurrentTime.Ticks;
			return ticks;
		}
		/// <summary>
		/// Ticks count from midnight of 0001-01-01, not from the 1970 epoch.
		/// </summary>
		public static long GetInt64TicksFromDateTime (string szDateStringT)
		{
			DateTime timev = ParseDateTime(szDateStringT);
			return timev.Ticks;
		}
		public static long GetInt64TicksFromGivenDateTime (DateTime dtDate)
		{
			return dtDate.Ticks;
		}
		public static DateTime GetDateTimeFromDate (string szDateStringT)
		{
			DateTime timev = ParseDateTime(szDateStringT);
			return timev;
		}
		/// <summary>
		/// The result has Kind Unspecified, and ticks outside the DateTime range throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static DateTime GetDateTimeFromDateTicks (long lTicks)
		{
			return new DateTime (lTicks);
		}

		public static double GetDoubleDaysFromDateEpoch (string szDateStringT)
		{
			DateTime dtCurrentTime = new DateTime (1970, 1, 1, 0, 0, 0);
			DateTime timev = ParseDateTime(szDateStringT);
			// E.g. "Jan 2 1970 12:00PM" gives 1.5 days.
			TimeSpan test = timev - dtCurrentTime;
			double dbDays = test.TotalDays;
			return test.TotalDays;
		}
		/// <summary>
		/// Counts whole days, dropping any part of a day, e.g. 2.75 days gives
		/// 2.
		/// </summary>
		public static int GetDaysFromDateEpoch (DateTime dtDate)
		{
			DateTime dtCurrentTime = new DateTime (1970, 1, 1, 0, 0, 0);
			TimeSpan difference = dtDate - dtCurrentTime;
			double totalDays = difference.TotalDays;
			// Floor rounds toward the past, so a date six hours before the epoch, -0.25 days,
			// gives -1.
			return Convert.ToInt32(Math.Floor(totalDays));
		}
		public static int GetTicksForDay (int nDays, DateTime dtDate)
		{
			DateTime dtZeroTime = new DateTime (dtDate.Year, dtDate.Month, dtDate.Day, 0, 0, 0);
			// Ticks since midnight of the same day divided by 1000, e.g. 00:00:01 gives 10000.
			int nDiff = Convert.ToInt32((dtDate.Ticks - dtZeroTime.Ticks) / 1000);
			return nDiff;
		}
		/// <summary>
		/// Output such as "2021-03-05T15:07:09.123" has the "yyyy-MM-ddTHH:mm:ss.fff" shape that
		/// ParseDateTime accepts, so the text parses back.
		/// </summary>
		public static string GetStringFromInt64DateTicks (long lTicks)
		{
			DateTime dtThisday = new DateTime (lTicks);
			int nMilisecs = dtThisday.Millisecond;
			string strMillisecs = nMilisecs.ToString ("D");
			string newMillisecs = strMillisecs;
			// Crop to three characters:
			if (strMillisecs.Length > 3) {
				newMillisecs = strMillisecs.Substring (0, 3);
			}
			int nMillisec = int.Parse (newMillisecs);
			// "HH" is the 24-hour clock, so afternoon hours stay 13–23.
			int nHours = int.Parse (dtThisday.ToString ("HH"));
			string outputDate = String.Format("{0:D4}-{1:D2}-{2:D2}T{3:D2}:{4:D2}:{5:D2}.{6:D3}", dtThisday.Year, dtThisday.Month,
				dtThisday.Day, nHours, dtThisday.Minute, dtThisday.Second, nMillisec);
			return outputDate;
		}
		/// <summary>
		/// Same output as GetStringFromInt64DateTicks, but any exception inside the try gives ""
		/// instead.
		/// </summary>
		public static string GetStringFromDateTime (DateTime dtDate)
		{
			int nMilisecs = dtDate.Millisecond;
			string strMillisecs = nMilisecs.ToString ("D");
			string newMillisecs = strMillisecs;
			try {
				// Crop to three characters:
				if (strMillisecs.Length > 3) {
					newMillisecs = strMillisecs.Substring (0, 3);
				}
				int nMillisec = int.Parse (newMillisecs);
				int nHours = int.Parse (dtDate.ToString ("HH"));
				string outputDate = String.Format ("{0:D4}-{1:D2}-{2:D2}T{3:D2}:{4:D2}:{5:D2}.{6:D3}", dtDate.Year, dtDate.Month,
				                                                   dtDate.Day, nHours, dtDate.Minute, dtDate.Second, nMillisec);
				return outputDate;
			} catch (Exception ex) {
				return "";
			}
		}

		public static string MergeDateAndTime(DateTime dtDate, TimeSpan time)
		{

			try
			{
				// Date drops the time of day before the span is added, so a span over 24 hours
				// moves to a later day, e.g. 2021-03-05 plus 26:00 gives "2021-03-06T02:00:00".
				DateTime newDT = dtDate.Date + time;
				string outputDate = String.Format("{0:D4}-{1:D2}-{2:D2}T{3:D2}:{4:D2}:{5:D2}", newDT.Year, newDT.Month,
																   newDT.Day, newDT.Hour, newDT.Minute, newDT.Second);
				return outputDate;
			}
			catch (Exception ex)
			{
				// A result beyond the DateTime range throws ArgumentOutOfRangeException and ends
				// here as "".
				return "";
			}
		}
		public static string GetGUIStringFromDateTime (DateTime dtDate)
		{
			return String.Format ("{0:D4}-{1:D2}-{2:D2}", dtDate.Year, dtDate.Month,
				dtDate.Day);
		}
		public static string GetStringFromDateDaysEpoch (double dbDays)
		{
			// FromDays and Add run before the try, so their exceptions reach the caller; e.g. 1.5
			// gives "1970-01-02T12:00:00.000".
			TimeSpan time = TimeSpan.FromDays(dbDays);
			DateTime currentDate = new DateTime(1970, 1, 1, 0, 0, 0);
			DateTime date = currentDate.Add(time);

			int nMilisecs = date.Millisecond;
			string strMillisecs = nMilisecs.ToString ("D");
			string newMillisecs = strMillisecs;
			try {
				// Crop to three characters:
				if (strMillisecs.Length > 3) {
					newMillisecs = strMillisecs.Substring (0, 3);
				}
				int nMillisec = int.Parse (newMillisecs);
				int nHours = int.Parse (date.ToString ("HH"));
				string outputDate = String.Format ("{0:D4}-{1:D2}-{2:D2}T{3:D2}:{4:D2}:{5:D2}.{6:D3}", date.Year, date.Month,
				                                                   date.Day, nHours, date.Minute, date.Second, nMillisec);
				return outputDate;
			} catch (Exception ex) {
				return "";
			}
		}
		// date time functions:
		public static string GetStringFromDateSecondsEpoch(int nSeconds)
		{
			// E.g. 86399 gives "1970-01-01T23:59:59"; negative values give dates before the epoch.
			DateTime currentDate = new DateTime(1970, 1, 1, 0, 0, 0);
			TimeSpan time = TimeSpan.FromSeconds(nSeconds);
			DateTime date = currentDate.Add(time);
			// 2012-12-31T23:59:59
			return String.Format("{0:D4}-{1:D2}-{2:D2}T{3:D2}:{4:D2}:{5:D2}", date.Year, date.Month, date.Day, date.ToString("HH"),
							  date.Minute, date.Second);
		}

		public static string GetStringFromDateLongSecondsEpoch(long lSeconds)
		{
			DateTime currentDate = new DateTime(1970, 1, 1, 0, 0, 0);
			// The value is read as 100 ns ticks, the unit that GetSecondsFromDateEpoch and
			// GetSecondsFromEpoch return.
			TimeSpan time = TimeSpan.FromTicks(lSeconds);
			DateTime date = currentDate.Add(time);
			// 2012-12-31T23:59:59
			return String.Format("{0:D4}-{1:D2}-{2:D2}T{3:D2}:{4:D2}:{5:D2}", date.Year, date.Month, date.Day, date.ToString("HH"),
							  date.Minute, date.Second);
		}

		/// <summary>
		/// Turns a seconds offset from the epoch back into a DateTime of Unspecified kind.
		/// </summary>
		public static DateTime GetFromDateSecondsEpoch(int nSeconds)
		{
			DateTime currentDate = new DateTime(1970, 1, 1, 0, 0, 0);
			TimeSpan time = TimeSpan.FromSeconds(nSeconds);
			DateTime date = currentDate.Add(time);
			return date;
		}
		/// <summary>
		/// Turns a fractional-day offset, as GetDoubleDaysFromDateEpoch returns, back into a
		/// DateTime.
		/// </summary>
		public static DateTime GetFromDateDaysDoubleEpoch(double dbDays)
		{
			DateTime currentDate = new DateTime(1970, 1, 1, 0, 0, 0);
			TimeSpan time = TimeSpan.FromDays(dbDays);
			DateTime date = currentDate.Add(time);
			return date;
		}

		/// <summary>
		/// Returns the tick difference from the epoch; unparseable input gives 0.
		/// </summary>
		public static long GetSecondsFromDateEpoch(string szDateStringT)
		{
			DateTime dtCurrentTime = new DateTime(1970, 1, 1, 0, 0, 0);
			DateTime timev = ParseDateTime(szDateStringT);
			long ticks = timev.Ticks - dtCurrentTime.Ticks;
			return ticks;
		}

		public static long GetSecondsFromEpoch(string szDateStringT)
		{
			// date format General_:
			// 02/14/2008 18:35:59
			DateTime dtCurrentTime = new DateTime(1970, 1, 1, 0, 0, 0);
			DateTime timev = ParseDateTime(szDateStringT);
			// The 1970 fallback is reported as -1 here rather than as 0.
			if (timev.Year == 1970)
			{
				long lbad = -1;
				return lbad;
			}
			long ticks = timev.Ticks - dtCurrentTime.Ticks;
			return ticks;
		}
		public static string GetDateFromTemporary(string sTemp)
		{
			// Writes the tick difference as plain decimal text, e.g. input that falls back to 1970
			// gives "0".
			string sDate = GetSecondsFromDateEpoch(sTemp).ToString("d");
			return sDate;
		}
	}
}
