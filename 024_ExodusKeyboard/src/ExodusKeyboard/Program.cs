/*
 * Startup runs in a fixed order: a named mutex turns away a second copy, image lookups are
 * redirected to a low-resolution set, crash and session-end handlers are installed, and then
 * MainForm runs. The redirect must come before anything reads Properties.Resources, because that
 * class caches its ResourceManager on first access.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Resources;
using log4net;
using log4net.Config;
using Microsoft.Win32;

// ReSharper disable once CheckNamespace
namespace ExodusKeyboard {
    static class Program {
        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main() {
            bool createdNew;
            // The out flag is true only when this call created the mutex, so a second launch
            // returns at once.
            Mutex m = new Mutex(true, "ExodusKeyboard", out createdNew);
            if (!createdNew)
                return;

            IfDefinedLowres_RemapResourcesToLowres();
            InstallUnhandeledExceptionsHandlers();
            InstallLogOffHandler();

            Application.EnableVisualStyles();
            Application.Run(new MainForm());

            m.ReleaseMutex();
            m.Close();
        }
        private static void IfDefinedLowres_RemapResourcesToLowres()
        {
            // Finds the generated private static cache field by name; First throws if that field
            // is renamed.
            FieldInfo resourceManField = typeof(Properties.Resources).GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(fInfo => fInfo.Name == "resourceMan").First();
            var dummyResoourceClassInstance = new Properties.Resources();

            string resourceFileName = "";
            // Both branches pick a low-resolution set; the setting only chooses which one.
            if (ExodusKeyboard.Properties.Settings.Default.ApplicationType == Exodus.Types.ApplicationType.UFEDTouch) {
                resourceFileName = "ExodusKeyboard.Properties.Resource_ufed_lowres";
            }
            else {
                resourceFileName = "ExodusKeyboard.Properties.Resource_lowres";
            }
            // The manager loads lazily, so a wrong base name fails at the first image lookup, not
            // here.
            ResourceManager manager = new ResourceManager(resourceFileName, typeof(Properties.Resources).Assembly);
            // With the cached field non-null, the generated getter returns this manager for every
            // image property.
            resourceManField.SetValue(dummyResoourceClassInstance, manager);
        }
        private static void InstallLogOffHandler()
        {
            // Both notifications kill the process at once, so no form-closing or finally code
            // runs.
            SystemEvents.SessionEnded += delegate (Object sender, SessionEndedEventArgs e) { System.Diagnostics.Process.GetCurrentProcess().Kill(); };
            SystemEvents.SessionEnding += delegate (Object sender, SessionEndingEventArgs e) { System.Diagnostics.Process.GetCurrentProcess().Kill(); };
        }
        private static void InstallUnhandeledExceptionsHandlers() {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
        }
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e) {
            ShowLastError(e.Exception);
        }
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
            ShowLastError((Exception)e.ExceptionObject);
        }
        /// <summary>
        /// The dialog is modal, and the kill after it runs whichever handler called this.
        /// </summary>
        private static void ShowLastError(Exception ex) {
            _log.Fatal("Unhandled exception - exiting", ex);
            UnhandledExceptionDialog dlg = new UnhandledExceptionDialog() { Exception = ex };
            dlg.ShowDialog();
			System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
    }
}
