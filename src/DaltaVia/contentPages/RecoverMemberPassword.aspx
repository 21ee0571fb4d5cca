<%@ Page Title="Recover Member Password" Language="C#" MasterPageFile="~/DaltaVia/BootstrapMaster.Master" AutoEventWireup="true" CodeBehind="RecoverMemberPassword.aspx.cs" Inherits="DaltaVia.contentPages.ContentPagesRecoverMemberPassword" %>
<asp:Content ContentPlaceHolderID="ContentBody" runat="server">
    <h1>Recover Member Password</h1>
    <asp:ValidationSummary ID="Validationsummary1" runat="server" />
    <asp:Label ID="lblMessage" runat="server" ForeColor="Red" />
    <p>
        <asp:Label ID="UserNameLabel" runat="server" AssociatedControlID="UserNameTextBox" Text="E-mail address" />
        <asp:TextBox ID="UserNameTextBox" runat="server" MaxLength="100" />
        <asp:RequiredFieldValidator ID="EmailRequired" runat="server" ControlToValidate="UserNameTextBox" ErrorMessage="E-mail address is required" Text="*" />
        <asp:RegularExpressionValidator ID="EmailFormatRequired" runat="server" ControlToValidate="UserNameTextBox" ErrorMessage="Enter a valid e-mail address" Text="*"
            ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" />
    </p>
    <p><asp:Button ID="SubmitButton" runat="server" Text="Send reset link" OnClick="SubmitButton_Click" /></p>
    <p><asp:Label ID="ResultsLabel" runat="server" /></p>
    <p><a href="MemberLogin.aspx">Back to Member Login</a></p>
</asp:Content>
