/*
 * Resizable window that shows one product picture scaled to fit; setting DisplayPicName loads the
 * image from that path or URL through ImageLocation.
 */
using System.Windows.Forms;

namespace UIForm.日常业务.其他界面
{
    /// <summary>
    /// 商品图片放大显示
    /// </summary>
    public class Form_商品图片放大预览 : Form
    {
        private PictureBox pbBig = new PictureBox();

        public string DisplayPicName
        {
            get { return pbBig.ImageLocation; }
            set { pbBig.ImageLocation = value; }
        }

        public Form_商品图片放大预览()
        {
            Text = "商品图片";
            ClientSize = new System.Drawing.Size(640, 480);
            pbBig.Dock = DockStyle.Fill;
            pbBig.SizeMode = PictureBoxSizeMode.Zoom;
            Controls.Add(pbBig);
        }
    }
}
