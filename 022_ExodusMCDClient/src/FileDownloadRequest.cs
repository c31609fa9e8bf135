/*
 * Holds one file download's source URI, local target path, expected size and the flags for after
 * the download. The constructor parses the URL, which throws UriFormatException if the string is
 * not a valid absolute URI.
 */
using System;

namespace Exodus.MCDClient
{
	public class FileDownloadRequest
	{
		public Uri Url { get; private set; }
		public string TargetPath { get; private set; }
		public long FileSize { get; private set; }
		public bool UncompressFileAfterDownload { get; private set; }
		public bool DeleteFileAfterDownload { get; private set; }

		public FileDownloadRequest(string url, string targetPath, long fileSize, bool uncompressFileAfterDownload, bool deleteFileAfterDownload)
		{
			this.Url = new Uri(url);
			this.TargetPath = targetPath;
			this.FileSize = fileSize;
			this.UncompressFileAfterDownload = uncompressFileAfterDownload;
			this.DeleteFileAfterDownload = deleteFileAfterDownload;
		}
	}
}
