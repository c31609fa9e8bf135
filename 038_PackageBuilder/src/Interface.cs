using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace PackageBuilder
{
	#region enums

    /// <summary>
    /// The type of package entry
    /// </summary>
    public enum EntryType
    {
        Installer = 0,
        License = 1,
        Content = 2,
        Package = 3
    }

    public enum SignatureType
    {
        Internal = 0,
        External = 1
    }

	#endregion enums

	#region classes
	internal class CopyInfo
	{
		public string sourcePath;
		public string sourceFileName;

		public string targetPath;
		public string targetFileName;

		public CopyInfo(string _sourcePath, string _sourceFileName, string _targetPath, string _targetFileName)
		{
			sourcePath = _sourcePath;
			sourceFileName = _sourceFileName;
			targetPath = _targetPath;
			targetFileName = _targetFileName;
		}
	}

    public class PackageEntryInfo
    {
        internal IList<CopyInfo> copyList;
        public XElement xElement;

        public PackageEntryInfo()
        {
            copyList = new List<CopyInfo>();
        }
    }
	#endregion classes

	#region interfaces
	/// <summary>
	/// Builder interface
	/// </summary>
	public interface IPackageBuilder : IDisposable
	{
		#region public methods
		/// <summary>
		/// Add entry to package
		/// </summary>
		/// <param name="entry">The entry will to added</param>
		/// <returns>bool</returns>
		bool AddEntry(IPackageEntry entry);

		/// <summary>
		/// Return the package description document as XDocument.
		/// </summary>
		XDocument FormatXDocument();
		#endregion public methods

		#region properties and indexers

		string ResourcesPath { get; }
		#endregion properties and indexers

		#region interfaces overriden methods
		string InnerPath(string originalPath);
		string InnerFileName(string originalFileName);

		/// <summary>
		/// Generates package archive on specified path
		/// </summary>
		/// <param name="destPath">Package archive destination path (folder). Path must exists</param>
		/// <param name="name">Package archive name</param>
		/// <param name="signingAlgorithm">Signing algorithm name</param>
		bool GeneratePackage(string destPath, string name, string signingAlgorithm, string keystring);
		#endregion interfaces overriden methods
	}
	#endregion interfaces

	public interface IPackageEntry : IDisposable
	{
		#region public methods

		PackageEntryInfo FormatForEmbedding(IPackageBuilder targetPackage);
        bool EmbedResources(IPackageBuilder targetPackage);
        #endregion public methods

	}
}
