/*
 * Holds one feature's proxy settings, read from an optional Proxy element of the customer file and
 * written into the application's .config file. The constructor starts from disabled, empty
 * defaults and, when an element is given, requires UserName, Password and URI children that have
 * value attributes. SaveToConfigFile writes the four values into settings whose names are prefixed
 * by the feature type, and Clear resets them to the defaults before a save.
 */
namespace DemofyExodus {
    using System;
    using System.IO;
    using System.Xml.Linq;
    using System.Xml.XPath;

    public class Proxy {

        #region Constructor

        public Proxy(FeatureType proxyType)
            : this(null, proxyType) {
        }

        public Proxy(XElement elmProxy, FeatureType proxyType) {
            UseProxy = false;
            ProxyFeatureType = proxyType;
            UserName = string.Empty;
            Password = string.Empty;
            ProxyUri = string.Empty;
            // No Proxy element means UseProxy false and empty strings, and these are what get
            // saved.
            if (elmProxy == null) {
                return;
            }
            UseProxy = GetProxyEnabledValue(elmProxy);
            UserName = GetStringValue(elmProxy, "UserName");
            Password = GetStringValue(elmProxy, "Password");

            var strUriValue = GetStringValue(elmProxy, "URI");
            ProxyUri = GetProxyUriValue(strUriValue);
        }

        /// <summary>
        /// A missing enabled attribute means the proxy is on, since the element is present. A value
        /// that bool.TryParse accepts, such as "false" or "True", is used as is, and anything else
        /// turns the proxy off.
        /// </summary>
        private bool GetProxyEnabledValue(XElement elmProxy) {
            var valueAttr = elmProxy.Attribute("enabled");
            if (valueAttr == null) {
                return true;
            }
            bool proxyResult;
            if (bool.TryParse(valueAttr.Value, out proxyResult)) {
                return proxyResult;
            }
            return false;
        }

        /// <summary>
        /// An empty URI is allowed and stored as empty; a non-empty one must be a well-formed
        /// relative or absolute URI, or DemofyException is thrown.
        /// </summary>
        private string GetProxyUriValue(string strUriValue) {
            if (string.IsNullOrEmpty(strUriValue)) {
                return string.Empty;
            }
            if (Uri.IsWellFormedUriString(strUriValue, UriKind.RelativeOrAbsolute)) {
                return strUriValue;
            }
            throw new DemofyException("Invalid proxy Uri: " + strUriValue);
        }

        private string GetStringValue(XElement elmProxy, string elmName) {
            var elm = elmProxy.Element(elmName);
            if (elm == null) {
                throw new DemofyException(string.Format("Invalid proxy settings element '{0}' is missing", elmName));
            }
            var valueAttr = elm.Attribute("value");
            if (valueAttr == null) {
                throw new DemofyException(string.Format("value attribute not found for element {0}", elmName));
            }
            return valueAttr.Value;
        }

        public enum FeatureType {

            SoftwareUpdater, Urs
        }

        #endregion Constructor

        #region Public Members

        public bool UseProxy {
            get; set;
        }

        public string UserName {
            get; private set;
        }

        public string Password {
            get; private set;
        }

        public string ProxyUri {
            get; private set;
        }

        public FeatureType ProxyFeatureType {
            get; set;
        }

        #endregion Public Members

        #region Public Methods

        /// <summary>
        /// The file is loaded once and all four settings are updated in memory. It is saved only if
        /// every setting was found, so a missing setting leaves the file unchanged.
        /// </summary>
        public void SaveToConfigFile(string pathConfigFile) {
            if (!File.Exists(pathConfigFile)) {
                throw new DemofyException("File doesn't exist: " + pathConfigFile);
            }

            var configFile = XElement.Load(pathConfigFile);
            // bool.ToString writes "True" or "False".
            UpdateSettingValue(configFile, "UseProxy", UseProxy.ToString());
            UpdateSettingValue(configFile, "UserName", UserName);
            UpdateSettingValue(configFile, "Password", Password);
            UpdateSettingValue(configFile, "Uri", ProxyUri);

            configFile.Save(pathConfigFile);
        }

        private void UpdateSettingValue(XElement elmConfigurationFile, string settingName, string newStringValue) {
            // The enum name of the feature type becomes a prefix: for Urs and "Uri", the setting
            // looked up is "UrsProxy_Uri".
            settingName = string.Format("{0}Proxy_{1}", ProxyFeatureType, settingName);
            var configXPath = "//setting[@name='" + settingName + "']";
            var uriSettingElm = elmConfigurationFile.XPathSelectElement(configXPath);
            if (uriSettingElm == null) {
                throw new DemofyException("setting not found: " + settingName);
            }
            var elmValue = uriSettingElm.Element("value");
            if (elmValue == null) {
                throw new DemofyException(string.Format("setting {0} value element is missing ", settingName));
            }
            elmValue.Value = newStringValue;
        }

        public void Clear() {
            UseProxy = false;
            UserName = string.Empty;
            Password = string.Empty;
            ProxyUri = string.Empty;
        }

        #endregion Public Methods
    }
}
