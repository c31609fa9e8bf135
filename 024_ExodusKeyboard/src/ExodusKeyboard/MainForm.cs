/*
 * Hosts a borderless, topmost form that never takes activation, so keys chosen on VirtualKeyboard
 * are replayed with SendKeys into whichever window stays in the foreground. The form moves between
 * three main displays: the full keyboard centred at the bottom of the screen (DoShow), a 50x80
 * strip on the right edge with launch and restore buttons (DoMinimize), and hidden (DoHide). The
 * timer, which runs only while docked, can also swap the strip for a taller track pad strip. The
 * public Do methods check InvokeRequired and re-enter on the UI thread, so threads other than the
 * form's, such as those serving the WCF host opened in OnLoad, can call them. Mouse and paint
 * events are forwarded to both the keyboard and the WindowMover, which share the form's surface.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Reflection;
using System.ServiceModel;
using System.IO;
using System.Security.AccessControl;
using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Exodus.Utilities;

namespace ExodusKeyboard
{
    public partial class MainForm : Form
    {
        protected static readonly log4net.ILog _log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Win32 values used by CreateParams and WndProc so that clicks never activate this window,
        /// which keeps focus and SendKeys output in the other application.
        /// </summary>
        private const int WS_EX_NOACTIVATE = 0x08000000;
        private const int WM_MOUSEACTIVATE = 0x21;
        private const int MA_NOACTIVATE = 0x0003;
        private const int WS_EX_CONTROLPARENT = 0x10000;
        VirtualKeyboard _keyboard = null;
        WindowMover mWindowMover = null;
        /// <summary>
        /// Full keyboard width in pixels. AdjustToLowRes rescales it once in OnLoad, and
        /// CreateCloseButton and RestoreSize read the scaled value, so they must run after it.
        /// </summary>
        int WIDTH = 1024;
        /// <summary>
        /// Set only by DoExodusMinimized and DoExodusRestored; the close button reads it to choose
        /// between hiding and docking.
        /// </summary>
        bool mIsExodusMinimized;
        /// <summary>
        /// Enabled only while docked at the edge: DoMinimize starts it, DoShow and DoHide stop it.
        /// </summary>
        Timer mTimer;
        CloseButton mCloseButton;
        RestoreButton mRestoreButton;
        LaunchUMEButton mLaunchUmeButton;
        ServiceHost mServiceHost;

        /// <summary>
        /// SendKeys treats these characters as modifiers or grouping, so virtualKeyboard_KeyPressed
        /// wraps them in braces to send them literally, e.g. "+" becomes "{+}".
        /// </summary>
        static string[] mSpecialKeys = new[] { "+", "^", "%", "~", "(", ")", "{", "}", "[", "]" };

        protected override CreateParams CreateParams
        {
            get
            {
                // The designer gets the unmodified parameters so it can host the form normally.
                if (DesignMode)
                {
                    return base.CreateParams;
                }

                CreateParams cp = base.CreateParams;
                // WS_EX_NOACTIVATE makes Windows leave the current foreground window active when
                // this form is clicked.
                cp.ExStyle |= WS_EX_NOACTIVATE;
                cp.ExStyle &= ~WS_EX_CONTROLPARENT;
                return cp;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Answering WM_MOUSEACTIVATE with MA_NOACTIVATE lets the click reach the form without
            // activating it; all other messages take the normal path.
            if (m.Msg == WM_MOUSEACTIVATE && !DesignMode)
            {
                m.Result = (IntPtr)MA_NOACTIVATE;
                return;
            }
            base.WndProc(ref m);
        }

        public static MainForm Instance { get; set; }

        public MainForm()
        {
            _log.Info("***** Exodus Keyboard started *****");

            LowResSupport.IsLowRes = true;
            Instance = this;
            // Starts far below the screen so the form isn't seen before DoShow or DoMinimize
            // positions it.
            Location = new Point(0, 5000);
            InitializeComponent();

            TopMost = true;
            DoubleBuffered = true;
            // Created after InitializeComponent, whose ClientSize assignment already raises
            // OnSizeChanged; that is why OnSizeChanged checks _keyboard for null.
            CreateKeyboard();
            // Must follow InitializeComponent, because RestoreTrackPad sizes the drag area from
            // the form's current Width and Height.
            CreateWindowMover();
            CreatePolingTimer();
            BringToFront();
            Hide();
        }

        protected override void OnLoad(EventArgs e)
        {
            // The service host opens before the buttons exist and is closed again in OnClosing.
            mServiceHost = new ServiceHost(typeof(KeyboardService));
            mServiceHost.Open();
            base.OnLoad(e);
            // Must precede CreateCloseButton, which places the close button from the scaled WIDTH.
            AdjustToLowRes();
            Font = new Font("Arial", 22, FontStyle.Bold);
            BackColor = Properties.Settings.Default.BackColor;
            LowResSupport.AdaptFontSizes(this);

            CreateCloseButton();
            CreateRestoreButton();
            CreateLaunchUMEButton();
            // Runs after the three buttons are created, since DoShow and DoMinimize set their Show
            // flags.
            ParseCommandLineArgs();
            Show();
        }

        private void CreateLaunchUMEButton()
        {
            mLaunchUmeButton = new LaunchUMEButton(this);
            // Top 46 pixels of the docked strip; the restore button takes the 34 below it, and 46
            // + 34 = 80 matches GetMinimizedSize.
            mLaunchUmeButton.Rectangle = new Rectangle(0, 0, 50, 46);
            mLaunchUmeButton.Click += mLaunchUmeButton_Click;
            mLaunchUmeButton.Show = false;
        }

        void mLaunchUmeButton_Click(object sender, EventArgs e)
        {
            // Loader.exe is resolved beside this assembly rather than from the working directory.
            string mexePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string filePath = Path.Combine(mexePath, "Loader.exe");
            _log.DebugFormat("Starting exodus from {0}", filePath);
            Process.Start(filePath);
        }

        private void CreateRestoreButton()
        {
            mRestoreButton = new RestoreButton(this);
            mRestoreButton.Rectangle = new Rectangle(0, 46, 50, 34);
            mRestoreButton.Click += mRestoreButton_Click;
            mRestoreButton.Show = false;
        }

        void mRestoreButton_Click(object sender, EventArgs e)
        {
            // Restores the layout that was active before docking.
            DoShow(_keyboard.CurrentLayout.Name);
        }

        private void CreateCloseButton()
        {
            mCloseButton = new CloseButton(this);
            var width = Properties.Resources.keyboard_closing_x.Width;
            var height = Properties.Resources.keyboard_closing_x.Height;
            // Anchored top-right with an 8-pixel margin: with an unscaled WIDTH of 1024 and a
            // 30-pixel-wide image, x = 1024 - 30 - 8 = 986.
            mCloseButton.Rectangle = new Rectangle(WIDTH - width - 8, 8, width, height);
            mCloseButton.Click += mCloseButton_Click;
            mCloseButton.Show = true;
        }

        private void HideOrMinimizeKeyboardOnClose(bool isExodusRunning)
        {
            // Hides outright only when the main application is running and not minimized; in every
            // other case it docks, so the strip still offers restore and launch.
            bool hideKeyboardInsteadOfMinimize = isExodusRunning && (mIsExodusMinimized == false);
            if (hideKeyboardInsteadOfMinimize)
            {
                DoHide();
            }
            else
            {
                DoMinimize();
            }
        }

        void mCloseButton_Click(object sender, EventArgs e)
        {
            // Holding left Shift while clicking close exits the program instead of hiding it.
            if (AsyncKeyboard.IsKeyPushedDown(Keys.LShiftKey))
            {
                // Initiate close program for dev purposes ease
                Close();
                return;
            }

            try
            {
                // Clear for security
                _keyboard.ClearInput();

                // ApplicationState is tried first. If it throws, the catch checks for the main
                // application by process name, and if that also fails the keyboard docks, which
                // keeps the launch button available.
                ApplicationState applicationState = new ApplicationState();
                bool isExodusRunning = applicationState.IsExodusRunning();
                HideOrMinimizeKeyboardOnClose(isExodusRunning);

            }
            catch // in case of any error
            {
                try
                {
                    var procs = Process.GetProcessesByName("Exodus.ZalvetorTouch");
                    bool isExodusRunning = procs.Length > 0;
                    HideOrMinimizeKeyboardOnClose(isExodusRunning);
                }
                catch // can't check if exodus is running or not
                {
                    DoMinimize();
                }
            }
        }

        private void CreatePolingTimer()
        {
            // A Windows Forms timer, so Tick runs on the UI thread and may call DoMinimize and
            // DoTrackbar directly; it starts disabled.
            mTimer = new Timer();
            mTimer.Interval = 1000;
            mTimer.Tick += mTimer_Tick;
        }

        private void CreateKeyboard()
        {
            _keyboard = new VirtualKeyboard(this);
            // The three events are bridged to SendKeys by the handlers near the end of the class.
            _keyboard.KeyPressed += new VirtualKeyboard.KeyPressedDelegate(virtualKeyboard_KeyPressed);
            _keyboard.BackspacePressed += new VirtualKeyboard.BackspacePressedDelegate(virtualKeyboard_BackspacePressed);
            _keyboard.ReturnPressed += new EventHandler(_keyboard_ReturnPressed);
        }

        private void CreateWindowMover()
        {
            mWindowMover = new WindowMover(this);
            RestoreTrackPad();
            mWindowMover.CornerRadius = 4;
        }


        /// <summary>
        /// Places the drag area at the bottom-right and limits movement to the screen height less
        /// the form height. The area's top is Height - trackPadHeight, which is the scaled 40: on
        /// an unscaled 350-high form it spans y 40 to 350, is 80 wide and starts at x = Width - 80.
        /// It reads the current size, so DoShow calls it after RestoreSize.
        /// </summary>
        private void RestoreTrackPad()
        {
            var trueHeightOfTrackPad = 40;
            var imageWidthToFit = 80;
            var trackPadWidth = LowResSupport.AdaptHorizontally(imageWidthToFit);
            var trackPadHeight = this.Height - LowResSupport.AdaptVertically(trueHeightOfTrackPad);
            mWindowMover.Rectangle = new Rectangle(this.Width - trackPadWidth, this.Height - trackPadHeight, trackPadWidth, trackPadHeight);
            var bounds = Screen.PrimaryScreen.Bounds;
            bounds.Height -= this.Height;
            mWindowMover.ViewPortRect = bounds;
        }

        private void ParseCommandLineArgs()
        {
            // Splits the whole command line on spaces, so the executable path is a token too and
            // quoted arguments aren't grouped. Every matching token acts in order, so "/english
            // /hide" shows and then hides.
            var args = Environment.CommandLine.Split(' ');
            bool found = false;
            foreach (var arg in args)
            {
                if (arg == "/minimize")
                {
                    DoMinimize();
                    found = true;
                }
                else if (arg == "/english")
                {
                    DoShow("english");
                    found = true;
                }
                else if (arg == "/french")
                {
                    DoShow("french");
                    found = true;
                }
                else if (arg == "/german")
                {
                    DoShow("german");
                    found = true;
                }
                else if (arg == "/spanish")
                {
                    DoShow("spanish");
                    found = true;
                }
                else if (arg == "/russian")
                {
                    DoShow("russian");
                    found = true;
                }
                else if (arg == "/numeric")
                {
                    DoShow("numeric");
                    found = true;
                }
                else if (arg == "/hide")
                {
                    DoHide();
                    found = true;
                }
                else if (arg == "/clear")
                {
                    _keyboard.ClearInput();
                    found = true;
                }
            }

            if (!found)
            {
                // With no recognised switch the keyboard shows in its current layout, since null
                // leaves the layout unchanged.
                DoShow(null);
            }
        }

        private void AdjustToLowRes()
        {
            WIDTH = LowResSupport.AdaptHorizontally(WIDTH);
        }

        private void RestoreSize()
        {
            // Centres horizontally with height 1 at the screen bottom; on a 1920-wide screen with
            // WIDTH 1024, X = 960 - 512 = 448. Whenever the size changes in the Normal state,
            // OnSizeChanged re-pins the bottom edge to the screen bottom.
            Location = new Point(Screen.PrimaryScreen.Bounds.Width / 2 - WIDTH / 2, Screen.PrimaryScreen.Bounds.Height);
            Size = new Size(WIDTH, 1);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            mServiceHost.Close();
        }

        internal void DoPing()
        {

        }

        public void DoExodusRestored()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(DoExodusRestored));
                return;
            }
            // Invoke waits for the UI thread here, but the DoHide that follows queues its work
            // with BeginInvoke only when called off the UI thread.
            mIsExodusMinimized = false;
            DoHide();
        }

        public void DoExodusMinimized()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(DoExodusMinimized));
                return;
            }
            mIsExodusMinimized = true;
            DoMinimize();
        }

        public void DoToggle()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(DoToggle));
                return;
            }
            // The TrackPad state matches neither branch, so toggling does nothing while the track
            // pad strip is shown.
            if (_keyboard.DisplayState == KeyboardDisplayState.Normal)
            {
                DoHide();
            }
            else if (_keyboard.DisplayState == KeyboardDisplayState.Hide ||
                    _keyboard.DisplayState == KeyboardDisplayState.Miminized)
            {
                DoShow(_keyboard.CurrentLayout.Name);
            }
        }

        public void DoKill()
        {
            try
            {
                // Killing the process skips OnClosing, so the service host isn't closed first.
                // Only if Kill throws does the code close the form on the UI thread, and
                // re-entering DoKill there tries Kill once more before Close.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            catch (System.Exception)
            {
                if (InvokeRequired)
                {
                    Invoke(new Action(DoKill));
                    return;
                }
                Close();
            }
        }

        public void DoSetText(string text)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(DoSetText), text);
                return;
            }
            _keyboard.SetInput(text);
            Invalidate();
        }

        public void DoClearInput()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(DoClearInput));
                return;
            }

            _keyboard.ClearInput();
            Invalidate();
        }

        public void DoShow(string layout)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(DoShow), layout);
                return;
            }

            // Button visibility switches to full-keyboard mode: only the close button remains.
            mRestoreButton.Show = false;
            mLaunchUmeButton.Show = false;
            mCloseButton.Show = true;

            if (layout != null)
            {
                _keyboard.SetLayout(layout);
            }

            // DisplayState is set before the resize, so OnSizeChanged sees Normal and pins the
            // form to the screen bottom.
            _keyboard.DisplayState = KeyboardDisplayState.Normal;
            Show();
            RestoreSize();
            RestoreTrackPad();

            // Polling stops because the edge strip it watches for is gone.
            StopActiveWindowStatePolling();

            BringToFront();
            Invalidate();
        }

        public void DoMinimize()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(DoMinimize));
                return;
            }

            mWindowMover.Close();
            _keyboard.DisplayState = KeyboardDisplayState.Miminized;
            Show();
            var size = this.GetMinimizedSize();
            Size = size;
            // Docks on the right edge, centred vertically: on a 1080-high screen Y = (1080 - 80) /
            // 2 = 500.
            Location = new Point(Screen.PrimaryScreen.Bounds.Width - size.Width, (Screen.PrimaryScreen.Bounds.Height - size.Height) / 2);

            mCloseButton.Show = false;
            mRestoreButton.Show = true;
            mLaunchUmeButton.Show = true;

            BringToFront();

            // From here the timer can swap the strip for the track pad strip and back.
            StartActiveWindowStatePolling();

            Invalidate();
        }

        private void DoTrackbar()
        {
            _keyboard.DisplayState = KeyboardDisplayState.TrackPad;
            Show();

            // Moves the drag area below the two buttons, to y = 46 + 34 = 80, keeping its width
            // and height. The form grows to 80 plus that height, and the viewport becomes the
            // whole screen.
            mWindowMover.Rectangle = new Rectangle(0, mLaunchUmeButton.Rectangle.Height + mRestoreButton.Rectangle.Height,
                                                   mWindowMover.Rectangle.Width, mWindowMover.Rectangle.Height);
            mWindowMover.ViewPortRect = Screen.PrimaryScreen.Bounds;

            var size = this.GetMinimizedSize();
            var width = size.Width;
            var height = mLaunchUmeButton.Rectangle.Height + mRestoreButton.Rectangle.Height + mWindowMover.Rectangle.Height;
            int x = Screen.PrimaryScreen.Bounds.Width - width;
            int y = (Screen.PrimaryScreen.Bounds.Height - height) / 2;
            Location = new Point(x, y);
            Size = new Size(width, height);

            BringToFront();
            Invalidate();
        }

        // Note - We use this method to prevent showing the [Hyper]keyboard in race mode
        // In race mode we want to prevent hyper keyboard from stealing focus from the other application => restore focus to other application automatically.
        public void DoHide()
        {
            DoHideInternal(true);
        }
        internal void DoHide_NoRestore()
        {
            DoHideInternal(false);
        }

        /// <summary>
        /// Uses BeginInvoke, unlike the other Do methods, so callers on other threads return
        /// without waiting. Passing false skips mWindowMover.Close, which is the only difference
        /// between DoHide and DoHide_NoRestore.
        /// </summary>
        private void DoHideInternal(bool restoreOtherApplication)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(DoHideInternal), restoreOtherApplication);
                return;
            }
            if (restoreOtherApplication)
            {
                mWindowMover.Close();
            }
            _keyboard.DisplayState = KeyboardDisplayState.Hide;
            Hide();


            StopActiveWindowStatePolling();
        }

        private void StartActiveWindowStatePolling()
        {
            mTimer.Enabled = true;
        }

        private void StopActiveWindowStatePolling()
        {
            mTimer.Enabled = false;
        }

        void mTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // If the foreground window is maximized, nothing changes. If its height is no more
                // than the screen's, the track pad strip goes back to the plain strip. If it is
                // taller, the plain strip becomes the track pad strip. Any exception is swallowed,
                // so the timer keeps ticking.
                IntPtr hwnd = NativeMethods.GetForegroundWindow();
                if (NativeMethods.IsZoomed(hwnd)) // it is max
                {
                    return;
                }

                // is it full screen size?
                NativeMethods.RECT rect = NativeHelpers.GetWindowRect(hwnd);

                if (Screen.PrimaryScreen.Bounds.Height >= rect.Height)
                {
                    if (_keyboard.DisplayState == KeyboardDisplayState.TrackPad)
                    {
                        DoMinimize();
                    }
                }
                else
                {
                    if (_keyboard.DisplayState == KeyboardDisplayState.Miminized)
                    {
                        DoTrackbar();
                    }
                }
            }
            catch
            {

            }
        }

        private Size GetMinimizedSize()
        {
            // Fixed and unscaled: exactly the height of the launch and restore buttons stacked (46
            // + 34).
            int width = 50;
            int height = 80;

            return new Size(width, height);
        }

        void virtualKeyboard_KeyPressed(string key)
        {
            if (mSpecialKeys.Contains(key))
            {
                key = "{" + key + "}";
            }

            // SendKeys targets the active window, which stays the other application because this
            // form never activates.
            SendKeys.Send(key);
        }

        void virtualKeyboard_BackspacePressed()
        {
            SendKeys.Send("{BS}");
        }

        void _keyboard_ReturnPressed(object sender, EventArgs e)
        {
            SendKeys.Send("{ENTER}");
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The null checks cover the resize raised by InitializeComponent, which runs before
            // CreateKeyboard.
            if (_keyboard != null)
            {
                _keyboard.OnSizeChanged(e);
            }
            if (_keyboard != null)
            {
                // Always locate at the bottom
                if (_keyboard.DisplayState == KeyboardDisplayState.Normal)
                {
                    // Keeps the bottom edge on the screen bottom: a 350-high form on a 1080-high
                    // screen gets Y = 730. Once the window exists this runs after the resize that
                    // raised it: Mono sends a move made inside this handler to the window before
                    // the outer resize, which then puts the window back where it was.
                    if (IsHandleCreated)
                        BeginInvoke(new Action(() =>
                        {
                            if (_keyboard.DisplayState == KeyboardDisplayState.Normal)
                                Location = new Point(Location.X, Screen.PrimaryScreen.Bounds.Height - this.Height);
                        }));
                    else
                        Location = new Point(Location.X, Screen.PrimaryScreen.Bounds.Height - this.Height);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The keyboard is painted first, so the WindowMover's drag area is drawn over it.
            _keyboard.OnPaint(e);
            mWindowMover.Draw(e.Graphics, Properties.Settings.Default.DarkKeyTopClr, Properties.Settings.Default.DarkKeyBtmClr);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // While docked, presses reach neither the keyboard nor the mover, but OnMouseUp still
            // forwards releases to both.
            if (_keyboard.DisplayState == KeyboardDisplayState.Miminized)
            {
                return;
            }
            _keyboard.OnMouseDown(e);
            mWindowMover.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Release is delivered before the click, and only after that to the mover.
            _keyboard.OnMouseUp(e);
            _keyboard.OnMouseClick(e);
            mWindowMover.OnMouseUp(e);
        }

        private bool RectContains(Size size, Point point)
        {
            if (point.X >= 0 && point.X <= size.Width && point.Y >= 0 && point.Y <= size.Height)
            {
                return true;
            }

            return false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            _keyboard.OnMouseMove(e);
            mWindowMover.OnMouseMove(e);
        }
    }
}
