/*
 * Gathers the read-only version and device details for the settings page. SoftwareVersion pairs
 * the static _INSTALLED_VERSION with the entry assembly's linker timestamp and is rebuilt on every
 * access. The other properties pass values through from StateInitialize, GenesisSettings and
 * DeviceIdProvider.
 */
using System.Reflection;
using System.Windows;
using Exodus.Configuration;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Core.States;
using Exodus.Core.Update.Contracts;
using Exodus.Types;
using Exodus.UMETouch.Helpers;
using Exodus.UMETouch.Properties;

using ExodusSettings2 = Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Settings2.Model
{
    public class TabVersionSettingsModel : ExodusSettings2.SettingsValue
    {
        /// <summary>
        /// Must be assigned before SoftwareVersion is read, since the VersionAndDate constructor
        /// dereferences it.
        /// </summary>
        public static VersionDescriptor _INSTALLED_VERSION;

        public VersionAndDate SoftwareVersion 
        {
            get
            {
                Assembly assembly = Assembly.GetEntryAssembly();
                var dateString = AssemblyHelpers.GetLinkerTimestamp(assembly.Location);

                return new VersionAndDate(_INSTALLED_VERSION, dateString);
            }
        }

        public string ImageVersion { get { return StateInitialize.ImageVersion; } }
        public string Region { get { return GenesisSettings.Region; } }
        public string Operator { get { return GenesisSettings.DefaultSourceOperator; } }
        public string SerialNumber
        {
            get
            {
                return DeviceIdProvider.Instance.AsString;
            }
        }

        public string ID
        {
            get { return DeviceIdProvider.Instance.AsUnitHash; }
        }

        /// <summary>
        /// The ID label is shown on all hardware except PC.
        /// </summary>
        public bool ShowIdLabel
        {
            get { return !HardwareDescriptor.IsPc; }
        }

        /// <summary>
        /// The copy button is offered only on UmeGx hardware.
        /// </summary>
        public bool ShowCopySerialButton
        {
            get { return HardwareDescriptor.HardwareType == HardwareType.UmeGx;}
        }

        public void CopySerialButtonClicked()
        {
        }

        private void CopyToClipboard(string serial)
        {
        }
    }
}
