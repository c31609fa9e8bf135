using System;
using System.Collections.Generic;
using System.Threading;
using Nokia.Antares.Containers;
using Nokia.Antares.Tracing;
using Nokia.Antares.Wp8.Connectivity;
using Nokia.Antares.Wp8.ModeChange;
using Nokia.Antares.Wp8.PhoneInfo;
using Nokia.CareSuite.Connectivity;
using Xunit;

namespace Nokia.Antares.Wp8.Tests
{
    /// <summary>
    /// The host's part: it builds the plug-in's module and runs its actions through the framework's container,
    /// here against the stand-ins with no phone attached.
    /// </summary>
    public class Wp8SupportModuleTests
    {
        [Fact]
        public void Host_RunsCommandQueryAndActivity_WithNoPhone()
        {
            var events = new EventPipe();
            var published = new List<IEvent>();
            events.Published += published.Add;
            using (var module = new Wp8SupportModule(events, new FuseConnectivity(), new AntaresTraceManager()))
            {
                var container = new ActionContainer(module);

                var connections = new GetAllConnectionsCommand();
                container.Execute(connections, CancellationToken.None);
                Assert.Empty(connections.Result);

                var imei = new ReadImeiQuery();
                var noPhone = Assert.Throws<InvalidOperationException>(() => container.Execute(imei, CancellationToken.None));
                Assert.Equal("No device is selected.", noPhone.Message);

                var ex = Assert.Throws<InvalidOperationException>(() => container.Execute(new SwitchToTestModeActivity(), CancellationToken.None));
                Assert.Equal("Cannot change the mode.", ex.Message);
                Assert.IsType<SelectedConnectionReleasedEvent>(Assert.Single(published));
            }
        }
    }
}
