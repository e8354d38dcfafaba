<%@ Control Language="C#" Inherits="DotNetNuke.UI.UserControls.TextEditor" %>
<%-- Stand-in for the host's rich text editor: a multi-line text box. --%>
<asp:TextBox ID="txtDesktopHTML" runat="server" TextMode="MultiLine" Rows="10" Columns="80" />
