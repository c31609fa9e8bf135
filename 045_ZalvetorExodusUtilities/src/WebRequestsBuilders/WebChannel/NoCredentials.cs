using System.ServiceModel;

namespace Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebChannel
{
    /// <summary>
    /// Leaves the channel factory as it is: no credentials are sent.
    /// </summary>
    public class NoCredentials : ICredentialsStrategy
    {
        public ChannelFactory<T> ApplyCredentials<T>(ChannelFactory<T> channelFactory)
        {
            return channelFactory;
        }
    }
}
