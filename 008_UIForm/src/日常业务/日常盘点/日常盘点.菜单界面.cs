using UIForm.对话框;

namespace UIForm.日常业务.日常盘点
{
    public partial class Form_使用扫描枪进行盘点 : BaseForm
    {
    }

    public partial class Form_商品盘点准备 : BaseForm
    {
    }

    public partial class Form_日常点数 : BaseForm
    {
    }

    public partial class Form_生成差额盘点表 : BaseForm
    {
    }

    public partial class Form_盘点数据导入 : BaseForm
    {
    }

    public partial class Form_盘点记录查询 : BaseForm
    {
    }
}
