using UIForm.对话框;

namespace UIForm.日常业务
{
    public partial class Form_商品成本调整 : BaseForm
    {
    }

    public partial class Form_商品损溢单 : BaseForm
    {
    }

    public partial class Form_商品维修入库 : BaseForm
    {
    }

    public partial class Form_图片导入 : BaseForm
    {
    }

    public partial class Form_标签打印 : BaseForm
    {
    }
}
