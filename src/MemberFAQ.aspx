<%@ Page Title="Frequently Asked Questions" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="MemberFAQ.aspx.cs" Inherits="contentPages_Member_MemberFAQ" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Image ID="HeaderImage" runat="server" ImageUrl="~/Images/FAQ.gif" AlternateText="Frequently Asked Questions" />
    <asp:Repeater ID="FAQRepeater" runat="server" />
    <ajaxToolkit:Accordion ID="FAQAccordion" runat="server" HeaderCssClass="accordionHeader" ContentCssClass="accordionContent" SelectedIndex="-1" RequireOpenedPane="false" />
</asp:Content>
