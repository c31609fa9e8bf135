/*
 * Adds flushing to a clearable location so its data can be forced onto a removable medium.
 * FlushBuffers walks every file under Path and opens each for writing. It flushes the .NET stream
 * and then the operating-system cache through FlushFileBuffers, and logs whether all files
 * succeeded. Clearing here deletes without the overwrite pass.
 */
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

        /// <summary>
        /// Errors are logged, never thrown. A file that cannot be opened or flushed only sets
        /// allFlushed to false, and the loop continues. A failure while listing the files under
        /// Path ends the whole call in the outer catches.
        /// </summary>
        public override void FlushBuffers()
        {
            Trace.Assert(string.IsNullOrEmpty(Path) == false, "PhoneDataLocation.Path is not initialized");

            FileStream fs = null;
            try
            {
                String[] files = Directory.GetFiles(Path, "*.*", SearchOption.AllDirectories);
                PhoneDataLocation._log.DebugFormat("{0} Starting to flush buffers", this.GetType().Name);
                PhoneDataLocation._log.DebugFormat("Found {0} files in PhoneDataLocation.Path {1}", files.Length, Path);
                bool allFlushed = true;
                foreach (String file in files)
                {
                    try
                    {
                        // FileMode.Open with write access needs each file to exist and be
                        // writable; a read-only or locked file raises one of the two exceptions
                        // caught below.
                        fs = File.Open(file, FileMode.Open, FileAccess.Write);
                        PhoneDataLocation._log.DebugFormat("Succeeded to open FileStream on file {0} for writing", file);
                        fs.Flush();
                        PhoneDataLocation._log.Info("Flushed .Net buffers");

                        // The handle comes from the still-open stream, so the OS flush has to
                        // happen before Close runs in the finally block.
                        FlushFileBuffers(fs.SafeFileHandle.DangerousGetHandle());
                        PhoneDataLocation._log.DebugFormat("Flushed system buffers");
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        allFlushed = false;
                        PhoneDataLocation._log.Error(string.Format("PhoneDataLocation.FlushBuffers insufficient permissions on file {0}", file), ex);
                    }
                    catch (IOException ex)
                    {
                        allFlushed = false;
                        PhoneDataLocation._log.Error(string.Format("PhoneDataLocation.FlushBuffers could not flush file {0}", file), ex);
                    }
                    finally
                    {
                        // Closing and nulling here for each file means the next iteration and the
                        // outer finally never see a stream that was already closed.
                        if (fs != null)
                        {
                            fs.Close();
                            fs = null;
                        }
                    }
                }
                if (allFlushed)
                    PhoneDataLocation._log.Debug("Flushing buffers complete. It's safe to remove device.");
                else
                    PhoneDataLocation._log.Error("Flushing buffers incomplete. Some files could not be flushed; it is not safe to remove device.");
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

        /// <summary>
        /// Keeps the instance folder and deletes its contents without first overwriting them with
        /// ones.
        /// </summary>
        public override void ClearDataLocation()
        {
            ClearDataLocation(base.Path, true, false);
        }
    }
}
