using Nokia.Antares.Activity;
using Nokia.Antares.Command;
using Nokia.Antares.Untestable;
using Nokia.Antares.Wp8.Adaptation;

namespace Nokia.Antares.Wp8.VibraTest
{
    using Nokia.Antares.Contract;
    
    /// <summary>
    /// Activity to control vibra from an external system.
    /// </summary>
    [Wp8Contract]
    public sealed class VibraTestActivity : Activity<bool>
    {
        [Dependency]
        internal IActionContext ActionContext = null;
        
        private readonly int timeout;
    
        /// <summary>
        /// Initializes a new instance of the VibraTestActivity class.
        /// </summary>
        /// <param name="timeout">Timeout to turn off the vibra. Value of -1 means that vibra will continuously run until cancelled.</param>
        public VibraTestActivity(int timeout)
        {
            this.timeout = timeout;
        }
    
        protected override bool ExecuteCore()
        {
            this.ActionContext.Execute(new VerifyChiReadyCommand(), this.CancellationToken);

            VibraOffCommand command = null;

            try
            {
                VibraOnCommand turnOnCommand = new VibraOnCommand();
                command = new VibraOffCommand();

                for (int counter = this.timeout; counter > 0 || this.timeout == -1; counter--)
                {
                    // Use of time differences creates flickering since three function calls may take more than 1 second.
                    // This activity does not try to sync the state changes with some event, but tries to change state every second
                    // to create vibra effect. It should flicker between 1000-2000 ms, and sleep command may go over that, resulting
                    // of the phone vibra not working until the next change, resulting in phone not vibrating for 2 secs.
                    if (counter % 2 == 0)
                    {
                        this.ActionContext.Execute(turnOnCommand, this.CancellationToken);
                    }
                    else
                    {
                        this.ActionContext.Execute(command, this.CancellationToken);
                    }

                    this.ActionContext.Execute(new SleepCommand(1000), this.CancellationToken);
                }

                return true;
            }
            catch (System.OperationCanceledException)
            {
                return true;
            }
            finally
            {
                // We must make sure vibra is left off when cancellation or exception occurs.
                this.ActionContext.Execute(command, this.CancellationToken);
            }
        }
    }
}
