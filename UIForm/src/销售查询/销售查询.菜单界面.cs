using UIForm.对话框;

namespace UIForm.销售查询
{
    public partial class Form_商品兑换汇总 : BaseForm
    {
    }
}
