using UIForm.对话框;

namespace UIForm.基础设置
{
    public partial class Form_商品附属资料设置 : BaseForm
    {
    }

    public partial class Form_商场提成设置 : BaseForm
    {
    }

    public partial class Form_服务收费项目 : BaseForm
    {
    }

    public partial class Form_营业员提成设置 : BaseForm
    {
    }

    public partial class Form_银行卡设置 : BaseForm
    {
    }

    public partial class Form_销售单打印设置 : BaseForm
    {
    }

    public partial class Form_门店销售任务设置 : BaseForm
    {
        public int Type;
    }
}
