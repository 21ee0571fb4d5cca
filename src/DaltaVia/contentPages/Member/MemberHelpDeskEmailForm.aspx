<%@ Page Title="Help Desk Request" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="MemberHelpDeskEmailForm.aspx.cs" Inherits="DaltaVia.contentPages.Member.MemberHelpDeskEmailForm" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <p>Send a request to the Help Desk. Leave the contact fields empty to be contacted yourself.</p>
    <table class="form">
        <tr><td>Date:</td><td><asp:Label ID="emaildate" runat="server" /></td></tr>
        <tr><td>Utility:</td><td><asp:Label ID="utility" runat="server" /></td></tr>
        <tr><td>Name:</td><td><asp:Label ID="profileName" runat="server" /></td>
            <td>Contact name:</td><td><asp:TextBox ID="AltContactName" runat="server" MaxLength="100" /></td></tr>
        <tr><td>Phone:</td><td><asp:Label ID="profilePhone" runat="server" /></td>
            <td>Contact phone:</td><td><asp:TextBox ID="AltContactPhone" runat="server" MaxLength="20" /></td></tr>
        <tr><td>E-mail:</td><td><asp:Label ID="profileEmail" runat="server" /></td>
            <td>Contact e-mail:</td><td><asp:TextBox ID="AltContactEmail" runat="server" MaxLength="100" /></td></tr>
    </table>
    <p>Description of the problem:<br /><asp:TextBox ID="ProblemDescription" runat="server" TextMode="MultiLine" Rows="8" Columns="80" /></p>
    <asp:Button ID="submit" runat="server" Text="Submit" OnClick="SubmitButton" />
</asp:Content>
