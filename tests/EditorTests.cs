/*
 * Drives the write-off editor in a browser session. A test signs in, opens a decision's editor the
 * way its list row does, posts the form, and then reads the list to see what was stored. The tests
 * that change data each use a different application number (A115005, A115006, A115010). That way
 * write-offs saved by one test do not show up in another test's rows of the shared site.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace tsbEstimateOverAgainstT.Tests
{
    [Collection("site")]
    public class EditorTests
    {
        private readonly Site site;

        public EditorTests(Site site)
        {
            this.site = site;
        }

        /// <summary>Opens the editor on a row of the list as the row's edit link does, from the 5 keys in its tooltip.</summary>
        private static Browser Open(Browser browser, string applyNo, string formStatus = "Update")
        {
            // This takes the first year-115 row whose apply no matches. For example,
            // "115_A115005_1_D115001_1" splits into year, apply no, apply seq, decide no and
            // decide seq.
            string[] k = Regex.Match(browser.Get(Site.ListUrl), "title=\"(115_" + applyNo + "_[^\"]*)\"").Groups[1].Value.Split('_');
            // Numbers are left unquoted and strings are quoted, to match the short and string
            // properties of tsbDecideKey.
            string keys = "{\"tsbYear\":" + k[0] + ",\"tsbApplyNo\":\"" + k[1] + "\",\"tsbApplySeq\":" + k[2] +
                ",\"tsbDecideNo\":\"" + k[3] + "\",\"tsbDecideSeq\":" + k[4] + "}";
            // The JSON's braces and quotes are escaped so they survive in the query string.
            browser.Get("FrmtsbEstimateOverAgainstT_tsbEstimateOverAgainst/Modify.aspx?MenuID=M01&FormStatus=" + formStatus +
                "&Keys=" + Uri.EscapeDataString(keys));
            return browser;
        }

        [Fact]
        public void EditorShowsTheEstimatesOfTheRow()
        {
            string html = Open(site.SignIn(1, "01"), "A115008").Html;
            Assert.Contains("id=\"labtsbEstimateType01\">年中<", html);
            Assert.Contains("id=\"labtsbPayeeName01\">劉俊傑<", html);
            Assert.Contains("id=\"laboulOutlayCode01\">[0403] 委辦費<", html);
            Assert.Contains("id=\"labtsbEstimateMoney01\">80,000<", html);
            Assert.Contains("id=\"labtsbPassFlag01\">Ｘ<", html);
            Assert.Matches("<tr id=\"editTr02\"[^>]*disabled", html);
            Assert.Contains("id=\"editTd01\"", html);
            Assert.Contains("id=\"btnSave\"", html);

            // In View mode the amount shows as formatted text, "18,000", and there is no edit cell
            // or save button.
            html = Open(site.SignIn(2, "02"), "A115009", "View").Html;
            Assert.Contains("id=\"txttsbEstiOverAgainstMoney01\"", html);
            Assert.Contains("value=\"18,000\"", html);
            Assert.Contains("id=\"labtsbEstimateType02\">年底<", html);
            Assert.DoesNotContain("editTd01", html);
            Assert.DoesNotContain("btnSave", html);
        }

        [Fact]
        public void SaveAddsUpdatesAndDeletesTheWriteOffs()
        {
            Browser browser = Open(site.SignIn(1, "01"), "A115005");
            // The year-end amount is posted with a thousands separator, and the list later shows
            // it as 3,000.
            browser.Post("btnSave", "txttsbEstiOverAgainstMoney01=12000", "txttsbEstiOverAgainstMoney02=3,000");
            Assert.Contains("資料更新成功！", browser.Html);
            Assert.Contains("encodeURI('&WIN=0')", browser.Html);
            Assert.Contains(">中：12,000<br/>終：3,000<", browser.Get(Site.ListUrl + "&WIN=0"));

            // Only the mid-year field is posted this time, and the year-end 3,000 stays as it was.
            Open(browser, "A115005").Post("btnSave", "txttsbEstiOverAgainstMoney01=15000");
            Assert.Contains(">中：15,000<br/>終：3,000<", browser.Get(Site.ListUrl));

            // Both an empty amount and a zero remove the write-off: the inputs then have no value
            // and the list shows 0.
            Open(browser, "A115005").Post("btnSave", "txttsbEstiOverAgainstMoney01=", "txttsbEstiOverAgainstMoney02=0");
            Assert.Contains("資料更新成功！", browser.Html);
            Open(browser, "A115005");
            Assert.DoesNotContain("value=", Regex.Match(browser.Html, "<input[^>]*txttsbEstiOverAgainstMoney0[12][^>]*>").Value);
            Assert.Contains(">中：0<br/>終：0<", browser.Get(Site.ListUrl));
        }

        [Fact]
        public void WriteOffAboveWhatIsLeftOfTheEstimateSavesNeitherRow()
        {
            // A115006: 60,000 and 80,000 estimated, 30,000 and 40,000 already paid.
            Browser browser = Open(site.SignIn(1, "01"), "A115006");
            // Mid-year 30,000 equals 60,000 − 30,000 paid, but year-end 40,001 is one more than
            // 80,000 − 40,000 = 40,000.
            browser.Post("btnSave", "txttsbEstiOverAgainstMoney01=30000", "txttsbEstiOverAgainstMoney02=40001");
            Assert.Contains("估列高估沖銷總額(40001)不得大於估列應付餘額(40000)！", browser.Html);
            Assert.DoesNotContain("資料更新成功！", browser.Html);
            // The mid-year row was valid yet is not saved either, so the list still shows 0 for
            // both.
            Assert.Contains(">中：0<br/>終：0<", Regex.Match(browser.Get(Site.ListUrl), "A115006.*?</tr>", RegexOptions.Singleline).Value);
        }

        [Fact]
        public void Mode2ApprovesAndWithdrawsTheApproval()
        {
            Browser browser = Open(site.SignIn(1, "01"), "A115010");
            // chkNo01=on approves the mid-year write-off. Ｏ marks approved and Ｘ marks not
            // approved.
            browser.Post("btnSave", "txttsbEstiOverAgainstMoney01=1000", "chkNo01=on");
            Open(browser, "A115010");
            Assert.Contains("id=\"labtsbPassFlag01\">Ｏ<", browser.Html);
            Assert.Contains(">中：Ｏ<br/>終：Ｘ<", browser.Get(Site.ListUrl));

            // This post carries chkNo01 without "on", and the approval is withdrawn back to Ｘ.
            Open(browser, "A115010").Post("btnSave", "chkNo01");
            Assert.Contains(">中：Ｘ<br/>終：Ｘ<", browser.Get(Site.ListUrl));
        }
    }
}
