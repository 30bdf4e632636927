/*
 * Label-printing screen. The user types product codes into the editable grid. Preview sends the
 * grid as XML to WareInInfo.QueryWareInfo4LabelPrint and shows the returned product rows. It then
 * loads the built-in report template, replaces it with the chosen template's configinfo when one
 * is found, and appends one detail record per product before opening a preview.
 */
using System;
using System.Data;
using System.Windows.Forms;
using gregn6Lib;
using LogicLayer;
using UIForm.Controller;
using UIForm.对话框;
using UIForm.标签设计器;

namespace UIForm.日常业务
{
    /// <summary>
    /// 标签打印：按所列商品编码取商品资料（WareInInfo.QueryWareInfo4LabelPrint），
    /// 以所选标签模板（LabelModelDesign）预览，每个商品一张标签
    /// </summary>
    public partial class Form_标签打印 : GridScreen
    {
        private readonly ComboBox template;

        public Form_标签打印()
        {
            template = AddCombo("标签模板");
            template.Width = 160;
            AddButton("预览", Preview_Click);
            grid.ReadOnly = false;
            grid.AllowUserToAddRows = true;
            // Starts from an empty table so the user can type codes, passing warecode through to
            // ShowTable.
            ShowTable(grid, new DataTable(), "", "warecode");

            LabelModelDesign label = new LabelModelDesign();
            string msg;
            DataTable labels = LogicResult.Table(label, label.GetLabelList(), out msg);
            // Without a labelname column the template list stays empty.
            if (labels != null && labels.Columns.Contains("labelname"))
            {
                foreach (DataRow r in labels.Rows)
                    template.Items.Add(r["labelname"].ToString());
                if (template.Items.Count > 0)
                    template.SelectedIndex = 0;
            }
        }

        private void Preview_Click(object sender, EventArgs e)
        {
            WareInInfo bl = new WareInInfo { bWithSchema = true };
            string msg;
            DataTable wares = LogicResult.Table(bl, bl.QueryWareInfo4LabelPrint(GridXml(grid)), out msg);
            // Stops when ShowTable returns false, so no report is built from a failed query.
            if (!ShowTable(grid, wares, msg))
                return;

            // 没有所选模板时用标签设计器的默认模板
            GridppReport report = new GridppReport();
            // The built-in template loads first, so a layout exists even when no stored template
            // matches the chosen name.
            report.LoadFromVariant(Properties.Resources.标签设计报表模版文件);
            LabelModelDesign label = new LabelModelDesign();
            DataTable data = LogicResult.Table(label, label.GetLabelDataByName(template.Text), out msg);
            if (data != null && data.Rows.Count > 0)
                report.LoadFromStr(data.Rows[0]["configinfo"].ToString());

            report.PrepareRecordset();
            // One detail record per product row, so each product prints one label.
            foreach (DataRow r in wares.Rows)
            {
                report.DetailGrid.Recordset.Append();
                foreach (DataColumn c in wares.Columns)
                {
                    // Columns with no report field of the same name are skipped, so the query may
                    // return extra columns.
                    IGRField field = report.FieldByName(c.ColumnName);
                    if (field != null)
                        field.AsString = r[c].ToString();
                }
                report.DetailGrid.Recordset.Post();
            }
            // The preview form is disposed once its dialog closes.
            using (Form_标签打印预览 form = new Form_标签打印预览(report, true))
                form.ShowDialog();
        }
    }
}
