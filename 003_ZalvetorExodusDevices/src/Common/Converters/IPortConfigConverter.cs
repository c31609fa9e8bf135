/*
 * Declares conversion of source and target ports into arrays of a config type that the caller
 * picks and that derives from PortConfigBase.
 */
using Zalvetor.Exodus.Devices.Common.Models;

namespace Zalvetor.Exodus.Devices.Common.Converters
{
    internal interface IPortConfigConverter
    {
        TConfigPort[] ConvertSourcePorts<TConfigPort>() where TConfigPort : PortConfigBase;
        TConfigPort[] ConvertTargetPorts<TConfigPort>() where TConfigPort : PortConfigBase;
    }
}
