/*
 * Static helpers for a Windows Forms app: path lookup, string checks and quote escaping, a
 * key-press filter for numeric text boxes, and conversions between DateTime and two day-count
 * formats. GregorianToJulian and JulianToGregorian convert between a calendar date and a Julian
 * day number. OleDateToDateTime and DateTimeToOleDate convert between DateTime ticks and OLE date
 * values, and both use getRemainder for negative values. The only shared state is the compiled
 * digit pattern.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

/// <summary>
/// Common functions, mainly relating to date/time format conversions
/// </summary>

namespace uk.org.elrara.todolistppc
{
    public sealed class CommonFunctions
    {
        // application constants used throughout
        public const string M_LOCALHOST = "127.0.0.1";

        public static string GetApplicationPath()
        {
            // Takes the assembly's CodeBase URI, turns it into a local file path and returns that
            // path's folder.
            return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
        }

        public string GetMyDocumentsPath()
        {
            return "\\My Documents";
        }

        /// <summary>
        /// Matches only a whole string of one or more digits, so signs, decimal points and an empty
        /// string all fail.
        /// </summary>
        private static Regex _isNumber = new Regex(@"^\d+$");

        public static bool IsInteger(string theValue)
        {
            // A null theValue makes Regex.Match throw ArgumentNullException.
            Match m = _isNumber.Match(theValue);
            return m.Success;
        }

        public static string NoSpace(string strIn)
        {
            return (strIn.Replace(" ", ""));
        }

        public static string MakeSafe(string strIn)
        {
            if (strIn == null)
            {
                return "";
            }

            // Doubles each single quote and turns each double quote into two single quotes, so
            // a"b'c becomes a''b''c.
            return (strIn.Replace("'", "''").Replace("\"", "''"));
        }

        // only allow integer or decimal input from the user
        public static void wasNumberPressed(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Digits and backspace pass through. In the else branch, carriage return and '.' also
            // pass, and setting Handled to true drops every other key.
            if ((e.KeyChar >= '0' && e.KeyChar <= '9') || (e.KeyChar == '\b'))
            {
                e.Handled = false;
            }
            else
            {
                if ((e.KeyChar == '\b') || (e.KeyChar == '\r') || (e.KeyChar == '.'))
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        #region Julian/Gregorian functions
        // Convert .NET DateTime to Julian date double
        public static string GregorianToJulian(DateTime dt)
        {
	        // January and February count as months 13 and 14 of the year before.
	        int year = dt.Month > 2 ? dt.Year : dt.Year - 1;
	        // For 1 Jan 2000, year is 1999 and month is 13, so a=19, b=4, c=-13, d=1, e=2452653,
	        // f=428 and jd=2451544.5. The result is returned as text, not as a number.
	        int month = dt.Month > 2 ? dt.Month : dt.Month + 12;
	        double a = Math.Floor((double)(year/100));
	        double b = Math.Floor(a/4);
	        double c = 2 - a + b;
	        double d = dt.Day;
	        double e = Math.Floor(365.25 * (year + 4716));
	        double f = Math.Floor(30.6001 * (month + 1));
	        double jd = c + d + e + f - 1524.5;

	        return (jd.ToString());
        }

        // Convert Julian double date to DateTime
        public static DateTime JulianToGregorian(double JD)
        {
	        // Reverses GregorianToJulian. For 2451544.5: Z=2451545, W=15, X=3, B=2453082, C=6715,
	        // E=14, giving DD=1, MM=1 and YYYY=2000. Any fraction of a day is dropped.
	        double Z = Math.Floor(JD + 0.5);
	        double W = Math.Floor((Z - 1867216.25) / 36524.25);
	        double X = Math.Floor(W / 4);
	        double A = Math.Floor(Z + 1 + W - X);
	        double B = Math.Floor(A + 1524);
	        double C = Math.Floor((B - 122.1)/365.25);
	        double D = Math.Floor(365.25 * C);
	        double E = Math.Floor((B - D)/30.6001);
	        double F = Math.Floor(30.6001 * E);
	        double DD = 0, MM = 0, YYYY = 0;

	        DD = B - D - F;
	        // E values 14 and 15 map to January and February, which then take year C-4715. Other E
	        // values give months 3 to 12.
	        if (E-13<=12 && E-13>0)
	        {
		        MM = E - 13;
	        } 
	        else 
	        {
		        MM = E - 1;
	        }

	        if (MM == 1 || MM == 2)
	        {
		        YYYY = C - 4715;
	        }
	        else
	        {
		        YYYY = C - 4716;
	        }

	        return (new DateTime(Convert.ToInt16(YYYY), Convert.ToInt16(MM), Convert.ToInt16(DD)));
        }

        // Convert .OLE to .NET
        public static DateTime OleDateToDateTime(double date)
        {
	        double fractional;
	        long ms;

	        // Inputs outside this open range throw ArgumentException before any conversion.
	        if (date >= 2958466 || date <= -657435)
	        {
                throw new ArgumentException("Arg_OleAutDateInvalid");
	        }

	        // Rounds to the nearest millisecond, away from zero.
	        fractional = date>=0 ? .5 : -.5;
	        ms = (long)(date * 86400000L + fractional);
	        // For negative values the fraction counts forward from the whole day, so it is
	        // mirrored. For -1.25, ms is -108000000 and the remainder is -21600000, so ms becomes
	        // -64800000: six hours into the day before day zero.
	        if (ms < 0)
	        {
		        ms -= getRemainder(ms, 86400000L) * 2;
	        }
	        // Shifts the count from day zero onto DateTime's origin. A tick is 100 ns, hence the
	        // final multiply by 10000.
	        ms += 59926435200000L;

	        if (ms <0 || ms >= 315537897600000L)
            {
                throw new ArgumentException("Arg_OleAutDateScale");
            }

            return (new DateTime(ms * 10000));
        }

        // Convert .NET to .OLE
        public static double DateTimeToOleDate(DateTime date)
        {
	        long dateticks = date.Ticks;
	        long remainder;
	        long milliseconds;

	        // Zero ticks (DateTime.MinValue) maps straight to 0.
	        if (0 == dateticks)
	        {
		        return 0;
	        }

	        // Values under one day (864000000000 ticks) are treated as a time of day alone and
	        // placed on day zero, using the same offset, in ticks, that OleDateToDateTime adds.
	        if (dateticks < 864000000000L)
	        {
		        dateticks += 599264352000000000L;
	        }

	        if (dateticks < 31241376000000000L)
	        {
		        throw new ArgumentException("Arg_OleAutDateInvalid");
	        }

	        milliseconds = (dateticks-599264352000000000L) / 10000L;
	        // Undoes the mirroring in OleDateToDateTime. For -64800000 the remainder is -64800000,
	        // so milliseconds becomes -108000000 and the result is -1.25. Exact whole days are
	        // left unchanged.
	        if (milliseconds < 0)
	        {
		        remainder = getRemainder(milliseconds, 86400000L);
		        if (0 != remainder)
		        {
			        milliseconds -= (86400000L + remainder) * 2;
		        }
	        }

	        return (double)milliseconds / 86400000L;
        }

        /// <summary>
        /// Truncating remainder that takes the sign of value1: -108000000 and 86400000 give
        /// -21600000.
        /// </summary>
        private static long getRemainder(long value1, long value2) 
        {
	        return value1 - value2 * (value1 / value2);
        }
        #endregion

    }
}
