/*
 * Builds the fixed local file layout below one MCD folder. Given "C:\mcd", the archive is
 * "C:\mcd\contentUnzip\content.zip", the unpacked content goes to "C:\mcd\content", and the
 * categories file is "C:\mcd\content\categories.xml". The checksum file path comes from
 * ChecksumHelper applied to the same content folder path. Every path is computed once and cannot
 * be changed afterwards.
 */
using System.IO;

namespace Exodus.MCDClient
{
	internal class MCDPaths
	{
		/// <summary>
		/// Full path to the MCD folder.
		/// </summary>
		public string MCDFolderPath { get; private set; }

		/// <summary>
		/// Full path to the content folder inside <see cref="MCDFolderPath"/>. 
		/// </summary>
		public string ContentPath { get; private set; }

		/// <summary>
		/// Full path to the content checksum file.
		/// </summary>
		public string ContentChecksumFilePath { get; private set; }

		/// <summary>
		/// Full path to the downloaded content ZIP.
		/// </summary>
		public string ContentZipPath { get; private set; }

		/// <summary>
		/// Full path to the unzipped content on the local file system.
		/// </summary>
		public string ContentZipDirectory { get; private set; }

		/// <summary>
		/// Full path to the MCD content categories.xml file.
		/// </summary>
		public string CategoriesXmlPath { get; private set; }

		public MCDPaths(string mcdFolderPath)
		{
			this.MCDFolderPath = mcdFolderPath;
			this.ContentZipDirectory = Path.Combine(this.MCDFolderPath, "contentUnzip");
			this.ContentZipPath = Path.Combine(this.ContentZipDirectory, "content.zip");
			this.ContentPath = Path.Combine(this.MCDFolderPath, "content");
			this.ContentChecksumFilePath = ChecksumHelper.FormatChecksumFilename(Path.Combine(this.MCDFolderPath, "content"));
			this.CategoriesXmlPath = Path.Combine(this.ContentPath, "categories.xml");
		}
	}
}
