/*
 * Brings the device into UEFI (flash) mode from whichever mode is currently ready. NCSD is checked
 * first, then label. Each path sends its switch command and then polls the UEFI dependency until
 * it reports ready. If UEFI is already ready nothing is sent, and if no mode is ready an
 * InvalidOperationException is thrown. The selected connection is locked for the whole run, then
 * unlocked and refreshed in finally.
 */
namespace Nokia.Antares.Wp8.ModeChange
{
    using System;
    using Nokia.Antares.Wp8.Connectivity;

    using Nokia.CareSuite.ProductAdaptation;

    using Nokia.Antares.Untestable;

    [Wp8Contract]
    public sealed class SwitchToFlashModeActivity : Activity.Activity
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
        /// Poll budget in seconds, where each poll waits five seconds.
        /// </summary>
        private readonly int timeoutSeconds;

        public SwitchToFlashModeActivity(int timeoutSecondsCount = 180)
        {
            this.timeoutSeconds = timeoutSecondsCount;
        }

        protected override void ExecuteCore()
        {
            // The lock is taken before the try, so if locking fails no unlock is attempted.
            ActionContext.Execute(new LockSelectedConnectionCommand(), CancellationToken);
            try
            {
                if (CastorMurzimNcsd.IsReady)
                {
                    SwitchFromNcsd();
                }
                else if (CastorMurzimLabel.IsReady)
                {
                    SwitchFromLabel();
                }
                else if (!CastorMurzimUefi.IsReady)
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
            var command = new SwitchFromLabelToUefiModeCommand();
            ActionContext.Execute(command, CancellationToken);
            WaitForUefiMode();
        }

        private void SwitchFromNcsd()
        {
            var command = new SwitchFromNcsdToUefiModeCommand();
            ActionContext.Execute(command, CancellationToken);
            WaitForUefiMode();
        }

        private void WaitForUefiMode()
        {
            // Decimal division rounds partial periods up, so 180 s gives 36 polls and 7 s gives 2.
            // A budget of 0 still allows one sleep and poll before throwing.
            int count = (int)Math.Ceiling(timeoutSeconds / new decimal(5));

            while (!CastorMurzimUefi.IsReady)
            {
                ActionContext.Execute(new SleepCommand(5000), CancellationToken);

                // Refreshes the UEFI state that the while condition reads next.
                CastorMurzimUefi.UpdateState();

                count--;
                if (count <= 0)
                {
                    throw new TimeoutException("Could not switch to flash app mode.");
                }
            }

            ActionContext.Execute(new SleepCommand(5000), CancellationToken);
        }
    }
}
