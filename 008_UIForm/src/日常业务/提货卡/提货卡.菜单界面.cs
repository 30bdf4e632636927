using UIForm.对话框;

namespace UIForm.日常业务.提货卡
{
    public partial class Form_制作提货卡 : BaseForm
    {
        public Form_制作提货卡()
        {
            this.Name = "Form_制作提货卡";
            this.Text = "制作提货卡";
        }
    }

    public partial class Form_提货卡出库 : BaseForm
    {
        public Form_提货卡出库()
        {
            this.Name = "Form_提货卡出库";
            this.Text = "提货卡出库";
        }
    }

    public partial class Form_提货卡查询 : BaseForm
    {
        public Form_提货卡查询()
        {
            this.Name = "Form_提货卡查询";
            this.Text = "提货卡查询";
        }
    }
}
