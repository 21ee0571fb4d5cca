<%@ Page Title="Disconnects for Non-Pay" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="Member_LANSARALinkDNP.aspx.cs" Inherits="contentPages_Member_LANSARALinkDNP" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h2>Disconnects for Non-Pay</h2>
    <p>
        <a href="#" onclick="return dnpList()">List All DNP</a> |
        <a href="#" onclick="return dnpShow('dnpSearch')">Add New DNP</a> |
        <a href="Member_LANSARALinkDNPExport.aspx">Export to Excel</a>
    </p>
    <p id="dnpMessage"></p>
    <div id="dnpListView"><table id="dnpList" border="1"></table></div>
    <div id="dnpSearch" style="display:none">
        Account <input id="dnpAccount" /> Phone <input id="dnpPhone" /> Name <input id="dnpName" />
        <button type="button" onclick="dnpFind()">Search</button>
        <table id="dnpFound" border="1"></table>
    </div>
    <div id="dnpDetails" style="display:none">
        <table id="dnpConsumer" border="1"></table>
        Notice <textarea id="dnpNotice" rows="3"></textarea>
        <button type="button" onclick="dnpAdd()">Add DNP</button>
    </div>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="PageScriptsContent" runat="server">
    <script type="text/javascript">
        var dnpService = '<%= ResolveUrl("~/DaltaVia/contentPages/Member/MemberService.svc/") %>', dnpConsumerId;
        function dnpEl(id) { return document.getElementById(id); }
        function dnpCall(operation, args, done) {
            var x = new XMLHttpRequest();
            x.open('POST', dnpService + operation);
            x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
            x.onload = function () {
                var answer = JSON.parse(x.responseText);
                dnpEl('dnpMessage').textContent = x.status == 200 ? '' : answer.Message;
                if (x.status == 200) done(answer.d);
            };
            x.send(JSON.stringify(args));
        }
        function dnpShow(view) {
            ['dnpListView', 'dnpSearch', 'dnpDetails'].forEach(function (v) { dnpEl(v).style.display = v == view ? '' : 'none'; });
            return false;
        }
        function dnpLink(text, click) {
            var a = document.createElement('a');
            a.href = '#'; a.textContent = text; a.onclick = function () { click(); return false; };
            return a;
        }
        function dnpTable(id, head, rows) {
            var table = dnpEl(id);
            table.innerHTML = '';
            [head].concat(rows).forEach(function (row, i) {
                var tr = table.insertRow();
                row.forEach(function (cell) {
                    var td = document.createElement(i == 0 ? 'th' : 'td');
                    if (cell && cell.nodeType) td.appendChild(cell); else td.textContent = cell == null ? '' : cell;
                    tr.appendChild(td);
                });
            });
        }
        function dnpList() {
            dnpShow('dnpListView');
            dnpCall('GetDNPList', {}, function (list) {
                dnpTable('dnpList', ['', 'Account', 'Name', 'Notice', 'Last Changed', 'Changed By'], list.map(function (c) {
                    return [dnpLink('Delete', function () {
                        if (confirm('Are you sure you want to delete DNP for ' + c.Account + ' ' + c.Name)) dnpCall('DeleteDnp', { consumerID: c.ID }, dnpList);
                    }), c.Account, c.Name, c.Notice, new Date(parseInt(c.LastChange.substr(6))).toLocaleString(), c.LastUser];
                }));
            });
            return false;
        }
        function dnpFind() {
            dnpCall('SearchMembers', { account: dnpEl('dnpAccount').value, phone: dnpEl('dnpPhone').value, name: dnpEl('dnpName').value }, function (list) {
                dnpTable('dnpFound', ['', 'Account', 'Name', 'Phone'], list.map(function (c) {
                    return [dnpLink('Select', function () { dnpDetails(c.ID); }), c.Account, c.Name, c.Phone];
                }));
            });
        }
        function dnpDetails(id) {
            dnpCall('GetConsumerDetails', { consumerID: id }, function (c) {
                var cols = c.UseSpecificColumnList ? c.SpecificColumnList
                    : { 'Account': c.Account, 'Name': c.Name, 'Phone': c.Phone, 'Service Address': c.ServiceAddress, 'Location': c.Location };
                dnpConsumerId = c.ID;
                dnpTable('dnpConsumer', ['', ''], Object.keys(cols).map(function (k) { return [k, cols[k]]; }));
                dnpEl('dnpNotice').value = '';
                dnpShow('dnpDetails');
            });
        }
        function dnpAdd() {
            dnpCall('AddDNP', { consumerID: dnpConsumerId, notice: dnpEl('dnpNotice').value }, dnpList);
        }
        dnpList();
    </script>
</asp:Content>
