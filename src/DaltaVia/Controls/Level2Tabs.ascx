<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Level2Tabs.ascx.cs" Inherits="DaltaVia.Controls.Level2Tabs" %>
<asp:SiteMapDataSource ID="SiteMapDataSource" runat="server" ShowStartingNode="false" />
<asp:ListView ID="MenuListView" runat="server" DataSourceID="SiteMapDataSource" OnItemDataBound="GenerateMenu" EnableViewState="false">
    <LayoutTemplate><ul class="nav nav-tabs"><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></ul></LayoutTemplate>
    <ItemTemplate></ItemTemplate>
</asp:ListView>
<asp:Literal ID="SubMenu" runat="server" />
