/*
 * Stores and reads the basedata dictionary, whose rows are grouped by a numeric parent type, and
 * also rewrites single warehouse rows. Save replaces every row of one type in one ExecSQLTran
 * call, then passes the matching CONST_TSL entry to CommonTool.UiSend. IsUsed maps a type to a
 * table name through CONST_PARENT_TYPE and checks whether that table has rows whose ParentType
 * equals a given id. The Get overloads, GetList and GetShopCode each run one SELECT, formatted by
 * the inherited bXmlFormat and bWithSchema fields. Every public method returns a success flag and
 * leaves its data or error text in the inherited OutParameter.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using Database;
using Utility;

namespace LogicLayer
{
    public class SystemDict : BussLogicBase
    {
        /// <summary>
        /// Indexed by the dictionary type byte minus one: Save sends CONST_TSL[type - 1] after a successful save,
        /// so the entries must stay in type order.
        /// </summary>
        private string[] CONST_TSL = new string[] {ProjectConst.SYSTEMDICT_TSL,  //材质
                                                  ProjectConst.SYSTEMDICT_BASECLASS,//大类
                                                  ProjectConst.SYSTEMDICT_SUBCLASS,//小类
                                                  ProjectConst.SYSTEMDICT_STYLE,//款式字典
                                                  ProjectConst.SYSTEMDICT_BRAND,//品牌字典
                                                  ProjectConst.SYSTEMDICT_CRAFT,//工艺字典
                                                  ProjectConst.SYSTEMDICT_FACTORY,//柜台 
                                                  ProjectConst.SYSTEMDICT_CUSTOM,//客户
                                                  ProjectConst.SYSTEMDICT_SUPPLIER,//供应商
                                                  ProjectConst.SYSTEMDICT_LOCATION,//仓库
                                                  ProjectConst.SYSTEMDICT_COUNTER,//柜台
                                                  ProjectConst.SYSTEMDICT_MACHINIST,//工人
                                                  ProjectConst.SYSTEMDICT_OPERATOR,//操作员
                                                  ProjectConst.SYSTEMDICT_FEEITEM,//费用帐目
                                                  ProjectConst.SYSTEMDICT_CLASSTYPE,//类别字典
                                                  ProjectConst.SYSTEMDICT_POSOP, //POS功能菜单
                                                  ProjectConst.SYSTEMDICT_OPSTATUS, //状态字典
                                                  ProjectConst.SYSTEMDICT_PAYMENT,//付款方式字典
                                                  ProjectConst.SYSTEMDICT_COST,//零件字典
                                                  ProjectConst.SYSTEMDICT_SHORTCUTKEY_TYPE,// POS快捷键字典
                                                  ProjectConst.SYSTEMDICT_SHORTCUTKEY_VALUE,// POS快捷键字典
                                                  ProjectConst.SYSTEMDICT_KTVITEM,   //KTV项目字典
                                                  ProjectConst.SYSTEMDICT_KTVROOM,   //KTV房间字典
                                                  ProjectConst.SYSTEMDICT_KTVBREAK,   //KTV班次字典
                                                  ProjectConst.SYSTEMDICT_CONFIG,
                                                  ProjectConst.SYSTEMDICT_ROOMTYPE,  //包厢类型字典
                                                  ProjectConst.SYSTEMDICT_CARTON,   //纸箱规格/重量
                                                  ProjectConst.SYSTEMDICT_AREA,// 洗衣区域/子区域字典
                                                  ProjectConst.SYSTEMDICT_BLOCKOP,   //班次
                                                  ProjectConst.SYSTEMDICT_OPTYPE,   //班次类型
                                                  ProjectConst.SYSTEMDICT_PRIVILEGE,   //权限
                                                  ProjectConst.SYSTEMDICT_CHECKSTAND
                                                  };//收银台

        /// <summary>
        /// Indexed by parenttype minus one in IsUsed; each entry is a table name that is placed
        /// directly into a FROM clause. Like CONST_TSL it holds 32 entries, so the valid types run
        /// from 1 to 32.
        /// </summary>
        private string[] CONST_PARENT_TYPE = new string[] { ProjectConst.PRODUCTTABLE_TSLCODE,    
                                                        ProjectConst.PRODUCTTABLE_BASECLASS,ProjectConst.PRODUCTTABLE_SUBCLASS,
                                                        ProjectConst.PRODUCTTABLE_STYLECODE,ProjectConst.PRODUCTTABLE_BRANDCODE,
                                                        ProjectConst.PRODUCTTABLE_CRAFTCODE,ProjectConst.PRODUCTTABLE_FACTORYCODE,
                                                        ProjectConst.CUSTOMERTABLE_CUSTOMERCODE,ProjectConst.SUPPLIERTABLE_SUPPLIERCODE,
                                                        ProjectConst.GOLDTABLE_LOCATIONCODE,ProjectConst.SALEBILLTABLE_COUNTERCODE,
                                                        ProjectConst.OPERATORTABLE_WORKER,ProjectConst.OPERATORTABLE_CODE,
                                                        ProjectConst.PRODUCTTABLE_OPERATELOGIC,ProjectConst.PRODUCTTABLE_CLASSTYPE
                                                        ,ProjectConst.PRODUCTTABLE_POSOP,ProjectConst.PRODUCTTABLE_STATUS,ProjectConst.PRODUCTTABLE_PAYMENTCODE
                                                        ,OrderTab.COST, OrderTab.SHORTCUTKEY_TYPE, OrderTab.SHORTCUTKEY_VALUE, OrderTab.KTVITEM, OrderTab.KTVROOM, OrderTab.KTVBREAK
                                                        ,ProjectConst.PRODUCTTABLE_CONFIG, ProjectConst.PRODUCTTABLE_ROOMTYPE,OrderTab.CARTON,OrderTab.LAUNDRY_AREA,ProjectConst.BLOCKOPTABLE_TABLENAME,ProjectConst.OPTYPETABLE_TABLENAME
                                                        ,ProjectConst.PRIVILEGETABLE_TABLENAME,ProjectConst.CHECKSTANDTABLE_TABLENAME};//对应字典父编号


        /// <summary>
        /// 保存字典数据
        /// </summary>
        /// <param name="type"></param>
        /// <param name="strXmlDataInfo"></param>
        /// <returns></returns>
        public bool Save(byte type, string strXmlDataInfo)
        {
            //先删除此类型之前的所有数据
            Database.SqlDB db = new SqlDB();
            // Removes every existing row of this type so that the inserts below rebuild the type
            // from scratch; AddSQL only queues the statement, and nothing runs until ExecSQLTran.
            string strSql = "DELETE FROM basedata WHERE parenttype = @parenttype";
            db.AddSQL(strSql, new SqlCeParameter("@parenttype", type));

            // When the XML cannot be turned into a table, no inserts are queued, so a successful
            // save leaves this type with no rows at all.
            DataTable table = XMLDataSetConverter.XMLToDataTable(strXmlDataInfo);
            if (table != null)
            {
                string strSqlInsert = "INSERT INTO basedata(id,parenttype,subtypecode) "
                    + "VALUES(@id,@parenttype,@subtypecode)";
                // Ids are renumbered from 1 in row order on every save, e.g. three incoming rows
                // get ids 1, 2 and 3 whatever ids they had before; only the "code" column of each
                // row is read.
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    SqlCeParameter[] parameter =
                    {
                        new SqlCeParameter("@id",(i+1)),
                        new SqlCeParameter("@parenttype",type),
                        new SqlCeParameter("@subtypecode",table.Rows[i]["code"].ToString())
                    };

                    db.AddSQL(strSqlInsert, parameter);
                }
            }

            string strErrMsg = "";
            // The delete and all inserts run here together, in the order they were queued.
            bool saveSuccess = db.ExecSQLTran(ref strErrMsg);
            // Precondition: type must be 1 to 32, because the success branch reads CONST_TSL[type
            // - 1]; for type 3 that is the third entry.
            if (saveSuccess == false)
            {
                // On failure the error text from ExecSQLTran is handed back to the caller here
                // instead of data.
                this.OutParameter = strErrMsg;
            }
            else
            {
                // 使对应字典基础获取值无效
                CommonTool.UiSend(this.CONST_TSL[type - 1]);
            }

            return saveSuccess;
        }

        /// <summary>
        /// 判断字典类型是否被引用
        /// </summary>
        /// <paramref name="parenttype"/>
        /// <paramref name="id"/>
        /// <returns></returns>
        public bool IsUsed(int parenttype, int id)
        {
            string msg = "";
            string strSql = "";
            SqlCeParameter[] parameters = null;
            // Rejects types outside 1..CONST_PARENT_TYPE.Length before the array is read. For
            // example, parenttype 2 selects the second table name.
            if (parenttype > 0 && parenttype <= this.CONST_PARENT_TYPE.Length)
            {
                // The table name is inserted with string.Format because a SQL parameter cannot
                // name a table, so only names from the fixed array reach the query; the id itself
                // is still bound as a parameter.
                strSql = string.Format("SELECT OrderID FROM {0} WHERE ParentType=@id", this.CONST_PARENT_TYPE[parenttype-1]);
                parameters = new SqlCeParameter[] {
                        new SqlCeParameter("@id", id)
                        };
            }
            else
            {
                // An unknown type returns false, with MODIFY_FAIL followed by the type number as
                // the message.
                this.OutParameter = ProjectConst.MODIFY_FAIL + parenttype;
                return false;
            }

            SqlDB db = new SqlDB();
            // The error text in msg is not passed on, so a failed query looks the same as a query
            // that found nothing.
            DataTable UsedTable = db.ExecQuerySqlLocal(strSql, parameters, ref msg);
            // The answer travels in OutParameter as STRING_TRUE or STRING_FALSE. The return value
            // only says that the type was valid, so a null table also ends as STRING_FALSE with
            // true returned.
            if (UsedTable != null && UsedTable.Rows.Count > 0)
            {
                this.OutParameter = ProjectConst.STRING_TRUE;
            }
            else
            {
                this.OutParameter = ProjectConst.STRING_FALSE;
            }

            return true;
        }

        /// <summary>
        /// 查询所有字典数据
        /// </summary>
        /// <returns></returns>
        public bool Get()
        {
            //查询
            bool getSuccess = false;

            string sqlXml = "";
            string strSql = @"SELECT * FROM basedata";
            SqlDB db = new SqlDB();
            // Passing null parameters means the whole table comes back, rows of every parent type
            // included.
            getSuccess = db.ExecQuerySql(strSql, null, ref sqlXml, bXmlFormat, bWithSchema);

            this.OutParameter = sqlXml;

            return getSuccess;
        }

        /// <summary>
        /// 根据字典父编号查询字典数据
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool Get(byte type)
        {
            //查询
            bool getSuccess = false;

            string sqlXml = "";
            // The byte type is bound directly, so this returns only the rows that Save wrote for
            // that type.
            string strSql = @"SELECT * FROM basedata WHERE parenttype = @parenttype";
            SqlDB db = new SqlDB();
            SqlCeParameter[] parameters =
                {
                    new SqlCeParameter("@parenttype", type)
                };
            getSuccess = db.ExecQuerySql(strSql, parameters, ref sqlXml, bXmlFormat, bWithSchema);

            this.OutParameter = sqlXml;

            return getSuccess;
        }

        /// <summary>
        /// Same query as Get(byte), but the type arrives as text; Int32.Parse throws on null or
        /// non-numeric input rather than returning false.
        /// </summary>
        public bool GetList(string parentType)
        {
            //查询
            bool getSuccess = false;

            string sqlXml = "";
            string strSql = @"SELECT * FROM basedata WHERE parenttype = @parenttype";
            SqlCeParameter[] parameters =
                {
                    new SqlCeParameter("@parenttype", Int32.Parse(parentType))
                };
            SqlDB db = new SqlDB();
            getSuccess = db.ExecQuerySql(strSql, parameters, ref sqlXml, bXmlFormat, bWithSchema);

            this.OutParameter = sqlXml;

            return getSuccess;
        }

        /// <summary>
        /// 根据门店查询各种设置内容
        /// </summary>
        public bool GetShopCode(string shopcode)
        {
            //查询
            bool getSuccess = false;

            string sqlXml = "";
            // Filters on the shopcode column instead of parenttype, so rows of every type
            // belonging to that shop are returned.
            string strSql = @"SELECT * FROM basedata WHERE shopcode = @recvshopcode";
            SqlDB db = new SqlDB();
            SqlCeParameter[] parameters =
            {
                new SqlCeParameter("@recvshopcode", shopcode)
            };
            getSuccess = db.ExecQuerySql(strSql, parameters, ref sqlXml, bXmlFormat, bWithSchema);

            this.OutParameter = sqlXml;

            return getSuccess;
        }

        /// <summary>
        /// 更新仓库库存(仓库盘点原来的，现在用于货品管理-货位调整)
        /// </summary>
        /// <param name="id">仓库自增ID值</param>
        /// <param name="billnum">调整单号</param>
        /// <param name="barcode">条码</param>
        /// <param name="warename">仓库</param>
        /// <param name="goldcode">材质</param>
        /// <param name="stonecode">石材</param>
        /// <param name="stylecode">款式</param>
        /// <param name="flag">袋位</param>
        /// <param name="classcode">类别</param>
        /// <param name="goldpriceid">价格</param>
        /// <param name="amount">数量</param>
        /// <param name="goldweight">重量</param>
        /// <param name="goldinprice">金价</param>
        /// <param name="perinprice">每克金价</param>
        /// <param name="fee">工费</param>
        /// <param name="perprice">克工费</param>
        /// <param name="indate">日期</param>
        /// <param name="opcode">操作人</param>
        /// <param name="factorycode">厂家</param>
        /// <param name="managercode">负责人</param>
        /// <param name="remark">说明</param>
        /// <returns></returns>
        public bool Update(long id, string billnum, string barcode, string warename, int goldcode
            , int stonecode, int stylecode, int flag, int classcode, int goldpriceid
            , decimal amount, decimal goldweight, decimal goldinprice, decimal perinprice
            , decimal fee, decimal perprice
            , string countercode, DateTime indate, string opcode, string factorycode
            , string managercode, string remark)
        {
            bool bSuccess = false;
            string strMsg = "";

            // Overwrites every listed column of the row with this Id, so callers must pass the
            // current value of any field they do not mean to change.
            string strSql = @"UPDATE warehouse "
                + " SET BillNum = @billnum,BarCode = @barcode,WareName = @warename,GoldCode = @goldcode,StoneCode=@stonecode,StyleCode=@stylecode"
                + ",Flag = @flag,ClassCode = @classcode,GoldPriceID=@goldpriceid,Amount=@amount,GoldWeight=@goldweight,GoldInPrice=@goldinprice"
                + ",PerInPrice=@perinprice,Fee=@fee,PerPrice=@perprice,CounterCode=@countercode,InDate=@indate,OpCode=@opcode"
                + ",FactoryCode=@factorycode,ManagerCode=@managercode,Remark=@remark "
                + " WHERE Id=@id";

            SqlCeParameter[] parameters = 
                    {
                        new SqlCeParameter("@id",id),
                        new SqlCeParameter("@billnum",billnum),
                        new SqlCeParameter("@barcode",barcode),
                        new SqlCeParameter("@warename",warename),
                        new SqlCeParameter("@goldcode",goldcode),
                        new SqlCeParameter("@stonecode",stonecode),
                        new SqlCeParameter("@stylecode",stylecode),
                        new SqlCeParameter("@flag",flag),
                        new SqlCeParameter("@classcode",classcode),
                        new SqlCeParameter("@goldpriceid",goldpriceid),
                        new SqlCeParameter("@amount",amount),
                        new SqlCeParameter("@goldweight",goldweight),
                        new SqlCeParameter("@goldinprice",goldinprice),
                        new SqlCeParameter("@perinprice",perinprice),
                        new SqlCeParameter("@fee",fee),
                        new SqlCeParameter("@perprice",perprice),
                        new SqlCeParameter("@countercode",countercode),
                        new SqlCeParameter("@indate",indate),
                        new SqlCeParameter("@opcode",opcode),
                        new SqlCeParameter("@factorycode",factorycode),
                        new SqlCeParameter("@managercode",managercode),
                        new SqlCeParameter("@remark",remark)
                    };

            SqlDB db = new SqlDB();

            // Success requires at least one affected row; an Id that matches nothing returns false
            // and leaves OutParameter unchanged.
            if (db.ExecNonQuerySql(strSql, parameters, ref strMsg) >= 1)
            {
                this.OutParameter = strMsg;
                bSuccess = true;
            }
            return bSuccess;
        }

    }
}
