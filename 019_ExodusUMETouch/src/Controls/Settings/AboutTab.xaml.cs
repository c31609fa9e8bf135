/*
 * Fills the About tab of the settings screen with version, package, region, serial, ID and image
 * details. The constructor sets only the product title; the rest waits for RuntimeInit.
 * RuntimeInit takes the serial and ID from its caller and reads everything else from static state,
 * so _INSTALLED_VERSION must be assigned before it runs. Each Init helper decides whether its
 * label is shown or collapsed.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Core.Properties;
using Exodus.Core.Update.Contracts;
using Exodus.Types;
using log4net;
using Exodus.Core.States;
using Exodus.Core.Update;
using AssemblyHelpers = Exodus.Core.Helpers.AssemblyHelpers;
using Exodus.Configuration;

namespace Exodus.UMETouch.Controls.Settings
{
    /// <summary>
    /// Interaction logic for AboutTab.xaml
    /// </summary>
    public partial class AboutTab : UserControl
    {
        /// <summary>
        /// Shared by all instances and assigned from outside this class. RuntimeInit asserts that
        /// it is set and then dereferences it for the version text and both package labels.
        /// </summary>
        public static VersionDescriptor _INSTALLED_VERSION = null;
        
        public AboutTab()
        {
            InitializeComponent();
            labelAboutProductTitle.Text = Exodus.UMETouch.Helpers.StringsHelper.Settings_About_ProductTitle;            
        }
        
        public void RuntimeInit(string serial, string id)
        {
            // A null or empty serial or ID hides its label instead of showing an empty value.
            InitMachineSerial(serial);
            InitMachineID(id);
            if (HardwareDescriptor.HardwareType == HardwareType.UME)
            {
                InitGraceDaysLabel();
            }
            InitImageVersionLabel();
            InitRestrictionLabel();

            Assembly assembly = Assembly.GetEntryAssembly();

            // Trace.Assert reports a missing version where TRACE is defined, after which execution
            // continues. The calls below need a non-null value.
            Trace.Assert(_INSTALLED_VERSION != null, "_INSTALLED_VERSION not initialized");

            // The displayed version combines the installed version with the linker timestamp read
            // from the entry assembly's file.
            this.textCurrentVersion.Text = FormatHelpers.FormatAboutVersion(_INSTALLED_VERSION,
                Exodus.Core.Helpers.AssemblyHelpers.GetLinkerTimestamp(assembly.Location), true);

            this.PSPVersionLabel.Text = _INSTALLED_VERSION.GetPackageVersion<PspVersion>().GetFriendlyName();
            this.UtilitiesPackageVersionLabel.Text = _INSTALLED_VERSION.GetPackageVersion<DiagPackageVersion>().GetFriendlyName();
            
            // Region and version name are inserted into format strings taken from Strings.
            this.labelAboutRegion.Text = string.Format(Strings.RegionText, GenesisSettings.Region);
            this.labelAboutVersionName.Text = string.Format(Strings.VersionNameText, GenesisSettings.DefaultSourceOperator);

            this.labelAboutProductTitle.Text = Exodus.UMETouch.Helpers.StringsHelper.Settings_About_ProductTitle;            
        }

        private void InitMachineID(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                this.labelMachineID.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.labelMachineID.Visibility = Visibility.Visible;
                // An id of 1234 shows as "ID: 1234". The prefix is fixed text, unlike the serial
                // label, which uses a format from Strings.
                this.labelMachineID.Text = "ID: " + id;
            }
        }

        private void InitMachineSerial(string serialNumber)
        {
            if (string.IsNullOrEmpty(serialNumber))
            {
                this.labelMachineSerial.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.labelMachineSerial.Visibility = Visibility.Visible;
                this.labelMachineSerial.Text = string.Format(Strings.SettingsDialog_About_MachineSerial, serialNumber);
            }
        }

        private void InitGraceDaysLabel()
        { 

        }

        private void InitImageVersionLabel()
        {
            try
            {
                // Any exception while reading StateInitialize.ImageVersion or formatting it is
                // caught below, and the label is hidden.
                this.labelImageVersion.Text = string.Format(Strings.SettingsDialog_About_ImageVersion, StateInitialize.ImageVersion);
                // Dedalus hardware never shows the image version, even when one is available.
                if (!string.IsNullOrEmpty(StateInitialize.ImageVersion) && HardwareDescriptor.HardwareType != HardwareType.Dedalus)
                {
                    this.labelImageVersion.Visibility = Visibility.Visible;
                }
                else
                {
                    this.labelImageVersion.Visibility = Visibility.Collapsed;
                }
            }             
            catch
            {
                // The class has no logger field, so a logger is fetched only on this failure path.
                log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
                Log.Warn("File image.ver not found in system32 directory");
                this.labelImageVersion.Visibility = Visibility.Collapsed;
            }
            
        }

        private void InitRestrictionLabel()
        {
            // The restriction panel appears only on Touch hardware with DisplayImageDetails set.
            // In that case exactly one of the restricted and unrestricted labels is visible.
            if (HardwareDescriptor.HardwareType == HardwareType.Touch && Exodus.Core.Properties.Settings.Default.DisplayImageDetails)
            {
                this.UnitRestrictionPanel.Visibility = Visibility.Visible;

                if (Exodus.Core.Helpers.UserManager.IsRestrictedImage())
                {
                    this.labelRestricted.Visibility = Visibility.Visible;
                    this.labelUnRestricted.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.labelRestricted.Visibility = Visibility.Collapsed;
                    this.labelUnRestricted.Visibility = Visibility.Visible;
                }
            }
            else
            {
                this.UnitRestrictionPanel.Visibility = Visibility.Collapsed;
            }
        }   

        /// <summary>
        /// Always returns true, so this tab never blocks leaving it.
        /// </summary>
        public bool OnExit()
        {
            return true;
        }
    }
}
