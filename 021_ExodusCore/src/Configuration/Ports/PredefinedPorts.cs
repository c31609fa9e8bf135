/*
 * Supplies the USB source and target port lists from the default settings, using the _7 variants
 * for hardware revision 7 and above; Save persists all default settings.
 */
using System.Collections.Specialized;
using Exodus.Core.Properties;

namespace Exodus.Core.Configuration.Ports
{
    public class PredefinedPorts : IPortsConfigurationRepository
    {
        private readonly int _hwRevision;

        public PredefinedPorts(int hwRevision)
        {
            _hwRevision = hwRevision;
        }

        public StringCollection SourcePorts
        {
            // For example, revision 6 reads UsbSourcePorts, while revision 7 or 8 reads
            // UsbSourcePorts_7.
            get { return _hwRevision >= 7 ? Settings.Default.UsbSourcePorts_7 : Settings.Default.UsbSourcePorts;  }
        }

        public StringCollection TargetPorts
        {
            get { return _hwRevision >= 7 ? Settings.Default.UsbTargetPorts_7 : Settings.Default.UsbTargetPorts; }
        }

        public void Save()
        {
            Settings.Default.Save();
        }
    }
}
