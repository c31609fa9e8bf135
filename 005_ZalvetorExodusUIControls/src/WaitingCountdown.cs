/*
 * Runs a seconds countdown that shows a zero-padded number under an image, driven by a Windows
 * Forms timer set to 1000 ms. The constructor fixes a default period and the caller data. Start
 * copies a period into the live counter, attaches Timer_Tick and starts the timer. Each tick
 * decrements the counter, reports it through UpdateCounter and refreshes the label until the
 * counter reaches zero; then Stop detaches the handler and Timeout fires. The width is recomputed
 * from the format mask whenever the font or padding changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public partial class WaitingCountdown : UserControl
    {
        /// <summary>
        /// Period in seconds used by the parameterless constructor, since each timer tick is one
        /// second.
        /// </summary>
        private const int defaultWaitingPeriod = 15;

        private object userData;
        /// <summary>
        /// Period given at construction, which Start() without an argument reuses, while
        /// waitingPeriod holds the period of the current run.
        /// </summary>
        private int instanceWaitingPeriod;
        private int waitingPeriod;
        /// <summary>
        /// Seconds left in the current run; it begins at zero, so a new control shows 00 for the
        /// default 15 until Start is called.
        /// </summary>
        private int counter;
        /// <summary>
        /// String of zeros as long as the largest value, used both to pad the label and to measure
        /// its width.
        /// </summary>
        private string formatMask;

        /// <summary>
        /// Raised on every tick with the run's period, the seconds left and the user data.
        /// </summary>
        public event UpdateHandler UpdateCounter;

        /// <summary>
        /// Raised once, after the timer has stopped, with the period and the user data.
        /// </summary>
        public event TimeoutHandler Timeout;

        /// <summary>
        /// Creates new instance of the control with default waiting period and no user data.
        /// </summary>
        public WaitingCountdown()
            : this(defaultWaitingPeriod, null) { }

        /// <summary>
        /// Creates new instance of the control with specified waiting period and no user data.
        /// </summary>
        /// <param name="waitingPeriod">Waiting period. Have to be non-negative.</param>
        /// <exception cref="System.ArgumentException">If waiting period is negative value.</exception>
        public WaitingCountdown(int waitingPeriod)
            : this(waitingPeriod, null) { }

        /// <summary>
        /// Creates new instance of the control with specified waiting period and user data.
        /// </summary>
        /// <param name="waitingPeriod">Waiting period. Have to be non-negative.</param>
        /// <param name="userData">Custom user data.</param>
        /// <exception cref="System.ArgumentException">If waiting period is negative value.</exception>
        public WaitingCountdown(int waitingPeriod, object userData)
        {
            if (waitingPeriod < 0)
            {
                throw new ArgumentException("Waiting period cann't be negative.");
            }
            InitializeComponent();
            this.instanceWaitingPeriod = waitingPeriod;
            this.userData = userData;
            // The mask must exist before the label is formatted, and the size handlers below read
            // it too.
            this.SetFormatMask(this.instanceWaitingPeriod);
            this.UpdateCounterLabel();
            this.FontChanged += (s, e) => this.UpdatePreferredSize();
            this.PaddingChanged += (s, e) => this.UpdatePreferredSize();
        }

        /// <summary>
        /// The space between image and label.
        /// </summary>
        [Description("The space between image and label.")]
        [Category("Layout")]
        public int SpaceBetweenImageAndLabel
        {
            // Row 1 is the absolute-height spacer between the image in row 0 and the counter in
            // row 2; the float height is truncated on read.
            get { return (int)this.tableLayoutMain.RowStyles[1].Height; }
            set { this.tableLayoutMain.RowStyles[1].Height = value; }
        }

        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        [Description("The foreground color of the control.")]
        [Category("Appearance")]
        public override Color ForeColor
        {
            // Only the counter label's color is routed here; the image and the base control color
            // are left unchanged.
            get { return this.labelCounter.ForeColor; }
            set { this.labelCounter.ForeColor = value; }
        }

        /// <summary>
        /// Starts counter with default waiting period.
        /// </summary>
        public void Start()
        {
            this.Start(this.instanceWaitingPeriod);
        }

        /// <summary>
        /// Starts counter with specified waiting period.
        /// </summary>
        /// <param name="waitingPeriod">Waiting period. Have to be non-negative.</param>
        /// <exception cref="System.ArgumentException">If waiting period is negative value.</exception>
        /// <exception cref="System.InvalidOperationException">If counter has started.</exception>
        public void Start(int waitingPeriod)
        {
            if (waitingPeriod < 0)
            {
                throw new ArgumentException("Waiting period cann't be negative.");
            }
            // The Tick handler is attached once per run, so a second start would attach it twice
            // and make each tick count down by two.
            if (this.timer.Enabled)
            {
                throw new InvalidOperationException("Attempt to start active counter.");
            }
            // Example: Start(3) shows 3, and the ticks report 2, 1 and 0, the last of which stops
            // the timer and raises Timeout; with 0, the first tick reports -1 and then times out.
            this.waitingPeriod = waitingPeriod;
            this.counter = this.waitingPeriod;
            this.SetFormatMask(this.waitingPeriod);
            this.UpdateCounterLabel();
            this.timer.Tick += Timer_Tick;
            this.timer.Start();

        }

        /// <summary>
        /// Stops counter.
        /// </summary>
        public void Stop()
        {
            // Returning early avoids removing a handler that Start never attached.
            if (!this.timer.Enabled) {
                return;
            }
            this.timer.Stop();
            this.timer.Tick -= Timer_Tick;
        }

        private void SetFormatMask(int maxValue)
        {
            // Example: 120 gives the mask 000, so 5 shows as 005 and the label keeps one width for
            // the whole run.
            this.formatMask = new string('0', maxValue.ToString().Length);
        }
        
        private void UpdatePreferredSize()
        {
            using (Graphics graphics = this.CreateGraphics())
            {
                // Measuring the all-zero mask gives the width of the widest number the run can
                // show.
                SizeF size = graphics.MeasureString(this.formatMask, this.labelCounter.Font, int.MaxValue);
                Size textSize = Size.Ceiling(size);
                // The width is the larger of the image width and the text width, plus the
                // horizontal padding; the height is kept as it is.
                this.Size = new Size(Math.Max(this.pictureBoxWaiting.Image == null ? 0 : this.pictureBoxWaiting.Image.Width, textSize.Width) + this.Padding.Horizontal, this.Height);
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Because the decrement comes before the callbacks, listeners see the count after this
            // second has passed.
            this.counter--;

            if(UpdateCounter != null)
            {
                UpdateCounter(this.waitingPeriod, counter, this.userData);
            }

            // At zero the label is not refreshed, and the timer is stopped before Timeout, so a
            // handler can call Start again without hitting the active-counter check.
            if (this.counter > 0)
            {
                this.UpdateCounterLabel();
                return;
            }

            this.Stop();

            if (Timeout != null)
            {
                Timeout(this.waitingPeriod, this.userData);
            }
        }

        private void UpdateCounterLabel()
        {
            // The text update goes through ControlExtension.GUI and uses the mask as a custom
            // numeric format string.
            ControlExtension.GUI(this, () => this.labelCounter.Text = this.counter.ToString(this.formatMask));
        }
    }
}
