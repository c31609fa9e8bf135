/*
 * Copies the crash reports that the crash report mover has staged into the extraction target.
 */
namespace Services.CrashReportCopy
{
    public class CrashReportCopyService : Services.AFC.AFCService
    {
        public CrashReportCopyService()
            : base("com.apple.crashreportcopymobile", "Crash Copy")
        {
        }
    }
}
