// Stand-in for the sign-in of the larger system, which is not part of this module: it signs in whoever
// the query string names, with no password, and redirects to ReturnUrl. The menu permission check of
// the pages stays in force behind it. Mapped to SignIn.axd in Web.config, e.g.
// SignIn.axd?UserSysNo=1&UnitNo=01&UserName=王主辦&Year=115&ReturnUrl=...
using System.Web;
using System.Web.SessionState;

namespace Stubs
{
    public class SignIn : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            var q = context.Request.QueryString;
            context.Session["default_UserSysNo"] = q["UserSysNo"];
            context.Session["default_UnitNo"] = q["UnitNo"];
            context.Session["default_UserName"] = q["UserName"];
            context.Session["default_Year"] = q["Year"];
            context.Response.Redirect(q["ReturnUrl"]);
        }
    }
}
