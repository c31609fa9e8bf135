/*
 * Wraps an open directory handle on a device file connection. List keeps reading entry names until
 * the native read reports an error or returns a null pointer, decoding each name as UTF-8 and
 * skipping empty names as well as "." and "..". Close releases the handle once and is also what
 * Dispose calls.
 */
using MobileDevice.Apple;
using MobileDevice.Util;
using System;
using System.Collections.Generic;
using System.IO;

namespace MobileDevice.Connections.File
{
	public class Directory : IFileConnectionEntry, IDisposable
	{
		private readonly FileConnection fileConnection;
		private readonly EntryInfo info;
		/// <summary>
		/// Set to zero once closed; Close uses zero as the already-closed marker.
		/// </summary>
		private Int32 handle;

		internal Directory(FileConnection fileConnection, Int32 handle, EntryInfo info)
		{
			this.fileConnection = fileConnection;
			this.handle = handle;
			this.info = info;
		}

		public EntryType Type
		{
			get
			{
				return EntryType.Directory;
			}
		}

		public String Path
		{
			get
			{
				return info.Path;
			}
		}

		public IEnumerable<String> List()
		{
			List<String> result = new List<String>();
			IntPtr dirPtr;
			_MD_ERR err;

			// The loop ends on the first error or null entry, so a read failure partway through
			// returns the names gathered so far and throws nothing.
			while ((err = MobileDevice.Apple.FileConnection.DirectoryRead(this.fileConnection.Handle, this.handle, out dirPtr)) == _MD_ERR.MD_E_SUCCESS && dirPtr != IntPtr.Zero) {
				String data = TextEncoding.ToUtf8String(dirPtr);
				if (!String.IsNullOrEmpty(data))
					if ((data != ".") && (data != "..")) {
						result.Add(data);
					}
			}

			return result;
		}

		public void Close()
		{
			// Guarding on zero makes repeated Close or Dispose calls do nothing after the first.
			if (this.handle != 0) {
				MobileDevice.Apple.FileConnection.DirectoryClose(this.fileConnection.Handle, this.handle);
				this.handle = 0;
			}
		}

		public void Dispose()
		{
			this.Close();
		}
	}
}
