/*
 * Describes an installation request: packaged items by key, install units, a settable target
 * folder, and XML serialization.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace PackageInstaller
{
    public interface IInstallationRequest
    {
        IDictionary<string, IPackagedInstallableItem> Items { get; }
        IEnumerable<InstallUnit> InstallUnits { get; }
        string TargetFolder { get; set; }

        XDocument Serialize();
    }
}
