/*
 * Checks the menu permission gate through the running site. User 3 of unit 01 gets the
 * no-permission alert and sees neither the list grid nor the editor, while user 2 of unit 02 gets
 * the search panel and the rows.
 */
using Xunit;

namespace tsbEstimateOverAgainstT.Tests
{
    /// <summary>
    /// xUnit classes in the "site" collection share one Site fixture and do not run in parallel
    /// with each other.
    /// </summary>
    [Collection("site")]
    public class AccessTests
    {
        private readonly Site site;

        public AccessTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void UserWithoutPermissionOnTheMenuIsStoppedOnBothPages()
        {
            Browser browser = site.SignIn(3, "01");
            Assert.Contains("您沒有權限進入此單元。", browser.Html);
            // The alert comes before any markup, so only the header tells a browser its encoding.
            Assert.Contains("charset=utf-8", browser.ContentType);
            Assert.DoesNotContain("GridView1", browser.Html);
            // The editor URL is requested directly, so it is checked on its own and not only
            // through the list.
            browser.Get("FrmtsbEstimateOverAgainstT_tsbEstimateOverAgainst/Modify.aspx?MenuID=M01&FormStatus=Update");
            Assert.Contains("您沒有權限進入此單元。", browser.Html);
            Assert.DoesNotContain("editDiv", browser.Html);
        }

        [Fact]
        public void PermittedUserGetsTheListWithItsSearchPanel()
        {
            Browser browser = site.SignIn(2, "02");
            Assert.DoesNotContain("您沒有權限進入此單元。", browser.Html);
            Assert.Contains("id=\"pnlSearch\"", browser.Html);
            // The row tooltip joins the five decision keys with underscores, which
            // EditorTests.Open splits apart.
            Assert.Contains("<tr title=\"115_A115001_1_D115001_1\">", browser.Html);
        }
    }
}
