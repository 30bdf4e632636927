using UIForm.对话框;

namespace UIForm.库存查询
{
    public partial class Form_单品历次进出情况查询 : BaseForm
    {
        public Form_单品历次进出情况查询()
        {
            this.Name = "Form_单品历次进出情况查询";
            this.Text = "单品历次进出情况查询";
        }
    }

    public partial class Form_商品即时库存 : BaseForm
    {
        public Form_商品即时库存()
        {
            this.Name = "Form_商品即时库存";
            this.Text = "商品即时库存";
        }
    }

    public partial class Form_商品收发登记帐 : BaseForm
    {
        public Form_商品收发登记帐()
        {
            this.Name = "Form_商品收发登记帐";
            this.Text = "商品收发登记帐";
        }
    }

    public partial class Form_商品资料查询 : BaseForm
    {
        public Form_商品资料查询()
        {
            this.Name = "Form_商品资料查询";
            this.Text = "商品资料查询";
        }
    }

    public partial class Form_库存预警查询 : BaseForm
    {
        public Form_库存预警查询()
        {
            this.Name = "Form_库存预警查询";
            this.Text = "库存预警查询";
        }
    }

    public partial class Form_库存预警设置 : BaseForm
    {
        public Form_库存预警设置()
        {
            this.Name = "Form_库存预警设置";
            this.Text = "库存预警设置";
        }
    }

    public partial class Form_柜组商品进出帐 : BaseForm
    {
        public Form_柜组商品进出帐()
        {
            this.Name = "Form_柜组商品进出帐";
            this.Text = "柜组商品进出帐";
        }
    }

    public partial class Form_滞销商品查询 : BaseForm
    {
        public Form_滞销商品查询()
        {
            this.Name = "Form_滞销商品查询";
            this.Text = "滞销商品查询";
        }
    }

    public partial class Form_结存商品明细单 : BaseForm
    {
        public Form_结存商品明细单()
        {
            this.Name = "Form_结存商品明细单";
            this.Text = "结存商品明细单";
        }
    }

    public partial class Form_采购入库汇总 : BaseForm
    {
        public Form_采购入库汇总()
        {
            this.Name = "Form_采购入库汇总";
            this.Text = "采购入库汇总";
        }
    }
}
