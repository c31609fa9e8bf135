using System;
using System.Threading;

namespace CommandLineWrapper {
    /// <summary>
    /// Run many commandLine by specified number 
    /// of concurrent processes.
    /// </summary>
    public class CommandLineRunner {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="commandLines">Command-lines to be run.</param>
        public CommandLineRunner(SingleCommandLine[] commandLines)
            : this(commandLines, 1) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="commandLines">Command-lines to be run.</param>
        /// <param name="numberOfConcurrentProcesses">Number of concurrently runnings processes.</param>
        public CommandLineRunner(SingleCommandLine[] commandLines, byte numberOfConcurrentProcesses) {
            _CommandLines=commandLines;
            if (_CommandLines.Length<numberOfConcurrentProcesses) _NumberOfConcurrentProcesses=(byte)_CommandLines.Length;
            else _NumberOfConcurrentProcesses=numberOfConcurrentProcesses;
            if (_NumberOfConcurrentProcesses==0) _NumberOfConcurrentProcesses=1;
            _Semaphore=new Semaphore(_NumberOfConcurrentProcesses, _NumberOfConcurrentProcesses);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Run the command-lines.
        /// </summary>
        public void Run() {
            foreach (SingleCommandLine commandLine in _CommandLines) {
                _Semaphore.WaitOne();
                commandLine.ProcessExited+=new EventHandler(commandLine_ProcessExited);
                commandLine.Start();
            }

            if (_CommandLines.Length>0) WaitForAllProcesses();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Wait for all the processes to exit.
        /// </summary>
        private void WaitForAllProcesses() {
            for (int i = 0;i<_CommandLines.Length;++i) _CommandLines[i].WaitForProcessToExit();
        }

        /// <summary>
        /// Process-exit handler.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Args.</param>
        private void commandLine_ProcessExited(object sender, EventArgs e) {
            _Semaphore.Release();
        }

        #endregion

        #region Fields

        // Command-lines to be run
        private SingleCommandLine[] _CommandLines;

        // Number of processes that can run concurrently
        private byte _NumberOfConcurrentProcesses;

        // Semaphore for concurrency
        private Semaphore _Semaphore;

        #endregion
    }
}
