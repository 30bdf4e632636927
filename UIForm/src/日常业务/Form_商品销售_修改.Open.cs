/*
 * Partial half of the sale-line edit window: the constructor keeps the sale form that opened it,
 * builds the controls, then shows the current row.
 */
using UIForm.对话框;

namespace UIForm.日常业务
{
    /// <summary>
    /// 销售明细修改窗口：由销售窗口打开（Form_商品销售 的 _mtbxgClick），带回打折签批人
    /// </summary>
    public partial class Form_商品销售_修改 : BaseForm
    {
        private Form_商品销售 m_SaleForm;

        public string RateSigner = "";

        public Form_商品销售_修改(Form_商品销售 saleForm)
        {
            m_SaleForm = saleForm;
            InitializeComponent();
            ShowCurrentRow();
        }
    }
}
