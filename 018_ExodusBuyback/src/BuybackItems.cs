using System.Xml.Serialization;

namespace Exodus.Buyback
{
    // Items of the XML responses in BuybackModels.cs, in the same snake_case element names.

    public class Category
    {
        [XmlElement("id")]
        public int Id { get; set; }

        [XmlElement("name")]
        public string Name { get; set; }
    }

    public class Question
    {
        [XmlElement("id")]
        public int Id { get; set; }

        [XmlElement("text")]
        public string Text { get; set; }

        [XmlElement("required")]
        public bool Required { get; set; }

        [XmlArray("answers")]
        [XmlArrayItem("answer")]
        public Answer[] Answers { get; set; }

        public class Answer
        {
            [XmlElement("id")]
            public int Id { get; set; }

            [XmlElement("text")]
            public string Text { get; set; }
        }
    }

    public class Product
    {
        [XmlElement("id")]
        public int Id { get; set; }

        [XmlElement("manufacturer_id")]
        public int ManufacturerId { get; set; }

        [XmlElement("category_id")]
        public int CategoryId { get; set; }

        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("manufacturer_name")]
        public string ManufacturerName { get; set; }

        [XmlElement("url")]
        public string Url { get; set; }
    }

    public class ProductDescriptor
    {
        [XmlElement("id")]
        public int Id { get; set; }

        [XmlElement("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// The service's own model entry that a mapped model list starts with; no field of it is read.
    /// </summary>
    public class Model
    {
    }
}
