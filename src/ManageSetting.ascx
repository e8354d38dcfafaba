<%@ Control Language="C#" AutoEventWireup="true" Inherits="CalneDor.AnythingSlider.ManageSetting" %>
<table id="tdValidation" runat="server" cellpadding="4">
    <tr><td>Machine code</td><td><asp:Label ID="lblMachineCodeShow" runat="server" /></td></tr>
    <tr><td>Licence</td><td><asp:Label ID="lblExpireNote" runat="server" /></td></tr>
    <tr>
        <td>Serial number</td>
        <td>
            <asp:TextBox ID="txtSerialNumber" runat="server" Columns="40" />
            <asp:LinkButton ID="lbtnActive" runat="server" Text="Activate" CausesValidation="false" OnClick="lbtnActive_Click" />
        </td>
    </tr>
</table>
<table cellpadding="4">
    <tr>
        <td>Width</td>
        <td>
            <asp:TextBox ID="txtWidth" runat="server" Columns="6" />
            <asp:RegularExpressionValidator ID="rEvWidth" runat="server" ControlToValidate="txtWidth" ValidationExpression="\d+(px)?" Display="Dynamic" ErrorMessage="A number of pixels, such as 600 or 600px." />
        </td>
    </tr>
    <tr>
        <td>Height</td>
        <td>
            <asp:TextBox ID="txtHeight" runat="server" Columns="6" />
            <asp:RegularExpressionValidator ID="rEvHeight" runat="server" ControlToValidate="txtHeight" ValidationExpression="\d+(px)?" Display="Dynamic" ErrorMessage="A number of pixels, such as 400 or 400px." />
        </td>
    </tr>
    <tr>
        <td>Mode</td>
        <td>
            <asp:RadioButtonList ID="RadioButtonListMode" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                <asp:ListItem Value="horizontal">Horizontal</asp:ListItem>
                <asp:ListItem Value="vertical">Vertical</asp:ListItem>
                <asp:ListItem Value="fade">Fade</asp:ListItem>
            </asp:RadioButtonList>
        </td>
    </tr>
    <tr>
        <td>Theme</td>
        <td>
            <asp:DropDownList ID="drpPredefinedClass" runat="server" AutoPostBack="true" OnSelectedIndexChanged="drpPredefinedClass_SelectedIndexChanged" />
            <asp:HyperLink ID="hyUpload" runat="server" Text="Upload a theme" /><br />
            <asp:Image ID="imgShowPreview" runat="server" AlternateText="Preview" Visible="false" />
        </td>
    </tr>
    <tr>
        <td>Slides shown at once</td>
        <td>
            <asp:DropDownList ID="drpShowMultiple" runat="server">
                <asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem>
            </asp:DropDownList>
        </td>
    </tr>
    <tr><td>Expand</td><td><asp:CheckBox ID="cbExpand" runat="server" /></td></tr>
    <tr><td>Resize contents</td><td><asp:CheckBox ID="cbResizeContents" runat="server" /></td></tr>
    <tr><td>Build navigation</td><td><asp:CheckBox ID="cbBuildNavigation" runat="server" /></td></tr>
    <tr><td>Build arrows</td><td><asp:CheckBox ID="cbBuildArrows" runat="server" /></td></tr>
    <tr><td>Build start/stop</td><td><asp:CheckBox ID="cbBuildStartStop" runat="server" /></td></tr>
    <tr><td>Toggle arrows</td><td><asp:CheckBox ID="cbToggleArrows" runat="server" /></td></tr>
    <tr><td>Toggle controls</td><td><asp:CheckBox ID="cbToggleControls" runat="server" /></td></tr>
    <tr><td>Play right to left</td><td><asp:CheckBox ID="cbPlayRtl" runat="server" /></td></tr>
    <tr><td>Auto play</td><td><asp:CheckBox ID="cbAutoPlay" runat="server" /></td></tr>
    <tr><td>Pause on hover</td><td><asp:CheckBox ID="cbPauseOnHover" runat="server" /></td></tr>
    <tr><td>Stop at end</td><td><asp:CheckBox ID="cbStopAtEnd" runat="server" /></td></tr>
    <tr><td>Delay</td><td><asp:TextBox ID="txtDelay" runat="server" Columns="6" /> ms</td></tr>
    <tr>
        <td>Animation</td>
        <td>
            <asp:DropDownList ID="drpAnimation" runat="server">
                <asp:ListItem Value="0">easeInOutQuad</asp:ListItem>
                <asp:ListItem Value="1">easeInOutCubic</asp:ListItem>
                <asp:ListItem Value="2">easeInOutQuart</asp:ListItem>
                <asp:ListItem Value="3">easeInOutQuint</asp:ListItem>
                <asp:ListItem Value="4">easeInOutSine</asp:ListItem>
                <asp:ListItem Value="5">easeInOutExpo</asp:ListItem>
                <asp:ListItem Value="6">easeInOutCirc</asp:ListItem>
                <asp:ListItem Value="7">easeInOutElastic</asp:ListItem>
                <asp:ListItem Value="8">easeInOutBack</asp:ListItem>
                <asp:ListItem Value="9">easeInOutBounce</asp:ListItem>
            </asp:DropDownList>
        </td>
    </tr>
    <tr><td>Animation time</td><td><asp:TextBox ID="txtAnimationTime" runat="server" Columns="6" /> ms</td></tr>
    <tr><td>Start text</td><td><asp:TextBox ID="txtStartText" runat="server" /></td></tr>
    <tr><td>Stop text</td><td><asp:TextBox ID="txtStopText" runat="server" /></td></tr>
    <tr><td>Enable video</td><td><asp:CheckBox ID="chkEnableVideo" runat="server" /></td></tr>
    <tr><td>Load jQuery</td><td><asp:CheckBox ID="chkEnablejQuery" runat="server" /></td></tr>
</table>
<p>
    <asp:LinkButton ID="lbtnUpdateManageSetting" runat="server" Text="Update" OnClick="lbtnUpdateManageSetting_Click" />
    <asp:LinkButton ID="lbtnCancelManageSetting" runat="server" Text="Cancel" CausesValidation="false" OnClick="lbtnCancelManageSetting_Click" />
</p>
