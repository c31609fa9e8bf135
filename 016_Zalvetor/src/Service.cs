/*
 * Installs, starts and removes a temporary Windows service so that device preinstallation runs
 * under the LocalSystem account. Launched without /service, Main removes any earlier registration
 * and installs the service. It then appends the device count to the service's ImagePath, starts
 * the service, waits for it to settle, stops it and uninstalls it. The service process, started
 * with that extended command line, reparses the arguments in OnStart, runs cleanup, device removal
 * and preinstallation there, and reports the result through ExitCode.
 */
using System;
using System.ServiceProcess;

using Zalvetor.ManagedCrashHandler;

namespace Zalvetor
{
    namespace DevPreinstall
    {
        public class Service : ServiceBase
        {
            /// <summary>
            /// Shared by the installers, the ServiceController in Main and the Services registry
            /// key whose ImagePath Install extends.
            /// </summary>
            public static readonly string StaticName = "DevPreinstall";


            /// <summary>
            /// If setting any property throws, the finally block disposes the partly built instance
            /// before the exception leaves the constructor.
            /// </summary>
            public Service()
                : base()
            {
                // Dispose initialized objects in case we throw something.
                bool success = false;

                try
                {
                    CanStop = true;
                    CanPauseAndContinue = true;
                    AutoLog = true;
                    ServiceName = StaticName;
                    success = true;
                }
                finally
                {
                    if (success == false)
                    {
                        this.Dispose(true);
                    }
                }
            }


            /// <summary>
            /// Entry point for both modes, which differ only in whether /service is present. In
            /// either mode a missing or bad /devices value shows a dialog and returns 1.
            /// </summary>
            public static int Main()
            {
                // Dump args.
                System.Diagnostics.Debug.Print(String.Format("Service::Main() - arguments:"));
                string[] appArgs = System.Environment.GetCommandLineArgs();
                CommandLineHelpers.PrintArgs(appArgs);

                // Process the arguments for /service option and /devices <number of devices>
                bool install = false;
                uint devices = 0;
                try
                {
                    CommandLineHelpers.ProcessArguments(appArgs, ref devices, ref install);
                }
                catch (FormatException ex)
                {
                    ExceptionDialog.Show(ex);
                    return 1;
                }

                if (install == true)
                {
                    System.Diagnostics.Debug.Print("Service::Main() - As Service.");

                    try
                    {
                        Service service = new Service();
                        // ServiceBase.Run blocks until the service stops, so returning 0 here only
                        // means the service ran; the preinstall result travels through ExitCode.
                        ServiceBase.Run(service);

                        return 0;
                    }
                    catch (Exception ex)
                    {
                        ExceptionDialog.Show(ex);
                        return 1;
                    }
                }

                System.Diagnostics.Debug.Print("Service::Main() - Not as Service.");
                try
                {
                    // First remove any old service instances if they are already there.
                    try
                    {
                        // Removes a leftover registration before Install runs. Native error 1060
                        // means no such service existed and is passed over; any other failure
                        // aborts with 1.
                        Uninstall();
                    }
                    catch (System.ComponentModel.Win32Exception ex)
                    {
                        if (ex.NativeErrorCode != 1060) // ERROR_SERVICE_DOES_NOT_EXIST
                        {
                            ExceptionDialog.Show(ex);
                            return 1;
                        }
                    }

                    // Install DevPreinstall service.
                    Install(devices);

                    // Start the service to execute DevPreinstall() as SYSTEM.
                    using (System.ServiceProcess.ServiceController controller = new ServiceController(StaticName))
                    {
                        // Start returns once the request is sent, so the loop below polls every
                        // second, refreshing the cached Status, until the service is Running or
                        // Stopped. Because the preinstall work runs inside OnStart, Running is
                        // reached only after that work has finished.
                        controller.Start();

                        // Wait until the serivce is running or stopped.
                        while ((controller.Status != System.ServiceProcess.ServiceControllerStatus.Running) && (controller.Status != System.ServiceProcess.ServiceControllerStatus.Stopped))
                        {
                            System.Threading.Thread.Sleep(1000);
                            controller.Refresh();
                        }

                        // Stop the service if it was successful.
                        if (controller.Status != System.ServiceProcess.ServiceControllerStatus.Stopped)
                        {
                            // Reaching Running means OnStart has completed, so the service is
                            // stopped here; a service that is already Stopped needs no Stop
                            // request.
                            controller.Stop();
                        }
                    }

                    // Remove DevPreinstall service.
                    Uninstall();

                    return 0;
                }
                catch (Exception ex)
                {
                    ExceptionDialog.Show(ex);
                    return 1;
                }
            }


            /// <summary>
            /// Registers the service to run as LocalSystem with manual start, pointing it at this
            /// executable through the assemblypath context parameter. The account comes from the
            /// parent ServiceProcessInstaller. After installation, ImagePath is extended so the
            /// service process receives the arguments; for 4 devices it gains the suffix " /service
            /// /devices 4".
            /// </summary>
            public static void Install(uint devices)
            {
                System.Collections.Specialized.ListDictionary state = new System.Collections.Specialized.ListDictionary();

                var processInstaller = new System.ServiceProcess.ServiceProcessInstaller();
                processInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;

                var installContext = new System.Configuration.Install.InstallContext();
                installContext.Parameters.Add("assemblypath", System.Reflection.Assembly.GetExecutingAssembly().Location);

                var serviceInstaller = new System.ServiceProcess.ServiceInstaller();
                serviceInstaller.Context = installContext;
                serviceInstaller.DisplayName = "Zalvetor DevPreinstall";
                serviceInstaller.Description = "Temporary service for device preinstallation.";
                serviceInstaller.ServiceName = StaticName;
                serviceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Manual;
                serviceInstaller.Parent = processInstaller;

                serviceInstaller.Install(state);

                // Add devices parameter to ImagePath value.
                using (Microsoft.Win32.RegistryKey serviceKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(String.Format("System\\CurrentControlSet\\Services\\{0}", StaticName), Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl))
                {
                    string imagePath = serviceKey.GetValue("ImagePath") as string;
                    serviceKey.SetValue("ImagePath", String.Format("{0} /service /devices {1}", imagePath, devices));
                }
            }


            /// <summary>
            /// Needs only the service name to remove the registration; Main calls it both before
            /// installing and after the service has run.
            /// </summary>
            public static void Uninstall()
            {
                System.Configuration.Install.InstallContext installContext = new System.Configuration.Install.InstallContext();

                var serviceInstaller = new System.ServiceProcess.ServiceInstaller();
                serviceInstaller.Context = installContext;
                serviceInstaller.ServiceName = StaticName;

                serviceInstaller.Uninstall(null);
            }


            /// <summary>
            /// Parses Environment's command line instead of the args parameter, because the device
            /// count arrives through ImagePath and not as start parameters. Cleanup and removal
            /// failures go to the event log and do not stop preinstallation.
            /// </summary>
            protected override void OnStart(string[] args)
            {
                // Delegate to preinstall logic.
                uint devices = 0;
                bool install = false;
                CommandLineHelpers.ProcessArguments(Environment.GetCommandLineArgs(), ref devices, ref install);

                try
                {
                    DevPreinstall.CleanupOldDriver();
                }
                catch (Exception ex)
                {
                    EventLog.WriteEntry(String.Format("Unable to clean up old driver.\n\nError:\n{0}", ExceptionHelpers.GetMessageForException(ex)));
                }

                try
                {
                    DevPreinstall.RemoveDevicesOfNewDriver();
                }
                catch (Exception ex)
                {
                    EventLog.WriteEntry(String.Format("Unable to remove the existing devices.\n\nError:\n{0}", ExceptionHelpers.GetMessageForException(ex)));
                }

                // A nonzero ExitCode is reported to the service controller when the service stops;
                // an exception from PreinstallDevices propagates out of OnStart.
                ExitCode = DevPreinstall.PreinstallDevices(devices);
            }


            /// <summary>
            /// Nothing to cancel, since all work finishes before OnStart returns.
            /// </summary>
            protected override void OnStop()
            {
            }


            /// <summary>
            /// Passes the disposing flag through to ServiceBase unchanged; the constructor calls
            /// this with true when setup fails.
            /// </summary>
            override protected void Dispose(bool disposing)
            {
                if (disposing == true)
                {
                    try
                    {
                    }
                    finally
                    {
                        base.Dispose(true);
                    }
                    return;
                }

                base.Dispose(false);
            }
        }
    }
}
