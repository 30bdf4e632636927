using UIForm.对话框;

namespace UIForm.赠品管理
{
    public partial class Form_赠品入库 : BaseForm
    {
        public Form_赠品入库()
        {
            this.Name = "Form_赠品入库";
            this.Text = "赠品入库";
        }
    }

    public partial class Form_赠品库存查询 : BaseForm
    {
        public Form_赠品库存查询()
        {
            this.Name = "Form_赠品库存查询";
            this.Text = "赠品库存查询";
        }
    }

    public partial class Form_赠品报损 : BaseForm
    {
        public Form_赠品报损()
        {
            this.Name = "Form_赠品报损";
            this.Text = "赠品报损";
        }
    }

    public partial class Form_赠品调拨 : BaseForm
    {
        public Form_赠品调拨()
        {
            this.Name = "Form_赠品调拨";
            this.Text = "赠品调拨";
        }
    }

    public partial class Form_赠品资料管理 : BaseForm
    {
        public Form_赠品资料管理()
        {
            this.Name = "Form_赠品资料管理";
            this.Text = "赠品资料管理";
        }
    }

    public partial class Form_赠品赠送与销售报表 : BaseForm
    {
        public Form_赠品赠送与销售报表()
        {
            this.Name = "Form_赠品赠送与销售报表";
            this.Text = "赠品赠送与销售报表";
        }
    }

    public partial class Form_赠品进出情况查询 : BaseForm
    {
        public Form_赠品进出情况查询()
        {
            this.Name = "Form_赠品进出情况查询";
            this.Text = "赠品进出情况查询";
        }
    }

    public partial class Form_赠品退厂 : BaseForm
    {
        public Form_赠品退厂()
        {
            this.Name = "Form_赠品退厂";
            this.Text = "赠品退厂";
        }
    }
}
