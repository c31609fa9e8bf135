using System.ServiceModel;

namespace Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebChannel
{
    /// <summary>
    /// Sends a user name and password with every request of the factory's channels.
    /// </summary>
    public class WithCredentials : ICredentialsStrategy
    {
        private readonly string _userName;
        private readonly string _password;

        public WithCredentials(string userName, string password)
        {
            _userName = userName;
            _password = password;
        }

        public ChannelFactory<T> ApplyCredentials<T>(ChannelFactory<T> channelFactory)
        {
            channelFactory.Credentials.UserName.UserName = _userName;
            channelFactory.Credentials.UserName.Password = _password;
            channelFactory.Credentials.Windows.ClientCredential = new System.Net.NetworkCredential(_userName, _password);
            return channelFactory;
        }
    }
}
