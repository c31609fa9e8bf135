/*
 * Does the native host's part for iPhoneDeviceLogsReader: asks for the device logs of the first
 * connected handset into a ZIP, with the timeout the host gives.
 *   DeviceLogsHost.exe [zip path] [service mask, default 63 = all] [timeout seconds, default 30]
 */
using System;
using iPhoneDeviceLogsReader;

static class Program
{
    static int Main(string[] args)
    {
        var path = args.Length > 0 ? args[0] : "DeviceLogs.zip";
        var services = args.Length > 1 ? uint.Parse(args[1]) : 63u;
        var timeout = args.Length > 2 ? int.Parse(args[2]) : 30;

        Console.WriteLine("Waiting up to {0} s for a device, logs go to {1}", timeout, path);
        try
        {
            var ok = new iPhoneLogMgrRunner().ReadDeviceLogs(services, path, timeout);
            Console.WriteLine(ok ? "Logs written" : "Some services failed");
            return ok ? 0 : 1;
        }
        catch (Exception e)
        {
            Console.WriteLine("No logs: " + e.Message);
            return 2;
        }
    }
}
