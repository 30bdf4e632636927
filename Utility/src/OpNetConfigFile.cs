/*
 * Reads name=value settings from NetConfig.ini in the program directory and exposes typed readers
 * for the server address, ports and visual styles. ReadValue rescans the whole file on every call,
 * so edits take effect without a restart, and it returns null both for a missing file and for a
 * missing key. The specific readers turn that null into a false return and leave the caller's ref
 * variable unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Utility
{
    /// <summary>
    /// 读程序目录下的网络设置文件 NetConfig.ini（每行 名称=值，; 开头为注释）
    /// </summary>
    public static class OpNetConfigFile
    {
        public const string FileName = "NetConfig.ini";

        public static string FilePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName); }
        }

        /// <summary>
        /// 读一项设置；文件或该项不存在时返回 null
        /// </summary>
        public static string ReadValue(string name)
        {
            try
            {
                // A missing file is not an error, so nothing is logged.
                if (!File.Exists(FilePath))
                    return null;
                foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    string s = line.Trim();
                    // Trimming comes first, so indented comment lines and blank lines are skipped
                    // too.
                    if (s.Length == 0 || s.StartsWith(";"))
                        continue;
                    int i = s.IndexOf('=');
                    // Names match case-insensitively and must be non-empty (i > 0); the first
                    // matching line wins, and later duplicates are ignored.
                    if (i > 0 && s.Substring(0, i).Trim().Equals(name, StringComparison.OrdinalIgnoreCase))
                        return s.Substring(i + 1).Trim();
                }
            }
            catch (Exception ex)
            {
                // Read or decode failures are logged and reported the same way as a missing key.
                Log.Error("OpNetConfigFile", ex.Message);
            }
            return null;
        }

        /// <summary>
        /// 服务器地址（空为本机模式）、服务端口和文件端口
        /// </summary>
        public static bool ReadNetAddress(ref string address, ref string port, ref string filePort)
        {
            string a = ReadValue("ServerIP");
            // Only ServerIP decides success; an empty ServerIP still returns true, and callers
            // treat that as local mode.
            if (a == null)
                return false;
            address = a;
            // Missing port entries become empty strings instead of null.
            port = ReadValue("ServerPort") ?? "";
            filePort = ReadValue("FilePort") ?? "";
            return true;
        }

        public static bool ReadVisualStyles(ref string style)
        {
            string s = ReadValue("VisualStyles");
            if (s == null)
                return false;
            style = s;
            return true;
        }

        public static bool ReadMDIStyles(ref string style)
        {
            string s = ReadValue("MDIStyles");
            if (s == null)
                return false;
            style = s;
            return true;
        }
    }
}
