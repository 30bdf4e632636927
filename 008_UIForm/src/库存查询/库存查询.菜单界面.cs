using UIForm.对话框;

namespace UIForm.库存查询
{
    public partial class Form_单品历次进出情况查询 : BaseForm
    {
    }

    public partial class Form_商品即时库存 : BaseForm
    {
    }

    public partial class Form_商品收发登记帐 : BaseForm
    {
    }

    public partial class Form_商品资料查询 : BaseForm
    {
    }

    public partial class Form_库存预警查询 : BaseForm
    {
    }

    public partial class Form_库存预警设置 : BaseForm
    {
    }

    public partial class Form_柜组商品进出帐 : BaseForm
    {
    }

    public partial class Form_滞销商品查询 : BaseForm
    {
    }

    public partial class Form_结存商品明细单 : BaseForm
    {
    }

    public partial class Form_采购入库汇总 : BaseForm
    {
    }
}
