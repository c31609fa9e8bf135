namespace Exodus.Core
{
    /// <summary>
    /// Enum which contains the valid transition events
    /// for the state machine.
    /// </summary>
    public enum TriggerTypes
    {
        /// <summary>
        /// .none.
        /// </summary>
        None,

        /// <summary>
        /// Navigate to the next possible state
        /// </summary>
        Next,

        /// <summary>
        /// Iniitialize the state machine
        /// </summary>
        Initialize,

        /// <summary>
        /// Navigate to the previous state
        /// </summary>
        Back,

        /// <summary>
        /// Navigate to state #1 via Home Button
        /// </summary>
        Home,

        /// <summary>
        /// Exit from state
        /// </summary>
        Exit
    }
}
