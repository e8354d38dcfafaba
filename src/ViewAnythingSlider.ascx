<%@ Control Language="C#" AutoEventWireup="true" Inherits="CalneDor.AnythingSlider.ViewAnythingSlider" %>
<asp:Label ID="lblVerificationMessage" runat="server" Visible="false" CssClass="NormalRed"
    Text="This module has no valid licence: its trial has now started, or it has ended. Enter a serial number under Manage settings." />
<asp:Panel ID="plValidation" runat="server" Visible="false">
    <asp:Panel ID="plAnythingSlider" runat="server" Visible="false">
        <asp:PlaceHolder ID="phjQueryScripts" runat="server" />
        <asp:Literal ID="litHtml" runat="server" />
        <script type="text/javascript">
            jQuery(function ($) {
                $('#slider<%= ModuleId %>').anythingSlider({
                    width: '<%= SettingsWidth %>',
                    height: '<%= SettingsHeight %>',
                    theme: '<%= SettingsTheme %>',
                    mode: '<%= SettingsMode %>',
                    expand: <%= SettingsExpand %>,
                    resizeContents: <%= SettingsResizeContents %>,
                    showMultiple: <%= SettingsShowMultiple %>,
                    easing: '<%= SettingsAnimation %>',
                    buildNavigation: <%= SettingsBuildNavigation %>,
                    buildArrows: <%= SettingsBuildArrows %>,
                    buildStartStop: <%= SettingsBuildStartStop %>,
                    toggleArrows: <%= SettingsToggleArrows %>,
                    toggleControls: <%= SettingsToggleControls %>,
                    styleType: <%= SettingsStyleType %>,
                    autoPlay: <%= SettingsAutoPlay %>,
                    pauseOnHover: <%= SettingsPauseOnHover %>,
                    stopAtEnd: <%= SettingsStopAtEnd %>,
                    playRtl: <%= SettingsPlayRtl %>,
                    delay: <%= SettingsDelay %>,
                    showStartStop: <%= SettingsShowStartStop %>,
                    animationTime: <%= SettingsAnimationTime %>,
                    startText: '<%= SettingsStartText %>',
                    stopText: '<%= SettingsStopText %>'
                });
            });
        </script>
    </asp:Panel>
</asp:Panel>
<asp:Panel ID="pnlTrial" runat="server" Visible="false">
    <asp:Label ID="lblTrial" runat="server" />
</asp:Panel>
