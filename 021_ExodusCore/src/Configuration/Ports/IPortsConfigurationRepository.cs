using System.Collections.Specialized;

namespace Exodus.Core.Configuration.Ports
{
    /// <summary>
    /// Acts as a repository for serial and USB ports info
    /// </summary>
    public interface IPortsConfigurationRepository
    {
        /// <summary>
        /// Serial ports loaded from a configuration file
        /// </summary>
        StringCollection SourcePorts { get; }

        /// <summary>
        /// USB ports loaded from a configuration file
        /// </summary>
        StringCollection TargetPorts { get; }

        /// <summary>
        /// Saves the updated serial and USB ports info
        /// </summary>
        void Save();
    }
}
