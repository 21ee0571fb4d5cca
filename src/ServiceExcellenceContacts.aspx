<%@ Page Title="Service Excellence Contacts" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="ServiceExcellenceContacts.aspx.cs" Inherits="contentPages_Member_ServiceExcellenceContacts" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Image ID="imgmLANSARAMemSvc2" runat="server" ImageUrl="~/Images/mLANSARAMemSvc2.gif" AlternateText="Service Excellence Contacts" />
    <p>Your Service Excellence team answers questions about call handling, reports and member services.</p>
    <p><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/DaltaVia/contentPages/Member/MemberServiceExcellenceEmailForm.aspx">Send a Service Excellence inquiry</asp:HyperLink>
        <asp:Image ID="Image2" runat="server" ImageUrl="~/Images/email.gif" AlternateText="E-mail" /></p>
</asp:Content>
