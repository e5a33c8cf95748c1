/*
 * Lists estimate over-against records with paging and a search panel, and builds select links that
 * carry the chosen row and page in the query string. Page_Load checks menu permission and builds
 * the PageBar from the query string. On first load it fills the plan dropdown and either restores
 * the saved search or sets defaults. Click handlers run between Page_Load and Page_PreRender, so
 * PreRender's ReLoad queries with whatever search and page state they left, and BindShowData then
 * binds the grid. GridView1_RowDataBound adds payment, estimate and pass details to each row, with
 * extra DAO lookups per row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using ToolsFun;
using ShareTable.DAO;
using ShareFunc;
using MyLibrary;
using Core.Model;
using DBModel;
using tsbEstimateOverAgainstT.Web.ViewModels.FrmtsbEstimateOverAgainstT_tsbEstimateOverAgainst;
using System.Collections;

namespace tsbEstimateOverAgainstT.Web.FrmtsbEstimateOverAgainstT_tsbEstimateOverAgainst
{
    public partial class Default : Core.BaseForm.basePage
    {
        #region Members

        #endregion

        #region Properties
        /// <summary>
        /// Loaded in Page_Load only while null; its PageSize sets how many rows each grid page
        /// holds.
        /// </summary>
        public DefaultPageSettingViewModel PageSetting { get; set; }

        /// <summary>
        /// Holds the current page of results. ReLoad fills it in Page_PreRender, and BindShowData
        /// and GridView1_RowDataBound read it, so it is null until ReLoad has run.
        /// </summary>
        private IEnumerable<tsbEstimateOverAgainstDAO.tsbEstimateOverAgainstView> _tmpView;

        #endregion

        #region  Page

        protected void Page_PreRender(object sender, EventArgs e)
        {
            //切換頁面時會 reload 全部的 DropDownList且重新 Select
            this.ReLoad();
            // Binding after ReLoad shows the results for the search and PageBar state left by any
            // click handler in this request.
            BindShowData();

            // Only mode "2" may pick another work unit; other users stay on the unit preselected
            // from their session in Page_Load.
            if (Mod.Equals("2"))
                ddltsbWorkUnitNo.Enabled = true;
            else
                ddltsbWorkUnitNo.Enabled = false;
        }
        protected void Page_Load(object sender, EventArgs e)
        {

            //檢查登入權限
            string menuId = Request.QueryString["MenuID"];
            short userSysNo = DBConvert.ToShort(Session["default_UserSysNo"], 0);

            using (sysMenuBaseDAO dao = new sysMenuBaseDAO())
            {
                // An empty or whitespace mode means the user has no access to this menu, and
                // Response.End stops the request after the message.
                Mod = dao.checkMenu(menuId, userSysNo);
            }

            if (string.IsNullOrWhiteSpace(Mod))
            {
                WebMsgFun.Show("您沒有權限進入此單元。");
                Response.End();
            }

            //隱藏欄位來存放 MenuID
            hdfMenuID.Value = menuId;

            if (PageSetting == null)
            {
                PageSetting = WebPage.GetPageSettingsByModel<DefaultPageSettingViewModel>(GetType().BaseType.Name);
            }
            // PageIndex and SelectedIndex come from the query string, so select and paging links
            // restore the page and the highlighted row. ItemsCount stays 0 until ReLoad sets the
            // real total.
            this.PageBar = new PageBar()
            {
                PageSize = this.PageSetting.PageSize,
                PageIndex = this.QueryString.GetValue<string, string>("pageIndex", true).GetInt(),
                ItemsCount = 0,
                SelectedIndex = this.QueryString.GetValue<string, string>("selectedIndex", true).GetInt(),
            };

            //檢查是否為第一次進入此呼叫. 例如: onclick="fnDelRow..." 這種不應該算第一次
            if (!IsPostBack)
            {
                IEnumerable<codPlanCodeDAO.codPlanCodeView> planCode = new codPlanCodeDAO().getList(DefYear);
                DataTable dt = DBFunc.ModelToDT<codPlanCodeDAO.codPlanCodeView>(planCode);
                TmbmFunc.BindPlanDDL(ddltsbPlanCode, dt);

                // A query that carries selectedIndex, WIN (added when the Modify child window
                // closes) or pageIndex in any letter case marks a return to this list. In that
                // case the search controls are refilled from SearchValue instead of being reset.
                if ((Request.Url.Query.IndexOf("selectedIndex") > -1 ||
                     Request.Url.Query.IndexOf("WIN") > -1) || //子視窗關閉時
                     Request.Url.Query.ToLower().IndexOf("pageindex") > -1)
                {
                    ddltsbWorkUnitNo.DataBind();
                    DataFunc.SetSearchCtrls(pnlSearch.Controls, this.SearchValue);
                }
                else
                {
                    // A fresh entry on the first page sets the estimate date and clears any saved
                    // search, the first entry of a session too.
                    if (this.PageBar.PageIndex == 0)
                    {
                        // DefYear is compared as an ROC year, so a DefYear of N matches calendar
                        // year N + 1911. In the current year the date defaults to today in ROC
                        // form; in any other year it defaults to that year's last day,
                        // DefYear/12/31.
                        if (DateTime.Now.Year == DefYear + 1911)
                            txttsbEstimateDate.Text = DBConvert.ToRocDate(DateTime.Now.Date, "yyyy/MM/dd");
                        else
                            txttsbEstimateDate.Text = DefYear + "/12/31";
                        this.SearchValue.Clear();
                    }
                    // This sits inside the !IsPostBack branch, so only the mode test matters:
                    // users without mode "2" get the dropdown bound and set to their session unit.
                    if (Mod != "2" && IsPostBack == false)
                    {
                        ddltsbWorkUnitNo.DataBind();
                        ddltsbWorkUnitNo.SelectedValue = Session["default_UnitNo"].ToString();
                    }
                }
            }
            
        }

        /// <summary>
        /// Copies the search panel into SearchValue, fetches one page from the DAO and stores the
        /// total row count in PageBar for the pager. The DAO returns that count through the out
        /// parameter lTotal.
        /// </summary>
        public void ReLoad(bool isResetIndex = false)
        {
            int lTotal = 0;

            DataFunc.SetSearchValue(SearchValue, pnlSearch, DefYear.ToString());
            _tmpView = new tsbEstimateOverAgainstDAO()
                          .get_List(this.SearchValue, this.PageBar.PageIndex, this.PageBar.PageSize, out lTotal);

            this.PageBar.ItemsCount = lTotal;
        }

        /// <summary>
        /// The client pager reads these four divPagination attributes. They are set after ReLoad,
        /// so ItemsCount holds the real total.
        /// </summary>
        private void BindShowData()
        {
            GridView1.DataSource = _tmpView;
            GridView1.DataBind();

            divPagination.Attributes.Add("PageIndex", this.PageBar.PageIndex.ToString());
            divPagination.Attributes.Add("PageSize", this.PageBar.PageSize.ToString());
            divPagination.Attributes.Add("ItemsCount", this.PageBar.ItemsCount.ToString());
            divPagination.Attributes.Add("SelectedIndex", this.PageBar.SelectedIndex.ToString());

        }

        #endregion

        #region Events

        /// <summary>
        /// For each data row this builds the select link, marks the chosen row with V, looks up the
        /// paid amount and the estimate and over-against details, and stores the row's composite
        /// key as a tooltip. Every row runs its own DAO queries.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            GridViewRow row = e.Row;
            #region List
            var dataItem = row.DataItem as tsbEstimateOverAgainstDAO.tsbEstimateOverAgainstView;
            //資料繫結
            if (row.RowType == DataControlRowType.DataRow && _tmpView != null && _tmpView.Count() > 0)
            {
                //Bind Select Column
                if ((row.RowState & DataControlRowState.Selected) == DataControlRowState.Selected)
                    WebControlExt.SetControlValue(row, "hlkSelect", "V");

                // The raw URL is decoded before the regex tests, so an encoded selectedIndex
                // parameter is still found.
                string sRawUrl = Server.HtmlDecode(Server.UrlDecode(Request.RawUrl));
                String url = "";

                HyperLink hlkSelect = row.FindControl("hlkSelect") as HyperLink;
                if (hlkSelect != null)
                {
                    // An existing selectedIndex value is replaced with this row's index, and
                    // &WIN=0 is dropped so the link is not taken for a child-window return.
                    // Example: ...?MenuID=5&pageIndex=2 for row 3 has no selectedIndex, so it
                    // becomes ...?MenuID=5&pageIndex=2&selectedIndex=3.
                    Regex reg = new Regex(@"selectedIndex=\d+");
                    if (reg.IsMatch(sRawUrl))
                    {
                        //若有找到"...selectedIndex=x"，則把它替換掉
                        url = reg.Replace(sRawUrl.Replace("&WIN=0", ""), "selectedIndex=" + e.Row.RowIndex);
                    }
                    else
                    {
                        //若沒找到，則新增參數並設定值
                        string strNewPage = sRawUrl.Replace("&WIN=0", "");
                        string strParam = ((sRawUrl.IndexOf("?") > -1) ? "&" : "?");   //若Url已有參數，則使用&符號
                        string strKeyValue = string.Format("selectedIndex={0}", row.RowIndex);

                        url = strNewPage + strParam + strKeyValue;
                    }
                    // A search sets PageIndex to 0 while the URL may still hold an older
                    // pageIndex. Resetting it keeps the link on the first page of the new results.
                    if (this.PageBar.PageIndex == 0)
                    {
                        Regex reg2 = new Regex(@"pageIndex=\d+");
                        if (reg2.IsMatch(url))
                            url = reg2.Replace(url, "pageIndex=0");
                    }
                    hlkSelect.NavigateUrl = url;
                }
                // hlkSelect is used here without a null check.
                if (this.PageBar.SelectedIndex == row.RowIndex)
                    hlkSelect.Text = "V";

                Label lbltsbPayMoney = row.FindControl("lbltsbPayMoney") as Label;
                // Gets the paid amount for the row's five-part key and converts it to int before
                // money formatting.
                int paymoney = Convert.ToInt32(new tsbEstimateDAO().getMoney(dataItem.tsbYear,
                    dataItem.tsbApplyNo, dataItem.tsbApplySeq, dataItem.tsbDecideNo, dataItem.tsbDecideSeq));
                lbltsbPayMoney.Text = DBConvert.ToMoney(paymoney);

                Label lbltsbEstimateMoney = row.FindControl("lbltsbEstimateMoney") as Label;
                Label lbltsbEstiOverAgainstMoney = row.FindControl("lbltsbEstiOverAgainstMoney") as Label;
                Label lbltsbPassFlag = row.FindControl("lbltsbPassFlag") as Label;
                List<ShareTable.DAO.tsbEstimateOverAgainstDAO.tsbEstMoneyView> views =
                    new tsbEstimateOverAgainstDAO().getList(dataItem.tsbYear,
                    dataItem.tsbApplyNo, dataItem.tsbApplySeq, dataItem.tsbDecideNo, dataItem.tsbDecideSeq);

                // The labels are positional. With one record, the prefix comes from its type: "0"
                // gives 中 and anything else gives 終. With two records, the first is shown as 中 and
                // the second as 終. Any other count leaves the labels unchanged. A pass flag of "1"
                // shows Ｏ and any other value shows Ｘ, and <br/> stacks the two lines.
                switch (views.Count)
                {
                    case 1:
                        {
                            string typeLabel = views[0].tsbEstimateType == "0" ? "中" : "終";
                            lbltsbEstimateMoney.Text = typeLabel + "：" + DBConvert.ToMoney(views[0].tsbEstimateMoney);
                            lbltsbEstiOverAgainstMoney.Text = typeLabel + "：" + DBConvert.ToMoney(views[0].tsbEstiOverAgainstMoney);
                            lbltsbPassFlag.Text = typeLabel + "：" + (views[0].tsbPassFlag == "1" ? "Ｏ" : "Ｘ");
                            break;
                        }
                    case 2:
                        {
                            lbltsbEstimateMoney.Text = "中：" + DBConvert.ToMoney(views[0].tsbEstimateMoney) + "<br/>終："
                                + DBConvert.ToMoney(views[1].tsbEstimateMoney);
                            lbltsbEstiOverAgainstMoney.Text = "中：" + DBConvert.ToMoney(views[0].tsbEstiOverAgainstMoney) + "<br/>終："
                                + DBConvert.ToMoney(views[1].tsbEstiOverAgainstMoney);
                            lbltsbPassFlag.Text = "中：" + (views[0].tsbPassFlag == "1" ? "Ｏ" : "Ｘ") + "<br/>終："
                                + (views[1].tsbPassFlag == "1" ? "Ｏ" : "Ｘ");
                            break;
                        }
                }

                // Joins the five key parts with underscores; for example, parts 112, A1, 1, D1 and
                // 2 give 112_A1_1_D1_2.
                string rowKey = dataItem.tsbYear + "_" + dataItem.tsbApplyNo + "_" +
                    dataItem.tsbApplySeq + "_" + dataItem.tsbDecideNo + "_" + dataItem.tsbDecideSeq;
                WebControlExt.SetControlToolTip(row, rowKey);
            }
            #endregion
        }

        #endregion

        #region Buttons

        /// <summary>
        /// Only stores the search and resets PageIndex and SelectedIndex to 0. The query itself
        /// runs in Page_PreRender, which follows this handler.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                DataFunc.SetSearchValue(SearchValue, pnlSearch, DefYear.ToString());
                ddltsbPlanCode.DataBind();
                PageBar.PageIndex = 0;
                PageBar.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                string sErrorMsg = "資料查詢發生錯誤！" + Environment.NewLine;
                // Only one level of InnerException is unwrapped, and its message replaces the
                // outer one.
                if (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    sErrorMsg += DBConvert.ToErrorMsg(ex.Message);
                }
                else
                    sErrorMsg += DBConvert.ToErrorMsg(ex.Message);

                JavaScriptExt.Alert(sErrorMsg);
                return;
            }
        }

        protected void btnSearchClear_Click(object sender, EventArgs e)
        {
            // Clears the search controls using DefYear, UnitNo and Mod. The refreshed list is
            // bound later in Page_PreRender.
            DataFunc.ClearCtrlsData(pnlSearch.Controls, DefYear, UnitNo,Mod);
        }

        #endregion
    }
}
