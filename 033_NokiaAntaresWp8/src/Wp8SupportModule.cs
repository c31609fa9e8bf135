/*
 * Builds the Windows Phone 8 support module. The constructor creates and initializes the
 * connectivity service, one shared selected-connection holder, one shared data package and four
 * connection/adapter pairs, and registers each under a type that GetDependency later looks up. It
 * then forwards connectivity, selection and adapter state changes to the EventPipe as the event
 * classes defined below. Dispose detaches those handlers and disposes the adapters and
 * connections. VerifyContract accepts only Wp8ContractAttribute, the attribute every command and
 * query here carries.
 */
namespace Nokia.Antares.Wp8
{
    using System;

    using Nokia.Antares.Tracing;
    using Nokia.Antares.Wp8.Connectivity;
    using Nokia.Antares.Wp8.PhoneInfo;
    using Nokia.CareSuite.Connectivity;
    using Nokia.CareSuite.DataPackages;
    using Nokia.CareSuite.ProductAdaptation;

    public sealed class Wp8SupportModule : SupportModule, IDisposable
    {
        /// <summary>
        /// Kept so the handlers can publish without a dependency lookup.
        /// </summary>
        private readonly EventPipe antaresEvents;

        // CAstor dependency injected constructor!
        public Wp8SupportModule(EventPipe events, IFuseConnectivity fuseConnectivity, AntaresTraceManager antaresTraceManager)
        {
            this.antaresEvents = events;
            AddDependency(typeof(AntaresTraceManager), antaresTraceManager);
            AddDependency(typeof(EventPipe), this.antaresEvents);

            // Add Connectivity Dependencies.
            var wp8Connectivity = new Wp8Connectivity(fuseConnectivity, new DefaultWp8ConnectivityFilter());
            // Initialized before registration, so every consumer gets a ready service.
            wp8Connectivity.Initialize();
            AddDependency(typeof(Wp8Connectivity), wp8Connectivity);

            // A single holder is shared by all four connections below, so selecting a device
            // steers NCSD, CHI test, UEFI and label traffic together.
            var selectedConnection = new SelectedConnection();
            AddDependency(typeof(ISelectedConnection), selectedConnection);

            // One data package is passed to all four adapters.
            var dataPackage = new DataPackage();
            AddDependency(typeof(IDataPackage), dataPackage);

            // Each connection is initialized before its adapter is built on it, and both are
            // initialized before they are registered. The CHI test, UEFI and label pairs below
            // follow the same order.
            var ncsdConnection = new MurzimNcsdConnection(selectedConnection);
            ncsdConnection.Initialize();

            var murzimNcsd = new MurzimNcsd(ncsdConnection, dataPackage);
            murzimNcsd.Initialize();

            // The concrete connection types are registered as well, so Dispose can find and
            // dispose them.
            AddDependency(typeof(MurzimNcsdConnection), ncsdConnection);
            AddDependency(typeof(IMurzimNcsd), murzimNcsd);

            var chiTestConnection = new ChiTestConnection(selectedConnection);
            chiTestConnection.Initialize();
            
            var chiTest = new ChiTest(chiTestConnection, dataPackage);
            chiTest.Initialize();

            AddDependency(typeof(ChiTestConnection), chiTestConnection);
            AddDependency(typeof(IChiTest), chiTest);
            
            var uefiConnection = new MurzimUefiConnection(selectedConnection);
            uefiConnection.Initialize();

            var murzimUefi = new MurzimUefi(uefiConnection, dataPackage);
            murzimUefi.Initialize();

            AddDependency(typeof(MurzimUefiConnection), uefiConnection);
            AddDependency(typeof(IMurzimUefi), murzimUefi);

            var labelConnection = new MurzimLabelConnection(selectedConnection);
            labelConnection.Initialize();

            var murzimLabel = new MurzimLabel(labelConnection, dataPackage);
            murzimLabel.Initialize();

            AddDependency(typeof(MurzimLabelConnection), labelConnection);
            AddDependency(typeof(IMurzimLabel), murzimLabel);

            // Register event handlers.
            GetDependency<IMurzimNcsd>().StateChanged += this.HandleMurzimNcsdStateChanged;
            GetDependency<IMurzimLabel>().StateChanged += this.HandleMurzimLabelStateChanged;
            GetDependency<IMurzimUefi>().StateChanged += this.HandleMurzimUefiStateChanged;

            // Added, updated and removed notifications all go to one handler, which tells them
            // apart only by ProductIdentified.
            GetDependency<Wp8Connectivity>().ConnectionUpdated += this.HandleWp8ConnectivityConnectionUpdated;
            GetDependency<Wp8Connectivity>().ConnectionAdded += this.HandleWp8ConnectivityConnectionUpdated;
            GetDependency<Wp8Connectivity>().ConnectionRemoved += this.HandleWp8ConnectivityConnectionUpdated;
            GetDependency<ISelectedConnection>().ConnectionChanged += this.HandleSelectedConnectionChanged;
        }

        /// <summary>
        /// Returns true only for Wp8ContractAttribute, including subclasses of it.
        /// </summary>
        public override bool VerifyContract(ContractAttribute contractAttribute)
        {
            return contractAttribute is Wp8ContractAttribute;
        }

        /// <summary>
        /// Unsubscribes every handler added in the constructor, then disposes the adapters before
        /// their connections. The casts assume the registered instances are the concrete types
        /// created in the constructor.
        /// </summary>
        public void Dispose()
        {
            // Unregister event handlers, due to handling above in contructor.
            GetDependency<Wp8Connectivity>().ConnectionUpdated -= this.HandleWp8ConnectivityConnectionUpdated;
            GetDependency<Wp8Connectivity>().ConnectionAdded -= this.HandleWp8ConnectivityConnectionUpdated;
            GetDependency<Wp8Connectivity>().ConnectionRemoved -= this.HandleWp8ConnectivityConnectionUpdated;
            GetDependency<ISelectedConnection>().ConnectionChanged -= this.HandleSelectedConnectionChanged;

            GetDependency<IMurzimNcsd>().StateChanged -= this.HandleMurzimNcsdStateChanged;
            GetDependency<IMurzimLabel>().StateChanged -= this.HandleMurzimLabelStateChanged;
            GetDependency<IMurzimUefi>().StateChanged -= this.HandleMurzimUefiStateChanged;

            // Release fused watchers.
            ((MurzimLabel)GetDependency<IMurzimLabel>()).Dispose();
            ((MurzimNcsd)GetDependency<IMurzimNcsd>()).Dispose();
            ((MurzimUefi)GetDependency<IMurzimUefi>()).Dispose();
            ((ChiTest)GetDependency<IChiTest>()).Dispose();

            // No need to release / destroy ISelectedConnection or IDataPackage, since they are pure .NET objects.
            GetDependency<MurzimNcsdConnection>().Dispose();
            GetDependency<MurzimLabelConnection>().Dispose();
            GetDependency<MurzimUefiConnection>().Dispose();
            GetDependency<ChiTestConnection>().Dispose();
            // Connectivity is disposed last, after every object that was built alongside it.
            GetDependency<Wp8Connectivity>().Dispose();
        }

        /// <summary>
        /// Handles connection changes in two steps. First, if the changed connection is the
        /// selected one, matched by ConnectionId, it refreshes or clears the selection. Second, it
        /// publishes connected or disconnected for any connection, selected or not.
        /// </summary>
        private void HandleWp8ConnectivityConnectionUpdated(object sender, ConnectionEventArgs e)
        {
            var selectedConnection = GetDependency<ISelectedConnection>();
            // An unidentified connection clears the selection (null) instead of replacing it, so a
            // device that drops out is deselected.
            var connectionTmp = e.Connection.ProductIdentified ? e.Connection : null;

            if (selectedConnection.Connection != null
                && selectedConnection.Connection.ConnectionId == e.Connection.ConnectionId)
            {
                // Assigning the selection may throw when selection is blocked; only that exact
                // message is tolerated, and any other InvalidOperationException propagates.
                try
                {
                    selectedConnection.Connection = connectionTmp;
                }
                catch (InvalidOperationException ex)
                {
                    // just ignore. The blocked selected connection can't be changed at the moment
                    // and will be changed (if needed) later as the block is lifted
                    if (ex.Message != "Connection selection is blocked.")
                    {
                        throw;
                    }
                }
            }

            if (e.Connection.ProductIdentified)
            {
                this.antaresEvents.Publish(new DeviceConnectedEvent(e.Connection.ConnectionId));
            }
            else
            {
                this.antaresEvents.Publish(new DeviceDisconnectedEvent(e.Connection.ConnectionId));
            }
        }

        /// <summary>
        /// Assigning a non-null but unidentified connection is reported as a release, just like
        /// assigning null.
        /// </summary>
        private void HandleSelectedConnectionChanged(object sender, SelectedConnectionEventArgs e)
        {
            if (e.Connection != null && e.Connection.ProductIdentified)
            {
                this.antaresEvents.Publish(new DeviceSelectedEvent(e.Connection.ConnectionId));
            }
            else
            {
                this.antaresEvents.Publish(new SelectedConnectionReleasedEvent());
            }
        }

        /// <summary>
        /// Each adapter maps to a fixed mode label: NCSD to "Normal", label to "Test", UEFI to
        /// "Flash", with the new state's IsReady flag.
        /// </summary>
        private void HandleMurzimNcsdStateChanged(object sender, MurzimNcsdStateChangedEventArgs e)
        {
            this.antaresEvents.Publish(new StateChangedEvent("Normal", e.NewState.IsReady));
        }

        private void HandleMurzimLabelStateChanged(object sender, MurzimLabelStateChangedEventArgs e)
        {
            this.antaresEvents.Publish(new StateChangedEvent("Test", e.NewState.IsReady));
        }

        private void HandleMurzimUefiStateChanged(object sender, MurzimUefiStateChangedEventArgs e)
        {
            this.antaresEvents.Publish(new StateChangedEvent("Flash", e.NewState.IsReady));
        }
    }

    /// <summary>
    /// Event published on adapter state changes; it is immutable after construction.
    /// </summary>
    public class StateChangedEvent : IEvent
    {
        public StateChangedEvent(string mode, bool isReady)
        {
            Mode = mode;
            IsReady = isReady;
        }

        public string Mode { get; private set; }

        public bool IsReady { get; private set; }
    }

    /// <summary>
    /// Published when a connection reports an identified product.
    /// </summary>
    public class DeviceConnectedEvent : IEvent
    {
        public DeviceConnectedEvent(string connectionId)
        {
            ConnectionId = connectionId;
        }

        public string ConnectionId { get; private set; }
    }

    /// <summary>
    /// Published when a connection is not, or no longer, product-identified.
    /// </summary>
    public class DeviceDisconnectedEvent : IEvent
    {
        public DeviceDisconnectedEvent(string connectionId)
        {
            ConnectionId = connectionId;
        }

        public string ConnectionId { get; private set; }
    }

    /// <summary>
    /// Published when an identified connection becomes the selection.
    /// </summary>
    public class DeviceSelectedEvent : IEvent
    {
        public DeviceSelectedEvent(string connectionId)
        {
            ConnectionId = connectionId;
        }

        public string ConnectionId { get; private set; }
    }

    /// <summary>
    /// Published when the selection is cleared or set to an unidentified connection; it carries no
    /// ID.
    /// </summary>
    public class SelectedConnectionReleasedEvent : IEvent
    {
    }

    /// <summary>
    /// Marker that ties commands and queries to this module through VerifyContract.
    /// </summary>
    public class Wp8ContractAttribute : ContractAttribute
    {
    }
}
