using System;
using System.Windows.Forms;

namespace Utility
{
    /// <summary>
    /// 每日今价委托
    /// </summary>
    public delegate void DisplayTodayGoldPriceDelegate(Boolean bIsDisplay);

    /// <summary>
    /// 显示提示信息
    /// </summary>
    public delegate void ShowTipDelegate(int sleeptime, Boolean bIsPlaySound);

    /// <summary>
    /// 消息提示
    /// </summary>
    public delegate void MsgNotifyDelegate(Boolean bPopTipWindow); // 消息提示

    /// <summary>
    /// 刷新基础数据缓存
    /// </summary>
    public delegate void ReloadBaseDataDicDelegate(string key);

    /// <summary>
    /// 传递单据数据
    /// </summary>
    public delegate void CommonDealerDelegate(String strXmlParamInfo);
}
