namespace Exodus.Core.PortIndication
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Shows the user which port to use. A subclass does the showing in
    /// InternalSetPortIndicationStatus and returns the ports it indicated; this class remembers the
    /// status of each of them.
    /// </summary>
    public abstract class BasePortIndicator
    {
        private readonly Dictionary<IndicatedPort, PortIndicationStatus> _statuses = new Dictionary<IndicatedPort, PortIndicationStatus>();
        private readonly object _syncRoot = new object();

        public virtual bool Enabled
        {
            get { return true; }
        }

        public abstract IEnumerable<IndicatedPort> InternalSetPortIndicationStatus(PortIndicationStatus portIndicationStatus, bool swapSourceTarget, params IndicatedPort[] indicatedPorts);

        public void SetPortIndicationStatus(PortIndicationStatus portIndicationStatus, bool swapSourceTarget, params IndicatedPort[] indicatedPorts)
        {
            if (!Enabled)
            {
                return;
            }
            lock (_syncRoot)
            {
                IEnumerable<IndicatedPort> shown = InternalSetPortIndicationStatus(portIndicationStatus, swapSourceTarget, indicatedPorts);
                foreach (IndicatedPort port in (shown ?? Enumerable.Empty<IndicatedPort>()).ToList())
                {
                    _statuses[port] = portIndicationStatus;
                }
            }
        }

        /// <summary>The status last set on the port; None when none was.</summary>
        public PortIndicationStatus GetPortIndicationStatus(bool swapSourceTarget, IndicatedPort indicatedPort)
        {
            PortIndicationStatus status;
            lock (_syncRoot)
            {
                return _statuses.TryGetValue(indicatedPort, out status) ? status : PortIndicationStatus.None;
            }
        }
    }
}
