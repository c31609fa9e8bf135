/*
 * The native list of a device's resources (I/O ranges, memory ranges, interrupts) that
 * SetupDeviceResourcesInfo queries, and the release of that list.
 */
using System;

namespace ConfigurationManager
{
    internal unsafe struct ResDumper
    {
        public std.resource_vector _resources;

        internal struct Resource
        {
            public Type type;
            public ulong start;
            public ulong end;

            internal enum Type
            {
                IO,
                MEM,
                IRQ,
            }
        }
    }

    public partial class SetupDeviceResourcesInfo
    {
        ~SetupDeviceResourcesInfo()
        {
            this.Dispose(false);
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            if (this.ResInfo != null)
            {
                NativeMethods.free(this.ResInfo->_resources._Myfirst);
                NativeMethods.free(this.ResInfo);
                this.ResInfo = null;
            }
        }
    }
}
