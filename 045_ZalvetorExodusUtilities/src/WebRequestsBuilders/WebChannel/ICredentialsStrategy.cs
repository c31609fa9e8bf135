using System.ServiceModel;

namespace Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebChannel
{
    /// <summary>
    /// Sets the credentials a channel factory sends, before its channels are made.
    /// </summary>
    public interface ICredentialsStrategy
    {
        ChannelFactory<T> ApplyCredentials<T>(ChannelFactory<T> channelFactory);
    }
}
