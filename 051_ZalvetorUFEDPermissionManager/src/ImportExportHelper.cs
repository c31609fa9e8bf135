/*
 * Imports the users list exported by the permissions administration: the operator picks the
 * exported file, its users replace the stored ones, and the caller is told the import was made.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using Zalvetor.UFEDPermissionManager.DAL;

namespace Zalvetor.UFEDPermissionManager
{
    public static class ImportExportHelper
    {
        public static void Import(Window owner, Action onImportApproved = null)
        {
            var dialog = new OpenFileDialog { Filter = "Users (*.xml)|*.xml", CheckFileExists = true };
            if (dialog.ShowDialog(owner) != true)
            {
                return;
            }

            DataProvider.SaveUsers(DataProvider.LoadUsers(dialog.FileName));

            if (onImportApproved != null)
            {
                onImportApproved();
            }
        }
    }
}
