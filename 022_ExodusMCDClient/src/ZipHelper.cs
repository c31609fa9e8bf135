/*
 * Compresses strings to GZip bytes and back using UTF-8, and extracts ZIP archives to a folder.
 * The string methods never throw: on any exception they return null and put the exception message
 * in the out parameter, which is otherwise empty. Unzip reports failure as false and logs it, and
 * it skips entries whose paths would land outside the output folder. All members are static and
 * share only the class logger.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using log4net;
using ICSharpCode.SharpZipLib.GZip;

namespace Exodus.MCDClient
{
	/// <summary>
	/// Provides utility methods for compressing / decompressing ZIP archives and compressing / decompressing strings.
	/// </summary>
	internal static class ZipHelper
	{
		private static readonly ILog _log = LogManager.GetLogger(typeof(ZipHelper));

		/// <summary>
		/// Returns a byte array contain the GZip zipped version of the string.
		/// </summary>
		/// <param name="value">String which will be converted into GZip zip file content.</param>
		/// <param name="error">Error String</param>
		/// <returns></returns>
		public static byte[] ZipString(String value, out String error)
		{
			// Set first so callers can test the out value against empty even when compression
			// fails; a null value makes GetBytes throw, which ends in the catch.
			error = string.Empty;

			try
			{
				byte[] bytesToZip = Encoding.UTF8.GetBytes(value);

				using (MemoryStream memoryStream = new MemoryStream())
				{
					using (GZipOutputStream gzipStream = new GZipOutputStream(memoryStream))
					{
						// Closing the GZip stream writes its trailer; with IsStreamOwner false
						// that close leaves memoryStream open for the read below.
						gzipStream.IsStreamOwner = false;
						gzipStream.Write(bytesToZip, 0, bytesToZip.Length);
						// Must run before ToArray, or the returned bytes would lack the final
						// compressed block and trailer.
						gzipStream.Close();

						return memoryStream.ToArray();
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
				return null;
			}
		}

		/// <summary>
		/// Unzips the GZip zipped byte array into a string.
		/// </summary>
		/// <param name="compressed">Array potentially containing GZip zip file content.</param>
		/// <param name="error">Error String</param>
		/// <returns></returns>
		public static string UnzipString(byte[] compressed, out string error)
		{
			// The decompressed bytes are read in 1024-byte pages, and each page is decoded from
			// UTF-8 by one decoder that carries partial characters across pages, then appended.
			const int pageSize = 1024;
			error = string.Empty;

			try
			{
				using (MemoryStream memoryStream = new MemoryStream(compressed))
				{
					using (GZipInputStream zipStream = new GZipInputStream(memoryStream))
					{
						byte[] pageContent = new byte[pageSize];
						Decoder decoder = Encoding.UTF8.GetDecoder();
						char[] pageText = new char[Encoding.UTF8.GetMaxCharCount(pageSize)];
						StringBuilder decompressed = new StringBuilder(String.Empty);
						// Read returns 0 at end of stream, which ends the loop; input that is not
						// valid GZip throws and reaches the catch.
						int pageChars = zipStream.Read(pageContent, 0, pageSize);

						while (pageChars > 0)
						{
							int charCount = decoder.GetChars(pageContent, 0, pageChars, pageText, 0);
							decompressed.Append(pageText, 0, charCount);
							pageChars = zipStream.Read(pageContent, 0, pageSize);
						}

						decompressed.Append(pageText, 0, decoder.GetChars(pageContent, 0, 0, pageText, 0, true));

						return decompressed.ToString();
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
				return null;
			}
		}

		/// <summary>
		/// Unzips a ZIP archive file.
		/// </summary>
		/// <param name="zipFile">The ZIP archive file.</param>
		/// <param name="outputFolder">The folder to extract files from the ZIP archive to.</param>
		/// <returns>True if the unzip operation succeeded, false otherwise.</returns>
		public static bool Unzip(string zipFile, string outputFolder)
		{
			try
			{
				using (FileStream streamToUnzip = File.OpenRead(zipFile))
				{
					// A zero-length archive file is reported as failure rather than as an empty
					// extraction.
					if (streamToUnzip.Length == 0)
					{
						return false;
					}

					using (ZipInputStream zipInputStream = new ZipInputStream(streamToUnzip))
					{
						// The trailing separator makes the prefix test below match only paths
						// inside the folder, not a sibling such as "C:\out2" when the folder is
						// "C:\out".
						string outputFolderFullPath = Path.GetFullPath(outputFolder + "\\");
						ZipEntry entry;
						while ((entry = zipInputStream.GetNextEntry()) != null)
						{
							string fileName = Path.GetFileName(entry.Name);
							string fullFileName = outputFolder + "\\" + entry.Name;
							// Removes one space that follows a backslash, so an entry "a\ b.txt"
							// under "C:\out" becomes "C:\out\a\b.txt".
							fullFileName = fullFileName.Replace("\\ ", "\\");
							fullFileName = Path.GetFullPath(fullFileName);
							// Blocks traversal entries: with folder "C:\out", the entry "..\x.txt"
							// resolves to "C:\x.txt", lacks the "C:\out\" prefix, and is skipped.
							if (!fullFileName.StartsWith(outputFolderFullPath, StringComparison.OrdinalIgnoreCase))
							{
								_log.ErrorFormat("Skipping entry '{0}' in file '{1}' because it resolves outside output folder '{2}'.", entry.Name, zipFile, outputFolder);
								continue;
							}
							string directoryName = Path.GetDirectoryName(fullFileName);
							DirectoryInfo directoryInfo = new DirectoryInfo(directoryName);
							// Creates the entry's folder and any missing parents, so the file can
							// be created below.
							directoryInfo.Create();

							// An entry whose name ends in a separator has an empty file name and
							// is a directory only, so nothing is written for it.
							if (fileName != String.Empty)
							{
								using (FileStream streamWriter = File.Create(fullFileName))
								{
									int size = 2048;
									byte[] fileData = new byte[2048];

									// Read the entire file data from the compressed file
									while (true)
									{
										// Reading from the ZipInputStream yields only the current
										// entry's data and returns 0 at that entry's end.
										size = zipInputStream.Read(fileData, 0, fileData.Length);
										if (size > 0)
										{
											// write to the uncompressed file
											streamWriter.Write(fileData, 0, size);
										}
										else
										{
											break;
										}
									}

									streamWriter.Close();
								}
							}
						}

						zipInputStream.Close();
					}
				}

				return true;
			}
			catch (Exception e)
			{
				_log.ErrorFormat("Error unzipping file '{0}' to output folder '{1}'. Exception: {2}", zipFile, outputFolder, e);
				return false;
			}
		}
	}
}
