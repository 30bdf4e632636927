using UIForm.对话框;

namespace UIForm.统计分析
{
    public partial class Form_同期销售对比 : BaseForm
    {
        public Form_同期销售对比()
        {
            this.Name = "Form_同期销售对比";
            this.Text = "同期销售对比";
        }
    }

    public partial class Form_品牌销售统计 : BaseForm
    {
        public Form_品牌销售统计()
        {
            this.Name = "Form_品牌销售统计";
            this.Text = "品牌销售统计";
        }
    }

    public partial class Form_商品分类进销存统计 : BaseForm
    {
        public Form_商品分类进销存统计()
        {
            this.Name = "Form_商品分类进销存统计";
            this.Text = "商品分类进销存统计";
        }
    }

    public partial class Form_商品进销存分析 : BaseForm
    {
        public Form_商品进销存分析()
        {
            this.Name = "Form_商品进销存分析";
            this.Text = "商品进销存分析";
        }
    }

    public partial class Form_商品进销存月报表 : BaseForm
    {
        public Form_商品进销存月报表()
        {
            this.Name = "Form_商品进销存月报表";
            this.Text = "商品进销存月报表";
        }
    }

    public partial class Form_库存结构分析 : BaseForm
    {
        public Form_库存结构分析()
        {
            this.Name = "Form_库存结构分析";
            this.Text = "库存结构分析";
        }
    }

    public partial class Form_库龄结构分析 : BaseForm
    {
        public Form_库龄结构分析()
        {
            this.Name = "Form_库龄结构分析";
            this.Text = "库龄结构分析";
        }
    }

    public partial class Form_月结 : BaseForm
    {
        public Form_月结()
        {
            this.Name = "Form_月结";
            this.Text = "月结";
        }
    }

    public partial class Form_款号进销存分析 : BaseForm
    {
        public Form_款号进销存分析()
        {
            this.Name = "Form_款号进销存分析";
            this.Text = "款号进销存分析";
        }
    }

    public partial class Form_综合业务明细报表 : BaseForm
    {
        public Form_综合业务明细报表()
        {
            this.Name = "Form_综合业务明细报表";
            this.Text = "综合业务明细报表";
        }
    }

    public partial class Form_群体消费贡献统计 : BaseForm
    {
        public Form_群体消费贡献统计()
        {
            this.Name = "Form_群体消费贡献统计";
            this.Text = "群体消费贡献统计";
        }
    }

    public partial class Form_部门月销售表 : BaseForm
    {
        public Form_部门月销售表()
        {
            this.Name = "Form_部门月销售表";
            this.Text = "部门月销售表";
        }
    }

    public partial class Form_部门销售分析 : BaseForm
    {
        public Form_部门销售分析()
        {
            this.Name = "Form_部门销售分析";
            this.Text = "部门销售分析";
        }
    }

    public partial class Form_销售结构分析 : BaseForm
    {
        public Form_销售结构分析()
        {
            this.Name = "Form_销售结构分析";
            this.Text = "销售结构分析";
        }
    }

    public partial class Form_销售统计分析 : BaseForm
    {
        public Form_销售统计分析()
        {
            this.Name = "Form_销售统计分析";
            this.Text = "销售统计分析";
        }
    }
}
