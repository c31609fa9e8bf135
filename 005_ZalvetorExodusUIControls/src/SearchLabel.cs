/*
 * Label framed by left, middle and right border images, with 12-point Arial text and a default
 * padding of 15 by 5 pixels.
 */
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls.Properties;

namespace Zalvetor.Exodus.UI.Controls
{
    public class SearchLabel : LabelWithImageBorders
    {
        public SearchLabel()
        {
            // Layout is suspended while the images and font are set, so it runs once at
            // ResumeLayout.
            SuspendLayout();

            LeftImage = Resources.searchLabelLeft;
            FillerImage = Resources.searchLabelMiddle;
            RightImage = Resources.searchLabelRight;

            Font = new Font("Arial", 12);

            ResumeLayout();
        }

        protected override Padding DefaultPadding
        {
            get { return new Padding(15, 5, 15, 5); }
        }
    }
}
