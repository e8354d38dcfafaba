<%@ Control Language="C#" AutoEventWireup="true" Inherits="CalneDor.AnythingSlider.ItemList" %>
<%@ Import Namespace="DotNetNuke.Common" %>
<p>
    <asp:Label ID="lblAction" runat="server" Text="Action" /> |
    <asp:Label ID="lblTitle" runat="server" Text="Title" /> |
    <asp:Label ID="lblTextHtml" runat="server" Text="Content" />
</p>
<asp:DataList ID="lstContent" runat="server" CellPadding="4" OnItemDataBound="lstContent_ItemDataBound">
    <ItemTemplate>
        <asp:HyperLink ID="HyperLink1" runat="server" Text="Edit"
            NavigateUrl='<%# Globals.NavigateURL(TabId, "Edit", "mid=" + ModuleId, "ItemId=" + DataBinder.Eval(Container.DataItem, "ItemId")) %>' /> |
        <asp:Label ID="lblTabName" runat="server" Font-Bold="true" /> |
        <asp:Label ID="lblContent" runat="server" /> |
        <asp:LinkButton ID="lbDelete" runat="server" Text="Delete" OnClick="lbDelete_Click" />
    </ItemTemplate>
</asp:DataList>
<p>
    <asp:LinkButton ID="lbAddNew" runat="server" Text="Add new" OnClick="lbAddNew_Click" />
    <asp:LinkButton ID="lbReturn" runat="server" Text="Return" OnClick="lbReturn_Click" />
</p>
