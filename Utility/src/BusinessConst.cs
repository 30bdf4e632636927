/*
 * Supplies the shared date-time format: four-digit year, 24-hour clock, with seconds.
 */
using System;

namespace Utility
{
    public static class BusinessConst
    {
        public static string GetDateTimePatten()
        {
            return "yyyy-MM-dd HH:mm:ss";
        }
    }
}
