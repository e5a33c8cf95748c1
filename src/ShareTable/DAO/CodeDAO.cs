/*
 * Read-only DAOs for the menu mode, work units, plan codes, outlay codes, estimates and payments.
 * Each is a thin SQL wrapper over DAOBase's Query and Scalar, with values bound as @p0, @p1 and so
 * on. The estimate and payment queries reuse DecideKeys and EstimateKeys, so their arguments must
 * come in the order year, apply no, apply seq, decide no, decide seq, then estimate no.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBModel;

namespace ShareTable.DAO
{
    public class sysMenuBaseDAO : DAOBase
    {
        /// <summary>The user's mode on the menu, "" when the user has no permission on it.</summary>
        public string checkMenu(string menuId, short userSysNo)
        {
            // When there is no row, Scalar gives null, and Convert.ToString turns that into "".
            return Convert.ToString(Scalar("SELECT mnuMod FROM sysMenuBase WHERE mnuMenuID = @p0 AND mnuUserSysNo = @p1", menuId, userSysNo));
        }
    }

    /// <summary>The work units.</summary>
    public class codDepartNameDAO : DAOBase
    {
        public class codDepartNameView
        {
            public string depNo { get; set; }
            public string depName { get; set; }
        }

        public List<codDepartNameView> getList()
        {
            // Columns are mapped by name onto the view's properties, ordered by unit number.
            return Query<codDepartNameView>("SELECT depNo, depName FROM codDepartName ORDER BY depNo");
        }
    }

    public class codPlanCodeDAO : DAOBase
    {
        public class codPlanCodeView
        {
            public string pcoPlanCode { get; set; }
            public string pcoPlanName { get; set; }
        }

        public IEnumerable<codPlanCodeView> getList(int year)
        {
            // Only the plans of the given year are returned, ordered by code.
            return Query<codPlanCodeView>("SELECT pcoPlanCode, pcoPlanName FROM codPlanCode WHERE pcoYear = @p0 ORDER BY pcoPlanCode", year);
        }
    }

    public class codOutlayCodeDAO : DAOBase
    {
        public codOutlayCode getData(short year, string outlayCode)
        {
            // FirstOrDefault gives null when the code is not defined for that year.
            return Query<codOutlayCode>("SELECT * FROM codOutlayCode WHERE oulYear = @p0 AND oulOutlayCode = @p1", year, outlayCode).FirstOrDefault();
        }
    }

    public class tsbEstimateDAO : DAOBase
    {
        /// <summary>The estimates of a decision.</summary>
        public List<tsbEstimate> getList(short year, string applyNo, short applySeq, string decideNo, short decideSeq)
        {
            // Ordering by type puts "0" (mid-year) before "1" (year-end).
            return Query<tsbEstimate>("SELECT * FROM tsbEstimate WHERE " + DecideKeys + " ORDER BY tsbEstimateType",
                year, applyNo, applySeq, decideNo, decideSeq);
        }

        /// <summary>What has been paid against the estimates of a decision.</summary>
        public int getMoney(short year, string applyNo, short applySeq, string decideNo, short decideSeq)
        {
            // With no payment rows SUM is NULL, and IFNULL makes the result 0, so Convert.ToInt32
            // always receives a number.
            return Convert.ToInt32(Scalar("SELECT IFNULL(SUM(tsbEstimateMoney), 0) FROM tsbPayOffset WHERE " + DecideKeys,
                year, applyNo, applySeq, decideNo, decideSeq));
        }
    }

    public class tsbPayOffsetDAO : DAOBase
    {
        public tsbPayOffset getData(short year, string applyNo, short applySeq, string decideNo, short decideSeq, short estimateNo)
        {
            // The result is null when nothing has been paid against that estimate.
            return Query<tsbPayOffset>("SELECT * FROM tsbPayOffset WHERE " + EstimateKeys,
                year, applyNo, applySeq, decideNo, decideSeq, estimateNo).FirstOrDefault();
        }
    }
}
