/*
 * Multimedia kinds as bit flags; Ringtone is 2 though listed fourth, so Picture | Ringtone is 3.
 * The file also holds PhoneDataLocationType, a plain enum.
 */
using System;

namespace Exodus.Types
{
    [Flags]
    public enum MultimediaContentType
    {
        Picture = 1,
        Audio = 4,
        Video = 8,
        Ringtone = 2,
        Recording = 16,
        Coupon = 32,
        Photo = Picture,
        Image = Picture,
        Music = Audio,
        Coupons = Coupon
    }

    public enum PhoneDataLocationType
    {
        Undefined,
        Removable,
        Local,
        Temporary,
        Null,
        CD,
        Computer
    }
}
