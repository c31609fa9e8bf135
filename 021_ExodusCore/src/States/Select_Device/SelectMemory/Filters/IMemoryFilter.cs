using Exodus.Types;

namespace Exodus.Core.States.Select_Device.SelectMemory.Filters
{
    /// <summary>
    /// Interface for memory filtering
    /// </summary>
    public interface IMemoryFilter
    {
        /// <summary>
        /// Filter the <param name="supportedMemory"></param> and sends filterd result
        /// </summary>
        /// <param name="supportedMemory">mask with supported memory types</param>
        /// <returns>mask of filtered memory</returns>
        CopyMemoryMask Filter(CopyMemoryMask supportedMemory);
    }
}
