/*
 * Manages each branch's staff off-time schedule in _Top_SaleOffTimeSet. Get and GetAll query one
 * branch's rows ordered by OrderDate and PersonCode, and GetAll adds the user name through a left
 * join on _Top_User. Both leave the result in OutParameter. Save rebuilds one branch's schedule:
 * it queues a delete of that branch's rows, then one insert per XML row, and runs the queue with
 * ExecSQLTran.
 */
namespace LogicLayer
{
    using System;
    using System.Data;
    using System.Data.SqlServerCe;
    using Utility;

    public class SaleOffTimeSet : BussLogicBase
    {
        public bool Get(string shopcode)
        {
            bool flag = false;
            string strMsg = "";
            string strSQL = "Select * From _Top_SaleOffTimeSet Where branch_Code=@shopcode Order By OrderDate,PersonCode";
            SqlCeParameter[] cmdParms = new SqlCeParameter[] { new SqlCeParameter("@shopcode", shopcode) };
            Database.SqlDB dbo = new Database.SqlDB();
            flag = dbo.ExecQuerySql(strSQL, cmdParms, ref strMsg, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = strMsg;
            return flag;
        }
        
        /// <summary>
        /// The left join keeps schedule rows whose PersonCode has no matching _Top_User, with
        /// userName left null.
        /// </summary>
        public bool GetAll(string shopcode)
        {
            bool flag = false;
            string strMsg = "";
            string strSQL = "SELECT a.*,u.userName FROM _Top_SaleOffTimeSet a left join _Top_User u on a.PersonCode=u.userCode WHERE branch_Code =@shopcode order by OrderDate,PersonCode ";
            SqlCeParameter[] cmdParms = new SqlCeParameter[] { new SqlCeParameter("@shopcode", shopcode) };
            Database.SqlDB dbo = new Database.SqlDB();
            flag = dbo.ExecQuerySql(strSQL, cmdParms, ref strMsg, base.bXmlFormat, base.bWithSchema);
            base.OutParameter = strMsg;
            return flag;
        }

        /// <summary>
        /// recvshopcode decides both which rows are deleted and the branch written into every
        /// insert. Stored rows therefore always belong to that branch, whatever branch column the
        /// XML carries.
        /// </summary>
        public bool Save(string recvshopcode, string opcode, string strXmlOffTimeInfo)
        {
            try
            {
                Database.SqlDB dbo = new Database.SqlDB();
                DataTable dt = XMLDataSetConverter.XMLToDataTable(strXmlOffTimeInfo);
                if (dt != null)
                {
                    string strSQL = "Delete from _Top_SaleOffTimeSet Where branch_Code= @shopcode";
                    dbo.AddSQL(strSQL, new SqlCeParameter[] { new SqlCeParameter("@shopcode", recvshopcode) });
                    // The Job column receives the JOB field through the parameter named
                    // @classcode.
                    strSQL = "Insert Into _Top_SaleOffTimeSet(branch_Code,PersonCode,Job,OrderDate,OffTimeBegin,OffTimeMinutes) VALUES(@shopcode,@PersonCode,@classcode,@OrderDate,@OffTimeBegin,@OffTimeMinutes)";
                    int i = 0;
                    while (i < dt.Rows.Count)
                    {
                        // ORDERDATE is converted by str2int16 and OFFTIMEMINUTES by str2double,
                        // while OFFTIMEBEGIN stays the string read from the row. Reading a column
                        // the XML lacks throws, and the catch returns false before anything runs.
                        SqlCeParameter[] cmdParms = new SqlCeParameter[] { 
							new SqlCeParameter("@shopcode", recvshopcode), 
							new SqlCeParameter("@PersonCode", dt.Rows[i]["PERSONCODE"].ToString()), 
							new SqlCeParameter("@classcode", dt.Rows[i]["JOB"].ToString()), 
							new SqlCeParameter("@OrderDate", Utility.StringConvert.str2int16(dt.Rows[i]["ORDERDATE"].ToString())), 
							new SqlCeParameter("@OffTimeBegin", dt.Rows[i]["OFFTIMEBEGIN"].ToString()), 
							new SqlCeParameter("@OffTimeEnd", dt.Rows[i]["OFFTIMEEND"].ToString()), 
							new SqlCeParameter("@OffTimeMinutes", Utility.StringConvert.str2double(dt.Rows[i]["OFFTIMEMINUTES"].ToString())), 
							new SqlCeParameter("@opcode", opcode), 
							new SqlCeParameter("@JobCode", Utility.StringConvert.str2int8(dt.Rows[i]["JOBCODE"].ToString())) };
                        dbo.AddSQL(strSQL, cmdParms);
                        i++;
                    }
                }
                else
                {
                    // With no rows to insert, the branch's schedule is only cleared.
                    string strSQL = "Delete from _Top_SaleOffTimeSet Where branch_Code= @shopcode";
                    dbo.AddSQL(strSQL, new SqlCeParameter[] { new SqlCeParameter("@shopcode", recvshopcode) });
                }
                string msg = "";
                bool flag = dbo.ExecSQLTran(ref msg);
                // The ExecSQLTran message is copied to OutParameter only on failure.
                if (!flag)
                {
                    base.OutParameter = msg;
                }
                return flag;
            }
            catch (Exception)
            {
                // Exceptions return false and leave OutParameter unchanged.
                return false;
            }
        }
    }
}
