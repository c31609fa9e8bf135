namespace Exodus.Core.Helpers
{
    /// <summary>
    /// This enum describes the way a program checks if an old Exodus process is alive (= an instance already running).
    /// </summary>
    public enum OldProcessInstanceSearch
    {
        /// <summary>
        /// .none.
        /// </summary>
        NoSearch,

        /// <summary>
        /// Check if an Exodus instance exists using the main window caption.
        /// </summary>
        ByMainWindowCaption,

        /// <summary>
        /// Check if an Exodus instance exists using the main process name.
        /// </summary>
        ByMainProcessName,

        /// <summary>
        /// Check if an Exodus instance exists using the secondary process name.
        /// </summary>
        BySecondaryProcessName,
    };
}
