/*
 * The update server's answer to a check: the release and the packages it offers.
 */
using Zalvetor.Updater.Common.Packages;

namespace Zalvetor.Updater.Libary.Models
{
    public interface IUpdateResponse
    {
        string Version { get; }

        DownloadablePackage[] Packages { get; }
    }
}
