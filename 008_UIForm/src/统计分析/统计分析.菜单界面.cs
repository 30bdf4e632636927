using UIForm.对话框;

namespace UIForm.统计分析
{
    public partial class Form_同期销售对比 : BaseForm
    {
    }

    public partial class Form_品牌销售统计 : BaseForm
    {
    }

    public partial class Form_商品分类进销存统计 : BaseForm
    {
    }

    public partial class Form_商品进销存分析 : BaseForm
    {
    }

    public partial class Form_商品进销存月报表 : BaseForm
    {
    }

    public partial class Form_库存结构分析 : BaseForm
    {
    }

    public partial class Form_库龄结构分析 : BaseForm
    {
    }

    public partial class Form_月结 : BaseForm
    {
    }

    public partial class Form_款号进销存分析 : BaseForm
    {
    }

    public partial class Form_综合业务明细报表 : BaseForm
    {
    }

    public partial class Form_群体消费贡献统计 : BaseForm
    {
    }

    public partial class Form_部门月销售表 : BaseForm
    {
    }

    public partial class Form_部门销售分析 : BaseForm
    {
    }

    public partial class Form_销售结构分析 : BaseForm
    {
    }

    public partial class Form_销售统计分析 : BaseForm
    {
    }
}
