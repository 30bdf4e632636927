using UIForm.对话框;

namespace UIForm.基础设置
{
    public partial class Form_商品附属资料设置 : BaseForm
    {
        public Form_商品附属资料设置()
        {
            this.Name = "Form_商品附属资料设置";
            this.Text = "商品附属资料设置";
        }
    }

    public partial class Form_商场提成设置 : BaseForm
    {
        public Form_商场提成设置()
        {
            this.Name = "Form_商场提成设置";
            this.Text = "商场提成设置";
        }
    }

    public partial class Form_服务收费项目 : BaseForm
    {
        public Form_服务收费项目()
        {
            this.Name = "Form_服务收费项目";
            this.Text = "服务收费项目";
        }
    }

    public partial class Form_营业员提成设置 : BaseForm
    {
        public Form_营业员提成设置()
        {
            this.Name = "Form_营业员提成设置";
            this.Text = "营业员提成设置";
        }
    }

    public partial class Form_银行卡设置 : BaseForm
    {
        public Form_银行卡设置()
        {
            this.Name = "Form_银行卡设置";
            this.Text = "银行卡设置";
        }
    }

    public partial class Form_销售单打印设置 : BaseForm
    {
        public Form_销售单打印设置()
        {
            this.Name = "Form_销售单打印设置";
            this.Text = "销售单打印设置";
        }
    }

    public partial class Form_门店销售任务设置 : BaseForm
    {
        public int Type;

        public Form_门店销售任务设置()
        {
            this.Name = "Form_门店销售任务设置";
            this.Text = "门店销售任务设置";
        }
    }
}
