/*
 * Drives the running site as a browser would and reaches its database directly, for the tests to
 * share. Get fetches Default.aspx with a query. Postback rebuilds the page's form from its HTML
 * through FormFields, applies the test's changes, sets the event target that Target finds, and
 * posts the result as multipart form data. The slide helpers call the module's database functions
 * through SqlHelper and map the rows with CBO. The single HttpClient, the licence file and the
 * database are shared state, so the assembly attribute makes the tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Linq;
using Microsoft.ApplicationBlocks.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalneDor.AnythingSlider.Tests
{
    /// <summary>The site that the start script serves: its pages, postbacks, files and database.</summary>
    public static class Site
    {
        /// <summary>
        /// The environment variables override the local defaults, so the same tests can point at
        /// another server or folder.
        /// </summary>
        public static readonly string Url = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080";
        /// <summary>
        /// The default path is resolved against the test run's working directory.
        /// </summary>
        public static readonly string Dir = Environment.GetEnvironmentVariable("SITE_DIR") ?? Path.GetFullPath("../../../../site");
        public static readonly string ModuleDir = Path.Combine(Dir, "DesktopModules", "AnythingSlider");
        public static readonly string LicenceFile = Path.Combine(ModuleDir, "Validation.txt");
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Takes the connection string from the first add element named SiteSqlServer in the site's
        /// web.config; First throws if there is none.
        /// </summary>
        public static readonly string ConnectionString = XDocument.Load(Path.Combine(Dir, "web.config")).Descendants("add")
            .First(e => (string)e.Attribute("name") == "SiteSqlServer").Attribute("connectionString").Value;

        public static string Get(string query)
        {
            // Blocks on the task; GetStringAsync fails on a non-success status, so a server error
            // surfaces as an exception rather than as page text.
            return client.GetStringAsync(Url + "/Default.aspx?" + query).Result;
        }

        /// <summary>Posts the form of page back as a browser does when the control named target is clicked.</summary>
        public static string Postback(string query, string page, string target, Dictionary<string, string> changes = null, Action<MultipartFormDataContent> addFile = null)
        {
            Dictionary<string, string> fields = FormFields(page);
            // ASP.NET raises the postback event of the control named in __EVENTTARGET; link
            // buttons send an empty argument.
            fields["__EVENTTARGET"] = target;
            fields["__EVENTARGUMENT"] = "";
            // A null value removes the field, which is how an unchecked checkbox or unselected
            // radio is posted; any other value overwrites or adds it.
            foreach (var change in changes ?? new Dictionary<string, string>())
            {
                if (change.Value == null)
                    fields.Remove(change.Key);
                else
                    fields[change.Key] = change.Value;
            }
            // Multipart form data is used so that addFile can append file parts next to the
            // fields.
            var form = new MultipartFormDataContent();
            foreach (var field in fields)
                form.Add(new StringContent(field.Value), field.Key);
            if (addFile != null)
                addFile(form);
            // The status is not checked, so an error page comes back as an ordinary string.
            HttpResponseMessage response = client.PostAsync(Url + "/Default.aspx?" + query, form).Result;
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The name that __doPostBack gets for the link button whose id ends in id.</summary>
        public static string Target(string page, string id, int index = 0)
        {
            // Rendered link buttons escape the quotes as &#39;, and the group captures the full
            // name up to and including "$id", for example "ctr41$lbtnActive". The id is put into
            // the pattern unescaped, and index picks the nth match; ElementAt throws if there are
            // fewer.
            return Regex.Matches(page, @"__doPostBack\(&#39;([^&]*\$" + id + ")&#39;").Cast<Match>().ElementAt(index).Groups[1].Value;
        }

        private static Dictionary<string, string> FormFields(string page)
        {
            var fields = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(page, "<input [^>]*>"))
            {
                string name = Attribute(input.Value, "name"), type = Attribute(input.Value, "type");
                // Skips what a browser would not send: unnamed inputs, file and submit inputs, and
                // checkboxes or radios without "checked". That test looks for the substring
                // anywhere in the tag.
                if (name == null || type == "file" || type == "submit" || ((type == "checkbox" || type == "radio") && !input.Value.Contains("checked")))
                    continue;
                // A checked checkbox with no value attribute posts "on", as browsers do; other
                // inputs without a value post an empty string.
                fields[name] = Attribute(input.Value, "value") ?? (type == "checkbox" ? "on" : "");
            }
            // A select posts its selected option or, failing that, its first option. The pattern
            // expects the selected attribute to come before value in the tag.
            foreach (Match select in Regex.Matches(page, "<select [^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                Match option = Regex.Match(select.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                if (!option.Success)
                    option = Regex.Match(select.Groups[2].Value, "<option value=\"([^\"]*)\"");
                fields[select.Groups[1].Value] = HttpUtility.HtmlDecode(option.Groups[1].Value);
            }
            // The leading line break is trimmed because HTML parsing drops the first newline after
            // <textarea>, so posting it back keeps the text unchanged.
            foreach (Match textarea in Regex.Matches(page, "<textarea [^>]*name=\"([^\"]+)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                fields[textarea.Groups[1].Value] = HttpUtility.HtmlDecode(textarea.Groups[2].Value.TrimStart('\r', '\n'));
            return fields;
        }

        private static string Attribute(string tag, string name)
        {
            Match match = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
            // Entities are decoded into characters, and null means the attribute is absent, which
            // the callers treat differently from an empty value.
            return match.Success ? HttpUtility.HtmlDecode(match.Groups[1].Value) : null;
        }

        /// <summary>Starts a new trial as a first visit does.</summary>
        public static void StartTrial()
        {
            File.WriteAllText(LicenceFile, "");
            // The response is discarded; only the request's effect on the emptied licence file
            // matters.
            Get("tabid=0");
        }

        /// <summary>Removes the slides of a module, through the schema's procedures.</summary>
        public static void ClearSlides(int moduleId)
        {
            // The ids are all read first: FillCollection has already filled the list and closed
            // its reader before any delete runs.
            foreach (int itemId in Slides(moduleId).Select(s => s.ItemId))
                SqlHelper.ExecuteNonQuery(ConnectionString, "dbo.CalneDor_AnythingSlider_DeleteItem", itemId);
        }

        public static void AddSlide(int moduleId, string title, string html, int order)
        {
            // SqlHelper passes the values positionally as p0 to p3, so this argument order must
            // match the function's parameters.
            SqlHelper.ExecuteNonQuery(ConnectionString, "dbo.CalneDor_AnythingSlider_AddItem", moduleId, title, html, order);
        }

        public static List<AnythingSliderInfo> Slides(int moduleId)
        {
            // CBO matches columns to AnythingSliderInfo properties by name, ignoring case, and
            // skips unmatched columns and NULLs. Closing the reader also closes its connection,
            // because SqlHelper opened it with CloseConnection.
            return DotNetNuke.Common.Utilities.CBO.FillCollection<AnythingSliderInfo>(
                SqlHelper.ExecuteReader(ConnectionString, "dbo.CalneDor_AnythingSlider_GetItems", moduleId));
        }
    }
}
