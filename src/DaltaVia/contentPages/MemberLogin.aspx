<%@ Page Title="Member Login" Language="C#" MasterPageFile="~/DaltaVia/BootstrapMaster.Master" AutoEventWireup="true" CodeBehind="MemberLogin.aspx.cs" Inherits="DaltaVia.contentPages.ContentPagesMemberLogin" %>
<asp:Content ContentPlaceHolderID="ContentBody" runat="server">
    <h1>Member Login</h1>
    <asp:ValidationSummary ID="Validationsummary1" runat="server" />
    <asp:Label ID="lblMessage" runat="server" ForeColor="Red" />
    <p>
        <label for="<%= txtEmailAddress.ClientID %>">E-mail address</label>
        <asp:TextBox ID="txtEmailAddress" runat="server" MaxLength="100" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtEmailAddress" ErrorMessage="E-mail address is required" Text="*" />
        <asp:RegularExpressionValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtEmailAddress" ErrorMessage="Enter a valid e-mail address" Text="*"
            ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" />
    </p>
    <p>
        <label for="<%= txtPassword.ClientID %>">Password</label>
        <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="rvPasswordValidator" runat="server" ControlToValidate="txtPassword" ErrorMessage="Password is required" Text="*" />
    </p>
    <p>
    <input type="hidden" name="ReturnUrl" value="<%= ResolveUrl("~/contentpages/Member/Member.aspx") %>" />
        <asp:LinkButton ID="btnLogin" runat="server" OnClick="btnLogin_Click">Login</asp:LinkButton>
        <a href="RecoverMemberPassword.aspx">Forgot your password?</a>
    </p>
</asp:Content>
