// Stand-in for the host's page (Default.aspx): each tab holds one module, whose id is the tab's id
// unless mid names another. The page loads the control that the module's manifest registers for
// ctl (none = the view), shows an IActionable control's actions as links, and hosts a
// ModuleSettingsBase as the module-settings page does: LoadSettings on first load, UpdateSettings
// on the Update link.
using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Entities.Modules.Actions;

namespace DotNetNuke.Framework
{
    public class DefaultPage : Page
    {
        protected PlaceHolder Actions;
        protected PlaceHolder ContentPane;
        private ModuleSettingsBase settingsControl;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            int tabId = Convert.ToInt32(Request.QueryString["tabid"] ?? "1");
            int moduleId = Convert.ToInt32(Request.QueryString["mid"] ?? tabId.ToString());
            string controlKey = Request.QueryString["ctl"] ?? "";
            foreach (string manifest in Directory.GetFiles(Server.MapPath("~/DesktopModules"), "*.dnn", SearchOption.AllDirectories))
            {
                var document = new XmlDocument();
                document.Load(manifest);
                foreach (XmlNode moduleControl in document.SelectNodes("//moduleControl"))
                {
                    if (moduleControl["controlKey"].InnerText != controlKey)
                        continue;
                    var module = (PortalModuleBase)LoadControl("~/" + moduleControl["controlSrc"].InnerText);
                    module.ID = "ctr" + moduleId;
                    module.ModuleConfiguration = new ModuleInfo { ModuleID = moduleId, TabID = tabId, TabModuleID = moduleId, ModuleName = document.SelectSingleNode("//moduleName").InnerText };
                    ContentPane.Controls.Add(module);
                    var actionable = module as IActionable;
                    if (actionable != null)
                        foreach (ModuleAction action in actionable.ModuleActions)
                            Actions.Controls.Add(new HyperLink { Text = action.Title, NavigateUrl = action.Url });
                    settingsControl = module as ModuleSettingsBase;
                    if (settingsControl != null)
                    {
                        var update = new LinkButton { ID = "cmdUpdate", Text = "Update" };
                        update.Click += delegate { settingsControl.UpdateSettings(); };
                        Actions.Controls.Add(update);
                    }
                    return;
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (settingsControl != null && !IsPostBack)
                settingsControl.LoadSettings();
        }
    }
}
