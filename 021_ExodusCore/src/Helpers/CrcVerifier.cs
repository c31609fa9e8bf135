/*
 * Builds and checks a CRC manifest, an XML file named CRC.xml that holds one element per file with
 * that file's path and CRC-32. On the writing side, the caller calls Add for each file and then
 * Save into a folder. On the checking side, VerifyIntegrity either loads the manifest from the
 * folder first or reuses the document already held, then recomputes each listed file's CRC and
 * compares it. The single XDocument field is the shared state: Load and Add set it, while Reset, a
 * parse failure in Load, and exceptions during verification or Add clear it to null.
 */
using System;
using System.IO;
using System.Windows;
using log4net;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Checksum;

namespace Exodus.Core.Helpers
{
    public class CrcVerifier
    {
        #region Constants
        private const string _pathAttributeName = "path";
        private const string _crcAttributeName = "crc";
        private const string _fileElementName = "File";
        private const string _rootElementName = "Files";

        /// <summary>
        /// Load and Save both combine this name with the given folder, so the manifest is always
        /// read from and written to that folder's top level.
        /// </summary>
        public const string _crcXmlFileName = "CRC.xml";
        #endregion

        #region Members
        private static readonly ILog _log = LogManager.GetLogger("CrcVerifier");

        /// <summary>
        /// Stays null until Load succeeds or Add creates a document; VerifyIntegrity refuses to run
        /// while it is null.
        /// </summary>
        private XDocument _document;		
        #endregion Members

        #region Operations
        /// <summary>
        /// Throws for an empty or nonexistent folder, but only logs and returns false when CRC.xml
        /// is missing or can't be parsed. A parse failure sets _document to null, while a missing
        /// file leaves any earlier document untouched.
        /// </summary>
        private bool Load(string folder)
        {
            if (string.IsNullOrEmpty(folder) ||
                !Directory.Exists(folder))
            {
                throw new ArgumentException("[CrcVerifier.Load]: invalid folder path");
            }

            string path = Path.Combine(folder, _crcXmlFileName);
            if (!File.Exists(path))
            {
                _log.Error("[CrcVerifier.Load]: file not found: " + path);
                return false;
            }

            try
            {
                _document = XDocument.Load(path);
            }
            catch (Exception ex)
            {
                _log.Error("[CrcVerifier.Load]: exception loading XML file: " + ex.Message);
                _document = null;
                return false;
            }
            

            return true;
        }

        /// <summary>
        /// crcFile is used only in log messages. Returns false when either attribute is absent, the
        /// path is empty, or the crc text doesn't parse as a long; in that case path may already
        /// hold the attribute text.
        /// </summary>
        private bool GetAttributeValues(XElement hashElement, string crcFile, out string path, out long crc)
        {
            path = string.Empty;
            crc = -1;

            XAttribute pathAttribute = hashElement.Attribute(_pathAttributeName);
            XAttribute crcAttribute = hashElement.Attribute(_crcAttributeName);

            if (pathAttribute == null || crcAttribute == null)
            {
                _log.Error("[CrcVerifier.GetAttributeValues]: null attribute in File element, for file " + crcFile);
                return false;
            }

            path = pathAttribute.Value;
            if (string.IsNullOrEmpty(path) || !long.TryParse(crcAttribute.Value, out crc))
            {
                _log.Error("[CrcVerifier.GetAttributeValues]: invalid attribute values in File element, for file " + crcFile);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the file in 10000-byte chunks and feeds the CRC only the bytes actually read, so a
        /// short last chunk adds no stale buffer bytes. Returns -1 on any exception; a CRC-32 value
        /// is never negative, so -1 can't collide with a real checksum.
        /// </summary>
        private static long CalcCRC(string file)
        {
			try
			{
				Crc32 crc32 = new Crc32();
				int size = 10000;
				byte[] bytes = new byte[size];
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    int numBytesRead = fs.Read(bytes, 0, size);

                    crc32.Reset();
                    while (numBytesRead > 0)
                    {
                        crc32.Update(new ArraySegment<byte>(bytes, 0, numBytesRead));
                        numBytesRead = fs.Read(bytes, 0, size);
                    }
               }
				return crc32.Value;			
			}
			catch(Exception ex)
			{
				_log.Error("[CrcVerifier.CalcCRC]: exception: " + ex.Message);
				return -1;
			}
        }
        #endregion 

        /// <summary>
        /// With load false, the manifest must already be held from an earlier Load or Add. With
        /// load true, an invalid folder raises ArgumentException from Load outside the try block.
        /// Each child of the root is checked in document order and the first failure returns false;
        /// a root with no children returns true. Paths are used exactly as stored, not joined to
        /// folder, so relative entries resolve against the working directory.
        /// </summary>
        public bool VerifyIntegrity(string folder, bool load)
        {
            if (load && !Load(folder))
            {
                return false;
            }

            if (_document == null)
            {
                throw new InvalidOperationException("[CrcVerifier.VerifyIntegrity]: verifier not initialized");
            }

            try
            {
                // Built only for the log text passed to GetAttributeValues.
                string crcFile = Path.Combine(folder, _crcXmlFileName);
                XElement root = _document.Root;

                foreach (var fileElement in root.Elements())
                {
                    string path;
                    long crcFromElement;

                    if (!GetAttributeValues(fileElement, crcFile, out path, out crcFromElement))
                    {
                        return false;
                    }

                    if (!File.Exists(path))
                    {
                        _log.Error("[CrcVerifier.VerifyIntegrity]: file does not exist: " + path);
                        return false;
                    }

                    // A result of -1 signals a read error that CalcCRC has already logged.
                    long crcCalculated = CalcCRC(path);
                    if (crcCalculated == -1)
                    {
                        return false;
                    }

                    if (crcFromElement != crcCalculated)
                    {
                        _log.Error("[CrcVerifier.VerifyIntegrity]: CRCs don't match: " + path);
                        return false;
                    }

                }

            }
            catch (Exception ex)
            {
                _log.Error("[CrcVerifier.VerifyIntegrity]: exception: " + ex.Message);
                // Dropping the document means a later call with load false throws
                // InvalidOperationException instead of reusing it.
                _document = null;
                return false;
            }

            return true;
        }

        public void Reset()
        {
            _document = null;
        }

        /// <summary>
        /// Throws if the file doesn't exist; the crc argument is stored as given, not computed
        /// here. The first Add after construction or Reset creates the Files root. The crc is
        /// written as its decimal string, which long.TryParse reads back during verification.
        /// Duplicate paths are appended as separate elements, and each one is checked.
        /// </summary>
        public bool Add(string path, long crc)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("[CrcVerifier.VerifyIntegrity]: file does not exist: " + path);
            }

            try
            {
                XElement root;
                if (_document == null)
                {
                    _document = new XDocument();
                    root = new XElement(_rootElementName);
                    _document.Add(root);
                }

                root = _document.Root;

                XElement fileElement = new XElement(_fileElementName);
                fileElement.SetAttributeValue(_pathAttributeName, path);
                fileElement.SetAttributeValue(_crcAttributeName, crc.ToString());
                root.Add(fileElement);
                return true;
            }
            catch (Exception ex)
            {
                _log.Error("[CrcVerifier.Add]: exception: " + ex.Message);
                _document = null;
                return false;
            }
        }

        /// <summary>
        /// Overwrites CRC.xml in the folder with the held document. When nothing was loaded or
        /// added, _document is null, and the resulting exception is logged and returns false.
        /// </summary>
        public bool Save(string folder)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                throw new ArgumentException("[CrcVerifier.Save]: invalid path parameter");
            }

            try
            {
                string path = Path.Combine(folder, _crcXmlFileName);
                File.WriteAllText(path, _document.ToString());
                return true;
            }
            catch (Exception ex)
            {
                _log.Error("[CrcVerifier.Save]: exception: " + ex.Message);
                return false;
            }
        }
    }
}
