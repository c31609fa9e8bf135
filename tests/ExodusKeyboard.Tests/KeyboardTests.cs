global using ExodusKeyboard;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Exodus.UMETouch.ExodusKeyboard;
using Xunit;

namespace ExodusKeyboard.Tests
{
    public class KeyboardTests
    {
        private static readonly string ProgramDir = Path.GetDirectoryName(typeof(KeyboardTests).Assembly.Location);

        /// <summary>
        /// KeyboardLoader reads KeyboardConfig.xml from the current directory, as the program does when the
        /// main program starts it from its own folder.
        /// </summary>
        private static VirtualKeyboard LoadKeyboardIn(string directory, Control host)
        {
            string previous = Environment.CurrentDirectory;
            Environment.CurrentDirectory = directory;
            try
            {
                return new VirtualKeyboard(host);
            }
            finally
            {
                Environment.CurrentDirectory = previous;
            }
        }

        private static void Tap(VirtualKeyboard keyboard, VirtualKeyboard.Key key)
        {
            var args = new MouseEventArgs(MouseButtons.Left, 1, key.Location.X + 5, key.Location.Y + 5, 0);
            keyboard.OnMouseDown(args);
            keyboard.OnMouseUp(args);
            keyboard.OnMouseClick(args);
        }

        private static VirtualKeyboard.Key FindKey(VirtualKeyboard keyboard, KeyType type)
        {
            return keyboard.CurrentLayout.Keys.SelectMany(row => row).First(k => k.KeyType == type);
        }

        [Fact]
        public void LoadsTheFirstLayoutAndTheLanguageKeyCyclesThroughTheLanguages()
        {
            using (var host = new Form())
            {
                var keyboard = LoadKeyboardIn(ProgramDir, host);
                keyboard.DisplayState = KeyboardDisplayState.Normal;
                keyboard.OnSizeChanged(EventArgs.Empty);
                Assert.Equal("english", keyboard.CurrentLayout.Name);

                Tap(keyboard, FindKey(keyboard, KeyType.ToggleLanguage));
                Assert.Equal("french", keyboard.CurrentLayout.Name);

                // The numeric toggle goes to the numeric layout and back to the language it left.
                Tap(keyboard, FindKey(keyboard, KeyType.ToggleAlphaToNumeric));
                Assert.True(keyboard.CurrentLayout.IsNumeric);
                Tap(keyboard, FindKey(keyboard, KeyType.ToggleAlphaToNumeric));
                Assert.Equal("french", keyboard.CurrentLayout.Name);
            }
        }

        [Fact]
        public void ALetterKeyIsSentShiftedOnceAfterShift()
        {
            Assert.Equal(new[] { "Q", "q" }, SentAfterTapping(Shift, LetterQ, LetterQ));
        }

        [Fact]
        public void TappingTheGapBeforeARowSendsNothingAndKeepsShift()
        {
            Assert.Equal(new[] { "Q" }, SentAfterTapping(Shift, Gap, LetterQ));
        }

        private static readonly Func<VirtualKeyboard, VirtualKeyboard.Key> Shift = keyboard => FindKey(keyboard, KeyType.Shift);
        private static readonly Func<VirtualKeyboard, VirtualKeyboard.Key> Gap = keyboard => FindKey(keyboard, KeyType.None);
        private static readonly Func<VirtualKeyboard, VirtualKeyboard.Key> LetterQ =
            keyboard => keyboard.CurrentLayout.Keys.SelectMany(row => row).First(k => k.KeyCode == "q");

        /// <summary>Taps the keys, found before the first tap, on a keyboard of normal size and gives back what it sent.</summary>
        private static string[] SentAfterTapping(params Func<VirtualKeyboard, VirtualKeyboard.Key>[] keys)
        {
            using (var host = new Form())
            {
                IntPtr handle = host.Handle;
                var keyboard = LoadKeyboardIn(ProgramDir, host);
                keyboard.DisplayState = KeyboardDisplayState.Normal;
                keyboard.OnSizeChanged(EventArgs.Empty);
                var sent = new System.Collections.Generic.List<string>();
                keyboard.KeyPressed += key => sent.Add(key);

                foreach (var key in keys.Select(find => find(keyboard)).ToArray())
                    Tap(keyboard, key);
                Application.DoEvents();

                return sent.ToArray();
            }
        }

        [Fact]
        public void AMissingLayoutsFileIsReportedByName()
        {
            string empty = Path.Combine(Path.GetTempPath(), "ExodusKeyboardTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(empty);
            try
            {
                using (var host = new Form())
                {
                    var error = Assert.Throws<FileNotFoundException>(() => LoadKeyboardIn(empty, host));
                    Assert.Contains("KeyboardConfig.xml", error.Message);
                }
            }
            finally
            {
                Directory.Delete(empty, true);
            }
        }

        /// <summary>
        /// Starts ExodusKeyboard.exe as the main program does and drives it over its WCF service on this
        /// machine with the main program's KeyboardServiceClient: Hide unmaps its window, CloseKeyboard ends
        /// it.
        /// </summary>
        [Fact]
        public void TheControlServiceHidesAndClosesTheKeyboard()
        {
            var endpoint = XDocument.Load(Path.Combine(ProgramDir, "ExodusKeyboard.exe.config"))
                .Descendants("endpoint").Single();
            var address = new EndpointAddress((string)endpoint.Attribute("address"));

            var start = new ProcessStartInfo("mono", "ExodusKeyboard.exe /english")
            {
                WorkingDirectory = ProgramDir,
                UseShellExecute = false
            };
            using (var keyboard = Process.Start(start))
            {
                try
                {
                    Assert.True(WaitFor(() => X11Windows.IsMapped("Form1")), "the keyboard window did not appear");

                    Call(address, client => client.Hide());
                    Assert.True(WaitFor(() => !X11Windows.IsMapped("Form1")), "Hide did not hide the keyboard");

                    Call(address, client => client.CloseKeyboard());
                    Assert.True(keyboard.WaitForExit(15000), "CloseKeyboard did not end the keyboard");
                }
                finally
                {
                    if (!keyboard.HasExited)
                        keyboard.Kill();
                }
            }
        }

        private static void Call(EndpointAddress address, Action<KeyboardServiceClient> call)
        {
            var client = new KeyboardServiceClient(new NetTcpBinding(SecurityMode.None), address);
            try
            {
                call(client);
                client.Close();
            }
            catch
            {
                client.Abort();
                throw;
            }
        }

        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100; i++)
            {
                if (condition())
                    return true;
                Thread.Sleep(200);
            }
            return false;
        }
    }
}
