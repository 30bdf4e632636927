/*
 * A ComboBox whose second constructor registers it with a component container, so disposing that
 * container also disposes the box.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Utility
{
    /// <summary>
    /// 下拉框：设计器以容器创建，随窗体的组件一同释放
    /// </summary>
    public class ComboBoxEx : ComboBox
    {
        public ComboBoxEx()
        {
        }

        public ComboBoxEx(IContainer container)
        {
            container.Add(this);
        }
    }
}
