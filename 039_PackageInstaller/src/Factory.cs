/*
 * Central construction point for the installer's public interfaces. It returns concrete classes so
 * that callers depend only on the interfaces. Two internal methods choose a class from the type
 * attribute of a package XML entry: signatures from "internal" or "external", and packaged items
 * from "installer" or "content". Any other value throws NotImplementedException. InstallHelper
 * serves both the client and the server helper interface.
 */
using System;
using System.IO;
using System.Xml.Linq;

using Validation;

namespace PackageInstaller
{
    public class Factory
    {
        public static IPackageFile CreatePackageFile(FileInfo file)
        {
            return new PackageFile(file);
        }

        public static IClientInstallHelper CreateClientInstallHelper()
        {
            return new InstallHelper();
        }

        public static IServerInstallHelper CreateServerInstallHelper()
        {
            return new InstallHelper();
        }

        public static IInstallationRequest CreateInstallationRequest()
        {
            return new InstallationRequest();
        }

        /// <summary>
        /// The string must be the XML produced by InstallationRequest.Serialize; it is parsed in
        /// the constructor.
        /// </summary>
        public static IInstallationRequest CreateInstallationRequest(string serialized)
        {
            return new InstallationRequest(serialized);
        }

        public static IInstallationRequestStatus CreateInstallationRequestStatus(System.Collections.Generic.IEnumerable<InstallUnit> installUnits)
        {
            return new InstallationRequestStatus(installUnits);
        }

        public static IInstallationRequestStatus CreateInstallationRequestStatus(string serialized)
        {
            return new InstallationRequestStatus(serialized);
        }

        internal static ISignature CreateSingature(XElement entry, IPackage parent)
        {
            ISignature signature = null;
            // The value is trimmed but compared case-sensitively; a missing type attribute makes
            // Attribute return null, so reading Value throws.
            string type = entry.Attribute("type").Value.Trim();
            switch (type)
            {
                case "internal":
                {
                    // The wrapper object is built only to read its Signature property and is not
                    // kept.
                    signature = new PackagedInternalSignature(entry, parent).Signature;
                    break;                   
                }
                case "external":
                {
                    signature = new PackagedSignature(entry, parent).Signature;
                    break;
                    
                }
                default:
                {
                    throw new NotImplementedException();                   
                }
            }
            return signature;
        }

        internal static IPackagedInstallableItem CreatePackagedItem(XElement entry, IPackage parent)
        {
            // Same type-attribute rule as the signature switch: trimmed, case-sensitive, and
            // required.
            string type = entry.Attribute("type").Value.Trim() ;
            switch (type)
            {
                case "installer":
                {
                    return new PackagedInstaller(entry, parent);                    
                }
                case "content":
                {
                    return new PackagedContent(entry, parent);                    
                }
                default:
                {
                    throw new System.NotImplementedException();
                }
            }
        }

        public static IInstaller CreateInstaller()
        {
            return new Installer();
        }
    }
} // end of namespace PackageInstaller
