<%@ Page Title="Reset Password" Language="C#" MasterPageFile="~/DaltaVia/BootstrapMaster.Master" AutoEventWireup="true" CodeBehind="ResetPassword.aspx.cs" Inherits="DaltaVia.contentPages.ResetPassword" %>
<asp:Content ContentPlaceHolderID="ContentBody" runat="server">
    <h1>Reset Password</h1>
    <p>Passwords must be at least 8 characters long and contain an upper-case letter, a digit and one of ! @ # $ % ^ &amp; * ( ) _</p>
    <p><asp:Label ID="lblEmailAddress" runat="server" Text="E-mail address:" /> <asp:Label ID="lblEmail" runat="server" /></p>
    <p>
        <asp:Label ID="lblPasswordOne" runat="server" AssociatedControlID="txtPasswordOne" Text="New password" />
        <asp:TextBox ID="txtPasswordOne" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="NewPasswordValidator" runat="server" ControlToValidate="txtPasswordOne" ErrorMessage="Enter a new password" Text="*" />
    </p>
    <p>
        <asp:Label ID="lblPasswordTwo" runat="server" AssociatedControlID="txtPasswordTwo" Text="Verify password" />
        <asp:TextBox ID="txtPasswordTwo" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="verifyPasswordFieldValidator" runat="server" ControlToValidate="txtPasswordTwo" ErrorMessage="Verify the new password" Text="*" />
        <asp:CompareValidator ID="comparePasswords" runat="server" ControlToValidate="txtPasswordTwo" ControlToCompare="txtPasswordOne" ErrorMessage="Passwords do not match" />
    </p>
    <p><asp:Label ID="WarningLabel" runat="server" ForeColor="Red" Visible="false" /></p>
    <input type="hidden" name="ReturnUrl" value="<%= ResolveUrl("~/contentpages/Member/Member.aspx") %>" />
    <p><asp:Button ID="btnSubmit" runat="server" Text="Reset Password" OnClick="btnSubmit_Click" /></p>
</asp:Content>
