/*
 * Drives the slider's ManageSetting control, and the Settings control that the page hosts as
 * module settings, through the running site, checking the returned HTML and the licence file. Each
 * test fetches a page with Site.Get and then posts its own form back with Site.Postback, so the
 * controls see real postbacks. Module 41 is the one whose settings get saved, while module 42 is
 * only ever loaded or posted back through its theme list. The licence file and database are shared
 * with the other test classes, which is why Site turns off parallel test runs.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace CalneDor.AnythingSlider.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// No update link is posted for module 42 here, so its page still shows the default
        /// selections that the first test expects.
        /// </summary>
        private const string Query = "tabid=41&ctl=ManageSetting&mid=41";
        private const string Unsaved = "tabid=42&ctl=ManageSetting&mid=42";

        [Fact]
        public void ThemesAreListedByFolderNameWithTheirPreview()
        {
            // A Themes/green folder with a preview.jpg should appear as its own option, named
            // after the folder, while "default" stays preselected and no preview is shown until
            // green is chosen.
            string green = Path.Combine(Site.ModuleDir, "Themes", "green");
            Directory.CreateDirectory(green);
            File.WriteAllText(Path.Combine(green, "preview.jpg"), "");

            string page = Site.Get(Unsaved);
            Assert.Contains("<option selected=\"selected\" value=\"default\">default</option>", page);
            Assert.Contains("<option value=\"green\">green</option>", page);
            Assert.DoesNotContain("preview.jpg", page);

            // Posting with the dropdown's own name as __EVENTTARGET and green selected raises its
            // change event, after which the page shows green's preview path.
            page = Site.Postback(Unsaved, page, "ctr42$drpPredefinedClass", new Dictionary<string, string> { { "ctr42$drpPredefinedClass", "green" } });
            Assert.Contains("src=\"/DesktopModules/AnythingSlider/Themes/green/preview.jpg\"", page);
        }

        [Fact]
        public void SavedSettingsAreLoadedAgainAndShapeTheView()
        {
            // The folder makes green one of the rendered options; ASP.NET's event validation
            // rejects a posted list value that the list did not render.
            Directory.CreateDirectory(Path.Combine(Site.ModuleDir, "Themes", "green"));
            // Starts from a fresh trial so the licence state is the same on every run.
            Site.StartTrial();
            string page = Site.Get(Query);
            // The null entry drops cbAutoPlay from the form, as a browser does for an unchecked
            // box, which the view renders as autoPlay: false. Width "500" and height "300px" both
            // come out as px values in the CSS, and animation 3 comes out as easeInOutQuint.
            string view = Site.Postback(Query, page, Site.Target(page, "lbtnUpdateManageSetting"), new Dictionary<string, string>
            {
                { "ctr41$txtWidth", "500" }, { "ctr41$txtHeight", "300px" }, { "ctr41$RadioButtonListMode", "vertical" },
                { "ctr41$drpPredefinedClass", "green" }, { "ctr41$drpAnimation", "3" }, { "ctr41$cbAutoPlay", null },
                { "ctr41$txtDelay", "3000" }, { "ctr41$txtStartText", "Go" }, { "ctr41$txtStopText", "Halt" },
                { "ctr41$chkEnablejQuery", "on" }, { "ctr41$chkEnableVideo", "on" }
            });

            // These are asserted on the response to the update post itself, so saving returns the
            // view, whose slider id carries the module id 41.
            Assert.Contains("ul#slider41, ul#slider41 li {    width: 500px;    height: 300px;", view);
            Assert.Contains("mode: 'vertical',", view);
            Assert.Contains("easing: 'easeInOutQuint',", view);
            Assert.Contains("autoPlay: false,", view);
            Assert.Contains("delay: 3000,", view);
            Assert.Contains("startText: 'Go',", view);
            Assert.Contains("stopText: 'Halt'", view);
            Assert.Contains("href='/DesktopModules/AnythingSlider/Themes/green/Style.css'", view);
            Assert.Contains("src='/DesktopModules/AnythingSlider/JS/jquery.min.js'", view);
            Assert.Contains("JS/jquery.anythingslider.video.min.js", view);
            Assert.Contains("JS/swfobject.js", view);

            // A fresh GET rather than a postback, so the values shown must come from storage, not
            // from posted form state.
            page = Site.Get(Query);
            Assert.Contains("value=\"500\"", page);
            Assert.Contains("<option selected=\"selected\" value=\"3\">", page);
            Assert.Contains("<option selected=\"selected\" value=\"green\">", page);
            Assert.Contains("value=\"vertical\" checked=\"checked\"", page);
        }

        [Fact]
        public void TheLicenceShowsTheMachineCodeAndTheTrialAndRefusesAMadeUpSerial()
        {
            Site.StartTrial();
            string licence = File.ReadAllText(Site.LicenceFile);
            string page = Site.Get(Query);
            Assert.Contains(">5A1C7F0B6E2D4A9C8B3E1F7D6C5B4A39281706F5E4D3C2B1A09F8E7D6C5B4A39CALNEDORANYTHINGSLIDER</span>", page);
            Assert.Contains("<span style=\"color:red\">29</span> days left", page);

            // The SD_Encryption.Validate shown here refuses every serial, so activating leaves the
            // day count and the licence file exactly as they were after StartTrial.
            page = Site.Postback(Query, page, Site.Target(page, "lbtnActive"), new Dictionary<string, string> { { "ctr41$txtSerialNumber", "MADE-UP-SERIAL" } });
            Assert.Contains("<span style=\"color:red\">29</span> days left", page);
            Assert.Equal(licence, File.ReadAllText(Site.LicenceFile));
        }

        [Fact]
        public void TheModuleSettingsControlLoadsAndUpdatesStoringNothing()
        {
            // For this key the page loads a ModuleSettingsBase control: LoadSettings runs on the
            // first GET, and the cmdUpdate link runs UpdateSettings. Both requests must render the
            // control with no load error.
            string page = Site.Get("tabid=41&ctl=Settings&mid=41");
            Assert.Contains("Manage settings", page);
            page = Site.Postback("tabid=41&ctl=Settings&mid=41", page, "cmdUpdate");
            Assert.Contains("Manage settings", page);
            Assert.DoesNotContain("module load failed", page);
        }
    }
}
