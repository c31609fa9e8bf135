/*
 * Shows the machine's battery charge as a button whose colour is blended from MinColor toward
 * MaxColor by the charge percentage. A DispatcherTimer created in the constructor polls the
 * Windows Forms power status every RefreshInterval while AutoRefresh is true. Each poll writes
 * IsCharging and BatteryPercentage. The percentage change callback then announces BatteryColor so
 * bindings reread it. The AutoRefresh and RefreshInterval callbacks both reach into that same
 * timer.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Exodus.Controls.ExtensionMethods;

namespace Exodus.Controls.Controls
{
    public class BatteryIndicator : Button, INotifyPropertyChanged
    {
        /// <summary>
        /// Held on a 0 to 100 scale. Its change callback is what makes BatteryColor refresh, since
        /// BatteryColor is computed and has no dependency property of its own.
        /// </summary>
        public static readonly DependencyProperty BatteryPercentageProperty =
            DependencyProperty.Register("BatteryPercentage", typeof(double), typeof(BatteryIndicator),
                                        new UIPropertyMetadata(0.0, OnBatteryPercentageChanged));

        public static readonly DependencyProperty IsChargingProperty =
            DependencyProperty.Register("IsCharging", typeof(bool), typeof(BatteryIndicator),
                                        new UIPropertyMetadata(false));

        /// <summary>
        /// Defaults to true, so a new indicator starts polling straight away. The change callback
        /// turns the timer on or off.
        /// </summary>
        public static readonly DependencyProperty AutoRefreshProperty =
            DependencyProperty.Register("AutoRefresh", typeof(bool), typeof(BatteryIndicator),
                                        new UIPropertyMetadata(true, OnAutoRefreshChanged));

        /// <summary>
        /// Defaults to five seconds. The constructor reads it once, and the change callback keeps
        /// the timer in step afterwards.
        /// </summary>
        public static readonly DependencyProperty RefreshIntervalProperty =
            DependencyProperty.Register("RefreshInterval", typeof(TimeSpan), typeof(BatteryIndicator),
                                        new UIPropertyMetadata(TimeSpan.FromSeconds(5), OnRefreshIntervalChanged));

        public static readonly DependencyProperty MinColorProperty =
            DependencyProperty.Register("MinColor", typeof(Color), typeof(BatteryIndicator),
                                        new UIPropertyMetadata(Color.FromRgb(255, 0, 40)));

        public static readonly DependencyProperty MaxColorProperty =
            DependencyProperty.Register("MaxColor", typeof(Color), typeof(BatteryIndicator),
                                        new UIPropertyMetadata(ExtendedProgressBar.DefaultProgressColor));

        /// <summary>
        /// Raised here only for BatteryColor, the one value bindings cannot watch as a dependency
        /// property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public double BatteryPercentage
        {
            get { return (double)GetValue(BatteryPercentageProperty); }
            set { SetValue(BatteryPercentageProperty, value); }
        }

        public bool IsCharging
        {
            get { return (bool)GetValue(IsChargingProperty); }
            set { SetValue(IsChargingProperty, value); }
        }

        public bool AutoRefresh
        {
            get { return (bool)GetValue(AutoRefreshProperty); }
            set { SetValue(AutoRefreshProperty, value); }
        }

        public TimeSpan RefreshInterval
        {
            get { return (TimeSpan)GetValue(RefreshIntervalProperty); }
            set { SetValue(RefreshIntervalProperty, value); }
        }

        public Color MinColor
        {
            get { return (Color)GetValue(MinColorProperty); }
            set { SetValue(MinColorProperty, value); }
        }

        public Color MaxColor
        {
            get { return (Color)GetValue(MaxColorProperty); }
            set { SetValue(MaxColorProperty, value); }
        }

        /// <summary>
        /// Each channel is interpolated on its own, and a new brush is built on every read. With a
        /// MinColor red of 255, a MaxColor red of 0 and 40 percent charge, red comes out as 255 +
        /// (0 - 255) * 0.4 = 153.
        /// </summary>
        public Brush BatteryColor
        {
            get
            {
                Color color = Color.FromArgb(
                    CalculatePercentageDiff(MinColor.A, MaxColor.A),
                    CalculatePercentageDiff(MinColor.R, MaxColor.R),
                    CalculatePercentageDiff(MinColor.G, MaxColor.G),
                    CalculatePercentageDiff(MinColor.B, MaxColor.B)
                    );
                return new SolidColorBrush(color);
            }
        }

        static BatteryIndicator()
        {
            // Makes WPF look up the default style keyed by this type rather than the Button style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BatteryIndicator), new FrameworkPropertyMetadata(typeof(BatteryIndicator)));
        }

        /// <summary>
        /// Shared by the constructor and the AutoRefresh and RefreshInterval callbacks. It ticks on
        /// the dispatcher thread that created it, so the tick handler can set dependency properties
        /// directly.
        /// </summary>
        private readonly DispatcherTimer _timerQueryBatteryStatus = new DispatcherTimer();

        public BatteryIndicator()
        {
            _timerQueryBatteryStatus = new DispatcherTimer();
            _timerQueryBatteryStatus.Tick += OnTimerQueryBatteryStatus;
            // Read once here. Later changes arrive through OnRefreshIntervalChanged.
            _timerQueryBatteryStatus.Interval = RefreshInterval;

            if (AutoRefresh)
                _timerQueryBatteryStatus.Start();

            Loaded += (s, e) => _timerQueryBatteryStatus.IsEnabled = AutoRefresh;
            Unloaded += (s, e) => _timerQueryBatteryStatus.Stop();

            // Reads the power status once so the gauge shows real values before the first tick.
            UpdateBatteryState();
        }

        /// <summary>
        /// The new value is already stored. This only tells listeners that the colour derived from
        /// it has changed.
        /// </summary>
        private static void OnBatteryPercentageChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as BatteryIndicator).PropertyChanged.Raise(sender, "BatteryColor");
        }

        private static void OnAutoRefreshChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as BatteryIndicator)._timerQueryBatteryStatus.IsEnabled = (bool)e.NewValue;
        }

        private static void OnRefreshIntervalChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as BatteryIndicator)._timerQueryBatteryStatus.Interval = (TimeSpan)e.NewValue;
        }

        /// <summary>
        /// Linear blend between two channel values by BatteryPercentage / 100. The result stays
        /// between min and max while the percentage is within 0 to 100, and the byte cast drops any
        /// fraction.
        /// </summary>
        private byte CalculatePercentageDiff(byte min, byte max)
        {
            return (byte)(min + (max - min) * (BatteryPercentage / 100));
        }

        private void OnTimerQueryBatteryStatus(object sender, EventArgs e)
        {
            if (AutoRefresh)
                UpdateBatteryState();
        }

        private void UpdateBatteryState()
        {
            // Counts as charging whenever the machine runs on mains power.
            this.IsCharging = System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus ==
                              System.Windows.Forms.PowerLineStatus.Online;
            // BatteryLifePercent is a fraction from 0 to 1, so 0.87 becomes 87.
            this.BatteryPercentage = Convert.ToDouble(System.Windows.Forms.SystemInformation.PowerStatus.BatteryLifePercent * 100);
        }
    }
}
