/*
 * Parses the preinstaller's command line into a device count and a service-mode flag, and prints
 * arguments to the debug output. The console entry point, the service's Main and the service's
 * OnStart all read the same arguments through ProcessArguments.
 */
using System;
using System.Collections.Generic;

namespace Zalvetor
{
    namespace DevPreinstall
    {
        static class CommandLineHelpers
        {
            /// <summary>
            /// Walks the arguments in order and skips any token it does not recognize, including
            /// the executable path that Environment.GetCommandLineArgs puts first. A
            /// FormatException results unless a /devices value was read. For example, ["/devices",
            /// "3", "/service"] yields devices 3 and install true, while an empty array falls
            /// through to the usage message.
            /// </summary>
            public static void ProcessArguments(string[] args, ref uint devices, ref bool install)
            {
                bool foundDevices = false;
                install = false;

                Queue<string> queue = new Queue<string>(args);
                if (queue.Count > 0)
                {
                    while (queue.Count > 0)
                    {
                        string argument = queue.Dequeue();

                        if (argument == "/service")
                        {
                            install = true;
                        }

                        if (argument == "/devices")
                        {
                            if (queue.Count == 0)
                            {
                                throw new FormatException("No number following the /devices argument.");
                            }

                            // If /devices appears more than once, the later number wins.
                            if (!uint.TryParse(queue.Dequeue(), out devices))
                            {
                                throw new FormatException("Invalid number following the /devices argument.");
                            }
                            else
                            {
                                foundDevices = true;
                            }
                        }
                    }

                    if (foundDevices == true)
                    {
                        return;
                    }
                }

                throw new FormatException("Usage: DevPreinstall.exe /devices <devices> [/service]");
            }


            public static void PrintArgs(string[] args)
            {
                for (int i = 0; i < args.Length; ++i)
                {
                    System.Diagnostics.Debug.Print(string.Format("arg {0}: {1}.", i, args[i]));
                }
            }
        }
    }
}
