/*
 * Shows placeholder text over an empty text box that does not have focus. The tip is painted after
 * the control's own WM_PAINT handling, and a repaint is forced whenever the tip text, its colour
 * or the focus changes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Utility
{
    /// <summary>
    /// 带水印提示的文本框：内容为空且未获得焦点时显示提示文字
    /// </summary>
    public class WaterMarkTextBox : TextBox
    {
        private const int WM_PAINT = 0x000F;
        private string waterTextTip = "";
        private Color waterTextTipColor = Color.Gray;

        public string WaterTextTip
        {
            get { return waterTextTip; }
            set { waterTextTip = value ?? ""; Invalidate(); }
        }

        public Color WaterTextTipColor
        {
            get { return waterTextTipColor; }
            set { waterTextTipColor = value; Invalidate(); }
        }

        protected override void OnGotFocus(System.EventArgs e)
        {
            base.OnGotFocus(e);
            // The repaint makes the tip disappear on focus and reappear on leaving; without it,
            // the old drawing would stay until something else invalidated the control.
            Invalidate();
        }

        protected override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && TextLength == 0 && !Focused && waterTextTip.Length > 0)
            {
                using (Graphics g = CreateGraphics())
                {
                    TextRenderer.DrawText(g, waterTextTip, Font, ClientRectangle, waterTextTipColor, BackColor,
                        TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                }
            }
        }
    }
}
