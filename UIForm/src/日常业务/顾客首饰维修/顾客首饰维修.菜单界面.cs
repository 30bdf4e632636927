using UIForm.对话框;

namespace UIForm.日常业务.顾客首饰维修
{
    public partial class Form_修理单送修 : BaseForm
    {
    }

    public partial class Form_修理项目设置 : BaseForm
    {
    }

    public partial class Form_填写首饰修理单 : BaseForm
    {
    }

    public partial class Form_顾客取货 : BaseForm
    {
    }

    public partial class Form_首饰修理记录查询 : BaseForm
    {
    }
}
