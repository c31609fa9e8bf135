using Nokia.Connectivity.Messaging;

namespace Nokia.Chi.Connectivity
{
    /// <summary>
    /// A connection to a handset, identified by its connection id.
    /// </summary>
    public interface IChiConnection
    {
        string GetConnectionId();
    }

    /// <summary>
    /// A connection opened through the FUSE connectivity layer, which creates the raw messaging of the connection.
    /// </summary>
    public interface IChiFuseConnection : IChiConnection
    {
        IBaseMessaging CreateMessaging();
    }
}
