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

        /// <summary>
        /// With swapSourceTarget set (the ports are swapped), a source port stands for its target
        /// port and the other way round; any other port is returned as it is.
        /// </summary>
        protected static IndicatedPort SwapIndicatedPort(bool swapSourceTarget, IndicatedPort port)
        {
            if (!swapSourceTarget)
            {
                return port;
            }
            switch (port)
            {
                case IndicatedPort.UsbSource: return IndicatedPort.UsbTarget;
                case IndicatedPort.UsbTarget: return IndicatedPort.UsbSource;
                case IndicatedPort.SerialSource: return IndicatedPort.SerialTarget;
                case IndicatedPort.SerialTarget: return IndicatedPort.SerialSource;
                case IndicatedPort.AutodetectSource: return IndicatedPort.AutodetectTarget;
                case IndicatedPort.AutodetectTarget: return IndicatedPort.AutodetectSource;
                case IndicatedPort.ImaginaryEncryptedSource: return IndicatedPort.ImaginaryEncryptedTarget;
                case IndicatedPort.ImaginaryEncryptedTarget: return IndicatedPort.ImaginaryEncryptedSource;
                default: return port;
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
