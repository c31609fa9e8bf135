/*
 * Arguments of MessageChangedEventHandler.
 */
using System;

namespace Utilities.DorveTo
{
    public class MessageChangedEventHandlerArgs : EventArgs
    {
    }
}
