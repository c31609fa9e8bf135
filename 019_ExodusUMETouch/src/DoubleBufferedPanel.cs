/*
 * Panel and GroupBox variants that turn on double buffering in their constructors to reduce
 * flicker.
 */
using System.Windows.Forms;

namespace Exodus.UMETouch
{
  public class DoubleBufferedPanel : Panel
  {
    public DoubleBufferedPanel()
    {
      DoubleBuffered = true;
    }
  }

  public class DoubleBufferedGroupBox : GroupBox
  {
    public DoubleBufferedGroupBox()
    {
      DoubleBuffered = true;
    }
  }
}
