// Stand-in for the phone maker's Nokia.RD.MessageAPI assembly: the ISI resource id of the "SosTest" test server.
namespace Nokia.RD.MessageAPI.SosTest
{
    public static class SosTestResource
    {
        /// <summary>ISI resource id of the test server (value of this stand-in).</summary>
        public const byte ResourceId = 0x50;
    }
}
