using System.Threading;
using Nokia.Antares.Activity;

namespace Nokia.Antares.Wp8.CurrentMeasurement
{
    /// <summary>
    /// Event to notify about a measured current value during the current measurement test.
    /// </summary>
    public class CurrentMeasurementTestProgressEvent : ActionEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurrentMeasurementTestProgressEvent"/> class.
        /// </summary>
        /// <param name="testName">Name of the test.</param>
        /// <param name="current">Current value.</param>
        /// <param name="token">Cancellation token.</param>
        public CurrentMeasurementTestProgressEvent(CurrentMeasurementTestTypeEnum testName, int current, CancellationToken token)
            : base(token)
        {
            this.TestName = testName;
            this.Current = current;
        }

        /// <summary>
        /// Current value.
        /// </summary>
        public int Current { get; private set; }

        /// <summary>
        /// Name of the test.
        /// </summary>
        public CurrentMeasurementTestTypeEnum TestName { get; private set; }
    }
}
