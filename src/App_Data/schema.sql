-- The module's tables: menu permissions, codes, decisions, their estimates, what was paid and the write-offs.
CREATE TABLE sysMenuBase (mnuMenuID TEXT, mnuUserSysNo INTEGER, mnuMod TEXT, PRIMARY KEY (mnuMenuID, mnuUserSysNo));
CREATE TABLE codDepartName (depNo TEXT PRIMARY KEY, depName TEXT);
CREATE TABLE codPlanCode (pcoYear INTEGER, pcoPlanCode TEXT, pcoPlanName TEXT, PRIMARY KEY (pcoYear, pcoPlanCode));
CREATE TABLE codOutlayCode (oulYear INTEGER, oulOutlayCode TEXT, oulOutlayName TEXT, PRIMARY KEY (oulYear, oulOutlayCode));
CREATE TABLE tsbDecide (
    tsbYear INTEGER, tsbApplyNo TEXT, tsbApplySeq INTEGER, tsbDecideNo TEXT, tsbDecideSeq INTEGER,
    tsbApplyWordNum TEXT NOT NULL, tsbWorkUnitNo TEXT NOT NULL, tsbTrustSubsidyName TEXT NOT NULL,
    PRIMARY KEY (tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq));
CREATE TABLE tsbEstimate (
    tsbYear INTEGER, tsbApplyNo TEXT, tsbApplySeq INTEGER, tsbDecideNo TEXT, tsbDecideSeq INTEGER, tsbEstimateNo INTEGER,
    tsbEstimateType TEXT, tsbEstimateDate TEXT, tsbEstimateMoney INTEGER, tsbBgtYear INTEGER, tsbBgtMonth INTEGER,
    tsbPayeeNo TEXT, tsbPayeeName TEXT NOT NULL, tsbPlanCode TEXT, tsbOutlayYear INTEGER, tsbOutlayCode TEXT,
    tsbBgtSourceCode TEXT, tsbAccKind TEXT, tsbBizCode TEXT, tsbBgtDepCode TEXT,
    PRIMARY KEY (tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq, tsbEstimateNo));
CREATE TABLE tsbPayOffset (
    tsbYear INTEGER, tsbApplyNo TEXT, tsbApplySeq INTEGER, tsbDecideNo TEXT, tsbDecideSeq INTEGER, tsbEstimateNo INTEGER,
    tsbEstimateMoney INTEGER,
    PRIMARY KEY (tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq, tsbEstimateNo));
CREATE TABLE tsbEstimateOverAgainst (
    tsbYear INTEGER, tsbApplyNo TEXT, tsbApplySeq INTEGER, tsbDecideNo TEXT, tsbDecideSeq INTEGER, tsbEstimateNo INTEGER,
    tsbEstimateType TEXT, tsbBgtYear INTEGER, tsbBgtMonth INTEGER, tsbPayeeNo TEXT, tsbPayeeName TEXT, tsbPlanCode TEXT,
    tsbOutlayYear INTEGER, tsbOutlayCode TEXT, tsbBgtSourceCode TEXT, tsbAccKind TEXT, tsbBizCode TEXT, tsbBgtDepCode TEXT,
    tsbEstiOverAgainstDate DATETIME, tsbEstiOverAgainstMoney INTEGER, tsbPassFlag TEXT, tsbPassDTime DATETIME, tsbPassUser TEXT,
    tsbCreateDTime DATETIME, tsbCreateUser TEXT, tsbModifyDTime DATETIME, tsbModifyUser TEXT,
    PRIMARY KEY (tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq, tsbEstimateNo));
