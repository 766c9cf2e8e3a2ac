/*
 * Checks that the default page and About both render inside the master page, whose heading shows
 * on each, and that each also shows its own content.
 */
using Xunit;

namespace AppForDynamicControls.Tests
{
    [Collection("site")]
    public class PageTests
    {
        [Fact]
        public void DefaultPageAndAboutOpenThroughTheMasterPage()
        {
            Browser browser = new Browser().Get("/");
            Assert.Contains("<h1>MDM Reference Data Viewer</h1>", browser.Html);
            Assert.Contains("id=\"ctl00_MainContent_lstTables\"", browser.Html);

            browser.Get("/About.aspx");
            Assert.Contains("<h1>MDM Reference Data Viewer</h1>", browser.Html);
            Assert.Contains("<h2>About</h2>", browser.Html);
        }
    }
}
