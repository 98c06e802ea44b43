/*
 * Starts the example site through its run script on a free port and waits until Default.aspx
 * answers. It then checks the rendered control markup and downloads every embedded resource the
 * page links to. Finally it queries the suggestion handler and posts the form to see which hidden
 * id the server reads back.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// Runs the control as a browser meets it: example/run serves example/Default.aspx behind nginx.
public class StyledAutoSuggestTests
{
    [Fact]
    public void ExampleSite_RendersTheControl_ServesItsResourcesAndSuggestions_AndReadsThePostedId()
    {
        // Walks up from the test output directory until a folder containing example/run is found.
        string root = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "example", "run")))
            root = Path.GetDirectoryName(root);

        // Port 0 lets the OS pick a free port. The listener is stopped so the script can bind that
        // same port.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();

        ProcessStartInfo start = new ProcessStartInfo("bash", Path.Combine(root, "example", "run")) { UseShellExecute = false };
        start.EnvironmentVariables["PORT"] = port.ToString();
        Process run = Process.Start(start);
        try
        {
            WebClient web = new WebClient { BaseAddress = "http://127.0.0.1:" + port + "/" };
            string page = null;
            // Polls once a second for up to three minutes. Failures are ignored while the server
            // starts, and rethrown once the script has exited or time runs out.
            for (DateTime end = DateTime.Now.AddMinutes(3); page == null; Thread.Sleep(1000))
            {
                try { page = web.DownloadString("Default.aspx"); }
                catch (WebException) { if (run.HasExited || DateTime.Now > end) throw; }
            }

            Assert.Contains("size=\"40\"", Regex.Match(page, "<input[^>]*type=\"text\"[^>]*>").Value);
            string hidden = Regex.Match(page, "<input name=\"([^\"]*_hidd)\"[^>]*type=\"hidden\"").Groups[1].Value;
            Assert.Contains("Fruit", hidden);
            Assert.Matches("<label for=\"Fruit_Fruit_txt\">Fruit</label>", page);
            Assert.Contains("new bsn.AutoSuggest('Fruit_Fruit_txt', options)", page);
            Assert.Contains("script:\"Suggest.ashx/Find?\"", page);

            // Fetches every URL the pattern finds in the page and checks each Content-Type,
            // returning the last body. HtmlDecode turns &amp; in the markup back into &.
            Func<string, string, string> served = (pattern, contentType) =>
            {
                MatchCollection urls = Regex.Matches(page, pattern);
                Assert.NotEmpty(urls);
                string body = null;
                foreach (Match url in urls)
                {
                    body = web.DownloadString(WebUtility.HtmlDecode(url.Groups[1].Value));
                    Assert.Equal(contentType, web.ResponseHeaders["Content-Type"]);
                }
                return body;
            };
            served("url\\('(/WebResource.axd[^']+)'\\)", "image/gif");
            served("<link href=\"(/WebResource.axd[^\"]+)\"", "text/css");
            Assert.Contains("bsn.AutoSuggest = function", served("src=\"(/WebResource.axd[^\"]+)\" alt=\"bsn", "text/javascript"));

            // Only names starting with "pa" come back: Papaya with id 4 and Passion fruit, but not
            // Peach.
            string suggestions = web.DownloadString("Suggest.ashx/Find?input=pa");
            // The header may carry a charset after ';', so only the media type is compared.
            Assert.Equal("application/json", web.ResponseHeaders["Content-Type"].Split(';')[0]);
            Assert.Contains("{\"id\":\"4\",\"value\":\"Papaya\"", suggestions);
            Assert.Contains("\"value\":\"Passion fruit\"", suggestions);
            Assert.DoesNotContain("Peach", suggestions);

            // The other control, whose ID holds "Fruit", posts its id first.
            string other = Regex.Match(page, "<input name=\"(OtherFruit[^\"]*_hidd)\"").Groups[1].Value;
            NameValueCollection form = new NameValueCollection { { other, "3" }, { hidden, "5" } };
            // Copies ASP.NET's double-underscore hidden state fields from the page so the server
            // accepts the postback.
            foreach (Match field in Regex.Matches(page, "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
                form.Add(field.Groups[1].Value, field.Groups[2].Value);
            string answer = web.Encoding.GetString(web.UploadValues("Default.aspx", form));
            Assert.Contains("SelectedValue: 5", answer);
        }
        finally
        {
            // Sends SIGTERM to the bash process, then waits up to 30 seconds for it to exit.
            Process.Start("kill", "-TERM " + run.Id).WaitForExit();
            run.WaitForExit(30000);
        }
    }
}
