<%@ Control Language="C#" AutoEventWireup="true" Inherits="CalneDor.AnythingSlider.UploadSkin" %>
<p>
    <asp:Label ID="lblCaption" runat="server" Text="Theme (a zip file named after the theme):" AssociatedControlID="fuUpload" />
    <asp:FileUpload ID="fuUpload" runat="server" />
    <asp:LinkButton ID="lbUpload" runat="server" Text="Upload" OnClick="lbUpload_Click" />
</p>
<p><asp:Label ID="lblMessage" runat="server" ForeColor="Red" /></p>
<p>
    <asp:HyperLink ID="hyReturn" runat="server">
        <asp:Image ID="imgReturn" runat="server" AlternateText="" />
        <asp:Label ID="lbCancel" runat="server" Text="Return" />
    </asp:HyperLink>
</p>
