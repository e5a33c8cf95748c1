/*
 * Page-setting models. Default reads PageSize from its model, and Modify stores its model in
 * ViewState, which requires the Serializable attribute.
 */
using System;

namespace tsbEstimateOverAgainstT.Web.ViewModels.FrmtsbEstimateOverAgainstT_tsbEstimateOverAgainst
{
    [Serializable]
    public class DefaultPageSettingViewModel
    {
        public DefaultPageSettingViewModel()
        {
            // Default grid page size of 10 rows.
            this.PageSize = 10;
        }

        public int PageSize { get; set; }

    }
    [Serializable]
    public class ModifyPageSettingViewModel
    {
        public ModifyPageSettingViewModel()
        {
        }
    }
    [Serializable]
    public class ViewPageSettingViewModel
    {
        public ViewPageSettingViewModel()
        {
        }
    }
}
