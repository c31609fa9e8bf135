/*
 * The main program's one handle on the on-screen keyboard, the separate program ExodusKeyboard.exe
 * (part 024) that installs beside it. Create starts that program when it is not running; every
 * other call goes to the keyboard's WCF service through KeyboardServiceClient, whose endpoint is in
 * the program's config. A failed call is logged and the client is dropped, so the next call opens a
 * new one. While ExecuteCalls is false (set on log-off) no call reaches the keyboard.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using Exodus.UMETouch.ExodusKeyboard;
using log4net;

namespace Exodus.UMETouch
{
    public class VirtualKeyboard
    {
        private const string KeyboardProcessName = "ExodusKeyboard";

        private static readonly ILog _log = LogManager.GetLogger(typeof(VirtualKeyboard));

        private static readonly Lazy<VirtualKeyboard> _instance = new Lazy<VirtualKeyboard>(() => new VirtualKeyboard());

        private readonly object _sync = new object();

        private KeyboardServiceClient _client;

        public static VirtualKeyboard Instance => _instance.Value;

        /// <summary>
        /// Cleared when the session ends, so that no call reaches the keyboard any more.
        /// </summary>
        public static bool ExecuteCalls = true;

        private VirtualKeyboard()
        {
        }

        /// <summary>
        /// Starts the keyboard program from the application folder unless it already runs.
        /// </summary>
        public void Create()
        {
            if (!ExecuteCalls || Process.GetProcessesByName(KeyboardProcessName).Length > 0)
            {
                return;
            }

            var folder = AppDomain.CurrentDomain.BaseDirectory;
            var exe = Path.Combine(folder, KeyboardProcessName + ".exe");
            try
            {
                // The keyboard reads KeyboardConfig.xml from its working folder.
                Process.Start(new ProcessStartInfo(exe) { WorkingDirectory = folder, UseShellExecute = false });
            }
            catch (Exception e)
            {
                _log.Error("Failed to start the virtual keyboard " + exe, e);
            }
        }

        public void Toggle() => Call(c => c.Toggle());

        public void Clear() => Call(c => c.Clear());

        public void Hide() => Call(c => c.Hide());

        public void Hide_NoRestore() => Call(c => c.Hide_NoRestore());

        public void Minimize() => Call(c => c.Minimize());

        public void ExodusMinimized() => Call(c => c.ExodusMinimized());

        public void ExodusRestored() => Call(c => c.ExodusRestored());

        /// <summary>
        /// Shows the keyboard with the given layout ("numeric", "english", ...).
        /// </summary>
        public void SetLanguage(string language) => Call(c => c.SetLanguage(language));

        /// <summary>
        /// Shows the keyboard with the layout of the current UI language (english for the invariant culture).
        /// </summary>
        public void SetLanguage()
        {
            var culture = CultureInfo.CurrentUICulture;
            if (!culture.IsNeutralCulture && !culture.Equals(CultureInfo.InvariantCulture))
            {
                culture = culture.Parent;
            }

            SetLanguage(culture.Equals(CultureInfo.InvariantCulture) ? "english" : culture.EnglishName.ToLowerInvariant());
        }

        /// <summary>
        /// Ends the keyboard program.
        /// </summary>
        public void CloseKeyboard()
        {
            Call(c => c.CloseKeyboard());
            lock (_sync)
            {
                DropClient();
            }
        }

        private void Call(Action<KeyboardServiceClient> call)
        {
            if (!ExecuteCalls)
            {
                return;
            }

            lock (_sync)
            {
                try
                {
                    if (_client == null || _client.State == CommunicationState.Faulted || _client.State == CommunicationState.Closed)
                    {
                        DropClient();
                        _client = new KeyboardServiceClient();
                    }

                    call(_client);
                }
                catch (Exception e)
                {
                    _log.Warn("Virtual keyboard call failed", e);
                    DropClient();
                }
            }
        }

        private void DropClient()
        {
            if (_client != null)
            {
                _client.Abort();
                _client = null;
            }
        }
    }
}
