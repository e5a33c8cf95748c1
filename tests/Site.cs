/*
 * Starts one copy of the web site for the tests and gives them clients that behave like a browser.
 * The constructor walks up to the folder holding host/start, deletes the database file and picks a
 * free loopback port. It then runs host/start on that port and polls until a script file is
 * served. Through SiteCollection, xUnit builds one Site for every class marked
 * [Collection("site")] and disposes it after them, so those tests share the server and its data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace tsbEstimateOverAgainstT.Tests
{
    /// <summary>
    /// The site started by host/start on a free local port, on a database made anew from the schema
    /// and the sample data.
    /// </summary>
    public class Site : IDisposable
    {
        public const string ListUrl = "FrmtsbEstimateOverAgainstT_tsbEstimateOverAgainst/Default.aspx?MenuID=M01";
        public readonly string BaseUrl;
        private readonly Process process;

        public Site()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "host", "start")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            File.Delete(Path.Combine(root, "src", "App_Data", "tsb.db"));
            // Binding to port 0 lets the system choose a free port; the listener is stopped so the
            // started host can bind that port itself.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            process = Process.Start(new ProcessStartInfo("bash", "host/start " + port) { WorkingDirectory = root, UseShellExecute = false });
            for (DateTime end = DateTime.Now.AddMinutes(5); ; Thread.Sleep(1000))
            {
                try
                {
                    new Browser(BaseUrl).Get("Scripts/MyLibraryJs.js");
                    break;
                }
                catch (Exception) when (DateTime.Now < end && !process.HasExited)
                {
                }
            }
        }

        /// <summary>A browser signed in through the stand-in as the user, on the list page.</summary>
        public Browser SignIn(int userSysNo, string unitNo)
        {
            Browser browser = new Browser(BaseUrl);
            browser.Get("SignIn.axd?UserSysNo=" + userSysNo + "&UnitNo=" + unitNo + "&UserName=user" + userSysNo +
                "&Year=115&ReturnUrl=" + Uri.EscapeDataString("/" + ListUrl));
            return browser;
        }

        public void Dispose()
        {
            // kill with no signal option sends SIGTERM to the bash process; the host then gets up
            // to 30 seconds to exit.
            Process.Start("kill", process.Id.ToString()).WaitForExit();
            process.WaitForExit(30000);
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site>
    {
    }

    /// <summary>Keeps cookies, and posts a page's form back with its fields as a browser would.</summary>
    public class Browser
    {
        private readonly HttpClient http;
        /// <summary>
        /// Url is set only by Get, so Post sends the form back to the last page fetched with Get,
        /// not to an earlier post's address.
        /// </summary>
        public string Url;
        public string Html;
        public string ContentType;

        public Browser(string baseUrl)
        {
            http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(baseUrl) };
        }

        public string Get(string url)
        {
            Url = url;
            return Read(http.GetAsync(url).Result);
        }

        /// <summary>
        /// Posts the page's form with the button; each field "name=value" sets a value, "name" alone
        /// leaves the field out (an unticked box).
        /// </summary>
        public string Post(string button, params string[] fields)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input ([^>]*)>"))
            {
                // Reads only double-quoted name="value" attributes, so a bare checked attribute is
                // not seen; HtmlDecode gives each field its real value.
                Dictionary<string, string> a = Regex.Matches(m.Groups[1].Value, "(\\w+)=\"([^\"]*)\"").Cast<Match>()
                    .ToDictionary(x => x.Groups[1].Value, x => WebUtility.HtmlDecode(x.Groups[2].Value));
                // Hidden and text inputs are sent with their value or an empty string, ticked
                // checkboxes as on, and every other input type is left out.
                if (a["type"] == "hidden" || a["type"] == "text")
                    form[a["name"]] = a.ContainsKey("value") ? a["value"] : "";
                else if (a["type"] == "checkbox" && a.ContainsKey("checked"))
                    form[a["name"]] = "on";
            }
            foreach (Match m in Regex.Matches(Html, "<select name=\"(\\w+)\"([^>]*)>(.*?)</select>", RegexOptions.Singleline))
            {
                // Disabled selects are left out; otherwise the option marked selected gives the
                // value, or an empty string when none is marked.
                if (!m.Groups[2].Value.Contains("disabled"))
                    form[m.Groups[1].Value] = Regex.Match(m.Groups[3].Value, "selected=\"selected\" value=\"([^\"]*)\"").Groups[1].Value;
            }
            foreach (string field in fields)
            {
                string[] f = field.Split(new[] { '=' }, 2);
                if (f.Length == 1)
                    form.Remove(f[0]);
                else
                    form[f[0]] = f[1];
            }
            // Adding the button's name to the form marks it as the pressed button, as a browser
            // sends the name of the submit button clicked.
            form[button] = "x";
            return Read(http.PostAsync(Url, new FormUrlEncodedContent(form)).Result);
        }

        private string Read(HttpResponseMessage response)
        {
            // Any non-success status throws; otherwise the body becomes Html, the page the next
            // Post reads its form from.
            HttpContent content = response.EnsureSuccessStatusCode().Content;
            ContentType = content.Headers.ContentType.ToString();
            return Html = content.ReadAsStringAsync().Result;
        }
    }
}
