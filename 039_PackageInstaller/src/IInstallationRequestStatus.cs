/*
 * Carries a request's outcome: statuses of packaged items and install units by key, serializable
 * to XML.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace PackageInstaller
{
    public interface IInstallationRequestStatus
    {
        IDictionary<string, BasePackagedInstallableItemStatus> Items { get; }
        IDictionary<string, InstallUnitStatus> InstallUnitsStatuses { get; }
        XDocument Serialize();
    }
}
