<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CCHolidayForm.aspx.cs" Inherits="DaltaVia.contentPages.Contact_Center.CCHolidayForm" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>Holiday Schedule Form</title>
</head>
<body>
    <form id="cForm" runat="server">
        <asp:Image ID="HeaderImage" runat="server" ImageUrl="~/Images/ContactCenter/HolidayHeader.png" AlternateText="LANSARA Contact Center" />
        <h1><span id="Year" runat="server"></span> Holiday Schedule</h1>
        <asp:TextBox ID="ScheduleType" runat="server" style="display: none;" />
        <table>
            <tr><td>Member organization name</td><td><asp:TextBox ID="MemberName" runat="server" MaxLength="100" /></td></tr>
            <tr><td>Member organization state</td><td><asp:TextBox ID="MemberState" runat="server" MaxLength="50" /></td></tr>
        </table>
        <asp:ListView ID="ListView" runat="server">
            <LayoutTemplate>
                <table>
                    <tr><th>Holiday</th><th>Date</th><th>Day</th><th>Closed all day</th><th>Other hours</th><th>Hours of operation</th></tr>
                    <asp:PlaceHolder ID="itemPlaceholder" runat="server" />
                </table>
            </LayoutTemplate>
            <ItemTemplate>
                <tr>
                    <td><asp:Label ID="Holiday" runat="server" Text='<%# Eval("Name") %>' />
                        <asp:TextBox ID="TextHoliday" runat="server" Visible='<%# Eval("IsCustom") %>' /></td>
                    <td><asp:Label ID="Date" runat="server" Text='<%# Eval("Date") %>' />
                        <asp:TextBox ID="TextDate" runat="server" Visible='<%# Eval("IsCustom") %>' /></td>
                    <td><%# Eval("Day") %></td>
                    <td><asp:CheckBox ID="All" runat="server" Checked='<%# Eval("AllDay") %>' /></td>
                    <td><asp:CheckBox ID="Other" runat="server" Checked='<%# Eval("Other") %>' /></td>
                    <td><asp:TextBox ID="HoursOfOperation" runat="server" Text='<%# Eval("HoursOfOp") %>' /></td>
                </tr>
            </ItemTemplate>
        </asp:ListView>
        <table>
            <tr><td>Authorized by</td><td><asp:TextBox ID="AuthorizedBy" runat="server" MaxLength="100" /></td></tr>
            <tr><td>Authorization e-mail</td><td><asp:TextBox ID="AuthEmail" runat="server" MaxLength="100" /></td></tr>
            <tr><td>Authorization date</td><td><asp:TextBox ID="AuthDate" runat="server" MaxLength="20" /></td></tr>
        </table>
        <asp:Button ID="Submit" runat="server" Text="Submit" OnClick="SubmitForm" />
    </form>
</body>
</html>
