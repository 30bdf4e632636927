using UIForm.对话框;

namespace UIForm
{
    public partial class Form_会员资料管理 : BaseForm
    {
        public Form_会员资料管理()
        {
            this.Name = "Form_会员资料管理";
            this.Text = "会员资料管理";
        }
    }

    public partial class Form_商品维修出库 : BaseForm
    {
        public Form_商品维修出库()
        {
            this.Name = "Form_商品维修出库";
            this.Text = "商品维修出库";
        }
    }
}
