using System.Drawing;
using System.Windows.Forms;
using Zalvetor.WindowScroller;
using Xunit;

public class VerticalScrollBarTests
{
    private class MouseDrivenBar : VerticalScrollBar
    {
        public void Down(int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 5, y, 0)); }
        public void Move(int y) { OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, 5, y, 0)); }
        public void Up(int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 5, y, 0)); }
    }

    private static MouseDrivenBar CreateBar()
    {
        // 200 px tall bar over 1000 px of content with a 200 px viewport: one bar pixel is 5 content pixels.
        return new MouseDrivenBar
        {
            Width = 20, Height = 200, ContentHeight = 1000, ViewportHeight = 200,
            AnimateSnapViewport = false, ViewportBarColor = Color.Blue
        };
    }

    [Fact]
    public void DraggingScrollsTheViewportAndReleaseSnapsItIntoTheContent()
    {
        using (var bar = CreateBar())
        {
            var changes = 0;
            bar.ViewportOffsetChanged += (s, e) => changes++;

            bar.Down(100);      // outside the viewport bar: centre the viewport on the click
            Assert.Equal(400, bar.ViewportOffset);
            bar.Move(120);
            Assert.Equal(500, bar.ViewportOffset);
            bar.Move(300);      // past the end of the content while dragging
            Assert.Equal(1400, bar.ViewportOffset);
            bar.Up(300);

            Assert.Equal(800, bar.ViewportOffset);
            Assert.Equal(4, changes);
        }
    }

    [Fact]
    public void PaintsTheViewportBarWhereTheViewportIs()
    {
        using (var bar = CreateBar())
        using (var bitmap = new Bitmap(bar.Width, bar.Height))
        {
            bar.ViewportOffset = 500;
            bar.DrawToBitmap(bitmap, new Rectangle(0, 0, bar.Width, bar.Height));

            Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(10, 120).ToArgb());
            Assert.NotEqual(Color.Blue.ToArgb(), bitmap.GetPixel(10, 50).ToArgb());
        }
    }
}
