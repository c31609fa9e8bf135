/*
 * Help flags; PhoneAndLink equals Phone | Link, which is 3, and DontShowHelp is 0.
 */
using System;

namespace Exodus.Types
{
    [Flags]
    public enum ShowHelpFor
    {
        DontShowHelp = 0,
        Phone = 0x1,
        Link = 0x2,
        PhoneAndLink = 0x3
    }
}
