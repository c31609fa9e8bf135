using Zalvetor.Exodus.Utilities.ApplicationsData;

namespace Exodus.Core.Configuration
{
    /// <summary>
    /// Use this class as a new location for data,ini files and such, instead of using Application.Exepath functions and exode1.ini in exepath
    /// </summary>
    public class SharedAppData
    {
        private static ProgramPaths _programPaths;
        public static ProgramPaths ProgramPaths
        {
            get
            {
                System.Diagnostics.Trace.Assert(_programPaths != null, "ProgramPaths not initialized");
                return _programPaths;
            }
        }

        public static void InitProgramPaths(string groupName, string appName)
        {
            _programPaths = ProgramPathsFactory.GetProgramPaths(Properties.Settings.Default.UpdateViaCSMS, groupName, appName);
        }
    }
}
