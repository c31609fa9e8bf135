/*
 * Small enums used by the keyboard: kinds of key, the vertical drag direction WindowMover works
 * out, a two-state button state and the keyboard's display states.
 */
namespace ExodusKeyboard
{
    public enum KeyType
    {
        None,
        Normal,
        ToggleLanguage,
        ToggleAlphaToNumeric,
        Backspace,
        Space,
        Shift,
        InputBox,
        Return
    }

    internal enum YMovmentDirection
    {
        Up,
        Down,
        None
    }


    internal enum NoneCtrlButtonState
    {
        Up,
        Down
    }

    public enum KeyboardDisplayState
    {
        Undefined,
        Hide,
        Miminized,
        Normal,
        TrackPad
    }
}
