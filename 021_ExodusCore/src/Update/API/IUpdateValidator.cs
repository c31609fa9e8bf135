using Exodus.Core.Update.Contracts;

namespace Exodus.Core.Update.API
{
    /// <summary>
    /// Validates an update manifest
    /// </summary>
    public interface IUpdateValidator
    {
        bool IsValid(UpdateManifest update);
    }
}
