using System;

namespace Exodus.MCDClient
{   /// <summary>
    /// Flags that represent different content categories on the server.
    /// </summary>
    [Flags]
    public enum ContentCategoryType
    {
        /// <summary>
        /// Application content (APPS).
        /// 
        /// Used for applications and widgets.
        /// </summary>
        Application = 0x01,

        /// <summary>
        /// Audio content (MUSC).
        /// 
        /// Used for audio programs.
        /// </summary>
        Audio = 0x02,

        /// <summary>
        /// Content pack content (CPKS).
        /// 
        /// Used for content packs.
        /// </summary>
        ContentPack = 0x04,

        /// <summary>
        /// Coupon content (CUPS).
        /// 
        /// Used for coupons.
        /// </summary>
        Coupons = 0x08,

        /// <summary>
        /// Software content (FRWR).
        /// 
        /// Used for firmware for the device.
        /// </summary>
        Firmware = 0x10,

        /// <summary>
        /// PRL software content (PRLS).
        /// 
        /// Used for the device's PRL.
        /// </summary>
        Prl = 0x20,

        /// <summary>
        /// Video content (VIDC).
        /// 
        /// Used for video programs.
        /// </summary>
        Video = 0x40,

        /// <summary>
        /// Application, audio, content pack, coupons, firmware, PRL software, and video content.
        /// 
        /// Used for all content.
        /// </summary>
        All = Application | Audio | ContentPack | Coupons | Firmware | Prl | Video
    }
}
