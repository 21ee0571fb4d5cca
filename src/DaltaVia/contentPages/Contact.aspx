<%@ Page Title="Contact Us" Language="C#" MasterPageFile="~/DaltaVia/BootstrapMaster.Master" AutoEventWireup="true" CodeBehind="Contact.aspx.cs" Inherits="DaltaVia.contentPages.ContentPagesContact" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h1>Contact Us</h1>
    <table>
        <tr><td>Name</td><td><asp:TextBox ID="txtName" runat="server" MaxLength="100" /></td></tr>
        <tr><td>Company</td><td><asp:TextBox ID="txtCompany" runat="server" MaxLength="100" /></td></tr>
        <tr><td>Address 1</td><td><asp:TextBox ID="txtAddress1" runat="server" MaxLength="100" /></td></tr>
        <tr><td>Address 2</td><td><asp:TextBox ID="txtAddress2" runat="server" MaxLength="100" /></td></tr>
        <tr><td>City</td><td><asp:TextBox ID="txtCity" runat="server" MaxLength="50" /></td></tr>
        <tr><td>State</td><td>
            <asp:DropDownList ID="dropdownState" runat="server">
                <asp:ListItem Value="">Select a state</asp:ListItem>
                <asp:ListItem>AL</asp:ListItem><asp:ListItem>AK</asp:ListItem><asp:ListItem>AZ</asp:ListItem><asp:ListItem>AR</asp:ListItem>
                <asp:ListItem>CA</asp:ListItem><asp:ListItem>CO</asp:ListItem><asp:ListItem>CT</asp:ListItem><asp:ListItem>DE</asp:ListItem>
                <asp:ListItem>DC</asp:ListItem><asp:ListItem>FL</asp:ListItem><asp:ListItem>GA</asp:ListItem><asp:ListItem>HI</asp:ListItem>
                <asp:ListItem>ID</asp:ListItem><asp:ListItem>IL</asp:ListItem><asp:ListItem>IN</asp:ListItem><asp:ListItem>IA</asp:ListItem>
                <asp:ListItem>KS</asp:ListItem><asp:ListItem>KY</asp:ListItem><asp:ListItem>LA</asp:ListItem><asp:ListItem>ME</asp:ListItem>
                <asp:ListItem>MD</asp:ListItem><asp:ListItem>MA</asp:ListItem><asp:ListItem>MI</asp:ListItem><asp:ListItem>MN</asp:ListItem>
                <asp:ListItem>MS</asp:ListItem><asp:ListItem>MO</asp:ListItem><asp:ListItem>MT</asp:ListItem><asp:ListItem>NE</asp:ListItem>
                <asp:ListItem>NV</asp:ListItem><asp:ListItem>NH</asp:ListItem><asp:ListItem>NJ</asp:ListItem><asp:ListItem>NM</asp:ListItem>
                <asp:ListItem>NY</asp:ListItem><asp:ListItem>NC</asp:ListItem><asp:ListItem>ND</asp:ListItem><asp:ListItem>OH</asp:ListItem>
                <asp:ListItem>OK</asp:ListItem><asp:ListItem>OR</asp:ListItem><asp:ListItem>PA</asp:ListItem><asp:ListItem>RI</asp:ListItem>
                <asp:ListItem>SC</asp:ListItem><asp:ListItem>SD</asp:ListItem><asp:ListItem>TN</asp:ListItem><asp:ListItem>TX</asp:ListItem>
                <asp:ListItem>UT</asp:ListItem><asp:ListItem>VT</asp:ListItem><asp:ListItem>VA</asp:ListItem><asp:ListItem>WA</asp:ListItem>
                <asp:ListItem>WV</asp:ListItem><asp:ListItem>WI</asp:ListItem><asp:ListItem>WY</asp:ListItem>
            </asp:DropDownList></td></tr>
        <tr><td>Zip</td><td><asp:TextBox ID="txtZip" runat="server" MaxLength="10" /></td></tr>
        <tr><td>Phone</td><td><asp:TextBox ID="txtPhone" runat="server" MaxLength="20" /></td></tr>
        <tr><td>Fax</td><td><asp:TextBox ID="txtFax" runat="server" MaxLength="20" /></td></tr>
        <tr><td>Email</td><td><asp:TextBox ID="txtEmail" runat="server" MaxLength="100" /></td></tr>
        <tr><td>I would like more information on</td><td>
            <asp:CheckBox ID="chkContactCenter" runat="server" Text="Contact Center" /><br />
            <asp:CheckBox ID="chkCentralStation" runat="server" Text="Central Station" /><br />
            <asp:CheckBox ID="chkLANSARALink" runat="server" Text="LANSARALink" /></td></tr>
        <tr><td>Comments</td><td><asp:TextBox ID="txtComments" runat="server" TextMode="MultiLine" Rows="5" Columns="40" /></td></tr>
    </table>
    <asp:LinkButton ID="btnSend" runat="server" OnClick="btnSend_Click">Send</asp:LinkButton>
    <asp:LinkButton ID="btnReset" runat="server" OnClick="btnReset_Click" CausesValidation="false">Reset</asp:LinkButton>
</asp:Content>
