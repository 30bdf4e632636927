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
INSERT INTO systemconfig (initstate, validmonth, licensemode) VALUES (1, 0, 0)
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
