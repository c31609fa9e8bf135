/*
 * Supplies the source and target port lists from an XML file when it can, and falls back to the
 * PredefinedPorts defaults otherwise. The constructor tries to parse the file once. If parsing
 * fails, both lists are taken from the defaults at once. If it succeeds, each list is read lazily
 * from the parsed element the first time its property is read. A side whose element is missing
 * from the file also falls back to that side's defaults, and Save writes both current lists back
 * over the same path as a fresh document.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Zalvetor.Exodus.Activation;
using Exodus.Types;

namespace Exodus.Core.Configuration.Ports
{
    public class UserDefinedPorts : IPortsConfigurationRepository
    {
        private readonly PredefinedPorts _defaults;
        private readonly string _pathPortsConfig;

        /// <summary>
        /// Parsed root of the ports file. It stays null when the file is missing or fails to load,
        /// and in that case the constructor has already filled both lists.
        /// </summary>
        private readonly XElement _portsConfigElm;
        /// <summary>
        /// Both lists start null when the file loaded and are filled on the first read of their
        /// property; otherwise the constructor fills them from the defaults.
        /// </summary>
        private StringCollection _sourcePorts;
        private StringCollection _targetPorts;
        readonly log4net.ILog _log = log4net.LogManager.GetLogger("UserDefinedPorts");

        public UserDefinedPorts(PredefinedPorts defaults, string pathPortsConfig)
        {
            _defaults = defaults;
            _pathPortsConfig = pathPortsConfig;

            // When no element was parsed, both backing fields are set here, so the getters skip
            // the file lookup and never read the null element.
            if (!TryLoadPortsConfig(pathPortsConfig, out _portsConfigElm))
            {
                _sourcePorts = defaults.SourcePorts;
                _targetPorts = defaults.TargetPorts;
            }
        }

        public StringCollection SourcePorts
        {
            get {
                if (null == _sourcePorts)
                {
                    _sourcePorts = LoadSidePortsOrDefault(Side.Source, _defaults.SourcePorts);
                }
                return _sourcePorts;
            }
            set { _sourcePorts = value; }
        }

        public StringCollection TargetPorts
        {
            get
            {
                if (null == _targetPorts)
                {
                    _targetPorts = LoadSidePortsOrDefault(Side.Target, _defaults.TargetPorts);
                }
                return _targetPorts;
            }
            set { _targetPorts = value; }
        }     

        /// <summary>
        /// Reads one side from the parsed element and returns sideDefaults when that side's element
        /// is absent.
        /// </summary>
        StringCollection LoadSidePortsOrDefault(Side side, StringCollection sideDefaults)
        {
            StringCollection sidePorts;
            if (!TryLoadSidePorts(_portsConfigElm, side, out sidePorts))
            {
                sidePorts = sideDefaults;
            }
            return sidePorts;
        }

        public bool TryLoadSidePorts(XElement portsConfigElm, Side side, out StringCollection sidePorts)
        {
            // The out list is created before any check, so on failure the caller gets an empty
            // collection rather than null; LoadSidePortsOrDefault then replaces it with the
            // defaults.
            sidePorts = new StringCollection();
            // The element name is the side's FirstName() followed by "Ports". Save builds names
            // the same way, so a saved file reads back.
            string sideNodeName = string.Format("{0}Ports", side.FirstName());
            XElement sideElm = portsConfigElm.Element(sideNodeName);
            if (null == sideElm)
            {
                _log.WarnFormat("element {0} not found in ports.config.", sideNodeName);
                return false;
            }

            // Each child element named "string" contributes its text in document order, and other
            // children are ignored. An empty side element yields an empty list that still counts
            // as loaded.
            string[] splitPorts = sideElm.Elements("string").Select(port => port.Value).ToArray();
            sidePorts.AddRange(splitPorts);
            return true;
        }

        public bool TryLoadPortsConfig(string pathPortsConfig, out XElement portsConfig)
        {
            portsConfig = null;

            // A missing file is an expected case and is not logged, unlike a parse failure below.
            if (!File.Exists(pathPortsConfig))
            {
                return false;
            }

            try
            {
                portsConfig = XElement.Load(pathPortsConfig);
                return true;
            }
            catch (Exception ex)
            {
                _log.Error("TryLoadPortsConfig failed.", ex);
                return false;
            }
        }

        /// <summary>
        /// Reading through the properties rather than the fields means a list not yet loaded is
        /// fetched or defaulted before writing. The whole file is replaced with a PortsConfig root
        /// holding one element per side. Errors are logged and rethrown so the caller learns the
        /// save failed.
        /// </summary>
        public void Save()
        {
            try
            {
                XElement doc = new XElement("PortsConfig");
                XElement sourcePortsElm = new XElement(string.Format("{0}Ports", Side.Source.FirstName()));
                XElement targetPortsElm = new XElement(string.Format("{0}Ports", Side.Target.FirstName()));

                foreach (var Sport in SourcePorts)
                {
                    sourcePortsElm.Add(new XElement("string", Sport));
                }
                foreach (var Tport in TargetPorts)
                {
                    targetPortsElm.Add(new XElement("string", Tport));
                }
                doc.Add(sourcePortsElm);
                doc.Add(targetPortsElm);
                doc.Save(_pathPortsConfig);
            }
            catch (Exception ex)
            {
                _log.Error("Failed to save ports config", ex);
                throw;
            }
        }
    }
}
