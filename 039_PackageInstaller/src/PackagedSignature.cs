/*
 * Signature stored as a packaged item: the constructor only reads the algorithm type from the
 * format element, and the signature itself is read from the extracted file the first time
 * Signature is requested, then cached.
 */
using System;
using System.Xml.Linq;
using Validation;
using System.IO;
using log4net;

namespace PackageInstaller
{
    class PackagedSignature : BasePackagedItem
    {
        private static ILog _log = LogManager.GetLogger(typeof(BasePackagedItem));

        ISignature mSignature;
        string mAlgoType;

        internal PackagedSignature(XElement element, IPackage parent)
            : base(element, parent)
        {
            // <signature>
            //  <data>encoded data</data>
            //  <format type="RSA"/>
            //</signature>

            XElement formatElm = element.Element("format");
            mAlgoType = formatElm.Attribute("type").Value.Trim();
            // Left null until the getter's first successful read.
            mSignature = null;
        }

        internal ISignature Signature
        {
            get
            {
                _log.Info("Signature.get: starting...");
                // The cache is filled only on success; after a failure mSignature stays null, so
                // the next access tries extraction and parsing again.
                if (mSignature == null)
                {
                    try
                    {
                        FileInfo signFile = Extract();
                        _log.Info("Signature.get: after signFile = this.Extract()");
                        using (StreamReader fileReader = signFile.OpenText())
                        {
                            _log.Info("Signature.get: after signFile.OpenText()");
                            string signStr = fileReader.ReadToEnd();
                            _log.Info("Signature.get: after fileReader.ReadToEnd()");
                            mSignature = Validation.Factory.CreateSignature(signStr, mAlgoType);
                        }
                    }
                    catch (Exception e)
                    {
                        _log.InfoFormat("Signature.get: signFile = this.Extract() or signFile.OpenText() or \nReadToEnd() or CreateSignature failed with exc {0}", e.ToString());
                        // Errors are logged, then rethrown to the caller of the getter.
                        throw e;
                    }
                }
                _log.Info("Signature.get: succeed.");
                return mSignature;
            }
        }
    }
}
