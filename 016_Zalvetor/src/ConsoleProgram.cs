/*
 * Runs the preinstall steps from a console entry point and maps the outcome to a process exit
 * code, writing errors only to the debug output. An argument error returns 1 before anything is
 * changed. Failures in old-driver cleanup and device removal are logged and passed over, so
 * preinstallation still runs, and the preinstall result becomes the exit code.
 */
using System;

namespace Zalvetor
{
    namespace DevPreinstall
    {
        static class ConsoleProgram
        {
            public static int main(string[] args)
            {
                uint devices = 0;
                bool install = false;

                try
                {
                    try
                    {
                        CommandLineHelpers.ProcessArguments(args, ref devices, ref install);
                    }
                    catch (FormatException ex1)
                    {
                        // The formatted text includes the message and stack trace of each inner
                        // exception.
                        System.Diagnostics.Debug.Print(string.Format("Invalid arguments.\n\nError:\n{0}", ExceptionHelpers.GetMessageForException(ex1)));

                        return 1;
                    }

                    try
                    {
                        DevPreinstall.CleanupOldDriver();
                    }
                    catch (Exception ex2)
                    {
                        System.Diagnostics.Debug.Print(string.Format("Unable to clean up old driver.\n\nError:\n{0}", ExceptionHelpers.GetMessageForException(ex2)));
                    }

                    try
                    {
                        DevPreinstall.RemoveDevicesOfNewDriver();
                    }
                    catch (Exception ex3)
                    {
                        System.Diagnostics.Debug.Print(string.Format("Unable to remove the existing devices.\n\nError:\n{0}", ExceptionHelpers.GetMessageForException(ex3)));
                    }

                    // An exception thrown from here is caught below and becomes exit code 1.
                    return DevPreinstall.PreinstallDevices(devices);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.Print(string.Format("Unable to preinstall driver.\n\nError: {0}\n", ExceptionHelpers.GetMessageForException(ex)));

                    return 1;
                }
            }
        }
    }
}
