/*
 * Counts down from Timeout and shows the seconds left. Setting Timeout starts the count (null stops
 * it); when it reaches zero the count stops and ElapsedCommand runs. Its look is the default style
 * in Themes/Generic.xaml.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Exodus.Controls.Controls
{
    public class CountdownControl : Control
    {
        public static readonly DependencyProperty TimeoutProperty =
            DependencyProperty.Register("Timeout", typeof(TimeSpan?), typeof(CountdownControl),
                                        new UIPropertyMetadata(null, OnTimeoutChanged));

        private static readonly DependencyPropertyKey RemainingPropertyKey =
            DependencyProperty.RegisterReadOnly("Remaining", typeof(TimeSpan), typeof(CountdownControl),
                                                new UIPropertyMetadata(TimeSpan.Zero));
        public static readonly DependencyProperty RemainingProperty = RemainingPropertyKey.DependencyProperty;

        public static readonly DependencyProperty ElapsedCommandProperty =
            DependencyProperty.Register("ElapsedCommand", typeof(ICommand), typeof(CountdownControl), new UIPropertyMetadata(null));

        private readonly DispatcherTimer _timer;
        private DateTime _end;

        static CountdownControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CountdownControl), new FrameworkPropertyMetadata(typeof(CountdownControl)));
        }

        public CountdownControl()
        {
            _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
            _timer.Tick += OnTick;
        }

        public TimeSpan? Timeout
        {
            get { return (TimeSpan?)GetValue(TimeoutProperty); }
            set { SetValue(TimeoutProperty, value); }
        }

        public TimeSpan Remaining
        {
            get { return (TimeSpan)GetValue(RemainingProperty); }
            private set { SetValue(RemainingPropertyKey, value); }
        }

        public ICommand ElapsedCommand
        {
            get { return (ICommand)GetValue(ElapsedCommandProperty); }
            set { SetValue(ElapsedCommandProperty, value); }
        }

        private static void OnTimeoutChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var countdown = (CountdownControl)sender;
            var timeout = (TimeSpan?)e.NewValue;
            if (timeout == null)
            {
                countdown._timer.Stop();
                return;
            }
            countdown._end = DateTime.UtcNow + timeout.Value;
            countdown.Remaining = timeout.Value;
            countdown._timer.Start();
        }

        private void OnTick(object sender, EventArgs e)
        {
            TimeSpan remaining = _end - DateTime.UtcNow;
            if (remaining > TimeSpan.Zero)
            {
                Remaining = remaining;
                return;
            }

            _timer.Stop();
            Remaining = TimeSpan.Zero;
            ICommand elapsed = ElapsedCommand;
            if (elapsed != null && elapsed.CanExecute(null))
                elapsed.Execute(null);
        }
    }
}
