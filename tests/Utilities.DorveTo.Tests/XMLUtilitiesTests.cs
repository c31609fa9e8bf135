using System.IO;
using System.Text;
using Xunit;

namespace Utilities.DorveTo.Tests
{
    public class XMLUtilitiesTests
    {
        [Fact]
        public void RemoveIllegalXmlContent_RemovesWholeNullCharacterReference()
        {
            var xml = new StringBuilder("<a>x&#x0;y</a>");

            XMLUtilities.RemoveIllegalXmlContent(xml);

            Assert.Equal("<a>xy</a>", xml.ToString());
        }

        [Fact]
        public void ValidateXML_SchemaWithImportByNamespaceOnly_Validates()
        {
            string xsd = Path.Combine(Path.GetTempPath(), "XMLUtilitiesTests.xsd");
            File.WriteAllText(xsd,
                "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'>" +
                "<xs:import namespace='http://www.w3.org/XML/1998/namespace'/>" +
                "<xs:element name='a' type='xs:int'/></xs:schema>");
            try
            {
                using (var xml = new MemoryStream(Encoding.UTF8.GetBytes("<a>5</a>")))
                {
                    XMLUtilities.ValidateXML(xml, xsd);
                }
            }
            finally
            {
                File.Delete(xsd);
            }
        }
    }
}
