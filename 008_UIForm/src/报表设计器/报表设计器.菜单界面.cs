using UIForm.对话框;

namespace UIForm.报表设计器
{
    public partial class Form_销售单编辑器 : BaseForm
    {
    }
}
