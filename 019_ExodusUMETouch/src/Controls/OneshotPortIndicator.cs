/*
 * A port indicator whose indication override does no work and returns null instead of a sequence,
 * so callers receive no ports.
 */
using Exodus.Core.PortIndication;
using System.Collections.Generic;

namespace Exodus.UMETouch.Controls
{
    public class OneshotPortIndicator : BasePortIndicator
    {
        public OneshotPortIndicator() { }

        public override IEnumerable<IndicatedPort> InternalSetPortIndicationStatus(PortIndicationStatus portIndicationStatus, bool swapSourceTarget, params IndicatedPort[] indicatedPorts)
        {
            return null;
        }
    }
}
