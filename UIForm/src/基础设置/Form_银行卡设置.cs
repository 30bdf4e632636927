/*
 * Lists payment bank cards in an editable grid: Query binds the table from BankInfo.Get, and Save
 * sends every grid row as XML to SaveBankInfo, so what is written is whatever the grid holds at
 * that moment.
 */
using System;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;

namespace UIForm.基础设置
{
    /// <summary>
    /// 银行卡设置：付款用的银行卡（序号 CardIndex、名称 CardName），整表保存
    /// </summary>
    public partial class Form_银行卡设置 : GridScreen
    {
        public Form_银行卡设置()
        {
            AddButton("查询", Query_Click);
            AddButton("保存", Save_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
        }

        private void Query_Click(object sender, EventArgs e)
        {
            BankInfo bl = new BankInfo { bWithSchema = true };
            string msg;
            ShowTable(grid, LogicResult.Table(bl, bl.Get(), out msg), msg);
        }

        private void Save_Click(object sender, EventArgs e)
        {
            BankInfo bl = new BankInfo();
            string msg;
            // Save builds a fresh BankInfo without bWithSchema. The grid, including rows added or
            // edited since the last query, is sent as one XML document.
            ShowDone(LogicResult.Done(bl, bl.SaveBankInfo(GridXml(grid)), out msg), msg, "保存成功");
        }
    }
}
