using System.Runtime.CompilerServices;

namespace Zalvetor.Interop;

public static class VolumeHelper
{
    private static log4net.ILog log = log4net.LogManager.GetLogger("VolumeHelper");
}
