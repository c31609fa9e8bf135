/*
 * Brings the device into CHI test mode. From NCSD it sends the switch-to-test command and waits
 * for CHI. From UEFI it first goes to NCSD, waits for it, and then takes the same NCSD path. If
 * CHI is already ready nothing is sent; otherwise, with no ready mode, an
 * InvalidOperationException is thrown. Both waits poll every five seconds within the same timeout,
 * then sleep 20 seconds once ready. The selected connection is locked throughout and is unlocked
 * and refreshed in finally.
 */
namespace Nokia.Antares.Wp8.ModeChange
{
    using System;

    using Nokia.Antares.Untestable;
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Antares.Wp8.Connectivity;

    [Wp8Contract]
    public sealed class SwitchToTestModeActivity : Activity.Activity
    {
        [Dependency]
        internal IMurzimNcsd MurzimNcsd;

        [Dependency]
        internal IChiTest ChiTest;

        [Dependency]
        internal IMurzimUefi MurzimUefi;

        [Dependency]
        internal IActionContext ActionContext;

        /// <summary>
        /// Seconds allowed for each wait, 180 by default.
        /// </summary>
        private readonly int timeoutSeconds;

        public SwitchToTestModeActivity(int timeoutSecondsCount = 180)
        {
            this.timeoutSeconds = timeoutSecondsCount;
        }

        protected override void ExecuteCore()
        {
            // The lock is taken before the try, so a failed lock skips the unlock in finally.
            ActionContext.Execute(new LockSelectedConnectionCommand(), CancellationToken);
            try
            { 
                if (MurzimNcsd.IsReady)
                {
                    SwitchFromNcsd();
                }
                else if (MurzimUefi.IsReady)
                {
                    SwitchFromUefi();
                }
                else if (!ChiTest.IsReady)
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

        /// <summary>
        /// Each wait gets its own full budget, so starting from UEFI the worst case is about twice
        /// the timeout plus both 20-second settle sleeps.
        /// </summary>
        private void SwitchFromUefi()
        {
            var command = new SwitchFromUefiToNcsdModeCommand();
            ActionContext.Execute(command, CancellationToken);
            WaitForNcsdMode();
            // Calls SwitchFromNcsd directly without re-checking readiness, because WaitForNcsdMode
            // only returns once NCSD reports ready.
            SwitchFromNcsd();
        }

        private void SwitchFromNcsd()
        {
            var command = new SwitchFromNcsdToChiTestModeCommand();
            ActionContext.Execute(command, CancellationToken);
            WaitForChiMode();
        }

        private void WaitForChiMode()
        {
            // Five-second polls, rounded up, so the default 180 s gives 36 polls before the
            // TimeoutException.
            int count = (int)Math.Ceiling(timeoutSeconds / new decimal(5));
            while (!ChiTest.IsReady)
            {
                ActionContext.Execute(new SleepCommand(5000), CancellationToken);

                ChiTest.UpdateState();

                count--;

                if (count <= 0)
                {
                    throw new TimeoutException("Could not switch to test mode.");
                }
            }

            // wait so that the target has time to establish all connections
            ActionContext.Execute(new SleepCommand(20000), CancellationToken);
        }

        private void WaitForNcsdMode()
        {
            int count = (int)Math.Ceiling(timeoutSeconds / new decimal(5));

            while (!MurzimNcsd.IsReady)
            {
                ActionContext.Execute(new SleepCommand(5000), CancellationToken);
                MurzimNcsd.UpdateState();

                count--;
                if (count <= 0)
                {
                    throw new TimeoutException("Could not switch to normal mode.");
                }
            }

            // wait so that the target has time to establish all connections
            ActionContext.Execute(new SleepCommand(20000), CancellationToken);
        }
    }
}
