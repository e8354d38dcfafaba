using System;
using DotNetNuke;
using DotNetNuke.Framework;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Services.Exceptions;

namespace CalneDor.AnythingSlider
{
	/// <summary>
	/// Summary description for Settings.
	/// </summary>
	public class Settings : ModuleSettingsBase
	{
		#region Base Method Implementations
		/// <summary>
		/// LoadSettings loads the settings from the Database and displays them
		/// </summary>
		public override void LoadSettings()
		{
			try
			{
				// No settings are read or stored for this module. Failures go to the DNN module
				// load handler.
				if (!Page.IsPostBack){}
			}
			catch (Exception exc)	//Module failed to load
			{
				Exceptions.ProcessModuleLoadException(this, exc);
			}
		}

		/// <summary>
		/// UpdateSettings saves the modified settings to the Database
		/// </summary>
		public override void UpdateSettings()
		{
			try
			{
				// The controller is created but nothing is saved.
				ModuleController objModules = new ModuleController();
			}
			catch(Exception exc)	//Module failed to load
			{
				Exceptions.ProcessModuleLoadException(this, exc);
			}
		}
		#endregion
}
}
