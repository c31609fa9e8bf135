/*
 * Reads a customer definition XML file into a name plus, for each of two features (URS and the
 * software updater), a mode, a URI and proxy settings. Load checks the root element, then reads
 * Name first, because both automatically generated URIs are built from it, and only then reads the
 * URS and updater sections. Each section must hold exactly one mode child (Disabled, URI or
 * AutoGenURI) plus an optional Proxy child. Any rule that is broken raises DemofyException.
 */
namespace DemofyExodus {

    using System;
    using System.Linq;
    using System.Xml.Linq;
    using System.Xml.XPath;

    public class Customer {

        #region Public Members

        public string Name {
            get;
            set;
        }

        public Mode UrsMode {
            get;
            set;
        }
        public string UrsUri {
            get;
            set;
        }
        public Proxy UrsProxy {
            get; private set; 
        }

        public Mode SoftwareUpdaterMode {
            get;
            set;
        }

        public string SoftwareUpdaterUri {
            get;
            set;
        }

        public Proxy SoftwareUpdaterProxy {
            get; private set;
        }

        #endregion Public Members

        #region Public Methods

        public void Load(string filename) {
            var file = XElement.Load(filename);
            if (file.Name != "Customer") {
                throw new DemofyException("Invalid file");
            }
            LoadName(file);
            LoadUrs(file);
            LoadSoftwareUpdater(file);
        }

        private void LoadSoftwareUpdater(XElement file) {
            var swUpdaterElm = GetElement(file, "SoftwareUpdater");
            if (swUpdaterElm == null) {
                throw new DemofyException("SoftwareUpdater element is missing");
            }

            // Expected child count is one mode element, plus one if a Proxy child is present: URI
            // with Proxy gives two and passes, while a second mode element makes three and throws.
            int count = 1;
            var elmProxy = swUpdaterElm.Element("Proxy");
            // The Proxy is built before the count check, so a malformed Proxy element raises its
            // own error first; a missing one yields disabled, empty defaults.
            SoftwareUpdaterProxy = new Proxy(elmProxy, Proxy.FeatureType.SoftwareUpdater);
            if (elmProxy != null) {
                count++;
            }
            var children = swUpdaterElm.Elements().ToList();
            if (children.Count != count) {
                throw new DemofyException("SoftwareUpdater element must have only one child and optional proxy element");
            }
            // Only one non-Proxy child survives the count check, so at most one of these three
            // lookups can match; a child with any other name falls through to the final throw.
            var disableElm = swUpdaterElm.XPathSelectElement("./Disabled");
            if (disableElm != null) {
                SoftwareUpdaterMode = Mode.Disabled;
                SoftwareUpdaterUri = null;
                return;
            }

            var uriElm = swUpdaterElm.XPathSelectElement("./URI");
            if (uriElm != null) {
                var uriAttrib = uriElm.Attribute("value");
                if (uriAttrib == null) {
                    throw new DemofyException("URI Element has no value");
                }
                var uri = uriAttrib.Value;
                if (string.IsNullOrEmpty(uri)) {
                    throw new DemofyException("URI value is empty");
                }

                if (!Uri.IsWellFormedUriString(uri, UriKind.RelativeOrAbsolute)) {
                    throw new DemofyException("URI value is not valid uri");
                }

                SoftwareUpdaterMode = Mode.EnableGivenPath;
                SoftwareUpdaterUri = uri;
                return;
            }

            uriElm = swUpdaterElm.XPathSelectElement("./AutoGenURI");
            if (uriElm != null) {
                SoftwareUpdaterMode = Mode.EnableAutoGenPath;
                // Uses a fixed host prefix and the customer name twice, keeping its case: for Name
                // "Acme" the path ends in "Acme/update.Acme".
                SoftwareUpdaterUri = "http://updates.vendor.example/Exodus/" + Name + "/update." + Name;
                return;
            }
            throw new DemofyException("URS element is empty");
        }

        private void LoadUrs(XElement file) {
            var ursElement = GetElement(file, "URS");
            if (ursElement == null) {
                throw new DemofyException("URS element missing");
            }

            int count = 1;
            var elmProxy = ursElement.Element("Proxy");
            UrsProxy = new Proxy(elmProxy, Proxy.FeatureType.Urs);
            if (elmProxy != null) {
                count++;
            }
            var children = ursElement.Elements().ToList();
            if (children.Count != count) {
                throw new DemofyException("URS element must have only one child  and optional proxy element");
            }
            var disableElm = ursElement.XPathSelectElement("./Disabled");
            if (disableElm != null) {
                UrsMode = Mode.Disabled;
                UrsUri = null;
                return;
            }

            var uriElm = ursElement.XPathSelectElement("./URI");
            if (uriElm != null) {
                var uriAttrib = uriElm.Attribute("value");
                if (uriAttrib == null) {
                    throw new DemofyException("URI Element has no value");
                }
                var uri = uriAttrib.Value;
                if (string.IsNullOrEmpty(uri)) {
                    throw new DemofyException("URI value is empty");
                }

                if (!Uri.IsWellFormedUriString(uri, UriKind.RelativeOrAbsolute)) {
                    throw new DemofyException("URI value is not valid uri");
                }

                UrsMode = Mode.EnableGivenPath;
                UrsUri = uri;
                return;
            }
            uriElm = ursElement.XPathSelectElement("./AutoGenURI");
            if (uriElm != null) {
                UrsMode = Mode.EnableAutoGenPath;
                // Unlike the updater path, the name is lower-cased here, so "Acme" becomes "acme"
                // after the fixed prefix.
                UrsUri = "https://reports.vendor.example/" + Name.ToLower();
                return;
            }
            throw new DemofyException("URS element is empty");
        }

        private void LoadName(XElement file) {
            var nameElement = GetElement(file, "Name");
            if (nameElement == null) {
                throw new DemofyException("Name element missing");
            }
            var nameValue = nameElement.Value;
            if (string.IsNullOrEmpty(nameValue)) {
                throw new DemofyException("Customer name is empty");
            }
            Name = nameValue;
        }

        /// <summary>
        /// Returns the first direct child with the given name, or null when there is none; each
        /// caller turns null into its own DemofyException.
        /// </summary>
        private static XElement GetElement(XElement file, string elementName) {
            var element = file.XPathSelectElement("./" + elementName);
            if (element != null) {
                return element;
            }
            return null;
        }

        #endregion Public Methods

        #region Public Types

        /// <summary>
        /// Disabled leaves the URI null, EnableGivenPath takes it from the URI element's value
        /// attribute, and EnableAutoGenPath builds it from Name.
        /// </summary>
        public enum Mode {

            Disabled, EnableGivenPath, EnableAutoGenPath
        }

        #endregion Public Types
    }
}
