/*
 * Keeps one form per form type T in a static field. A missing or disposed instance is replaced by
 * a new form that is not shown, and an existing visible form is activated when bActivate is set.
 */
using System;
using System.Windows.Forms;

namespace Utility
{
    /// <summary>
    /// 每种窗体只保留一个实例：已打开的窗体再次创建时返回同一个实例
    /// </summary>
    public static class SingletonForm<T> where T : Form, new()
    {
        private static T instance;

        public static T CreateInstance(Form owner, bool bActivate)
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new T();
            }
            else if (bActivate && instance.Visible)
            {
                instance.Activate();
            }
            return instance;
        }
    }
}
