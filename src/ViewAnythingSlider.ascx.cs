/*
 * Renders a DotNetNuke module view that shows this module's stored slides as an unordered list,
 * but only after a licence check allows it. On the first request, Page_Load asks the Validation
 * helper about the module name and a text file under the application root, then sets the
 * visibility of the trial and validation panels. Only when the validation panel ends up visible
 * does it register scripts and styles and build the list markup, in that order. The Settings*
 * properties read the module's settings dictionary and fall back to defaults when a key is absent.
 * ModuleActions adds three edit-level menu links.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DotNetNuke.Security;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Localization;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Users;

namespace CalneDor.AnythingSlider
{
    public partial class ViewAnythingSlider : DotNetNuke.Entities.Modules.PortalModuleBase, IActionable
    {
        /// <summary>
        /// Used only by LoadHtmlStruct to fetch this module's slides.
        /// </summary>
        private AnythingSliderController ascontr = new AnythingSliderController();
        /// <summary>
        /// Built in a field initializer, so it needs a current HttpContext when the control is
        /// created; every Validation call in Page_Load receives this same path.
        /// </summary>
        private string path = System.Web.HttpContext.Current.Request.PhysicalApplicationPath + "DesktopModules\\AnythingSlider\\Validation.txt";
        private Validation vliControl = new Validation();
        /// <summary>
        /// Any value containing "px" is returned unchanged and any other value gets the suffix
        /// appended, so "600" becomes "600px"; a missing key gives "600px". AddStyle reads this
        /// property.
        /// </summary>
        public string SettingsWidth
        {
            get
            {
                if (Settings["Width"] != null)
                {
                    if (Settings["Width"].ToString().Contains("px"))
                        return Settings["Width"].ToString();
                    else
                        return Settings["Width"].ToString() + "px";
                }

                return "600px";
            }
        }
        /// <summary>
        /// Same rule as SettingsWidth, with "400px" as the default.
        /// </summary>
        public string SettingsHeight
        {
            get
            {
                if (Settings["Height"] != null)
                {
                    if (Settings["Height"].ToString().Contains("px"))
                        return Settings["Height"].ToString();
                    else
                        return Settings["Height"].ToString() + "px";
                }

                return "400px";
            }
        }
        public string SettingsTheme
        {
            get
            {
                if (Settings["Theme"] != null)
                    return Settings["Theme"].ToString();
                return "default";
            }
        }
        public string SettingsMode
        {
            get
            {
                if (Settings["Mode"] != null)
                    return Settings["Mode"].ToString();
                return "horizontal";
            }
        }
        /// <summary>
        /// Convert.ToBoolean parses the stored object, so a stored "True" comes back as "true". A
        /// missing key gives "false", and a string that is not a boolean word throws
        /// FormatException.
        /// </summary>
        public string SettingsExpand
        {
            get
            {
                if (Settings["Expand"] != null)
                {
                    return Convert.ToBoolean(Settings["Expand"]).ToString().ToLower();
                }
                return Convert.ToBoolean(false).ToString().ToLower();
            }
        }
        public string SettingsResizeContents
        {
            get
            {
                if (Settings["ResizeContents"] != null)
                {
                    return Convert.ToBoolean(Settings["ResizeContents"]).ToString().ToLower();
                }
                return Convert.ToBoolean(false).ToString().ToLower();
            }
        }
        /// <summary>
        /// Returned as stored text with no numeric check; the default is "1".
        /// </summary>
        public string SettingsShowMultiple
        {
            get
            {
                if (Settings["ShowMultiple"] != null)
                    return Settings["ShowMultiple"].ToString();
                return "1";
            }
        }
        /// <summary>
        /// The stored value is treated as an integer index into GetAnimation's table, so a stored 3
        /// yields "easeInOutQuint" and a missing key yields index 0.
        /// </summary>
        public string SettingsAnimation
        {
            get
            {
                if (Settings["Animation"] != null)
                {
                    return GetAnimation(Convert.ToInt32(Settings["Animation"]));
                }
                return GetAnimation(0);
            }
        }
        /// <summary>
        /// Same conversion as SettingsExpand, but a missing key gives "true".
        /// </summary>
        public string SettingsBuildNavigation
        {
            get
            {
                if (Settings["BuildNavigation"] != null)
                {
                    return Convert.ToBoolean(Settings["BuildNavigation"]).ToString().ToLower();
                }
                return Convert.ToBoolean(true).ToString().ToLower();
            }
        }
        public string SettingsBuildArrows
        {
            get
            {
                if (Settings["BuildArrows"] != null)
                {
                    return Convert.ToBoolean(Settings["BuildArrows"]).ToString().ToLower();
                }
                return Convert.ToBoolean(true).ToString().ToLower();
            }
        }
        public string SettingsBuildStartStop
        {
            get
            {
                if (Settings["BuildStartStop"] != null)
                {
                    return Convert.ToBoolean(Settings["BuildStartStop"]).ToString().ToLower();
                }
                return Convert.ToBoolean(true).ToString().ToLower();
            }
        }
        /// <summary>
        /// Same conversion as SettingsExpand; a missing key gives "false".
        /// </summary>
        public string SettingsToggleArrows
        {
            get
            {
                if (Settings["ToggleArrows"] != null)
                {
                    return Convert.ToBoolean(Settings["ToggleArrows"]).ToString().ToLower();
                }
                return Convert.ToBoolean(false).ToString().ToLower();
            }
        }
        public string SettingsToggleControls
        {
            get
            {
                if (Settings["ToggleControls"] != null)
                {
                    return Convert.ToBoolean(Settings["ToggleControls"]).ToString().ToLower();
                }
                return Convert.ToBoolean(false).ToString().ToLower();
            }
        }
        public string SettingsStyleType
        {
            get
            {
                if (Settings["StyleType"] != null)
                    return Settings["StyleType"].ToString();
                return "1";
            }
        }
        /// <summary>
        /// Same conversion as SettingsExpand; a missing key gives "true".
        /// </summary>
        public string SettingsAutoPlay
        {
            get
            {
                if (Settings["AutoPlay"] != null)
                {
                    return Convert.ToBoolean(Settings["AutoPlay"]).ToString().ToLower();
                }
                return Convert.ToBoolean(true).ToString().ToLower();
            }
        }
        public string SettingsPauseOnHover
        {
            get
            {
                if (Settings["PauseOnHover"] != null)
                {
                    return Convert.ToBoolean(Settings["PauseOnHover"]).ToString().ToLower();
                }
                return Convert.ToBoolean(true).ToString().ToLower();
            }
        }
        public string SettingsStopAtEnd
        {
            get
            {
                if (Settings["StopAtEnd"] != null)
                {

                    return Convert.ToBoolean(Settings["StopAtEnd"]).ToString().ToLower();
                }
                return Convert.ToBoolean(false).ToString().ToLower();
            }
        }
        public string SettingsPlayRtl
        {
            get
            {
                if (Settings["PlayRtl"] != null)
                {
                    return Convert.ToBoolean(Settings["PlayRtl"]).ToString().ToLower();
                }
                return Convert.ToBoolean(false).ToString().ToLower();
            }
        }
        /// <summary>
        /// Passed through as text with no parsing, with a default of "5000".
        /// </summary>
        public string SettingsDelay
        {
            get
            {
                if (Settings["Delay"] != null)
                    return Settings["Delay"].ToString();
                return "5000";
            }
        }
        public string SettingsShowStartStop
        {
            get
            {
                if (Settings["ShowStartStop"] != null)
                {
                    return Convert.ToBoolean(Settings["ShowStartStop"]).ToString().ToLower();
                }
                return Convert.ToBoolean(true).ToString().ToLower();
            }
        }
        public string SettingsAnimationTime
        {
            get
            {
                if (Settings["AnimationTime"] != null)
                    return Settings["AnimationTime"].ToString();
                return "2000";
            }
        }
        public string SettingsStartText
        {
            get
            {
                if (Settings["StartText"] != null)
                    return Settings["StartText"].ToString();
                // When the setting is absent, the text comes from the module's local resource file
                // under the key "StartText".
                return Localization.GetString("StartText", this.LocalResourceFile);
            }
        }
        public string SettingsStopText
        {
            get
            {
                if (Settings["StopText"] != null)
                    return Settings["StopText"].ToString();
                // Falls back to the local resource key "StopText".
                return Localization.GetString("StopText", this.LocalResourceFile);
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // All of the work happens only on the first request; a postback skips validation
                // and rendering in this method.
                if (!Page.IsPostBack)
                {
                    // The label text is set before the check, so it is ready whichever branch
                    // makes the label visible.
                    this.lblTrial.Text = "<a href='http://support.vendor.example' style='color:red'>CalneDor Modules</a> Trial Version";
                    // The helper's answer for this module name and file chooses between showing
                    // the slider and showing the verification message.
                    if (vliControl.IsValidation(this.ModuleConfiguration.ModuleName, path))
                    {
                        lblVerificationMessage.Visible = false;
                        plValidation.Visible = true;
                        // A second query on the same file decides whether the trial notice appears
                        // alongside the slider.
                        if (vliControl.IsTrial(path))
                        {
                            pnlTrial.Visible = true;
                            lblTrial.Visible = true;
                        }
                        else
                        {
                            pnlTrial.Visible = false;
                            lblTrial.Visible = false;
                        }
                    }
                    else
                    {
                        // On a failed check, the current time, false and the module name are
                        // written through SaveCodeToFile. Then only the verification message is
                        // shown.
                        vliControl.SaveCodeToFile(DateTime.Now.ToString(), false, this.ModuleConfiguration.ModuleName, path);
                        lblVerificationMessage.Visible = true;
                        plValidation.Visible = false;
                        pnlTrial.Visible = false;
                        lblTrial.Visible = false;
                    }
                    // Both branches above set plValidation explicitly, so this gate is true only
                    // after a passing check.
                    if (plValidation.Visible)
                    {
                        // Scripts are registered first, then the size style, then the list markup
                        // that the style's selector targets.
                        AddAnythingsliderJS();
                        AddStyle();
                        litHtml.Text = LoadHtmlStruct();
                        plAnythingSlider.Visible = true;
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception from the steps above, such as a Convert.ToBoolean failure on a
                // malformed setting, is handed to DotNetNuke's module load exception handling.
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }
        private string LoadHtmlStruct()
        {
            // The list id includes ModuleId so that several instances on one page get distinct
            // ids; module 42 gives "slider42", which AddStyle's selector matches.
            string html = "<ul id=\"slider" + ModuleId + "\">\n";
            List<AnythingSliderInfo> sliderlist = ascontr.GetItems(this.ModuleId);
            // The 1-based counter reads element i - 1, so slides keep the order GetItems returns
            // them in. An empty list produces an empty ul.
            for (int i = 1; i <= sliderlist.Count; i++)
            {
                AnythingSliderInfo slider = sliderlist[i - 1];
                // Stored slide HTML is decoded and emitted as raw markup inside each li. For
                // example, "&lt;b&gt;" becomes a real b tag.
                html += "<li>" + Server.HtmlDecode(slider.TextHtml) + "</li>\n";
            }
            html += "</ul>\n";
            return html;
        }
        /// <summary>
        /// Indexes 0 to 9 map to easing names and 11 returns the string "0". Any other index,
        /// including 10 or a negative value, falls to "easeInOutQuad".
        /// </summary>
        private string GetAnimation(int index)
        {
            switch (index)
            {
                case 0: return "easeInOutQuad";
                case 1: return "easeInOutCubic";
                case 2: return "easeInOutQuart";
                case 3: return "easeInOutQuint";
                case 4: return "easeInOutSine";
                case 5: return "easeInOutExpo";
                case 6: return "easeInOutCirc";
                case 7: return "easeInOutElastic";
                case 8: return "easeInOutBack";
                case 9: return "easeInOutBounce";
                case 11: return "0";
                default: return "easeInOutQuad";
            }
        }
        private void AddAnythingsliderJS()
        {
            // Looks up a page-level control with id "CSS". If it is missing, the theme stylesheet
            // and optional jQuery are skipped, but the slider scripts below are still added.
            Control cm = this.Page.FindControl("CSS");
            if (cm != null)
            {
                bool enable = false;
                // A missing or empty setting leaves the bundled jQuery off; a non-boolean string
                // throws.
                if (Settings["CalneDor_AnythingSlider_EnablejQuery"] != null && Settings["CalneDor_AnythingSlider_EnablejQuery"].ToString() != "")
                    enable = Convert.ToBoolean(Settings["CalneDor_AnythingSlider_EnablejQuery"].ToString());
                Literal lit_jQueryScript = new Literal();
                if (enable)
                {
                    lit_jQueryScript.Text += "\r\n<script type=\"text/javascript\" src='" + ModulePath + "JS/jquery.min.js'></script>";
                }
                // This part runs for every module instance. The theme name selects the folder, so
                // "default" gives ModulePath + "Themes/default/Style.css".
                lit_jQueryScript.Text += "\r\n<link type=\"text/css\" rel=\"stylesheet\" href='" + ModulePath + "Themes/" + SettingsTheme + "/Style.css'/>";
                cm.Controls.Add(lit_jQueryScript);
            }

            // HttpContext.Items lasts for one request, so this flag adds the slider and easing
            // scripts once per request even when several instances are on the page. The video
            // setting of the first instance to run decides whether the video scripts load.
            if (HttpContext.Current.Items["AnythingSlider"] == null)
            {
                bool enableVideo = false;
                if (Settings["CalneDor_AnythingSlider_EnableVideo"] != null && Settings["CalneDor_AnythingSlider_EnableVideo"].ToString() != "")
                    enableVideo = Convert.ToBoolean(Settings["CalneDor_AnythingSlider_EnableVideo"].ToString());
                Literal litjQuery = new Literal();
                litjQuery.Text = "\r\n<script type=\"text/javascript\" src='" + ModulePath + "JS/jquery.anythingslider.js'></script>\r\n"
                    + "<script type=\"text/javascript\" src='" + ModulePath + "JS/jquery.easing.1.2.js'></script>\r\n";
                if (enableVideo)
                {
                    litjQuery.Text += "\r\n<script type=\"text/javascript\" src='" + ModulePath + "JS/jquery.anythingslider.video.min.js'></script>";
                    litjQuery.Text += "\r\n<script type=\"text/javascript\" src='" + ModulePath + "JS/swfobject.js'></script>";
                }

                // Items.Add throws on a duplicate key; the null check above keeps it to one add
                // per request.
                HttpContext.Current.Items.Add("AnythingSlider", "true");
                // Inserting at index 0 places these scripts ahead of anything already in this
                // instance's placeholder.
                this.phjQueryScripts.Controls.AddAt(0, litjQuery);
            }
        }
        private void AddStyle()
        {
            //add style
            string strStyle = "";
            // Builds a rule scoped to this module's list and its items. For module 42 with default
            // sizes it contains "ul#slider42, ul#slider42 li {    width: 600px;    height:
            // 400px;".
            strStyle += "<style>";
            strStyle += "  ul#slider" + ModuleId + ", ul#slider" + ModuleId + " li {";
            strStyle += "    width: " + SettingsWidth + ";";
            strStyle += "    height: " + SettingsHeight + ";";
            strStyle += "    list-style: none;";
            strStyle += "</style>";
            Literal lt = new Literal();
            lt.Text = strStyle;
            // The style block is added only when the page has a "CSS" control, the same lookup
            // used by AddAnythingsliderJS.
            Control cm = this.Page.FindControl("CSS");
            if (cm != null)
            {
                cm.Controls.Add(lt);
            }
        }

        #region Optional Interfaces
        /// <summary>
        /// Each of the three actions navigates on the current tab to a control key ("List",
        /// "Upload", "ManageSetting") with this module's id as "mid". Each one requires Edit
        /// access.
        /// </summary>
        public DotNetNuke.Entities.Modules.Actions.ModuleActionCollection ModuleActions
        {
            get
            {
                DotNetNuke.Entities.Modules.Actions.ModuleActionCollection Actions = new DotNetNuke.Entities.Modules.Actions.ModuleActionCollection();
                Actions.Add(GetNextActionID(), Localization.GetString("AddContent.Action", this.LocalResourceFile), DotNetNuke.Entities.Modules.Actions.ModuleActionType.AddContent, "", "", DotNetNuke.Common.Globals.NavigateURL(this.TabId, "List", "mid=" + ModuleId), false, SecurityAccessLevel.Edit, true, false);
                Actions.Add(GetNextActionID(), Localization.GetString("UploadSkin", this.LocalResourceFile), DotNetNuke.Entities.Modules.Actions.ModuleActionType.AddContent, "", "", DotNetNuke.Common.Globals.NavigateURL(this.TabId, "Upload", "mid=" + ModuleId), false, SecurityAccessLevel.Edit, true, false);
                Actions.Add(GetNextActionID(), Localization.GetString("ManageSetting", this.LocalResourceFile), DotNetNuke.Entities.Modules.Actions.ModuleActionType.AddContent, "", "", DotNetNuke.Common.Globals.NavigateURL(this.TabId, "ManageSetting", "mid=" + ModuleId.ToString()), false, SecurityAccessLevel.Edit, true, false);
                return Actions;
            }
        }
        #endregion
    }
}
