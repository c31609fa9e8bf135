// Stand-in for the phone maker's FuseLib assembly, the client of its Windows USB connectivity service.
// No phone is attached here: the service lists no connections, announces none, and opening one fails.
using System;

namespace FuseLib
{
    /// <summary>Kind of a handset connection.</summary>
    public enum ConnectionIdEnum
    {
        UNKNOWN,
        ISI,
        JSON,
        NCSD,
        DIAG,
        FlashBootMgr,
        FlashUsbMs
    }

    /// <summary>One connection that the service lists.</summary>
    public class ConnectionInfo
    {
        public ConnectionIdEnum ConnectionType { get; set; }

        public string Identifier { get; set; }

        public int PortID { get; set; }

        public string PortString { get; set; }

        public string TypeDesignator { get; set; }
    }

    /// <summary>An opened connection: bytes out, bytes in.</summary>
    public abstract class DtlConnection
    {
        public abstract string Identifier { get; }

        public abstract void Write(byte[] data);

        public abstract byte[] Read(TimeSpan timeout);

        public abstract void Close();
    }

    /// <summary>The connectivity service: its connections and their changes.</summary>
    public class FuseConnectivity
    {
        /// <summary>Raised when a connection comes up or goes down.</summary>
        public event EventHandler ConnectionsChanged;

        public void Register()
        {
        }

        public void Unregister()
        {
        }

        public ConnectionInfo[] GetConnections()
        {
            return new ConnectionInfo[0];
        }

        public DtlConnection Open(string identifier)
        {
            throw new InvalidOperationException("No connection " + identifier + ": no phone is attached.");
        }
    }
}
