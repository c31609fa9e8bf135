using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.IO;

namespace Exodus.Types
{
    public abstract class FlushingPhoneDataLocation : ClearablePhoneDataLocation
    {
        protected FlushingPhoneDataLocation(InstanceNamingType instanceNaming)
            : base(instanceNaming)
        {

        }

        public override void FlushBuffers()
        {
            Trace.Assert(string.IsNullOrEmpty(Path) == false, "PhoneDataLocation.Path is not initialized");

            FileStream fs = null;
            try
            {
                String[] files = Directory.GetFiles(Path, "*.*", SearchOption.AllDirectories);
                PhoneDataLocation._log.DebugFormat("{0} Starting to flush buffers", this.GetType().Name);
                PhoneDataLocation._log.DebugFormat("Found {0} files in PhoneDataLocation.Path {1}", files.Length, Path);
                foreach (String file in files)
                {
                    fs = File.Open(file, FileMode.Open, FileAccess.Write);
                    PhoneDataLocation._log.DebugFormat("Succeeded to open FileStream on file {0} for writing", file);
                    fs.Flush();
                    PhoneDataLocation._log.Info("Flushed .Net buffers");

                    FlushFileBuffers(fs.SafeFileHandle.DangerousGetHandle());
                    PhoneDataLocation._log.DebugFormat("Flushed system buffers");
                    fs.Close();
                    fs = null;
                }
                PhoneDataLocation._log.Debug("Flushing buffers complete. It's safe to remove device.");
            }
            catch (UnauthorizedAccessException ex)
            {
                PhoneDataLocation._log.Error("PhoneDataLocation.FlushBuffers insufficient permissions", ex);
            }
            catch (Exception ex)
            {
                PhoneDataLocation._log.Error("PhoneDataLocation.FlushBuffers failed", ex);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }
        }

        [DllImport("kernel32", SetLastError = true)]
        static extern protected bool FlushFileBuffers(IntPtr handle);

        public override void ClearDataLocation()
        {
            ClearDataLocation(base.Path, true, false);
        }
    }
}
