using System;
using System.IO;
using System.Xml.Serialization;
using log4net;

namespace Exodus.Core.Update.Contracts
{
    /// <summary>
    /// Reads a manifest of type T from its XML file.
    /// </summary>
    public static class ManifestSerializer<T> where T : class
    {
        private static readonly ILog _log = LogManager.GetLogger("ManifestSerializer");
        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(T));

        public static bool TryDeserialize(Uri localUri, out T manifest)
        {
            manifest = null;
            try
            {
                using (var stream = File.OpenRead(localUri.LocalPath))
                {
                    manifest = (T)_serializer.Deserialize(stream);
                }
                return manifest != null;
            }
            catch (Exception ex)
            {
                _log.WarnFormat("Manifest '{0}' could not be read: {1}", localUri, ex.Message);
                manifest = null;
                return false;
            }
        }
    }
}
