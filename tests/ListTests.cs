/*
 * Drives the estimate list page over HTTP against the shared Site fixture, whose one running
 * server every test in the "site" collection uses. Each test signs in as a user and reads the list
 * HTML that Browser keeps. It posts the page's own form back with chosen fields, so postbacks
 * carry the server's hidden state. Assertions match raw markup, so they depend on the exact
 * attribute order and text the page renders.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace tsbEstimateOverAgainstT.Tests
{
    [Collection("site")]
    public class ListTests
    {
        private readonly Site site;

        public ListTests(Site site)
        {
            this.site = site;
        }

        private static int Rows(string html)
        {
            // Counts rows by the text <tr title=, so rows that open without a title attribute are
            // not counted.
            return Regex.Matches(html, "<tr title=").Count;
        }

        [Fact]
        public void SearchGoesBackToTheFirstPageAndPageAndSelectLinksKeepTheSearch()
        {
            Browser browser = site.SignIn(1, "01");
            // Page size shows here: ItemsCount reports 12 matches, the first page holds 10, and
            // page index 1 holds the remaining 2.
            Assert.Equal(10, Rows(browser.Html));
            Assert.Contains("ItemsCount=\"12\"", browser.Html);
            browser.Get(Site.ListUrl + "&pageIndex=1");
            Assert.Equal(2, Rows(browser.Html));

            // Estimates dated on or before 115/06/15 of decisions whose name contains 補助: A115004 and A115005.
            browser.Get(Site.ListUrl + "&pageIndex=11&selectedIndex=12");
            // The search is posted from page index 11 with row 12 selected, both past the 2
            // results it finds, so page and selection must reset for the next assertions to hold.
            browser.Post("btnSearch", "txttsbEstimateDate=115/06/15", "txttsbTrustSubsidyName=補助");
            Assert.Equal(2, Rows(browser.Html));
            Assert.Contains("ItemsCount=\"2\"", browser.Html);
            Assert.Contains("PageIndex=\"0\"", browser.Html);
            // Takes the href of the second row's select link; HtmlDecode turns &amp; back into &
            // so the query can be compared and requested.
            string link = WebUtility.HtmlDecode(Regex.Match(browser.Html, "hlkSelect_1\" href=\"([^\"]*)\"").Groups[1].Value);
            Assert.EndsWith("?MenuID=M01&pageIndex=0&selectedIndex=1", link);

            browser.Get(link.TrimStart('/'));
            Assert.Equal(2, Rows(browser.Html));
            Assert.Contains("value=\"補助\"", browser.Html);
            // After following the link the search text is still filled in, row 1 shows V as the
            // selected row, and row 0 keeps its usual link text.
            Assert.Matches("hlkSelect_1\" href=\"[^\"]*\">V<", browser.Html);
            Assert.Matches("hlkSelect_0\" href=\"[^\"]*\">選<", browser.Html);
        }

        [Fact]
        public void ClearEmptiesTheSearchAndPutsTheWorkUnitBackUnlessModeIs2()
        {
            Browser browser = site.SignIn(2, "02");
            // Clearing as user 2 drops the payee and plan values but keeps unit 02 selected with
            // its 6 rows; user 1 below loses the unit it chose.
            browser.Post("btnSearchClear", "txttsbPayeeName=陳", "ddltsbPlanCode=P02");
            Assert.DoesNotContain("value=\"陳\"", browser.Html);
            Assert.DoesNotContain("selected=\"selected\" value=\"P02\"", browser.Html);
            Assert.Contains("<option selected=\"selected\" value=\"02\">", browser.Html);
            Assert.Equal(6, Rows(browser.Html));

            browser = site.SignIn(1, "01");
            browser.Post("btnSearchClear", "ddltsbWorkUnitNo=02");
            Assert.DoesNotContain("selected=\"selected\" value=\"02\"", browser.Html);
            Assert.Equal(10, Rows(browser.Html));
        }

        [Fact]
        public void OnlyMode2MayChooseTheWorkUnit()
        {
            Browser browser = site.SignIn(2, "02");
            Assert.Matches("<select name=\"ddltsbWorkUnitNo\"[^>]*disabled", browser.Html);
            Assert.Contains("<option selected=\"selected\" value=\"02\">", browser.Html);
            Assert.DoesNotContain("<td>社會局</td>", browser.Html);
            // The first entry of a session sets the estimate date too.
            Assert.Matches("value=\"115/\\d\\d/\\d\\d\" name=\"txttsbEstimateDate\"", browser.Html);
            Assert.Equal(6, Rows(browser.Html));

            browser = site.SignIn(1, "01");
            Assert.DoesNotMatch("<select name=\"ddltsbWorkUnitNo\"[^>]*disabled", browser.Html);
        }

        [Fact]
        public void RowsShowPaidAmountAndTheMidYearAndYearEndEstimates()
        {
            string html = site.SignIn(1, "01").Html;
            // The lazy Singleline match runs from the estimate number to the first </tr> after it,
            // so each check looks only inside that one row.
            string row3 = Regex.Match(html, "A115003.*?</tr>", RegexOptions.Singleline).Value;
            Assert.Contains(">25,000<", row3);
            Assert.Contains(">終：50,000<", row3);
            Assert.Contains(">終：0<", row3);
            Assert.Contains(">終：Ｘ<", row3);
            Assert.Contains(">中：80,000<", Regex.Match(html, "A115008.*?</tr>", RegexOptions.Singleline).Value);
            string row4 = Regex.Match(html, "A115004.*?</tr>", RegexOptions.Singleline).Value;
            Assert.Contains(">0<", row4);
            Assert.Contains(">中：40,000<br/>終：60,000<", row4);
            Assert.Contains(">中：8,000<br/>終：0<", row4);
            Assert.Contains(">中：Ｏ<br/>終：Ｘ<", row4);
        }
    }
}
