/*
 * Hosts content in an inner panel inset 5 pixels from the left and 3 from the right, and paints
 * its own background from the theme settings. When the style is LinearGradient it paints a
 * two-color gradient; otherwise it uses the first theme color as a solid fill. The inner table
 * fills the whole surface, so content meant to sit inside the inset belongs in Child.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Exodus.Types;

namespace Exodus.UMETouch.Controls
{
  public class GradientControl : UserControl
  { 
    public GradientControl()
    {
      DoubleBuffered = true;
      AutoSize = false;
      TabStop = false;
      
      var innerLayout = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel()
      {
        Name = "GradientControlTable",
        ColumnCount = 3,
        RowCount = 3,
        Padding = Padding.Empty
      };
      // Columns are 5 px, the remainder, and 3 px, and rows are 0, the remainder, and 0, so only
      // the middle cell (1,1) has area and the inset is horizontal only.
      innerLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 5));
      innerLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
      innerLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 3));
      innerLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 0));
      innerLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
      innerLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 0));
      innerLayout.Dock = DockStyle.Fill;
      innerLayout.BackColor = Color.Transparent;
      innerLayout.TabStop = false;

      var childrenHolder = new DoubleBufferedPanel();
      childrenHolder.Dock = DockStyle.Fill;
      childrenHolder.BackColor = Color.Transparent;
      childrenHolder.TabStop = false;
      innerLayout.Controls.Add(childrenHolder, 1, 1);

      Controls.Add(innerLayout);
      Child = childrenHolder;

      // The color is read once here, and OnPaintBackground's base branch then paints whatever
      // BackColor holds.
      if (Exodus.UMETouch.Properties.Settings.Default.ThemeBackgroundStyle != ThemeBackgroundStyle.LinearGradient)
      {
        BackColor = Exodus.UMETouch.Properties.Settings.Default.ThemeBackgroundColor1;
      }
    }

    public Control Child { get; private set; }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      if (Exodus.UMETouch.Properties.Settings.Default.ThemeBackgroundStyle == ThemeBackgroundStyle.LinearGradient)
      {
        // An angle of 90 degrees runs the gradient top to bottom, from ThemeBackgroundColor1 at
        // the top edge to ThemeBackgroundColor2 at the bottom.
        using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle,
          Exodus.UMETouch.Properties.Settings.Default.ThemeBackgroundColor1,
          Exodus.UMETouch.Properties.Settings.Default.ThemeBackgroundColor2,
          90))
        {
          e.Graphics.FillRectangle(brush, ClientRectangle);
        }
      }
      else
      {
        base.OnPaintBackground(e);
      }
    }
  }
}
