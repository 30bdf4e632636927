using UIForm.对话框;

namespace UIForm.日常业务.提货卡
{
    public partial class Form_制作提货卡 : BaseForm
    {
    }

    public partial class Form_提货卡出库 : BaseForm
    {
    }

    public partial class Form_提货卡查询 : BaseForm
    {
    }
}
