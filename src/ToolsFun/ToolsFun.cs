/*
 * Converts between database values and display text, turns object lists into DataTables, and
 * writes alerts straight into the response. ToShort and ToInt parse with the invariant culture and
 * fall back to a default instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web;

namespace ToolsFun
{
    public static class DBConvert
    {
        public static short ToShort(object value, short defaultValue)
        {
            short result;
            // Null becomes "", which fails to parse, so it gives defaultValue.
            return short.TryParse(Convert.ToString(value), NumberStyles.Number, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        /// <summary>Reads thousands separators too, so "50,000" gives 50000.</summary>
        public static int ToInt(object value, int defaultValue)
        {
            int result;
            // Null, "" and "abc" all give defaultValue.
            return int.TryParse(Convert.ToString(value), NumberStyles.Number, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        /// <summary>e.g. 50000 gives "50,000".</summary>
        public static string ToMoney(object value)
        {
            // A null value converts to 0 and gives "0". A negative value keeps its sign, so -1234
            // gives "-1,234".
            return Convert.ToDecimal(value).ToString("#,0", CultureInfo.InvariantCulture);
        }

        /// <summary>The date with its ROC year, e.g. 2026/12/13 with "yyyy/MM/dd" gives "115/12/13".</summary>
        public static string ToRocDate(DateTime date, string format)
        {
            // The ROC year is always put in front, so this works for formats that begin with
            // "yyyy". For example, 2026 − 1911 = 115.
            return (date.Year - 1911) + date.ToString(format.Replace("yyyy", ""), CultureInfo.InvariantCulture);
        }

        /// <summary>The message on one line with no quotes or backslashes, safe inside a script alert.</summary>
        public static string ToErrorMsg(string msg)
        {
            // Each run of these characters becomes one space, so "a'\r\nb" gives "a b".
            return Regex.Replace(msg ?? "", @"[\r\n'""\\]+", " ").Trim();
        }
    }

    public static class DBFunc
    {
        public static DataTable ModelToDT<T>(IEnumerable<T> list)
        {
            DataTable dt = new DataTable(typeof(T).Name);
            var props = typeof(T).GetProperties();
            foreach (var p in props)
                dt.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
            foreach (T item in list)
            {
                DataRow row = dt.NewRow();
                foreach (var p in props)
                    row[p.Name] = p.GetValue(item) ?? DBNull.Value;
                dt.Rows.Add(row);
            }
            return dt;
        }
    }

    public static class WebMsgFun
    {
        /// <summary>Writes an alert into the response at once.</summary>
        public static void Show(string msg)
        {
            // The script goes wherever the response has reached, so an early call puts it before
            // any page markup.
            HttpContext.Current.Response.Write("<script>alert(" + HttpUtility.JavaScriptStringEncode(msg, true) + ");</script>");
        }
    }
}
