using UIForm.对话框;

namespace UIForm.客户管理
{
    public partial class Form_会员升级设置 : BaseForm
    {
    }

    public partial class Form_会员消费排名 : BaseForm
    {
    }

    public partial class Form_会员等级设置 : BaseForm
    {
    }

    public partial class Form_修改会员卡密码 : BaseForm
    {
    }

    public partial class Form_积分规则设置 : BaseForm
    {
    }
}
