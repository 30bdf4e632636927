/*
 * Thin wrappers over MessageBox.Show that fix the buttons and icon for each kind of message: an OK
 * box with the information icon, an OK warning box with a fixed caption, and a Yes/No question
 * box.
 */
using System;
using System.Windows.Forms;

namespace Utility
{
    public static class DialogUtil
    {
        public static void Show(string msg)
        {
            MessageBox.Show(msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void Show(string msg, string caption)
        {
            MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void Warnning(string msg)
        {
            MessageBox.Show(msg, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Returns DialogResult.Yes or DialogResult.No, which the caller must compare.
        /// </summary>
        public static DialogResult Question(string msg, string caption)
        {
            return MessageBox.Show(msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
    }
}
