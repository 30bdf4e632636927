/*
 * Writes and reads per-ware alias fields in tb_jc_wareinfo. SaveAlias turns an XML document into a
 * DataTable, picks one update statement from the numeric type, queues that statement once per row
 * on a single SqlDB and runs the batch with ExecSQLTran. GetWareAlias lists the alias columns for
 * wares whose delflag is 0. Both return success as a bool and leave error or result text in
 * OutParameter.
 */
using System;
using System.Linq;

using System.Data.SqlServerCe;
using System.Data;
using ApServer_AW_v2;
using Database;
using Utility;

namespace LogicLayer
{
    public class WareNameAlias : BussLogicBase
    {
#pragma warning disable
        public WareNameAlias() : base() { }
#pragma warning restore CS0108

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="bXmlFormat"></param>
        /// <param name="bWithSchema"></param>
        public WareNameAlias(string bXmlFormat, string bWithSchema) : base(bXmlFormat, bWithSchema) { }
        /// <summary>
        /// 添加名称别名
        /// </summary>
        /// <returns></returns>
        public bool SaveAlias(string type, string strXmlInfo)
        {
            // A null table stops the method, with the input text appended to the message in
            // OutParameter.
            DataTable dt = Utility.XMLDataSetConverter.XMLToDataTable(strXmlInfo);
            if (dt == null)
            {
#pragma warning disable CS0612 
                this.OutParameter = "参数错误！" + strXmlInfo;
                return false;
            }

            ///配置别名
            string sql = "";
            // type is parsed through str2int8 and compared with WM_EnumRenameType values: name
            // updates aliasname, code updates aliascode, pinyin updates aliasspell and barcode
            // updates sBarCode.
            switch ((Int32)Utility.StringConvert.str2int8(type))
            {
                case (int)WM_EnumRenameType.name:

                    sql = "update tb_jc_wareinfo set aliasname=@aliasname where wareoid=@wareoid";
                    break;
                case (int)WM_EnumRenameType.code:
                    sql = "update tb_jc_wareinfo set aliascode=@aliascode where wareoid=@wareoid";

                    break;
                case (int)WM_EnumRenameType.pinyin:
                    sql = "update tb_jc_wareinfo set aliasspell=@aliasspell where wareoid=@wareoid";

                    break;
                case (int)WM_EnumRenameType.barcode:
                    sql = "update tb_jc_wareinfo set sBarCode=@sBarCode where wareoid=@wareoid";

                    break;
            }

            // Any other type leaves sql empty and returns false without setting OutParameter.
            if (String.IsNullOrEmpty(sql))
            {
                return false;
            }
            Database.SqlDB db = new Database.SqlDB();
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                // All six parameters are built for every row although each statement uses two, so
                // every row needs the aliasname, aliascode, aliasspell, mobilecode, wareoid and
                // taxrate columns; indexing a DataRow by a missing column name throws.
                SqlCeParameter[] vp = new SqlCeParameter[6];

                vp[0] = new SqlCeParameter("@aliasname", dt.Rows[i]["aliasname"]);
                vp[1] = new SqlCeParameter("@aliascode", dt.Rows[i]["aliascode"]);

                vp[2] = new SqlCeParameter("@aliasspell", dt.Rows[i]["aliasspell"]);
                    // The barcode alias value is read from the mobilecode column.
                    vp[3] = new SqlCeParameter("@sbarcode", dt.Rows[i]["mobilecode"]);

                vp[4] = new SqlCeParameter("@wareoid", dt.Rows[i]["wareoid"]);
                vp[5] = new SqlCeParameter("@taxrate", dt.Rows[i]["taxrate"]);


                db.AddSQL(sql, vp);
            }
            string strOut = "";
            // All queued updates run in one ExecSQLTran call; OutParameter is set only when that
            // call reports failure.
            bool bRet = db.ExecSQLTran(ref strOut);
            if (!bRet)
#pragma warning disable CS0612 
                this.OutParameter = strOut;

            return bRet;
        }

        /// <summary>
        /// 获取商品别名
        /// </summary>
        /// <returns></returns>
        public bool GetWareAlias()
        {
            bool result = false;
            string strOut = "";

            // Only wares with delflag 0 are listed, along with their original and alias name, code
            // and barcode columns.
            string sql = "select wareoid, wareid, waredm, warename, spell, aliasname, aliascode,taxrate,barcode,sbarcode  from tb_jc_wareinfo where delflag=0 ";
            SqlDB db = new SqlDB();
            result = db.ExecQuerySql(sql, null, ref strOut, bXmlFormat, bWithSchema);
            this.OutParameter = strOut;
            return result;
        }

    }










}
