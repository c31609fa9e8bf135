/*
 * Runs an action only after the user accepts a license agreement. Outside UFED mode on EXODUS
 * hardware, the action runs at once. Otherwise an RTF file is read and shown in a YesNoDialog
 * whose Yes button is labelled Decline and whose No button is labelled Accept, so a No result
 * means acceptance. If the file is missing or unreadable, a plain text message is shown with the
 * Accept button hidden, so the action cannot run.
 */
using System;
using System.IO;
using System.Reflection;
using Exodus.Core;
using Exodus.Types;
using log4net;

namespace Exodus.UMETouch.Helpers
{
  public class LicenseAgreementHelper
  {
    private static readonly ILog _log = LogManager.GetLogger(typeof(LicenseAgreementHelper));

    private static readonly string _licensePath = "Resources";
    private static readonly string _licenseFile = "UFEDLicenseAgreement.rtf";

    public static void OpenUFEDLicenseAgreement(Action action)
    {
      // If AppType is in UFED mode and is still in a kiosk
      // Then we have to display the license agreement screen
      if (UMETouch.Properties.Settings.Default.ApplicationType != ApplicationType.UFED ||
        HardwareDescriptor.HardwareType != HardwareType.EXODUS)
      {
        action();
        return;
      }
      string currentPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

      // The path resolves to the entry assembly's folder followed by
      // Resources\UFEDLicenseAgreement.rtf.
      var licenseFile = Path.Combine(currentPath, Path.Combine(_licensePath, _licenseFile));

      string textMessage = null;
      string rtfMessage = null;

      if (File.Exists(licenseFile))
      {
        try
        {
          rtfMessage = File.ReadAllText(licenseFile);
          _log.DebugFormat("The license agreement from file '{0}' loaded successfully.", licenseFile);
        }
        catch (Exception error)
        {
          // A read failure is logged only at debug level and replaced by the no-license-text
          // message.
          _log.DebugFormat("Error to load text of the license agreement from file '{0}'.{1}{2}{1}{3}",
            licenseFile, Environment.NewLine, error.Message, error.ToString());
          textMessage = Strings.UFEDLicenseAgreement_NoLicenseText;
        }
      }
      else
      {
        _log.DebugFormat("License file '{0}' not found.", licenseFile);
        textMessage = Strings.UFEDLicenseAgreement_NoLicenseFile;
      }

      var licenseDialog = new YesNoDialog
      {
        Caption = Strings.UFEDLicenseAgreement_Caption,
        ButtonYesText = Strings.UFEDLicenseAgreement_ButtonDecline,
        ButtonNoText = Strings.UFEDLicenseAgreement_ButtonAccept
      };
      if (rtfMessage != null)
      {
        licenseDialog.MessageRTF = rtfMessage;
      }
      else
      {
        licenseDialog.Message = textMessage;
        // With the Accept button hidden, the user can only decline, so the action never runs on
        // this path.
        licenseDialog.HideNoButton = true;
      }
      licenseDialog.Closed += (s, e) =>
      {
        // No is the Accept button, so only acceptance runs the action; declining or closing in any
        // other way does nothing.
        if (licenseDialog.DialogResult == System.Windows.Forms.DialogResult.No)
          action();
      };

      licenseDialog.ShowDialog(UMETouch.App.MainWindow.DialogContainer);
    }
  }
}
