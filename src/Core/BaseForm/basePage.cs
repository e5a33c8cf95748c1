using System;
using System.Collections.Generic;
using System.Linq;
using Core.Model;
using MyLibrary;
using ToolsFun;

namespace Core.BaseForm
{
    public enum PageFormStatus
    {
        Add,
        Update,
        View
    }

    /// <summary>
    /// Base of the module's pages: the menu mode, the signed-in user's session values, the saved
    /// search, the pager and the query string.
    /// </summary>
    public class basePage : System.Web.UI.Page
    {
        public string Mod
        {
            get { return ViewState["Mod"] as string; }
            set { ViewState["Mod"] = value; }
        }

        /// <summary>ROC year of the session, e.g. 115.</summary>
        public int DefYear
        {
            get { return DBConvert.ToInt(Session["default_Year"], 0); }
        }

        public string UnitNo
        {
            get { return Convert.ToString(Session["default_UnitNo"]); }
        }

        /// <summary>The search values of this page, kept in the session.</summary>
        public Dictionary<string, string> SearchValue
        {
            get
            {
                string key = "SearchValue_" + GetType().BaseType.FullName;
                if (Session[key] == null)
                    Session[key] = new Dictionary<string, string>();
                return (Dictionary<string, string>)Session[key];
            }
        }

        public PageBar PageBar { get; set; }

        public Dictionary<string, string> QueryString
        {
            get
            {
                return Request.QueryString.AllKeys.Where(k => k != null)
                    .ToDictionary(k => k, k => Request.QueryString[k], StringComparer.OrdinalIgnoreCase);
            }
        }

        /// <summary>FormStatus from the query string; View when it is missing or unknown.</summary>
        public PageFormStatus FormStatus
        {
            get
            {
                PageFormStatus status;
                return Enum.TryParse(QueryString.GetValue("FormStatus", true), true, out status) ? status : PageFormStatus.View;
            }
        }

        public void ShowErrorMsg(string action, Exception ex)
        {
            if (ex.InnerException != null)
                ex = ex.InnerException;
            JavaScriptExt.Alert("資料" + action + "發生錯誤！" + Environment.NewLine + DBConvert.ToErrorMsg(ex.Message));
        }
    }
}
