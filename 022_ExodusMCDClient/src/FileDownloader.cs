/*
 * Wraps one WebClient for a single download, either a string from a fixed URL or a file described
 * by a FileDownloadRequest, which is chosen by the constructor used. The file download runs
 * asynchronously. StartDownload first prepares the target folder and removes any old file, then
 * starts the transfer. The client's progress and completion events are turned into this class's
 * own event types, with timing measured from the start. If a transfer is cancelled or fails, the
 * partial file is deleted before DownloadComplete is raised. Dispose releases the client.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders;
using log4net;

namespace Exodus.MCDClient
{
	internal class FileDownloader : IDisposable
	{
		private readonly FileDownloadRequest _fileDownloadRequest;
		private readonly string _url;
		private readonly WebClient _client;
		/// <summary>
		/// Set when the transfer starts; the progress arguments get it with each update.
		/// </summary>
		private DateTime _startDate;
		private static readonly ILog _log = LogManager.GetLogger(typeof(FileDownloader));
		public event Action<FileDownloadCompleteEventArgs> DownloadComplete;
		public event Action<FileDownloadProgressChangedEventArgs> ProgressChanged;

		/// <summary>
		/// Both public constructors chain here, so the client's events are wired before any
		/// download can start.
		/// </summary>
		private FileDownloader(IWebClientBuilder webClientBuilder)
		{
			this._client = webClientBuilder.Construct();
			this._client.DownloadProgressChanged += this.OnDownloadProgressChanged;
			this._client.DownloadFileCompleted += this.OnDownloadFileCompleted;
		}

		public FileDownloader(IWebClientBuilder webClientBuilder, FileDownloadRequest fileDownloadRequest) : this(webClientBuilder)
		{
			this._fileDownloadRequest = fileDownloadRequest;
		}

		public FileDownloader(IWebClientBuilder webClientBuilder, string url) : this(webClientBuilder)
		{
			this._url = url;
		}

		public void AddHeaders(string name, string value)
		{
			// Headers must be added before a download starts to be sent with that request.
			this._client.Headers.Add(name, value);
		}

		public void AddHeaders(HttpRequestHeader header, string value)
		{
			this._client.Headers.Add(header, value);
		}

		public void AddHeaders(NameValueCollection headers)
		{
			this._client.Headers.Add(headers);
		}

		/// <summary>
		/// Runs synchronously. On success it returns Success and the body. On failure it logs the
		/// error, returns the status worked out from the exception, and leaves the result null.
		/// </summary>
		public DownloadStatus DownloadString(out string result)
		{
			result = null;

			DownloadStatus downloadStatus = DownloadStatus.Success;
			try
			{
				result = this._client.DownloadString(this._url);
			}
			catch (Exception e)
			{
				_log.ErrorFormat("Error downloading string from '{0}'. Exception: {1}", this._url, e);
				downloadStatus = FileDownloadCompleteEventArgs.DetermineDownloadStatus(e);
			}

			return downloadStatus;
		}

		public void StartDownload()
		{
			// Create download folder if it doesn't already exist
			string downloadFolder = Path.GetDirectoryName(this._fileDownloadRequest.TargetPath);
			// Failures to create the folder or delete the old file are only logged; the download
			// still starts, and any resulting error comes back through the completion event.
			try
			{
				if (!Directory.Exists(downloadFolder))
				{
					Directory.CreateDirectory(downloadFolder);
				}
			}
			catch (Exception e)
			{
				_log.ErrorFormat("Error creating directory '{0}'. Exception: {1}", downloadFolder, e);
			}

			// Delete existing target file if it exists
			try
			{
				if (File.Exists(this._fileDownloadRequest.TargetPath))
				{
					File.Delete(this._fileDownloadRequest.TargetPath);
				}
			}
			catch (Exception e)
			{
				_log.ErrorFormat("Error deleting existing file '{0}'. Exception: {1}", this._fileDownloadRequest.TargetPath, e);
			}

			this._startDate = DateTime.UtcNow;
			// Passes the request as the user-state token, which WebClient returns in the
			// completion event's UserState.
			this._client.DownloadFileAsync(this._fileDownloadRequest.Url, this._fileDownloadRequest.TargetPath, this._fileDownloadRequest);
		}

		public void CancelDownload()
		{
			this._client.CancelAsync();
		}

		private void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			// Copying the handler to a local avoids a race with a handler being removed between
			// the null check and the call.
			Action<FileDownloadCompleteEventArgs> downloadComplete = this.DownloadComplete;
			// The partial-file deletion sits inside this check, so it runs only when a
			// DownloadComplete handler is attached.
			if (downloadComplete != null)
			{
				FileDownloadCompleteEventArgs fileDownloadResult = new FileDownloadCompleteEventArgs(e);
			
				// If the download got cancelled of failed, download file may still exist but it may not be fully downloaded.
				// In this case, delete the file that has been downloaded so far.
				if (e.Cancelled || e.Error != null)
				{
					try
					{
						if (File.Exists(fileDownloadResult.FileDownloadRequest.TargetPath))
						{
							File.Delete(fileDownloadResult.FileDownloadRequest.TargetPath);
						}
					}
					catch (Exception ex)
					{
						_log.ErrorFormat("File was not fully downloaded and could not be deleted from '{0}'. Exception: {1}", fileDownloadResult.FileDownloadRequest.TargetPath, ex);
					}
				}

				// Handlers are called only after cleanup, so when a download fails no partial file
				// remains at the target path.
				downloadComplete(fileDownloadResult);
			}
		}

		private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			Action<FileDownloadProgressChangedEventArgs> progressChanged = this.ProgressChanged;
			if (progressChanged != null)
			{
				// Each update carries the start time taken in StartDownload.
				FileDownloadProgressChangedEventArgs args = new FileDownloadProgressChangedEventArgs(e, this._startDate);
				progressChanged(args);
			}
		}

		public void Dispose()
		{
			this._client.Dispose();
		}
	}
}
