using System;
using System.Diagnostics;
using System.Text;

namespace CommandLineWrapper {
    /// <summary>
    /// CommandLine-wrapper to run any executable with set of command-line arguments.
    /// </summary>
    public class SingleCommandLine {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="executable">Executable.</param>
        /// <param name="arguments">Argument-array.</param>
        public SingleCommandLine(string executable, Argument[] arguments) {
            _Executable=executable;
            _Arguments=arguments;
            _ArgumentString=new StringBuilder();

            _ExitCode=-1;

            _Process=new Process();
            _Process.Exited+=new EventHandler(_Process_Exited);
            _Process.EnableRaisingEvents=true;
        }

        #endregion

        #region Properties

        public StringBuilder ArgumentString {
            get { return _ArgumentString; }
        }

        public event EventHandler ProcessExited;

        /// <summary>
        /// Exposes ExitCode.
        /// </summary>
        public int ExitCode {
            get { return _ExitCode; }
        }

        /// <summary>
        /// Exposes Executable.
        /// </summary>
        public string Executable {
            get { return _Executable; }
        }

        /// <summary>
        /// Exposes Arguments array.
        /// </summary>
        public Argument[] Arguments {
            get { return _Arguments; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Wait for process to exit.
        /// </summary>
        /// <returns>Exit code.</returns>
        public int WaitForProcessToExit() {
            if (_Process!=null) {
                _Process.WaitForExit();
                _ExitCode=_Process.ExitCode;
                return _ExitCode;
            }
            return 0;
        }

        public void KillTheProcess() {
            if (_Process!=null) _Process.Kill();
        }

        /// <summary>
        /// Start the process.
        /// </summary>
        public void Start() {
            _Process.StartInfo.FileName=_Executable;
            _Process.StartInfo.Arguments=BuildArgumentsString();
            _Process.Start();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Process-exited handler.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Args.</param>
        private void _Process_Exited(object sender, EventArgs e) {
            if (ProcessExited!=null) ProcessExited(sender, e);
        }

        /// <summary>
        /// Build arguments string.
        /// </summary>
        public string BuildArgumentsString() {
            _ArgumentString.Length=0;
            foreach (Argument argument in _Arguments) argument.AppendTo(ref _ArgumentString);

            return _ArgumentString.ToString();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Process.
        /// </summary>
        private Process _Process;

        /// <summary>
        /// Argument.
        /// </summary>
        public class Argument {
            /// <summary>
            /// Value.
            /// </summary>
            public string _Value;
            public bool _AddQoutesToValue;

            public Argument(bool addQoutesToValue, string value) {
                _AddQoutesToValue=addQoutesToValue;
                _Value=value;
            }

            public void AppendTo(ref StringBuilder commandLine) {
                if (!string.IsNullOrEmpty(_Value)) {
                    if (_AddQoutesToValue) commandLine.AppendFormat("\"{0}\" ", _Value);
                    else commandLine.AppendFormat("{0} ", _Value);
                }
            }
        }

        /// <summary>
        /// Timing statistics of the process.
        /// </summary>
        public class Statistics {
            public DateTime _StartTime;
            public DateTime _ExitTime;
            public TimeSpan _Duration;
        }

        /// <summary>
        /// Path to executable.
        /// </summary>
        private string _Executable;

        /// <summary>
        /// Arguments.
        /// </summary>
        private Argument[] _Arguments;

        /// <summary>
        /// Argument string built from the arguments.
        /// </summary>
        private StringBuilder _ArgumentString;

        /// <summary>
        /// Hold the statistics of the command line.
        /// </summary>
        public Statistics _Statistics;

        /// <summary>
        /// Exit-code of the process.
        /// </summary>
        private int _ExitCode;

        #endregion
    }
}
