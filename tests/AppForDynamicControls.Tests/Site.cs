/*
 * Starts the site once for the whole test collection and gives tests a small browser to drive it
 * over HTTP. xUnit creates the Site fixture before the first test in the "site" collection and
 * disposes it after the last, so every class in that collection shares one running process.
 * Browser keeps cookies and follows redirects through HttpClient. It remembers the last response
 * and its HTML, and it builds each post-back from the form fields parsed out of that HTML, so a
 * Get must come before any Post or Submit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace AppForDynamicControls.Tests
{
    // Starts the site with the README's start command once for all tests, and stops it after them.
    public sealed class Site : IDisposable
    {
        /// <summary>
        /// Base address of every Browser; the site started by start.sh must listen here.
        /// </summary>
        public const string Address = "http://127.0.0.1:8080";
        readonly Process process;

        public Site()
        {
            // Walks up from the test binaries' folder to the first folder holding start.sh; if
            // none exists, GetDirectoryName reaches null at the root and Path.Combine throws.
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "start.sh")))
                root = Path.GetDirectoryName(root);
            process = Process.Start(new ProcessStartInfo("bash", "start.sh") { WorkingDirectory = root });
            // Polls every half second until About answers with success. Connection errors are
            // swallowed only while less than three minutes have passed and the process is still
            // running; after that the exception escapes and the fixture fails.
            for (DateTime end = DateTime.Now.AddMinutes(3); ; Thread.Sleep(500))
            {
                try
                {
                    if (new Browser().Get("/About.aspx").Response.IsSuccessStatusCode)
                        return;
                }
                catch (HttpRequestException) when (DateTime.Now < end && !process.HasExited)
                {
                }
            }
        }

        public void Dispose()
        {
            // Kill(true) ends the whole process tree, so whatever start.sh launched stops too, and
            // WaitForExit holds disposal until it has.
            process.Kill(true);
            process.WaitForExit();
        }
    }

    /// <summary>
    /// Binds the collection name used by the test classes to the Site fixture.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site>
    {
    }

    // Drives the site as a browser does: keeps cookies, follows redirects and posts the page's form back.
    public sealed class Browser
    {
        /// <summary>
        /// Each Browser has its own cookie container, so a login in one Browser is not seen by
        /// another.
        /// </summary>
        readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Site.Address) };

        public HttpResponseMessage Response { get; private set; }
        public string Html { get; private set; }
        /// <summary>
        /// RequestMessage is the last request sent after any redirects, so this is the final page's
        /// path and query.
        /// </summary>
        public string Path { get { return Response.RequestMessage.RequestUri.PathAndQuery; } }

        public Browser Get(string path)
        {
            // Blocks on the task's result; each call replaces Response and Html.
            return Show(client.GetAsync(path).Result);
        }

        // Posts the form as it stands with the given fields changed (null leaves one out), raising target's event.
        public Browser Post(IDictionary<string, string> changes, string target = "", string argument = "")
        {
            // Starts from what the current page would submit, so hidden fields go back unchanged.
            Dictionary<string, string> form = Fields();
            // Both event fields are set on every post, empty unless target is given, so no control
            // event is raised by default.
            form["__EVENTTARGET"] = target;
            form["__EVENTARGUMENT"] = argument;
            foreach (KeyValuePair<string, string> change in changes)
            {
                if (change.Value == null)
                    form.Remove(change.Key);
                else
                    form[change.Key] = change.Value;
            }
            // Resolves the form's action against the current page's address, so a relative action
            // posts to the right folder.
            Uri action = new Uri(Response.RequestMessage.RequestUri, Attribute(Regex.Match(Html, "<form[^>]*>").Value, "action"));
            return Show(client.PostAsync(action, new FormUrlEncodedContent(form)).Result);
        }

        // Fills the named fields (by the end of their names) and clicks the page's submit button.
        public Browser Submit(params string[] suffixesAndValues)
        {
            // Only the first submit button on the page is clicked; its name and value tell the
            // server which button caused the post.
            string button = Regex.Match(Html, "<input[^>]*type=\"submit\"[^>]*>").Value;
            Dictionary<string, string> changes = new Dictionary<string, string> { { Attribute(button, "name"), Attribute(button, "value") } };
            for (int i = 0; i < suffixesAndValues.Length; i += 2)
                changes[Name(suffixesAndValues[i])] = suffixesAndValues[i + 1];
            return Post(changes);
        }

        public string Name(string suffix)
        {
            // Returns the first matching name in document order, so when two fields share a suffix
            // the earlier one wins.
            foreach (Match name in Regex.Matches(Html, " name=\"([^\"]*)\""))
                if (name.Groups[1].Value.EndsWith(suffix))
                    return name.Groups[1].Value;
            throw new ArgumentException("No field named *" + suffix);
        }

        // What a browser sends of the form: inputs but buttons, disabled and unchecked ones; selected options.
        Dictionary<string, string> Fields()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
            {
                string type = Attribute(input.Value, "type"), name = Attribute(input.Value, "name");
                // Skips inputs with no name, submit and image buttons, disabled inputs and
                // unchecked check boxes; a checked box with no value sends "on".
                if (name != null && type != "submit" && type != "image" && !input.Value.Contains("disabled=") && (type != "checkbox" || input.Value.Contains("checked=")))
                    form[name] = Attribute(input.Value, "value") ?? (type == "checkbox" ? "on" : "");
            }
            // Each select sends the option marked selected; a select with no marked option sends
            // nothing.
            foreach (Match select in Regex.Matches(Html, "<select[^>]*>.*?</select>", RegexOptions.Singleline))
            {
                Match option = Regex.Match(select.Value, "<option[^>]*selected=[^>]*>");
                if (option.Success)
                    form[Attribute(select.Value, "name")] = Attribute(option.Value, "value");
            }
            return form;
        }

        public static string Attribute(string tag, string name)
        {
            // Requiring whitespace before the attribute name keeps, for example, a lookup of name
            // from matching inside data-name; the value is entity-decoded, and null comes back
            // when the attribute is absent.
            Match value = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return value.Success ? WebUtility.HtmlDecode(value.Groups[1].Value) : null;
        }

        Browser Show(HttpResponseMessage response)
        {
            Response = response;
            // Reads the whole body as text, including downloads such as the Excel export.
            Html = response.Content.ReadAsStringAsync().Result;
            return this;
        }
    }
}
