/*
 * Reports whether the operating system, not the current process, is 64-bit.
 */
using System;

namespace Utility
{
    public static class DotNetPlatform
    {
        public static bool IsSys64Bit()
        {
            return Environment.Is64BitOperatingSystem;
        }
    }
}
