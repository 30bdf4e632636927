/*
 * Appends timestamped lines to a daily log file under the program directory's Log folder. Info,
 * Error and Debug differ only in the level tag they pass to Write. A static lock makes concurrent
 * writers in this process append one whole line at a time.
 */
using System;
using System.IO;
using System.Text;

namespace Utility
{
    /// <summary>
    /// 日志：写入程序目录下 Log 文件夹中当天的日志文件
    /// </summary>
    public static class Log
    {
        private static readonly object locker = new object();

        public static string LogPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log"); }
        }

        public static void Info(string title, string msg)
        {
            Write("INFO", title, msg);
        }

        public static void Error(string title, string msg)
        {
            Write("ERROR", title, msg);
        }

        public static void Debug(string title, string msg)
        {
            Write("DEBUG", title, msg);
        }

        private static void Write(string level, string title, string msg)
        {
            try
            {
                lock (locker)
                {
                    // The folder is created on each write, so deleting it while the program runs
                    // does no harm.
                    Directory.CreateDirectory(LogPath);
                    // The file name comes from the current date, so a new file starts each day,
                    // for example 20240105.log.
                    string file = Path.Combine(LogPath, DateTime.Now.ToString("yyyyMMdd") + ".log");
                    string line = string.Format("{0} [{1}] {2}: {3}{4}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), level, title, msg, Environment.NewLine);
                    // Any failure here lands in the empty catch below, so logging never throws
                    // into the caller.
                    File.AppendAllText(file, line, Encoding.UTF8);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
