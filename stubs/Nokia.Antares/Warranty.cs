// Stand-in for the phone maker's Antares warranty actions. The warranty service is the maker's remote server,
// which is not here: the challenge is made locally, and a warranty request always fails.
using System;
using System.Security.Cryptography;

namespace Nokia.Antares.Warranty
{
    /// <summary>Marks an action that talks to the warranty service.</summary>
    public sealed class WarrantyContractAttribute : ContractAttribute
    {
    }
}

namespace Nokia.Antares.Warranty.WarrantyCheck
{
    /// <summary>Makes a random challenge for the device to sign (Base64).</summary>
    public sealed class GenerateTiaChallengeCommand : Command.Command<string>
    {
        protected override string ExecuteCore()
        {
            var challenge = new byte[16];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(challenge);
            }

            return Convert.ToBase64String(challenge);
        }
    }

    /// <summary>Sends a warranty request; the warranty service cannot be reached here.</summary>
    public sealed class WarrantyCheckRequestCommand : Command.Command<string>
    {
        private readonly string request;

        public WarrantyCheckRequestCommand(string request)
        {
            this.request = request;
        }

        protected override string ExecuteCore()
        {
            throw new InvalidOperationException("The warranty service cannot be reached.");
        }
    }
}
