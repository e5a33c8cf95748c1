using System;

namespace DBModel
{
    /// <summary>The 5 keys of a decision of a trust or subsidy application.</summary>
    [Serializable]
    public class tsbDecideKey
    {
        public short tsbYear { get; set; }
        public string tsbApplyNo { get; set; }
        public short tsbApplySeq { get; set; }
        public string tsbDecideNo { get; set; }
        public short tsbDecideSeq { get; set; }
    }

    /// <summary>The 6 keys of an estimate of a decision.</summary>
    [Serializable]
    public class tsbEstimateKey : tsbDecideKey
    {
        public short tsbEstimateNo { get; set; }
    }

    /// <summary>The type ("0" mid-year, "1" year-end), payee and budget of an estimate, which its write-off copies.</summary>
    [Serializable]
    public class tsbEstimateBudget : tsbEstimateKey
    {
        public string tsbEstimateType { get; set; }
        public short? tsbBgtYear { get; set; }
        public short? tsbBgtMonth { get; set; }
        public string tsbPayeeNo { get; set; }
        public string tsbPayeeName { get; set; }
        public string tsbPlanCode { get; set; }
        public short? tsbOutlayYear { get; set; }
        public string tsbOutlayCode { get; set; }
        public string tsbBgtSourceCode { get; set; }
        public string tsbAccKind { get; set; }
        public string tsbBizCode { get; set; }
        public string tsbBgtDepCode { get; set; }
    }

    /// <summary>An estimate payable.</summary>
    [Serializable]
    public class tsbEstimate : tsbEstimateBudget
    {
        public int tsbEstimateMoney { get; set; }
    }

    /// <summary>The write-off of an over-estimate, one per estimate.</summary>
    [Serializable]
    public class tsbEstimateOverAgainst : tsbEstimateBudget
    {
        public DateTime? tsbEstiOverAgainstDate { get; set; }
        public int tsbEstiOverAgainstMoney { get; set; }
        public string tsbPassFlag { get; set; }
        public DateTime? tsbPassDTime { get; set; }
        public string tsbPassUser { get; set; }
        public DateTime? tsbCreateDTime { get; set; }
        public string tsbCreateUser { get; set; }
        public DateTime? tsbModifyDTime { get; set; }
        public string tsbModifyUser { get; set; }
    }

    /// <summary>What has been paid against an estimate.</summary>
    [Serializable]
    public class tsbPayOffset : tsbEstimateKey
    {
        public int tsbEstimateMoney { get; set; }
    }

    [Serializable]
    public class codOutlayCode
    {
        public short oulYear { get; set; }
        public string oulOutlayCode { get; set; }
        public string oulOutlayName { get; set; }
    }
}
