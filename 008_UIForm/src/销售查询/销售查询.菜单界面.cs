using UIForm.对话框;

namespace UIForm.销售查询
{
    public partial class Form_任务完成情况 : BaseForm
    {
        public Form_任务完成情况()
        {
            this.Name = "Form_任务完成情况";
            this.Text = "任务完成情况";
        }
    }

    public partial class Form_商品兑换汇总 : BaseForm
    {
        public Form_商品兑换汇总()
        {
            this.Name = "Form_商品兑换汇总";
            this.Text = "商品兑换汇总";
        }
    }

    public partial class Form_商品回收汇总 : BaseForm
    {
        public Form_商品回收汇总()
        {
            this.Name = "Form_商品回收汇总";
            this.Text = "商品回收汇总";
        }
    }

    public partial class Form_商品销售记录查询 : BaseForm
    {
        public Form_商品销售记录查询()
        {
            this.Name = "Form_商品销售记录查询";
            this.Text = "商品销售记录查询";
        }
    }

    public partial class Form_商场提成统计 : BaseForm
    {
        public Form_商场提成统计()
        {
            this.Name = "Form_商场提成统计";
            this.Text = "商场提成统计";
        }
    }

    public partial class Form_支付方式统计 : BaseForm
    {
        public Form_支付方式统计()
        {
            this.Name = "Form_支付方式统计";
            this.Text = "支付方式统计";
        }
    }

    public partial class Form_收银员日结单 : BaseForm
    {
        public Form_收银员日结单()
        {
            this.Name = "Form_收银员日结单";
            this.Text = "收银员日结单";
        }
    }

    public partial class Form_旧料回收明细 : BaseForm
    {
        public Form_旧料回收明细()
        {
            this.Name = "Form_旧料回收明细";
            this.Text = "旧料回收明细";
        }
    }

    public partial class Form_时段销售汇总表 : BaseForm
    {
        public Form_时段销售汇总表()
        {
            this.Name = "Form_时段销售汇总表";
            this.Text = "时段销售汇总表";
        }
    }

    public partial class Form_营业员业绩统计 : BaseForm
    {
        public Form_营业员业绩统计()
        {
            this.Name = "Form_营业员业绩统计";
            this.Text = "营业员业绩统计";
        }
    }

    public partial class Form_营业员主副推明细 : BaseForm
    {
        public Form_营业员主副推明细()
        {
            this.Name = "Form_营业员主副推明细";
            this.Text = "营业员主副推明细";
        }
    }

    public partial class Form_营业员提成统计 : BaseForm
    {
        public Form_营业员提成统计()
        {
            this.Name = "Form_营业员提成统计";
            this.Text = "营业员提成统计";
        }
    }

    public partial class Form_销售日报 : BaseForm
    {
        public int Type;

        public Form_销售日报()
        {
            this.Name = "Form_销售日报";
            this.Text = "销售日报";
        }
    }

    public partial class Form_销售日结单 : BaseForm
    {
        public Form_销售日结单()
        {
            this.Name = "Form_销售日结单";
            this.Text = "销售日结单";
        }
    }
}
