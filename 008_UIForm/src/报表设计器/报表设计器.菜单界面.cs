using UIForm.对话框;

namespace UIForm.报表设计器
{
    public partial class Form_销售单编辑器 : BaseForm
    {
        public Form_销售单编辑器()
        {
            this.Name = "Form_销售单编辑器";
            this.Text = "销售单编辑器";
        }
    }
}
