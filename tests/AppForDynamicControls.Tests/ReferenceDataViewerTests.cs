/*
 * Drives the reference data viewer on the default page. Picking a table posts back lstTables, and
 * the page answers with a filter built from that table's columns; Load then posts btnLoad with
 * filter values to fill the grid. Pick and Load each start from a new Browser, so state carries
 * over only between posts within one test. Rows and Label read results straight from the HTML with
 * regular expressions keyed on the controls' rendered ids, and the expected rows follow from the
 * data the started site holds for COUNTRY, CURRENCY and PORT.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace AppForDynamicControls.Tests
{
    [Collection("site")]
    public class ReferenceDataViewerTests
    {
        /// <summary>
        /// Name prefix of controls inside the master page's MainContent placeholder; their rendered
        /// ids use underscores in place of the dollar signs.
        /// </summary>
        const string Prefix = "ctl00$MainContent$";

        static Browser Pick(string table)
        {
            Browser browser = new Browser().Get("/");
            // The table name goes into the pattern unescaped, so it must hold no regex
            // metacharacters; the option's value, not its text, is what gets posted.
            string option = Regex.Match(browser.Html, "<option[^>]*>" + table + "</option>").Value;
            // Naming lstTables as the event target raises the list's change event, as a
            // script-driven post-back would.
            return browser.Post(new Dictionary<string, string> { { Prefix + "lstTables", Browser.Attribute(option, "value") } }, Prefix + "lstTables");
        }

        static Browser Load(string table, params string[] fieldsAndValues)
        {
            // btnLoad's name and value stand in for clicking the button, because Post names no
            // event target here.
            Dictionary<string, string> changes = new Dictionary<string, string> { { Prefix + "btnLoad", "Load" } };
            // Arguments come in pairs of field name and value; a null value drops the field, so
            // "chkPaging", null unchecks paging.
            for (int i = 0; i < fieldsAndValues.Length; i += 2)
                changes[Prefix + fieldsAndValues[i]] = fieldsAndValues[i + 1];
            return Pick(table).Post(changes);
        }

        // The first cell of each data row of the grid.
        static string[] Rows(Browser browser)
        {
            // Cuts the HTML from the grid's id up to the result label so no other table on the
            // page is counted; Singleline lets .*? cross line breaks.
            string grid = Regex.Match(browser.Html, "id=\"ctl00_MainContent_grdtableview\".*?id=\"ctl00_MainContent_lblResult\"", RegexOptions.Singleline).Value;
            // Header rows hold th cells and a pager row's first cell starts with markup, so [^<]*
            // matches only data rows.
            return Regex.Matches(grid, "<tr[^>]*>\\s*<td>([^<]*)</td>").Select(row => row.Groups[1].Value).ToArray();
        }

        static string Label(Browser browser, string id)
        {
            // Takes the span's inner HTML up to the first closing span and decodes entities; an
            // absent id gives an empty string, since a failed group's value is empty.
            return WebUtility.HtmlDecode(Regex.Match(browser.Html, "id=\"ctl00_MainContent_" + id + "\"[^>]*>(.*?)</span>").Groups[1].Value);
        }

        [Fact]
        public void TheListShowsEveryReferenceTable()
        {
            Browser browser = new Browser().Get("/");

            // The list must hold exactly these three tables, in this order.
            Assert.Equal(new[] { "COUNTRY", "CURRENCY", "PORT" }, Regex.Matches(browser.Html, "<option[^>]*>([^<]*)</option>").Select(option => option.Groups[1].Value));
        }

        [Fact]
        public void PickingATableShowsItsFilter()
        {
            // COUNTRY gets one input per column, named after the column; CURRENCY names its field
            // with a c_1_ prefix, and PORT gets six drop-down and text box pairs instead.
            Browser narrow = Pick("COUNTRY");
            foreach (string column in new[] { "CountryCode", "CountryName", "Region", "Population" })
                Assert.Contains("name=\"" + Prefix + column + "\"", narrow.Html);
            Assert.Contains(">Population</span>", narrow.Html);
            Assert.Contains("name=\"" + Prefix + "btnLoad\"", narrow.Html);

            Assert.Contains("name=\"" + Prefix + "c_1_CurrencyCode\"", Pick("CURRENCY").Html);

            Browser wide = Pick("PORT");
            // \d matches a single digit, so these count ddl_0 through ddl_5 and txt_0 through
            // txt_5.
            Assert.Equal(6, Regex.Matches(wide.Html, "<select name=\"ctl00\\$MainContent\\$ddl_\\d\"").Count);
            Assert.Equal(6, Regex.Matches(wide.Html, "name=\"ctl00\\$MainContent\\$txt_\\d\"").Count);
            // Each option's value is a column name, while its text is a display label.
            Assert.Contains("<option value=\"DepthMetres\">Depth</option>", wide.Html);
        }

        [Fact]
        public void LoadWithoutFilterShowsAllRows()
        {
            // With paging unchecked, all 12 COUNTRY rows show on one page.
            Browser browser = Load("COUNTRY", "chkPaging", null);

            Assert.Equal(12, Rows(browser).Length);
            // Tags inside the label are stripped before its text is checked.
            Assert.StartsWith("12 Rows returned", Regex.Replace(Label(browser, "lblResult"), "<[^>]+>", ""));
            Assert.Equal("**  COUNTRY TABLE  **", Label(browser, "lblTableName").Trim());
        }

        [Fact]
        public void LoadWithFilterValuesShowsOnlyMatchingRows()
        {
            // The two filters widen the result rather than narrow it: Region Asia gives CN, IN and
            // JP, and CountryCode US adds US.
            Assert.Equal(new[] { "CN", "IN", "JP", "US" }, Rows(Load("COUNTRY", "Region", "Asia", "CountryCode", "US")));

            // AND with the query's own WHERE (Active = 1 leaves FRF out) and in its ORDER BY.
            Assert.Equal(new[] { "CHF" }, Rows(Load("CURRENCY", "c_1_CurrencyCode", "F")));

            // A text box whose drop-down is left at -SELECT- does not filter.
            Assert.Equal(new[] { "GBFXT", "GBLIV", "USNYC" }, Rows(Load("PORT", "ddl_0", "CountryCode", "txt_0", "GB", "ddl_1", "City", "txt_1", "York", "txt_2", "Open")));
        }

        [Fact]
        public void LoadChecksThePageSizeAndSaysWhenNothingMatches()
        {
            // The page size is checked before any query: non-numeric text and values outside 1 to
            // 100 each give their own alert.
            Assert.Equal("Invalid page size, please enter only numeric value.", Label(Load("COUNTRY", "PageSizeTxt", "abc"), "lblAlertMsg"));
            Assert.Equal("Allowed page size is from 1 to 100.", Label(Load("COUNTRY", "PageSizeTxt", "0"), "lblAlertMsg"));
            Assert.Equal("Allowed page size is from 1 to 100.", Label(Load("COUNTRY", "PageSizeTxt", "101"), "lblAlertMsg"));

            // A filter that matches nothing gives an alert and an empty grid.
            Browser none = Load("COUNTRY", "CountryName", "zzz");
            Assert.Equal("No Record Found In Selected Table", Label(none, "lblAlertMsg"));
            Assert.Empty(Rows(none));
        }

        [Fact]
        public void PagingAndSortingTheGrid()
        {
            Browser browser = Load("CURRENCY");
            // With paging left on, CURRENCY fills page one with 10 rows, and page two holds the
            // last 4.
            Assert.Equal(10, Rows(browser).Length);
            // Page$2 as the grid's event argument is what a pager link posts.
            Assert.Equal(new[] { "NZD", "SEK", "USD", "ZAR" }, Rows(browser.Post(new Dictionary<string, string>(), Prefix + "grdtableview", "Page$2")));

            browser = Load("COUNTRY");
            // Sorting the same column twice reverses the order, so the first row goes from NZ to
            // IN.
            Assert.Equal("NZ", Rows(browser.Post(new Dictionary<string, string>(), Prefix + "grdtableview", "Sort$Population"))[0]);
            Assert.Equal("IN", Rows(browser.Post(new Dictionary<string, string>(), Prefix + "grdtableview", "Sort$Population"))[0]);
        }

        [Fact]
        public void ExportToExcelDownloadsTheLoadedRows()
        {
            Browser browser = Load("COUNTRY", "Region", "Africa", "CountryName", "a");
            // An image button sends its click position as .x and .y fields, and these fields are
            // how the page sees the export click.
            browser.Post(new Dictionary<string, string> { { Prefix + "btnExporttoExcel.x", "1" }, { Prefix + "btnExporttoExcel.y", "1" } });

            Assert.Equal("attachment; filename=Export.xls", string.Join("", browser.Response.Content.Headers.GetValues("content-disposition")));
            Assert.Equal(12, Regex.Matches(browser.Html, "<tr>").Count);   // the header and all 11 rows, past the first page
            Assert.Contains("<td>South Africa</td>", browser.Html);
            Assert.DoesNotContain("United Kingdom", browser.Html);
        }

        [Fact]
        public void ThePagingCheckBoxEnablesThePageSize()
        {
            // Posting chkPaging as the target with the box left out unchecks it, and the page size
            // box comes back disabled; checking it again enables the box.
            Browser browser = Pick("COUNTRY").Post(new Dictionary<string, string> { { Prefix + "chkPaging", null } }, Prefix + "chkPaging");
            Assert.Contains("disabled=", Regex.Match(browser.Html, "<input[^>]*PageSizeTxt[^>]*>").Value);

            browser.Post(new Dictionary<string, string> { { Prefix + "chkPaging", "on" } }, Prefix + "chkPaging");
            Assert.DoesNotContain("disabled=", Regex.Match(browser.Html, "<input[^>]*PageSizeTxt[^>]*>").Value);
        }
    }
}
