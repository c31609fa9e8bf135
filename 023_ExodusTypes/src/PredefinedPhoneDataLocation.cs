/*
 * A local location whose Path is the given root itself, with no instance subfolder. Fixed naming
 * makes the inherited folder-name setter throw. Clearing keeps the root and overwrites files
 * before deleting them.
 */
using System;

namespace Exodus.Types
{
    public class PredefinedPhoneDataLocation : LocalPhoneDataLocation
    {
        public PredefinedPhoneDataLocation(String rootPath)
            : base(InstanceNamingType.Fixed, rootPath)
        {
        }

        public override string Path
        {
            get
            {
                return RootPath;
            }
        }

        public override string InstanceFolderName
        {
            get
            {
                return String.Empty;
            }
        }

        public override void ClearDataLocation()
        {
            ClearDataLocation(this.Path, true, true);
        }
    }
}
