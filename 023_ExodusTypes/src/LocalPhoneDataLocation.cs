/*
 * A clearable location on a fixed local folder. RootPath is whatever string the constructor
 * received, without any check, and the ID reports Local. Clearing uses the base
 * overwrite-then-delete behavior.
 */
using System;

namespace Exodus.Types
{
    public class LocalPhoneDataLocation : ClearablePhoneDataLocation
    {
        readonly String _rootPath;

        public LocalPhoneDataLocation(InstanceNamingType instanceNaming, String rootPath)
            : base(instanceNaming)
        {
            _rootPath = rootPath;
        }

        public override string RootPath
        {
            get { return _rootPath; }
        }

        public override int GetIntID()
        {
            return (int)PhoneDataLocationType.Local;
        }
    }
}
