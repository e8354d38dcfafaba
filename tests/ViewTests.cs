/*
 * Tests render module pages and check the HTML. The first test seeds tab 11 with two slides out of
 * order and empties the licence file. The first visit then shows only the verification message,
 * and the second shows the trial banner, the slider ordered by slide order and its scripts and
 * styles. The second test checks the action links of module 12.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace CalneDor.AnythingSlider.Tests
{
    public class ViewTests
    {
        [Fact]
        public void FirstVisitStartsTheTrialAndTheNextShowsTheSlidesInOrder()
        {
            Site.ClearSlides(11);
            // Slide content is stored HTML-encoded, and the page must show it decoded.
            Site.AddSlide(11, "Second", "&lt;b&gt;two&lt;/b&gt;", 2);
            Site.AddSlide(11, "First", "&lt;i&gt;one&lt;/i&gt;", 1);
            // An empty licence file is neither valid nor a trial, so this visit starts from
            // nothing.
            File.WriteAllText(Site.LicenceFile, "");

            string first = Site.Get("tabid=11");
            Assert.Contains("ctr11_lblVerificationMessage", first);
            Assert.DoesNotContain("slider11", first);
            Assert.DoesNotContain("Trial Version", first);

            string page = Site.Get("tabid=11");
            Assert.DoesNotContain("lblVerificationMessage", page);
            Assert.Contains("<ul id=\"slider11\">\n<li><i>one</i></li>\n<li><b>two</b></li>\n</ul>", page);
            Assert.Contains("Trial Version", page);
            // Assert.Single checks that each script is included exactly once.
            Assert.Single(Regex.Matches(page, "JS/jquery.anythingslider.js"));
            Assert.Single(Regex.Matches(page, "JS/jquery.easing.1.2.js"));
            Assert.Contains("href='/DesktopModules/AnythingSlider/Themes/default/Style.css'", page);
            Assert.Contains("ul#slider11, ul#slider11 li {    width: 600px;    height: 400px;", page);
            Assert.Contains("$('#slider11').anythingSlider({", page);
            Assert.DoesNotContain("JS/jquery.min.js", page);
        }

        [Fact]
        public void ModuleActionsLinkToListUploadAndSettingsOfThisModule()
        {
            // The trial is started first, because a first visit renders only the verification
            // message.
            Site.StartTrial();
            string page = Site.Get("tabid=12");
            Assert.Contains("<a href=\"/Default.aspx?tabid=12&amp;ctl=List&amp;mid=12\">List</a>", page);
            Assert.Contains("<a href=\"/Default.aspx?tabid=12&amp;ctl=Upload&amp;mid=12\">Upload skin</a>", page);
            Assert.Contains("<a href=\"/Default.aspx?tabid=12&amp;ctl=ManageSetting&amp;mid=12\">Manage settings</a>", page);
        }
    }
}
