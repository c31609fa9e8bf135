using System.Drawing;

namespace Zalvetor.WindowScroller
{
  internal static class RectangleFExtensions
  {
    /// <summary>
    /// Returns the rectangle moved inwards by the given amount on each side.
    /// </summary>
    public static RectangleF Shrink(this RectangleF rect, float amount)
    {
      return RectangleF.Inflate(rect, -amount, -amount);
    }
  }
}
