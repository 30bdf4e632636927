using UIForm.对话框;

namespace UIForm
{
    public partial class Form_商品维修出库 : BaseForm
    {
    }
}
