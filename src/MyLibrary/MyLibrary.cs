/*
 * Static helpers for the web pages. They build a settings model from appSettings by reflection,
 * read dictionary and string values with fallbacks, set controls found by ID, and register alert
 * scripts on the page that handles the current request. None of them keeps state of its own. The
 * script helpers reach the page through HttpContext.Current, so they work only during a request
 * whose handler is a Page.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MyLibrary
{
    public static class WebPage
    {
        /// <summary>
        /// A new T whose properties are overridden by the appSettings named "pageName.Property".
        /// </summary>
        public static T GetPageSettingsByModel<T>(string pageName) where T : new()
        {
            // The model starts with T's own defaults, and only properties that have a matching key
            // are overridden.
            T model = new T();
            foreach (var p in typeof(T).GetProperties())
            {
                // For page "X" and property "PageSize", the key is "X.PageSize".
                string value = ConfigurationManager.AppSettings[pageName + "." + p.Name];
                // A missing key leaves the default in place. The text is converted with the
                // invariant culture, and text that does not convert throws.
                if (value != null)
                    p.SetValue(model, Convert.ChangeType(value, p.PropertyType, CultureInfo.InvariantCulture));
            }
            return model;
        }
    }

    public static class Extensions
    {
        /// <summary>The value of key; when it is missing, default(TValue) if isDefault, else KeyNotFoundException.</summary>
        public static TValue GetValue<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, bool isDefault)
        {
            TValue value;
            // When the key is missing and isDefault is true, TryGetValue has already set value to
            // default(TValue), for example null for a string.
            if (dict.TryGetValue(key, out value) || isDefault)
                return value;
            throw new KeyNotFoundException(key.ToString());
        }

        /// <summary>The string as an int, 0 when it is not one.</summary>
        public static int GetInt(this string s)
        {
            int value;
            // "12" gives 12, while null, "" and "abc" all give 0.
            return int.TryParse(s, out value) ? value : 0;
        }
    }

    public static class WebControlExt
    {
        public static void SetControlValue(Control parent, string id, string text)
        {
            // FindControl looks within the naming container of parent, not through the whole page.
            Control c = parent.FindControl(id);
            // A missing control, or one with no Text property, is skipped silently.
            if (c != null)
                c.GetType().GetProperty("Text")?.SetValue(c, text);
        }

        public static void SetControlToolTip(WebControl control, string text)
        {
            control.ToolTip = text;
        }

        public static void SetControlVisible(Control parent, string id, bool visible)
        {
            Control c = parent.FindControl(id);
            if (c != null)
                c.Visible = visible;
        }
    }

    public static class JavaScriptExt
    {
        public static void Alert(string msg)
        {
            // JavaScriptStringEncode with true adds the surrounding quotes. Because the key is
            // always "alert", ASP.NET keeps only the first alert registered in a request.
            RegisterStartupJS("alert", "alert(" + HttpUtility.JavaScriptStringEncode(msg, true) + ");");
        }

        /// <summary>Registers script to run when the current page has loaded.</summary>
        public static void RegisterStartupJS(string key, string script)
        {
            // The cast throws when the current handler is not a Page.
            Page page = (Page)HttpContext.Current.Handler;
            // The true argument makes ASP.NET wrap the script in script tags.
            page.ClientScript.RegisterStartupScript(page.GetType(), key, script, true);
        }
    }
}
