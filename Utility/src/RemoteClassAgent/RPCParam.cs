/*
 * Collects remote call arguments in order and joins them into one '|'-separated string, which
 * StringDealer.ParseStringParam_sx splits back into the same items.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Utility;

namespace RemoteClassAgent
{
    /// <summary>
    /// 远程调用参数：各项以竖线连接，StringDealer.ParseStringParam_sx 可拆回
    /// </summary>
    public class RPCParam
    {
        private readonly List<string> items = new List<string>();

        public void Add(string value)
        {
            Add(value, false);
        }

        /// <summary>
        /// bBase64 为 true 时该项按 Base64 编码，值中可含竖线
        /// </summary>
        public void Add(string value, bool bBase64)
        {
            // A null value becomes an empty item, so the item count and the positions of later
            // items stay unchanged.
            value = value ?? "";
            if (bBase64)
                value = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
            items.Add(value);
        }

        public override string ToString()
        {
            return string.Join(StringDealer.SX.ToString(), items.ToArray());
        }
    }
}
