/*
 * A WinForms progress bar that, each time it processes message 0x000F, writes the current
 * percentage of Value over Maximum as text in the middle of the control, using the control's Font
 * and ForeColor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Exodus.UMETouch
{
    public class PercentProgressBar : ProgressBar
    {
        private const string Format = "{0}%";

        /// <summary>
        /// These attributes keep Font visible in the designer and in IntelliSense.
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public override System.Drawing.Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                // Refresh forces a repaint so the percentage text is redrawn at once in the new
                // font.
                this.Refresh();
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                //Enable doublebuffering on Windows 7 / Vista
                if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6)
                {
                    // The bit is OR-ed into ExStyle so the extended styles already set by the base
                    // are kept.
                    cp.ExStyle = cp.ExStyle | 0x02000000;
                }
                return cp;
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // The text is drawn only after base.WndProc has handled the message, so it lands on
            // top of what the base control drew.
            if (m.Msg == 0x000F)
            {
                UpdateText();
            }
        }

        private void UpdateText()
        {
            using (Graphics gr = this.CreateGraphics())
            using (SolidBrush foreBrush = new SolidBrush(this.ForeColor))
            {
                // The percentage is truncated, not rounded. Value 1 with Maximum 3 gives 33.33,
                // which becomes "33%", and Value 30 with Maximum 120 gives "25%".
                string text = string.Format(Format, (int)((double)Value / (double)Maximum * 100.0));

                SizeF len = gr.MeasureString(text, Font);

                // Calculate the location of the text (the middle of progress bar)
                float x = (this.Width - len.Width) / 2;
                // Centring example: with Width 200 and a text width of 40, x = (200 - 40) / 2 =
                // 80.
                float y = (this.Height - len.Height) / 2;
                gr.DrawString(text, Font, foreBrush, x, y);
            }
        }
    }
}
