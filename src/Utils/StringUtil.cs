/*
 * String helpers for null-tolerant trimming and comparison, truncation to 50 characters, XML
 * Schema dateTime text, exception dumps and millisecond formatting.
 */
using System;

namespace DorveRix.ZaldaTor.Utils
{
	/// <summary>
	/// Helps handling strings
	/// </summary>
	public class StringUtil 
	{
		public static bool IsEmpty(string str) {
			return str == null || str.Trim().Length == 0;
		}

		public static string TrimTo50(string str) {
			if (str == null) {
				return null;
			} else if (str.Length > 50) {
				// 46 characters plus " ..." make exactly 50, so a 60-character string comes back
				// 50 characters long.
				return str.Substring(0, 46) + " ...";
			} else {
				return str;
			}
		}

		public static string TrimAllowingNull(string str) {
			return str == null ? null : str.Trim();
		}

        public static bool EqualsAllowingNull(string a, string b, bool ignoreCase) {
			if (a == null) {
				if (b == null) {
					return true;
				} else {
					return false;
				}
			} else {
				if (b == null) {
					return false;
				} else {
					if (ignoreCase) {
						// Case-insensitive comparison lowercases both strings using the current
						// culture.
						return a.ToLower().Equals(b.ToLower());						
					} else {
						return a.Equals(b);						
					}
				}
			}
		}

        public static string DateToXsDateTimeString(DateTime date)
        {
            // Yields yyyy-MM-ddTHH:mm:ss with no fractional seconds or time zone designator.
            return string.Format("{0:yyyy-MM-dd}", date) + "T" + string.Format("{0:HH:mm:ss}", date);            
        }

		public static string ExceptionToString(Exception e) {
			string s = e.GetType().Name + "\n";
			s += "Exception Message:\n" + e.Message + "\n\n";
			s += "StackTrace:\n" + e.StackTrace + "\n\n";
			if (e.InnerException != null) {
				s += "Caused by:\n";
				// Recurses down the inner exception chain, appending each level under "Caused
				// by:".
				s += ExceptionToString(e.InnerException);
			}
			return s;
		}

        /// <summary>
        /// Converts milliseconds to a string having seconds and thousandths of seconds
        /// </summary>
        /// <example>
        /// Input: 1234567 output: 1234.567 
        /// </example>
        /// <param name="milliseconds"></param>
        /// <returns></returns>
        public static string MillisecondsToSecondsAsString(long milliseconds) {
            // The invariant culture always gives a dot as decimal separator, so 1500 becomes
            // "1.500" whatever the system locale.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,"{0:0.000}", milliseconds / 1000.0);            
        }	
	}


}
