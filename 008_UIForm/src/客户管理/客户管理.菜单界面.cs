using UIForm.对话框;

namespace UIForm.客户管理
{
    public partial class Form_会员升级设置 : BaseForm
    {
        public Form_会员升级设置()
        {
            this.Name = "Form_会员升级设置";
            this.Text = "会员升级设置";
        }
    }

    public partial class Form_会员消费排名 : BaseForm
    {
        public Form_会员消费排名()
        {
            this.Name = "Form_会员消费排名";
            this.Text = "会员消费排名";
        }
    }

    public partial class Form_会员等级设置 : BaseForm
    {
        public Form_会员等级设置()
        {
            this.Name = "Form_会员等级设置";
            this.Text = "会员等级设置";
        }
    }

    public partial class Form_修改会员卡密码 : BaseForm
    {
        public Form_修改会员卡密码()
        {
            this.Name = "Form_修改会员卡密码";
            this.Text = "修改会员卡密码";
        }
    }

    public partial class Form_积分规则设置 : BaseForm
    {
        public Form_积分规则设置()
        {
            this.Name = "Form_积分规则设置";
            this.Text = "积分规则设置";
        }
    }
}
