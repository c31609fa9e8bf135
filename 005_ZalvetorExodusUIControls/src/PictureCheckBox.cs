/*
 * A label used as a check box, whose look comes entirely from its ImageIndex. Three image indexes
 * choose the picture for the checked, unchecked and disabled states, and UpdateImage maps the
 * current Enabled and Checked values to one of them. A left-button release inside the control
 * toggles Checked. Pressing an unchecked box shows the checked image as a preview, and leaving the
 * control restores the image for its state. Every real change to Checked updates the image and
 * raises CheckedStateChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Zalvetor.Exodus.UI.Controls
{
    public class PictureCheckBox : Label
    {
        public event EventHandler CheckedStateChanged;

        /// <summary>
        /// -1 is the ImageIndex value for no image, so an unset state shows nothing.
        /// </summary>
        private int _disabledImage = -1;
        private int _uncheckedImage = -1;
        private int _checkedImage = -1;

        #region Public methods

        public PictureCheckBox()
        {
            DoubleBuffered = true;
            BackColor = Color.Transparent;
            EnabledChanged += PictureCheckBox_EnabledChanged;
            MouseUp += PictureCheckBox_MouseUp;
            MouseDown += PictureCheckBox_MouseDown;
            MouseMove += PictureCheckBox_MouseMove;
            MouseLeave += PictureCheckBox_MouseLeave;
        }

        private void PictureCheckBox_MouseMove(object sender, MouseEventArgs e)
        {
            // While a button is held the control keeps receiving moves outside itself; dragging
            // out resets the pressed preview back to the image for the current state.
            if (!ClientRectangle.Contains(new Point(e.X, e.Y)))
            {
                UpdateImage();
            }
        }


        private void PictureCheckBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Only an enabled, unchecked box shows the preview; a checked box keeps its image
            // while pressed.
            if (e.Button == MouseButtons.Left && !Checked && Enabled)
            {
                ImageIndex = CheckedImage;
            }
        }

        private void PictureCheckBox_MouseLeave(object sender, EventArgs e)
        {
            UpdateImage();
        }

        private void PictureCheckBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A release outside the control does not toggle Checked, and the preview was
                // already cleared when the pointer left.
                if (ClientRectangle.Contains(new Point(e.X, e.Y)))
                    Checked = !Checked;
            }
        }

        private void PictureCheckBox_EnabledChanged(object sender, EventArgs e)
        {
            UpdateImage();
        }


        #endregion

        #region Properties

        [TypeConverter(typeof(System.Windows.Forms.ImageIndexConverter))]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public int DisabledImage
        {
            get { return _disabledImage; }
            set
            {
                // Setting the same index again returns early and does not repaint.
                if (value == _disabledImage) return;
                _disabledImage = value;
                UpdateImage();
            }
        }

        [TypeConverter(typeof(System.Windows.Forms.ImageIndexConverter))]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public int UncheckedImage
        {
            get { return _uncheckedImage; }
            set
            {
                if (value == _uncheckedImage) return;
                _uncheckedImage = value;
                UpdateImage();
            }
        }

        [TypeConverter(typeof(System.Windows.Forms.ImageIndexConverter))]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public int CheckedImage
        {
            get { return _checkedImage; }
            set
            {
                if (value == _checkedImage) return;
                _checkedImage = value;
                UpdateImage();
            }
        }
        #endregion

        private bool _checked;

        public bool Checked
        {
            get { return _checked; }
            set
            {
                // Assigning the current value returns early, so CheckedStateChanged is raised only
                // on a real change.
                if (_checked == value) return;

                _checked = value;
                UpdateImage();
                OnCheckedStateChanged();
            }
        }

        private void UpdateImage()
        {
            int image;
            // Disabled takes priority over checked: with Enabled false and Checked true,
            // DisabledImage is shown.
            if (Enabled && Checked)
                image = CheckedImage;
            else if (Enabled && !Checked)
                image = UncheckedImage;
            else
                image = DisabledImage;

            // The index is assigned only when it differs, which avoids a needless repaint.
            if (ImageIndex != image)
                ImageIndex = image;
        }

        private void OnCheckedStateChanged()
        {
            // The event passes null for its EventArgs, so handlers must not rely on e.
            if (CheckedStateChanged != null)
                CheckedStateChanged(this, null);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
    }
}
