namespace Exodus.Types
{
    using System;
    using System.Xml.Serialization;

    public class DeliveryMethod
    {
        public enum DeliveryType
        {
            [XmlEnum("0")]
            Upload,

            [XmlEnum("1")]
            SMS,

            [XmlEnum("2")]
            Shortcut
        }

        public static DeliveryType ToDeliveryType(string name)
        {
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
