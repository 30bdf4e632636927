using UIForm.对话框;

namespace UIForm.日常业务.日常盘点
{
    public partial class Form_使用扫描枪进行盘点 : BaseForm
    {
        public Form_使用扫描枪进行盘点()
        {
            this.Name = "Form_使用扫描枪进行盘点";
            this.Text = "使用扫描枪进行盘点";
        }
    }

    public partial class Form_商品盘点准备 : BaseForm
    {
        public Form_商品盘点准备()
        {
            this.Name = "Form_商品盘点准备";
            this.Text = "商品盘点准备";
        }
    }

    public partial class Form_日常点数 : BaseForm
    {
        public Form_日常点数()
        {
            this.Name = "Form_日常点数";
            this.Text = "日常点数";
        }
    }

    public partial class Form_生成差额盘点表 : BaseForm
    {
        public Form_生成差额盘点表()
        {
            this.Name = "Form_生成差额盘点表";
            this.Text = "生成差额盘点表";
        }
    }

    public partial class Form_盘点数据导入 : BaseForm
    {
        public Form_盘点数据导入()
        {
            this.Name = "Form_盘点数据导入";
            this.Text = "盘点数据导入";
        }
    }

    public partial class Form_盘点记录查询 : BaseForm
    {
        public Form_盘点记录查询()
        {
            this.Name = "Form_盘点记录查询";
            this.Text = "盘点记录查询";
        }
    }
}
