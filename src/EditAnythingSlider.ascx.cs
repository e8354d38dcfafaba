/*
 * Edit page for one slider item: the ItemId query-string value decides between editing an existing
 * row and creating a new one. That choice drives which fields are filled on first load, whether
 * Delete is shown, and whether saving calls UpdateItem or AddItem. Every button ends by
 * redirecting to the module's List control.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using DotNetNuke;
using DotNetNuke.Common;
using DotNetNuke.Security;
using DotNetNuke.Services.Exceptions;
using DotNetNuke.Services.Localization;
using System.Web.UI.HtmlControls;
using DotNetNuke.Entities.Modules;
using DotNetNuke.Common.Utilities;

namespace CalneDor.AnythingSlider
{
	/// <summary>
	///		Module 功能.
	/// </summary>
	public class EditAnythingSlider : PortalModuleBase
	{		
		protected Label lblTitle;
		protected TextBox txtTitle;
		protected RequiredFieldValidator rfvTitle;
		protected Label lblContent;
		protected DotNetNuke.UI.UserControls.TextEditor rtxtContent;
		protected Label lblOrder;
		protected TextBox txtOrder;
		protected LinkButton lbUpdate;
		protected LinkButton lbCancel;
		protected LinkButton lbDelete;

		#region 私用變數
		AnythingSliderController ascontr = new AnythingSliderController();
		/// <summary>
		/// Null.NullInteger marks a new item.
		/// </summary>
		private int ItemId = Null.NullInteger;
		#endregion

		protected void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				if(Request.QueryString["ItemId"]!=null)
				{
					// A non-numeric value throws here and is reported through the catch below
					// instead of reaching the database.
					ItemId=Convert.ToInt32(Request.QueryString["ItemId"]);
				}
				// Fields are filled only on the first request, because on postbacks the user's
				// edits must survive and reloading would overwrite them.
				if (!Page.IsPostBack)
				{
					if(ItemId!=Null.NullInteger)
					{
                        AnythingSliderInfo ascinfo = ascontr.GetItem(ItemId, ModuleId);

						txtTitle.Text=ascinfo.Title;
						rtxtContent.Text=ascinfo.TextHtml;
						txtOrder.Text=ascinfo.Order.ToString();
						lbDelete.Visible=true;
						lbDelete.Attributes.Add("onClick", "javascript:return confirm('" + Localization.GetString("DeleteItem") + "');");					
					}
					else
					{
						lbDelete.Visible=false;
					}
				}
			}
			catch(Exception exc)
			{
				Exceptions.ProcessModuleLoadException(this,exc);
			}
		}

		protected void lbUpdate_Click(object sender, System.EventArgs e)
		{
			AnythingSliderInfo ascinfo=new AnythingSliderInfo();
			ascinfo.Title=txtTitle.Text;
            ascinfo.ModuleId = ModuleId;
            ascinfo.ItemId = ItemId;
			try
			{
				// An empty or non-numeric Order, such as "abc", falls back to 0 rather than
				// failing the save.
				ascinfo.Order=Convert.ToInt32(txtOrder.Text);
			}
			catch
			{
				ascinfo.Order=0;
			}
			ascinfo.TextHtml=rtxtContent.Text;

			if(ItemId!=Null.NullInteger)
			{
				ascontr.UpdateItem(ascinfo);
			}
			else
			{
				ascontr.AddItem(ascinfo);
			}
			Response.Redirect(Globals.NavigateURL(TabId,"List",new string[]{"mid="+ModuleId.ToString()}));
		}

		protected void lbCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect(Globals.NavigateURL(TabId,"List",new string[]{"mid="+ModuleId.ToString()}));
		}

		protected void lbDelete_Click(object sender, System.EventArgs e)
		{
			// GetItem is scoped by module while DeleteItem takes only the id, so this lookup keeps
			// the page from deleting an item that belongs to another module.
			if (ascontr.GetItem(ItemId, ModuleId) != null)
			{
				ascontr.DeleteItem(ItemId);
			}
			Response.Redirect(Globals.NavigateURL(TabId,"List",new string[]{"mid="+ModuleId.ToString()}));
		}
	}
}
