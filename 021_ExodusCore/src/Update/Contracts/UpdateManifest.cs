using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Exodus.Core.Update.Impl.VersionProviders;

namespace Exodus.Core.Update.Contracts
{
    /// <summary>
    /// An update published on the update server (app_update.xml, psp_update.xml,
    /// utilities_package_update.xml): the version string "app version,phone support N,utilities package M",
    /// the setup's address and hash ("algorithm:base64 digest"), the publishing date, the optional
    /// white and black lists of unit serials, and an RSA signature over all of these.
    /// </summary>
    [XmlRoot("UpdateManifest")]
    public class UpdateManifest
    {
        public string updateVersionString;

        public string updateSetupUri;

        public string updateSetupHash;

        public DateTime date;

        [XmlArrayItem("serial")]
        public string[] Whitelist;

        [XmlArrayItem("serial")]
        public string[] Blacklist;

        /// <summary>
        /// Base64 of the RSA (SHA1) signature of <see cref="GetSignedContent"/>.
        /// </summary>
        public string signature;

        [XmlIgnore]
        public Version UpdateVersion
        {
            get { return new UpdateVersionProviderApp(updateVersionString).GetAppVersion(); }
        }

        [XmlIgnore]
        public PackageVersion PspVersion
        {
            get { return new UpdateVersionProviderPsp(updateVersionString ?? string.Empty).GetPackageVersion(); }
        }

        [XmlIgnore]
        public PackageVersion DiagPackageVersion
        {
            get { return new UpdateVersionProviderDiagPackage(updateVersionString ?? string.Empty).GetPackageVersion(); }
        }

        [XmlIgnore]
        public DateTime Date
        {
            get { return date; }
        }

        /// <summary>
        /// Checks the signature against the publisher's public key (RSA key in .NET XML form).
        /// Throws FormatException when the signature is no base64, and a cryptographic or XML
        /// exception when the key can't be read.
        /// </summary>
        public bool Verify(string publicRSAKey)
        {
            byte[] signatureBytes = Convert.FromBase64String(signature ?? string.Empty);
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.PersistKeyInCsp = false;
                rsa.FromXmlString(publicRSAKey);
                return rsa.VerifyData(Encoding.UTF8.GetBytes(GetSignedContent()), new SHA1CryptoServiceProvider(), signatureBytes);
            }
        }

        /// <summary>
        /// The text the publisher signs: the version string, setup address and hash, the date
        /// (round-trip format, UTC) and the lists, each sorted, after whether each is present.
        /// </summary>
        public string GetSignedContent()
        {
            var sb = new StringBuilder();
            sb.Append(updateVersionString);
            sb.Append(updateSetupUri);
            sb.Append(updateSetupHash);
            sb.Append(date.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture));
            sb.Append(Whitelist != null);
            sb.Append(Blacklist != null);
            AppendSorted(sb, Whitelist);
            AppendSorted(sb, Blacklist);
            return sb.ToString();
        }

        private static void AppendSorted(StringBuilder sb, string[] items)
        {
            if (items == null)
            {
                return;
            }
            var sorted = new List<string>(items);
            sorted.Sort(StringComparer.Ordinal);
            foreach (var item in sorted)
            {
                sb.Append(item);
            }
        }
    }
}
