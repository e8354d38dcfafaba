/*
 * Exercises module 21's Edit and List controls through the site: adding, listing, editing,
 * reordering and deleting slides. Each step is checked both in the returned HTML and in the rows
 * read back with Site.Slides. Each test first clears module 21's slides, since the database is
 * shared. The other tests check that module 22 cannot load or delete a slide of module 21, and
 * that the edit link depends on the UserRoles setting in web.config.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace CalneDor.AnythingSlider.Tests
{
    public class SlideEditingTests
    {
        /// <summary>
        /// Fills the title, the TextEditor's inner text box and the order, then clicks lbUpdate.
        /// The returned page is the one the tests use as the list. The field names are fixed to
        /// ctr21, so only module 21 can be saved this way.
        /// </summary>
        private static string Save(string query, string title, string html, string order)
        {
            string page = Site.Get(query);
            return Site.Postback(query, page, Site.Target(page, "lbUpdate"), new Dictionary<string, string>
            {
                { "ctr21$txtTitle", title }, { "ctr21$rtxtContent$txtDesktopHTML", html }, { "ctr21$txtOrder", order }
            });
        }

        private static string EditLink(string list, int index)
        {
            // Edit links are the anchors whose id contains HyperLink1. Decoding turns &amp; back
            // into &, and only the query after '?' is kept, so it can be passed straight to Get or
            // Postback.
            string href = Regex.Matches(list, "<a id=\"[^\"]*HyperLink1[^\"]*\" href=\"([^\"]*)\"").Cast<Match>().ElementAt(index).Groups[1].Value;
            return HttpUtility.HtmlDecode(href).Split('?')[1];
        }

        [Fact]
        public void SlidesAreAddedListedEditedAndDeleted()
        {
            Site.ClearSlides(21);
            Site.StartTrial();
            // Beta has order 2 and Alpha order 1, so Alpha is listed first and Beta is at index 1
            // below.
            string list = Save("tabid=21&ctl=Edit&mid=21", "Beta", "A text that is longer than thirty characters", "2");
            list = Save("tabid=21&ctl=Edit&mid=21", "Alpha", "<b>bold</b> and then some more words", "1");

            Assert.Contains(">Beta</span>", list);
            // Previews are cut to 30 characters plus "...". In the second, the 30 are counted on
            // the HTML-encoded text that the TextEditor hands out: "&lt;b&gt;bold&lt;/b&gt; and
            // th" is exactly 30 characters.
            Assert.Contains(">A text that is longer than thi...</span>", list);
            Assert.Contains(">&lt;b&gt;bold&lt;/b&gt; and th...</span>", list);
            // The view lists slides by ascending order, each as one li holding the HTML unencoded.
            Assert.Contains("<ul id=\"slider21\">\n<li><b>bold</b> and then some more words</li>\n<li>A text that is longer than thirty characters</li>\n</ul>", Site.Get("tabid=21"));

            // Beta is listed second; its edit link opens it, and saving changes it.
            string edit = Site.Get(EditLink(list, 1));
            Assert.Contains("value=\"Beta\"", edit);
            // Order 0 puts Gamma ahead of Alpha (order 1), which the row order from Site.Slides
            // confirms.
            list = Save(EditLink(list, 1), "Gamma", "changed", "0");
            Assert.Contains(">Gamma</span>", list);
            Assert.DoesNotContain(">Beta</span>", list);
            Assert.Equal(new[] { "Gamma", "Alpha" }, Site.Slides(21).Select(s => s.Title));

            // A non-numeric order is saved as 0 rather than refused.
            Save("tabid=21&ctl=Edit&mid=21", "Delta", "x", "soon");
            Assert.Equal(0, Site.Slides(21).Single(s => s.Title == "Delta").Order);

            // The list posted here is the one returned before Delta was added, with Gamma first.
            // The assertions show that deleting row 0 removes Gamma and leaves Delta.
            list = Site.Postback("tabid=21&ctl=List&mid=21", list, Site.Target(list, "lbDelete", 0));
            Assert.DoesNotContain(">Gamma</span>", list);
            Assert.Equal(new[] { "Delta", "Alpha" }, Site.Slides(21).Select(s => s.Title));

            edit = Site.Get(EditLink(list, 0));
            // Deleting from the edit page removes the slide being edited, here Delta, the first
            // listed.
            list = Site.Postback(EditLink(list, 0), edit, Site.Target(edit, "lbDelete"));
            Assert.Equal(new[] { "Alpha" }, Site.Slides(21).Select(s => s.Title));

            // lbAddNew leads to the edit form, and lbReturn leads back to the view with its
            // slider.
            Assert.Contains("ctr21_txtTitle", Site.Postback("tabid=21&ctl=List&mid=21", list, Site.Target(list, "lbAddNew")));
            Assert.Contains("id=\"slider21\"", Site.Postback("tabid=21&ctl=List&mid=21", list, Site.Target(list, "lbReturn")));
        }

        [Fact]
        public void ASlideOfAnotherModuleIsNeitherShownNorDeleted()
        {
            Site.ClearSlides(21);
            // Inserted straight into the database, without going through the edit form.
            Site.AddSlide(21, "Kept", "kept", 1);
            int itemId = Site.Slides(21).Single().ItemId;
            // Module 22's edit page is asked for a slide that belongs to module 21.
            string query = "tabid=22&ctl=Edit&mid=22&ItemId=" + itemId;

            string page = Site.Get(query);
            // The load is refused with the host's load-error message, and the slide's title is
            // never put into the form.
            Assert.Contains("module load failed", page);
            Assert.DoesNotContain("value=\"Kept\"", page);

            // A delete posted against the refused page still leaves module 21's single slide in
            // place.
            Site.Postback(query, page, Site.Target(page, "lbDelete"));
            Assert.Single(Site.Slides(21));
        }

        [Fact]
        public void OnlyAdministratorsSeeTheEditLink()
        {
            Site.ClearSlides(21);
            Site.AddSlide(21, "One", "one", 1);
            Assert.Contains("HyperLink1", Site.Get("tabid=21&ctl=List&mid=21"));

            string config = Path.Combine(Site.Dir, "web.config");
            string original = File.ReadAllText(config);
            try
            {
                // Stripping the leading "Administrators," from the UserRoles value makes
                // IsInRole("Administrators") false for every request.
                File.WriteAllText(config, original.Replace("value=\"Administrators,", "value=\""));
                // Editing web.config makes ASP.NET restart the application; the pause gives it
                // time to do so before the next request.
                System.Threading.Thread.Sleep(2000);
                string list = Site.Get("tabid=21&ctl=List&mid=21");
                Assert.Contains(">One</span>", list);
                Assert.DoesNotContain("HyperLink1", list);
            }
            finally
            {
                // Restored in finally, so later tests see the original roles even when an
                // assertion fails.
                File.WriteAllText(config, original);
                System.Threading.Thread.Sleep(2000);
            }
        }
    }
}
