/*
 * A flushing location on a removable drive. Its root may be given at construction or later through
 * the write-only RemovableDriveRootPath. Reading RootPath, and therefore Path, throws while no
 * root is set, so the root must be assigned before use.
 */
using System;
using log4net;

namespace Exodus.Types
{
    public class RemovablePhoneDataLocation : FlushingPhoneDataLocation
    {
        private String _rootPath;

        public RemovablePhoneDataLocation(InstanceNamingType instanceNaming, String rootPath)
            : base(instanceNaming)
        {
            _rootPath = rootPath;
        }

        public RemovablePhoneDataLocation(InstanceNamingType instanceNaming)
            : base(instanceNaming)
        {

        }

        public override string RootPath
        {
            get
            {
                if (String.IsNullOrEmpty(_rootPath))
                {
                    throw new Exception("Root path not set. Please, set RemovableDriveRootPath property");
                }

                return _rootPath;
            }
        }

        /// <summary>
        /// Write-only, and the only way to supply the root after using the one-argument
        /// constructor.
        /// </summary>
        public String RemovableDriveRootPath
        {
            set
            {
                _rootPath = value;
            }
        }

        public override int GetIntID()
        {
            return (int)PhoneDataLocationType.Removable;
        }
    }
}
