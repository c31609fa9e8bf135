/*
 * Converts objects to and from XML with XmlSerializer, reading from streams, files or strings and
 * writing to streams, files or strings. The file loaders open the file read-only and pass the
 * stream to LoadClassFromStream, which can validate it against a schema through XMLUtilities
 * before it deserializes. The progress overload puts a ProgressStream and a BufferedStream between
 * the file and the serializer. The file saver can check the object against a schema first and
 * stores the schema's relative location on the object before writing it through SaveClassToStream.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using System.Text;

using Utilities.DorveTo.Declarations;

namespace Utilities.DorveTo
{
	public static class SerializationUtilities
	{
		// Methods

		public static T LoadClassFromStream<T>(Stream xmlStrm, string schemaLocation)
		{
            // Only null is rejected here; an empty or unreadable stream fails later, inside
            // validation or deserialization.
            if (xmlStrm == null)
            {
                throw new ArgumentException("xmlStrm is not valid", "xmlStrm");
            }
			// Validation reads the same stream before deserialization does; a null or empty
			// schemaLocation skips the check entirely.
			if (schemaLocation != null && schemaLocation != string.Empty)
			{
				XMLUtilities.ValidateXML(xmlStrm, schemaLocation);
			}
			XmlSerializer serlizer = new XmlSerializer(typeof(T));


			return (T)serlizer.Deserialize(xmlStrm);
		}

        public static T LoadClassFromStream<T>(Stream xmlStrm)
        {
            return LoadClassFromStream<T>(xmlStrm, null);
        }

		public static T LoadClassFromXML<T>(string xmlFilePathName)
		{
			return LoadClassFromXML<T>(xmlFilePathName, null);
		}
		public static T LoadClassFromXML<T>(string xmlFilePathName , string schemaFilePathName)
		{
            if (xmlFilePathName == null || xmlFilePathName == string.Empty)
            {
                throw new ArgumentException("xmlFilePathName is not valid", "xmlFilePathName");
            }

			// FileMode.Open makes a missing file throw FileNotFoundException, and the using block
			// closes the file whether the load returns or throws.
			using (FileStream xmlStrm = new FileStream(xmlFilePathName , FileMode.Open , FileAccess.Read))
			{
                if (schemaFilePathName != null && schemaFilePathName != string.Empty)
                {
                    return LoadClassFromStream<T>(xmlStrm, schemaFilePathName);
                }
                else
                {
                    return LoadClassFromStream<T>(xmlStrm);
                }
			}
		}

        public static T LoadClassFromXML<T>(string xmlFilePathName, string schemaFilePathName, ProgressManager progressManager)
        {
            if (xmlFilePathName == null || xmlFilePathName == string.Empty)
            {
                throw new ArgumentException("xmlFilePathName is not valid", "xmlFilePathName");
            }

            // Without a manager this falls back to the plain file load, so nothing reports
            // progress.
            if (progressManager == null)
            {
                return LoadClassFromXML<T>(xmlFilePathName, schemaFilePathName);
            }

            using (FileStream xmlStrm = new FileStream(xmlFilePathName, FileMode.Open, FileAccess.Read))
            {
                int bufferSize;

                // Every read the serializer makes passes through prgStrm, which is built around
                // the file stream and the given progressManager.
                ProgressStream prgStrm = new ProgressStream(xmlStrm, progressManager);
                // The buffer is about one hundredth of the file, rounded up: a 150,000-byte file
                // gives 1,500 and a 7-byte file gives 1. The file must not be empty, because a
                // size of 0 is not accepted by BufferedStream.
                bufferSize = (int)(Math.Ceiling(xmlStrm.Length / (double)100));
                // The size is capped at 4096, so a 1,000,000-byte file, which would give 10,000,
                // uses 4096.
                using (BufferedStream bufferedStream = new BufferedStream(prgStrm, (bufferSize > 4096 ? 4096 : bufferSize)))
                {
                    if (schemaFilePathName != null && schemaFilePathName != string.Empty)
                    {
                        return LoadClassFromStream<T>(bufferedStream, schemaFilePathName);
                    }
                    else
                    {
                        return LoadClassFromStream<T>(bufferedStream);
                    }
                }
            }
        }

		public static T LoadClassFromXMLString<T>(string xmlString)
		{
			if (xmlString == null)
			{
				throw new ArgumentNullException("xmlString");
			}
			// This path never checks the text against a schema, unlike the stream and file
			// loaders.
			using (StringReader reader = new StringReader(xmlString))
			{
				XmlSerializer serlizer = new XmlSerializer(typeof(T));

				return (T)serlizer.Deserialize(reader);
			}
		}

        public static void SaveClassToXML(string xmlFilePathName , string schemaFilePathName , object obj, string nameSpace = null)
        {
            if (xmlFilePathName == null || xmlFilePathName == string.Empty)
            {
                throw new ArgumentException("xmlFilePathName is not valid", "xmlFilePathName");
            }
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            // The object is checked before the output file is opened, so a failed check leaves any
            // existing file as it was.
            if (schemaFilePathName != null && schemaFilePathName != string.Empty)
            {                
                XMLUtilities.ValidateXML(obj, schemaFilePathName);

                // When a schema is given, obj must implement IUtilitiesXMLRootElement, or this
                // cast throws InvalidCastException.
                IUtilitiesXMLRootElement utilXMLRootElem = (IUtilitiesXMLRootElement)obj;
                // The stored value is the relative path from the XML file's folder to the schema's
                // folder, then a backslash and the schema's file name; it is set on the caller's
                // object itself, before serialization.
                utilXMLRootElem.SchemaFilePath = FileManager.RelativePathTo(Path.GetDirectoryName(xmlFilePathName), Path.GetDirectoryName(schemaFilePathName)) + "\\" + Path.GetFileName(schemaFilePathName);                
            }

            // FileMode.Create truncates an existing file, and FileShare.Read lets other readers
            // open it while it is written.
            using (FileStream xmlStrm = new FileStream(xmlFilePathName, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                SaveClassToStream(xmlStrm, obj, nameSpace);
            }
        }

        public static void SaveClassToStream(Stream stream, object obj, string nameSpace = null)
        {
            AssertBase<ClaimException>.IsNotNull(stream, "stream");
            AssertBase<ClaimException>.IsNotNull(obj, "obj");

            XmlSerializer xmlSerializer;

            // With a namespace, the serializer takes it as its default namespace and receives ns
            // as the set of prefix declarations to write.
            if (!string.IsNullOrEmpty(nameSpace))
            {
                xmlSerializer = new XmlSerializer(obj.GetType(), nameSpace);
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("", "");
                ns.Add("", nameSpace);
                xmlSerializer.Serialize(stream, obj, ns);
            }
            else
            {
                xmlSerializer = new XmlSerializer(obj.GetType());
                xmlSerializer.Serialize(stream, obj);
            }
        }

        public static void SaveClassToXML(string xmlFilePathName, object obj, string nameSpace = null)
        {
            SaveClassToXML(xmlFilePathName, null, obj, nameSpace);
        }

        public static void SaveClassToString(StringBuilder stringBuilder, object obj)
        {
            if (stringBuilder == null)
            {
                throw new ArgumentNullException("stringBuilder");
            }
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlSerializer objXmlSerializer = new XmlSerializer(obj.GetType());
                objXmlSerializer.Serialize(memoryStream, obj);
                // GetBuffer returns the whole internal buffer, which can be longer than the data,
                // so only the first Length bytes are decoded as UTF-8.
                stringBuilder.Append(Encoding.UTF8.GetString(memoryStream.GetBuffer(), 0, (int)memoryStream.Length));
            }
        }

        public static string SaveClassToString(object obj)
        {
            StringBuilder stringBuilder = new StringBuilder();
            SaveClassToString(stringBuilder, obj);
            return stringBuilder.ToString();
        }


        public static string GetXMLRepresentation(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj is null at SerializationUtilities.GetXMLRepresentation");
            }

            StringWriter stringWriter = new StringWriter();
            XmlWriterSettings settings = new XmlWriterSettings();
            // This leaves the XML declaration header out of the result, so only the element markup
            // remains.
            settings.OmitXmlDeclaration = true;
            XmlWriter writer = XmlWriter.Create(stringWriter, settings);
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace keeps the serializer from adding its
            // default xsi and xsd namespace declarations to the root element.
            ns.Add("", "");
            XmlSerializer objXmlSerializer = new XmlSerializer(obj.GetType());
            objXmlSerializer.Serialize(writer, obj, ns);
            return stringWriter.ToString();
        }
    }
}
