/*
 * Upgrades the program's SQL Server Compact databases to the schema version this build expects,
 * when a single trigger argument is present. Main reads the backup and then the main database,
 * trying the current password before the legacy one, and re-keys old main databases to the current
 * password. If the stored database version already equals VersionInfo.DbVer, it only refreshes the
 * version and machine-code records through UpdateSoftwareVersion. Otherwise it copies the main
 * database file aside, runs an external schema tool against the backup connection and then the
 * main one, and writes the new versions and machine code in SqlDB transactions. The finally block
 * then starts a process, inserts a record through InsertRecord and swaps in 64-bit files,
 * depending on unit type and the upgraded flag.
 */
using System;
using SystemConfignamespace;
using System.IO;
using Utility;
using System.Data.SqlServerCe;
using Database;
using System.Runtime.CompilerServices;
using dbVersion;
namespace DatabaseUpgrade
{
    /// <summary>
    /// Entry point for the upgrade step. Exit codes: 0 for success or no trigger argument, -1 for
    /// an unreadable backup config, -2 for an unreadable main config, -3 for a rejected
    /// registration, -4 for a failed re-key, -5 for unreadable network settings, -6 for a missing
    /// main database file, -77 for a missing schema tool, -7 for a schema tool failure on the
    /// backup or the main database, and -10 for any exception. The finally block runs after every
    /// one of these returns.
    /// </summary>
    class DatabaseUpgrader
    {
        /// <summary>
        /// Fallback password, tried only after the current one fails to read the configuration; old
        /// main database files are re-keyed from this password to currentPassword.
        /// </summary>
        static string legacyPassword = StringTable.Messages.qRvNYmUDP(2974);
        /// <summary>
        /// Tried first for both the backup and the main database, and embedded in both schema tool
        /// connection strings.
        /// </summary>
        static string currentPassword = StringTable.Messages.qRvNYmUDP(3042);
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int Main(string[] args)
        {
            // Shared by every ReadSysConfig and ExecSQLTran call, so a later call can overwrite an
            // earlier message.
            string errorMessage = null;
            string netAddress = null;
            string netPort = null;
            // Declared outside the try so the finally block can read them; each stays false on any
            // path that returns before it is set.
            bool isNetClient = false;
            // Set true only on the two return-0 paths that finish the work, so the finally block
            // does its start and record steps only after those.
            bool upgraded = false;
            try
            {
                // GetCommandLineArgs includes the program path as its first element; every branch
                // inside the matching block returns, so only the first argument equal to the
                // trigger entry is acted on.
                foreach (string argument in Environment.GetCommandLineArgs())
                {
                    if (argument == StringTable.Messages.qRvNYmUDP(0))
                    {
                        // The backup database is read with IsVerifyConfig off; if the current
                        // password fails, the legacy one is tried before giving up with -1.
                        SqlDB.InitBackupDB(currentPassword);
                        SystemConfig.IsVerifyConfig = false;
                        if (!SystemConfig.ReadSysConfig(ref errorMessage))
                        {
                            SqlDB.InitBackupDB(legacyPassword);
                            if (!SystemConfig.ReadSysConfig(ref errorMessage))
                            {
                                Console.WriteLine(StringTable.Messages.qRvNYmUDP(18));
                                Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(18));
                                return -1;
                            }
                        }

                        // The stored version string is scaled by 100 before UpdateVersion, so a
                        // dbversion of "2.5" becomes 250.
                        double versionValue = StringConvert.str2double(SystemConfig.dbversion) * 100;
                        SystemConfig.UpdateVersion(versionValue);
                        // Versions of this build, compared against the values stored in the
                        // database below.
                        string softVersion = VersionInfo.SoftVer;
                        string targetDbVersion = VersionInfo.DbVer;

                        // Later SqlDB work now targets the main database, with configuration
                        // verification switched back on.
                        SqlDB.InitMainDB(currentPassword);
                        SystemConfig.IsVerifyConfig = true;
                        string upgradeToolPath = AppDomain.CurrentDomain.BaseDirectory + StringTable.Messages.qRvNYmUDP(92);
                        string toolOption = StringTable.Messages.qRvNYmUDP(136);
                        // Both strings embed currentPassword, so the schema tool depends on both
                        // databases using that password by the time it runs.
                        string backupConnection = string.Format(StringTable.Messages.qRvNYmUDP(162), currentPassword);
                        string mainConnection = string.Format(StringTable.Messages.qRvNYmUDP(268), currentPassword);
                        string.Format(StringTable.Messages.qRvNYmUDP(386), currentPassword);
                        string scriptOption = StringTable.Messages.qRvNYmUDP(500);
                        string scriptName = StringTable.Messages.qRvNYmUDP(530);
                        string targetFile = AppDomain.CurrentDomain.BaseDirectory + StringTable.Messages.qRvNYmUDP(538);
                        string sourceFile = AppDomain.CurrentDomain.BaseDirectory + StringTable.Messages.qRvNYmUDP(588);
                        // The file that ChangePassword re-keys and that is copied to
                        // mainDbBackupFile before the schema tool runs.
                        string mainDbFile = AppDomain.CurrentDomain.BaseDirectory + StringTable.Messages.qRvNYmUDP(642);
                        string mainDbBackupFile = AppDomain.CurrentDomain.BaseDirectory + StringTable.Messages.qRvNYmUDP(684);

                        // A read failure with the current password leads to a retry with the
                        // legacy password; the first error is logged even when that retry
                        // succeeds.
                        if (!SystemConfig.ReadSysConfig(ref errorMessage))
                        {
                            Console.WriteLine(StringTable.Messages.qRvNYmUDP(754) + errorMessage);
                            Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(782) + errorMessage);

                            // If this retry succeeds but the stored Version is above the threshold
                            // below, no re-key takes place and the main database stays initialised
                            // with the legacy password.
                            SqlDB.InitMainDB(legacyPassword);
                            if (!SystemConfig.ReadSysConfig(ref errorMessage))
                            {
                                Console.WriteLine(StringTable.Messages.qRvNYmUDP(804) + errorMessage);
                                Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(804) + errorMessage);
                                return -2;
                            }

                            // Only stored versions up to 9.34 go through the registration check,
                            // schema info creation and re-key; "9.30" qualifies, "9.40" does not.
                            if (StringConvert.str2double(SystemConfig.Version) <= 9.34)
                            {
                                // The date check applies only when validmonth is 0; a registerdate
                                // strictly later than the fixed cutoff returns -3, while one equal
                                // to it passes because Compare then returns 0.
                                if (SystemConfig.validmonth == 0)
                                {
                                    DateTime registerdateTime = StringConvert.Str2Date(SystemConfig.registerdate);
                                    DateTime limitDate = new DateTime(2016, 10, 1);
                                    if (DateTime.Compare(registerdateTime, limitDate) > 0)
                                    {
                                        Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(852));
                                        return -3;
                                    }
                                }

                                // Runs while the main database is still open under the legacy
                                // password, before ChangePassword re-keys the file.
                                SqlDB.CreateSchemaInfo(SystemConfig.dbversion);

                                bool ret = SqlDB.ChangePassword(mainDbFile, legacyPassword, currentPassword);
                                if (!ret)
                                {
                                    Console.WriteLine(StringTable.Messages.qRvNYmUDP(890));
                                    Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(782));
                                    return -4;
                                }

                                // Reopens under the new password so the remaining reads and writes
                                // match the re-keyed file.
                                SqlDB.InitMainDB(currentPassword);
                            }
                        }

                        // Versions are compared as numbers, so "1.20" and "1.2" count as equal; on
                        // a match no schema tool runs and only the software version and
                        // machine-code records are refreshed.
                        if (StringConvert.str2double(SystemConfig.dbversion) ==
                            StringConvert.str2double(targetDbVersion))
                        {
                            Console.WriteLine(StringTable.Messages.qRvNYmUDP(914) + targetDbVersion);
                            Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(914) + targetDbVersion);

                            // An equal software version is only logged; UpdateSoftwareVersion
                            // still runs either way.
                            if (StringConvert.str2double(SystemConfig.Version) ==
                                StringConvert.str2double(softVersion))
                            {
                                Console.WriteLine(StringTable.Messages.qRvNYmUDP(952) + softVersion);
                                Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(952) + softVersion);
                            }

                            // This path sets upgraded before returning 0, so the finally block
                            // runs its post-upgrade steps for it as well.
                            UpdateSoftwareVersion(softVersion);
                            upgraded = true;
                            return 0;
                        }

                        // Recomputed from dbversion as read from the main database, which may
                        // differ from the backup value scaled earlier.
                        versionValue = StringConvert.str2double(SystemConfig.dbversion) * 100;
                        SystemConfig.UpdateVersion(versionValue);
                        Console.WriteLine(string.Format(StringTable.Messages.qRvNYmUDP(988), SystemConfig.dbversion, targetDbVersion));
                        Log.Error(StringTable.Messages.qRvNYmUDP(68), string.Format(StringTable.Messages.qRvNYmUDP(988), SystemConfig.dbversion, targetDbVersion));

                        // Network settings are read for every unit type except the entry compared
                        // here; for that type isNetClient stays false.
                        if (SystemConfig.unittype != StringTable.Messages.qRvNYmUDP(1042))
                        {
                            string netMode = string.Empty;
                            if (!OpNetConfigFile.ReadNetAddress(ref netMode, ref netAddress, ref netPort))
                            {
                                Console.WriteLine(StringTable.Messages.qRvNYmUDP(1058));
                                Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(1108));
                                return -5;
                            }

                            // Any mode other than the compared entry marks the unit as a network
                            // client, which skips the process starts both before the upgrade and
                            // in the finally block.
                            if (!netMode.Equals(StringTable.Messages.qRvNYmUDP(1156)))
                            {
                                isNetClient = true;
                            }
                            else
                            {
                                isNetClient = false;
                            }
                        }

                        // The executable chosen depends on whether unittype equals entry 1178, the
                        // same test the finally block uses to choose its start path.
                        if (!isNetClient && !string.IsNullOrEmpty(SystemConfig.unittype))
                        {
                            if (SystemConfig.unittype == StringTable.Messages.qRvNYmUDP(1178))
                            {
                                CommonMethod.StartProcess(AppDomain.CurrentDomain.BaseDirectory + StringTable.Messages.qRvNYmUDP(1190), null, true, false, false);
                            }
                            else
                            {
                                CommonMethod.StartProcess(AppDomain.CurrentDomain.BaseDirectory + StringTable.Messages.qRvNYmUDP(1232), null, true, false, false);
                            }
                        }

                        int exitCode = -1;

                        // The copy overwrites any earlier backup file, so it holds the main
                        // database as it was just before this run's schema tool calls.
                        if (File.Exists(mainDbFile))
                        {
                            File.Copy(mainDbFile, mainDbBackupFile, true);
                        }
                        else
                        {
                            Console.WriteLine(StringTable.Messages.qRvNYmUDP(1280));
                            Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(1302));
                            return -6;
                        }

                        // Uses the same format and options as the second run below; only the
                        // connection string differs.
                        string arg = string.Format(StringTable.Messages.qRvNYmUDP(1322), toolOption, backupConnection, scriptOption, scriptName, StringTable.Messages.qRvNYmUDP(1394));

                        // Checked after the main database copy, so a missing tool still leaves
                        // that copy in place.
                        if (!File.Exists(upgradeToolPath))
                        {
                            string cmd = string.Format(StringTable.Messages.qRvNYmUDP(1462), upgradeToolPath);
                            Console.WriteLine(cmd);
                            Log.Error(StringTable.Messages.qRvNYmUDP(68), cmd);
                            return -77;
                        }

                        // The backup database is upgraded first; a non-zero exit stops here with
                        // -7 before the tool is run against the main database.
                        exitCode = CommonMethod.StartProcess(upgradeToolPath, arg, false, true,false);
                        if (exitCode != 0)
                        {
                            Console.WriteLine(StringTable.Messages.qRvNYmUDP(1494));
                            Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(1494));
                            return -7;
                        }

                        // Tool failure on the main connection also returns -7, before the version
                        // and machine code records are written, so the next run upgrades again.
                        arg = string.Format(StringTable.Messages.qRvNYmUDP(1322), toolOption, mainConnection, scriptOption, scriptName, StringTable.Messages.qRvNYmUDP(1394));
                        exitCode = CommonMethod.StartProcess(upgradeToolPath, arg, false, true,false);
                        if (exitCode != 0)
                        {
                            Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(1514));
                            return -7;
                        }

                        // Optional step: when the source file is absent the upgrade still
                        // proceeds.
                        if (File.Exists(sourceFile))
                        {
                            File.Copy(sourceFile, targetFile, true);
                        }

                        // Queued statements run together in one ExecSQLTran call; a failure is
                        // logged but changes neither the exit code nor the upgraded flag.
                        SqlDB sql = new SqlDB();

                        // The first statement takes the target database version and the second the
                        // software version.
                        string sqlcmd = string.Format(StringTable.Messages.qRvNYmUDP(1536),
                            targetDbVersion);
                        sql.AddSQL(sqlcmd, null);

                        string sqlcmd2 = string.Format(StringTable.Messages.qRvNYmUDP(1658),
                            softVersion);
                        sql.AddSQL(sqlcmd2, null);

                        string sqlcmd4 = string.Format(StringTable.Messages.qRvNYmUDP(1776));
                        sql.AddSQL(sqlcmd4, null);

                        bool ret2 = sql.ExecSQLTran(ref errorMessage);
                        if (ret2 == false)
                        {
                            Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(1898) + errorMessage);
                        }
                        // ClearSql empties the queue so the next ExecSQLTran is given only the
                        // machine-code statement.
                        sql.ClearSql();

                        MachineCode machineCode = new MachineCode();
                        // GetMachineCode fills the static MachineCode.strMd5MachineId, which both
                        // this statement and the finally block's record read.
                        machineCode.GetMachineCode();
                        string machineSql = string.Format(StringTable.Messages.qRvNYmUDP(1942), MachineCode.strMd5MachineId);
                        sql.AddSQL(machineSql, null);
                        ret2 = sql.ExecSQLTran(ref errorMessage);
                        if (ret2 == false)
                        {
                            Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(2070) + errorMessage);
                        }

                        upgraded = true;
                        Log.Error(StringTable.Messages.qRvNYmUDP(68), string.Format(StringTable.Messages.qRvNYmUDP(2106), targetDbVersion, softVersion));
                        return 0;
                    }
                }

                // Reached only when no argument matched the trigger; the method then falls through
                // to return 0 once the finally block has run.
                Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(2174));
            }
            catch (Exception ex)
            {
                // Any exception thrown in the upgrade maps to -10, and the finally block still
                // runs afterwards.
                Log.Error(StringTable.Messages.qRvNYmUDP(68), ex.Message);
                return -10;
            }
            finally
            {
                // Errors here are logged and swallowed, so they never change the exit code already
                // chosen.
                try
                {
                    // Runs after every return in the try, failures included, but the start step
                    // needs a finished upgrade, a non-network unit and a non-empty unittype.
                    if (!isNetClient && !string.IsNullOrEmpty(SystemConfig.unittype) && upgraded)
                    {
                        string startPath;
                        if (SystemConfig.unittype == StringTable.Messages.qRvNYmUDP(1178))
                        {
                            startPath = AppDomain.CurrentDomain.BaseDirectory + StringTable.Messages.qRvNYmUDP(2186);
                        }
                        else
                        {
                            startPath = AppDomain.CurrentDomain.BaseDirectory + StringTable.Messages.qRvNYmUDP(2280);
                        }

                        // A missing file or a non-zero result from StartProcess is only logged.
                        if (File.Exists(startPath))
                        {
                            int startResult = CommonMethod.StartProcess(startPath, null, true, false, false);
                            if (startResult != 0)
                            {
                                Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(2234) + startPath);
                            }
                        }
                        else
                        {
                            Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(2256) + startPath);
                        }
                    }

                    // Unlike the start step, this record does not depend on isNetClient, and it
                    // takes the versions of this build rather than those stored in the database.
                    if (SystemConfig.unittype == StringTable.Messages.qRvNYmUDP(1178) && upgraded)
                    {
                        string recordTarget = StringTable.Messages.qRvNYmUDP(2334);
                        string recordContent = string.Format(StringTable.Messages.qRvNYmUDP(2432), MachineCode.strMd5MachineId, VersionInfo.SoftVer, VersionInfo.DbVer);
                        InsertRecord(recordTarget, recordContent);
                        Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(2458));
                    }

                    string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    // The 64-bit swap runs on every exit, even without an upgrade or trigger
                    // argument; it copies only when FileMd5.TwoFileIsSame reports the two files as
                    // different.
                    if (DotNetPlatform.IsSys64Bit())
                    {
                        string activeFile = baseDirectory + StringTable.Messages.qRvNYmUDP(2480);
                        string x64File = baseDirectory + StringTable.Messages.qRvNYmUDP(2502);
                        if (!FileMd5.TwoFileIsSame(x64File, activeFile))
                        {
                            File.Copy(x64File, activeFile, true);
                            // A second pair of files is copied alongside, only when the first pair
                            // differed.
                            File.Copy(baseDirectory + StringTable.Messages.qRvNYmUDP(2536), baseDirectory + StringTable.Messages.qRvNYmUDP(2566), true);
                            Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(2584));
                        }
                    }
                    else
                    {
                        Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(2662));
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(StringTable.Messages.qRvNYmUDP(68), StringTable.Messages.qRvNYmUDP(2744) + ex.Message);
                }
            }

            // Reached when no command-line argument matched the trigger.
            return 0;
        }

        /// <summary>
        /// Inserts one row built from target and content plus the fixed values 1 and 0, and returns
        /// true when at least one row is affected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool InsertRecord(string target,string content)
        {
            string error = "";

            string sqlText = string.Format(StringTable.Messages.qRvNYmUDP(2758), target, content, 1, 0);
            SqlDB sql = new SqlDB();
            // Error text goes into the local error and goes no further; only the affected-row
            // count decides the result.
            if (sql.ExecNonQuerySql(sqlText, null, ref error) >= 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Repeats the software version, entry 1776 and machine-code writes of the full upgrade,
        /// without the database version statement, since the stored database version already
        /// matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool UpdateSoftwareVersion(string softver)
        {
            SqlDB sql = new SqlDB();
            string errorMessage = null;

            string sqlcmd2 = string.Format(StringTable.Messages.qRvNYmUDP(1658),
                       softver);
            sql.AddSQL(sqlcmd2, null);

            string sqlcmd4 = string.Format(StringTable.Messages.qRvNYmUDP(1776));
            sql.AddSQL(sqlcmd4, null);

            // The returned value reflects this first transaction alone; the machine-code write
            // that follows does not affect it.
            bool ret2 = sql.ExecSQLTran(ref errorMessage);
            sql.ClearSql();

            MachineCode machineCode = new MachineCode();
            machineCode.GetMachineCode();
            string machineSql = string.Format(StringTable.Messages.qRvNYmUDP(1942), MachineCode.strMd5MachineId);
            sql.AddSQL(machineSql, null);
            sql.ExecSQLTran(ref errorMessage);
            return ret2;
        }
    }
}
