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
