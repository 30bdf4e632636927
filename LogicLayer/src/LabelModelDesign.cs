/*******************************************************
* 类名:业务逻辑类 LabelModelDesign
* 日期:2010-04-1 10:00:00
* 功能描述:标签打印模块
* 是否为APP:N
**********************************************/

using System;
using Database;
using System.Data.SqlServerCe;
using System.Data;
using Utility;
using SystemDicts;


namespace LogicLayer
{
    /// <summary>
    /// Business logic for label templates kept in Fp_NonWarewayCode, one row per labelname with its
    /// configinfo text and an issel flag, plus label parameter items kept in Fp_LabelSet; each
    /// method opens its own SqlDB, reports success as a bool and passes result or error text back
    /// through the inherited OutParameter.
    /// </summary>
    public class LabelModelDesign : BussLogicBase
    {

        /// <summary>
        /// 新增标签模板
        /// </summary>
        /// <param name="strLabelInfo"></param>
        /// <returns></returns>
        public bool AddLable(string strLabelInfo)
        {
            // Both values come from strLabelInfo: element 0 is the label name and element 1 the
            // configuration text, and any further elements are ignored.
            string labelname;    //标签名称
            string configinfo;    //信息
            //解析数据
            string[] arrParams = StringDealer.ParseStringParam_sx(strLabelInfo);
            // With fewer than two parsed parts there is no configuration to store, so no insert is
            // attempted.
            if (arrParams == null || arrParams.Length < 2)
            {
                OutParameter = "参数异常：";
                return false;
            }
            else
            {
                #region 赋值
                labelname = arrParams[0];
                configinfo = arrParams[1];
                // An empty name is rejected because the name is the key that delete, save, rename
                // and set-current later match on.
                if (labelname.Length == 0)
                {
                    OutParameter = "标签名称为空！";
                    return false;
                }
                #endregion
            }
            bool ret = false;
            string msg = "";
            // issel is not supplied, so adding a template does not make it the current one;
            // SetDefaultLabelModel does that.
            string strSql = "insert into Fp_NonWarewayCode(labelname,configinfo) values(@labelname,@configinfo)";
            SqlCeParameter[] para = new SqlCeParameter[]{
                    new SqlCeParameter("@labelname",labelname),
                    new SqlCeParameter("@configinfo",configinfo)
            };
            SqlDB db = new SqlDB();
            // Success needs at least one affected row; msg is copied to OutParameter on both
            // outcomes.
            if (db.ExecNonQuerySql(strSql, para, ref msg) >= 1)
            {
                OutParameter = msg;
                ret = true;

            }
            OutParameter = msg;
            return ret;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="labelname"></param>
        /// <returns></returns>
        public bool DeleteLabel(string labelname)
        {
            bool ret = false;
            string msg = "";
            // Removes every row with this name; the method returns false when no row matched, such
            // as for an unknown name.
            string strSql = "delete from Fp_NonWarewayCode where labelname=@labelname";
            SqlCeParameter[] para = new SqlCeParameter[]{
                new SqlCeParameter("@labelname",labelname)

            };
            SqlDB db = new SqlDB();
            if (db.ExecNonQuerySql(strSql, para, ref msg) >= 1)
            {
                OutParameter = msg;
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// 设为当前
        /// </summary>
        /// <param name="labelname"></param>
        /// <returns></returns>
        public bool SetDefaultLabelModel(string labelname)
        {
            try
            {
                SqlDB db = new SqlDB();
                // Clearing issel on all rows before setting it on the named rows means only that
                // name ends up current; both updates are queued on one SqlDB and run together by
                // ExecSQLTran, so a failure leaves the previous choice in place.
                string strsql = "Update Fp_NonWarewayCode Set issel=0";
                db.AddSQL(strsql, null);
                strsql = "Update Fp_NonWarewayCode Set issel=1 where labelname=@labelname";
                SqlCeParameter[] para = new SqlCeParameter[]{
                    new SqlCeParameter("@labelname",labelname)
                };
                db.AddSQL(strsql, para);
                string errMsg = "";
                bool ret = db.ExecSQLTran(ref errMsg);
                if (!ret)
                    this.OutParameter = errMsg;
                return ret;
            }
            catch (Exception ex)
            {
                // Any exception returns false and leaves OutParameter as it was.
                return false;
            }

        }

        /// <summary>
        /// 保存内容
        /// </summary>
        /// <param name="strLabelInfo"></param>
        /// <returns></returns>
        public bool SaveLable(string strLabelInfo)
        {
            // Parsed and checked the same way as in AddLable.
            string labelname;    //标签名称
            string configinfo;    //信息
            //解析数据
            string[] arrParams = StringDealer.ParseStringParam_sx(strLabelInfo);
            if (arrParams == null || arrParams.Length < 2)
            {
                OutParameter = "参数异常：";
                return false;
            }
            else
            {
                #region 赋值
                labelname = arrParams[0];
                configinfo = arrParams[1];
                if (labelname.Length == 0)
                {
                    OutParameter = "标签名称为空！";
                    return false;
                }
                #endregion
            }
            bool ret = false;
            string msg = "";
            // Only configinfo is overwritten and issel is kept; when no row has this name nothing
            // is changed and false is returned, so saving never creates a template.
            string strSql = "Update Fp_NonWarewayCode Set configinfo=@configinfo where labelname=@labelname";
            SqlCeParameter[] para = new SqlCeParameter[]{
                    new SqlCeParameter("@configinfo",configinfo),
                    new SqlCeParameter("@labelname",labelname)
            };
            SqlDB db = new SqlDB();
            if (db.ExecNonQuerySql(strSql, para, ref msg) >= 1)
            {
                OutParameter = msg;
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// 保存label参数配置
        /// </summary>
        /// <param name="otherParam"></param>
        /// <param name="strXmlLabelParamInfo"></param>
        /// <returns></returns>
        public bool SaveLableParam(string otherParam, string strXmlLabelParamInfo)
        {
            try
            {
                #region 获取列表
                // otherParam must parse into at least two parts; the values actually inserted are
                // read from the columns of each XML row.
                string[] arrParams = StringDealer.ParseStringParam_sx(otherParam);
                if (arrParams == null || arrParams.Length < 2)
                {
                    OutParameter = "参数异常：" + otherParam;
                    return false;
                }
                string category = arrParams[0];
                string model_name = arrParams[1];

                // The XML must convert to a table with category, model_name, item_name and
                // item_value columns; a missing column throws inside the loop and the catch
                // returns false.
                DataTable dt = XMLDataSetConverter.XMLToDataTable(strXmlLabelParamInfo);
                if (dt == null)
                {
                    OutParameter = "strXmlLabelParamInfo参数转换字段列表为空：" + strXmlLabelParamInfo;
                    return false;
                }
                #endregion
                SqlDB db = new SqlDB();
                // Each row becomes one queued insert on the same SqlDB and nothing is written
                // until ExecSQLTran, so all rows are stored or none; existing Fp_LabelSet rows are
                // left in place and an empty table queues nothing.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string sql = @"insert into Fp_LabelSet (category,model_name,item_name,item_value) 
					 values (@category,@model_name,@item_name,@item_value)";
                    SqlCeParameter[] paras = new SqlCeParameter[]{
                    new SqlCeParameter("@category",dt.Rows[i]["category"].ToString()),
                    new SqlCeParameter("@model_name",dt.Rows[i]["model_name"].ToString()),
                    new SqlCeParameter("@item_name",dt.Rows[i]["item_name"].ToString()),
                    new SqlCeParameter("@item_value",dt.Rows[i]["item_value"].ToString())
                    };
                    db.AddSQL(sql, paras);
                }
                string errMsg = "";
                bool ret = db.ExecSQLTran(ref errMsg);
                if (!ret)
                    this.OutParameter = errMsg;
                return ret;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        //获取列表
        public bool GetLabelList()
        {
            bool ret = false;
            string msg = "";
            // Ordering by issel descending lists the current template (issel 1) first; bXmlFormat
            // and bWithSchema are inherited flags passed straight to ExecQuerySql, whose result
            // text in msg becomes OutParameter.
            string sql = "select labelname,configinfo,issel from Fp_NonWarewayCode order by issel desc";
            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(sql, null, ref msg, bXmlFormat, bWithSchema);
            OutParameter = msg;
            return ret;
        }

        /// <summary>
        /// 重命名标签模板名
        /// </summary>
        /// <param name="oldname"></param>
        /// <param name="newname"></param>
        /// <returns></returns>
        public bool RenameLabelName(string oldname, string newname)
        {
            string errMsg = "";
            // The old row's issel and configinfo are read first so the template can be recreated
            // under the new name with the same content and current state.
            string query = @"select issel,configinfo from Fp_NonWarewayCode where labelname=@labelname";
            SqlCeParameter[] queryPara = new SqlCeParameter[]{
                new SqlCeParameter("@labelname",oldname)
            };
            SqlDB db = new SqlDB();
            DataTable dt = db.ExecQuerySqlLocal(query, queryPara, ref errMsg);
            // An unknown old name stops the rename before anything is queued.
            if (dt == null || dt.Rows.Count == 0)
            {
                this.SetOutValue("未找到该标签模板！");
                return false;
            }
            // str2int8 turns the issel text into a byte, so a template that was current stays
            // current after the rename.
            byte issel = Utility.StringConvert.str2int8(dt.Rows[0]["issel"].ToString());
            string configinfo = dt.Rows[0]["configinfo"].ToString();
            string delSql = "delete from Fp_NonWarewayCode where labelname=@labelname";
            SqlCeParameter[] delPara = new SqlCeParameter[]{
                new SqlCeParameter("@labelname",oldname)
            };
            // The delete and the insert are queued together and run as one transaction, so if the
            // insert fails the row under the old name remains.
            db.AddSQL(delSql, delPara);
            string insertSql = @"insert into Fp_NonWarewayCode (labelname,issel,configinfo) values (@labelname,@issel,@configinfo) ";
            SqlCeParameter[] insertPara = new SqlCeParameter[]{
                new SqlCeParameter("@labelname",newname),
                new SqlCeParameter("@issel",issel),
                new SqlCeParameter("@configinfo",configinfo)
            };

            db.AddSQL(insertSql, insertPara);
            bool ret = db.ExecSQLTran(ref errMsg);
            if (ret)
            {
                return true;
            }
            else
            {
                this.SetOutValue(errMsg);
                return false;
            }
        }

        //获取列表
        public bool GetLabelName()
        {
            bool ret = false;
            string msg = "";
            // Same ordering as GetLabelList, returning only the names, with the current template
            // first.
            string sql = "select labelname from Fp_NonWarewayCode order by issel desc";
            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(sql, null, ref msg, bXmlFormat, bWithSchema);
            OutParameter = msg;
            return ret;
        }

        /// <summary>
        /// 获取标签对象根据名称
        /// </summary>
        /// <param name="labelname"></param>
        /// <returns></returns>
        public bool GetLabelDataByName(string labelname)
        {
            bool ret = false;
            string errMsg = "";
            // Returns every column of the rows matching the name, in the format chosen by the
            // inherited flags.
            string sql = "select * from Fp_NonWarewayCode where labelname=@labelname";
            SqlCeParameter para = new SqlCeParameter("@labelname", labelname);
            SqlDB db = new SqlDB();

            ret = db.ExecQuerySql(sql, new SqlCeParameter[] { para }, ref errMsg, bXmlFormat, bWithSchema);
            OutParameter = errMsg;
            return ret;

        }


        //获取列表
        public bool GetLableTextItemList()
        {
            bool ret = false;
            string msg = "";
            // Each Fp_LabelTextItem row comes back with an extra constant column tempVal holding
            // the text test.
            string sql = "select *,'test' as tempVal from Fp_LabelTextItem ";
            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(sql, null, ref msg, bXmlFormat, bWithSchema);
            OutParameter = msg;
            return ret;
        }


        //获取列表
        public bool GetAllMockdataList()
        {
            bool ret = false;
            string msg = "";
            // Each in and out amount is the sum of three columns; for example StockInAmount 5,
            // StockInMinAmount 2 and StockInMaxAmount 3 give stockInAmount 10, and in SQL a NULL
            // in any of the three makes the sum NULL.
            string sql = "select   Category, ItemCode, StockInAmount + StockInMinAmount + StockInMaxAmount AS stockInAmount, StockOutAmount + StockOutMinAmount + StockOutMaxAmount AS stockOutAmount FROM Mock_item_in_out";
            SqlDB db = new SqlDB();
            ret = db.ExecQuerySql(sql, null, ref msg, bXmlFormat, bWithSchema);
            OutParameter = msg;
            return ret;
        }

    }
}
