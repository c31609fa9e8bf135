/*
 * Describes a configured port by number, a required non-empty descriptor and an optional vidpid.
 * The converter leaves vidpid null when companionDeviceIdSubstr has only one token.
 */
using System;

namespace Zalvetor.Exodus.Devices.Common.Models
{
    internal class PortConfigPC : PortConfigBase
    {
        public PortConfigPC(uint number, string descriptor, string vidpid)
            : base(number)
        {
            if (string.IsNullOrEmpty(descriptor))
            {
                throw new ArgumentException("descriptor is either null or empty.");
            }

            this.Descriptor = descriptor;
            this.VidPid = vidpid;
        }

        public string Descriptor
        {
            get;
            private set;
        }

        public string VidPid
        {
            get;
            private set;
        }
    }
}
