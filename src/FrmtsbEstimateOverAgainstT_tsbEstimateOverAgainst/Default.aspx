<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="tsbEstimateOverAgainstT.Web.FrmtsbEstimateOverAgainstT_tsbEstimateOverAgainst.Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>估列高估沖銷</title>
    <link href="../node_modules/@progress/kendo-theme-default/dist/all.css" rel="stylesheet" />
    <script src="../node_modules/jquery/dist/jquery.min.js"></script>
    <script src="../node_modules/kendo-ui-core/umd/kendo.ui.core.min.js"></script>
    <script src="../Scripts/MyLibraryJs.js"></script>
    <style>
        body { font-family: sans-serif; font-size: 14px; }
        table { border-collapse: collapse; }
        td, th { border: 1px solid #ccc; padding: 3px 6px; }
        #pnlSearch { margin-bottom: 8px; line-height: 2.2em; }
    </style>
    <script>
        // Opens the editor on the row's decision, whose 5 keys the row's tooltip holds joined by "_".
        function fnEdit(link) {
            var k = $(link).closest('tr').attr('title').split('_');
            var keys = { tsbYear: +k[0], tsbApplyNo: k[1], tsbApplySeq: +k[2], tsbDecideNo: k[3], tsbDecideSeq: +k[4] };
            MyLibraryJs.JqPluginExt.fnKendoWindowOpen('Modify.aspx?MenuID=' + encodeURIComponent($('#hdfMenuID').val()) +
                '&FormStatus=Update&Keys=' + encodeURIComponent(JSON.stringify(keys)), '估列高估沖銷');
            return false;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ObjectDataSource ID="ODS_codDepartName" runat="server" TypeName="ShareTable.DAO.codDepartNameDAO" SelectMethod="getList" />
        <asp:Panel ID="pnlSearch" runat="server">
            估列日期 <asp:TextBox ID="txttsbEstimateDate" runat="server" Width="90" />
            申請字號 <asp:TextBox ID="txttsbApplyWordNum" runat="server" />
            工作單位 <asp:DropDownList ID="ddltsbWorkUnitNo" runat="server" DataSourceID="ODS_codDepartName"
                DataTextField="depName" DataValueField="depNo" AppendDataBoundItems="true"><asp:ListItem Value="" Text="" /></asp:DropDownList>
            計畫代碼 <asp:DropDownList ID="ddltsbPlanCode" runat="server" /><br />
            信託/補助名稱 <asp:TextBox ID="txttsbTrustSubsidyName" runat="server" />
            受款人 <asp:TextBox ID="txttsbPayeeName" runat="server" />
            <asp:Button ID="btnSearch" runat="server" Text="查詢" OnClick="btnSearch_Click" />
            <asp:Button ID="btnSearchClear" runat="server" Text="清除" OnClick="btnSearchClear_Click" />
        </asp:Panel>
        <input type="hidden" id="hdfMenuID" runat="server" />
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1_RowDataBound" EmptyDataText="查無資料">
            <Columns>
                <asp:TemplateField HeaderText="選取">
                    <ItemTemplate><asp:HyperLink ID="hlkSelect" runat="server" Text="選" /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="沖銷">
                    <ItemTemplate><a href="#" onclick="return fnEdit(this);">編輯</a></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="tsbApplyWordNum" HeaderText="申請字號" />
                <asp:BoundField DataField="tsbWorkUnitName" HeaderText="工作單位" />
                <asp:BoundField DataField="tsbTrustSubsidyName" HeaderText="信託/補助名稱" />
                <asp:BoundField DataField="tsbPlanCode" HeaderText="計畫代碼" />
                <asp:BoundField DataField="tsbPayeeName" HeaderText="受款人" />
                <asp:TemplateField HeaderText="已付金額">
                    <ItemTemplate><asp:Label ID="lbltsbPayMoney" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="估列金額">
                    <ItemTemplate><asp:Label ID="lbltsbEstimateMoney" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="沖銷金額">
                    <ItemTemplate><asp:Label ID="lbltsbEstiOverAgainstMoney" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="審核">
                    <ItemTemplate><asp:Label ID="lbltsbPassFlag" runat="server" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <asp:Panel ID="divPagination" runat="server" />
    </form>
</body>
</html>
