<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Modify.aspx.cs" Inherits="tsbEstimateOverAgainstT.Web.FrmtsbEstimateOverAgainstT_tsbEstimateOverAgainst.Modify" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>估列高估沖銷</title>
    <style>
        body { font-family: sans-serif; font-size: 14px; }
        table { border-collapse: collapse; margin-bottom: 8px; }
        td, th { border: 1px solid #ccc; padding: 3px 6px; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <div id="editDiv" runat="server">
            <table>
                <tr>
                    <th>估列別</th><th>受款人</th><th>用途別</th><th>估列金額</th><th>沖銷金額</th><th>審核</th>
                    <th id="editTd00" runat="server">審核通過</th>
                </tr>
                <tr id="editTr01" runat="server">
                    <td runat="server"><asp:Label ID="labtsbEstimateType01" runat="server" /></td>
                    <td runat="server"><asp:Label ID="labtsbPayeeName01" runat="server" /></td>
                    <td runat="server"><asp:Label ID="laboulOutlayCode01" runat="server" /></td>
                    <td runat="server"><asp:Label ID="labtsbEstimateMoney01" runat="server" /></td>
                    <td runat="server"><asp:TextBox ID="txttsbEstiOverAgainstMoney01" runat="server" Width="100" /></td>
                    <td runat="server"><asp:Label ID="labtsbPassFlag01" runat="server" /></td>
                    <td id="editTd01" runat="server"><asp:CheckBox ID="chkNo01" runat="server" /></td>
                </tr>
                <tr id="editTr02" runat="server">
                    <td runat="server"><asp:Label ID="labtsbEstimateType02" runat="server" /></td>
                    <td runat="server"><asp:Label ID="labtsbPayeeName02" runat="server" /></td>
                    <td runat="server"><asp:Label ID="laboulOutlayCode02" runat="server" /></td>
                    <td runat="server"><asp:Label ID="labtsbEstimateMoney02" runat="server" /></td>
                    <td runat="server"><asp:TextBox ID="txttsbEstiOverAgainstMoney02" runat="server" Width="100" /></td>
                    <td runat="server"><asp:Label ID="labtsbPassFlag02" runat="server" /></td>
                    <td id="editTd02" runat="server"><asp:CheckBox ID="chkNo02" runat="server" /></td>
                </tr>
            </table>
        </div>
        <asp:Panel ID="Panel1" runat="server">
            <asp:Button ID="btnSave" runat="server" Text="儲存" OnClick="btnSave_Click" />
            <asp:Button ID="btnClose" runat="server" Text="關閉" OnClientClick="parent.MyLibraryJs.JqPluginExt.fnKendoWindowClose(); return false;" />
        </asp:Panel>
    </form>
</body>
</html>
