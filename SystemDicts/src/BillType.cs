namespace SystemDicts
{
    /// <summary>
    /// 单据类型：数值即 LogicLayer.SysBillMaker.BILL_TYPE 的序号（MakeBillnum 按 int 传入）
    /// </summary>
    public enum BillType
    {
        商品入库 = 0,
        SaleBill = 9,
    }
}
