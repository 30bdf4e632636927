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
    updatetm nvarchar(50) NULL,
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
    ShopCode nvarchar(50) NULL,
    pwd nvarchar(100) NULL,
    opcode nvarchar(50) NULL,
    Address nvarchar(255) NULL,
    money nvarchar(50) NULL,
    charge tinyint NULL,
    opdate datetime NULL,
    saveDate datetime NULL,
    savemoney numeric(18,4) NULL,
    remark nvarchar(255) NULL,
    birthday datetime NULL,
    marrayday datetime NULL,
    personid nvarchar(50) NULL,
    materialtype tinyint NULL,
    state int NULL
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
    opdate datetime NULL,
    toCode nvarchar(10) NULL,
    pricescore numeric(18,4) NULL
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
-- Error log (SysErrorLog).
CREATE TABLE T_Soft_ErrorLog (
    thetime datetime NULL,
    errorcode int NULL,
    errormessage nvarchar(1000) NULL,
    errorsource int NULL,
    shopcode nvarchar(50) NULL
)
GO
-- Bank cards of the pay modes (BankInfo).
CREATE TABLE BankInfo (
    CardIndex tinyint NULL,
    CardName nvarchar(50) NULL
)
GO
-- Wares or classes a shop sells without discount (NoSaleOffSet).
CREATE TABLE Ord_NoSaleOff (
    shopcode nvarchar(50) NULL,
    category smallint NULL,
    typeid smallint NULL,
    itemcode nvarchar(50) NULL,
    minvalue smallint NULL,
    maxvalue smallint NULL,
    status smallint NULL,
    opcode nvarchar(50) NULL
)
GO
-- SMS templates (SmsModelConfig).
CREATE TABLE T_Sms_ModelConfig (
    [id] int NOT NULL,
    [name] nvarchar(50) NULL,
    [content] nvarchar(500) NULL,
    [enable] tinyint NULL,
    [deviceid] nvarchar(50) NULL,
    [ip] nvarchar(50) NULL,
    [time] float NULL,
    [timetype] tinyint NULL,
    [step] smallint NULL
)
GO
-- Electronic scale settings, one row (eScaleConfig).
CREATE TABLE eScaleConfigTBL (
    IP nvarchar(50) NULL,
    Port nvarchar(10) NULL,
    UdpPort int NULL,
    AD0 nvarchar(20) NULL,
    AD1 nvarchar(20) NULL,
    MacAddr nvarchar(50) NULL,
    DHCP nvarchar(10) NULL,
    UdpCtrl tinyint NULL,
    HostName nvarchar(50) NULL,
    GateWay tinyint NULL
)
GO
-- Stock-take areas (CheckRangeSet).
CREATE TABLE SaleCheckRangeSet (
    ID int NULL,
    RangeName nvarchar(50) NULL,
    ShopCode nvarchar(50) NULL,
    CounterCode nvarchar(50) NULL,
    Stocks int NULL,
    Sales int NULL
)
GO
-- Accounting months (FinanceMonthInfo).
CREATE TABLE sstmonthaccInfo (
    cStartDay nvarchar(8) NULL,
    cStart datetime NULL,
    cEnd datetime NULL
)
GO
-- Service fee items (ServiceFeeProject).
CREATE TABLE t_dict_servicefeesetting (
    fservicefeevalue int NULL,
    servicecode nvarchar(50) NULL,
    servicename nvarchar(50) NULL,
    bstopflag float NULL,
    islogistics nvarchar(50) NULL
)
GO
-- Member score rules per shop (ScoreRuleSet).
CREATE TABLE t_score_set (
    shopcode nvarchar(50) NULL,
    scoretypecode smallint NULL,
    ruleparam float NULL,
    bstopflag tinyint NULL,
    bisfee tinyint NULL,
    bbirth2score tinyint NULL
)
GO
-- Payment settings (WxPayConfigInfo).
CREATE TABLE PayConfig (
    AttName nvarchar(50) NOT NULL,
    AttValue nvarchar(255) NULL
)
GO
-- Old gold buy-back rules (OldGoldBackSet).
CREATE TABLE goldbacksetinfo (
    opWtFrom smallint NULL,
    opWtTo smallint NULL,
    opWtMax smallint NULL,
    goldkind nvarchar(50) NULL,
    ctgrno smallint NULL,
    qulitfrom tinyint NULL,
    qulitto float NULL,
    minGoldWage float NULL,
    goldwagedotp float NULL,
    maxGoldWage float NULL,
    SetDate nvarchar(8) NULL,
    ifReset tinyint NULL,
    ifopemt tinyint NULL,
    name nvarchar(50) NULL,
    remark nvarchar(255) NULL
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
-- Customers' devices taken in for repair (CustomRepairInfo).
CREATE TABLE T_PreOwnedDevInfo (
    BillNum nvarchar(50) NULL,
    Settlement int NULL,
    IntervalDays int NULL,
    WholeMachine int NULL,
    MainBoard int NULL,
    ScreenModule int NULL,
    SongYou int NULL,
    Status int NULL,
    WholeLow float NULL,
    WholeHigh float NULL,
    PartLow float NULL,
    PartHigh float NULL,
    WorkerLow float NULL,
    WorkerHigh float NULL,
    BackLow float NULL,
    BackHigh float NULL,
    CreateTime datetime NULL,
    UpdateTime datetime NULL,
    FilierTime datetime NULL,
    OperateTime datetime NULL
)
GO
-- Discount lookups (SaleOffRate): wares sold without discount, ware rates, member level rates
-- and promotion rates with their validity dates.
CREATE TABLE sstWareSF (
    cWareCode nvarchar(50) NULL
)
GO
CREATE TABLE sstWareJY (
    cWareCode nvarchar(50) NULL,
    dValidBegin datetime NULL,
    dValidEnd datetime NULL,
    dRate float NULL,
    cOffType tinyint NULL
)
GO
CREATE TABLE sstWareVipJY (
    cWareCode nvarchar(50) NULL,
    cVipClassId nvarchar(20) NULL,
    dValidBegin datetime NULL,
    dValidEnd datetime NULL,
    dRate float NULL,
    cOffType tinyint NULL,
    cState tinyint NULL
)
GO
CREATE TABLE sstWareCardJY (
    cWareCode nvarchar(50) NULL,
    dValidBegin datetime NULL,
    dValidEnd datetime NULL,
    dRate float NULL,
    cOffType tinyint NULL
)
GO
-- Retail sale bills (SaleHistoryInfo): billid is a type letter followed by the date.
CREATE TABLE tblsalemain (
    billid nvarchar(50) NULL,
    occurtime datetime NULL,
    opcode nvarchar(50) NULL
)
GO
-- Member level discounts per shop (VipSaleOffSet).
CREATE TABLE vipOffSetConfig (
    recvshopcode nvarchar(50) NULL,
    billnum nvarchar(50) NULL,
    vipclassid tinyint NULL,
    classstyle nvarchar(50) NULL,
    sendpoint int NULL,
    offset nvarchar(20) NULL,
    TechOffset float NULL,
    opcode nvarchar(50) NULL
)
GO
-- Running numbers of statement, purchase and write-off codes per shop (SysCodeMaker).
CREATE TABLE mst_autocode (
    codetype int NULL,
    shopcode nvarchar(50) NULL,
    lastcodeid int NULL,
    truecodeid int NULL,
    codeend int NULL
)
GO
-- Registered shop machines (MachineInfo); their number is bounded by the licensed seat count.
CREATE TABLE regshop (
    machinecode nvarchar(100) NULL,
    cryptoinfo nvarchar(100) NULL,
    remark nvarchar(255) NULL,
    shopcode nvarchar(50) NULL,
    machinetype int NULL,
    netmode tinyint NULL,
    softver nvarchar(20) NULL,
    dbver nvarchar(20) NULL
)
GO
-- Signed configuration items (SystemConfigInfo): hash signs name and value.
CREATE TABLE config (
    name nvarchar(50) NOT NULL,
    value nvarchar(255) NULL,
    hash nvarchar(64) NULL,
    sortvalue int NULL,
    modifytime datetime NULL
)
GO
-- Consumables stock per shop (CGoodsIn).
CREATE TABLE cgoodskc (
    cgoodscode nvarchar(50) NULL,
    shopcode nvarchar(50) NULL,
    amount float NULL
)
GO
-- Gifts with their stock per shop (GiftIn).
CREATE TABLE gift_fullinfo (
    GiftCode nvarchar(50) NULL,
    PetName nvarchar(50) NULL,
    ShopCode nvarchar(50) NULL,
    Amount float NULL,
    SmallAmount float NULL
)
GO
-- Sales data hiding and purging settings (SaleDataConfig).
CREATE TABLE ZL_SaleDataConfig (
    hsfxshop nvarchar(50) NULL,
    action nvarchar(20) NULL,
    deldays int NULL,
    hidepercent smallint NULL,
    zjunit tinyint NULL
)
GO
-- Wares returned to the factory (WareBackFactory).
CREATE TABLE T_WareBack (
    BackBillNum nvarchar(50) NULL,
    CurrShopCode nvarchar(50) NULL,
    WareCode nvarchar(50) NULL,
    amt float NULL,
    BackAmt float NULL,
    BackType int NULL,
    BackDate datetime NULL
)
GO
-- Transfers between counters (DiaoboBillInfo).
CREATE TABLE counter_transfer (
    billnum nvarchar(50) NULL,
    chiefdate datetime NULL,
    outshopcode nvarchar(50) NULL,
    inshopcode nvarchar(50) NULL
)
GO
-- Red reversal of stock-in bills (WareInRed): the bill, its red lines, the download queue,
-- material stock, the cards of the red lines and the premium balance.
CREATE TABLE tbOpBill (
    Billnum nvarchar(50) NULL,
    Status int NULL
)
GO
CREATE TABLE tbRedin (
    Billnum nvarchar(50) NULL,
    Auditid int NULL,
    Irednum float NULL,
    Invaluation float NULL,
    AmountNum float NULL,
    Outvaluation float NULL
)
GO
CREATE TABLE tbDownloadInfo (
    Parameter nvarchar(50) NULL,
    DataType int NULL,
    Auditid int NULL
)
GO
CREATE TABLE tbDeclare (
    Warecode nvarchar(50) NULL,
    CurrAmount float NULL
)
GO
CREATE TABLE tbRedinLivecard (
    Billnum nvarchar(50) NULL,
    Warecode nvarchar(50) NULL
)
GO
CREATE TABLE tbMinPremiu (
    billnum nvarchar(50) NULL,
    Billtype nvarchar(10) NULL,
    Amount float NULL
)
GO
-- Operators' discount and profit limits (F3F4RightSet).
CREATE TABLE F3F4TBL (
    OPCODE nvarchar(20) NOT NULL,
    ISNEEDLIMIT tinyint NULL,
    PROFITMONEY float NULL,
    PROFITPERCENT float NULL
)
GO
-- Stock alarm levels (KcAlermSet).
CREATE TABLE KcAlermSet (
    ID int IDENTITY(1,1) PRIMARY KEY,
    spmc nvarchar(100) NULL,
    Amount float NULL,
    MinAmount float NULL,
    MaxAmount float NULL,
    IsMustInRate float NULL
)
GO
-- Sale lines of the retail reports (SaleHistoryInfo reports).
CREATE TABLE tblsaleitem (
    billid nvarchar(50) NULL,
    itemcode nvarchar(50) NULL,
    itemname nvarchar(100) NULL,
    counter nvarchar(50) NULL,
    salenum numeric(18,4) NULL,
    xjmoney numeric(18,4) NULL,
    yhkmoney numeric(18,4) NULL,
    smmoney numeric(18,4) NULL,
    totalmaoli numeric(18,4) NULL,
    occurtime datetime NULL,
    opcode nvarchar(50) NULL,
    cstcode nvarchar(50) NULL,
    sellingpoint nvarchar(50) NULL,
    factorycode nvarchar(50) NULL
)
GO
-- Price adjustment (InPriceModify.ModifySalePrice): stock lots, wares and the adjustment bill.
CREATE TABLE T_Productstock (
    PsID nvarchar(50) NULL,
    PsPublishPrice numeric(18,4) NULL
)
GO
CREATE TABLE T_Warestock (
    WareId nvarchar(50) NULL,
    publish_price numeric(18,4) NULL
)
GO
CREATE TABLE A_Assetsadjust (
    AuNum nvarchar(50) NULL,
    time nvarchar(30) NULL,
    employee_id nvarchar(50) NULL,
    formstate nvarchar(10) NULL,
    remark nvarchar(255) NULL,
    supplier_id nvarchar(50) NULL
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
-- Menu screens (日常业务, 日常业务.商品价格管理, 日常业务.日常盘点): tables and columns their logic reads.
-- 商品成本调整 (InPriceModify.ModifyCostPrice): the lot's cost and the ware's cost price.
ALTER TABLE T_Productstock ADD PsCost numeric(18,4) NULL
GO
ALTER TABLE T_Productstock ADD PsCostMoney numeric(18,4) NULL
GO
ALTER TABLE T_Warestock ADD CostPrice numeric(18,4) NULL
GO
-- 图片导入 (WareInInfo.MoveOnePic): a ware's picture path.
CREATE TABLE ware (
    warecode nvarchar(50) NULL,
    imagesavepath nvarchar(255) NULL
)
GO
-- 标签打印 (WareInInfo.QueryWareInfo4LabelPrint): the ware dictionary the labels print from.
CREATE TABLE t_dict_ware (
    warecode nvarchar(50) NULL,
    warename nvarchar(100) NULL,
    wareclasscode nvarchar(50) NULL,
    chrismasstreesflag nvarchar(10) NULL,
    nonwhitepage nvarchar(10) NULL,
    feedcontent nvarchar(255) NULL,
    wareshortname nvarchar(100) NULL,
    wareclass_sjclasscode nvarchar(50) NULL,
    banlisource nvarchar(50) NULL,
    warestate nvarchar(10) NULL,
    isbejsp int NULL,
    basicunit nvarchar(20) NULL,
    downunit nvarchar(20) NULL,
    specif nvarchar(100) NULL,
    productunit nvarchar(100) NULL,
    proddate nvarchar(30) NULL,
    prodyield nvarchar(50) NULL,
    costprice numeric(18,4) NULL,
    pf_price numeric(18,4) NULL,
    optimizeprice numeric(18,4) NULL,
    brand nvarchar(50) NULL,
    ishighvalue nvarchar(10) NULL,
    entershopdate nvarchar(30) NULL,
    lineprice numeric(18,4) NULL,
    manufacturingid nvarchar(50) NULL,
    batchnumber nvarchar(50) NULL,
    packquantity int NULL,
    serialnumber nvarchar(50) NULL,
    avgsaleamt numeric(18,4) NULL,
    stockupperlimit numeric(18,4) NULL,
    lowerlimit numeric(18,4) NULL,
    bccode nvarchar(50) NULL,
    sccode nvarchar(50) NULL,
    approvecode nvarchar(50) NULL,
    barcode nvarchar(50) NULL,
    buyercode nvarchar(50) NULL,
    download nvarchar(10) NULL,
    relationcode nvarchar(50) NULL
)
GO
-- 商品维修出库 (WareRepaireOut.AddDatas): the repair bill, its wares, and the wares it releases.
CREATE TABLE wWareRepaire (
    billnum nvarchar(50) NULL,
    staffno nvarchar(50) NULL,
    deptcode nvarchar(50) NULL,
    wrepaireflag nvarchar(20) NULL,
    remark nvarchar(255) NULL
)
GO
CREATE TABLE wWareRepaireRecord (
    billnum nvarchar(50) NULL,
    WareType nvarchar(50) NULL,
    WareId nvarchar(50) NULL,
    SecObjId nvarchar(50) NULL,
    statflag nvarchar(30) NULL
)
GO
CREATE TABLE wCheckWare (
    wareid nvarchar(50) NULL,
    secobjid nvarchar(50) NULL
)
GO
CREATE TABLE wArmyWare (
    wareid nvarchar(50) NULL
)
GO
-- 日常点数, 盘点数据导入, 盘点记录查询 (CheckRangeSet2): counts per shop and range, and imported count bills.
CREATE TABLE ccDeptPdRangeSet2 (
    DEPTCODE nvarchar(50) NULL,
    PDRANGE nvarchar(50) NULL,
    AMOUNT float NULL,
    REALAMOUNT float NULL,
    ZAMOUNT float NULL,
    OPCODE nvarchar(50) NULL,
    WAREMINPRICE numeric(18,4) NULL,
    WAREMAXPRICE numeric(18,4) NULL,
    CTIME datetime NULL,
    MTIME datetime NULL,
    DYN_CREATETIME datetime NULL,
    DYN_MODIFYTIME datetime NULL
)
GO
CREATE TABLE ccDeptPdRangeSet3 (
    BPCODE nvarchar(50) NULL,
    DEPTCODE nvarchar(50) NULL,
    CHECKFLAG nvarchar(10) NULL,
    TOTALNUM float NULL,
    REALTOTALNUM float NULL,
    WAREPRICE numeric(18,4) NULL,
    REALWAREPRICE numeric(18,4) NULL,
    OPCODE nvarchar(50) NULL,
    CTIME datetime NULL,
    MTIME datetime NULL,
    DYN_CREATETIME datetime NULL,
    DYN_MODIFYTIME datetime NULL
)
GO
-- 商品盘点准备 (CheckRecordInfo.CheckReady): count buffer, stock snapshots and the stock they copy.
CREATE TABLE CheckTemp (
    ShopCode nvarchar(50) NULL
)
GO
CREATE TABLE CheckOldStock (
    ShopCode nvarchar(50) NULL,
    Stock float NULL,
    Cost numeric(18,4) NULL,
    CheckDate nvarchar(30) NULL
)
GO
CREATE TABLE CheckOldStockTmp (
    ShopCode nvarchar(50) NULL,
    Stock float NULL,
    Cost numeric(18,4) NULL
)
GO
CREATE TABLE CheckRangeSet (
    GoldCode nvarchar(50) NULL,
    ShopCode nvarchar(50) NULL,
    Sales float NULL,
    TtlSales float NULL,
    Stocks float NULL
)
GO
CREATE TABLE vi_Inv (
    ShopCode nvarchar(50) NULL,
    GoldCode nvarchar(50) NULL,
    Stock float NULL,
    Cost numeric(18,4) NULL
)
GO
CREATE TABLE vi_SaleDetail (
    GoldCode nvarchar(50) NULL,
    SaleTotal float NULL
)
GO
-- 使用扫描枪进行盘点 (CheckRecordInfo.SaveRangeRecordDatas): the scanned wares, one row per ware.
CREATE TABLE SaleCheckRecordSet (
    Serial int NULL,
    ShopCode nvarchar(50) NULL,
    GoldCode nvarchar(50) NULL,
    CheckNum float NULL
)
GO
-- 生成差额盘点表 (CheckRecordInfo.GetCheckDataByCondition): stock against counted quantity per ware.
CREATE TABLE SaleCheckDataShow (
    GoldCode nvarchar(50) NULL,
    Pdt_Name nvarchar(100) NULL,
    Pdt_Unit nvarchar(20) NULL,
    Pdt_State nvarchar(20) NULL,
    Pdt_Spec nvarchar(50) NULL,
    Pdt_Style nvarchar(50) NULL,
    SalesPrice numeric(18,4) NULL,
    RetailPrice numeric(18,4) NULL,
    InWareDate datetime NULL,
    Stock float NULL,
    CheckNum float NULL,
    DiffNum float NULL,
    Sales float NULL,
    BarCode nvarchar(50) NULL,
    Memo nvarchar(255) NULL,
    ShopCode nvarchar(50) NULL,
    CheckDate datetime NULL
)
GO
-- 盘点记录查询 (CheckRecordInfo.GetRangeRecordData): an area's amounts.
ALTER TABLE SaleCheckRangeSet ADD Amount float NULL
GO
ALTER TABLE SaleCheckRangeSet ADD Cost numeric(18,4) NULL
GO
ALTER TABLE SaleCheckRangeSet ADD Weight float NULL
GO
ALTER TABLE SaleCheckRangeSet ADD IsStock int NULL
GO
ALTER TABLE SaleCheckRangeSet ADD Flag nvarchar(10) NULL
GO
-- Menu screens (销售查询, 库存查询): tables and columns their logic reads.
ALTER TABLE shangping ADD ShopCode nvarchar(50) NULL
GO
ALTER TABLE shangping ADD Class_Code nvarchar(50) NULL
GO
ALTER TABLE shangping ADD Banci int NULL
GO
CREATE TABLE shangping_se (
    sale_time nvarchar(30) NULL,
    paymode nvarchar(20) NULL,
    sellflag nvarchar(10) NULL,
    salecount numeric(18,4) NULL,
    Salemoney numeric(18,4) NULL,
    number_fields1 int NULL,
    RawIngredientRevenue numeric(18,4) NULL
)
GO
CREATE TABLE payment (
    paymode nvarchar(20) NULL
)
GO
CREATE TABLE tblhands (
    handscode nvarchar(50) NULL,
    handsname nvarchar(50) NULL
)
GO
CREATE TABLE bck_counter (
    code nvarchar(50) NULL,
    name nvarchar(100) NULL,
    shopcode nvarchar(50) NULL
)
GO
CREATE TABLE bck_principal (
    warecode nvarchar(50) NULL,
    counter nvarchar(50) NULL,
    goldcode nvarchar(50) NULL,
    goldweight numeric(18,4) NULL,
    principalweight numeric(18,4) NULL,
    assistgoldweight numeric(18,4) NULL,
    boundloss numeric(18,4) NULL,
    storageloss numeric(18,4) NULL,
    basecost numeric(18,4) NULL,
    cost numeric(18,4) NULL,
    totalprincipal numeric(18,4) NULL,
    totalprice numeric(18,4) NULL,
    markettotalprice numeric(18,4) NULL
)
GO
CREATE TABLE bas_gold_base (
    code nvarchar(50) NULL,
    name nvarchar(100) NULL
)
GO
CREATE TABLE bck_realstock (
    warecode nvarchar(50) NULL,
    counter nvarchar(50) NULL,
    totalprincipal numeric(18,4) NULL
)
GO
CREATE TABLE T_Dict_WareClass (
    wareclasscode nvarchar(50) NULL,
    sjwareclasscode nvarchar(50) NULL,
    wareclassname nvarchar(100) NULL
)
GO
-- Menu screens (促销管理, 统计分析, 客户管理): tables and columns their logic reads.
-- Single-item discounts per shop (OneSaleOffSet).
CREATE TABLE branchsaleoffsetinfo (
    shopcode nvarchar(50) NULL,
    gdsheadCode nvarchar(50) NULL,
    gdskind nvarchar(50) NULL,
    [name] nvarchar(100) NULL,
    serialfrom nvarchar(50) NULL,
    serialto nvarchar(50) NULL,
    pkgsaleoff float NULL,
    lastmodityopcode nvarchar(50) NULL
)
GO
-- Promotion methods and their rules (SaleModeRange, SaleModeSet).
CREATE TABLE _Top_SaleModeRange (
    SaleCode nvarchar(50) NULL,
    SaleName nvarchar(100) NULL,
    SaleShorthand nvarchar(50) NULL,
    sortid int NULL
)
GO
CREATE TABLE _Top_SaleModeSet (
    Class_Code tinyint NULL,
    saleCode nvarchar(50) NULL,
    branch_Code nvarchar(50) NULL,
    SalePriceBegin float NULL,
    SalePriceEnd float NULL,
    DiscountMemberType tinyint NULL,
    DiscountScale float NULL,
    DiscountWeight float NULL
)
GO
-- Damage-bill summaries (WareBs.GetBillsByDate).
CREATE TABLE VIP_WARE_SUM (
    note_type nvarchar(50) NULL,
    remark nvarchar(255) NULL,
    employeecode nvarchar(50) NULL,
    sum_note nvarchar(255) NULL,
    extramark nvarchar(255) NULL,
    note nvarchar(255) NULL,
    sum_code nvarchar(50) NULL,
    shop_code nvarchar(50) NULL,
    sum_date datetime NULL,
    property1 nvarchar(255) NULL,
    property2 nvarchar(255) NULL,
    property3 nvarchar(255) NULL,
    property4 nvarchar(255) NULL,
    property5 nvarchar(255) NULL,
    property6 nvarchar(255) NULL
)
GO
-- Shops of the sale lines and their types (SaleHistoryInfo.GetShopCounterMaoliSummary).
CREATE TABLE tblshop (
    opcode nvarchar(50) NULL,
    typeflag nvarchar(50) NULL
)
GO
CREATE TABLE tblOpType (
    typeflag nvarchar(50) NULL,
    spid nvarchar(50) NULL
)
GO
-- Stock per shop banded by counter, cost or price, and the band limits per type (SelfPartAnalysis,
-- SelfPartSetting: ftype 0 counter, 1 cost, 2 price).
CREATE TABLE t_goodsstockview (
    shopCode nvarchar(50) NULL,
    fnum float NULL,
    fcounter float NULL,
    fcostprice float NULL,
    fprice float NULL
)
GO
CREATE TABLE t_dict_gd_analysisdbset (
    ftype nvarchar(10) NULL,
    fzonesection nvarchar(255) NULL
)
GO
INSERT INTO t_dict_gd_analysisdbset (ftype, fzonesection) VALUES ('0', '')
GO
INSERT INTO t_dict_gd_analysisdbset (ftype, fzonesection) VALUES ('1', '')
GO
INSERT INTO t_dict_gd_analysisdbset (ftype, fzonesection) VALUES ('2', '')
GO
-- Members' prepaid charges, sale bill totals, card type names and limits, upgrade thresholds and
-- the member columns VipInfo.Update writes (VipInfo).
CREATE TABLE vipcharge (
    vipcardid nvarchar(50) NULL,
    realcost numeric(18,4) NULL,
    savedate datetime NULL
)
GO
ALTER TABLE saleinfo ADD totalmoney numeric(18,4) NULL
GO
ALTER TABLE saleinfo ADD getmoney numeric(18,4) NULL
GO
ALTER TABLE saleinfo ADD giveback numeric(18,4) NULL
GO
ALTER TABLE saleinfo ADD savedate datetime NULL
GO
ALTER TABLE cardtype ADD TypeName nvarchar(50) NULL
GO
ALTER TABLE cardtype ADD MinLimit tinyint NULL
GO
ALTER TABLE vipinfo ADD noinfoDay datetime NULL
GO
ALTER TABLE vipinfo ADD Email nvarchar(100) NULL
GO
CREATE TABLE vipUpdate (
    cardType tinyint NULL,
    minscore float NULL,
    maxscore float NULL
)
GO
-- Menu screens (赠品管理, 基础设置, 系统管理 / 报表设计器): tables and columns their logic reads.
-- Gift movements (GiftIn bills: 入库, 出库, 退货); Checkin is the receiving shop of a transfer.
CREATE TABLE gift_inout (
    InOutBillID nvarchar(50) NULL,
    GiftCode nvarchar(50) NULL,
    Amount float NULL,
    ShopCode nvarchar(50) NULL,
    ActionType nvarchar(10) NULL,
    OperDate datetime NULL,
    OperType nvarchar(50) NULL,
    Operator nvarchar(50) NULL,
    Memo nvarchar(100) NULL,
    Checkin nvarchar(50) NULL
)
GO
ALTER TABLE gift_fullinfo ADD IsDeleted bit NOT NULL DEFAULT 0
GO
-- Ware dictionaries of 商品附属资料设置: metals with their price list, stones, styles, brands, gold prices.
CREATE TABLE WareGold (
    GoldCode int IDENTITY(1,1) NOT NULL,
    GoldName nvarchar(50) NULL,
    GoldPriceID int NULL,
    GoldRate numeric(18,4) NULL
)
GO
CREATE TABLE BasPriceList (
    PriceListID int NULL,
    PriceName nvarchar(50) NULL
)
GO
CREATE TABLE WareStone (
    StoneCode int IDENTITY(1,1) NOT NULL,
    StoneName nvarchar(50) NULL
)
GO
CREATE TABLE 形状表 (
    代码 int IDENTITY(1,1) NOT NULL,
    名称 nvarchar(50) NULL,
    单位年龄 nvarchar(20) NULL
)
GO
CREATE TABLE tb_jc_warebrandinfo (
    brandcode int IDENTITY(1,1) NOT NULL,
    brandname nvarchar(50) NULL
)
GO
CREATE TABLE wareGoldPriceInfo (
    goldpriceid int IDENTITY(1,1) NOT NULL,
    goldpricename nvarchar(50) NULL,
    unitprice numeric(18,2) NULL
)
GO
