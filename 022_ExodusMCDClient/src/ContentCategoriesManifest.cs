/*
 * Reads an XML manifest whose root element is contentCategories and turns each child category
 * element into a ContentCategory. The category's directory comes from the element's src attribute,
 * and its order number is the element's position. The parsing is a deferred LINQ query over the
 * loaded document, so it runs again each time Categories is enumerated.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Exodus.Types;

namespace Exodus.MCDClient
{
    public class ContentCategoriesManifest
    {
        private readonly IEnumerable<ContentCategory> _categories;

        public ContentCategoriesManifest(Stream stream, string basePath)
        {
            var doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities that the manifest
            // references.
            doc.XmlResolver = null;
            doc.Load(stream);

            var contentCategoriesNode = doc.SelectSingleNode(@"/contentCategories");

            // The index passed to Select is the element's position among all category elements,
            // counted before Distinct removes anything.
            var categories = contentCategoriesNode.SelectNodes(@"category").Cast<XmlElement>()
                             .Select((element, index) =>
                                         {
                                             var src = element.GetAttribute(@"src");
                                             if (!Path.IsPathRooted(src))
                                             {
                                                 // A relative src is resolved against basePath; for
                                                 // example, src "Apps" with basePath "C:\m" gives
                                                 // "C:\m\Apps", and the category name becomes "Apps".
                                                 src = Path.Combine(basePath, src);
                                             }
                                             var name = Path.GetFileName(src);
                                             return new ContentCategory(name, new DirectoryInfo(src), index);
                                         });

            // Distinct relies on ContentCategory's own equality, and like Select it is deferred
            // until enumeration.
            _categories = categories.Distinct();
        }

        public IEnumerable<ContentCategory> Categories
        {
            get { return _categories; }
        }
    }
}
