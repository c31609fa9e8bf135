using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Configuration;
using Exodus.Connector;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Core.States;
using Exodus.UMETouch.Dialogs.Lightbox;
using Exodus.UMETouch.Helpers;
using log4net;
using Exodus.Core.Update.Contracts;

namespace Exodus.UMETouch.Controls
{
    public partial class SettingsAboutTabCtl : UserControl
    {
        #region Constructor
        
        /// <summary>
        /// Static, so it is shared by every instance of this tab and must be assigned before
        /// RuntimeInit runs.
        /// </summary>
        public static VersionDescriptor _INSTALLED_VERSION;

        public SettingsAboutTabCtl()
        {
            InitializeComponent();

            labelAboutProductTitle.Text = StringsHelper.Settings_About_ProductTitle;

            if (Exodus.UMETouch.Properties.Settings.Default.HideID)
            {
                labelAboutCopyright.Text = "2013";
            }
        }

        #endregion

        #region Data Members

        #endregion

        #region Overridden Functions

        #endregion

        #region Event Handlers

        #endregion

        #region Methods

        public void RuntimeInit(string serial, string id)
        {
            // fields who lifetime is same as the app and compiled at run time once and for all
            InitMachineSerial(serial);
            InitMachineID(id);
            
            // The grace label is filled only on non-low-res Analyzer hardware; otherwise it keeps
            // whatever state the designer resources gave it.
            if (LowresHelper.IsNotLowRes && HardwareDescriptor.HardwareType == Types.HardwareType.Analyzer)
            {
                InitGraceDaysLabel();
            }
            InitImageVersionLabel();

            Assembly assemblyAppCore = Assembly.GetEntryAssembly();
            // Trace.Assert only reports the failure and does not stop execution, so the next line
            // still runs when the version is missing.
            Trace.Assert(_INSTALLED_VERSION != null, "_INSTALLED_VERSION not initiallized");
            // The build time shown is the linker timestamp read from the entry assembly's file on
            // disk.
            textCurrentVersion.Text = FormatHelpers.FormatAboutVersion(_INSTALLED_VERSION, AssemblyHelpers.GetLinkerTimestamp(assemblyAppCore.Location), false);

            labelAboutRegionOperators.Text = string.Format(
                Strings.SettingsDialog_AboutRegionOperators,
                GenesisSettings.Region, GenesisSettings.DefaultSourceOperator, GenesisSettings.DefaultTargetOperator);

            labelAboutProductTitle.Text = StringsHelper.Settings_About_ProductTitle;
        }

        private void InitMachineID(string id)
        {
            // A null or empty id hides the label instead of showing a bare "ID: " prefix.
            if (string.IsNullOrEmpty(id))
            {
                labelMachineID.Visible = false;
                return;
            }
            labelMachineID.Visible = true;
            labelMachineID.Text = "ID: " + id;
        }

        private void InitMachineSerial(string serialNumber)
        {
            if (string.IsNullOrEmpty(serialNumber))
            {
                labelMachineSerial.Visible = false;
                return;
            }
            labelMachineSerial.Visible = true;
            labelMachineSerial.Text = string.Format(Strings.SettingsDialog_About_MachineSerial, serialNumber);
        }

        private void InitGraceDaysLabel()
        {
            try
            {
                // Reading GraceDaysLeft may throw GraceNotRelevantException, which hides the
                // label; any other exception propagates to RuntimeInit's caller.
                labelGraceDaysLeft.Text = string.Format(Strings.SettingsDialog_About_GraceDaysLeft, StateInitialize.GraceDaysLeft);
                labelGraceDaysLeft.Visible = true;
            }
            catch (StateInitialize.GraceNotRelevantException)
            {
                labelGraceDaysLeft.Visible = false;
            }
        }

        private void InitImageVersionLabel()
        {
            try
            {
                labelImageVersion.Text = String.Format(Strings.SettingsDialog_About_ImageVersion, StateInitialize.ImageVersion);
                // The label is shown only when an image version is known and the hardware is not
                // EX.
                labelImageVersion.Visible = !string.IsNullOrEmpty(StateInitialize.ImageVersion) && HardwareDescriptor.HardwareType != Exodus.Types.HardwareType.EX;
            }
            catch
            {
                ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
                log.Warn("File image.ver not found in system32 directory");
                labelImageVersion.Visible = false;
            }
        }

        /// <summary>
        /// Always returns true because this tab has nothing to validate or save.
        /// </summary>
        public bool OnExit()
        {
            // nothing special to do for about tab
            return true;
        }

        #endregion

        #region Helper Functions

        #endregion

        
    }
}
