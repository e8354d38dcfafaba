/*
 * Management list for the current module's slider items. Data is bound from GetItems on the first
 * request only, and each row is decorated in lstContent_ItemDataBound. Each row's Delete button
 * carries its ItemId in CommandArgument, so lbDelete_Click can remove that item and rebind. Add
 * New opens the Edit control with no ItemId, which that page treats as a new item.
 */
using System;
using System.Data;
using System.Web.UI;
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
	public class ItemList : PortalModuleBase
	{		
		protected Label lblAction;
		protected Label lblTitle;
		protected Label lblTextHtml;
		protected DataList lstContent;
		protected LinkButton lbAddNew;
		protected LinkButton lbReturn;

		AnythingSliderController ascontr = new AnythingSliderController();
		
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				BindData();
			}
		}
		/// <summary>
		/// Bind List Data
		/// </summary>
		private void BindData()
		{
			lstContent.DataSource = ascontr.GetItems(ModuleId);
            lstContent.DataBind();
		}

		protected void lstContent_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			HyperLink myLink=(HyperLink)e.Item.FindControl("HyperLink1");
			// The row's HyperLink1 is shown only to users in the Administrators role.
			if (UserInfo.IsInRole("Administrators"))
				myLink.Visible=true;
			else
				myLink.Visible=false;


            Label lblTabName = (Label)e.Item.FindControl("lblTabName");
			lblTabName.Text = DataBinder.Eval(e.Item.DataItem,"Title").ToString();
			
			Label lblContent = (Label)e.Item.FindControl("lblContent");
			string content=DataBinder.Eval(e.Item.DataItem,"TextHtml").ToString();
			// Previews keep the first 30 characters: a 45-character TextHtml shows characters 0 to
			// 29 followed by "...", while text of 30 characters or fewer is shown whole.
			if (content.Length>30)
				lblContent.Text = content.Substring(0,30)+"...";
			else
				lblContent.Text =content;
				
			LinkButton lbDelete = (LinkButton)e.Item.FindControl("lbDelete");
			lbDelete.Attributes.Add("onClick", "javascript:return confirm('" + Localization.GetString("DeleteItem") + "');");
			lbDelete.CommandArgument = DataBinder.Eval(e.Item.DataItem,"ItemId").ToString();
		}

		protected void lbAddNew_Click(object sender, System.EventArgs e)
		{
			Response.Redirect(Globals.NavigateURL(TabId,"Edit",new string[]{"mid="+ModuleId.ToString()}));
		}

		protected void lbReturn_Click(object sender, System.EventArgs e)
		{
			Response.Redirect(Globals.NavigateURL(TabId));
		}

		protected void lbDelete_Click(object sender, System.EventArgs e)
		{
			LinkButton lb=(LinkButton)sender;
			int ItemId=Convert.ToInt32(lb.CommandArgument);
			// Same module check as the edit page: only an item found under this ModuleId is
			// deleted, and then the list is rebound to drop it.
			if (ascontr.GetItem(ItemId, ModuleId) != null)
			{
				ascontr.DeleteItem(ItemId);
			}
			BindData();
		}
	}
}
