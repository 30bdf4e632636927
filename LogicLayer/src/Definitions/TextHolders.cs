/*
 * Groups the logic layer's named strings by area into static classes, some nested, as in
 * CommonStr.SqlText1L or FunctionList.CangKu. Every value is a public static string field, not a
 * constant. It is read at run time and gets its initial value when its class is first used. Any
 * code may reassign it for the rest of the process, and every later reader then sees the new
 * value. SqlSets.GetSql gives the same empty string for any table and name and does not look at
 * the SqlSets fields. STRING_TRUE, VIPCLASSID, UserID and WareCode are the only fields with a
 * literal value.
 */
namespace LogicLayer
{
    // SQL, message and name tables whose text the source does not carry. Each text is empty, so a
    // job that runs on them stops with an SQL error or an empty result (see README); only a name
    // whose value its own name and the SQL beside it show is filled in.
    public static class StringArray
    {
        /// <summary>
        /// Entries are in ordinal order: the lowercase ASCII names come first and the Chinese-named
        /// ones last, because their characters have higher code points. Placing a new entry by the
        /// same rule keeps the list easy to search by eye.
        /// </summary>
        public static string flag_orientation = string.Empty;
        public static string param_bottom = string.Empty;
        public static string param_fieldname = string.Empty;
        public static string param_fieldpricefieldname = string.Empty;
        public static string param_fieldtype = string.Empty;
        public static string param_fieldwidth = string.Empty;
        public static string param_height = string.Empty;
        public static string param_issys = string.Empty;
        public static string param_left = string.Empty;
        public static string param_name = string.Empty;
        public static string param_orientation = string.Empty;
        public static string param_reportdata = string.Empty;
        public static string param_reportname = string.Empty;
        public static string param_roledesc = string.Empty;
        public static string param_roleid = string.Empty;
        public static string param_rolename = string.Empty;
        public static string param_top = string.Empty;
        public static string param_type = string.Empty;
        public static string param_width = string.Empty;
        public static string reportconfig_update = string.Empty;
        public static string reportdataconfig_height = string.Empty;
        public static string reportdataconfig_width = string.Empty;
        public static string reportfieldsconfig_exist_where_name = string.Empty;
        public static string reportfieldsconfig_get = string.Empty;
        public static string reportfieldstype_field = string.Empty;
        public static string reportfieldstype_name = string.Empty;
        public static string reportfieldstype_priceFieldName = string.Empty;
        public static string reportfieldstype_width = string.Empty;
        public static string salebill_report_config = string.Empty;
        public static string salebill_report_default = string.Empty;
        public static string salebill_report_default_all = string.Empty;
        public static string salebill_report_delete = string.Empty;
        public static string salebill_report_fieldsconfig_delete = string.Empty;
        public static string salebill_report_fieldsconfig_get_bymodelname = string.Empty;
        public static string salebill_report_fieldsconfig_insert = string.Empty;
        public static string salebill_report_insert = string.Empty;
        public static string salebill_report_list = string.Empty;
        public static string salebill_report_update = string.Empty;
        /// <summary>
        /// Chinese identifiers are ordinary C# names and must be written exactly, as in
        /// StringArray.角色信息_获取全部. Entries that differ by a few characters, such as the two _删除_
        /// entries, are separate fields.
        /// </summary>
        public static string 生成角色信息_参数不正确 = string.Empty;
        public static string 角色信息_全部删除 = string.Empty;
        public static string 角色信息_删除_ipassId_角色的id = string.Empty;
        public static string 角色信息_删除_指定的角色编号 = string.Empty;
        public static string 角色信息_更新_ipassId_角色的id_iName角色名称_isDesc角色描述 = string.Empty;
        public static string 角色信息_添加_ipassId_角色的id_iName角色名称_isDesc角色描述 = string.Empty;
        public static string 角色信息_获取全部 = string.Empty;
        public static string 角色信息_获取指定的_iName指定的角色名称 = string.Empty;
    }
    /// <summary>
    /// Has no members of its own; values are reached through its nested classes, as in
    /// CommonStr.SqlParamNameL.BD_Date.
    /// </summary>
    public static class CommonStr
    {
        /// <summary>
        /// Ordinal sorting groups the entries by prefix (BD_, PRM_, PS_, then SH_) and puts
        /// BD_StartTime last within BD_.
        /// </summary>
        public static class SqlParamNameL
        {
            public static string BD_Date = string.Empty;
            public static string BD_EndTime = string.Empty;
            public static string BD_GiftCode = string.Empty;
            public static string BD_ShopCode = string.Empty;
            public static string BD_StartTime = string.Empty;
            public static string PRM_FileType = string.Empty;
            public static string PRM_ModelData = string.Empty;
            public static string PRM_ModelName = string.Empty;
            public static string PS_HidCols = string.Empty;
            public static string PS_Opcode = string.Empty;
            public static string PS_Page = string.Empty;
            public static string PS_Remark = string.Empty;
            public static string SH_Billno = string.Empty;
            public static string SH_CloudCommand = string.Empty;
            public static string SH_CloudParam = string.Empty;
        }
        public static class SqlText1L
        {
            public static string HD_GetHidColumns = string.Empty;
            public static string HD_SaveDatas1 = string.Empty;
            public static string HD_SaveDatas2 = string.Empty;
            public static string SD_BillCount = string.Empty;
            public static string SD_HideRecords1 = string.Empty;
            /// <summary>
            /// Names sort as text, not as numbers, so SD_HideRecords10 sits between SD_HideRecords1
            /// and SD_HideRecords2. Any later two-digit suffix would sort the same way.
            /// </summary>
            public static string SD_HideRecords10 = string.Empty;
            public static string SD_HideRecords2 = string.Empty;
            public static string SD_HideRecords3 = string.Empty;
            public static string SD_HideRecords4 = string.Empty;
            public static string SD_HideRecords5 = string.Empty;
            public static string SD_HideRecords6 = string.Empty;
            public static string SD_HideRecords7 = string.Empty;
            public static string SD_HideRecords8 = string.Empty;
            public static string SD_HideRecords9 = string.Empty;
            public static string SD_ShopCode_GSI_Info = string.Empty;
            public static string SD_ShowRecords1 = string.Empty;
            public static string SD_ShowRecords2 = string.Empty;
            public static string SD_ShowRecords3 = string.Empty;
            public static string SD_ShowRecords4 = string.Empty;
            public static string SD_ShowRecords5 = string.Empty;
            public static string SD_ShowRecords6 = string.Empty;
            public static string SD_ShowRecords7 = string.Empty;
            public static string SD_ShowRecords8 = string.Empty;
            public static string SD_ShowRecords9 = string.Empty;
            /// <summary>
            /// Has the same name as SqlText2L.SG_SalePaymentRecord but is a separate field. A
            /// caller must qualify it with the nested class it means, and the two may hold
            /// different text.
            /// </summary>
            public static string SG_SalePaymentRecord = string.Empty;
            public static string SPM_DelModel = string.Empty;
            public static string SPM_GetModelList = string.Empty;
            public static string SPM_SaveModel_1 = string.Empty;
            public static string SPM_SaveModel_2 = string.Empty;
        }
        public static class SqlText2L
        {
            /// <summary>
            /// Unrelated to SqlText1L.SD_ShopCode_GSI_Info despite the shared ending; each field
            /// stands alone.
            /// </summary>
            public static string GSI_Info = string.Empty;
            public static string SD_SaleDetail = string.Empty;
            /// <summary>
            /// Assigning this field does not change SqlText1L.SG_SalePaymentRecord, nor the
            /// reverse.
            /// </summary>
            public static string SG_SalePaymentRecord = string.Empty;
        }
    }
    public static class SqlSets
    {
        /// <summary>
        /// Ignores both table and name and returns the same empty string for every call, null
        /// arguments included, so the result never tells one pair of arguments from another.
        /// </summary>
        public static string GetSql(string table, string name)
        {
            return string.Empty;
        }
        /// <summary>
        /// GetSql never reads these fields. In ordinal order, GetShopList2 and GetShopListNot01
        /// follow GetShopList because they extend its name.
        /// </summary>
        public static string AddShopCode = string.Empty;
        public static string CheckExists = string.Empty;
        public static string DeleteShop = string.Empty;
        public static string ElectronicLabelPrint = string.Empty;
        public static string GetShopInfo = string.Empty;
        public static string GetShopList = string.Empty;
        public static string GetShopList2 = string.Empty;
        public static string GetShopListNot01 = string.Empty;
        public static string GetShopStatusList = string.Empty;
        public static string OperLvl = string.Empty;
        public static string QueryShopList = string.Empty;
        public static string ShopInfo = string.Empty;
        public static string ShopStatusDistinct = string.Empty;
        public static string ShopStatusSum = string.Empty;
        public static string StopShopStatus = string.Empty;
        public static string UpdateShopCode = string.Empty;
    }
    /// <summary>
    /// A class of writable fields despite the constant-style names. Changing an initial value needs
    /// no rebuild of the code that reads it, but none of these fields can serve as a case label or
    /// attribute argument.
    /// </summary>
    public static class ProjectConst
    {
        /// <summary>
        /// Names with a TABLE_ part come first, followed by MODIFY_, STRING_ and SYSTEMDICT_
        /// entries, purely from ordinal sorting of the names.
        /// </summary>
        public static string BLOCKOPTABLE_TABLENAME = string.Empty;
        public static string CHECKSTANDTABLE_TABLENAME = string.Empty;
        public static string CUSTOMERTABLE_CUSTOMERCODE = string.Empty;
        public static string GOLDTABLE_LOCATIONCODE = string.Empty;
        public static string MODIFY_FAIL = string.Empty;
        public static string OPERATORTABLE_CODE = string.Empty;
        public static string OPERATORTABLE_WORKER = string.Empty;
        public static string OPTYPETABLE_TABLENAME = string.Empty;
        public static string PRIVILEGETABLE_TABLENAME = string.Empty;
        public static string PRODUCTTABLE_BASECLASS = string.Empty;
        public static string PRODUCTTABLE_BRANDCODE = string.Empty;
        public static string PRODUCTTABLE_CLASSTYPE = string.Empty;
        public static string PRODUCTTABLE_CONFIG = string.Empty;
        public static string PRODUCTTABLE_CRAFTCODE = string.Empty;
        public static string PRODUCTTABLE_FACTORYCODE = string.Empty;
        public static string PRODUCTTABLE_OPERATELOGIC = string.Empty;
        public static string PRODUCTTABLE_PAYMENTCODE = string.Empty;
        public static string PRODUCTTABLE_POSOP = string.Empty;
        public static string PRODUCTTABLE_ROOMTYPE = string.Empty;
        public static string PRODUCTTABLE_STATUS = string.Empty;
        public static string PRODUCTTABLE_STYLECODE = string.Empty;
        public static string PRODUCTTABLE_SUBCLASS = string.Empty;
        public static string PRODUCTTABLE_TSLCODE = string.Empty;
        public static string SALEBILLTABLE_COUNTERCODE = string.Empty;
        public static string STRING_FALSE = string.Empty;
        public static string STRING_OPEN_ERROR = string.Empty;
        /// <summary>
        /// Holds lowercase true, whereas bool.ToString() yields True, so an ordinal comparison of
        /// the two fails. bool.Parse accepts either, because it ignores case.
        /// </summary>
        public static string STRING_TRUE = "true";
        public static string SUPPLIERTABLE_SUPPLIERCODE = string.Empty;
        /// <summary>
        /// SYSTEMDICT_ entries run in ordinal order from AREA to TSL. OrderTab repeats several of
        /// their suffixes, such as CARTON and KTVROOM, as fields of its own.
        /// </summary>
        public static string SYSTEMDICT_AREA = string.Empty;
        public static string SYSTEMDICT_BASECLASS = string.Empty;
        public static string SYSTEMDICT_BLOCKOP = string.Empty;
        public static string SYSTEMDICT_BRAND = string.Empty;
        public static string SYSTEMDICT_CARTON = string.Empty;
        public static string SYSTEMDICT_CHECKSTAND = string.Empty;
        public static string SYSTEMDICT_CLASSTYPE = string.Empty;
        public static string SYSTEMDICT_CONFIG = string.Empty;
        public static string SYSTEMDICT_COST = string.Empty;
        public static string SYSTEMDICT_COUNTER = string.Empty;
        public static string SYSTEMDICT_CRAFT = string.Empty;
        public static string SYSTEMDICT_CUSTOM = string.Empty;
        public static string SYSTEMDICT_FACTORY = string.Empty;
        public static string SYSTEMDICT_FEEITEM = string.Empty;
        public static string SYSTEMDICT_KTVBREAK = string.Empty;
        public static string SYSTEMDICT_KTVITEM = string.Empty;
        public static string SYSTEMDICT_KTVROOM = string.Empty;
        public static string SYSTEMDICT_LOCATION = string.Empty;
        public static string SYSTEMDICT_MACHINIST = string.Empty;
        public static string SYSTEMDICT_OPERATOR = string.Empty;
        public static string SYSTEMDICT_OPSTATUS = string.Empty;
        public static string SYSTEMDICT_OPTYPE = string.Empty;
        public static string SYSTEMDICT_PAYMENT = string.Empty;
        public static string SYSTEMDICT_POSOP = string.Empty;
        public static string SYSTEMDICT_PRIVILEGE = string.Empty;
        public static string SYSTEMDICT_ROOMTYPE = string.Empty;
        public static string SYSTEMDICT_SHORTCUTKEY_TYPE = string.Empty;
        public static string SYSTEMDICT_SHORTCUTKEY_VALUE = string.Empty;
        public static string SYSTEMDICT_STYLE = string.Empty;
        public static string SYSTEMDICT_SUBCLASS = string.Empty;
        public static string SYSTEMDICT_SUPPLIER = string.Empty;
        public static string SYSTEMDICT_TSL = string.Empty;
        /// <summary>
        /// Already carries the leading @ of a named SQL parameter, so code that builds a parameter
        /// from it must not add another.
        /// </summary>
        public static string VIPCLASSID = "@vipclassid";
    }
    /// <summary>
    /// Plain static fields despite the class name. FIELD_published_OILNO ends the FIELD_ group
    /// because, in ordinal order, a lowercase letter follows every uppercase one.
    /// </summary>
    public static class DefineConst
    {
        public static string FIELD_CARD_NO = string.Empty;
        public static string FIELD_CARD_TITLE = string.Empty;
        public static string FIELD_CONSUME_AMOUNT = string.Empty;
        public static string FIELD_EVENT_ID = string.Empty;
        public static string FIELD_HAVE_TERM = string.Empty;
        public static string FIELD_MEMBER_NAME = string.Empty;
        public static string FIELD_NICK_NAME = string.Empty;
        public static string FIELD_POINT_AMOUNT = string.Empty;
        public static string FIELD_POINT_RATE = string.Empty;
        public static string FIELD_published_OILNO = string.Empty;
        public static string HaveTerm = string.Empty;
        public static string OrderID = string.Empty;
        public static string OutParameter_Consume_Amt = string.Empty;
        public static string OutParameter_StardardCardID = string.Empty;
        public static string PosInfo_IU_VipChange = string.Empty;
        public static string PosInfo_IU_VjfChange = string.Empty;
        public static string PosInfo_NP_CardInfo_P = string.Empty;
        public static string PosInfo_Vip_TakeTypeChange_AU = string.Empty;
        public static string Tbl_ReturnValue = string.Empty;
        public static string VipInfo_Consume_Amount = string.Empty;
    }
    /// <summary>
    /// Ordinal order puts sql_GetOpcode after UpdateHelpTip, away from Get_Opcode_Sql, because its
    /// first letter is lowercase.
    /// </summary>
    public static class PosDBSqlString
    {
        public static string Can_Not_Connect_Server = string.Empty;
        public static string Employee_Detail_By_Opcode = string.Empty;
        public static string Get_All_Empl_Phone_Sql = string.Empty;
        public static string Get_Buss_Sales_Sql = string.Empty;
        public static string Get_EmplUse_Sql = string.Empty;
        public static string Get_Emploee_By_Type = string.Empty;
        public static string Get_EmployInfo_By_Opcode = string.Empty;
        public static string Get_EmployInfo_By_Opcode1 = string.Empty;
        public static string Get_Opcode_By_Shop_Sql = string.Empty;
        public static string Get_Opcode_Sql = string.Empty;
        public static string Get_Shopcode_By_OpCode = string.Empty;
        public static string IsNotUsed = string.Empty;
        public static string IsUsed = string.Empty;
        public static string Sql_Backstage = string.Empty;
        public static string Sql_Buss_Sale_Limit = string.Empty;
        public static string Sql_Cashier = string.Empty;
        public static string Sql_EmployeeInfo = string.Empty;
        public static string Sql_EmployeeInfo_UserName = string.Empty;
        public static string Sql_EmployeeInfo_opcodeUserName = string.Empty;
        public static string Sql_EmployeeInfo_opcodeUserName_1 = string.Empty;
        public static string Sql_EmployeeInfo_opcodeUserName_2 = string.Empty;
        public static string Sql_GetAllEmloyee = string.Empty;
        public static string Sql_GetEmloyeeByShopCode = string.Empty;
        public static string Sql_GetEmloyeeByShopCode1 = string.Empty;
        public static string Sql_GetNormalEmloyee = string.Empty;
        public static string Sql_Where_Key = string.Empty;
        public static string UpdateHelpTip = string.Empty;
        public static string sql_GetOpcode = string.Empty;
    }
    /// <summary>
    /// Most names end in a suffix such as _SX, _DB, _BT or _NV, which is part of the identifier.
    /// ItemCode, ItemName and InputTime have no suffix and must be written without one.
    /// </summary>
    public static class OpenScanRowNames
    {
        public static string CustomerId_SX = string.Empty;
        public static string Distinct_SX = string.Empty;
        public static string Floor_SX = string.Empty;
        public static string InputTime = string.Empty;
        public static string IsDefault_BT = string.Empty;
        public static string ItemCode = string.Empty;
        public static string ItemGrossWeight_DB = string.Empty;
        public static string ItemHight_DB = string.Empty;
        public static string ItemLength_DB = string.Empty;
        public static string ItemName = string.Empty;
        public static string ItemPrice_DB = string.Empty;
        public static string ItemWidth_DB = string.Empty;
        public static string Layer_SX = string.Empty;
        public static string LocationCode_SX = string.Empty;
        public static string LotNo_SX = string.Empty;
        public static string ManufactureInfo_SX = string.Empty;
        public static string MultiSpec_SX = string.Empty;
        public static string NationArea_SX = string.Empty;
        public static string PackageQuantity_SX = string.Empty;
        public static string PackageType_BT = string.Empty;
        public static string PurchasePrice_DB = string.Empty;
        public static string Quantity_DB = string.Empty;
        public static string Shelf_SX = string.Empty;
        public static string Sort_BT = string.Empty;
        public static string SupplierId_SX = string.Empty;
        public static string TotalFloor_SX = string.Empty;
        public static string TotalShelf_SX = string.Empty;
        public static string Type_DB = string.Empty;
        public static string UnitField_NV = string.Empty;
        public static string Upc_SX = string.Empty;
        public static string Volume1_DB = string.Empty;
    }
    /// <summary>
    /// judge is the only name starting with a lowercase letter, so it sorts after every other
    /// entry, including YiTianDu.
    /// </summary>
    public static class Catalogue
    {
        public static string BianMa = string.Empty;
        public static string BuYou = string.Empty;
        public static string HuiChe = string.Empty;
        public static string HuoBa = string.Empty;
        public static string HuoBaDb = string.Empty;
        public static string IndexText = string.Empty;
        public static string JiTianDu = string.Empty;
        public static string KongKong = string.Empty;
        public static string LeiXingText = string.Empty;
        public static string LiJuan = string.Empty;
        public static string PeiDeCun = string.Empty;
        public static string PiCi = string.Empty;
        public static string PiCiHaoText = string.Empty;
        public static string Posa = string.Empty;
        public static string SplitComma = string.Empty;
        public static string WangWei = string.Empty;
        public static string WuLiaoBianMaText = string.Empty;
        public static string XinXi = string.Empty;
        public static string YiTianDu = string.Empty;
        public static string judge = string.Empty;
    }
    public static class XM
    {
        public static string DATE = string.Empty;
        public static string OPCODE = string.Empty;
        public static string PAYAMT = string.Empty;
        public static string PAYCODE = string.Empty;
        public static string PAYID = string.Empty;
    }
    /// <summary>
    /// Lowercase class names such as sqlupload, sqlHis and sqlbill are legal C# and must be written
    /// exactly as declared, for example sqlupload.delBill.
    /// </summary>
    public static class sqlupload
    {
        /// <summary>
        /// Names starting with an uppercase letter come first, and the lowercase ones follow from
        /// addRedAccount on, as ordinal order places them.
        /// </summary>
        public static string BackWareTrans = string.Empty;
        public static string BackWareTrans_pricediff = string.Empty;
        public static string RedAccountFlag = string.Empty;
        public static string RedAccountRemark = string.Empty;
        public static string RedAccountTimeFormat = string.Empty;
        public static string addRedAccount = string.Empty;
        public static string addToAccountBill = string.Empty;
        public static string addToBillWareInfoBack = string.Empty;
        public static string delBill = string.Empty;
        public static string deleteBillWareInfo = string.Empty;
        public static string delwabik_partRepoint = string.Empty;
        public static string getRedWareSum = string.Empty;
    }
    /// <summary>
    /// Entries are sorted ordinally, so hisQueryRKBillShopNocondition follows hisQueryRKBillShop,
    /// which is its prefix.
    /// </summary>
    public static class sqlHis
    {
        public static string getAmountByWareCode = string.Empty;
        public static string getAmountBypNO = string.Empty;
        public static string getUpBillDetail = string.Empty;
        public static string getUpBillInfo = string.Empty;
        public static string hisQueryRKBillOrder = string.Empty;
        public static string hisQueryRKBillShop = string.Empty;
        public static string hisQueryRKBillShopNocondition = string.Empty;
        public static string upBillInfoByDate = string.Empty;
        public static string yesUpBillDetail = string.Empty;
    }
    public static class sqlbill
    {
        public static string GetBillWareInfoByCodelist = string.Empty;
        public static string GetTodayUploadBill = string.Empty;
        public static string getBackFactoryBill = string.Empty;
        public static string searchCgoodsBack = string.Empty;
    }
    public static class sqlCommon
    {
        public static string GetRedAccountWares = string.Empty;
        public static string GetRedWares = string.Empty;
        public static string UpdateWareStatus4All = string.Empty;
        public static string UpdateWareStatus4QA = string.Empty;
    }
    public static class sqlQuery
    {
        public static string IsQueryBefore = string.Empty;
    }
    public static class DB_WareRepaireOut
    {
        /// <summary>
        /// Sql_GetDetail and Sql_GetSummary also exist in DB_WareWinLost as separate fields, so
        /// each must be reached through its own class.
        /// </summary>
        public static string Sql_GetDetail = string.Empty;
        public static string Sql_GetOutBillnum = string.Empty;
        public static string Sql_GetSummary = string.Empty;
        public static string Sql_GetSynthesis = string.Empty;
    }
    public static class DB_WareRepairSet
    {
        /// <summary>
        /// DB_WareTypeDict has its own Sql_Get; the two fields are independent and must be
        /// qualified by class.
        /// </summary>
        public static string Sql_Get = string.Empty;
    }
    public static class DB_WareWinLost
    {
        public static string Sql_GetDetail = string.Empty;
        public static string Sql_GetSummary = string.Empty;
    }
    public static class DB_WareTypeDict
    {
        public static string Sql_Get = string.Empty;
    }
    public static class XmlFormat
    {
        public static string EmployPoint = string.Empty;
        public static string NetPrice = string.Empty;
        public static string StorageBack = string.Empty;
        public static string TotalPrice = string.Empty;
    }
    public static class XmlTagDefine
    {
        public static string TagTableNames = string.Empty;
        public static string TagTableRecords = string.Empty;
    }
    public static class FunctionList
    {
        /// <summary>
        /// Nested under FunctionList, so its Chinese-named entries are read as
        /// FunctionList.CangKu.条码 and so on.
        /// </summary>
        public static class CangKu
        {
            public static string 代工入库 = string.Empty;
            public static string 条码 = string.Empty;
            public static string 物料编码 = string.Empty;
        }
    }
    /// <summary>
    /// These fields are separate from the ProjectConst.SYSTEMDICT_ entries with matching suffixes;
    /// assigning one does not update the other.
    /// </summary>
    public static class OrderTab
    {
        public static string CARTON = string.Empty;
        public static string COST = string.Empty;
        public static string KTVBREAK = string.Empty;
        public static string KTVITEM = string.Empty;
        public static string KTVROOM = string.Empty;
        public static string LAUNDRY_AREA = string.Empty;
        public static string SHORTCUTKEY_TYPE = string.Empty;
        public static string SHORTCUTKEY_VALUE = string.Empty;
    }
    public static class UIActionType
    {
        public static string UI_DOWNLOADDATA = string.Empty;
        public static string UI_DRAWER = string.Empty;
        public static string UI_OPERATOR_QUERY = string.Empty;
    }
    public static class RemoteConst
    {
        public static string GET_EMPLOYEE_INFO = string.Empty;
    }
    public static class EnumParameter
    {
        /// <summary>
        /// UserID and WareCode hold their own names, so their text matches nameof of the member.
        /// Because the fields are writable, a reassignment would end that match.
        /// </summary>
        public static class PublicFieldName
        {
            public static string UserID = "UserID";
            public static string WareCode = "WareCode";
        }
    }
    /// <summary>
    /// A writable static field despite the class name, so it cannot be used where C# demands a
    /// compile-time constant, such as a switch case label.
    /// </summary>
    public static class ConstDefine
    {
        public static string MethodName = string.Empty;
    }
    public static class PreProcPrintReportStandardConfig
    {
        /// <summary>
        /// Not linked to StringArray.param_left, param_top or param_bottom; each set is assigned on
        /// its own.
        /// </summary>
        public static string report_config_bottom = string.Empty;
        public static string report_config_left = string.Empty;
        public static string report_config_name = string.Empty;
        public static string report_config_top = string.Empty;
    }
    public static class ProcMethodManager
    {
        public static string method_UiLoadErrorProduct = string.Empty;
    }
    public static class ServerTime
    {
        public static string LocTablePrefix = string.Empty;
    }
    /// <summary>
    /// EditWCCBS and EditWCBS differ by one letter and hold different fields, so each entry is
    /// reachable only through its own class.
    /// </summary>
    public static class EditWCCBS
    {
        public static string bRes_DamageImportParamError = string.Empty;
        public static string bRes_FailGetChkBills = string.Empty;
    }
    public static class EditWCBS
    {
        public static string bRes_GoodDesParamError = string.Empty;
    }
    public static class BasicInfo
    {
        /// <summary>
        /// A nested class, so its entry is read as BasicInfo.UnitType.SHOP.
        /// </summary>
        public static class UnitType
        {
            public static string SHOP = string.Empty;
        }
    }
}
