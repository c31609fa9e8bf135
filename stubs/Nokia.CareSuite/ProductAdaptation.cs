// Stand-in for the phone maker's CareSuite product adaptation: one adapter per phone mode (Chi test mode,
// Murzim normal "NCSD", UEFI and label mode) over the selected connection. No phone is attached here, so no
// adapter is ever ready and asking one for its connection fails.
using System;
using Nokia.CareSuite.Connectivity;
using Nokia.CareSuite.DataPackages;
using Nokia.Chi.Connectivity;
using Nokia.Murzim;

namespace Nokia.CareSuite.ProductAdaptation
{
    /// <summary>State of a mode adapter.</summary>
    public class AdaptationState
    {
        public AdaptationState(bool isReady)
        {
            this.IsReady = isReady;
        }

        public bool IsReady { get; private set; }
    }

    public class MurzimNcsdStateChangedEventArgs : EventArgs
    {
        public AdaptationState NewState { get; set; }
    }

    public class MurzimUefiStateChangedEventArgs : EventArgs
    {
        public AdaptationState NewState { get; set; }
    }

    public class MurzimLabelStateChangedEventArgs : EventArgs
    {
        public AdaptationState NewState { get; set; }
    }

    public interface IChiTest
    {
        bool IsReady { get; }

        void UpdateState();

        IChiConnection GetConnection();
    }

    public interface IMurzimNcsd
    {
        event EventHandler<MurzimNcsdStateChangedEventArgs> StateChanged;

        bool IsReady { get; }

        void UpdateState();

        IMurzimConnection GetConnection();
    }

    public interface IMurzimUefi
    {
        event EventHandler<MurzimUefiStateChangedEventArgs> StateChanged;

        bool IsReady { get; }

        void UpdateState();

        IMurzimConnection GetConnection();
    }

    public interface IMurzimLabel
    {
        event EventHandler<MurzimLabelStateChangedEventArgs> StateChanged;

        bool IsReady { get; }

        void UpdateState();

        IMurzimConnection GetConnection();
    }

    /// <summary>Follows the selected connection for one phone mode.</summary>
    public abstract class ModeConnection : IDisposable
    {
        protected ModeConnection(ISelectedConnection selectedConnection)
        {
            this.SelectedConnection = selectedConnection;
        }

        public ISelectedConnection SelectedConnection { get; private set; }

        public void Initialize()
        {
        }

        public void Dispose()
        {
        }
    }

    public class ChiTestConnection : ModeConnection
    {
        public ChiTestConnection(ISelectedConnection selectedConnection) : base(selectedConnection)
        {
        }
    }

    public class MurzimNcsdConnection : ModeConnection
    {
        public MurzimNcsdConnection(ISelectedConnection selectedConnection) : base(selectedConnection)
        {
        }
    }

    public class MurzimUefiConnection : ModeConnection
    {
        public MurzimUefiConnection(ISelectedConnection selectedConnection) : base(selectedConnection)
        {
        }
    }

    public class MurzimLabelConnection : ModeConnection
    {
        public MurzimLabelConnection(ISelectedConnection selectedConnection) : base(selectedConnection)
        {
        }
    }

    /// <summary>
    /// Adapter of one phone mode. It is ready when the selected phone has an open channel in that mode;
    /// this stand-in opens no channel to a phone, so it never is.
    /// </summary>
    public abstract class ModeAdapter : IDisposable
    {
        protected ModeAdapter(ModeConnection connection, IDataPackage dataPackage)
        {
            this.Connection = connection;
            this.DataPackage = dataPackage;
        }

        public ModeConnection Connection { get; private set; }

        public IDataPackage DataPackage { get; private set; }

        public bool IsReady { get; private set; }

        public void Initialize()
        {
            this.UpdateState();
        }

        public void UpdateState()
        {
            this.IsReady = false;
        }

        public void Dispose()
        {
        }

        protected Exception NoChannel()
        {
            var selected = this.Connection.SelectedConnection.Connection;
            return new InvalidOperationException(selected == null ? "No device is selected." : "No channel to " + selected.ConnectionId + " in this mode.");
        }
    }

    public class ChiTest : ModeAdapter, IChiTest
    {
        public ChiTest(ChiTestConnection connection, IDataPackage dataPackage) : base(connection, dataPackage)
        {
        }

        public IChiConnection GetConnection()
        {
            throw this.NoChannel();
        }
    }

    public class MurzimNcsd : ModeAdapter, IMurzimNcsd
    {
        public MurzimNcsd(MurzimNcsdConnection connection, IDataPackage dataPackage) : base(connection, dataPackage)
        {
        }

        public event EventHandler<MurzimNcsdStateChangedEventArgs> StateChanged;

        public IMurzimConnection GetConnection()
        {
            throw this.NoChannel();
        }
    }

    public class MurzimUefi : ModeAdapter, IMurzimUefi
    {
        public MurzimUefi(MurzimUefiConnection connection, IDataPackage dataPackage) : base(connection, dataPackage)
        {
        }

        public event EventHandler<MurzimUefiStateChangedEventArgs> StateChanged;

        public IMurzimConnection GetConnection()
        {
            throw this.NoChannel();
        }
    }

    public class MurzimLabel : ModeAdapter, IMurzimLabel
    {
        public MurzimLabel(MurzimLabelConnection connection, IDataPackage dataPackage) : base(connection, dataPackage)
        {
        }

        public event EventHandler<MurzimLabelStateChangedEventArgs> StateChanged;

        public IMurzimConnection GetConnection()
        {
            throw this.NoChannel();
        }
    }
}
