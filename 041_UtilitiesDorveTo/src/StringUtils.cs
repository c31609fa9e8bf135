/*
 * Extension and helper methods that turn values into text and back. They join objects into a
 * delimited list, optionally wrapped as a method-call string, format DateTime values with fixed
 * patterns, parse comma-separated doubles, and replace or find substrings. All methods keep no
 * state, except that list joining reads the shared static delimiter, and the case-insensitive
 * helpers compare using the current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Utilities.DorveTo
{
    /// <summary>
    /// A utils class for managing strings and string representation including conversion and format
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// The delimter to use when generating string representation
        /// </summary>
        public static string delimiter = ", ";
        
        /// <summary>
        /// Generates a string a representation for the parameters
        /// </summary>
        /// <param name="parameters">Any objects that have a ToString() method</param>
        /// <returns></returns>
        public static string GetStringRepresentation(params object[] parameters)
        {
            // A null array, as opposed to a null element, gives an empty string.
            if (parameters == null)
            {
                return String.Empty;
            }

            StringBuilder builder = new StringBuilder();

            foreach (var parameter in parameters)
            {
                // Each item is followed by the delimiter, and a null item adds just the delimiter;
                // because delimiter is a public static field, changing it changes the output for
                // every caller, e.g. (1, "a") builds "1, a, " with the default.
                builder.Append(parameter + delimiter);
            }

            string res = builder.ToString();

            // Only the trailing delimiter is cut, so "1, a, " becomes "1, a"; an empty array
            // appends nothing and stays empty.
            if (res.EndsWith(delimiter))
            {
                int lastDelim = res.LastIndexOf(delimiter);
                builder.Remove(lastDelim,delimiter.Length);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Generates a string a representation for the parameters
        /// </summary>
        /// <param name="methodName">The name of the method started with</param>
        /// <param name="parameters">Any objects that have a ToString() method</param>
        /// <returns></returns>
        public static string GetStringRepresentation(string methodName, params object[] parameters)
        {
            // Wraps the joined list as name (list): "Load", 1, "a" gives "Load (1, a)", and no
            // parameters give "Load ()"; a call with a single string argument binds to this
            // overload, because string matches methodName more closely than object.
            StringBuilder result = new StringBuilder();
            result.AppendFormat("{0} ({1})", methodName, GetStringRepresentation(parameters));
            
            return result.ToString();
        }

        /// <summary>
        /// Formats a DateTime given as parameter as dd/MM/yyyy HH:mm:ss.fff
        /// </summary>
        /// <param name="time">The DateTime instance to format</param>
        /// <returns></returns>
        public static string FormatDateWithMilliseconds(DateTime time)
        {
            // Custom format under the current culture: "/" and ":" become the culture's date and
            // time separators, HH is 24-hour and fff is milliseconds, e.g. 14:07:09.042.
            return time.ToString("dd/MM/yyyy HH:mm:ss.fff");
        }

        /// <summary>
        /// Formats a DateTime given as parameter as dd-MM-yyyy_HH-mm-ss-fff
        /// </summary>
        /// <param name="time">The DateTime instance to format</param>
        /// <returns></returns>
        public static string FormatFileDateWithMilliseconds(DateTime time)
        {
            // Only hyphens and an underscore separate the parts, so the result holds no slash or
            // colon, which Windows does not allow in file names; the time part reads e.g.
            // 14-07-09-042.
            return time.ToString("dd-MM-yyyy_HH-mm-ss-fff");
        }

        /// <summary>
        /// Formats the DateTime.Now as dd/MM/yyyy HH:mm:ss.fff
        /// </summary>
        /// <returns></returns>
        public static string FormatDateWithMilliseconds()
        {
            return FormatDateWithMilliseconds(DateTime.Now);
        }

        /// <summary>
        /// Formats a DateTime given as parameter as dd/MM/yyyy HH:mm:ss
        /// </summary>
        /// <param name="time">The DateTime instance to format</param>
        /// <returns></returns>
        public static string FormatDateWithSeconds(DateTime time)
        {
            // Same pattern as FormatDateWithMilliseconds without fff, so the same culture
            // separators apply.
            return time.ToString("dd/MM/yyyy HH:mm:ss");
        }


        /// <summary>
        /// Formats the DateTime.Now as dd/MM/yyyy HH:mm:ss
        /// </summary>
        /// <returns></returns>
        public static string FormatDateWithSeconds()
        {
            return FormatDateWithSeconds(DateTime.Now);
        }

        /// <summary>
        /// Converts a string of comma separated double numbers to double[]
        /// </summary>
        /// <param name="source">A string with comma separated double numbers</param>
        /// <returns></returns>
        public static double[] GetFromCSV(this string source)
        {
            List<double> result = new List<double>();
            // Split always returns at least one element, so an empty source gives one empty string
            // that double.Parse rejects with FormatException; Parse uses the invariant culture and
            // accepts spaces around each number, as in "1, 2.5".
            string [] values = source.Split(new char[]{','});
            
            if (values != null && values.Length > 0)
            {
                foreach(string value in values)
                {
                    result.Add(double.Parse(value, CultureInfo.InvariantCulture));
                }
            }

            return result.ToArray();

        }

        /// <summary>
        /// Replaces all given occurrences in a string with a new value
        /// </summary>
        /// <param name="thisString">The current string</param>
        /// <param name="newValue">The new value to place</param>
        /// <param name="oldValues">The old values that should be replaced</param>
        /// <returns></returns>
        public static string ReplaceAll(this string thisString, string newValue, params string[] oldValues)
        {
            StringBuilder sb = new StringBuilder(thisString);

            // Replacements run in order over the already changed text, so newValue can create a
            // match for a later old value: "ac".ReplaceAll("b", "a", "bc") first gives "bc", then
            // "b"; a null or empty old value makes StringBuilder.Replace throw.
            foreach (string oldVal in oldValues)
            {
                sb.Replace(oldVal, newValue);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Replaces all the occurrences of a string in a case insensitive way, e.g. "Some Text".ReplaceCaseInsensitive("tExT","string") -> "Some string"
        /// </summary>
        /// <param name="thisString">The current string</param>
        /// <param name="search">The string to search and replace</param>
        /// <param name="replace">The string replacing the searched string value</param>
        /// <returns></returns>
        public static string ReplaceCaseInsensitive(this string thisString, string search, string replace)
        {
            string s = thisString;

            // Without this return, a null search would make IndexOf throw, and an empty one would
            // match at every position and never end the loop.
            if (string.IsNullOrEmpty(search))
            {
                return s;
            }

            int start = 0;

            while (true)
            {
                // Searching from start rather than from 0 skips text already inserted, so a
                // replacement containing the search text is not replaced again; e.g. "Some Text"
                // with "tExT" to "string": match at 5, four characters removed, "string" inserted,
                // start becomes 11, the new length, so the next search fails and the loop ends.
                int i = s.IndexOf(search, start, StringComparison.CurrentCultureIgnoreCase);

                if (i < 0)
                {
                    break;
                }
                var sb = new StringBuilder(s);
                sb.Remove(i, search.Length);
                sb.Insert(i, replace);

                s = sb.ToString();
                // A null replace counts as zero length, and inserting a null string adds nothing,
                // so matches are simply removed.
                start = i + (replace == null ? 0 : replace.Length);
            }

            return s;
        }

        /// <summary>
        /// A case insensitive version of string.Contains extension, i.e. "String To Search".ContainsCaseInsensitive("to search") -> true.
        /// </summary>
        /// <param name="thisString">The string to search in</param>
        /// <param name="search">The string to search</param>
        /// <returns></returns>
        public static bool ContainsCaseInsensitive(this string thisString, string search)
        {
            // Compares with the current culture ignoring case; a null search makes IndexOf throw
            // ArgumentNullException.
            return thisString.IndexOf(search,
                               StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
    }
}
