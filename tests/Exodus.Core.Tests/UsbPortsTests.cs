using System.Collections.Generic;
using System.IO;
using System.Linq;
using Exodus.Core.Configuration.Ports;
using Exodus.Types;
using Xunit;

namespace Exodus.Core.Tests
{
    public class UsbPortsTests
    {
        [Fact]
        public void ThePortSetupWalk_AsksForUsb1ThenUsb2OfEachSide_AndKeepsSourcePortsOffTheTarget()
        {
            // The walk of ConfigureUsbPortsDialog: it starts at USB1_SOURCE and increments the
            // stage until FINISH, asking each stage for its USB version and taken ports.
            var sourcePort = new UsbPortId();
            var versions = new List<UsbVersion>();
            var taken = new List<bool>();
            var stage = Stage.USB1_SOURCE;
            for (int step = 0; stage != Stage.FINISH && step < 10; step++, stage++)
            {
                versions.Add(stage.ToUsbVersion());
                taken.Add(stage.SideIsTaken(sourcePort, sourcePort, null));
            }

            Assert.Equal(new List<UsbVersion> { UsbVersion.One, UsbVersion.Two, UsbVersion.One, UsbVersion.Two }, versions);
            Assert.Equal(new[] { false, false, true, true }, taken);
        }

        [Fact]
        public void TheSavedPortAssignment_IsReadBackForEachSide()
        {
            string path = Path.Combine(Path.GetTempPath(), "ports.config");
            File.WriteAllText(path, "<PortsConfig><SourcePorts><string>S1</string></SourcePorts>"
                + "<TargetPorts><string>T1</string><string>T2</string></TargetPorts></PortsConfig>");
            try
            {
                var ports = new UserDefinedPorts(new PredefinedPorts(7), path);

                Assert.Equal(new[] { "S1" }, ports.SourcePorts.Cast<string>());
                Assert.Equal(new[] { "T1", "T2" }, ports.TargetPorts.Cast<string>());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
