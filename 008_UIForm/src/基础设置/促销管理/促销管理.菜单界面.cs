using UIForm.对话框;

namespace UIForm.基础设置.促销管理
{
    public partial class Form_会员优惠设置 : BaseForm
    {
        public Form_会员优惠设置()
        {
            this.Name = "Form_会员优惠设置";
            this.Text = "会员优惠设置";
        }
    }

    public partial class Form_促销手段列表 : BaseForm
    {
        public Form_促销手段列表()
        {
            this.Name = "Form_促销手段列表";
            this.Text = "促销手段列表";
        }
    }

    public partial class Form_单品优惠设置 : BaseForm
    {
        public Form_单品优惠设置()
        {
            this.Name = "Form_单品优惠设置";
            this.Text = "单品优惠设置";
        }
    }

    public partial class Form_长期不优惠商品设置 : BaseForm
    {
        public Form_长期不优惠商品设置()
        {
            this.Name = "Form_长期不优惠商品设置";
            this.Text = "长期不优惠商品设置";
        }
    }
}
