/*
 * Pairs the installed version with the build date and formats them through a localized template by
 * replacing the $VersionDesc$ and $BuiltOn$ tokens. A template missing a token simply leaves that
 * part out, and BuildDate uses the current culture's default format.
 */
using System;
using Exodus.Core.Update.Contracts;

namespace Exodus.UMETouch.Settings2.Model
{
    public class VersionAndDate
    {
        public VersionAndDate(VersionDescriptor installedVersion, DateTime buildDate)
        {
            BuildDate = buildDate;
            InstalledVersion = installedVersion;
        }
        public DateTime BuildDate { get; private set; }
        public VersionDescriptor InstalledVersion { get; private set; }
        public override string ToString()
        {
            return Strings.VersionDescriptor_InstalledVersionFormat
                .Replace("$VersionDesc$", InstalledVersion.ToString())
                .Replace("$BuiltOn$", BuildDate.ToString());
        }
    }
}
