/*
 * Runs devcon.exe from the Exodus folder under Program Files twice: first to disable, then to
 * enable the PCI device named in the arguments. Each run is awaited before the next starts, so the
 * enable never overlaps the disable.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Exodus.Core
{
    class DevConWrapper
    {
        internal static void EnableNic()
        {
            string exePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"Exodus\devcon.exe");

            // Disable
            var proc = new Process();
            proc.StartInfo.FileName = exePath;
            proc.StartInfo.Arguments = @"disable ""PCI\VEN_8086&DEV_10D3""";
            proc.Start();
            proc.WaitForExit();
            proc.Dispose();
            
            // Enable
            proc = new Process();
            proc.StartInfo.FileName = exePath;
            proc.StartInfo.Arguments = @"enable ""PCI\VEN_8086&DEV_10D3""";
            proc.Start();
            proc.WaitForExit();
            proc.Dispose();
        }
    }
}
