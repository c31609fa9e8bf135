#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;

#endregion

#region NAMESPACE

namespace Zalvetor.WindowScroller
{
  /// <summary>
  /// Implements a control that draws a viewport portion over a content area. 
  /// The viewport portion can be scrolled by draggin it with the mouse.
  /// </summary>
  public class VerticalScrollBar : Control
  {
    private static readonly Color DefaultViewportBarColor = Color.Black;

    private const Boolean DefaultAnimateSnapViewport = true;

    private IContainer components;
    private int contentHeight;
    private int viewportHeight;

    private Timer offsetSnapTimer;

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the VerticalScrollBar.
    /// </summary>
    public VerticalScrollBar()
    {
      InitializeComponent();

      SetStyle(ControlStyles.DoubleBuffer, true);

      ViewportBarColor = DefaultViewportBarColor;
      AnimateSnapViewport = DefaultAnimateSnapViewport;
    }

    #endregion

    #region InitializeComponent

    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// Do not change the method contents inside the source code editor.
    /// The Forms designer might need to load this method.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
      offsetSnapTimer = new Timer(components);
      SuspendLayout();
      // 
      // offsetSnapTimer
      // 
      offsetSnapTimer.Interval = 10;
      offsetSnapTimer.Tick += offsetSnapTimer_Tick;

      ResumeLayout(false);
    }

    #endregion

    public int ContentHeight
    {
      get
      {
        if (DesignMode)
        {
          // somewhat realistic default size defined only in run-time 
          return ViewportHeight*2;
        }
        else
          return contentHeight;
      }
      set
      {
        contentHeight = value;
        Invalidate();
      }
    }

    public int ViewportHeight
    {
      get
      {
        if (DesignMode)
          return Height; // somewhat realistic default size defined only in run-time 
        else
          return viewportHeight;
      }
      set
      {
        viewportHeight = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Raised when the <see cref="ViewportOffset"/> value has changed
    /// </summary>
    public event EventHandler ViewportOffsetChanged;

    private int viewportOffset;

    /// <summary>
    /// The viewport top distance from the content top, expressed in content pixels. 
    /// </summary>
    public int ViewportOffset
    {
      get
      {
        if (DesignMode)
          return 0;
        else
          return viewportOffset;
      }
      set
      {
        if (value != viewportOffset)
        {
          viewportOffset = value;

          if (ViewportOffsetChanged != null)
            ViewportOffsetChanged(this, EventArgs.Empty);

          Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets the ratio of the control height to the larger of the content and viewport heights.
    /// </summary>
    public float Ratio
    {
      get { return Height/(float) Math.Max(ContentHeight, ViewportHeight); }
    }

    private Color viewportBarColor;

    private Boolean ShouldSerializeViewportBarColor()
    {
      return ViewportBarColor != DefaultViewportBarColor;
    }

    /// <summary>
    /// Gets or sets the viewport bar color.
    /// </summary>
    public Color ViewportBarColor
    {
      get { return viewportBarColor; }
      set
      {
        viewportBarColor = value;
        Invalidate();
      }
    }

    #region Dragging

    private bool inDrag;
    private int startDragY;
    private int startDragViewportOffset;

    /// <include file="IncludeDocumentation.xml" path="Documents/Members[@name='OnMouseDown']/*" />
    protected override void OnMouseDown(MouseEventArgs e)
    {
      offsetSnapTimer.Stop();
      int mouseContentOffset = (int) (e.Y/Ratio);
      if (mouseContentOffset < ViewportOffset || mouseContentOffset > ViewportOffset + ViewportHeight)
      {
        ViewportOffset = CapViewportOffset(mouseContentOffset - ViewportHeight/2);
      }
      inDrag = true;
      startDragY = e.Y;
      startDragViewportOffset = ViewportOffset;
      base.OnMouseDown(e);
    }


    public void SnapViewport()
    {
      if (inDrag)
      {
        return;
      }

      int offset = ViewportOffset;
      int snappedToZeroOffset = CapViewportOffset(offset);

      if (offset != snappedToZeroOffset)
      {
        if (AnimateSnapViewport)
        {
          offsetSnapTimer.Start();
        }
        else
        {
          ViewportOffset = snappedToZeroOffset;
        }
      }
    }

    /// <summary>
    /// Animate the <see cref="ViewportOffset"/> back into its allowed range when released.
    /// </summary>
    [DefaultValue(DefaultAnimateSnapViewport)]
    public Boolean AnimateSnapViewport { get; set; }

    /// <summary>
    /// Finish the dragging operation.
    /// </summary>
    private void EndDrag()
    {
      inDrag = false;
      SnapViewport();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      EndDrag();
      base.OnMouseUp(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      EndDrag();
      base.OnMouseLeave(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      if (inDrag)
      {
        ViewportOffset = startDragViewportOffset + (int) ((e.Y - startDragY)/Ratio);
      }
      base.OnMouseMove(e);
    }

    #endregion

    #region Misc

    /// <include file="IncludeDocumentation.xml" path="Documents/Members[@name='SetBoundsCore']/*" />
    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
      base.SetBoundsCore(x, y, width, height, specified);
      Invalidate();
    }

    /// <summary>
    /// Gets a path for a vertical bar having roundings in its top and bottom sides.
    /// </summary>
    private static GraphicsPath CreateBarPath(RectangleF rect, float radius)
    {
      var path = new GraphicsPath();
      path.StartFigure();
      path.AddArc(rect.Left, rect.Top, rect.Width, radius*2, 180, 180);
      path.AddLine(rect.Right, rect.Top + radius, rect.Right, rect.Bottom - radius);
      path.AddArc(rect.Left, rect.Bottom - radius*2, rect.Width, radius*2, 0, 180);
      path.AddLine(rect.Left, rect.Bottom - radius, rect.Left, rect.Top + radius);
      path.CloseFigure();
      return path;
    }

    private static RectangleF ShrinkRectangleForPenSize(RectangleF rect, int penSize)
    {
      return rect.Shrink(0.5f*penSize);
    }

    /// <include file="IncludeDocumentation.xml" path="Documents/Members[@name='OnPaint']/*" />
    protected override void OnPaint(PaintEventArgs pe)
    {
      if (ViewportHeight != 0)
      {
        int viewportOffset = CapViewportOffset(ViewportOffset);
        float ratio = Ratio;
        using (Brush brush = new SolidBrush(ViewportBarColor))
        {
          var rect = new RectangleF(0, viewportOffset*ratio, Width - 1, ViewportHeight*ratio - 1);
          pe.Graphics.SmoothingMode = SmoothingMode.None;
          var radius = Width/2f;
          rect = ShrinkRectangleForPenSize(rect, 3);
          using (GraphicsPath outerPath = CreateBarPath(rect, radius))
          {
            using (var outerBoundaryPen = new Pen(Brushes.LightGray, 3))
            {
              pe.Graphics.DrawPath(outerBoundaryPen, outerPath);
            }
          }
          var fillRect = rect.Shrink(4);
          using (GraphicsPath innerPath = CreateBarPath(fillRect, radius))
          {
            pe.Graphics.FillPath(brush, innerPath);
          }
        }
      }
      base.OnPaint(pe);
    }

    #endregion

    private void offsetSnapTimer_Tick(object sender, EventArgs e)
    {
      int offset = ViewportOffset;
      int snappedToZeroOffset = CapViewportOffset(offset);

      if (offset > snappedToZeroOffset)
      {
        int delta = offset - snappedToZeroOffset;
        ViewportOffset = snappedToZeroOffset + delta/2;
      }
      else if (offset < snappedToZeroOffset)
      {
        int delta = snappedToZeroOffset - offset;
        ViewportOffset = snappedToZeroOffset - delta/2;
      }
      else
      {
        offsetSnapTimer.Stop();
      }
    }

    public int CapViewportOffset(int value)
    {
      return Math.Max(0, Math.Min(value, ContentHeight - ViewportHeight));
    }
  }
}

#endregion
