using System;

namespace Exodus.Types
{
    [Flags]
    public enum MultimediaContentType
    {
        Picture = 1,
        Audio = 4,
        Video = 8,
        Ringtone = 2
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
