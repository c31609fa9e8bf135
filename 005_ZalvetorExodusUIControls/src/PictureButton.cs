/*
 * A button drawn from two pictures: ReleasedImage normally, PressedImage while the left mouse
 * button is held down over it. A disabled button shows the released picture greyed. The picture
 * is stretched over the client area; Click comes from the base control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public class PictureButton : Control
    {
        private Image _pressedImage;
        private Image _releasedImage;
        private bool _pressed;

        public PictureButton()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Transparent;
        }

        [DefaultValue(null)]
        public Image PressedImage
        {
            get { return _pressedImage; }
            set { _pressedImage = value; Invalidate(); }
        }

        [DefaultValue(null)]
        public Image ReleasedImage
        {
            get { return _releasedImage; }
            set { _releasedImage = value; Invalidate(); }
        }

        /// <summary>
        /// True while the left button is held down over the control.
        /// </summary>
        [Browsable(false)]
        public bool Pressed
        {
            get { return _pressed; }
            protected set
            {
                if (_pressed == value) return;
                _pressed = value;
                Invalidate();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                Pressed = true;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Pressed = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Dragging out of the button releases it, dragging back in presses it again.
            if (e.Button == MouseButtons.Left)
                Pressed = ClientRectangle.Contains(e.Location);
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            Pressed = false;
            base.OnMouseLeave(e);
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            Pressed = false;
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Image image = Pressed && PressedImage != null ? PressedImage : ReleasedImage;
            if (image == null || ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0)
                return;

            if (Enabled)
                e.Graphics.DrawImage(image, ClientRectangle);
            else
                using (var scaled = new Bitmap(image, ClientRectangle.Size))
                    ControlPaint.DrawImageDisabled(e.Graphics, scaled, 0, 0, BackColor);
        }
    }
}
