/*
 * Passes each call straight to one channel created once by the static constructor, so every
 * instance shares that same channel.
 */
namespace Zalvetor.ICSMS
{
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    
    
    public class CSMSClient : ICSMS
    {
        
        private static ChannelFactory<ICSMS> mHttpFactory;

        private static ICSMS mProxy;

        static CSMSClient()
        {
            // Plain SOAP over HTTP to port 3452 on this machine, so the service must expose this
            // contract at that address.
            mHttpFactory = new ChannelFactory<ICSMS>(new BasicHttpBinding(), new EndpointAddress("http://localhost:3452/CSMS"));
            mProxy = mHttpFactory.CreateChannel();
        }

        public void InstallPackages()
        {
            mProxy.InstallPackages();
        }

        public void LogTest(string message)
        {
            mProxy.LogTest(message);
        }

        public void RunExodus()
        {
            mProxy.RunExodus();
        }
    }
}
