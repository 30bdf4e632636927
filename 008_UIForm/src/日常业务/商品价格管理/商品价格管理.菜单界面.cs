using UIForm.对话框;

namespace UIForm.日常业务.商品价格管理
{
    public partial class Form_单品金价工费调整 : BaseForm
    {
    }
}
