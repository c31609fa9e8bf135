/*
 * The port indicator of PC units with a Zalvetor hub: the hub lights its ports' LEDs by itself, so
 * nothing is drawn; the statuses are kept for the pages that read them back.
 */
using System.Collections.Generic;
using Exodus.Core.PortIndication;

namespace Exodus.UMETouch.Controls
{
    public class HubPortIndicator : BasePortIndicator
    {
        public override IEnumerable<IndicatedPort> InternalSetPortIndicationStatus(PortIndicationStatus portIndicationStatus, bool swapSourceTarget, params IndicatedPort[] indicatedPorts)
        {
            return indicatedPorts;
        }
    }
}
