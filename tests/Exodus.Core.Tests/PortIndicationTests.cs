using System.Collections.Generic;
using System.Linq;
using Exodus.Core.PortIndication;
using Xunit;

namespace Exodus.Core.Tests
{
    public class PortIndicationTests
    {
        /// <summary>An indicator as the UI's are: it shows the ports it is given while enabled.</summary>
        private class ShowingIndicator : BasePortIndicator
        {
            public bool IsEnabled = true;
            public readonly List<IndicatedPort> Shown = new List<IndicatedPort>();

            public override bool Enabled
            {
                get { return IsEnabled; }
            }

            public override IEnumerable<IndicatedPort> InternalSetPortIndicationStatus(PortIndicationStatus portIndicationStatus, bool swapSourceTarget, params IndicatedPort[] indicatedPorts)
            {
                Shown.AddRange(indicatedPorts);
                return indicatedPorts.Distinct();
            }
        }

        [Fact]
        public void EachShownPortKeepsItsLastStatus_AndADisabledIndicatorShowsNothing()
        {
            var indicator = new ShowingIndicator();

            indicator.SetPortIndicationStatus(PortIndicationStatus.Waiting, false, IndicatedPort.Left, IndicatedPort.Right);
            indicator.SetPortIndicationStatus(PortIndicationStatus.Detected, false, IndicatedPort.Right);

            Assert.Equal(PortIndicationStatus.Waiting, indicator.GetPortIndicationStatus(false, IndicatedPort.Left));
            Assert.Equal(PortIndicationStatus.Detected, indicator.GetPortIndicationStatus(false, IndicatedPort.Right));
            Assert.Equal(PortIndicationStatus.None, indicator.GetPortIndicationStatus(false, IndicatedPort.Sim));

            indicator.IsEnabled = false;
            indicator.SetPortIndicationStatus(PortIndicationStatus.Off, false, IndicatedPort.Left);
            Assert.Equal(3, indicator.Shown.Count);
            Assert.Equal(PortIndicationStatus.Waiting, indicator.GetPortIndicationStatus(false, IndicatedPort.Left));
        }
    }
}
