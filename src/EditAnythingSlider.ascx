<%@ Control Language="C#" AutoEventWireup="true" Inherits="CalneDor.AnythingSlider.EditAnythingSlider" %>
<%@ Register TagPrefix="dnn" TagName="TextEditor" Src="~/controls/TextEditor.ascx" %>
<table cellspacing="0" cellpadding="4" border="0">
    <tr>
        <td><asp:Label ID="lblTitle" runat="server" Text="Title" AssociatedControlID="txtTitle" /></td>
        <td>
            <asp:TextBox ID="txtTitle" runat="server" Columns="50" MaxLength="200" />
            <asp:RequiredFieldValidator ID="rfvTitle" runat="server" ControlToValidate="txtTitle" Display="Dynamic" ErrorMessage="The title is required." />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblContent" runat="server" Text="Content" /></td>
        <td><dnn:TextEditor ID="rtxtContent" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblOrder" runat="server" Text="Order" AssociatedControlID="txtOrder" /></td>
        <td><asp:TextBox ID="txtOrder" runat="server" Columns="5" /></td>
    </tr>
</table>
<p>
    <asp:LinkButton ID="lbUpdate" runat="server" Text="Update" OnClick="lbUpdate_Click" />
    <asp:LinkButton ID="lbCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="lbCancel_Click" />
    <asp:LinkButton ID="lbDelete" runat="server" Text="Delete" CausesValidation="false" OnClick="lbDelete_Click" />
</p>
