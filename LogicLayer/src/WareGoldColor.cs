/*
 * Maintains the gold colour list in WareGoldColorInfo by inserting, replacing, updating, deleting
 * and reading rows. A write that changes at least one row calls CommonTool.UiSend("3"); otherwise
 * the database message is copied into OutParameter. Reads never signal the UI and always put their
 * result text into OutParameter, shaped by the bXmlFormat and bWithSchema values given to the
 * constructor. Delete and Update report success whenever SystemConfig.unittype is "1".
 */
namespace LogicLayer
{
    using System.Data.SqlServerCe;
    using Database;
    using Utility;
    using LogicLayer;
    using SystemConfignamespace;
    #region 单位实体类，成员自动生成
    public class WareGoldColor : BussLogicBase
    {
        #region " 构造函数 "
        /// <summary>
        /// 无参构造函数。
        /// </summary>
        public WareGoldColor()
            : base()
        { }

        /// <summary>
        /// Stores the output-format settings in BussLogicBase; the Get methods later pass them to
        /// ExecQuerySql.
        /// </summary>
        public WareGoldColor(string bXmlFormat, string bWithSchema)
            : base(bXmlFormat, bWithSchema)
        { }

        #endregion
        /// <summary>
        /// Inserts only the name and leaves goldcolorid to the table. Success means at least one
        /// row was affected.
        /// </summary>
        public bool Add(string goldcolorname)
        {
            bool bRet = false;
            string outPar = "";
            string sqlstr = "insert into WareGoldColorInfo(goldcolorname) values(@goldcolorname)";
            SqlCeParameter[] sqlPara = new SqlCeParameter[]{
				new SqlCeParameter("@goldcolorname",goldcolorname)
			};
            SqlDB sqlDB = new SqlDB();
            if (sqlDB.ExecNonQuerySql(sqlstr, sqlPara, ref outPar) >= 1)
            {
                CommonTool.UiSend("3");
                bRet = true;
            }
            else
            {
                this.OutParameter = outPar;
            }

            return bRet;
        }

        /// <summary>
        /// Writes a colour under a caller-chosen id: an id that already exists takes the REPLACE
        /// statement, and a new id takes the plain INSERT.
        /// </summary>
        public bool Add(long goldcolorid, string goldcolorname)
        {
            bool bRet = false;
            string outPar = "";
            string sqlstr = "";
            // The id is a long, so formatting it straight into this probe yields only digits; the
            // write itself uses parameters.
            if (CommonTool.IsExistRecord(string.Format("select 1 from WareGoldColorInfo where goldcolorid={0} limit 1", goldcolorid), null))
            {
                sqlstr = "replace into WareGoldColorInfo (goldcolorid,goldcolorname) values (@goldcolorid,@goldcolorname)";
            }
            else
            {
                sqlstr = "insert into WareGoldColorInfo (goldcolorid,goldcolorname) values (@goldcolorid,@goldcolorname)";
            }

            SqlCeParameter[] sqlPara = new SqlCeParameter[]{
				new SqlCeParameter("@goldcolorid",goldcolorid),
				new SqlCeParameter("@goldcolorname",goldcolorname)
			};
            SqlDB sqlDB = new SqlDB();
            if (sqlDB.ExecNonQuerySql(sqlstr, sqlPara, ref outPar) >= 1)
            {
                CommonTool.UiSend("3");
                bRet = true;
            }
            else
            {
                this.OutParameter = outPar;
            }


            return bRet;
        }

        public bool Delete(string goldcolorid)
        {
            bool bRet = false;
            string outPar = "";
            string sqlstr = "DELETE FROM WareGoldColorInfo WHERE goldcolorid=@goldcolorid";
            SqlCeParameter[] sqlPara = new SqlCeParameter[]{
				new SqlCeParameter("@goldcolorid",goldcolorid)
			};
            SqlDB sqlDB = new SqlDB();
            if (sqlDB.ExecNonQuerySql(sqlstr, sqlPara, ref outPar) >= 1)
            {
                CommonTool.UiSend("3");
                bRet = true;
            }
            else
            {
                this.OutParameter = outPar;
            }
            // With unittype "1" the caller sees true even when no row was deleted; OutParameter
            // then still holds the database message.
            if (SystemConfig.unittype == "1")
            {
                return true;
            }
            else
            {
                return bRet;
            }

        }

        /// <summary>
        /// Lists every colour; the bool is ExecQuerySql's result and the rows come back in
        /// OutParameter.
        /// </summary>
        public bool Get()
        {
            bool bRet = false;
            string outPar = "";
            string sqlstr = "SELECT * FROM WareGoldColorInfo";
            SqlDB sqlDB = new SqlDB();
            bRet = sqlDB.ExecQuerySql(sqlstr, (SqlCeParameter[])null, ref outPar, this.bXmlFormat, this.bWithSchema);
            OutParameter = outPar;
            return bRet;
        }


        /// <summary>
        /// Exact-match lookup by name, returning rows in OutParameter in the same way as Get().
        /// </summary>
        public bool Get(string goldcolorname)
        {
            bool bRet = false;
            string outPar = "";
            string sqlstr = "SELECT * FROM WareGoldColorInfo WHERE goldcolorname=@goldcolorname";
            SqlCeParameter[] sqlPara = new SqlCeParameter[]{
				new SqlCeParameter("@goldcolorname",goldcolorname)
			};
            SqlDB sqlDB = new SqlDB();
            bRet = sqlDB.ExecQuerySql(sqlstr, sqlPara, ref outPar, this.bXmlFormat, this.bWithSchema);
            OutParameter = outPar;
            return bRet;
        }

        /// <summary>
        /// Renames the colour with the given id. As in Delete, unittype "1" forces a true result,
        /// so an unknown id then goes unreported.
        /// </summary>
        public bool Update(string goldcolorid, string goldcolorname)
        {
            bool bRet = false;
            string outPar = "";
            string sqlstr = "";
            SqlCeParameter[] sqlPara = null;
            sqlstr = "UPDATE WareGoldColorInfo SET";
            sqlstr += "	goldcolorname=@goldcolorname";
            sqlstr += " WHERE goldcolorid=@goldcolorid";
            sqlPara = new SqlCeParameter[]{
				new SqlCeParameter("@goldcolorname",goldcolorname),
				new SqlCeParameter("@goldcolorid",goldcolorid)
			};

            SqlDB sqlDB = new SqlDB();
            if (sqlDB.ExecNonQuerySql(sqlstr, sqlPara, ref outPar) >= 1)
            {
                CommonTool.UiSend("3");
                bRet = true;
            }
            else
            {
                this.OutParameter = outPar;
            }
            if (SystemConfig.unittype == "1")
            {
                return true;
            }
            else
            {
                return bRet;
            }

        }

    }
    #endregion
}
