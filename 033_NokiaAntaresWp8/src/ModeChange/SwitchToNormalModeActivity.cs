/*
 * Brings the device into normal (NCSD) mode from whichever mode is currently ready. UEFI is
 * checked first, then label. Each path sends its switch-to-NCSD command and then polls the NCSD
 * dependency in five-second steps until it is ready. A device already in NCSD is left alone, and a
 * device with no ready mode gets an InvalidOperationException. The selected connection stays
 * locked throughout and is unlocked and refreshed in finally, even after a timeout.
 */
namespace Nokia.Antares.Wp8.ModeChange
{
    using System;

    using Nokia.Antares.Untestable;
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Antares.Wp8.Connectivity;

    [Wp8Contract]
    public sealed class SwitchToNormalModeActivity : Activity.Activity
    {
        [Dependency]
        internal IMurzimNcsd CastorMurzimNcsd;

        [Dependency]
        internal IMurzimLabel CastorMurzimLabel;

        [Dependency]
        internal IMurzimUefi CastorMurzimUefi;

        [Dependency]
        internal IActionContext ActionContext;

        /// <summary>
        /// Poll budget in seconds, 180 by default.
        /// </summary>
        private readonly int timeoutSeconds;

        public SwitchToNormalModeActivity(int timeoutSecondsCount = 180)
        {
            this.timeoutSeconds = timeoutSecondsCount;
        }

        protected override void ExecuteCore()
        {
            // The lock precedes the try, so a failed lock skips the unlock.
            ActionContext.Execute(new LockSelectedConnectionCommand(), CancellationToken);
            try
            {
                if (CastorMurzimUefi.IsReady)
                {
                    SwitchFromUefi();
                }
                else if (CastorMurzimLabel.IsReady)
                {
                    SwitchFromLabel();
                }
                else if (!CastorMurzimNcsd.IsReady)
                {
                    throw new InvalidOperationException("Cannot change the mode.");
                }
            }
            finally
            {
                ActionContext.Execute(new UnLockSelectedConnectionCommand(), CancellationToken);
                ActionContext.Execute(new RefreshSelectedConnectionCommand(), CancellationToken);
            }
        }

        private void SwitchFromLabel()
        {
            var command = new SwitchFromLabelToNcsdModeCommand();
            ActionContext.Execute(command, CancellationToken);
            WaitForNcsdMode();
        }

        private void SwitchFromUefi()
        {
            var command = new SwitchFromUefiToNcsdModeCommand();
            ActionContext.Execute(command, CancellationToken);
            WaitForNcsdMode();
        }

        private void WaitForNcsdMode()
        {
            // Number of five-second polls, rounded up, so 180 s gives 36 and 12 s gives 3. The
            // check comes after the sleep, so a budget of 0 still sleeps once before timing out.
            int count = (int)Math.Ceiling(timeoutSeconds / new decimal(5));
            while (!CastorMurzimNcsd.IsReady)
            {
                ActionContext.Execute(new SleepCommand(5000), CancellationToken);

                // Refreshes the NCSD state that the while condition reads next.
                CastorMurzimNcsd.UpdateState();

                count--;

                if (count <= 0)
                {
                    throw new TimeoutException("Could not switch to normal mode.");
                }
            }

            // wait so that the target has time to establish all connections.
            ActionContext.Execute(new SleepCommand(5000), CancellationToken);
        }
    }
}
