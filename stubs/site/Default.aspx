<%@ Page Language="C#" AutoEventWireup="true" Inherits="DotNetNuke.Framework.DefaultPage" ValidateRequest="false" %>
<%-- Stand-in for the host's page: see DefaultPage.cs. --%>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Site</title>
    <script type="text/javascript" src="Resources/Shared/Scripts/jquery/jquery.min.js"></script>
    <style type="text/css">.actions a { margin-right: 1em; }</style>
    <asp:PlaceHolder ID="CSS" runat="server" />
</head>
<body>
    <form id="Form" runat="server" enctype="multipart/form-data">
        <div class="actions"><asp:PlaceHolder ID="Actions" runat="server" /></div>
        <asp:PlaceHolder ID="ContentPane" runat="server" />
    </form>
</body>
</html>
