/*
 * Sets this machine's clock from the update server: the Date header of the server's answer to a
 * HEAD request for UpdateManifestUri. With no update server configured it throws
 * UpdateServerNotDefinedException, which the main window reports. Setting the clock needs the
 * right to do so; a refusal is logged.
 */
using System;
using System.Globalization;
using System.Net;
using System.Runtime.InteropServices;
using Exodus.Core.Properties;
using log4net;

namespace Exodus.Core.Helpers
{
    public class UpdateServerNotDefinedException : Exception
    {
        public UpdateServerNotDefinedException() : base("No update server is defined (UpdateManifestUri).") { }
    }

    public static class TimeSync
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(TimeSync));

        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            public ushort Year, Month, DayOfWeek, Day, Hour, Minute, Second, Milliseconds;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetSystemTime(ref SYSTEMTIME time);

        public static void SyncSystemTime()
        {
            var server = Settings.Default.UpdateManifestUri;
            if (string.IsNullOrEmpty(server))
            {
                throw new UpdateServerNotDefinedException();
            }

            var request = (HttpWebRequest)WebRequest.Create(server);
            request.Method = "HEAD";
            DateTime serverTimeUtc;
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                var date = response.Headers[HttpResponseHeader.Date];
                if (string.IsNullOrEmpty(date))
                {
                    throw new WebException("The update server sent no Date header");
                }
                serverTimeUtc = DateTime.Parse(date, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
            }

            var time = new SYSTEMTIME
            {
                Year = (ushort)serverTimeUtc.Year, Month = (ushort)serverTimeUtc.Month, Day = (ushort)serverTimeUtc.Day,
                Hour = (ushort)serverTimeUtc.Hour, Minute = (ushort)serverTimeUtc.Minute, Second = (ushort)serverTimeUtc.Second,
                Milliseconds = (ushort)serverTimeUtc.Millisecond
            };
            if (!SetSystemTime(ref time))
            {
                _log.Warn("SetSystemTime refused, error " + Marshal.GetLastWin32Error());
            }
        }
    }
}
