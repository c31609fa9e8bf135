// Stand-in for Aladdin.HASP, the vendor's .NET API of the HASP licence dongle. There is no dongle
// here and none can be emulated: every query, login and memory access answers HaspNotFound, so the
// product takes its no-dongle path (no dongle IDs, no dongle licence).
namespace Aladdin.HASP
{
    public enum HaspStatus
    {
        StatusOk,
        OperationFailed,
        HaspNotFound,
        NoDriver
    }

    public enum HaspFileId
    {
        ReadWrite
    }

    public class HaspFeature
    {
        public HaspFeature(int feature)
        {
        }
    }

    public class Hasp
    {
        public Hasp(HaspFeature feature)
        {
        }

        public static HaspStatus GetInfo(string scope, string format, string vendorCode, ref string info)
        {
            info = null;
            return HaspStatus.HaspNotFound;
        }

        public HaspStatus Login(string vendorCode)
        {
            return HaspStatus.HaspNotFound;
        }

        public HaspStatus Login(string vendorCode, string scope)
        {
            return HaspStatus.HaspNotFound;
        }

        public bool IsLoggedIn()
        {
            return false;
        }

        public HaspStatus Logout()
        {
            return HaspStatus.HaspNotFound;
        }

        public HaspFile GetFile(HaspFileId fileId)
        {
            return new HaspFile(this);
        }
    }

    public class HaspFile
    {
        private readonly Hasp _hasp;

        internal HaspFile(Hasp hasp)
        {
            _hasp = hasp;
        }

        public int FilePos { get; set; }

        public bool IsLoggedIn()
        {
            return _hasp.IsLoggedIn();
        }

        public HaspStatus Read(byte[] buffer, int offset, int length)
        {
            return HaspStatus.HaspNotFound;
        }

        public HaspStatus Write(byte[] buffer, int offset, int length)
        {
            return HaspStatus.HaspNotFound;
        }
    }
}
