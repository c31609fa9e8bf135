using System;

namespace Zalvetor.Exodus.UI.Controls
{
    /// <summary>
    /// How an id sent to a board by window message is matched: Select (else deselect), Mask (id is
    /// a bit mask), Key (match the item's key instead of its id), Vendor (id is a family id).
    /// </summary>
    [Flags]
    public enum MessageParameters
    {
        None = 0,
        Select = 1,
        Mask = 2,
        Key = 4,
        Vendor = 8
    }

    public enum RectangleSide
    {
        Top,
        Bottom,
        Left,
        Right
    }

    [Flags]
    public enum Corners
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        Top = TopLeft | TopRight,
        Bottom = BottomLeft | BottomRight,
        All = Top | Bottom
    }

    public enum ExodusButtonStyle
    {
        Dark,
        Light,
        Normal,
        Primary,
        Highlighted,
        Continue
    }
}
