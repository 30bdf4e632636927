using UIForm.对话框;

namespace UIForm
{
    public partial class Form_会员资料管理 : BaseForm
    {
    }
}
