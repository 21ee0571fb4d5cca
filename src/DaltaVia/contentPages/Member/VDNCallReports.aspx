<%@ Page Title="Call Reports" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="VDNCallReports.aspx.cs" Inherits="DaltaVia.contentPages.Member.VDNCallReports" %>

<asp:Content ID="BodyContent" ContentPlaceHolderID="ContentBody" runat="server">
    <h2>Call Reports</h2>
    <asp:HiddenField ID="starttime" runat="server" ClientIDMode="Static" />
    <asp:HiddenField ID="endtime" runat="server" ClientIDMode="Static" />
    <asp:HiddenField ID="dateRangeLabel" runat="server" />
    <asp:HiddenField ID="customizingDateTime" runat="server" />
    <asp:HiddenField ID="DrillDownFullRow" runat="server" ClientIDMode="Static" />
    <asp:HiddenField ID="ReportToolTips" runat="server" ClientIDMode="Static" />
    <asp:HiddenField ID="ColumnToolTips" runat="server" />
    <asp:HiddenField ID="LastRequestBegan" runat="server" />
    <asp:HiddenField ID="ViewerUtilityID" runat="server" />
    <asp:HiddenField ID="UserName" runat="server" />
    <asp:HiddenField ID="CellClicked" runat="server" ClientIDMode="Static" />
    <p>
        Utility <asp:DropDownList ID="UtilitySelector" runat="server" AutoPostBack="true" OnSelectedIndexChanged="SetReportsData" />
        Category <asp:DropDownList ID="ReportCategories" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="SetReportsData">
            <asp:ListItem Value="">All categories</asp:ListItem>
        </asp:DropDownList>
        Report <asp:DropDownList ID="ReportsList" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="SetReportsParameters" ClientIDMode="Static" />
    </p>
    <asp:Panel ID="DateRangePanel" runat="server" GroupingText="Date range">
        From <input type="datetime-local" id="starttimeInput" /> up to <input type="datetime-local" id="endtimeInput" />
    </asp:Panel>
    <asp:Panel ID="IntervalPanel" runat="server" GroupingText="Interval">
        <asp:DropDownList ID="IntervalSelector" runat="server">
            <asp:ListItem Value="dw">Day of Week</asp:ListItem>
            <asp:ListItem Value="hh">Hour</asp:ListItem>
            <asp:ListItem Value="dm">Day of Month</asp:ListItem>
            <asp:ListItem Value="mm">Month</asp:ListItem>
            <asp:ListItem Value="yy">Year</asp:ListItem>
            <asp:ListItem Value="ymdh">Day and Hour</asp:ListItem>
        </asp:DropDownList>
    </asp:Panel>
    <asp:Panel ID="IncludePanel" runat="server" GroupingText="Include">
        <asp:CheckBox ID="IncludeWeekdays" runat="server" Text="Weekdays" />
        <asp:CheckBox ID="IncludeWeekends" runat="server" Text="Weekends" />
        <asp:CheckBox ID="IncludeDays" runat="server" Text="Days (8-17)" />
        <asp:CheckBox ID="IncludeNights" runat="server" Text="Nights" />
    </asp:Panel>
    <asp:Panel ID="DispVDNPanel" runat="server" GroupingText="VDNs">
        <asp:DropDownList ID="DispVDNSelector" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="">All</asp:ListItem></asp:DropDownList>
    </asp:Panel>
    <asp:Panel ID="DealerCodePanel" runat="server" GroupingText="Dealer code">
        <asp:DropDownList ID="DealerCodeSelector" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="">All</asp:ListItem></asp:DropDownList>
    </asp:Panel>
    <asp:Panel ID="CustomerTypePanel" runat="server" GroupingText="Customer type">
        <asp:DropDownList ID="CustomerTypeSelector" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="">All</asp:ListItem></asp:DropDownList>
    </asp:Panel>
    <asp:Panel ID="MonitorTypePanel" runat="server" GroupingText="Monitor type">
        <asp:DropDownList ID="MonitorTypeSelector" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="">All</asp:ListItem></asp:DropDownList>
    </asp:Panel>
    <asp:Panel ID="KeywordPanel" runat="server" GroupingText="Texting keyword">
        <asp:DropDownList ID="KeywordSelector" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="">None</asp:ListItem></asp:DropDownList>
    </asp:Panel>
    <asp:Panel ID="PhonePanel" runat="server" GroupingText="Phone">
        <asp:TextBox ID="SearchPhone" runat="server" />
    </asp:Panel>
    <p>
        <asp:Button ID="RunRpt" runat="server" Text="Run report" OnClick="RunRptClick" />
        <asp:Button ID="DrillUpButton" runat="server" Text="Drill up" OnClick="DrillUp" Visible="false" />
        <asp:Button ID="DrillDownButton" runat="server" Text="Drill down" OnClick="DrillDown" ClientIDMode="Static" style="display:none" />
    </p>
    <p><asp:Label ID="ReportMessage" runat="server" EnableViewState="false" ForeColor="Red" /></p>
    <h3><asp:Label ID="ReportTitle" runat="server" EnableViewState="false" /></h3>
    <asp:GridView ID="ReportGrid" runat="server" EnableViewState="false" EmptyDataText="No rows." />
</asp:Content>

<asp:Content ID="ScriptsContent" ContentPlaceHolderID="PageScriptsContent" runat="server">
    <script type="text/javascript">
        // A click on a report row posts its first four columns as "header;cell" pairs to drill down.
        function drill(tr) {
            var head = tr.parentNode.rows[0].cells, row = [];
            for (var i = 0; i < 4; i++) row.push(head[i] ? head[i].innerText : '', tr.cells[i] ? tr.cells[i].innerText : '');
            document.getElementById('DrillDownFullRow').value = row.join(';');
            document.getElementById('DrillDownButton').click();
        }
        document.addEventListener('DOMContentLoaded', function () {
            // The date inputs edit the starttime and endtime fields the page reads.
            ['starttime', 'endtime'].forEach(function (id) {
                var input = document.getElementById(id + 'Input');
                if (!input) return;
                input.value = document.getElementById(id).value;
                input.onchange = function () { document.getElementById(id).value = input.value; };
            });
            // Report tooltips: ReportToolTips holds ";;NAME;description;NAME;description...".
            var tips = document.getElementById('ReportToolTips').value.split(';');
            Array.prototype.forEach.call(document.getElementById('ReportsList').options, function (o) {
                var k = tips.indexOf(o.value.toUpperCase());
                if (k > 1 && k % 2 == 0) o.title = tips[k + 1];
            });
        });
    </script>
</asp:Content>
