using MobileDevice;

namespace Services
{
    public class ServiceException : System.Exception
    {
        public ServiceException(string maessage)
            : base(maessage)
        {
            
        }

        public ServiceException(string maessage, MobileDeviceException e)
            : base(
                string.Format("{0} ({1})", maessage,
                    e != null ? e.Message : string.Empty) +
                (e != null && e.ErrorCode != -1 ? ("[error code: " + e.ErrorCode + "]") : string.Empty))
        {
            
        }
    }
}
