using UIForm.对话框;

namespace UIForm.日常业务.顾客首饰维修
{
    public partial class Form_修理单送修 : BaseForm
    {
        public Form_修理单送修()
        {
            this.Name = "Form_修理单送修";
            this.Text = "修理单送修";
        }
    }

    public partial class Form_修理项目设置 : BaseForm
    {
        public Form_修理项目设置()
        {
            this.Name = "Form_修理项目设置";
            this.Text = "修理项目设置";
        }
    }

    public partial class Form_填写首饰修理单 : BaseForm
    {
        public Form_填写首饰修理单()
        {
            this.Name = "Form_填写首饰修理单";
            this.Text = "填写首饰修理单";
        }
    }

    public partial class Form_顾客取货 : BaseForm
    {
        public Form_顾客取货()
        {
            this.Name = "Form_顾客取货";
            this.Text = "顾客取货";
        }
    }

    public partial class Form_首饰修理记录查询 : BaseForm
    {
        public Form_首饰修理记录查询()
        {
            this.Name = "Form_首饰修理记录查询";
            this.Text = "首饰修理记录查询";
        }
    }
}
