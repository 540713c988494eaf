// Stand-in for the JHInc UI library's image viewer (not served by any registry): a control that
// shows one page image, scaled to fit and centred.
using System.Drawing;
using System.Windows.Forms;

namespace JHInc.DevNet.Utils.UI.Viewers
{
    public class SharpViewer : Control
    {
        private Image _image;

        public SharpViewer()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        /// <summary>The image shown; null clears the view.</summary>
        public Image ViewImage
        {
            get => _image;
            set { _image = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_image == null || _image.Width == 0 || _image.Height == 0) return;
            var scale = System.Math.Min((float)ClientSize.Width / _image.Width, (float)ClientSize.Height / _image.Height);
            var w = (int)(_image.Width * scale);
            var h = (int)(_image.Height * scale);
            e.Graphics.DrawImage(_image, (ClientSize.Width - w) / 2, (ClientSize.Height - h) / 2, w, h);
        }
    }
}
