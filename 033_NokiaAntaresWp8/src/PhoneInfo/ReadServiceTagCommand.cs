/*
 * Reads a service tag from the device over the injected connection, sending the challenge bytes
 * given at construction. The NCSD wrapper is created and initialized before the read, and it is
 * released in a finally block even if the read throws.
 */
using Nokia.Antares.Command;
using Nokia.CareSuite.ProductAdaptation;

namespace Nokia.Antares.Wp8.PhoneInfo
{
    [Wp8Contract]
    public sealed class ReadServiceTagCommand : Command<byte[]>
    {
        [Dependency]
        internal IMurzimNcsd CastorMurzimNcsd;
        /// <summary>
        /// Challenge bytes passed to ReadServiceTag as stored. The constructor keeps the caller's
        /// array reference and does not check it for null.
        /// </summary>
        private readonly byte[] challengeData;

        public ReadServiceTagCommand(byte[] challengeData)
        {
            this.challengeData = challengeData;
        }

        protected override byte[] ExecuteCore()
        {
            Murzim.Ncsd.IMurzimNcsd ncsd = null;
            try
            {
                ncsd = Murzim.Ncsd.MurzimNcsd.CreateInstance(CastorMurzimNcsd.GetConnection());
                ncsd.Initialize();
                return ncsd.ReadServiceTag(challengeData);
            }
            finally
            {
                if (ncsd != null)
                {
                    ncsd.Release();
                }
            }
        }
    }
}
