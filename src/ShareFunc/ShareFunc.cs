/*
 * Fills and reads the controls of list pages: a plan drop-down built from a DataTable, and a
 * search panel whose TextBoxes and DropDownLists map to search values by ID minus a three-letter
 * prefix. SetSearchValue copies the panel into a dictionary, SetSearchCtrls writes a dictionary
 * back into the controls, and ClearCtrlsData blanks them, so one dictionary can carry a search
 * across requests.
 */
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ShareFunc
{
    public static class TmbmFunc
    {
        /// <summary>A blank item for all plans, then "[code] name" valued by the code.</summary>
        public static void BindPlanDDL(DropDownList ddl, DataTable dt)
        {
            ddl.Items.Clear();
            // The blank item's value "" stands for any plan, because the list query skips the plan
            // filter when the value is "".
            ddl.Items.Add(new ListItem("", ""));
            foreach (DataRow row in dt.Rows)
                ddl.Items.Add(new ListItem("[" + row["pcoPlanCode"] + "] " + row["pcoPlanName"], row["pcoPlanCode"].ToString()));
        }
    }

    /// <summary>
    /// Search panels: each TextBox "txtX" and DropDownList "ddlX" is the search value "X".
    /// </summary>
    public static class DataFunc
    {
        public static void SetSearchValue(Dictionary<string, string> dict, Control panel, string year)
        {
            // Only the panel's direct children are read; controls nested deeper are not.
            foreach (Control c in panel.Controls)
            {
                // The prefix is dropped, so "txttsbPlanCode" becomes the key "tsbPlanCode".
                if (c is TextBox)
                    dict[c.ID.Substring(3)] = ((TextBox)c).Text.Trim();
                else if (c is DropDownList)
                    dict[c.ID.Substring(3)] = ((DropDownList)c).SelectedValue;
            }
            // The year is written last, so it overrides any panel control that maps to "tsbYear".
            dict["tsbYear"] = year;
        }

        public static void SetSearchCtrls(ControlCollection controls, Dictionary<string, string> dict)
        {
            foreach (Control c in controls)
            {
                string value;
                // Controls with no ID are skipped. Controls whose key is not in the dictionary
                // keep what they show.
                if (c.ID == null || !dict.TryGetValue(c.ID.Substring(3), out value))
                    continue;
                if (c is TextBox)
                    ((TextBox)c).Text = value;
                else if (c is DropDownList)
                {
                    // IndexOf gives -1 when no item has the value, and that clears the selection.
                    ListItemCollection items = ((DropDownList)c).Items;
                    ((DropDownList)c).SelectedIndex = items.IndexOf(items.FindByValue(value));
                }
            }
        }

        /// <summary>Empties the search controls; the work unit goes back to UnitNo unless Mod is "2".</summary>
        public static void ClearCtrlsData(ControlCollection controls, int DefYear, string UnitNo, string Mod)
        {
            foreach (Control c in controls)
            {
                if (c is TextBox)
                    ((TextBox)c).Text = "";
                else if (c is DropDownList)
                {
                    DropDownList ddl = (DropDownList)c;
                    ddl.ClearSelection();
                    // In mode "2" the work unit is left blank. In any other mode it goes back to
                    // the signed-in user's unit.
                    if (ddl.ID.EndsWith("WorkUnitNo") && Mod != "2")
                        ddl.SelectedValue = UnitNo;
                }
            }
        }
    }
}
