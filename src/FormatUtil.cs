/*
 * Converts loosely typed values, such as data-row cells that may hold null or DBNull, into
 * strings, numbers, booleans and dates, so callers need not check for missing data themselves.
 * Each getter treats null and DBNull alike and returns a fixed fallback: "" for text, "0" for
 * combo values, -1 for integers, 0 for floats, false for booleans and DateTime.MinValue for dates.
 * The numeric getters parse the value's string form and turn a parse failure into the same
 * fallback, so a fallback cannot be told apart from a real -1 or 0. IsComboValueEmpty reads "0"
 * back as empty, which matches what getStringForCombo returns.
 */
using System;

namespace ClassLibrary1
{
    public class FormatUtil
    {
        public static bool IsComboValueEmpty(string pValue)
        {
            if (string.IsNullOrEmpty(pValue))
                return true;

            // Treats "0" as no selection, the same value getStringForCombo yields for a missing
            // cell.
            if (pValue.Equals("0"))
                return true;

            return false;
        }


        public static bool IsDateNullOrInCorrecte(object o)
        {
            if (!(o == DBNull.Value || o == null))
            {
                try
                {
                    // Only whether the text parses matters; the parsed value is discarded, and
                    // text such as "abc" makes this return true.
                    DateTime.Parse(o.ToString());
                    return false;
                }
                catch
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        public static string getDateToString(object o)
        {
            if (!(o == DBNull.Value || o == null))
            {
                // Convert.ToDateTime is not guarded here, so unparsable text throws; the "/" in
                // the format is the current culture's date separator.
                return Convert.ToDateTime(o).ToString("dd/MM/yyyy");
            }
            else
                return "";
        }

        public static DateTime getDate(object o)
        {
            // A DateTime is returned as it is; other values are parsed from their string form in
            // the current culture.
            if (!(o == DBNull.Value || o == null))
                return o is DateTime ? (DateTime)o : Convert.ToDateTime(o.ToString());
            else
                return DateTime.MinValue;
        }

        public static Boolean getBool(object o)
        {
            // Convert.ToBoolean is not guarded, so a string other than true or false throws.
            if (!(o == DBNull.Value || o == null))
                return Convert.ToBoolean(o);
            else
                return false;
        }

        public static String getString(object o)
        {
            if (!(o == DBNull.Value || o == null))
                return o.ToString();
            else
                return "";
        }

        public static String getStringForCombo(object o)
        {
            if (!(o == DBNull.Value || o == null))
                return o.ToString();
            else
                return "0";
        }

        public static int getInt32(object o)
        {
            if (!(o == DBNull.Value || o == null))
            {
                try
                {
                    // A value outside the Int32 range such as "3000000000", or text like "12.5",
                    // is caught and becomes -1.
                    return int.Parse(o.ToString());
                }
                catch
                {
                    return -1;
                }
            }
            else
                return -1;
        }

        public static Int16 getInt16(object o)
        {
            if (!(o == DBNull.Value || o == null))
            {
                try
                {
                    // Int16 holds only -32768 to 32767, so "40000" also gives -1.
                    return Int16.Parse(o.ToString());
                }
                catch
                {
                    return -1;
                }
            }
            else
                return -1;
        }

        public static Int64 getInt64(object o)
        {
            if (!(o == DBNull.Value || o == null))
            {
                try
                {
                    return Int64.Parse(o.ToString());
                }
                catch
                {
                    return -1;
                }
            }
            else
                return -1;
        }

        public static float getFloat(object o)
        {
            if (!(o == DBNull.Value || o == null))
            {
                try
                {
                    return float.Parse(o.ToString());
                }
                catch
                {
                    return 0;

                }
            }
            else
                return 0;
        }

        public static float getSingle(object o)
        {
            if (!(o == DBNull.Value || o == null))
            {
                try
                {
                    return Single.Parse(o.ToString());
                }
                catch
                {
                    return 0;

                }
            }
            else
                return 0;
        }
    }
}
