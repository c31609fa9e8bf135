namespace Nokia.Antares.Wp8.KeypadTest
{
    /// <summary>
    /// Event to notify for keypad test events.
    /// </summary>
    public class KeypadEvent
    {
        /// <summary>
        /// Gets the key state.
        /// </summary>
        public KeypadState KeypadState { get; internal set; }

        /// <summary>
        /// Gets the key code.
        /// </summary>
        public WindowsPhoneKeyCode KeyCode { get; internal set; }
    }
}
