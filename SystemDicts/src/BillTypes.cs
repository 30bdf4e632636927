namespace SystemDicts
{
    /// <summary>
    /// 往来账单据类型
    /// </summary>
    public enum Account_bill_type
    {
        销售单,
        应付减少
    }

    /// <summary>
    /// 单据类型
    /// </summary>
    public enum Enum_BillType
    {
        销售退货单_含税1,
        扣点费用
    }

    /// <summary>
    /// 商品状态类型
    /// </summary>
    public enum Ware_Status_type
    {
        商品转旧料
    }
}
