// Strongly typed access to Strings.resx (the texts that name links and memory types).
namespace Exodus.Types
{
    using System.Globalization;
    using System.Resources;

    internal class Strings
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Exodus.Types.Strings", typeof(Strings).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string LinkInfo_NewTip
        {
            get { return ResourceManager.GetString("LinkInfo_NewTip", resourceCulture); }
        }

        internal static string LinkInfo_SerialCable
        {
            get { return ResourceManager.GetString("LinkInfo_SerialCable", resourceCulture); }
        }

        internal static string LinkInfo_UsbCable
        {
            get { return ResourceManager.GetString("LinkInfo_UsbCable", resourceCulture); }
        }

        internal static string LinkInfo_SerialCable_Unknown
        {
            get { return ResourceManager.GetString("LinkInfo_SerialCable_Unknown", resourceCulture); }
        }

        internal static string LinkInfo_UsbCable_Unknown
        {
            get { return ResourceManager.GetString("LinkInfo_UsbCable_Unknown", resourceCulture); }
        }

        internal static string LinkInfo_SerialNewCableOrTip
        {
            get { return ResourceManager.GetString("LinkInfo_SerialNewCableOrTip", resourceCulture); }
        }

        internal static string LinkInfo_UsbNewCableOrTip
        {
            get { return ResourceManager.GetString("LinkInfo_UsbNewCableOrTip", resourceCulture); }
        }

        internal static string LinkInfo_SimReader
        {
            get { return ResourceManager.GetString("LinkInfo_SimReader", resourceCulture); }
        }

        internal static string MemoryTypes_ToStringFormat
        {
            get { return ResourceManager.GetString("MemoryTypes_ToStringFormat", resourceCulture); }
        }
            internal static string Space_Bytes
        {
            get { return ResourceManager.GetString("Space_Bytes", resourceCulture); }
        }

        internal static string Space_KB
        {
            get { return ResourceManager.GetString("Space_KB", resourceCulture); }
        }

        internal static string Space_MB
        {
            get { return ResourceManager.GetString("Space_MB", resourceCulture); }
        }

        internal static string Space_GB
        {
            get { return ResourceManager.GetString("Space_GB", resourceCulture); }
        }

        internal static string Space_TB
        {
            get { return ResourceManager.GetString("Space_TB", resourceCulture); }
        }
    }
}
