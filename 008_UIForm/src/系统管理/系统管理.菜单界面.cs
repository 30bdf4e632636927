using UIForm.对话框;

namespace UIForm.系统管理
{
    public partial class Form_操作权限管理 : BaseForm
    {
        public System.Windows.Forms.MenuStrip menuStrip_normal;
    }
}
