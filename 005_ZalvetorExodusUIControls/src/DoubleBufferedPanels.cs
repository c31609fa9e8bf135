using System.ComponentModel;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    /// <summary>
    /// A TableLayoutPanel painted through a back buffer, so that its cells do not flicker.
    /// </summary>
    public class DoubleBufferedTableLayoutPanel : TableLayoutPanel
    {
        public DoubleBufferedTableLayoutPanel()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        public DoubleBufferedTableLayoutPanel(IContainer container)
            : this()
        {
            container.Add(this);
        }
    }

    public class DoubleBufferedFlowLayoutPanel : FlowLayoutPanel
    {
        public DoubleBufferedFlowLayoutPanel()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        public DoubleBufferedFlowLayoutPanel(IContainer container)
            : this()
        {
            container.Add(this);
        }
    }
}
