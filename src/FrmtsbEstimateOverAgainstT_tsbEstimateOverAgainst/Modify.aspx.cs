/*
 * Edits the over-against amount and pass flag for the mid-year (type "0") and year-end (type "1")
 * estimates of one record whose key arrives serialized in the query string. Page_Load checks menu
 * permission and restores Keys. On the first request, Page_PreRender loads the estimates, keeps
 * them in ViewState as tsbSourceData01 and tsbSourceData02, and fills each row, disabling any row
 * whose estimate is missing. btnSave_Click later reads those ViewState copies and checks each
 * amount against the unpaid balance. It then saves through DataEdit or deletes the existing
 * record, all inside one TransactionScope, before reloading the parent list and closing the
 * window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Web.UI;
using System.Web.UI.WebControls;
using MyLibrary;
using MyLibrary.Plugin;
using DBModel;
using ShareTable.DAO;
using Core.BaseForm;
using tsbEstimateOverAgainstT.Web.ViewModels.FrmtsbEstimateOverAgainstT_tsbEstimateOverAgainst;
using ShareFunc;
using ToolsFun;

namespace tsbEstimateOverAgainstT.Web.FrmtsbEstimateOverAgainstT_tsbEstimateOverAgainst
{
    public partial class Modify : basePage
    {
        #region Members

        #endregion

        #region Properties

        /// <summary>
        /// The record key is kept in ViewState so it survives postbacks; InitAllKeys sets it from
        /// the query string on the first request only.
        /// </summary>
        private tsbEstimateOverAgainstDAO.tsbEstimateOverAgainstView Keys
        {
            get
            {
                return ViewState["Keys"] != null ?
                    ViewState["Keys"] as tsbEstimateOverAgainstDAO.tsbEstimateOverAgainstView : null;
            }
            set { ViewState["Keys"] = value; }
        }

        /// <summary>
        /// Permission mode from checkMenu, held in ViewState and refreshed on each request in
        /// Page_Load. Only "2" keeps the editTd cells visible.
        /// </summary>
        public string Mod
        {
            get
            {
                return ViewState["Mod"] != null ? ViewState["Mod"] as string : null;
            }
            set { ViewState["Mod"] = value; }
        }

        public ModifyPageSettingViewModel PageSetting
        {
            get
            {
                return ViewState["PageSetting"] != null ? ViewState["PageSetting"] as ModifyPageSettingViewModel : null;
            }
            set { ViewState["PageSetting"] = value; }
        }
        #endregion

        #region Session
        private int Year
        {
            get { return DBConvert.ToInt(Session["default_Year"], 0); }
            set { Session["default_Year"] = value; }
        }
        /// <summary>
        /// DataEdit stamps this into the create, modify and pass user fields; it is null when the
        /// session holds no user name.
        /// </summary>
        private string UserName
        {
            get { return Session["default_UserName"] != null ? Session["default_UserName"] as string : null; }
            set { Session["default_UserName"] = value; }
        }

        #endregion

        /// <summary>
        /// The mid-year estimate (type "0") is loaded on the first request and kept in ViewState,
        /// so btnSave_Click can use it on postback without querying again. It is null when no such
        /// estimate exists.
        /// </summary>
        public tsbEstimate tsbSourceData01
        {
            get
            {
                return ViewState["tsbEstimate01"] != null ? ViewState["tsbEstimate01"] as tsbEstimate : null;
            }
            set { ViewState["tsbEstimate01"] = value; }
        }
        /// <summary>
        /// The year-end estimate (type "1") is kept the same way as tsbSourceData01.
        /// </summary>
        public tsbEstimate tsbSourceData02
        {
            get
            {
                return ViewState["tsbEstimate02"] != null ? ViewState["tsbEstimate02"] as tsbEstimate : null;
            }
            set { ViewState["tsbEstimate02"] = value; }
        }
       
        #region Pages

        protected void Page_Load(object sender, EventArgs e)
        {
            string menuId = Request.QueryString["MenuID"];
            short userSysNo = DBConvert.ToShort(Session["default_UserSysNo"], 0);

            using (sysMenuBaseDAO dao = new sysMenuBaseDAO())
            {
                Mod = dao.checkMenu(menuId, userSysNo);
            }

            if (string.IsNullOrWhiteSpace(Mod))
            {
                WebMsgFun.Show("您沒有權限進入此單元。");
                Response.End();
            }
            InitAllKeys();

            if (PageSetting == null)
            {
                PageSetting = WebPage.GetPageSettingsByModel<ModifyPageSettingViewModel>(GetType().BaseType.Name);
            }
            
        }

        /// <summary>
        /// Data is loaded only on the first request. On postback the controls keep their values
        /// through ViewState, and the estimates come from tsbSourceData01 and tsbSourceData02.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            //第一次進入此呼叫
            if (!IsPostBack)
            {
                if (this.Keys != null)
                {
                    List<tsbEstimate> tsbEstimates = new tsbEstimateDAO().getList(this.Keys.tsbYear,
                        this.Keys.tsbApplyNo, this.Keys.tsbApplySeq, this.Keys.tsbDecideNo, this.Keys.tsbDecideSeq).ToList();
                    // FirstOrDefault keeps only the first estimate of each type; a type with no
                    // estimate leaves its property null.
                    tsbSourceData01 = tsbEstimates.Where(x => x.tsbEstimateType == "0").FirstOrDefault();
                    tsbSourceData02 = tsbEstimates.Where(x => x.tsbEstimateType == "1").FirstOrDefault();

                    // When there is no mid-year estimate, the row is disabled instead of filled.
                    if (tsbSourceData01 != null)
                    {
                        labtsbPayeeName01.Text = Server.HtmlEncode(tsbSourceData01.tsbPayeeName);
                        labtsbEstimateType01.Text = "年中";
                        // The flag shows Ｘ unless an existing over-against record sets it
                        // otherwise.
                        labtsbPassFlag01.Text = "Ｘ";

                        // Shows the outlay as [code] name. This requires tsbOutlayYear to have a
                        // value, because reading .Value on an empty nullable throws.
                        laboulOutlayCode01.Text = Server.HtmlEncode("[" + tsbSourceData01.tsbOutlayCode + "] " +
                            new codOutlayCodeDAO().getData(tsbSourceData01.tsbOutlayYear.Value, tsbSourceData01.tsbOutlayCode).oulOutlayName);

                        labtsbEstimateMoney01.Text = Server.HtmlEncode(DBConvert.ToMoney(tsbSourceData01.tsbEstimateMoney));

                        // Looks up an existing over-against record by the five keys plus this
                        // estimate's number; when one is found, the text box and checkbox start
                        // from it. Only a flag of "0" counts as not passed, so any other value,
                        // null included, shows Ｏ and checks the box.
                        tsbEstimateOverAgainst data01 = new tsbEstimateOverAgainstDAO().getData(Keys.tsbYear,
                            Keys.tsbApplyNo, Keys.tsbApplySeq, Keys.tsbDecideNo, Keys.tsbDecideSeq, tsbSourceData01.tsbEstimateNo);
                        if (data01 != null)
                        {
                            txttsbEstiOverAgainstMoney01.Text = DBConvert.ToMoney(data01.tsbEstiOverAgainstMoney);
                            labtsbPassFlag01.Text = data01.tsbPassFlag == "0" ? "Ｘ" : "Ｏ";
                            chkNo01.Checked = data01.tsbPassFlag != "0";

                        }
                    }
                    else
                        editTr01.Disabled =true;
                    if (tsbSourceData02 != null)
                    {
                        labtsbPayeeName02.Text = Server.HtmlEncode(tsbSourceData02.tsbPayeeName);
                        labtsbEstimateType02.Text = "年底";
                        labtsbPassFlag02.Text = "Ｘ";

                        laboulOutlayCode02.Text = Server.HtmlEncode("[" + tsbSourceData02.tsbOutlayCode + "] " +
                            new codOutlayCodeDAO().getData(tsbSourceData02.tsbOutlayYear.Value, tsbSourceData02.tsbOutlayCode).oulOutlayName);
                        labtsbEstimateMoney02.Text = Server.HtmlEncode(DBConvert.ToMoney(tsbSourceData02.tsbEstimateMoney));

                        tsbEstimateOverAgainst data02 = new tsbEstimateOverAgainstDAO().getData(Keys.tsbYear,
                            Keys.tsbApplyNo, Keys.tsbApplySeq, Keys.tsbDecideNo, Keys.tsbDecideSeq, tsbSourceData02.tsbEstimateNo);
                        if (data02 != null)
                        {
                            txttsbEstiOverAgainstMoney02.Text = DBConvert.ToMoney(data02.tsbEstiOverAgainstMoney);
                            labtsbPassFlag02.Text = data02.tsbPassFlag == "0" ? "Ｘ" : "Ｏ";
                            chkNo02.Checked = data02.tsbPassFlag != "0";

                        }                        
                    }
                    else
                        editTr02.Disabled = true;
                }
                // Runs only on the first request, after the data has been loaded.
                SetControlsEnable();
                SetControlsVisible();
            }
        }

        /// <summary>
        /// Keeps the Keys already in ViewState, or else starts from an empty view. On the first
        /// request, a non-empty Keys query value replaces it through deserialization; on postback
        /// the ViewState copy is used.
        /// </summary>
        private void InitAllKeys()
        {
            this.Keys = this.Keys != null ?
                Keys : new tsbEstimateOverAgainstDAO.tsbEstimateOverAgainstView();

            //第一次進入此呼叫
            if (!IsPostBack)
            {
                string keys = this.QueryString.GetValue("Keys", true);
                if (!string.IsNullOrEmpty(keys))
                    Keys = keys.GetDeserializeData<tsbEstimateOverAgainstDAO.tsbEstimateOverAgainstView>();
            }
        }

        private void SetControlsEnable()
        {
        }

        /// <summary>
        /// The save button is shown for Add and Update and hidden for View, with FormStatus coming
        /// from the base page. Users without mode "2" lose the three editTd cells.
        /// </summary>
        private void SetControlsVisible()
        {
            if (FormStatus == PageFormStatus.Update ||
                FormStatus == PageFormStatus.Add)
                WebControlExt.SetControlVisible(this.Panel1, "btnSave", true);
            if (FormStatus == PageFormStatus.View)
                WebControlExt.SetControlVisible(this.Panel1, "btnSave", false);

            if (Mod != "2")
            {
                editTd00.Visible = false;
                editTd01.Visible = false;
                editTd02.Visible = false;
            }
                
        }

        #endregion

        #region Events

        #endregion

        #region Buttons

        /// <summary>
        /// Each estimate is checked and written in turn inside one TransactionScope, and enlisted
        /// changes are kept only if scope.Complete is reached.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            using (var scope = new TransactionScope())
            {
                try
                {
                    tsbEstimateOverAgainstDAO dao = new tsbEstimateOverAgainstDAO();

                    tsbEstimate tmpData = tsbSourceData01;
                    if (tmpData != null)
                    {
                        // The balance is the displayed estimate amount minus any amount already
                        // recorded in tsbPayOffset for this estimate; without a tsbPayOffset
                        // record, the full amount is the balance. Example: an estimate of 10000
                        // with 3000 offset leaves 7000, so an entry of 8000 is refused and 7000 is
                        // accepted.
                        tsbPayOffset data = new tsbPayOffsetDAO().getData(tmpData.tsbYear,
                            tmpData.tsbApplyNo, tmpData.tsbApplySeq, tmpData.tsbDecideNo, tmpData.tsbDecideSeq, tmpData.tsbEstimateNo);

                        int tsbEstimateMoney = 0;
                        if (data != null)
                            tsbEstimateMoney = DBConvert.ToInt(data.tsbEstimateMoney, 0);
                        tsbEstimateMoney = DBConvert.ToInt(labtsbEstimateMoney01.Text, 0) - tsbEstimateMoney;
                        int tsbEstiOverAgainstMoney = DBConvert.ToInt(txttsbEstiOverAgainstMoney01.Text, 0);
                        // Returning before scope.Complete lets the scope dispose uncompleted, so
                        // enlisted work is rolled back.
                        if (tsbEstimateMoney < tsbEstiOverAgainstMoney)
                        {
                            JavaScriptExt.Alert("估列高估沖銷總額(" + tsbEstiOverAgainstMoney + ")不得大於估列應付餘額(" + tsbEstimateMoney + ")！");
                            return;
                        }

                        // A positive amount creates or updates the record. Zero or less, the 0
                        // default included, removes any existing record instead.
                        if (DBConvert.ToInt(txttsbEstiOverAgainstMoney01.Text, 0) > 0)
                            DataEdit(tsbSourceData01, 1);
                        else
                        {
                            var OverAgainst = dao.getData(tmpData.tsbYear,
                            tmpData.tsbApplyNo, tmpData.tsbApplySeq, tmpData.tsbDecideNo, tmpData.tsbDecideSeq, tmpData.tsbEstimateNo);
                            if (OverAgainst != null)
                            {
                                dao.Del(OverAgainst);
                                dao.Save();
                            }
                        }
                    }
                    tmpData = tsbSourceData02;
                    if (tmpData != null)
                    {
                        tsbPayOffset data = new tsbPayOffsetDAO().getData(tmpData.tsbYear,
                            tmpData.tsbApplyNo, tmpData.tsbApplySeq, tmpData.tsbDecideNo, tmpData.tsbDecideSeq, tmpData.tsbEstimateNo);

                        int tsbEstimateMoney = 0;
                        if (data != null)
                            tsbEstimateMoney = DBConvert.ToInt(data.tsbEstimateMoney, 0);
                        tsbEstimateMoney = DBConvert.ToInt(labtsbEstimateMoney02.Text, 0) - tsbEstimateMoney;
                        int tsbEstiOverAgainstMoney = DBConvert.ToInt(txttsbEstiOverAgainstMoney02.Text, 0);
                        // Failing here also rolls back any mid-year save or delete enlisted above,
                        // because Complete is never reached.
                        if (tsbEstimateMoney < tsbEstiOverAgainstMoney)
                        {
                            JavaScriptExt.Alert("估列高估沖銷總額(" + tsbEstiOverAgainstMoney + ")不得大於估列應付餘額(" + tsbEstimateMoney + ")！");
                            return;
                        }

                        if (DBConvert.ToInt(txttsbEstiOverAgainstMoney02.Text, 0) > 0)
                            DataEdit(tsbSourceData02, 2);
                        else
                        {
                            var OverAgainst = dao.getData(tmpData.tsbYear,
                            tmpData.tsbApplyNo, tmpData.tsbApplySeq, tmpData.tsbDecideNo, tmpData.tsbDecideSeq, tmpData.tsbEstimateNo);
                            if (OverAgainst != null)
                            {
                                dao.Del(OverAgainst);
                                dao.Save();
                                dao.Dispose();
                            }
                        }
                    }
                    // Reached only when both present estimates pass their checks.
                    scope.Complete();

                    // After a short delay the script shows the alert and reloads the parent list
                    // with &WIN=0 appended. Default's Page_Load takes that as a return and
                    // restores its search. The script then closes this window through the parent's
                    // Kendo window helper.
                    string script = @"
setTimeout(function(){
    alert('資料更新成功！');
    parent.location.href = parent.location.href + encodeURI('&WIN=0');
    parent.MyLibraryJs.JqPluginExt.fnKendoWindowClose();
}, 50);
";
                    JavaScriptExt.RegisterStartupJS("save", script);
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("儲存", ex);
                }
            }
        }

        /// <summary>
        /// Creates or updates the over-against record for one estimate, using its own DAO and
        /// saving before it returns. Type 1 reads the mid-year (01) controls and type 2 the
        /// year-end (02) controls; any other type only updates the modify stamps.
        /// </summary>
        private void DataEdit(tsbEstimate tmpData,int type)
        {
            tsbEstimateOverAgainstDAO dao = new tsbEstimateOverAgainstDAO();
            tsbEstimateOverAgainst model = dao.getData(tmpData.tsbYear,
                tmpData.tsbApplyNo, tmpData.tsbApplySeq, tmpData.tsbDecideNo, tmpData.tsbDecideSeq, tmpData.tsbEstimateNo);
           
            // A new record copies the key, budget, payee, plan and outlay fields from the estimate
            // and gets the creator and creation time. tsbEstiOverAgainstDate is set only here, so
            // later edits keep the first date.
            if (model == null)
            {
                model = new tsbEstimateOverAgainst();
                model.tsbYear = tmpData.tsbYear;
                model.tsbApplyNo = tmpData.tsbApplyNo;
                model.tsbApplySeq = tmpData.tsbApplySeq;
                model.tsbDecideNo = tmpData.tsbDecideNo;
                model.tsbDecideSeq = tmpData.tsbDecideSeq;
                model.tsbEstimateNo = tmpData.tsbEstimateNo;

                model.tsbEstimateType = tmpData.tsbEstimateType;
                model.tsbBgtYear = tmpData.tsbBgtYear;
                model.tsbBgtMonth = tmpData.tsbBgtMonth;
                model.tsbPayeeNo = tmpData.tsbPayeeNo;
                model.tsbPayeeName = tmpData.tsbPayeeName;
                model.tsbPlanCode = tmpData.tsbPlanCode;
                model.tsbOutlayYear = tmpData.tsbOutlayYear;
                model.tsbOutlayCode = tmpData.tsbOutlayCode;
                model.tsbBgtSourceCode = tmpData.tsbBgtSourceCode;
                model.tsbAccKind = tmpData.tsbAccKind;
                model.tsbBizCode = tmpData.tsbBizCode;
                model.tsbBgtDepCode = tmpData.tsbBgtDepCode;
                model.tsbCreateDTime = DateTime.Now;
                model.tsbCreateUser = UserName;
                model.tsbEstiOverAgainstDate = DateTime.Now.Date;
                dao.Add(model);
            }
            // The modify stamps are set on every call, whether the record is new or existing.
            model.tsbModifyDTime = DateTime.Now;
            model.tsbModifyUser = UserName;

            switch (type)
            {
                case 1:
                        model.tsbEstiOverAgainstMoney = DBConvert.ToInt(txttsbEstiOverAgainstMoney01.Text, 0);
                        // Checked sets pass flag "1" with today's date and the current user;
                        // unchecked clears both and sets "0".
                        if (chkNo01.Checked)
                        {
                            model.tsbPassDTime = DateTime.Now.Date;
                            model.tsbPassUser = UserName;
                            model.tsbPassFlag = "1";
                        }
                        else
                        {
                            model.tsbPassDTime = null;
                            model.tsbPassUser = null;
                            model.tsbPassFlag = "0";
                        }
                    break;
                case 2:
                        model.tsbEstiOverAgainstMoney = DBConvert.ToInt(txttsbEstiOverAgainstMoney02.Text, 0);

                        if (chkNo02.Checked)
                        {
                            model.tsbPassDTime = DateTime.Now.Date;
                            model.tsbPassUser = UserName;
                            model.tsbPassFlag = "1";
                        }
                        else
                        {
                            model.tsbPassDTime = null;
                            model.tsbPassUser = null;
                            model.tsbPassFlag = "0";
                        }
                    break;
                default:
                    break;
            }
            // Save persists the added or changed model, and the caller's TransactionScope decides
            // whether that change stays.
            dao.Save();
            dao.Dispose();
        }

        #endregion
    }
}
