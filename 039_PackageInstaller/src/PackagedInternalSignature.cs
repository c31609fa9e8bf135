/*
 * Reads a signature element's data text and format type and builds the signature as soon as it is
 * constructed, exposing it through Signature.
 */
using System;
using Validation;
using System.Xml.Linq;

namespace PackageInstaller
{
    class PackagedInternalSignature
    {
        ISignature mSignature;
        string mAlgoType;

        internal PackagedInternalSignature(XElement element, IPackage parent)
        {
            // <signature>
            //  <data>encoded data</data>
            //  <format type="RSA"/>
            //</signature>

            string signStr = "";
            signStr = element.Element("data").Value.Trim();
            XElement formatElm = element.Element("format");
            mAlgoType = formatElm.Attribute("type").Value.Trim();

            // Built eagerly, so a missing data or format element or type attribute throws from the
            // constructor.
            mSignature = Validation.Factory.CreateSignature(signStr, mAlgoType);
        }

        internal ISignature Signature
        {
            get { return mSignature; }
        }
    }
}
