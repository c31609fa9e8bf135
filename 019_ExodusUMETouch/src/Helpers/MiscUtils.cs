/*
 * Lets the user choose the folder where phone data is saved. The browser is first set to the
 * current location, and after the user picks a folder it is checked with CheckFolder and stored as
 * a new LocalPhoneDataLocation. Cancelling returns false without a message. Any exception,
 * including one from the check, is logged and shown in an error box and gives false, and in every
 * false case the transfer setup keeps its previous location.
 */
using System;
using System.Windows.Forms;
using Exodus.Core;
using Exodus.Types;
using log4net;

namespace Exodus.UMETouch.Helpers
{
  public class MiscUtils
  {
    /// <summary>
    /// The private constructor prevents instances; the class is used only through its static
    /// member.
    /// </summary>
    private MiscUtils()
    {
    }

    /// <summary>
    /// Try to show the folder-browsing dialog and validate the selected folder.
    /// If all is ok update the <paramref name="transferSetup"/> object.
    /// </summary>
    /// <param name="folderBrowserDialog">The folder-browsing dialog object.</param>
    /// <param name="transferSetup">The transfer-setup.</param>
    /// <param name="log">The log object.</param>
    /// <param name="parent">The parent for the error message.</param>
    /// <returns>True iff everything was ok.</returns>
    public static bool GetAndVerifyDataLocationFolder(FolderBrowserDialog folderBrowserDialog,
                                                      TransferSetup transferSetup, ILog log, Control parent)
    {
      try
      {
        // Without a current location, the browser keeps whatever SelectedPath it already had.
        if (transferSetup.PhoneDataLocation != null)
        {
          folderBrowserDialog.SelectedPath = transferSetup.PhoneDataLocation.Path;
        }

        // Show the folder-browsing dialog.
        DialogResult diagRes = folderBrowserDialog.ShowDialog();
        // Cancelling or closing the browser returns false without showing an error.
        if (diagRes != DialogResult.OK)
        {
          return false;
        }

        // Verify the selected folder.
        PhoneDataLocationConfiguration.CheckFolder(folderBrowserDialog.SelectedPath);

        // Reached only when CheckFolder did not throw, so a folder that fails the check never
        // replaces the existing location.
        transferSetup.PhoneDataLocation = new LocalPhoneDataLocation(PhoneDataLocation.InstanceNamingType.NONE,
                                                                     folderBrowserDialog.SelectedPath);

        return true;
      }
      catch (Exception e)
      {
        // The log records both the rejected path and the full exception text.
        log.ErrorFormat("Invalid target path '{0}'\r\n{1}", folderBrowserDialog.SelectedPath, e);

        MessageBoxDialog.ShowMessageBox(parent,
                                        Strings.PageSelectContentType_InvalidTargetPath_Caption, Strings.PageSelectContentType_InvalidTargetPath);

        return false;
      }
    }
  }
}
