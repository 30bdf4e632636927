-- Database structure (SQL Server Compact). Database.SqlDB creates a missing database file from
-- this script; statements are separated by GO lines.

-- System configuration, one row: SystemConfig.ReadSysConfig fills the SystemConfig fields of the
-- same names; MachineInfo reads regcnt/appnumber and sets cryptoinfo.
CREATE TABLE systemconfig (
    shopcode nvarchar(50) NULL,
    managershopcode nvarchar(50) NULL,
    unittype nvarchar(20) NULL,
    companyname nvarchar(100) NULL,
    dbversion nvarchar(20) NULL,
    [Version] nvarchar(20) NULL,
    serverip nvarchar(50) NULL,
    serverport nvarchar(10) NULL,
    fileserverport nvarchar(10) NULL,
    imagesavepath nvarchar(255) NULL,
    imagenameformat int NULL,
    dbbackpath nvarchar(255) NULL,
    updatepackagename nvarchar(255) NULL,
    STOCKBUYSYSTEM_INTERNET nvarchar(50) NULL,
    MCBUYSYSTEM_INTERNET nvarchar(50) NULL,
    appnumber int NULL,
    usernumber int NULL,
    regcnt int NULL,
    cryptoinfo nvarchar(50) NULL,
    shopregsv nvarchar(100) NULL,
    adminregsv nvarchar(100) NULL,
    weightprecision int NULL,
    displaygoldprice int NULL,
    SalebilldetailPrint int NULL,
    netmode bit NULL,
    limitcode bit NULL,
    bcmode bit NULL,
    jbtime nvarchar(20) NULL,
    codemode int NULL,
    leftweightflag int NULL,
    edition int NULL,
    initstate int NULL,
    initflag bit NULL,
    validmonth tinyint NULL,
    licensemode bit NULL,
    tryusedate nvarchar(30) NULL,
    rundate nvarchar(30) NULL,
    systemtime nvarchar(30) NULL,
    servicedate nvarchar(30) NULL,
    registerdate nvarchar(30) NULL
)
GO
-- A deployed database on a service term: the licence checks decide whether it runs.
INSERT INTO systemconfig (initstate, validmonth, licensemode, unittype) VALUES (1, 0, 0, '0')
GO

-- Feature switches (SoftFuncConfig).
CREATE TABLE T_Soft_FuncConfig (
    funid nvarchar(50) NOT NULL PRIMARY KEY,
    funname nvarchar(100) NULL,
    funenable tinyint NULL
)
GO

-- Printer of each kind of print job (PrinterConfig).
CREATE TABLE printerconfig (
    printtype nvarchar(50) NOT NULL PRIMARY KEY,
    printername nvarchar(255) NULL
)
GO

-- Schema versions recorded (version x 100).
CREATE TABLE schemainfo (
    version int NOT NULL PRIMARY KEY
)
GO

-- Command queue of the command server (UpCmdLogicLayer.TempCmdBackup).
-- cmd_direct: 1 sent down, 2 sent up.
CREATE TABLE sendcmdtobasehall (
    id int IDENTITY(1,1) PRIMARY KEY,
    cmd_class nvarchar(100) NULL,
    cmd_param ntext NULL,
    cmd_direct int NULL,
    cmd_origin int NULL,
    last_id bigint NULL,
    cmddatetime datetime DEFAULT GETDATE(),
    cmd_result int NULL,
    chat_flag int NULL,
    chat_datetime datetime NULL
)
GO
-- How many days a queued command stays valid (QueryCmd).
CREATE TABLE VWithoutDel (
    intervalday int NOT NULL
)
GO
INSERT INTO VWithoutDel (intervalday) VALUES (7)
GO

-- Operators (EmployeeInfo). password is the MD5 of opcode and password together
-- (SystemConfigMd5.MakeValueMd5); the administrator admin signs in with the password admin.
CREATE TABLE CF_OpRight (
    OpCODE nvarchar(20) NOT NULL PRIMARY KEY,
    [password] nvarchar(64) NULL,
    Username nvarchar(50) NULL,
    Grp nvarchar(20) NULL,
    Shopcode nvarchar(20) NULL,
    PosID nvarchar(20) NULL,
    Dempment nvarchar(50) NULL,
    Area nvarchar(50) NULL,
    netareaid int NULL,
    Powerid nvarchar(20) NULL,
    Recommendid nvarchar(20) NULL,
    Starttime datetime NULL,
    Endtime datetime NULL,
    Remark nvarchar(255) NULL,
    [TimeStamp] datetime NULL,
    pym nvarchar(50) NULL,
    roleid int NULL,
    telphone nvarchar(30) NULL,
    userlevel int NULL
)
GO
INSERT INTO CF_OpRight (OpCODE, [password], Username, roleid) VALUES ('admin', 'f6fdffe48c908deb0f4c3bd36c032e72', '管理员', 1)
GO

-- Logic layer (010): tables and columns its plain SQL uses.

-- Stock-in records (WareInInfo) and the counters they go to.
CREATE TABLE WareIn (
    WareInID bigint NULL,
    BillNum nvarchar(50) NULL,
    BarCode nvarchar(50) NULL,
    WareName nvarchar(100) NULL,
    GoldCode int NULL,
    StoneCode int NULL,
    StyleCode int NULL,
    Flag int NULL,
    ClassCode int NULL,
    GoldPriceID int NULL,
    Amount numeric(18,4) NULL,
    GoldWeight numeric(18,4) NULL,
    GoldInPrice numeric(18,4) NULL,
    PerInPrice numeric(18,4) NULL,
    Fee numeric(18,4) NULL,
    PerPrice numeric(18,4) NULL,
    CounterCode nvarchar(50) NULL,
    InDate datetime NULL,
    OpCode nvarchar(50) NULL,
    FactoryCode nvarchar(50) NULL,
    ManagerCode nvarchar(50) NULL,
    Remark nvarchar(255) NULL,
    EvaluatePriceFlag int NULL
)
GO
CREATE TABLE Counter (
    CounterCode nvarchar(50) NOT NULL,
    CounterName nvarchar(100) NULL,
    ShopCode nvarchar(50) NULL
)
GO
-- Retail sale lines (SaleHistoryInfo reports and bill print).
CREATE TABLE shangping (
    autoid int IDENTITY(1,1) NOT NULL,
    salebillnum nvarchar(50) NULL,
    customcode nvarchar(50) NULL,
    paymode nvarchar(20) NULL,
    datetime datetime NULL,
    warecode nvarchar(50) NULL,
    exStr nvarchar(100) NULL,
    warename nvarchar(100) NULL,
    bsloss numeric(18,4) NULL,
    price numeric(18,4) NULL,
    fprice numeric(18,4) NULL,
    changeamount numeric(18,4) NULL,
    quantity numeric(18,4) NULL,
    salecount numeric(18,4) NULL,
    salemoney numeric(18,4) NULL,
    memid nvarchar(50) NULL,
    jifenamt numeric(18,4) NULL,
    zk numeric(18,4) NULL,
    Sellflag nvarchar(10) NULL
)
GO
-- Members (VipInfo), their card types, sales, prepaid balance and score history.
CREATE TABLE vipinfo (
    vipcardid nvarchar(50) NOT NULL,
    vipname nvarchar(50) NULL,
    pym nvarchar(50) NULL,
    cardtype nvarchar(20) NULL,
    telephone nvarchar(50) NULL,
    Password nvarchar(100) NULL,
    score numeric(18,4) NULL,
    convert2Money numeric(18,4) NULL,
    scoreCalType int NULL,
    totalmoney numeric(18,4) NULL,
    accounttype int NULL,
    shopcodes nvarchar(255) NULL,
    ShopCode nvarchar(50) NULL
)
GO
CREATE TABLE cardtype (
    cardtype nvarchar(20) NOT NULL,
    cardname nvarchar(50) NULL
)
GO
CREATE TABLE saleinfo (
    billnum nvarchar(50) NULL,
    vipcardid nvarchar(50) NULL,
    saledate datetime NULL,
    billstate int NULL
)
GO
CREATE TABLE vipbyblock (
    vipcardid nvarchar(50) NOT NULL,
    residue numeric(18,4) NULL
)
GO
CREATE TABLE scorechange (
    serialid nvarchar(50) NULL,
    billnum nvarchar(50) NULL,
    vipcardid nvarchar(50) NULL,
    subtotalscore numeric(18,4) NULL,
    totalscore numeric(18,4) NULL,
    saledate datetime NULL,
    shopcode nvarchar(50) NULL,
    opcode nvarchar(50) NULL,
    remark nvarchar(255) NULL,
    opdate datetime NULL
)
GO
-- Ware categories (WareClassInfo).
CREATE TABLE tb_jc_warecalssinfo (
    classcode int IDENTITY(1,1) NOT NULL,
    classname nvarchar(50) NULL,
    classify nvarchar(50) NULL,
    saleMode nvarchar(20) NULL,
    left18 tinyint NULL
)
GO
-- Operator rights (PowerInfo): quxian is the right's number (UIForm Enum_Power / Enum_SpecialPower),
-- qxlb its kind (0 right, 1 special right), qxmk where it applies (0 server, 1 client, 2 both).
CREATE TABLE t_csrypriority (
    csry_id nvarchar(50) NOT NULL,
    qxlb tinyint NULL,
    quxian nvarchar(50) NULL,
    qxmk nvarchar(10) NULL,
    managecode nvarchar(50) NULL
)
GO
-- Each operator's last choice per function (UserOpStatusInfo).
CREATE TABLE userstatus (
    opcode nvarchar(50) NOT NULL,
    projectid int NOT NULL,
    lastvalue nvarchar(255) NULL
)
GO
-- Label templates (LabelModelDesign): configinfo holds the saved report template.
CREATE TABLE Fp_NonWarewayCode (
    labelname nvarchar(100) NOT NULL,
    issel tinyint NULL,
    configinfo ntext NULL
)
GO
-- SMS history (SmsHistoryInfo): Save queues a message with status 0; SmsDealer sends the rows with
-- status 0 and marks them by smsid (1 sent, 2 refused by the platform).
CREATE TABLE T_Sms_History (
    smsid bigint IDENTITY(1,1) PRIMARY KEY,
    tID int NULL,
    shopcode nvarchar(50) NULL,
    telephone nvarchar(1000) NULL,
    message nvarchar(4000) NULL,
    status int NULL,
    sendid nvarchar(50) NULL,
    serverid int NULL,
    cashier nvarchar(50) NULL,
    maketime nvarchar(50) NULL,
    thetime nvarchar(50) NULL,
    type nvarchar(20) NULL,
    failmessage nvarchar(255) NULL,
    success int NULL,
    sendtimes int NULL,
    exectime datetime NULL
)
GO
