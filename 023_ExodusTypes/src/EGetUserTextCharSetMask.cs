using System;

namespace Exodus.Types
{
    /// <summary>
    /// The characters a text-entry dialog accepts, as flags; each dialog generation names the same
    /// bits its own way.
    /// </summary>
    [Flags]
    public enum EGetUserTextCharSetMask
    {
        Empty = 0,
        Digits = 0x1,
        UTCSM_0_9 = Digits,
        CHARSET_NUMBERS = Digits,
        eGetUserTextCharSetMaskNumbers = Digits,
        Lowercase = 0x2,
        UTCSM_a_z = Lowercase,
        CHARSET_LOWERCASE = Lowercase,
        eGetUserTextCharSetMaskLowerCaseLetters = Lowercase,
        Uppercase = 0x4,
        UTCSM_A_Z = Uppercase,
        CHARSET_UPPERCASE = Uppercase,
        eGetUserTextCharSetMaskUpperCaseLetters = Uppercase,
        UTCSM_SPACE = 0x8,
        CHARSET_SPACE = UTCSM_SPACE,
        eGetUserTextCharSetMaskSpace = UTCSM_SPACE,
        Symbols = 0x10,
        eGetUserTextCharSetMaskPrintable = Symbols,
        IsPassword = 0x20,
        UTCSM_Password = IsPassword,
        CHARSET_MASKED = IsPassword,
    }
}
