/*
 * Writes tagged, time-stamped log lines through System.Diagnostics.Trace. The stamp is the time
 * elapsed since the type was initialised. The three public methods differ only in their level
 * prefix, and each one builds "LEVEL: elapsed tag format" and then applies the arguments with
 * String.Format.
 */
using System;

namespace BelraTro
{
    public class Logger
    {
        /// <summary>
        /// Captured in UTC when the type is initialised. Every elapsed stamp counts from this
        /// moment.
        /// </summary>
        private static DateTime applicationStart = DateTime.UtcNow;

        public Logger()
        {
        }

        private static string makeElapsedComponent()
        {
            TimeSpan difference = DateTime.UtcNow - applicationStart;
            // Parts are not padded, and whole days are dropped because Hours runs from 0 to 23.
            // Example: an elapsed time of 1 h 2 min 3.045 s gives "1:2:3.45 ".
            return difference.Hours.ToString("D") + ":"
                + difference.Minutes.ToString("D") + ":"
                + difference.Seconds.ToString("D") + "."
                + difference.Milliseconds.ToString("D") + " ";
        }

        public static void LogError(string sTag, string sFormat, params object[] args)
        {
            string sMsg = "ERROR: ";
            string sElapsed = makeElapsedComponent();

            sMsg = sMsg + sElapsed + sTag + " " + sFormat;
            // The tag and the format text both become part of the composite format string, so
            // braces in either are read as placeholders. An unmatched brace or a missing argument
            // makes String.Format throw FormatException.
            System.Diagnostics.Trace.WriteLineIf(true, String.Format(sMsg, args));
        }

        public static void LogInfo(string sTag, string sFormat, params object[] args)
        {
            string sMsg = "INFO: ";
            string sElapsed = makeElapsedComponent();

            sMsg = sMsg + sElapsed + sTag + " " + sFormat;
            System.Diagnostics.Trace.WriteLineIf(true, String.Format(sMsg, args));
        }

        public static void LogWarning(string sTag, string sFormat, params object[] args)
        {
            string sMsg = "WARNING: ";
            string sElapsed = makeElapsedComponent();

            sMsg = sMsg + sElapsed + sTag + " " + sFormat;
            System.Diagnostics.Trace.WriteLineIf(true, String.Format(sMsg, args));
        }
    }
}
