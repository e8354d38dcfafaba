/*
 * Edits one slider module's display settings and shows its license state. On first load, BindSkins
 * fills the theme list from the folders under Themes, then BindOtherSettings fills every other
 * control from the module's Settings or from fixed defaults, then EnablejQuery and LoadValidation
 * run. The order matters because a theme must be listed before it can be selected and previewed.
 * Saving writes each control back as a string tab-module setting under the same keys that are read
 * on load, then returns to the page's normal view. The activation button and LoadValidation share
 * one Validation instance and one text file path.
 */
namespace CalneDor.AnythingSlider
{
    #region

    using DotNetNuke.Common;
    using DotNetNuke.Entities.Modules;
    using DotNetNuke.Services.Exceptions;
    using DotNetNuke.Services.Localization;
    using System;
    using System.IO;
    using System.Web;
    using System.Web.UI.HtmlControls;  
	using System.Web.UI.WebControls;

    #endregion

    /// <summary>
    /// Values are stored per TabModuleId, so the same module placed on two pages keeps two separate
    /// sets of settings.
    /// </summary>
    public class ManageSetting : PortalModuleBase
    {
        #region Private Member Variables

        private AnythingSliderController ascontr = new AnythingSliderController();        
        //Validation  
        private string path = HttpContext.Current.Request.PhysicalApplicationPath + "DesktopModules\\AnythingSlider" + "\\Validation.txt";
        /// <summary>
        /// ASP.NET binds these fields to the markup's controls with the same ID, so renaming a
        /// field needs the same change in the .ascx file.
        /// </summary>
        protected HtmlTable tdValidation;
        protected System.Web.UI.WebControls.Label lblMachineCode;
        protected System.Web.UI.WebControls.Label lblMachineCodeShow;
        protected System.Web.UI.WebControls.Label lblExpireNote;
        protected System.Web.UI.WebControls.Label lblSerialNumber;
        protected System.Web.UI.WebControls.TextBox txtSerialNumber;
        protected System.Web.UI.WebControls.LinkButton lbtnActive;
        protected System.Web.UI.UserControl lblWidth;
        protected System.Web.UI.WebControls.TextBox txtWidth;
        protected System.Web.UI.WebControls.RegularExpressionValidator rEvWidth;
        protected System.Web.UI.UserControl lblHeight;
        protected System.Web.UI.WebControls.TextBox txtHeight;
        protected System.Web.UI.WebControls.RegularExpressionValidator rEvHeight;
        protected System.Web.UI.UserControl lblMode;
        protected System.Web.UI.WebControls.RadioButtonList RadioButtonListMode;
        protected System.Web.UI.WebControls.Panel plCustomClass;
        protected System.Web.UI.UserControl lblCustomClass;
        protected System.Web.UI.WebControls.TextBox txtCustomClass;
        protected System.Web.UI.WebControls.Panel plPredefinedClass;
        protected System.Web.UI.UserControl lblPredefinedClass;
        protected System.Web.UI.WebControls.DropDownList drpPredefinedClass;
        protected System.Web.UI.WebControls.HyperLink hyUpload;
        protected System.Web.UI.WebControls.Image imgShowPreview;
        protected System.Web.UI.UserControl lblShowMultiple;
        protected System.Web.UI.WebControls.DropDownList drpShowMultiple;
        protected System.Web.UI.UserControl lblExpand;
        protected System.Web.UI.WebControls.CheckBox cbExpand;
        protected System.Web.UI.UserControl lblResizeContents;
        protected System.Web.UI.WebControls.CheckBox cbResizeContents;
        protected System.Web.UI.UserControl lblBuildNavigation;
        protected System.Web.UI.WebControls.CheckBox cbBuildNavigation;
        protected System.Web.UI.UserControl lblBuildArrows;
        protected System.Web.UI.WebControls.CheckBox cbBuildArrows;
        protected System.Web.UI.UserControl lblBuildStartStop;
        protected System.Web.UI.WebControls.CheckBox cbBuildStartStop;
        protected System.Web.UI.UserControl lblToggleArrows;
        protected System.Web.UI.WebControls.CheckBox cbToggleArrows;
        protected System.Web.UI.UserControl lblToggleControls;
        protected System.Web.UI.WebControls.CheckBox cbToggleControls;
        protected System.Web.UI.UserControl lblPlayRtl;
        protected System.Web.UI.WebControls.CheckBox cbPlayRtl;
        protected System.Web.UI.UserControl lblAutoPlay;
        protected System.Web.UI.WebControls.CheckBox cbAutoPlay;
        protected System.Web.UI.UserControl lblPauseOnHover;
        protected System.Web.UI.WebControls.CheckBox cbPauseOnHover;
        protected System.Web.UI.UserControl lblStopAtEnd;
        protected System.Web.UI.WebControls.CheckBox cbStopAtEnd;
        protected System.Web.UI.UserControl lblDelay;
        protected System.Web.UI.WebControls.TextBox txtDelay;
        protected System.Web.UI.WebControls.Label lblDelayms;
        protected System.Web.UI.UserControl lblAnimation;
        protected System.Web.UI.WebControls.DropDownList drpAnimation;
        protected System.Web.UI.UserControl lblAnimationTime;
        protected System.Web.UI.WebControls.TextBox txtAnimationTime;
        protected System.Web.UI.WebControls.Label lblAnimationTimems;
        protected System.Web.UI.UserControl lblStartText;
        protected System.Web.UI.WebControls.TextBox txtStartText;
        protected System.Web.UI.UserControl lblStopText;
        protected System.Web.UI.WebControls.TextBox txtStopText;
        protected System.Web.UI.UserControl lblEnableVideo;
        protected System.Web.UI.WebControls.CheckBox chkEnableVideo;
        protected System.Web.UI.UserControl lblEnablejQuery;
        protected System.Web.UI.WebControls.CheckBox chkEnablejQuery;
        protected System.Web.UI.WebControls.LinkButton lbtnUpdateManageSetting;
        protected System.Web.UI.WebControls.LinkButton lbtnCancelManageSetting;
        /// <summary>
        /// One instance shared by LoadValidation and lbtnActive_Click; both pass it the
        /// Validation.txt path held in the field above.
        /// </summary>
        Validation vliControl = new Validation();    
        #endregion

        #region Event Handlers

        /// <summary>
        /// Binding runs only on the first request. On a postback the controls keep the user's edits
        /// through view state, and binding again here would overwrite them with the stored values
        /// before the click handlers read them.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                if (!Page.IsPostBack)
                {
                    // Must come first, because BindOtherSettings selects a theme among these items
                    // and reads SelectedItem.Text for the preview. With no theme folders
                    // SelectedItem is null, and the resulting exception goes to the catch below.
                    this.BindSkins();
                    this.BindOtherSettings();
                    this.EnablejQuery();
                    this.LoadValidation();
                }
            }
            catch (Exception exc)
            {
                // Load errors are handed to the portal's module exception handling instead of
                // failing the whole page.
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }
        
        /// <summary>
        /// Repeats the preview logic of BindOtherSettings for the newly chosen theme: the image is
        /// shown only when Themes/&lt;theme&gt;/preview.jpg exists on disk.
        /// </summary>
        protected void drpPredefinedClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            string path = HttpContext.Current.Server.MapPath("~/DesktopModules/AnythingSlider/Themes/" + drpPredefinedClass.SelectedItem.Text + "/preview.jpg");
            if (File.Exists(path))
            { 
                imgShowPreview.Visible = true;
                // ResolveUrl resolves this relative path against this control's own folder.
                imgShowPreview.ImageUrl = ResolveUrl("Themes/" + drpPredefinedClass.SelectedItem.Text + "/preview.jpg");
            }
            else
            {
                imgShowPreview.Visible = false;
            }
        }
        /// <summary>
        /// Returns early when a validator, such as the width or height pattern, has failed, so
        /// nothing is saved.
        /// </summary>
        protected void lbtnUpdateManageSetting_Click(object sender, EventArgs e)
        {
            if (!Page.IsValid)
            {
                return;
            }
            try
            {                
                ModuleController mc = new ModuleController();
                // An empty or blank width is stored as 900, the same default BindOtherSettings
                // shows when no width is stored; a non-blank value is stored untrimmed.
                if (txtWidth.Text.Trim() != "")
                {
                    mc.UpdateTabModuleSetting(this.TabModuleId, "Width", txtWidth.Text);
                }
                else
                {
                    mc.UpdateTabModuleSetting(this.TabModuleId, "Width", "900");
                }
                // Height follows the same rule, with 200 as its default.
                if (txtHeight.Text.Trim() != "")
                {
                    mc.UpdateTabModuleSetting(this.TabModuleId, "Height", txtHeight.Text);
                }
                else
                {
                    mc.UpdateTabModuleSetting(this.TabModuleId, "Height", "200");
                }      

                // Items come from folder names whose text and value are equal, so the stored text
                // is found again by FindByValue on load.
                mc.UpdateTabModuleSetting(this.TabModuleId, "Theme", drpPredefinedClass.SelectedItem.Text); 
                // The item's text is stored here, while BindOtherSettings looks it up by value.
                mc.UpdateTabModuleSetting(this.TabModuleId, "ShowMultiple", drpShowMultiple.SelectedItem.Text); 
                mc.UpdateTabModuleSetting(this.TabModuleId, "Mode", RadioButtonListMode.SelectedValue);
                // Booleans are stored as "True" or "False" from bool.ToString(), which
                // Convert.ToBoolean parses back on load.
                mc.UpdateTabModuleSetting(this.TabModuleId, "Expand", cbExpand.Checked.ToString());
                mc.UpdateTabModuleSetting(this.TabModuleId, "ResizeContents", cbResizeContents.Checked.ToString());
                mc.UpdateTabModuleSetting(this.TabModuleId, "Animation", drpAnimation.SelectedValue);
                mc.UpdateTabModuleSetting(this.TabModuleId, "BuildArrows", cbBuildArrows.Checked.ToString());
                mc.UpdateTabModuleSetting(this.TabModuleId, "BuildNavigation", cbBuildNavigation.Checked.ToString());
                mc.UpdateTabModuleSetting(this.TabModuleId, "BuildStartStop", cbBuildStartStop.Checked.ToString());
                mc.UpdateTabModuleSetting(this.TabModuleId, "ToggleArrows", cbToggleArrows.Checked.ToString());
                mc.UpdateTabModuleSetting(this.TabModuleId, "ToggleControls", cbToggleControls.Checked.ToString());
                mc.UpdateTabModuleSetting(this.TabModuleId, "StartText", txtStartText.Text);
                mc.UpdateTabModuleSetting(this.TabModuleId, "StopText", txtStopText.Text);
                mc.UpdateTabModuleSetting(this.TabModuleId, "AutoPlay", cbAutoPlay.Checked.ToString());
                mc.UpdateTabModuleSetting(this.TabModuleId, "PauseOnHover", cbPauseOnHover.Checked.ToString());
                mc.UpdateTabModuleSetting(this.TabModuleId, "StopAtEnd", cbStopAtEnd.Checked.ToString());
                mc.UpdateTabModuleSetting(this.TabModuleId, "PlayRtl", cbPlayRtl.Checked.ToString());
                // Delay and AnimationTime are stored as typed, including empty text; unlike width
                // and height they get no default on save.
                mc.UpdateTabModuleSetting(this.TabModuleId, "Delay", txtDelay.Text);
                mc.UpdateTabModuleSetting(this.TabModuleId, "AnimationTime", txtAnimationTime.Text);
                // These two keys carry a prefix; EnablejQuery and BindOtherSettings read them
                // under the same names.
                mc.UpdateTabModuleSetting(this.TabModuleId, "CalneDor_AnythingSlider_EnablejQuery", chkEnablejQuery.Checked.ToString());
                mc.UpdateTabModuleSetting(this.TabModuleId, "CalneDor_AnythingSlider_EnableVideo", chkEnableVideo.Checked.ToString());
                // NavigateURL() with no arguments leads back to the current page's default view.
                Response.Redirect(Globals.NavigateURL());
            }
            catch (Exception exc)
            {
                Exceptions.ProcessModuleLoadException(this, exc);
            }
        }
        /// <summary>
        /// Leaves without writing anything, so edits made on this page are dropped.
        /// </summary>
        protected void lbtnCancelManageSetting_Click(object sender, System.EventArgs e)
        {
            Response.Redirect(Globals.NavigateURL());
        }
        protected void lbtnActive_Click(object sender, EventArgs e)
        {
            // The serial is trimmed before it is handed to Validation, together with the module
            // name and the file path shared with LoadValidation.
            vliControl.SaveCodeToFile(txtSerialNumber.Text.Trim(), true, ModuleConfiguration.ModuleName, path);
            LoadValidation(); //再次加载以确认的状态
        }
        #endregion

        #region Methods

        /// <summary>
        /// Each full folder path is cut to its last segment. For example,
        /// C:\site\DesktopModules\AnythingSlider\Themes\default gives "\default" after the first
        /// Substring and "default" after the second. The array is rewritten in place and bound, so
        /// each item's text and value are that name. Only folders are listed, so plain files in
        /// Themes, such as uploaded zip archives, never appear as themes.
        /// </summary>
        private void BindSkins()
        {            
            String[] directories = Directory.GetDirectories(HttpContext.Current.Server.MapPath("~/DesktopModules/AnythingSlider/Themes"));
            for (int i = 0; i < directories.Length; i++)
            {
                String themeFolder = directories[i];
                // A path with no separator is left unchanged.
                if (themeFolder.IndexOf(Path.DirectorySeparatorChar) != -1)
                {
                    themeFolder = themeFolder.Substring(themeFolder.LastIndexOf(Path.DirectorySeparatorChar));
                    themeFolder = themeFolder.Substring(1);
                    directories[i] = themeFolder;
                }
            }
            drpPredefinedClass.DataSource = directories;
            drpPredefinedClass.DataBind();       
        }

        /// <summary>
        /// Each setting falls back to a fixed default when it is missing: 900 by 200, horizontal
        /// mode, theme "default", one slide shown, a 5000 ms delay and 2000 ms animation time.
        /// Navigation, arrows, start/stop and autoplay are on by default, and the other switches
        /// are off. Width, height and mode also fall back on an empty string; the other settings
        /// fall back only on null.
        /// </summary>
        private void BindOtherSettings()
        {                   
            ////width
            if(Settings["Width"] != null && Settings["Width"].ToString()!="")
            {
                txtWidth.Text = (string)Settings["Width"];
            }
            else
            {
                txtWidth.Text = "900";
            }
            //height
            if(Settings["Height"] != null && Settings["Height"].ToString() !="")
            {
                txtHeight.Text = (string)Settings["Height"];
            }
            else
            {
                txtHeight.Text = "200";
            }
            //mode
            if(Settings["Mode"] != null && Settings["Mode"].ToString() !="")
            {
                // The stored value must match one of the list's values; otherwise setting
                // SelectedValue throws, and the catch in Page_Load handles it.
                RadioButtonListMode.SelectedValue = (string)Settings["Mode"];
            }
            else
            {
                RadioButtonListMode.SelectedValue = "horizontal";
            }
            //expand
            if (Settings["Expand"] != null)
            {
                // Convert.ToBoolean accepts "True" or "False" in any case; any other text throws
                // FormatException.
                cbExpand.Checked = Convert.ToBoolean(Settings["Expand"]);
            }
            else
            {
                cbExpand.Checked = false;
            }
            //resizecontents
            if (Settings["ResizeContents"] != null)
            {
                cbResizeContents.Checked = Convert.ToBoolean(Settings["ResizeContents"]);
            }
            else
            {
                cbResizeContents.Checked = false;
            }
            //Theme          
            if (Settings["Theme"]!=null)
            {
                // For a stored theme whose folder is gone, FindByValue returns null and IndexOf
                // gives -1. The drop-down then falls back to its first item.
                drpPredefinedClass.SelectedIndex = drpPredefinedClass.Items.IndexOf(drpPredefinedClass.Items.FindByValue((string)Settings["Theme"]));
            }
            else
            {
                drpPredefinedClass.SelectedIndex = drpPredefinedClass.Items.IndexOf(drpPredefinedClass.Items.FindByValue("default"));
            }

            if (Settings["ShowMultiple"] != null)
            {
                drpShowMultiple.SelectedIndex = drpShowMultiple.Items.IndexOf(drpShowMultiple.Items.FindByValue((string)Settings["ShowMultiple"]));
            }
            else
            {
                drpShowMultiple.SelectedIndex = drpShowMultiple.Items.IndexOf(drpShowMultiple.Items.FindByValue("1"));
            }
            //Show Preview Image.
            string path = HttpContext.Current.Server.MapPath("~/DesktopModules/AnythingSlider/Themes/" + drpPredefinedClass.SelectedItem.Text + "/preview.jpg");
            // The local path here hides the class's Validation.txt path field; it points to the
            // selected theme's preview image, which is shown only when the file exists.
            if (File.Exists(path))
            { 
                imgShowPreview.Visible = true;
                imgShowPreview.ImageUrl = ResolveUrl("Themes/" + drpPredefinedClass.SelectedItem.Text + "/preview.jpg");
            }
            else
            {
                imgShowPreview.Visible = false;
            }
            //BuildNavigation
            if (Settings["BuildNavigation"] != null)
            {
                cbBuildNavigation.Checked = Convert.ToBoolean(Settings["BuildNavigation"]);
            }
            else
            {
                cbBuildNavigation.Checked = true;
            }
            //BuildArrows
            if (Settings["BuildArrows"] != null)
            {
                cbBuildArrows.Checked = Convert.ToBoolean(Settings["BuildArrows"]);
            }
            else
            {
                cbBuildArrows.Checked = true;
            }
            //BuildStartStop
            if (Settings["BuildStartStop"] != null)
            {
                cbBuildStartStop.Checked = Convert.ToBoolean(Settings["BuildStartStop"]);
            }
            else
            {
                cbBuildStartStop.Checked = true;
            }
            //PlayRtl
            if (Settings["PlayRtl"] != null)
            {
                cbPlayRtl.Checked = Convert.ToBoolean(Settings["PlayRtl"]);
            }
            else
            {
                cbPlayRtl.Checked = false;
            }
            //ToggleArrows (Hides arrows until hovering over AnythingSlider).
            if (Settings["ToggleArrows"] != null)
            {
                cbToggleArrows.Checked = Convert.ToBoolean(Settings["ToggleArrows"]);
            }
            else
            {
                cbToggleArrows.Checked = false;
            }
            //ToggleControls (Hides navigation and start/stop controls until hovering over slider).
            if (Settings["ToggleControls"] != null)
            {
                cbToggleControls.Checked = Convert.ToBoolean(Settings["ToggleControls"]);
            }
            else
            {
                cbToggleControls.Checked = false;
            }
            //animation
            if (Settings["Animation"] != null)
            {
                // A stored animation must still be one of the drop-down's values, because setting
                // SelectedValue to any other value throws.
                drpAnimation.SelectedValue = (string)Settings["Animation"];
            }
            else
            {
                drpAnimation.SelectedValue = "0";
            }            
            //AutoPlay
            if (Settings["AutoPlay"] != null)
            {
                cbAutoPlay.Checked = Convert.ToBoolean(Settings["AutoPlay"]);
            }
            else
            {
                cbAutoPlay.Checked = true;
            }
            //PauseOnHover
            if (Settings["PauseOnHover"] != null)
            {
                cbPauseOnHover.Checked = Convert.ToBoolean(Settings["PauseOnHover"]);
            }
            else
            {
                cbPauseOnHover.Checked = false;
            }
            //Delay
            if (Settings["Delay"] != null)
            {
                txtDelay.Text = (string)Settings["Delay"];
            }
            else
            {
                txtDelay.Text = "5000";
            }     
            //BuildStartStop
            if (Settings["BuildStartStop"] != null)
            {
                cbBuildStartStop.Checked = Convert.ToBoolean(Settings["BuildStartStop"]);
            }
            else
            {
                cbBuildStartStop.Checked = true;
            }
            //animationTime
            if (Settings["AnimationTime"] != null)
            {
                txtAnimationTime.Text = (string)Settings["AnimationTime"];
            }
            else
            {
                txtAnimationTime.Text = "2000";
            }
            //StartText
            if (Settings["StartText"] != null)
            {
                txtStartText.Text = (string)Settings["StartText"];
            }
            else
            {
                // Without a stored caption, the text comes from this control's resource file for
                // the current language.
                txtStartText.Text = Localization.GetString("StartText", this.LocalResourceFile);
            }
            //StopText
            if (Settings["StopText"] != null)
            {
                txtStopText.Text = (string)Settings["StopText"];
            }
            else
            {
                txtStopText.Text = Localization.GetString("StopText", this.LocalResourceFile);
            }
            //Enable lightbox & Video.
            if (Settings["CalneDor_AnythingSlider_EnableVideo"] != null)
            {
                chkEnableVideo.Checked = Convert.ToBoolean(Settings["CalneDor_AnythingSlider_EnableVideo"].ToString());
            }
            else
            {
                chkEnableVideo.Checked = false;
            }
            // Links to this module's "Upload" control on the same page; the mid parameter tells
            // the portal which module's control to load.
            hyUpload.NavigateUrl = Globals.NavigateURL(this.TabId, "Upload", "mid=" + ModuleId);
        }
        /// <summary>
        /// Shows whether the module loads its own jQuery.
        /// </summary>
        private void EnablejQuery()
        {
            // Unlike the switches in BindOtherSettings, an empty stored value is treated like a
            // missing one and leaves the box unchecked.
            if (Settings["CalneDor_AnythingSlider_EnablejQuery"] != null && Settings["CalneDor_AnythingSlider_EnablejQuery"].ToString() != "")
            {
                chkEnablejQuery.Checked = Convert.ToBoolean(Settings["CalneDor_AnythingSlider_EnablejQuery"].ToString());
            }
            else
            {
                chkEnablejQuery.Checked = false;
            }
        }
        /// <summary>
        ///  License's Validation 
        /// </summary>
        private void LoadValidation()
        {
            // The code comes from Validation for this module's name and is displayed as returned.
            lblMachineCodeShow.Text = vliControl.GetStandardCode(ModuleConfiguration.ModuleName);        
            string ExpireNoteMess = Localization.GetString("lblExpireNote", this.LocalResourceFile);
            // The returned number selects the message: -1 and -2 pick fixed resource texts, and
            // any other value replaces [day] in the lblExpireNote resource text.
            int theDayExpire = vliControl.TheDayExpire(path);
            if (theDayExpire == -1)
            {
                lblExpireNote.Text = Localization.GetString("OverDue", this.LocalResourceFile);
            }
            else if (theDayExpire == -2)
            {
                lblExpireNote.Text = Localization.GetString("HasActived", this.LocalResourceFile);
                // Only in this state is the serial read back from the file into the text box.
                txtSerialNumber.Text = vliControl.GetContent(path);
            }
            else
            {
                // For example, 12 yields <span style="color:red">12</span> inside the resource
                // text; a Label writes its text without encoding, so the span renders as markup.
                lblExpireNote.Text = ExpireNoteMess.Replace("[day]", "<span style=\"color:red\">" + theDayExpire.ToString() + "</span>");
            }
        }

        #endregion
    }

    /// <summary>
    /// Plain holder of one slider item's fields, with a parameterless constructor so it can be
    /// created empty and filled through its properties.
    /// </summary>
    public class AnythingSliderInfo
    {
        #region Constructors

        public AnythingSliderInfo()
        {
        }

        #endregion

        #region Properties

        public int ModuleId { get; set; }
        public int ItemId { get; set; }
        public string Title { get; set; }
        public string TextHtml { get; set; }
        public int Order { get; set; }
        #endregion
    }
}
