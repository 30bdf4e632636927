using UIForm.对话框;

namespace UIForm.基础设置.促销管理
{
    public partial class Form_会员优惠设置 : BaseForm
    {
    }

    public partial class Form_促销手段列表 : BaseForm
    {
    }

    public partial class Form_单品优惠设置 : BaseForm
    {
    }
}
