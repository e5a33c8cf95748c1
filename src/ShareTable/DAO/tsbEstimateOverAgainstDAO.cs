using System;
using System.Collections.Generic;
using System.Linq;
using DBModel;
using MyLibrary;

namespace ShareTable.DAO
{
    /// <summary>
    /// The write-offs of over-estimates. Add, Del and the records that getData returns are kept until
    /// Save writes them: what was added, what may have changed since getData, and what was deleted.
    /// </summary>
    public class tsbEstimateOverAgainstDAO : DAOBase
    {
        /// <summary>A decision as the list shows and searches it.</summary>
        [Serializable]
        public class tsbEstimateOverAgainstView : tsbDecideKey
        {
            public string tsbApplyWordNum { get; set; }
            public string tsbWorkUnitNo { get; set; }
            public string tsbWorkUnitName { get; set; }
            public string tsbTrustSubsidyName { get; set; }
            public string tsbPlanCode { get; set; }
            public string tsbPayeeName { get; set; }
        }

        /// <summary>An estimate of a decision with its write-off, if any.</summary>
        public class tsbEstMoneyView
        {
            public string tsbEstimateType { get; set; }
            public int tsbEstimateMoney { get; set; }
            public int tsbEstiOverAgainstMoney { get; set; }
            public string tsbPassFlag { get; set; }
        }

        private const string Keys5 = "tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq";

        private readonly List<tsbEstimateOverAgainst> added = new List<tsbEstimateOverAgainst>();
        private readonly List<tsbEstimateOverAgainst> loaded = new List<tsbEstimateOverAgainst>();
        private readonly List<tsbEstimateOverAgainst> deleted = new List<tsbEstimateOverAgainst>();

        /// <summary>
        /// One page of the decisions of the search's year that have an estimate matching the search:
        /// dated on or before tsbEstimateDate (a ROC date such as 115/12/13), of the work unit and the
        /// plan, and whose apply word/number, trust/subsidy name and payee name contain the text given.
        /// </summary>
        public IEnumerable<tsbEstimateOverAgainstView> get_List(Dictionary<string, string> search, int pageIndex, int pageSize, out int total)
        {
            string[] date = (search.GetValue("tsbEstimateDate", true) ?? "").Split('/');
            string sql = "SELECT " + Keys5 + ", tsbApplyWordNum, tsbWorkUnitNo, depName AS tsbWorkUnitName, tsbTrustSubsidyName," +
                " MIN(tsbPlanCode) AS tsbPlanCode, MIN(tsbPayeeName) AS tsbPayeeName" +
                " FROM tsbDecide JOIN tsbEstimate USING (" + Keys5 + ") LEFT JOIN codDepartName ON depNo = tsbWorkUnitNo" +
                " WHERE tsbYear = @p0 AND (@p1 = '' OR tsbEstimateDate <= @p1) AND tsbApplyWordNum LIKE '%' || @p2 || '%'" +
                " AND (@p3 = '' OR tsbWorkUnitNo = @p3) AND (@p4 = '' OR tsbPlanCode = @p4)" +
                " AND tsbTrustSubsidyName LIKE '%' || @p5 || '%' AND tsbPayeeName LIKE '%' || @p6 || '%'" +
                " GROUP BY " + Keys5;
            object[] args =
            {
                search.GetValue("tsbYear", true),
                date.Length == 3 ? (date[0].GetInt() + 1911) + "-" + date[1].PadLeft(2, '0') + "-" + date[2].PadLeft(2, '0') : "",
                search.GetValue("tsbApplyWordNum", true) ?? "",
                search.GetValue("tsbWorkUnitNo", true) ?? "",
                search.GetValue("tsbPlanCode", true) ?? "",
                search.GetValue("tsbTrustSubsidyName", true) ?? "",
                search.GetValue("tsbPayeeName", true) ?? "",
                pageSize,
                pageIndex * pageSize
            };
            total = Convert.ToInt32(Scalar("SELECT COUNT(*) FROM (" + sql + ")", args));
            return Query<tsbEstimateOverAgainstView>(sql + " ORDER BY " + Keys5 + " LIMIT @p7 OFFSET @p8", args);
        }

        /// <summary>The estimates of a decision with their write-offs, mid-year first.</summary>
        public List<tsbEstMoneyView> getList(short year, string applyNo, short applySeq, string decideNo, short decideSeq)
        {
            return Query<tsbEstMoneyView>("SELECT tsbEstimateType, tsbEstimateMoney, tsbEstiOverAgainstMoney, tsbPassFlag" +
                " FROM tsbEstimate LEFT JOIN tsbEstimateOverAgainst USING (" + Keys5 + ", tsbEstimateNo, tsbEstimateType)" +
                " WHERE " + DecideKeys + " ORDER BY tsbEstimateType", year, applyNo, applySeq, decideNo, decideSeq);
        }

        public tsbEstimateOverAgainst getData(short year, string applyNo, short applySeq, string decideNo, short decideSeq, short estimateNo)
        {
            tsbEstimateOverAgainst model = Query<tsbEstimateOverAgainst>("SELECT * FROM tsbEstimateOverAgainst WHERE " + EstimateKeys,
                year, applyNo, applySeq, decideNo, decideSeq, estimateNo).FirstOrDefault();
            if (model != null)
                loaded.Add(model);
            return model;
        }

        public void Add(tsbEstimateOverAgainst model)
        {
            added.Add(model);
        }

        public void Del(tsbEstimateOverAgainst model)
        {
            deleted.Add(model);
        }

        public void Save()
        {
            var props = typeof(tsbEstimateOverAgainst).GetProperties();
            string insert = "INSERT OR REPLACE INTO tsbEstimateOverAgainst (" + string.Join(", ", props.Select(p => p.Name)) +
                ") VALUES (" + string.Join(", ", props.Select((p, i) => "@p" + i)) + ")";
            foreach (var model in added.Union(loaded).Except(deleted))
                Execute(insert, props.Select(p => p.GetValue(model)).ToArray());
            foreach (var model in deleted)
                Execute("DELETE FROM tsbEstimateOverAgainst WHERE " + EstimateKeys, model.tsbYear, model.tsbApplyNo,
                    model.tsbApplySeq, model.tsbDecideNo, model.tsbDecideSeq, model.tsbEstimateNo);
            Dispose();
        }

        /// <summary>Forgets what is kept for Save; the DAO can be used again afterwards.</summary>
        public override void Dispose()
        {
            added.Clear();
            loaded.Clear();
            deleted.Clear();
        }
    }
}
