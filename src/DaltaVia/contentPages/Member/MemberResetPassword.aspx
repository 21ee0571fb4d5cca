<%@ Page Title="Change Password" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="MemberResetPassword.aspx.cs" Inherits="DaltaVia.contentPages.Member.ContentPagesResetMemberPassword" %>
<asp:Content ContentPlaceHolderID="ContentBody" runat="server">
    <asp:ValidationSummary ID="Validationsummary1" runat="server" />
    <p>Passwords must be at least 8 characters long and contain an upper-case letter, a digit and one of ! @ # $ % ^ &amp; * ( ) _</p>
    <table>
        <tr><td>E-mail address</td><td>
            <asp:TextBox ID="EmailAddressTextBox" runat="server" MaxLength="100" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="EmailAddressTextBox" ErrorMessage="E-mail address is required" Text="*" />
            <asp:RegularExpressionValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="EmailAddressTextBox" ErrorMessage="Enter a valid e-mail address" Text="*"
                ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" />
        </td></tr>
        <tr><td>Old password</td><td>
            <asp:TextBox ID="PasswordTextBox" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="Requiredfieldvalidator4" runat="server" ControlToValidate="PasswordTextBox" ErrorMessage="Old password is required" Text="*" />
        </td></tr>
        <tr><td>New password</td><td>
            <asp:TextBox ID="PasswordNew1TextBox" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="rvPasswordValidator" runat="server" ControlToValidate="PasswordNew1TextBox" ErrorMessage="New password is required" Text="*" />
        </td></tr>
        <tr><td>Verify new password</td><td>
            <asp:TextBox ID="PasswordNew2TextBox" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="Requiredfieldvalidator1" runat="server" ControlToValidate="PasswordNew2TextBox" ErrorMessage="Verify the new password" Text="*" />
        </td></tr>
    </table>
    <p><asp:Button ID="ResetButton" runat="server" Text="Change Password" OnClick="ResetButton_Click" /></p>
    <p><asp:Label ID="MessageLabel" runat="server" ForeColor="Red" /></p>
</asp:Content>
