using UIForm.对话框;

namespace UIForm.日常业务
{
    public partial class Form_商品成本调整 : BaseForm
    {
        public Form_商品成本调整()
        {
            this.Name = "Form_商品成本调整";
            this.Text = "商品成本调整";
        }
    }

    public partial class Form_商品损溢单 : BaseForm
    {
        public Form_商品损溢单()
        {
            this.Name = "Form_商品损溢单";
            this.Text = "商品损溢单";
        }
    }

    public partial class Form_商品维修入库 : BaseForm
    {
        public Form_商品维修入库()
        {
            this.Name = "Form_商品维修入库";
            this.Text = "商品维修入库";
        }
    }

    public partial class Form_图片导入 : BaseForm
    {
        public Form_图片导入()
        {
            this.Name = "Form_图片导入";
            this.Text = "图片导入";
        }
    }

    public partial class Form_标签打印 : BaseForm
    {
        public Form_标签打印()
        {
            this.Name = "Form_标签打印";
            this.Text = "标签打印";
        }
    }
}
