/*
 * Runs the setup steps in a fixed order: it reads the device count, cleans up the old driver,
 * removes devices of the new driver, then pre-installs. Only a bad command line or a failed
 * pre-install ends the run with an error code.
 */
using System;
using Zalvetor.ManagedCrashHandler;
using System.Windows.Forms;
using System.ServiceProcess;
using Microsoft.Win32.SafeHandles;
using System.Configuration.Install;
using System.Security.Permissions;
using System.Security.Cryptography;
namespace Zalvetor.DevPreinstall
{
	static class UIProgram
	{
		public static int Main()
		{
			try
			{
				string[] args = Environment.GetCommandLineArgs();
				CommandLineHelpers.PrintArgs(args);

				// args[0] is the program's own path.
				if (args.Length != 2)
				{
					throw new OperationalException("Invalid command line syntax; should be [numberOfDevices].");
				}

				uint numDevices;
				if (!uint.TryParse(args[1], out numDevices))
				{
					throw new OperationalException("Invalid number of devices in command line.");
				}

				// A failure in either cleanup step only shows a warning, so pre-installation still
				// runs afterwards.
				try
				{
					DevPreinstall.CleanupOldDriver();
				}
				catch (Exception ex)
				{
					MessageBox.Show(
						String.Format("Unable to clean up old driver.\n\nError:\n{0}",
						ExceptionHelpers.GetMessageForException(ex)), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

				try
				{
					DevPreinstall.RemoveDevicesOfNewDriver();
				}
				catch (Exception ex)
				{
					MessageBox.Show(
						String.Format("Unable to remove the existing devices.\n\nError:\n{0}",
						ExceptionHelpers.GetMessageForException(ex)), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

				// The value returned here becomes the process exit code.
				return DevPreinstall.PreinstallDevices(numDevices);
			}
			catch(Exception ex)
			{
				// Any exception that escapes, including the command-line checks above, is shown in
				// a dialog and gives exit code 1.
				ExceptionDialog.Show(ex);
				return 1;
			}
		}
	}
}
