using System;

namespace CommandLineWrapper {
    /// <summary>
    /// Exception to be thrown by process handling methods.
    /// </summary>
    internal class ProcessExitException : Exception {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Message, describing why the exception was thrown.</param>
        public ProcessExitException(string message)
            : this(0, message) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="exitCode">Exit code of the process.</param>
        /// <param name="message">Message, describing why the exception was thrown.</param>
        public ProcessExitException(int exitCode, string message)
            : base(message) {
            _ExitCode = exitCode;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Exposes ExitCode.
        /// </summary>
        public int ExitCode {
            get { return _ExitCode; }
        }

        #endregion

        #region Fields

        private int _ExitCode;

        #endregion
    }
}
