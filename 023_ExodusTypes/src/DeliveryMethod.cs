/*
 * Maps delivery methods to an enum whose XmlEnum attributes give the text each member is written
 * as in XML. ToDeliveryType turns a name into a member.
 */
namespace Exodus.Types
{
    using System;
    using System.Xml.Serialization;

    public class DeliveryMethod
    {
        public enum DeliveryType
        {
            /// <summary>
            /// The serialized values run 0, 1, 2, 4, 5, 6, 7. No member is written as "3", so
            /// XmlSerializer rejects "3" when reading.
            /// </summary>
            [XmlEnum("0")]
            Upload,

            [XmlEnum("1")]
            SMS,

            [XmlEnum("2")]
            Shortcut,

            [XmlEnum("4")]
            SMSOnly,

            [XmlEnum("5")]
            MCDManaged,

            [XmlEnum("6")]
            SureUploadProxy,

            [XmlEnum("7")]
            Byte,

            // The name the content-pack code gives the SMS delivery that the manifest's "sms" sets.
            SMSLink = SMS
        }

        public static DeliveryType ToDeliveryType(string name)
        {
            // Matching ignores case. Any other text, including "upload", returns Upload, and a
            // null name throws.
            switch (name.ToLower())
            {
                case "sms":
                    return DeliveryType.SMS;
                case "shortcut":
                    return DeliveryType.Shortcut;
                default:
                    return DeliveryType.Upload;
            }
        }
    }
}
