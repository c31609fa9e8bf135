/*
 * Draws an on-screen keyboard onto a host control and turns left-button mouse input on it into
 * text events. The host forwards its paint, size and mouse events to the public On* methods.
 * CalculateLayout places each key of the current layout in rows, OnPaint draws them, and
 * WhichKeyIsPressed hit-tests points against the same rounded key shapes. A press goes through
 * DoPressKey, which updates the shift key, switches layouts, edits the preview text held in the
 * input-box key and raises KeyPressed, BackspacePressed or ReturnPressed. Holding a key starts a
 * UI-thread timer that presses it again until the pointer leaves it or the button is released.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Drawing;
using System.Runtime;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Zalvetor.Exodus.UI.Controls;
using ExodusKeyboard.Properties;
using log4net;

namespace ExodusKeyboard
{
    public class VirtualKeyboard
    {
        #region Members
        /// <summary>
        /// Sizes are given in pixels at full resolution and adapted through LowResSupport, so key
        /// positions and the host height follow its scaling.
        /// </summary>
        private static readonly int KeyHeight = LowResSupport.AdaptVertically(60);
        private static readonly int HorizontalKeySpacing = LowResSupport.AdaptHorizontally(7);
        private static readonly int VerticalKeySpacing = LowResSupport.AdaptHorizontally(7);
        private static readonly int TopPadding = LowResSupport.AdaptVertically(30);
        private static readonly int LeftPadding = LowResSupport.AdaptVertically(30);
        private static readonly int BottomPadding = LowResSupport.AdaptVertically(20);

        private static readonly int KeysRoundedRectangleRadius = LowResSupport.AdaptHorizontally(4);

        private static readonly int BubbleRoundedRectangleRadius = LowResSupport.AdaptHorizontally(4);

        /// <summary>
        /// Number of slide steps ShowSmoothly uses; each step sleeps SmoothShowingStepInterval
        /// milliseconds on the calling thread.
        /// </summary>
        private static readonly int SmoothShowingSteps = LowResSupport.AdaptVertically(8);

        /// <summary>
        /// Backing field of DisplayState; CalculateLayout, WhichKeyIsPressed and DoPressKey only
        /// act in the Normal state.
        /// </summary>
        private KeyboardDisplayState _displayState;

        /// <summary>
        /// Alphabetic layout to return to when the numeric toggle is pressed again; the language
        /// toggle also updates it.
        /// </summary>
        private Layout _layoutBeforeSwitchingToNumeric = null;

        // Constants
        private static readonly double BubbleSpikeSize = LowResSupport.AdaptVertically(0.15); // as a fraction of the key height
        #endregion Members
        #region Classes
        /// <summary>
        /// One key on the keyboard. CalculateLayout assigns its top-left Location, and its rounded
        /// rectangle is used both to draw it and to hit-test clicks. Subclasses change size, look
        /// or behaviour by overriding GetRectangle, Draw, GetImage, DrawString, GetEffectiveKeyCode
        /// and Press.
        /// </summary>
        public class Key
        {
            public Point Location;
            public readonly KeyType KeyType;
            /// <summary>
            /// Text the key produces; for the input box it holds the preview of everything typed,
            /// which DoPressKey appends to and backspace trims.
            /// </summary>
            public string KeyCode;

            public Key(string key)
            {
                KeyCode = key;
                KeyType = KeyType.Normal;
                Location = new Point(0, 0);
            }

            /// <summary>
            /// Creates a special key. Only Space gets text, a single blank, and every other type
            /// starts with an empty KeyCode, which is also the input box's initial empty preview.
            /// </summary>
            public Key(KeyType keyType)
            {
                if (keyType == KeyType.Normal)
                    throw new ArgumentException("Normal keys cannot be created with this Ctor.");
                KeyCode = keyType == KeyType.Space
                            ? " "
                            : string.Empty;
                KeyType = keyType;
                Location = new Point(0, 0);
            }

            #region Props
            /// <summary>
            /// Derived from GetRectangle so that subclasses with their own size report it;
            /// CalculateLayout uses it to advance to the next key.
            /// </summary>
            public int Width { get { return GetRectangle().Width; } }
            #endregion Props

            #region Helpers
            /// <summary>
            /// Every key is KeyWidth wide except Space, which is SpaceWidth. Both are static values
            /// set by the VirtualKeyboard constructor, so a key has zero width until one has been
            /// built.
            /// </summary>
            protected virtual Rectangle GetRectangle()
            {
                int width = KeyWidth;
                if (KeyType == KeyType.Space)
                {
                    width = SpaceWidth;
                }
                
                return new Rectangle(Location, new Size(width, KeyHeight));
            }

            protected GraphicsPath GetPath()
            {
                return Utils.CreatePathForRoundedRectangle(GetRectangle(), KeysRoundedRectangleRadius, Corners.All);
            }
            /// <summary>
            /// Same rounded rectangle moved 2 pixels right and down, drawn under the face so that
            /// only its offset edge shows as a shadow.
            /// </summary>
            protected GraphicsPath GetShadowPath()
            {
                Rectangle rect = GetRectangle();
                rect.Offset(2, 2);
                return Utils.CreatePathForRoundedRectangle(rect, KeysRoundedRectangleRadius, Corners.All);
            }
            #endregion Helpers

            #region Drawing
            /// <summary>
            /// Function keys get the dark gradient and the rest get the light one. A held key is
            /// drawn with a flat fill in the top colour instead of a gradient, which is the base
            /// key's only pressed feedback. The shadow is drawn first so the face covers all but
            /// its offset edge.
            /// </summary>
            public virtual void Draw(Graphics g, bool pressed, bool shiftPressed)
            {
                Color color1 = Settings.Default.LightKeyTopClr;
                Color color2 = Settings.Default.LightKeyBtmClr;
                if (KeyType == KeyType.Backspace || KeyType == KeyType.ToggleLanguage || KeyType == KeyType.ToggleAlphaToNumeric || KeyType == KeyType.Shift)
                {
                    color1 = Settings.Default.DarkKeyTopClr;
                    color2 = Settings.Default.DarkKeyBtmClr;
                }

                GraphicsPath path = GetPath();
                DrawShadow(g);
                if (pressed == false)
                {
                    DrawKeyFace(g, color1, color2);
                }
                else
                {
                    DrawKeyFace(g, color1, color1);
                }
                DrawImage(g, shiftPressed);
            }

            /// <summary>
            /// Only the language toggle, backspace and space show an icon; null makes DrawImage
            /// draw nothing, leaving text keys to DrawString.
            /// </summary>
            protected virtual Image GetImage(bool shiftPressed)
            {
                switch (KeyType)
                {
                    case KeyType.ToggleLanguage:
                        return Resources.keyboard_lang_toggle;
                    
                    case KeyType.Backspace:
                        return Resources.keyboard_backspace;
                    
                    case KeyType.Space:
                        return Resources.keyboard_space;
                }
                return null;
            }

            protected static readonly int InputTextHorizontalPadding = LowResSupport.AdaptHorizontally(10);

            /// <summary>
            /// Centres the key's label in its rectangle; keys whose effective code is null or
            /// empty, such as space, backspace and shift, draw no text.
            /// </summary>
            public virtual void DrawString(Graphics g, Font font, Layout currentLayout, bool shiftPressed)
            {
                string text = GetEffectiveKeyCode(currentLayout);
                if (string.IsNullOrEmpty(text))
                    return;

                // Labels show in lower case unless shift is one-shot or locked, matching the case
                // DoPressKey sends.
                if (!shiftPressed)
                    text = text.ToLower();

                if (KeyType == KeyType.ToggleAlphaToNumeric)
                {
                    // The numeric toggle's label is drawn four points smaller than the other keys
                    // and in a fixed light grey.
                    font = new Font(font.FontFamily, font.Size - 4, font.Style);
                }

                SizeF strSize = g.MeasureString(text, font);
                Color fontColor = Settings.Default.FontClr;
                // Width / 2 is integer division before the float subtraction. For example, a key
                // at X 30 that is 61 wide with a 20-wide label gives x = 30 + 30 - 10 = 50.
                int x = (int)(Location.X + Width / 2 - strSize.Width / 2);
                int y = (int)(Location.Y + KeyHeight / 2 - strSize.Height / 2);

                if (KeyType == KeyType.ToggleAlphaToNumeric)
                {
                    fontColor = Color.FromArgb(0xE6, 0xE6, 0xE6);
                }

                using (Brush brush = new SolidBrush(fontColor))
                    g.DrawString(text, font, brush, x, y);
                if (KeyType == KeyType.ToggleAlphaToNumeric)
                    font.Dispose();

            }

            /// <summary>
            /// Picks the text shown on a key. Normal keys show their KeyCode, and the numeric
            /// toggle names the layout it switches to: "abc" back from numeric, "12#?" into it. All
            /// other types return null, so they show only an icon.
            /// </summary>
            protected virtual string GetEffectiveKeyCode(Layout currentLayout)
            {
                if (KeyType == KeyType.Normal)
                {
                    return KeyCode;
                }
                else if (KeyType == KeyType.ToggleAlphaToNumeric)
                {
                    if (currentLayout.IsNumeric)
                    {
                        return "abc";
                    }
                    else
                    {
                        return "12#?";
                    }
                }
                else
                {
                    return null;
                }
            }
            /// <summary>
            /// Draws a speech bubble above a normal key, showing its character in bold with a
            /// one-pixel black shadow. With BubbleExpandFactor at 0 the bubble keeps the key's size
            /// and is moved up by KeyHeight × (1 + BubbleSpikeSize) plus 2, leaving room for the
            /// spike. Other key types draw nothing.
            /// </summary>
            public void DrawBubble(Graphics g, Font font)
            {
                if (KeyType == KeyType.Normal)
                {
                    Rectangle rect = GetRectangle();
                    rect.Offset((int)(-Width * BubbleExpandFactor), (int)(-KeyHeight * (1 + BubbleSpikeSize + BubbleExpandFactor) - 2));
                    rect.Width += (int)(Width * BubbleExpandFactor);
                    rect.Height += (int)(KeyHeight * BubbleExpandFactor);
                    Rectangle shadowRect = rect;
                    shadowRect.Offset(1, 1);

                    using (Brush brush = new SolidBrush(Color.Black))
                        g.FillPath(brush, Utils.CreatePathForSpeechBubble(shadowRect, BubbleRoundedRectangleRadius, 0, (int)(KeyHeight * BubbleSpikeSize)));
                    using (Brush brush = new SolidBrush(Settings.Default.BubbleClr))
                        g.FillPath(brush, Utils.CreatePathForSpeechBubble(rect, BubbleRoundedRectangleRadius, 0, (int)(KeyHeight * BubbleSpikeSize)));

                    Font boldFont = new Font(font.FontFamily, (int)font.Size, FontStyle.Bold);
                    SizeF strSize = g.MeasureString(KeyCode, boldFont);
                    using (Brush textBrush = new SolidBrush(Settings.Default.FontClr))
                        g.DrawString(KeyCode, boldFont, textBrush, rect.X + rect.Width / 2 - strSize.Width / 2, rect.Y + rect.Height / 2 - strSize.Height / 2);
                }
            }

            // used both to update the display when typing or releasing, and
            // to figure out which key was clicked - is it inside me or not?
            public bool IsPointIncluded(Point point)
            {
                // Hit-tests against the rounded path, so a point in a key's cut-off corner or in
                // the spacing between keys matches no key.
                return GetPath().IsVisible(point);
            }

            protected virtual void DrawShadow(Graphics gfx)
            {
                using (Brush brush = new SolidBrush(Settings.Default.ShadowClr))
                {
                    gfx.FillPath(brush, GetShadowPath());
                }
            }

            /// <summary>
            /// Fills the rounded face with a top-to-bottom gradient from color1 to color2; passing
            /// the same colour twice gives a flat fill.
            /// </summary>
            protected void DrawKeyFace(Graphics gfx, Color color1, Color color2)
            {
                GraphicsPath path = GetPath();
                using (Brush brush = new LinearGradientBrush(path.GetBounds(), color1, color2, LinearGradientMode.Vertical))
                {
                    gfx.FillPath(brush, path);
                }
            }

            /// <summary>
            /// Centres the icon on the key, except backspace, whose icon is pinned 10 pixels from
            /// the key's left edge.
            /// </summary>
            protected void DrawImage(Graphics gfx, bool shiftPressed)
            {
                Image img = GetImage(shiftPressed);
                if (img != null)
                {
                    int x = Location.X + Width / 2 - img.Width / 2;
                    int y = Location.Y + KeyHeight / 2 - img.Height / 2;
                    if (KeyType == KeyType.Backspace)
                        x = Location.X + 10;
                    gfx.DrawImage(img, new Rectangle(x, y, img.Width, img.Height));
                    img.Dispose();
                }
            }
            #endregion Drawing

            /// <summary>
            /// Hook that DoPressKey calls before it acts on the key type; only ShiftKey gives it
            /// behaviour.
            /// </summary>
            internal virtual void Press()
            {
            }
        }

        /// <summary>
        /// Shift key that cycles between off, one-shot and locked states; its state decides the
        /// case of typed characters and of the labels drawn on every key.
        /// </summary>
        public class ShiftKey : Key
        {
            /// <summary>
            /// Environment.TickCount of the previous press, used to detect a second press within
            /// the system double-click time.
            /// </summary>
            private int mLastPressTime = 0;

            public ShiftState State { get; set; }

            public ShiftKey()
                : base(KeyType.Shift)
            {
                State = ShiftState.None;
            }

            #region Drawing
            /// <summary>
            /// Locked shift is drawn dark, while one-shot and off are drawn light; unlike the base
            /// key, pressing hides the shadow instead of flattening the gradient.
            /// </summary>
            public override void Draw(Graphics gfx, bool pressed, bool __ignored__)
            {
                Color color1 = State == ShiftState.Locked ?
                                        Settings.Default.DarkKeyTopClr : Settings.Default.LightKeyTopClr;

                Color color2 = State == ShiftState.Locked ?
                                        Settings.Default.DarkKeyBtmClr : Settings.Default.LightKeyBtmClr;
                if (pressed == false)
                {
                    DrawShadow(gfx);
                }
                DrawKeyFace(gfx, color1, color2);
                DrawImage(gfx, __ignored__);
            }

            /// <summary>
            /// Shows the pressed arrow icon whenever shift is in the one-shot or locked state.
            /// </summary>
            protected override Image GetImage(bool __ignored__)
            {
                if (IsShift())
                    return Resources.keyboard_shift_pressed;
                else
                    return Resources.keyboard_shift;
            }
            #endregion Drawing

            /// <summary>
            /// Two presses closer together than SystemInformation.DoubleClickTime lock shift;
            /// otherwise a press turns a set shift off or an unset one into a one-shot. Example
            /// with a 500 ms double-click time: a press at 1000 ms gives Pressed, a press at 1300
            /// ms gives Locked, and a press at 2500 ms gives None.
            /// </summary>
            internal override void Press()
            {
                int pressTime = Environment.TickCount;

                if (pressTime - mLastPressTime < SystemInformation.DoubleClickTime)
                {
                    State = ShiftState.Locked;
                }
                else
                {
                    if (State == ShiftState.Locked)
                    {
                        State = ShiftState.None;
                    }
                    else if (State == ShiftState.Pressed)
                    {
                        State = ShiftState.None;
                    }
                    else if (State == ShiftState.None)
                    {
                        State = ShiftState.Pressed;
                    }
                }

                // Stored on every press, so a third quick press keeps the state Locked rather than
                // releasing it.
                mLastPressTime = pressTime;
            }

            internal bool IsShift()
            {
                return State != ShiftState.None;
            }

            /// <summary>
            /// Called after a character is typed: a one-shot shift ends and a locked one stays.
            /// </summary>
            internal void OtherKeyPressed()
            {
                if (State == ShiftState.Pressed)
                {
                    State = ShiftState.None;
                }
            }
        }

        /// <summary>
        /// Wide key that shows the text typed so far followed by an underscore as a cursor;
        /// pressing it does nothing.
        /// </summary>
        public class InputBox : Key
        {
            public InputBox()
                : base(KeyType.InputBox)
            {
            }

            /// <summary>
            /// Spans exactly six keys and the five gaps between them; for example, with KeyWidth 60
            /// and spacing 7 it is 6 × 60 + 5 × 7 = 395 pixels.
            /// </summary>
            protected override Rectangle GetRectangle()
            {
                int width = KeyWidth;
                width = 6 * KeyWidth + 5 * HorizontalKeySpacing;

                return new Rectangle(Location, new Size(width, KeyHeight));
            }


            #region Drawing
            /// <summary>
            /// Flat light face with no shadow or icon.
            /// </summary>
            public override void Draw(Graphics g, bool pressed, bool shiftPressed)
            {
                Color color1 = Settings.Default.LightKeyTopClr;
          
                GraphicsPath path = GetPath();
                DrawKeyFace(g, color1, color1);
            }

            /// <summary>
            /// Draws the preview left-aligned, inset by InputTextHorizontalPadding and nudged
            /// slightly below the vertical centre; the centred x computed first is overwritten.
            /// </summary>
            public override void DrawString(Graphics g, Font font, Layout currentLayout, bool shiftPressed)
            {
                string text = GetEffectiveKeyCode(currentLayout);
                if (string.IsNullOrEmpty(text))
                    return;

                SizeF strSize = g.MeasureString(text, font);

                Color fontColor = Settings.Default.FontClr;
                int x = (int)(Location.X + Width / 2 - strSize.Width / 2);
                int y = (int)(Location.Y + KeyHeight / 2 - strSize.Height / 2);

                x = Location.X + InputTextHorizontalPadding;
                
                y += LowResSupport.AdaptVertically(2);

                // Drops characters from the front until the measured text, plus twice the padding,
                // fits the box width, so the newest characters and the cursor stay visible.
                // Example: with Width 395 and padding 10, text measuring 380 gives 400 > 395, so
                // characters are removed until the text measures at most 375.
                while (strSize.Width + 2 * InputTextHorizontalPadding > Width)
                {
                    text = text.Remove(0, 1);
                    strSize = g.MeasureString(text, font);
                }

                using (Brush brush = new SolidBrush(fontColor))
                    g.DrawString(text, font, brush, x, y);
            }

            /// <summary>
            /// Appends the underscore cursor, so the drawn text is never empty.
            /// </summary>
            protected override string GetEffectiveKeyCode(Layout __ignored__)
            {
                  return KeyCode + "_";
            }
            #endregion Drawing
        }

        /// <summary>
        /// Always drawn dark with the enter icon; DoPressKey handles the action through its Return
        /// key type.
        /// </summary>
        public class ReturnKey : Key
        {
            public ReturnKey()
                : base(KeyType.Return)
            {
            }

            #region Drawing
            public override void Draw(Graphics gfx, bool pressed, bool __ignored__)
            {
                Color color1 = Settings.Default.DarkKeyTopClr;
                Color color2 = Settings.Default.DarkKeyBtmClr;
                if (pressed == false)
                {
                    DrawShadow(gfx);
                }
                DrawKeyFace(gfx, color1, color2);
                DrawImage(gfx, __ignored__);
            }

            protected override Image GetImage(bool __ignored__)
            {
                return Resources.keyboard_enter;
            }
            #endregion Drawing

            internal override void Press()
            {
            }
        }

        /// <summary>
        /// Invisible spacer that only shifts the following keys in a row; its width is given at
        /// full resolution and adapted on construction.
        /// </summary>
        public class HPlaceHolderKey : Key
        {
            private int mWidth;
            public HPlaceHolderKey(int width)
                : base(KeyType.None)
            {
                mWidth = LowResSupport.AdaptHorizontally(width);
            }

            #region Drawing
            public override void Draw(Graphics gfx, bool pressed, bool __ignored__)
            {
            }
            #endregion Drawing

            internal override void Press()
            {
            }

            protected override Rectangle GetRectangle()
            {
                return new Rectangle(Location, new Size(mWidth, KeyHeight));
            }
        }

        // This allows people to subscribe to key presses
        public delegate void BackspacePressedDelegate();
        public delegate void KeyPressedDelegate(string key);
        public delegate void RawKeyPressedDelegate(Keys key, bool close);
        #endregion Classes

        /// <summary>
        /// Switches to a loaded layout by name; an unknown name throws KeyNotFoundException from
        /// the dictionary lookup.
        /// </summary>
        internal void SetLayout(string layoutName)
        {
            CurrentLayout = _keyLayouts[layoutName];
        }

        #region Properties
        /// <summary>
        /// Setting a layout immediately repositions its keys and resizes the host through
        /// CalculateLayout.
        /// </summary>
        public  Layout CurrentLayout
            {
            get { return mCurrentLayout; }
            set
            {
                mCurrentLayout = value;
                CalculateLayout();
            }
        }

        public event KeyPressedDelegate KeyPressed;
        public event BackspacePressedDelegate BackspacePressed;
        public event EventHandler ReturnPressed;
        public event EventHandler DisplayStateChanged;

        public Color KeyColor { get; set; }
        public Color BorderColor { get; set; }

        /// <summary>
        /// Raises DisplayStateChanged only when the new state differs from the old one; assigning
        /// the same state raises nothing.
        /// </summary>
        public KeyboardDisplayState DisplayState
        {
            get
            {
                return _displayState;
            }
            set
            {
                KeyboardDisplayState prevState = _displayState;

                _displayState = value;

                if (prevState != _displayState && DisplayStateChanged != null) // it doesn't matter whether our Ctrl is shown or not
                    DisplayStateChanged(this, EventArgs.Empty);
            }
        }

        public enum ShiftState { None = 0, Pressed = 1, Locked = 2 }
        #endregion Properties

        #region Fields
        /// <summary>
        /// Layouts keyed by name, including the numeric ones; the constructor replaces this with
        /// what KeyboardLoader returns.
        /// </summary>
        private readonly Dictionary<string, Layout> _keyLayouts = new Dictionary<string, Layout>();

        /// <summary>
        /// These shift and return instances are handed to KeyboardLoader.Load, and DoPressKey and
        /// OnPaint read the case from this shift instance in every layout.
        /// </summary>
        private ShiftKey mShiftKey = new ShiftKey();
        private ReturnKey mReturnKey = new ReturnKey();
        private Layout mCurrentLayout;
        /// <summary>
        /// Last point where the left button went down or was dragged, or null when no button is
        /// held; OnPaint highlights the key under it, and the repeat timer compares it with the
        /// cursor.
        /// </summary>
        private Point? _mousePressedLocation = null;

        /// <summary>
        /// Static, so every VirtualKeyboard and every Key share the widths last set by a
        /// constructor.
        /// </summary>
        private static int KeyWidth;
        private static int SpaceWidth;

        private readonly VirtualKeyboard.Key _inputBox;
        /// <summary>
        /// A Windows Forms timer, so its ticks run on the UI thread alongside the mouse handlers;
        /// it starts at the initial repeat delay.
        /// </summary>
        private readonly System.Windows.Forms.Timer _keyPressedTimer = new System.Windows.Forms.Timer() {Enabled = false, Interval = KeyPressedInitialInterval};
        private const string InputBoxAdditionalCharecter = "_";
        private const int SmoothShowingStepInterval = 30;
        #endregion Fields

        private const int KeyPressedInitialInterval = 700;
        private const int KeyPressedSubsequentInterval = 300;

        #region Construct & Init.
        public VirtualKeyboard(System.Windows.Forms.Control parentControl)
        {
            // Stored before the layout is set, because CalculateLayout resizes and invalidates
            // this control.
            _parentControl = parentControl;
                        
            _inputBox = new VirtualKeyboard.InputBox();
            
            // The loader gets the input box, shift and return keys, and afterwards exposes the
            // unscaled key widths, languages and layouts used below.
            _keyLayouts = KeyboardLoader.Load(_inputBox as VirtualKeyboard.InputBox, mShiftKey, mReturnKey);
            
            KeyWidth = KeyboardLoader.KeyWidth;
            SpaceWidth = KeyboardLoader.SpaceWidth;
            KeyWidth = LowResSupport.AdaptHorizontally(KeyWidth);
            SpaceWidth = LowResSupport.AdaptHorizontally(SpaceWidth);

            // The language key cycles only non-numeric layouts; numeric layouts are reached
            // through each layout's NumericName.
            mLanguages = new StringsCycler();
            foreach (string lang in KeyboardLoader.Languages)
            {
                if (lang != "numeric")
                    mLanguages.Add(lang);
            }

            // The first language becomes the starting layout and also the one the numeric toggle
            // returns to.
            CurrentLayout = _keyLayouts[mLanguages.GetNext()];
            _layoutBeforeSwitchingToNumeric = CurrentLayout;

            _keyPressedTimer.Tick += keyPressedTimer_Tick;
        }

        public void OnSizeChanged(EventArgs e)
        {
            CalculateLayout();
        }
        #endregion Construct & Init.

        #region Keyboard Logic
        /// <summary>
        /// Positions keys row by row: x restarts at LeftPadding for each row and grows by each
        /// key's width plus spacing, while y grows by KeyHeight plus spacing. The host is then
        /// sized to fit all rows; for example, four rows with KeyHeight 60, spacing 7 and paddings
        /// 30 and 20 give 30 + 240 + 28 + 20 = 318 pixels. Skipped outside the Normal state or when
        /// no layouts are loaded.
        /// </summary>
        private void CalculateLayout()
            {
            if (DisplayState != KeyboardDisplayState.Normal)
                return;

            if (_keyLayouts.Count == 0)
            {
                return;
            }

            int y = TopPadding;
            foreach (Key[] row in CurrentLayout.Keys)
            {
                int x = LeftPadding;
                foreach (Key key in row)
                {
                    key.Location = new Point(x, y);
                    x = x + key.Width + HorizontalKeySpacing;
                }
                y += KeyHeight + VerticalKeySpacing;
            }
            _parentControl.Height = TopPadding + CurrentLayout.Keys.Length * KeyHeight + CurrentLayout.Keys.Length * VerticalKeySpacing + BottomPadding;
            _parentControl.Invalidate();
        }
                      
        /// <summary>
        /// Draws every key of the current layout with its label; nothing is drawn while
        /// HideSmoothly is hiding the host or when the keyboard is minimised or in trackpad mode.
        /// </summary>
        public void OnPaint(PaintEventArgs e)
        {
            if (hiding)
                return;

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
           
            if (DisplayState == KeyboardDisplayState.Miminized || DisplayState == KeyboardDisplayState.TrackPad)
                return;

            // The key under the held pointer is drawn pressed, and it follows the pointer while
            // dragging.
            Key highlitedKey = null;
            if (_mousePressedLocation.HasValue)
            {
                highlitedKey = WhichKeyIsPressed(_mousePressedLocation.Value);
            }

            foreach (Key[] row in CurrentLayout.Keys)
            {
                foreach (Key key in row)
                {
                    // The language toggle is not drawn when fewer than two languages are loaded.
                    if (key.KeyType != KeyType.ToggleLanguage || mLanguages.Count > 1)
                    {
                        key.Draw(e.Graphics, highlitedKey == key, mShiftKey.IsShift());                
                        key.DrawString(e.Graphics, _parentControl.Font, CurrentLayout, mShiftKey.IsShift());
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first key in row order whose rounded shape contains the point, or null
        /// outside every key or when the keyboard is not in the Normal state.
        /// </summary>
        private Key WhichKeyIsPressed(Point cursorLocation)
        {
            if (_displayState != KeyboardDisplayState.Normal)
                return null;

            foreach (Key[] row in CurrentLayout.Keys)
            {
                foreach (Key key in row)
                {
                    if (key.IsPointIncluded(cursorLocation))
                    {
                        return key;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Zero keeps DrawBubble's bubble the same size as the key.
        /// </summary>
        const double BubbleExpandFactor = 0d;

        /// <summary>
        /// Applies one press: Press runs first so that shift's state is updated before the switch,
        /// and then the key type decides the action. Return, backspace and character presses only
        /// take effect when the matching event has a subscriber. Backspace and character events are
        /// posted with BeginInvoke, so their handlers run after this method returns, while
        /// ReturnPressed runs synchronously before the preview is cleared.
        /// </summary>
        private void DoPressKey(Key key)
        {
            if (DisplayState != KeyboardDisplayState.Normal)
                return;

            key.Press();

            switch (key.KeyType)
            {
                case KeyType.Return:
                    if (ReturnPressed != null)
                    {
                        ReturnPressed(this, EventArgs.Empty);
                        ClearInput();
                        _parentControl.Invalidate();
                    }
                    return;
                case KeyType.Backspace:
                    if (BackspacePressed != null)
                    {
                        _parentControl.BeginInvoke(BackspacePressed);

                        if (_inputBox.KeyCode.Length > 0)
                        {
                            _inputBox.KeyCode = _inputBox.KeyCode.Remove(_inputBox.KeyCode.Length - 1, 1);
                            _parentControl.Invalidate();
                        }
                    }

                    return;
                case KeyType.ToggleAlphaToNumeric:
                    // Entering numeric remembers the current layout and loads its NumericName
                    // layout; leaving restores the remembered one.
                    if (CurrentLayout.IsNumeric)
                    {
                        CurrentLayout = _layoutBeforeSwitchingToNumeric;
                    }
                    else
                    {
                        _layoutBeforeSwitchingToNumeric = CurrentLayout;
                        CurrentLayout = _keyLayouts[CurrentLayout.NumericName];
                    }
                    _parentControl.Invalidate();
                    return;
                case KeyType.ToggleLanguage:
                    // Moves to the language after the current layout's name and makes it the new
                    // return target for the numeric toggle.
                    CurrentLayout = _keyLayouts[mLanguages.GetNextAfter(CurrentLayout.Name)];
                    _layoutBeforeSwitchingToNumeric = CurrentLayout;
                    _parentControl.Invalidate();
                    return;
                case KeyType.Shift:
                    _parentControl.Invalidate();
                    return;
                case KeyType.InputBox:
                    return;
                case KeyType.None:
                    return;
                default:
                       if (KeyPressed != null)
                    {
                        string keyCode = key.KeyCode;
                           // Case follows shift in both the one-shot and locked states, using the
                           // current culture's ToUpper and ToLower.
                           if (mShiftKey.IsShift())
                        {
                            keyCode = keyCode.ToUpper();
                        }
                        else
                        {
                            keyCode = keyCode.ToLower();
                        }
                        _parentControl.BeginInvoke(KeyPressed, keyCode);
                        // The preview gets the same cased text the event carries, and then a
                        // one-shot shift is released.
                        _inputBox.KeyCode = _inputBox.KeyCode + keyCode;
                        mShiftKey.OtherKeyPressed();
                    }
                    return;
            }
        }

        /// <returns>true if mouse down over a key, false otherwise</returns>
        public bool OnMouseDown(MouseEventArgs e)
        {
            // Only the left button counts. The location is kept for highlighting even off a key,
            // but the repeat timer starts only over a key.
            if (e.Button != MouseButtons.Left)
            {
                return false;
            }
            _mousePressedLocation = e.Location;
            Key k = WhichKeyIsPressed(e.Location);
            if (k != null)
            {
                // Cleared so that the first tick of this hold switches the timer to the faster
                // repeat interval.
                _repeatStarted = false;
                _keyPressedTimer.Interval = KeyPressedInitialInterval;
                _keyPressedTimer.Start();
            }
            _parentControl.Invalidate();
            return (k != null);
        }

        /// <summary>
        /// Set on the first repeat of a hold, when the timer switches to
        /// KeyPressedSubsequentInterval.
        /// </summary>
        private bool _repeatStarted = false;

        /// <summary>
        /// Repeats the held key by comparing the key under the live cursor with the key under the
        /// last pressed or dragged location, and stops the timer when they differ or no key is
        /// there. The timer runs only between OnMouseDown over a key and OnMouseUp, so the stored
        /// location is set whenever it ticks. With 700 and 300 ms, a held key repeats at 700 ms,
        /// 1000 ms, 1300 ms and so on.
        /// </summary>
        private void keyPressedTimer_Tick(object sender, EventArgs e)
        {
            var location = _parentControl.PointToClient(Cursor.Position);
            Key currentKey = WhichKeyIsPressed(location);
            Key clickedKey = WhichKeyIsPressed(_mousePressedLocation.Value);
            if (currentKey != clickedKey || clickedKey == null)
            {
                _keyPressedTimer.Stop();
                return;
            }
            DoPressKey(currentKey);
            if (_repeatStarted == false)
            {
                _repeatStarted = true;
                _keyPressedTimer.Interval = KeyPressedSubsequentInterval;
            }
            _parentControl.Invalidate();
        }

        public void OnMouseUp(MouseEventArgs e)
        {
            // Ends any repeat and clears the highlight.
            _keyPressedTimer.Stop();
            _mousePressedLocation = null;
            _parentControl.Invalidate();
        }

        public void OnMouseClick(MouseEventArgs e)
        {
            // A left click presses the key under the release point through DoPressKey, so a tap
            // produces a character without the repeat timer firing.
            if (e.Button == MouseButtons.Left)
            {
                Key key = WhichKeyIsPressed(e.Location);
                if (key != null)
                {
                    DoPressKey(key);
                }
            }
        }

        public void OnMouseMove(MouseEventArgs e)
        {
            // Only drags with the left button move the highlight and the location the repeat timer
            // checks.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            _mousePressedLocation = e.Location;

            _parentControl.Invalidate();
        }
        #endregion Keyboard Logic

        #region Mess
        /// <summary>
        /// Slides the host up into place: it starts SmoothShowingSteps steps of Height /
        /// SmoothShowingSteps below its location and ends exactly there at i = 0. Each step
        /// repaints and sleeps on the calling thread, which therefore waits (steps + 1) × 30 ms.
        /// Example: 8 steps and a 318-pixel host give a 39-pixel step, starting 312 pixels low.
        /// </summary>
        public void ShowSmoothly()
        {
            _parentControl.Visible = true;
            _parentControl.BringToFront();
            Point tmpLocation = _parentControl.Location;
            for (int i = SmoothShowingSteps; i >= 0; --i)
            {
                _parentControl.Location = new Point(tmpLocation.X, tmpLocation.Y + i * (_parentControl.Height / SmoothShowingSteps));
                _parentControl.Refresh();
                Thread.Sleep(SmoothShowingStepInterval);
            }
        }
        private bool hiding = false;

        public void HideSmoothly()
        {
            // Hides at once without sliding. The hiding flag makes OnPaint draw nothing while Hide
            // runs, and the location taken before hiding is reassigned afterwards.
            hiding = true;
            Point oldPosition = _parentControl.Location;
            _parentControl.Hide();
            _parentControl.Location = oldPosition;
            hiding = false;
        }

        public void ToggleVisibiltySmoothly()
        {
            // Hides a visible host or slides a hidden one into view.
            if (_parentControl.Visible == true)
            {
                HideSmoothly();
            }
            else
            {
                ShowSmoothly();
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            HideSmoothly();
        }

        public void ClearInput()
        {
            // Clears only the preview text; no event is raised and the host is not repainted here.
            _inputBox.KeyCode = string.Empty;
        }

        public void SetInput(string text)
        {
            // Replaces the preview text; if it is too long, its leading characters are trimmed
            // when drawn.
            _inputBox.KeyCode = text;
        }
        #endregion

        #region Member Variables
        /// <summary>
        /// Control the keyboard draws on, resizes, moves, shows and hides.
        /// </summary>
        private Control _parentControl;
        /// <summary>
        /// Cycles the language layout names: GetNext picks the first at start, and GetNextAfter
        /// picks the one after the current layout.
        /// </summary>
        private StringsCycler mLanguages;
        #endregion Member Variables
    }
}
