/*
 * Builds a machine fingerprint: the machine name, processor count, OS platform, /etc/machine-id
 * when present, and the physical addresses of non-loopback adapters are joined with "|" and hashed
 * with MD5. The uppercase hex result is cached in a static field under a lock, so only the first
 * call pays for the work. start warms that cache on a separate thread, so later callers of
 * GetLocalMachineCode get the value at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;

namespace Utility
{
    /// <summary>
    /// 机器识别码：本机名称、处理器数、操作系统、网卡物理地址（及 /etc/machine-id）合起来取 MD5
    /// </summary>
    public class MachineCode
    {
        /// <summary>
        /// Public and shared; an empty value makes the next GetLocalMachineCode call recompute it.
        /// </summary>
        public static string strMd5MachineId = "";

        private static readonly object locker = new object();

        public static string GetLocalMachineCode()
        {
            lock (locker)
            {
                // The check and the assignment happen inside the lock, so parallel first callers
                // compute the hash once.
                if (string.IsNullOrEmpty(strMd5MachineId))
                    strMd5MachineId = HashCode.StrToMD5(MachineData()).ToUpper();
                return strMd5MachineId;
            }
        }

        public string GetMachineCode()
        {
            return GetLocalMachineCode();
        }

        /// <summary>
        /// 在后台线程中计算机器识别码
        /// </summary>
        public void start()
        {
            // Defaults to a low-priority background thread, so the computation never keeps the
            // process alive at exit.
            start(ThreadPriority.BelowNormal, true);
        }

        public void start(ThreadPriority priority, bool isBackground)
        {
            Thread t = new Thread(() =>
            {
                try
                {
                    GetMachineCode();
                }
                catch (Exception ex)
                {
                    // Errors are logged rather than thrown, because an exception escaping a
                    // thread's method would end the process.
                    Log.Error("MachineCode", ex.Message);
                }
            });
            t.Priority = priority;
            t.IsBackground = isBackground;
            t.Start();
        }

        private static string MachineData()
        {
            List<string> parts = new List<string>();
            parts.Add(Environment.MachineName);
            parts.Add(Environment.ProcessorCount.ToString());
            // The platform enum name, for example Win32NT, not the full version string.
            parts.Add(Environment.OSVersion.Platform.ToString());
            try
            {
                // The try around this read means a missing or unreadable file just leaves this
                // part out of the hash.
                if (File.Exists("/etc/machine-id"))
                    parts.Add(File.ReadAllText("/etc/machine-id").Trim());
            }
            catch (Exception)
            {
            }
            try
            {
                List<string> macs = new List<string>();
                foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                        continue;
                    string mac = ni.GetPhysicalAddress().ToString();
                    // Interfaces that report no address or an all-zero one are skipped, so they do
                    // not change the code.
                    if (!string.IsNullOrEmpty(mac) && mac != "000000000000")
                        macs.Add(mac);
                }
                // Ordinal sorting makes the result independent of the order in which interfaces
                // are enumerated.
                macs.Sort(StringComparer.Ordinal);
                parts.AddRange(macs);
            }
            catch (Exception)
            {
            }
            // For example "HOST|8|Win32NT|A1B2C3D4E5F6" when there is no machine-id file and one
            // adapter.
            return string.Join("|", parts.ToArray());
        }
    }
}
