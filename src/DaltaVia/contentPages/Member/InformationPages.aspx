<%@ Page Title="Information Pages" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="InformationPages.aspx.cs" Inherits="DaltaVia.contentPages.Member.InformationPages" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Repeater runat="server" DataSourceID="InformationTopPagesListSource">
        <ItemTemplate>
            <%# SetHeeder(Convert.ToString(Eval("TabText")), Convert.ToString(Eval("SubPage"))) %>
            <div class="rtfPage"><%# GetConvertRtfToHtml(Convert.ToString(Eval("RtfText"))) %></div>
        </ItemTemplate>
    </asp:Repeater>
    <asp:SqlDataSource ID="InformationTopPagesListSource" runat="server" ConnectionString="<%$ ConnectionStrings:LANSARALinkSQL %>" />
</asp:Content>
