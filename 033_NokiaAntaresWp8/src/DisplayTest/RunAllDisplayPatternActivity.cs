/*
 * Steps an operator through nine display test patterns on one display and reports whether every
 * pattern was accepted. For each pattern it runs the matching pattern command, then publishes a
 * UserInteractionEvent naming the pattern and reads back its Succeeded flag. A rejection makes the
 * result false, but the remaining patterns are still shown; a final command then stops the pattern
 * test.
 */
namespace Nokia.Antares.Wp8.DisplayTest
{
    using System.Collections.Generic;
    using System.Threading;
    using Activity;
    using Command;
    using Containers;
    using Wp8;

    [Wp8Contract]
    public sealed class RunAllDisplayPatternActivity : Activity<bool>
    {
        [Dependency]
        internal ICommandContext CommandContext = null;

        [Dependency]
        internal EventPipe Events = null;

        private readonly int displayId;

        /// <summary>
        /// The parameterless form targets display 0.
        /// </summary>
        public RunAllDisplayPatternActivity()
        {
            displayId = 0;
        }

        public RunAllDisplayPatternActivity(int displayId)
        {
            this.displayId = displayId;
        }

        protected override bool ExecuteCore()
        {
            CommandContext.Execute(new Adaptation.VerifyChiReadyCommand(), CancellationToken);
            bool result = true;
            
            // Maps each pattern to the command that shows it on displayId; keys must be unique, or
            // the initializer throws.
            var testPicturesCommands = new Dictionary<Nokia.Chi.Product.UserInterface.DisplayPattern, ICommand> {
                { Chi.Product.UserInterface.DisplayPattern.AllOff,                new DisplayPatternAllOffCommand(this.displayId) },
                { Chi.Product.UserInterface.DisplayPattern.AllOn,                 new DisplayPatternAllOnCommand(this.displayId) },
                { Chi.Product.UserInterface.DisplayPattern.AllRed,                new DisplayPatternAllRedCommand(this.displayId) },
                { Chi.Product.UserInterface.DisplayPattern.AllGreen,              new DisplayPatternAllGreenCommand(this.displayId) },
                { Chi.Product.UserInterface.DisplayPattern.AllBlue,               new DisplayPatternAllBlueCommand(this.displayId) },
                { Chi.Product.UserInterface.DisplayPattern.ChessPattern,          new DisplayPatternChessPatternCommand(this.displayId) },
                { Chi.Product.UserInterface.DisplayPattern.ContrastPattern,       new DisplayPatternContrastPatternCommand(this.displayId) },
                { Chi.Product.UserInterface.DisplayPattern.CrosstalkPattern,      new DisplayPatternCrosstalkPatternCommand(this.displayId) },
                { Chi.Product.UserInterface.DisplayPattern.InvertedContrastPattern, new DisplayPatternInvertedContrastPatternCommand(this.displayId) }
            };

            foreach (var testPattern in testPicturesCommands)
            {
                // Cancellation is checked before each pattern, so a cancelled run stops between
                // patterns.
                CancellationToken.ThrowIfCancellationRequested();

                CommandContext.Execute(testPattern.Value, CancellationToken);
                if (!OnUserIntercation(testPattern.Key.ToString()))
                {
                    result = false;
                }
            }

            // Runs only after the loop finishes without an exception.
            CommandContext.Execute(new StopAnyDisplayPatternTestCommand(), CancellationToken);

            return result;
        }

        /// <summary>
        /// Succeeded starts false, so a pattern counts as accepted only if something has set it to
        /// true by the time Publish returns.
        /// </summary>
        private bool OnUserIntercation(string patternName)
        {
            var userInteractionEvent = new UserInteractionEvent(CancellationToken);
            userInteractionEvent.CurrentPatternName = patternName;
            Events.Publish(userInteractionEvent);

            return userInteractionEvent.Succeeded;
        }
    }

    /// <summary>
    /// Carries the pattern name out to listeners and their verdict back to the activity.
    /// </summary>
    public class UserInteractionEvent : ActionEvent
    {
        public UserInteractionEvent(CancellationToken token) : base(token)
        {
        }

        public bool Succeeded { get; set; }

        /// <summary>
        /// Set to the pattern enum value's ToString name.
        /// </summary>
        public string CurrentPatternName { get; internal set; }
    }
}
