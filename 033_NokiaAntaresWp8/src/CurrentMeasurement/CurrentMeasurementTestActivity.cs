/*
 * Measures how much the raw battery-current ADC reading changes when three loads are switched: the
 * display pattern, the light channels and the vibra motor. Each phase takes a first reading,
 * switches the load, waits 500 ms, takes a second reading, publishes both as progress events and
 * keeps the difference. After every phase a finally block puts the load back in its baseline state
 * and waits again. The test passes only when all three differences are above their thresholds.
 */
using Nokia.Antares.Activity;
using Nokia.Antares.Command;
using Nokia.Antares.Containers;
using Nokia.Antares.Query;
using Nokia.Antares.Untestable;
using Nokia.Antares.Wp8.Adaptation;
using Nokia.Antares.Wp8.DisplayTest;
using Nokia.Antares.Wp8.LightTest;
using Nokia.Antares.Wp8.VibraTest;
using Nokia.CareSuite.ProductAdaptation;

namespace Nokia.Antares.Wp8.CurrentMeasurement
{
    /// <summary>
    /// Current Measurement (ADC) test activity.
    /// </summary>
    [Wp8Contract]
    public sealed class CurrentMeasurementTestActivity : Activity<bool>
    {
        /// <summary>
        /// Event storage container.
        /// </summary>
        [Dependency]
        internal EventPipe EventPipe = null;

        /// <summary>
        /// Instance of Chitest.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest = null;

        /// <summary>
        /// Instance of ActionContext.
        /// </summary>
        [Dependency]
        internal IActionContext ActionContext = null;

        /// <summary>
        /// Phases run in a fixed order, and the result is computed only if none of them throws; an
        /// exception propagates after its phase's finally block has run.
        /// </summary>
        protected override bool ExecuteCore()
        {
            this.ActionContext.Execute(new VerifyChiReadyCommand(), this.CancellationToken);

            // Baseline before any reading: display fully on, every light channel off and vibra
            // off, then a 500 ms wait.
            this.ActionContext.Execute(new DisplayPatternAllOnCommand(), this.CancellationToken);
            this.ActionContext.Execute(new SetAllChannelsOffCommand(), this.CancellationToken);
            this.ActionContext.Execute(new VibraOffCommand(), this.CancellationToken);
            this.Sleep(500);

            // These two query objects are reused in all three phases; each Execute replaces
            // Result, so each difference uses the readings of its own phase.
            var loValueQuery = new ReadBatteryUsageRawValueQuery();
            var hiValueQuery = new ReadBatteryUsageRawValueQuery();

            int displayResult;

            try
            {
                this.ActionContext.Execute(loValueQuery, this.CancellationToken);
                this.EventPipe.Publish(new CurrentMeasurementTestProgressEvent(CurrentMeasurementTestTypeEnum.DisplayLo, loValueQuery.Result, this.CancellationToken));

                // The second display reading is taken after the pattern is switched to all off.
                this.ActionContext.Execute(new DisplayPatternAllOffCommand(), this.CancellationToken);
                this.Sleep(500);
                this.ActionContext.Execute(hiValueQuery, this.CancellationToken);

                this.EventPipe.Publish(new CurrentMeasurementTestProgressEvent(CurrentMeasurementTestTypeEnum.DisplayHi, hiValueQuery.Result, this.CancellationToken));

                this.ActionContext.Execute(new DisplayPatternAllOnCommand(), this.CancellationToken);

                // Example: a first reading of 200 and a second of 300 give a displayResult of 100,
                // which passes the display threshold of 80.
                displayResult = hiValueQuery.Result - loValueQuery.Result;
            }
            finally
            {
                this.ActionContext.Execute(new DisplayPatternAllOnCommand(), this.CancellationToken);
                this.Sleep(500);
            }

            int keypadResult;

            try
            {
                var channelsQuery = new ReadLightChannelsQuery();
                this.ActionContext.Execute(channelsQuery, this.CancellationToken);

                this.ActionContext.Execute(loValueQuery, this.CancellationToken);
                this.EventPipe.Publish(new CurrentMeasurementTestProgressEvent(CurrentMeasurementTestTypeEnum.LightLo, loValueQuery.Result, this.CancellationToken));

                // Switches on the channels the device just reported, not a fixed set.
                this.ActionContext.Execute(new SetChannelsOnCommand(channelsQuery.Result), this.CancellationToken);
                this.Sleep(500);
                this.ActionContext.Execute(hiValueQuery, this.CancellationToken);

                this.EventPipe.Publish(new CurrentMeasurementTestProgressEvent(CurrentMeasurementTestTypeEnum.LightHi, hiValueQuery.Result, this.CancellationToken));

                this.ActionContext.Execute(new SetAllChannelsOffCommand(), this.CancellationToken);

                // keypadResult holds the light-channel difference and is compared against 25 at
                // the end.
                keypadResult = hiValueQuery.Result - loValueQuery.Result;
            }
            finally
            {
                this.ActionContext.Execute(new SetAllChannelsOffCommand(), this.CancellationToken);
                this.Sleep(500);
            }

            int vibraResult;

            try
            {
                this.ActionContext.Execute(loValueQuery, this.CancellationToken);
                this.EventPipe.Publish(new CurrentMeasurementTestProgressEvent(CurrentMeasurementTestTypeEnum.VibraLo, loValueQuery.Result, this.CancellationToken));

                // Vibra is driven at power 100 for the second reading.
                const int VibraPower = 100;
                this.ActionContext.Execute(new VibraOnCommand(VibraPower), this.CancellationToken);
                this.Sleep(500);
                this.ActionContext.Execute(hiValueQuery, this.CancellationToken);

                this.EventPipe.Publish(new CurrentMeasurementTestProgressEvent(CurrentMeasurementTestTypeEnum.VibraHi, hiValueQuery.Result, this.CancellationToken));
                this.ActionContext.Execute(new VibraOffCommand(), this.CancellationToken);

                vibraResult = hiValueQuery.Result - loValueQuery.Result;
            }
            finally
            {
                this.ActionContext.Execute(new VibraOffCommand(), this.CancellationToken);
                this.Sleep(500);
            }

            // All three comparisons are strict: a difference equal to 80 or 25 fails, and a
            // negative difference, where the second reading is lower, also fails.
            return displayResult > 80 && keypadResult > 25 && vibraResult > 25;
        }

        /// <summary>
        /// Waits by running a SleepCommand through ActionContext with the activity's cancellation
        /// token.
        /// </summary>
        private void Sleep(int miliseconds)
        {
            this.ActionContext.Execute(new SleepCommand(miliseconds), this.CancellationToken);
        }
    }
}
