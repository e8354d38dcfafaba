// Stand-in for the DotNetNuke host: only the types and members that the module calls, doing the
// real work against this site's web.config, its files and its PostgreSQL database.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Compilation;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Entities.Modules.Actions;
using DotNetNuke.Entities.Users;
using DotNetNuke.Framework.Providers;
using DotNetNuke.Security;
using Npgsql;

namespace DotNetNuke.Framework.Providers
{
    public class Provider
    {
        public string Name;
        public NameValueCollection Attributes = new NameValueCollection();
    }

    public class ProviderConfiguration
    {
        public string DefaultProvider;
        public Hashtable Providers = new Hashtable();

        public static ProviderConfiguration GetProviderConfiguration(string providerType)
        {
            return (ProviderConfiguration)ConfigurationManager.GetSection("dotnetnuke/" + providerType);
        }
    }

    /// <summary>Reads a dotnetnuke/* section: its defaultProvider and each provider's attributes.</summary>
    public class ProviderConfigurationHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section)
        {
            var configuration = new ProviderConfiguration { DefaultProvider = section.Attributes["defaultProvider"].Value };
            foreach (XmlNode node in section.SelectNodes("providers/add"))
            {
                var provider = new Provider { Name = node.Attributes["name"].Value };
                foreach (XmlAttribute attribute in node.Attributes)
                    provider.Attributes[attribute.Name] = attribute.Value;
                configuration.Providers[provider.Name] = provider;
            }
            return configuration;
        }
    }
}

namespace DotNetNuke.Framework
{
    public class Reflection
    {
        /// <summary>Creates ObjectNamespace.DefaultProvider, the default provider of that type in web.config.</summary>
        public static object CreateObject(string ObjectProviderType, string ObjectNamespace, string ObjectAssemblyName)
        {
            ProviderConfiguration configuration = ProviderConfiguration.GetProviderConfiguration(ObjectProviderType);
            string typeName = ObjectNamespace + "." + configuration.DefaultProvider;
            if (ObjectAssemblyName != "")
                typeName += ", " + ObjectAssemblyName;
            return Activator.CreateInstance(BuildManager.GetType(typeName, true, true));
        }
    }
}

namespace DotNetNuke.Common.Utilities
{
    public class Config
    {
        /// <summary>The connection string that the default data provider names.</summary>
        public static string GetConnectionString()
        {
            ProviderConfiguration configuration = ProviderConfiguration.GetProviderConfiguration("data");
            var provider = (Provider)configuration.Providers[configuration.DefaultProvider];
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[provider.Attributes["connectionStringName"] ?? ""];
            return setting == null ? "" : setting.ConnectionString;
        }
    }

    public class Null
    {
        public const int NullInteger = -1;

        /// <summary>
        /// Only null or the integer -1 becomes DBNull here; DotNetNuke's Null.GetNull also maps the
        /// null values of other types, such as Null.NullDate.
        /// </summary>
        public static object GetNull(object Field, object DBNull)
        {
            return Field == null || Field.Equals(NullInteger) ? DBNull : Field;
        }
    }

    /// <summary>Fills objects from a reader by matching column names to properties, then closes it.</summary>
    public class CBO
    {
        public static T FillObject<T>(IDataReader dr) where T : new()
        {
            try
            {
                return dr.Read() ? Fill<T>(dr) : default(T);
            }
            finally
            {
                dr.Close();
            }
        }

        public static List<T> FillCollection<T>(IDataReader dr) where T : new()
        {
            var list = new List<T>();
            try
            {
                while (dr.Read())
                    list.Add(Fill<T>(dr));
            }
            finally
            {
                dr.Close();
            }
            return list;
        }

        private static T Fill<T>(IDataReader dr) where T : new()
        {
            var item = new T();
            for (int i = 0; i < dr.FieldCount; i++)
            {
                PropertyInfo property = typeof(T).GetProperty(dr.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property != null && !dr.IsDBNull(i))
                    property.SetValue(item, Convert.ChangeType(dr.GetValue(i), property.PropertyType), null);
            }
            return item;
        }
    }
}

namespace DotNetNuke.Common
{
    public class Globals
    {
        public static string NavigateURL()
        {
            return NavigateURL(Convert.ToInt32(HttpContext.Current.Request.QueryString["tabid"]));
        }

        public static string NavigateURL(int TabID)
        {
            return NavigateURL(TabID, "");
        }

        /// <summary>Default.aspx?tabid=T, then ctl=ControlKey when one is given, then each parameter.</summary>
        public static string NavigateURL(int TabID, string ControlKey, params string[] AdditionalParameters)
        {
            string url = VirtualPathUtility.ToAbsolute("~/Default.aspx") + "?tabid=" + TabID;
            if (ControlKey != "")
                url += "&ctl=" + ControlKey;
            foreach (string parameter in AdditionalParameters)
                url += "&" + parameter;
            return url;
        }
    }
}

namespace DotNetNuke.Services.Localization
{
    public class Localization
    {
        public const string SharedResourceFile = "~/Resources/SharedResources";

        /// <summary>The value of key in ResourceFile.resx (the shared resources when none is given); a key
        /// with no dot is looked up as key.Text.</summary>
        public static string GetString(string name, string ResourceFile = SharedResourceFile)
        {
            if (!name.Contains("."))
                name += ".Text";
            var document = new XmlDocument();
            document.Load(HttpContext.Current.Server.MapPath(ResourceFile + ".resx"));
            foreach (XmlNode data in document.SelectNodes("/root/data"))
                if (data.Attributes["name"].Value == name)
                    return data["value"].InnerText;
            return null;
        }
    }
}

namespace DotNetNuke.Services.Exceptions
{
    public class Exceptions
    {
        /// <summary>Shows the error inside the module that failed, as the host does.</summary>
        public static void ProcessModuleLoadException(Control ctrl, Exception exc)
        {
            ctrl.Controls.Add(new LiteralControl("<div class=\"NormalRed\">Error: module load failed: " + HttpUtility.HtmlEncode(exc.Message) + "</div>"));
        }
    }
}

namespace DotNetNuke.Security
{
    public enum SecurityAccessLevel
    {
        Edit
    }
}

namespace DotNetNuke.Entities.Users
{
    /// <summary>The signed-in user; its roles are the UserRoles setting of web.config.</summary>
    public class UserInfo
    {
        /// <summary>
        /// Roles are the comma-separated UserRoles app setting, the same for every request and with
        /// no trimming; DotNetNuke checks the signed-in user's own roles.
        /// </summary>
        public bool IsInRole(string role)
        {
            return Array.IndexOf((ConfigurationManager.AppSettings["UserRoles"] ?? "").Split(','), role) != -1;
        }
    }
}

namespace DotNetNuke.Entities.Modules.Actions
{
    public class ModuleActionType
    {
        public const string AddContent = "AddContent.Action";
    }

    public class ModuleAction
    {
        public string Title;
        public string Url;
    }

    public class ModuleActionCollection : List<ModuleAction>
    {
        /// <summary>
        /// Only Title and Url are kept. The other arguments, Secure and Visible among them, are
        /// ignored, whereas DotNetNuke stores them and uses Secure and Visible to decide who sees
        /// the action.
        /// </summary>
        public ModuleAction Add(int ID, string Title, string CmdName, string CmdArg, string Icon, string Url, bool UseActionEvent, SecurityAccessLevel Secure, bool Visible, bool NewWindow)
        {
            var action = new ModuleAction { Title = Title, Url = Url };
            Add(action);
            return action;
        }
    }
}

namespace DotNetNuke.Entities.Modules
{
    public interface IActionable
    {
        ModuleActionCollection ModuleActions { get; }
    }

    public class ModuleInfo
    {
        public int ModuleID;
        public int TabID;
        public int TabModuleID;
        public string ModuleName;
    }

    /// <summary>The settings of each module on a tab, kept in the host's TabModuleSettings table.</summary>
    public class ModuleController
    {
        public Hashtable GetTabModuleSettings(int TabModuleId)
        {
            var settings = new Hashtable();
            using (NpgsqlConnection connection = Open())
            using (var command = new NpgsqlCommand("SELECT SettingName, SettingValue FROM TabModuleSettings WHERE TabModuleId = @id", connection))
            {
                command.Parameters.AddWithValue("id", TabModuleId);
                using (NpgsqlDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                        settings[reader.GetString(0)] = reader.GetString(1);
            }
            return settings;
        }

        public void UpdateTabModuleSetting(int TabModuleId, string SettingName, string SettingValue)
        {
            using (NpgsqlConnection connection = Open())
            using (var command = new NpgsqlCommand("INSERT INTO TabModuleSettings (TabModuleId, SettingName, SettingValue) VALUES (@id, @name, @value) "
                + "ON CONFLICT (TabModuleId, SettingName) DO UPDATE SET SettingValue = EXCLUDED.SettingValue", connection))
            {
                command.Parameters.AddWithValue("id", TabModuleId);
                command.Parameters.AddWithValue("name", SettingName);
                command.Parameters.AddWithValue("value", SettingValue);
                command.ExecuteNonQuery();
            }
        }

        private static NpgsqlConnection Open()
        {
            var connection = new NpgsqlConnection(Config.GetConnectionString());
            connection.Open();
            return connection;
        }
    }

    /// <summary>A module control; the page sets its ModuleConfiguration before it loads.</summary>
    public class PortalModuleBase : UserControl
    {
        private Hashtable settings;
        private int nextActionId;

        public ModuleInfo ModuleConfiguration { get; set; }
        public int ModuleId { get { return ModuleConfiguration.ModuleID; } }
        public int TabId { get { return ModuleConfiguration.TabID; } }
        public int TabModuleId { get { return ModuleConfiguration.TabModuleID; } }
        public string ModulePath { get { return TemplateSourceDirectory + "/"; } }
        public string LocalResourceFile { get { return TemplateSourceDirectory + "/App_LocalResources/" + Path.GetFileName(AppRelativeVirtualPath); } }
        /// <summary>
        /// A new, empty UserInfo on each call; DotNetNuke returns the current user's record.
        /// </summary>
        public UserInfo UserInfo { get { return new UserInfo(); } }

        public Hashtable Settings
        {
            get { return settings ?? (settings = new ModuleController().GetTabModuleSettings(TabModuleId)); }
        }

        public int GetNextActionID()
        {
            return ++nextActionId;
        }
    }

    public class ModuleSettingsBase : PortalModuleBase
    {
        public virtual void LoadSettings()
        {
        }

        public virtual void UpdateSettings()
        {
        }
    }
}

namespace DotNetNuke.UI.UserControls
{
    /// <summary>The rich text editor: here a multi-line text box (controls/TextEditor.ascx). As the
    /// host's editor, it hands out the HTML encoded and takes it back encoded.</summary>
    public class TextEditor : UserControl
    {
        protected TextBox txtDesktopHTML;

        public string Text
        {
            get { return HttpUtility.HtmlEncode(txtDesktopHTML.Text); }
            set { txtDesktopHTML.Text = HttpUtility.HtmlDecode(value); }
        }
    }
}
