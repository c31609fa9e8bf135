using System;
using Exodus.Connector;
using Exodus.Types;

namespace Exodus.Core.NewFlowModel
{
    /// <summary>
    /// The "Device Tools" entry of the families list (family id 0): it stands for the tools that
    /// the engine runs on a phone rather than for a phone family of the product database.
    /// </summary>
    public class PhoneFamilyDeviceTools : PhoneFamilyBase
    {
        private const string DeviceToolsName = "DeviceTools";

        /// <summary>True when the engine offers tools at all.</summary>
        public static bool IsDeviceToolsSupported()
        {
            return TransferManager.GetTools(null);
        }

        public override int FamilyID { get { return IPhoneFamilyExtension.DEVICE_TOOLS_FAMILY_ID; } }
        public override Guid FGuid { get { return Guid.Empty; } }
        public override string Name { get { return DeviceToolsName; } }
        public override string ShortName { get { return DeviceToolsName; } }
        public override string[] Nicknames { get { return new string[0]; } }
        public override string TableName { get { return DeviceToolsName; } }
        public override ShowIn ShowIn { get { return ShowIn.Source; } }
        public override bool EraseSupported { get { return false; } }
        public override bool UploadAppSupported { get { return false; } }
        public override bool MemoryDumpSupported { get { return false; } }
        public override bool FileDumpSupported { get { return false; } }
        public override bool ExtractPasswordsSupported { get { return false; } }

        public override string ToString()
        {
            return Name;
        }
    }
}
