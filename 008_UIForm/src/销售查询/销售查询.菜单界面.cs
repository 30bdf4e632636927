using UIForm.对话框;

namespace UIForm.销售查询
{
    public partial class Form_任务完成情况 : BaseForm
    {
    }

    public partial class Form_商品兑换汇总 : BaseForm
    {
    }

    public partial class Form_商品回收汇总 : BaseForm
    {
    }

    public partial class Form_商品销售记录查询 : BaseForm
    {
    }

    public partial class Form_商场提成统计 : BaseForm
    {
    }

    public partial class Form_支付方式统计 : BaseForm
    {
    }

    public partial class Form_收银员日结单 : BaseForm
    {
    }

    public partial class Form_旧料回收明细 : BaseForm
    {
    }

    public partial class Form_时段销售汇总表 : BaseForm
    {
    }

    public partial class Form_营业员业绩统计 : BaseForm
    {
    }

    public partial class Form_营业员主副推明细 : BaseForm
    {
    }

    public partial class Form_营业员提成统计 : BaseForm
    {
    }

    public partial class Form_销售日报 : BaseForm
    {
        public int Type;
    }

    public partial class Form_销售日结单 : BaseForm
    {
    }
}
