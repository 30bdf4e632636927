/*
 * Keeps a queue of file-publish records in Sys_FilePublish and signals a server when new work is
 * queued. WriteFileInfo inserts a record and then fires FileEvent. ReadFileInfo returns the
 * records still at Status=0 through OutParameter. SetFileStatus moves a record to Status=1 once
 * its download is done, so it drops out of later reads.
 */
using System;
using System.Runtime.CompilerServices;
using Database;
using SystemConfignamespace;
using System.Data.SqlServerCe;
using Utility;
using ApServer4Udp;
namespace LogicLayer
{
    public class DownFileCmd : BussLogicBase
    {
        /// <summary>
        /// Created in the constructor against the RPC proxy's server address on port 8084.
        /// </summary>
        public NotifyEvent FileEvent;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DownFileCmd()
        {
            FileEvent = new NotifyEvent(RemoteClassAgent.LocalRPCProxyer.strServerIP, 8084);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool WriteFileInfo(int action, string warecode,string filename)
        {
            bool bstatus = false;
            string strOutMess = "";
            try
            {
                string sql = "insert into Sys_FilePublish (ActionType,WareCode,FileName) values (?,?,?)";
                SqlCeParameter[] param = new SqlCeParameter[]{
                new SqlCeParameter("ActionType",action),
                new SqlCeParameter("WareCode",warecode),
                new SqlCeParameter("FileName",filename)};

                SqlDB db = new SqlDB();
                // Success means at least one row was inserted, and only then is the event fired.
                if (db.ExecNonQuerySql(sql, param, ref strOutMess) >= 1)
                {
                    OutParameter = strOutMess;
                    bstatus = true;
                    try
                    {
                        // A failed notification is ignored, so the record still counts as written
                        // and the method returns true.
                        FileEvent.SetEvent();
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception)
            { }
            return bstatus; 
        }
        /**
         * 执行已经下载完成的信息 
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetFileStatus(int id)
        {
            bool bstatus = false;
            string strOutMess = "";
            string sql = "UPDATE Sys_FilePublish SET Status=1 WHERE id=?";
            SqlCeParameter[] param = new SqlCeParameter[]{
                new SqlCeParameter("id",id)};

            // There is no exception handling here, so errors from ExecNonQuerySql reach the
            // caller.
            SqlDB db = new SqlDB();
            if (db.ExecNonQuerySql(sql, param, ref strOutMess) >= 1)
            {
                OutParameter = strOutMess;
                bstatus = true;
            }
            return bstatus; 
        }
        /**
        * 获取要下载的文件信息 
        */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ReadFileInfo()
        {
            bool bstatus = false;
            string strOutMess = "";
            string sql = "SELECT * FROM Sys_FilePublish WHERE Status=0";

            SqlDB db = new SqlDB();
            // The result, shaped by the bXmlFormat and bWithSchema flags, comes back in
            // OutParameter, which is set even when the query fails.
            bstatus=db.ExecQuerySql(sql, null, ref strOutMess,bXmlFormat,bWithSchema);
            OutParameter = strOutMess;
            return bstatus;
        }     
    }
}
