<%@ Page Title="CRCLink Terminal Access" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="CRCLinkTerminalAccess.aspx.cs" Inherits="DaltaVia.contentPages.Member.CRCLinkTerminalAccess" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Image ID="imgmCRCLink" runat="server" ImageUrl="~/Images/mCRCLink.gif" AlternateText="CRCLink" />
    <asp:Image ID="imgCRCLinkLogo2" runat="server" ImageUrl="~/Images/CRCLinkLogo2.gif" AlternateText="CRCLink" />
    <p>Answers to common questions about reaching the CRC terminal services.</p>
    <asp:Repeater ID="FAQRepeater" runat="server" />
    <ajaxToolkit:Accordion ID="FAQAccordion" runat="server" HeaderCssClass="accordionHeader" ContentCssClass="accordionContent" SelectedIndex="-1" RequireOpenedPane="false" />
</asp:Content>
