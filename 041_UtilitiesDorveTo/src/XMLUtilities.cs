using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;
using Utilities.DorveTo;

namespace Utilities.DorveTo
{
    public static class XMLUtilities
    {
        public static void ValidateXML(object obj, string schemaLocation)
        {
            using (MemoryStream m = new MemoryStream())
            {
                XmlSerializer serializer = new XmlSerializer(obj.GetType());
                serializer.Serialize(m, obj);
                ValidateXML(m, schemaLocation);                
            }
        }

        public static void ValidateXML( Stream xmlStrm, string schemaLocation )
        {
            if (xmlStrm == null)
                throw new ArgumentNullException("xmlStrm", "xmlStrm is null");

            if (schemaLocation == null)
                throw new ArgumentNullException("schemaLocation", "schemaLocation is null");
           
            long position = xmlStrm.Position;     // will reset the position after the operation will complete
            xmlStrm.Position = 0;

            try
            {
                XmlReaderSettings xmlSettings = new XmlReaderSettings();
                LoadSchema(schemaLocation, xmlSettings.Schemas);
                xmlSettings.ValidationType = ValidationType.Schema;

                using (XmlReader validatingReader = XmlReader.Create(xmlStrm, xmlSettings))
                {
                    while (validatingReader.Read())
                    {
                    }
                }
            }

            finally
            {
                xmlStrm.Position = position;
            }            
        }

        public static string GetXMLRepresentation(object obj)
        {
            StringBuilder xml = new StringBuilder();
            SerializationUtilities.SaveClassToString(xml, obj);
            return xml.ToString();
        }

        private static void LoadSchema(string fileName, XmlSchemaSet schemas)
        {
            Dictionary<string, object> map = new Dictionary<string, object>();
            AddAndExpand(fileName, schemas, map);
        }

        private static void AddAndExpand(string fileName, XmlSchemaSet schemas,
            Dictionary<string, object> map)
        {
            string fullPath = Path.GetFullPath(fileName);

            // To avoid circular iter.
            if (!map.ContainsKey(fullPath))
            {
                // Add file to schema set.
                XmlSchema schema;
                using ( FileStream fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read) )
                    schema = XmlSchema.Read(fs, null);

                schema.SourceUri = fullPath;
                schemas.Add(schema);
                map.Add(fullPath, null);

                // expand included schema files
                string subBase = Path.GetDirectoryName(fullPath);
                foreach (XmlSchemaObject obj in schema.Includes)
                {
                    // Expand file path
                    XmlSchemaExternal external = (XmlSchemaExternal)obj;
                    if (string.IsNullOrEmpty(external.SchemaLocation))
                        continue;
                    string subName = Path.Combine(subBase, external.SchemaLocation);

                    // Continue search for new includes in this file...
                    AddAndExpand(subName, schemas, map);
                }
            }
        }

        // searches the xml file xmlFileName for the inner tag xpathRootPath and searches
        // for the element's name. If the element doesn't exist - it'll be appended.
        public static void SearchAndAppendElement(string xmlFileName, string xpathRootPath, string xpathSearchElement,
            string elementName, List<string> attributsName, List<string> attributsValue)
        {
            SearchAndAppendElement(xmlFileName, xpathRootPath, xpathSearchElement, null, elementName, attributsName, attributsValue);
        }

        /// <summary>
        /// Adding an element to the xml after searching an inner tag and the element its name.
        /// If the element is not found, we will create it and append/insert it to the xml.
        /// 
        /// <param name="xmlFileName">The xml file to be searched and appended/inserted.</param>
        /// <param name="xpathRootPath">The xpath to the node to be searched.</param>
        /// <param name="xpathSearchElement">The xpath to the element to be searched.</param>
        /// <param name="xpathInsertAfterElement">The xpath to the element to insert the new element after this element. In case this param is null or empty, we will append instead of insert.</param>
        /// <param name="elementName">The name of the new element.</param>
        /// <param name="attributsName">The attributes names to be added to the element(based on the index).</param>
        /// <param name="attributsValue">The attributes values to be added to the element(based on the index).</param>
        /// </summary>
        public static void SearchAndAppendElement(string xmlFileName, string xpathRootPath, string xpathSearchElement, string xpathInsertAfterElement,
            string elementName, List<string> attributsName, List<string> attributsValue)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(xmlFileName);

            XmlNode topRoot = document.SelectSingleNode(xpathRootPath);
            // searching the element
            XmlNode searchElement = document.SelectSingleNode(xpathRootPath + xpathSearchElement);


            if (searchElement == null)
            {
                // element not found - let's create it
                XmlNode node = document.CreateElement(elementName);
                // set attrib 
                int index = 0;
 
                foreach (string attribut in attributsName)
                {
                    XmlAttribute attrib = document.CreateAttribute(attribut);
                    attrib.Value = attributsValue[index];
                    XmlAttributeCollection attributs = node.Attributes;
                    attributs.Append(attrib);
                    index++;
                }
                //xpath is not empty - which means we want to insert, rather than append.
                if (!string.IsNullOrEmpty(xpathInsertAfterElement))
                {
                    XmlNode insertBeforNode = document.SelectSingleNode(xpathRootPath + xpathInsertAfterElement);
                    topRoot.InsertAfter(node, insertBeforNode);
                }
                else
                {
                    topRoot.AppendChild(node);
                }
                document.Save(xmlFileName);
            }  
        }

        public static void RemoveIllegalXmlContent(StringBuilder xml)
        {
            AssertBase<ClaimException>.IsNotNull(xml, "Argument can't be null");
            xml.Replace("&#x0;", String.Empty); // causes font issue in word report
        }

        public static string GetXmlNamespace(string fileName)
        {
            if (!File.Exists(fileName))
                return null;

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(fileName);
                if (xmlDocument.DocumentElement != null)
                {
                    return xmlDocument.DocumentElement.NamespaceURI;
                }
            }

            catch
            {
               // ignored
            }

            return null;
        }

        public static XmlNode GetChildNodeByName(this XmlNode node, string name)
        {
            return node.ChildNodes.ToGenericList().FirstOrDefault(o => o is XmlNode && (o as XmlNode).Name.Equals(name)) as XmlNode;
        }
    }
}
