/*
 * Maps Windows Phone keys to explicit numeric codes, with -1 lying outside them. Also gives a
 * key's pressed or released state.
 */
namespace Nokia.Antares.Wp8.KeypadTest
{
    public enum WindowsPhoneKeyCode
    {
        Undefiend = -1,
        Back = 0x1,
        Start = 0x3c,
        Search = 0x3d,
        VolumeUp = 0x43,
        VolumeDown = 0x44,
        CameraFocus = 0x40,
        CameraShot = 0x41,
        Power = 0x64,
    }

    public enum KeypadState
    {
        Pressed = 0x1,
        Released = 0x2,
    }
}
