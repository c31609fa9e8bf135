/*
 * Blinks the device's light channels for a given number of seconds after first checking that the
 * test interface is ready. It reads the channel list once and builds one on command from that list
 * and one all-off command. It then alternates the two, with a one-second sleep after each.
 * Cancellation ends the loop quietly, and the all-off command is sent again on the way out.
 */
namespace Nokia.Antares.Wp8.LightTest
{
    using System;

    using Nokia.Antares.Wp8.Adaptation;

    [Wp8Contract]
    public sealed class LightTestActivity : Activity.Activity
    {
        [Dependency]
        internal IActionContext ActionContext;
        private readonly int timeout;

        public LightTestActivity(int timeout)
        {
            this.timeout = timeout;
        }

        protected override void ExecuteCore()
        {
            ActionContext.Execute(new VerifyChiReadyCommand(), CancellationToken);
            SetAllChannelsOffCommand ledCommand = null;

            try
            {
                var query = new ReadLightChannelsQuery();
                ActionContext.Execute(query, CancellationToken);

                var onCommand = new SetChannelsOnCommand(query.Result);
                ledCommand = new SetAllChannelsOffCommand();

                // Counts down from timeout, so 4 gives on, off, on, off over about four seconds. A
                // timeout of -1 never ends the loop (-1 is odd, -2 is even, and so on), so only
                // cancellation stops it.
                for (int i = timeout; (i > 0) || (timeout == -1); i--)
                {
                    if (i % 2 == 0)
                    {
                        ActionContext.Execute(onCommand, CancellationToken);
                    }
                    else
                    {
                        ActionContext.Execute(ledCommand, CancellationToken);
                    }

                    ActionContext.Execute(new Untestable.SleepCommand(1000), CancellationToken);
                }
            }
            catch (OperationCanceledException)
            {
                // This is because activity canceled
            }
            finally
            {
                ActionContext.Execute(ledCommand, CancellationToken);
            }
        }
    }
}
