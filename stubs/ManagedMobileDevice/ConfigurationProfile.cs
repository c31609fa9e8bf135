/*
 * Stand-in for the configuration-profile classes of the handset maker's managed configuration
 * library (Com.Apple.DTConfigKit): a profile with an APN payload and web clips, saved as an XML
 * configuration profile (.mobileconfig) property list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace Com.Apple.DTConfigKit
{
    public class ConfigurationProfile
    {
        public ConfigurationProfile()
        {
            WebClipPayloads = new List<WebClipPayload>();
        }

        public string Identifier { get; set; }
        public string DisplayName { get; set; }
        public string DisplayDescription { get; set; }
        public APNPayload APNPayload { get; set; }
        public List<WebClipPayload> WebClipPayloads { get; private set; }

        public void SaveTo(string path)
        {
            var content = new List<XElement>();
            if (APNPayload != null)
            {
                var apn = APNPayload.MainItem;
                content.Add(Payload("com.apple.apn.managed", ".apn",
                    Key("apns"), new XElement("array", Dict(
                        Key("apn"), Str(apn.APNName),
                        Key("username"), Str(apn.APNUsername),
                        Key("password"), Str(apn.APNPassword),
                        Key("proxy"), Str(apn.ProxyServer),
                        Key("proxyPort"), new XElement("integer", apn.ProxyPort)))));
            }
            for (int i = 0; i < WebClipPayloads.Count; i++)
            {
                var clip = WebClipPayloads[i];
                var items = new List<object> { Key("Label"), Str(clip.Label), Key("URL"), Str(clip.URL) };
                if (clip.Icon != null)
                {
                    items.Add(Key("Icon"));
                    items.Add(new XElement("data", Convert.ToBase64String(EncodePng(clip.Icon))));
                }
                content.Add(Payload("com.apple.webClip.managed", ".webclip" + i, items.ToArray()));
            }

            var profile = Dict(
                Key("PayloadType"), Str("Configuration"),
                Key("PayloadVersion"), new XElement("integer", 1),
                Key("PayloadIdentifier"), Str(Identifier),
                Key("PayloadUUID"), Str(Guid.NewGuid().ToString().ToUpperInvariant()),
                Key("PayloadDisplayName"), Str(DisplayName),
                Key("PayloadDescription"), Str(DisplayDescription),
                Key("PayloadContent"), new XElement("array", content));

            new XDocument(
                new XDocumentType("plist", "-//Apple//DTD PLIST 1.0//EN", "http://www.apple.com/DTDs/PropertyList-1.0.dtd", null),
                new XElement("plist", new XAttribute("version", "1.0"), profile)).Save(path);
        }

        // WPF's imaging (PresentationCore, which Mono lacks) is reached only here, for a web clip with an icon.
        static byte[] EncodePng(object icon)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create((BitmapSource)icon));
            using (var png = new MemoryStream())
            {
                encoder.Save(png);
                return png.ToArray();
            }
        }

        XElement Payload(string type, string suffix, params object[] items)
        {
            return Dict(new object[] {
                Key("PayloadType"), Str(type),
                Key("PayloadVersion"), new XElement("integer", 1),
                Key("PayloadIdentifier"), Str(Identifier + suffix),
                Key("PayloadUUID"), Str(Guid.NewGuid().ToString().ToUpperInvariant()),
            }.Concat(items).ToArray());
        }

        static XElement Dict(params object[] items)
        {
            return new XElement("dict", items);
        }

        static XElement Key(string name)
        {
            return new XElement("key", name);
        }

        static XElement Str(string value)
        {
            return new XElement("string", value ?? string.Empty);
        }
    }

    public class APNPayload
    {
        public APNPayload()
        {
            MainItem = new Item();
        }

        public Item MainItem { get; private set; }

        public class Item
        {
            public string APNName { get; set; }
            public string APNUsername { get; set; }
            public string APNPassword { get; set; }
            public string ProxyServer { get; set; }
            public int ProxyPort { get; set; }
        }
    }

    public class WebClipPayload
    {
        public string Label { get; set; }
        public string URL { get; set; }
        // A WPF BitmapSource; typed object so that the profile classes load where PresentationCore is missing.
        public object Icon { get; set; }
    }
}
