/*
 * Collects package entries and writes them into a signed zip archive. Each entry first embeds its
 * resources, then adds an XML element under the Entries root and a list of files to copy.
 * GeneratePackage saves that XML as desc.xml and signs it into desc.xml.sign. It zips both under
 * __meta__, together with every listed file in its inner folder. A temporary resources folder
 * lasts from construction until Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Encryption;
using Ionic.Zip;
using log4net;

namespace PackageBuilder
{
	internal class PackageBuilder : IPackageBuilder
	{ 
		#region fileds
		private bool mIsDisposed;

		private XDocument mDocument;
		private DirectoryInfo mResourcesDir;
        private IList<PackageEntryInfo> mEntries;
		private ILog log;
		#endregion fileds

		#region constructors
		internal PackageBuilder()
		{
			log = LogManager.GetLogger(GetType());
			// root xml
			mDocument = new XDocument();
            //init package root 
            var root = new XElement("Entries");
            mDocument.Add(root);

			mEntries = new List<PackageEntryInfo>();

			string resourcesStringPath = Utils.FolderUtils.UniqRandomTempFileName("resources");
			mResourcesDir = Directory.CreateDirectory(resourcesStringPath);
		}
		#endregion constructors

		#region interface methods

		public virtual bool AddEntry(IPackageEntry entry)
		{
			bool result = false;
			// Embedding runs before formatting because external signatures set their inner URI
			// there; on failure nothing is added and false is returned.
			if (entry.EmbedResources(this))
			{
				var packageEntries = mDocument.Descendants("Entries").FirstOrDefault();
				var entryInfo = entry.FormatForEmbedding(this);
				packageEntries.Add(entryInfo.xElement);
                mEntries.Add(entryInfo);
				result = true;
			}
			return result;
		}

		public virtual XDocument FormatXDocument()
		{
			return mDocument;
		}

		public virtual string InnerPath(string originalPath)
		{
			// The original path is ignored and each call returns root\ followed by 32 hex digits,
			// so entries from the same source folder still get separate inner folders.
			return @"root\" + Guid.NewGuid().ToString("N");
		}

		public virtual string InnerFileName(string originalFileName)
		{
			return originalFileName;
		}

		public virtual string ResourcesPath
		{
			get { return mResourcesDir.FullName; }
		}

		public virtual bool GeneratePackage(string path, string name, string signingAlgorithm, string keystring)
		{

            bool result = false;
		    string destFolder = path;
            var tempFolderName = @"__meta__";
			var tempFolderString = Utils.FolderUtils.UniqRandomTempFileName(name);
			var document = this.FormatXDocument();
			var tempFolder = Directory.CreateDirectory(tempFolderString);
			// Disposing PackageDisposable deletes the temporary folder with desc.xml and its
			// signature, even when a step below throws.
			using (var packageDisposable = new PackageDisposable(tempFolder))
			{
				string descFileName = Path.Combine(tempFolderString, "desc.xml");
				document.Save(descFileName);

				ISignAlgorithm alg = Encryption.Factory.CreateSignAlgorithm(signingAlgorithm, keystring);

				log.InfoFormat("Created {0} sign algorithm", alg.Name);
				// Only desc.xml is signed here; entry files carry their own signatures from the
				// entry objects.
				string sign = alg.Sign(new FileInfo(descFileName)).ToString();
                log.InfoFormat("Created package signature.", alg.Name);

				string descSignFileName = descFileName + ".sign";

				StreamWriter outputFile = null;
				try
				{
					outputFile = File.CreateText(descSignFileName);
					outputFile.Write(sign);
					outputFile.Flush();
					outputFile.Close();
				}
				finally
				{
					if (outputFile != null)
							outputFile.Dispose();
				}

				using (var zip = new ZipFile())
				{
					zip.AddDirectoryByName(@"__meta__");
					zip.AddFile(descFileName, tempFolderName);
					zip.AddFile(descSignFileName, tempFolderName);

					foreach (PackageEntryInfo entryCopyInfo in this.mEntries)
					{
						foreach (CopyInfo copyInfo in entryCopyInfo.copyList)
						{
							FileInfo fileInfo = new FileInfo(Path.Combine(copyInfo.sourcePath, copyInfo.sourceFileName));
							if (fileInfo.Exists)
							{
								string dir = copyInfo.targetPath;
								// Adding an existing directory throws ArgumentException. The error
								// is ignored only when the zip already holds that directory as the
								// name with trailing slashes trimmed plus /; for example, root\ab\
								// checks root\ab/.
								try
								{
									zip.AddDirectoryByName(dir);
								}
								catch (ArgumentException)
								{
									if (!zip.ContainsEntry(dir.TrimEnd('\\', '/') + "/"))
									{
										throw;
									}
								}
								zip.AddFile(fileInfo.FullName, dir);
							}
							else
							{
								// A missing source file stops the whole package: the exception
								// propagates and no .cpkg is written.
								throw new Exception("Creating Package Failure: File not found: " + fileInfo.Name);
							}
						}
					}
					zip.Save(Path.Combine(destFolder, name + ".cpkg"));
					// True is returned only after the archive is saved as name.cpkg in the
					// destination folder; failures throw instead of returning false.
					result = true;
				}
			}

            return result;
		}

		public virtual void Dispose()
		{
			// The flag makes repeated calls, including the one from the finalizer, delete the
			// resources folder only once.
			if (!mIsDisposed)
			{
				mResourcesDir.Delete(true);
				mIsDisposed = true;
			}
		}

		#endregion interface methods

		#region private and protected methods

		private class PackageDisposable: IDisposable
		{

			private DirectoryInfo mFolderToDelete;
			internal PackageDisposable(DirectoryInfo folderToDelete)
			{
				mFolderToDelete = folderToDelete;
			}

			public void Dispose()
			{
				mFolderToDelete.Delete(true);
			}
		}

		#endregion

		~PackageBuilder()
		{
			Dispose();
		}
	}
}
