using UIForm.对话框;

namespace UIForm.赠品管理
{
    public partial class Form_赠品入库 : BaseForm
    {
    }

    public partial class Form_赠品库存查询 : BaseForm
    {
    }

    public partial class Form_赠品报损 : BaseForm
    {
    }

    public partial class Form_赠品调拨 : BaseForm
    {
    }

    public partial class Form_赠品资料管理 : BaseForm
    {
    }

    public partial class Form_赠品赠送与销售报表 : BaseForm
    {
    }

    public partial class Form_赠品进出情况查询 : BaseForm
    {
    }

    public partial class Form_赠品退厂 : BaseForm
    {
    }
}
