/*
 * Maintains the goldbacksetinfo table of old-gold buy-back settings, with one class covering
 * insert, delete, select and update. Add and Update each take one pipe-delimited string of at
 * least fourteen fields and bind the fields to columns by position, so the field order must match
 * between the two methods and their callers. Rows are found by the name column, and Update can
 * also change it. Each call creates a new SqlDB. Writes report success only when a row is
 * affected, and reads return their text through the inherited OutParameter.
 */
using Utility;
using Database;
using System.Data.SqlServerCe;

namespace LogicLayer {
    /// <summary>
    /// Results reach the caller in two parts: the bool return and OutParameter. Add, Delete and
    /// Update set OutParameter only when at least one row was affected, while Get sets it on every
    /// call.
    /// </summary>
    public class OldGoldBackSet : BussLogicBase {

        /// <summary>
        /// 新增
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Add(string strOldGoldSetInfo)
        {
            bool mViewOutPara = false;

            string mInParamDesrp = "";
            char[] splitParam;
            string[] strParam;
            string strSql;
            SqlCeParameter[] spc;

            mViewOutPara = false;

            mInParamDesrp = "";
            splitParam = new char[] { '|' };
            // Fields are split on '|'. A null result or fewer than 14 fields is rejected before
            // any SQL runs, and fields past the fourteenth are ignored. For example, an input with
            // 13 fields returns false, with the raw input echoed after the error label in
            // OutParameter.
            strParam = StringDealer.ParseStringParam(strOldGoldSetInfo, splitParam);
            if (strParam == null || strParam.Length < 14)
            {
                OutParameter = "收回旧金系统参数异常:" + strOldGoldSetInfo;
                return false;
            }

            // SetDate does not come from the input. The database stamps it with convert style 112,
            // which is yyyymmdd text, so the row records the day it was inserted.
            strSql = @"
                insert into goldbacksetinfo (
                    opWtFrom,                    
                    opWtTo,                      
                    opWtMax,                     
                    goldkind,                    
                    ctgrno,                      
                    qulitfrom,                   
                    qulitto,                     
                    minGoldWage,                 
                    goldwagedotp,                
                    maxGoldWage,                 
                    SetDate,
	                ifReset,
                    ifopemt,                   
	                name  ,
	                remark) 
                values(
                   @opWtFrom,
                    @opWtTo,
                    @opWtMax,
                    @goldkind,
                    @ctgrno,
                    @qulitfrom,
                    @qulitto,
                    @minGoldWage,
                    @goldwagedotp,
                    @maxGoldWage,
                    convert(varchar(8),getdate(),112),
                    @ifReset,
                    @ifopemt,
	                @name,
	                @remark
                )
            ";

            // Field positions map as follows: 0-2 go to the weight columns as int16, 3 to goldkind
            // as raw text, 4 to ctgrno as int16, 5 to qulitfrom as int8, and 6-9 to the quality
            // and wage columns as double. Fields 10-11 go to the two flags as int8, 12 to name and
            // 13 to remark. Nothing here checks the text, so StringConvert's handling of text it
            // cannot parse decides what is stored.
            spc = new SqlCeParameter[]{
                    new SqlCeParameter("@opWtFrom",StringConvert.str2int16(strParam[0])),
                    new SqlCeParameter("@opWtTo",StringConvert.str2int16(strParam[1])),
                    new SqlCeParameter("@opWtMax",StringConvert.str2int16(strParam[2])),
                    new SqlCeParameter("@goldkind",strParam[3]),
                    new SqlCeParameter("@ctgrno",StringConvert.str2int16(strParam[4])),
                    new SqlCeParameter("@qulitfrom",StringConvert.str2int8(strParam[5])),
                    new SqlCeParameter("@qulitto",StringConvert.str2double(strParam[6])),
                    new SqlCeParameter("@minGoldWage",StringConvert.str2double(strParam[7])),
                    new SqlCeParameter("@goldwagedotp",StringConvert.str2double(strParam[8])),
                    new SqlCeParameter("@maxGoldWage",StringConvert.str2double(strParam[9])),
                    new SqlCeParameter("@ifReset",StringConvert.str2int8(strParam[10])),
                    new SqlCeParameter("@ifopemt",StringConvert.str2int8(strParam[11])),
                    new SqlCeParameter("@name",strParam[12]),
                    new SqlCeParameter("@remark",strParam[13])
                };
            // Success needs an affected-row count of one or more. A lower count returns false and
            // leaves OutParameter as it was, so after a false return from this point it does not
            // describe the failure.
            if (new
                SqlDB().ExecNonQuerySql(
                    strSql,
                    spc,
                    ref mInParamDesrp)
                >= 1)
            {
                // After each successful write, a fixed message string is passed to
                // CommonTool.UiSend. Delete and Update pass the same string.
                CommonTool.UiSend("EAYMtm2oI94NG");
                OutParameter = mInParamDesrp;
                mViewOutPara = true;
            }

           
            return mViewOutPara;
        }

        /// <summary>
        /// 删除
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Delete(string name)
        {
            bool mViewOutPara = false;

            string mInParamDesrp = "";
            string strSql;
            SqlCeParameter[] spc;

            strSql = @"
                delete from goldbacksetinfo where name = @name
            ";

            // A null name is bound as an empty string, so it deletes rows whose name is empty.
            // Every row with a matching name is removed, and any count of one or more counts as
            // success.
            spc = new SqlCeParameter[]{
                    new SqlCeParameter("@name",name??"")
                };
            if (new
                SqlDB().ExecNonQuerySql(
                    strSql,
                    spc,
                    ref mInParamDesrp)
                >= 1)
            {
                CommonTool.UiSend("EAYMtm2oI94NG");
                OutParameter = mInParamDesrp;
                mViewOutPara = true;
            }


            return mViewOutPara;
        }

        /// <summary>
        /// 获取收回黄金设置信息
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Get()
        {
            bool mView = false;

            string mDesp = "";
            string strSql;

            // The name, opWtFrom and opWtTo columns pass through ceiling, so they come back
            // rounded up; a stored 2.3 reads as 3. opWtMax is not read at all: every row shows the
            // fixed label in its place. ifreset and ifopemt are returned both raw and as yes/no
            // labels. A value other than 1 or 0, or a null, gives a null label because the CASE
            // has no ELSE.
            strSql = @"select ceiling([name]) as [name]
                                      ,ceiling([opWtFrom]) as [opWtFrom]
                                      ,ceiling([opWtTo]) as [opWtTo]
                                      ,'不限' as opWtMax
                                      ,[goldkind]
                                      ,[ctgrno]
                                      ,[qulitFrom]
                                      ,[qulitTo]
                                      ,[minGoldWage]
                                      ,[goldwageDotP]
                                      ,[maxGoldWage]
                                      ,[SetDate]
                                      ,[ifreset]
                                      ,case [ifreset] 
										when 1 then '是'
										when 0 then '否'
										end as [ifresetdesp]
                                      ,[ifopemt]
                                      ,case [ifopemt] 
										when 1 then '是'
										when 0 then '否'
										end as [ifopemtdesp]
	                                  ,remark from goldbacksetinfo
	                                    ";

            // The query takes no parameters, and the result format follows the inherited
            // bXmlFormat and bWithSchema flags. OutParameter is assigned whether or not the call
            // succeeds, so on false it holds whatever text ExecQuerySql produced.
            mView = new
                SqlDB().ExecQuerySql(
                    strSql,
                    null,
                    ref mDesp,
                    bXmlFormat,
                    bWithSchema);

            OutParameter = mDesp;

            return mView;
        }

        /// <summary>
        /// 更新收回黄金设置信息
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Update(string name, string strOldGoldSetInfo)
        {
            bool mViewOutPara = false;

            string mInParamDesrp = "";
            char[] splitParam;
            string[] strParam;
            string strSql;
            SqlCeParameter[] spc;

            mViewOutPara = false;

            mInParamDesrp = "";
            splitParam = new char[] { '|' };
            // Input is checked exactly as in Add, and the fourteen fields use the same positions
            // and conversions. A string built for Add therefore also works here.
            strParam = StringDealer.ParseStringParam(strOldGoldSetInfo, splitParam);
            if (strParam == null || strParam.Length < 14)
            {
                OutParameter = "收回旧金系统参数异常:" + strOldGoldSetInfo;
                return false;
            }

            // The row is located by the name argument (@namePara), while field 12 writes the new
            // name. Giving a different field 12 therefore renames the setting. SetDate keeps its
            // insert-time value, and every row sharing the old name is overwritten.
            strSql = @"
                update goldbacksetinfo set 
                    opWtFrom       =  @opWtFrom,                  
                    opWtTo         =  @opWtTo,                    
                    opWtMax        =  @opWtMax,                   
                    goldkind       =  @goldkind,                  
                    ctgrno         =  @ctgrno,                    
                    qulitfrom      =  @qulitfrom,                 
                    qulitto        =  @qulitto,                   
                    minGoldWage    =  @minGoldWage,               
                    goldwagedotp   =  @goldwagedotp,              
                    maxGoldWage    =  @maxGoldWage,               
                    ifReset        =  @ifReset,                 
                    ifopemt        =  @ifopemt ,  
                    name           =  @name,  
                    remark         =  @remark                  
	         where name     =  @namePara
            ";

            spc = new SqlCeParameter[]{
                    new SqlCeParameter("@opWtFrom",StringConvert.str2int16(strParam[0])),
                    new SqlCeParameter("@opWtTo",StringConvert.str2int16(strParam[1])),
                    new SqlCeParameter("@opWtMax",StringConvert.str2int16(strParam[2])),
                    new SqlCeParameter("@goldkind",strParam[3]),
                    new SqlCeParameter("@ctgrno",StringConvert.str2int16(strParam[4])),
                    new SqlCeParameter("@qulitfrom",StringConvert.str2int8(strParam[5])),
                    new SqlCeParameter("@qulitto",StringConvert.str2double(strParam[6])),
                    new SqlCeParameter("@minGoldWage",StringConvert.str2double(strParam[7])),
                    new SqlCeParameter("@goldwagedotp",StringConvert.str2double(strParam[8])),
                    new SqlCeParameter("@maxGoldWage",StringConvert.str2double(strParam[9])),
                    new SqlCeParameter("@ifReset",StringConvert.str2int8(strParam[10])),
                    new SqlCeParameter("@ifopemt",StringConvert.str2int8(strParam[11])),
                    new SqlCeParameter("@name",strParam[12]),
                    new SqlCeParameter("@remark",strParam[13]),
                    new SqlCeParameter("@namePara",name??"")
                };
            // As in Add, success needs one or more affected rows. An unknown name affects nothing,
            // so the call returns false with OutParameter unchanged.
            if (new
                SqlDB().ExecNonQuerySql(
                    strSql,
                    spc,
                    ref mInParamDesrp)
                >= 1)
            {
                CommonTool.UiSend("EAYMtm2oI94NG");
                OutParameter = mInParamDesrp;
                mViewOutPara = true;
            }

            return mViewOutPara;
        }
    }
}
