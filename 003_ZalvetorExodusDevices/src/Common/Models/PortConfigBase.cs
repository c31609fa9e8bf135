/*
 * Holds the port number shared by both port config kinds; it is set once in the constructor and is
 * read-only afterwards.
 */
namespace Zalvetor.Exodus.Devices.Common.Models
{
    internal abstract class PortConfigBase
    {
        public PortConfigBase(uint number)
        {
            this.Number = number;
        }

        public uint Number
        {
            get;
            private set;
        }
    }
}
