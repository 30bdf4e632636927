/*
 * Holds the fixed strings that remote calls and UI messages agree on: the key names used inside a
 * message, the command-type values placed under the CommandType key, and the name of the
 * trial-date remote call.
 */
using System;
using System.Collections.Generic;

namespace RemoteClassAgent
{
    /// <summary>
    /// 远程调用和界面消息用到的名称
    /// </summary>
    public static class RPCNameAlias
    {
        /// <summary>
        /// Every member needs an entry in MsgNotifyName, because indexing that dictionary with a
        /// member that has none throws KeyNotFoundException.
        /// </summary>
        public enum eMsgNotifyType
        {
            CommandType
        }

        /// <summary>
        /// 消息中各项的键名
        /// </summary>
        public static readonly Dictionary<eMsgNotifyType, string> MsgNotifyName = new Dictionary<eMsgNotifyType, string>
        {
            { eMsgNotifyType.CommandType, "CommandType" }
        };

        // 界面消息的命令类型
        public const string WorkerSalePowerReloadTip = "WorkerSalePowerReloadTip";
        public const string SMSConfigReloadTip = "SMSConfigReloadTip";
        public const string WorkerSetCompanyName = "WorkerSetCompanyName";
        public const string ChangeSever = "ChangeSever";

        /// <summary>
        /// 取试用日期的远程调用名
        /// </summary>
        public static string TryUseDateName = "TryUseDate";
    }
}
