<%@ Control Language="C#" AutoEventWireup="true" Inherits="CalneDor.AnythingSlider.Settings" %>
<p>This module keeps its settings under Manage settings.</p>
