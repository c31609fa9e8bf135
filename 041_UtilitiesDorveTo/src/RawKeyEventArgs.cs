/*
 * Arguments of RawKeyEventHandler.
 */
using System;

namespace Utilities.DorveTo
{
    public class RawKeyEventArgs : EventArgs
    {
    }
}
