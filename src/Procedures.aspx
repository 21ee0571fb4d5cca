<%@ Page Title="Procedures" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="Procedures.aspx.cs" Inherits="contentPages_Member_Procedures" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Image ID="imgmMemberNew2LANSARA" runat="server" ImageUrl="~/Images/mMemberNew2LANSARA.gif" AlternateText="Procedures" />
    <p>The procedures our operators follow for your utility's calls, alarms and outages are kept in one document, updated as your instructions change.</p>
    <p><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="https://portal.example/uploads/Procedures/MemberProcedures.pdf">Member procedures</asp:HyperLink>
        <asp:Image ID="Image2" runat="server" ImageUrl="~/Images/pdf.gif" AlternateText="PDF" /></p>
</asp:Content>
