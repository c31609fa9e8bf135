/*
 * Defines the XML shapes exchanged with the buyback service: XmlSerializer binds responses to
 * these classes by element name and serializes OfferSubmitRequest as the submit body. Every
 * response class uses the same root name, response, so the contract operation, not the root
 * element, decides which class is read.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Exodus.Buyback
{
    [XmlRoot("response")]
    public class CategoriesResponse
    {
        /// <summary>
        /// Expects a categories element wrapping repeated item elements.
        /// </summary>
        [XmlArrayItem("item")]
        [XmlArray("categories")]
        public Category[] Categories { get; set; }

        [XmlElement("total")]
        public int Total { get; set; }

        [XmlElement("returned")]
        public int Returned { get; set; }
    }

    [XmlRoot("response")]
    public class QuestionsResponse
    {
        /// <summary>
        /// XmlElement without a wrapper means the question elements sit directly under the root,
        /// one per entry.
        /// </summary>
        [XmlElement("question")]
        public Collection<Question> Questions { get; set; }
    }

    [XmlRoot("response")]
    public class ProductsResponse
    {
        [XmlArray("products")]
        [XmlArrayItem("item")]
        public Product[] Products { get; set; }

        [XmlElement("total")]
        public int Total { get; set; }

        [XmlElement("returned")]
        public int Returned { get; set; }
    }
        
    [XmlRoot("response")]
    public class ProductDescriptorsResponse
    {
        /// <summary>
        /// The models element wraps item elements, and BuybackClient uses only the first item's
        /// descriptors.
        /// </summary>
        [XmlArrayItem("item")]
        [XmlArray("models")]
        public ModelItem[] Models { get; set; }

        /// <summary>
        /// A returned value of zero makes GetProductDescriptorQuestion return null.
        /// </summary>
        [XmlElement("returned")]
        public int Returned { get; set; }
	}

    public class ModelItem 
    {
        [XmlElement("lanrinor_model")]
        public Model Model { get; set; }
        
        /// <summary>
        /// The descriptors are model elements inside their own wrapper, separate from the single
        /// model element above.
        /// </summary>
        [XmlArray("clover_models")]
        [XmlArrayItem("model")]
        public ProductDescriptor[] Products { get; set; }
	}
   
    [XmlRoot("response")]
    public class OfferResponse {
        /// <summary>
        /// The quoted price is a whole number; it becomes BuybackOffer.Price and is sent back as
        /// initial_offer.
        /// </summary>
        [XmlElement("offer")]
        public int Offer { get; set; }

        [XmlElement("checkout_url")]
        public string CheckoutUrl { get; set; }

		[XmlElement("shipping_options")]
        public ShippingOptions ShippingOptions { get; set; }
    }

    public class ShippingOptions
    {
        /// <summary>
        /// Both shipping fields are free text, which BuybackClient treats as true only when they
        /// equal yes in any letter case.
        /// </summary>
        [XmlElement("free_shipping_label")]
        public string FreeShippingLabel { get; set; }

        [XmlElement("box_shipping_available")]
        public string BoxShippingAvailable { get; set; }
    }
    #region Offer Submit

    /// <summary>
    /// Serialized as a customer element holding an offers list; BuybackClient always fills exactly
    /// one offer.
    /// </summary>
    [XmlRoot("customer")]
    public class OfferSubmitRequest
    {
        [XmlArrayItem("offer")]
        [XmlArray("offers")]
        public OfferItem[] Offers{get;set;}

        public class OfferItem
        {
            [XmlElement("initial_product_id")]
            public int ProductId {get;set;}
            
            [XmlElement("initial_offer")]
            public int Offer {get;set;}
            
            [XmlElement("category_id")]
            public int CategoryId {get;set;}

            /// <summary>
            /// Each answered question becomes a question element with its question and answer ids.
            /// </summary>
            [XmlArrayItem("question")]
            [XmlArray("questions")]
            public QuestionAnswer[] QuestionAnswers {get;set;}

            public class QuestionAnswer
            {
                [XmlElement("question_id")]
                public int QuestionId { get; set; }
                
                [XmlElement("answer_id")]
                public int AnswerId { get; set; }
            }
        }
    }


    [XmlRoot("response")]
    public class OfferSubmitResponse
    {
        [XmlElement("status")]
        public string Status { get; set; }
        
        [XmlElement("order_id")]
        public int OrderId { get; set; }
        
        [XmlElement("customer_id")]
        public int CustomerId { get; set; }
        
        [XmlElement("error")]
        public Error Err { get; set; }
        
        /// <summary>
        /// Each recycling carries tracking data and a barcode image link, which become a
        /// BuybackRecycling.
        /// </summary>
        [XmlArray("recyclings")]
        [XmlArrayItem("recycling")]
        public Recycling[] Recs { get; set; }
        
        public class Error
        {
            [XmlElement("code")]
            public int Code { get; set; }
            
            [XmlElement("description")]
            public string Description { get; set; }
            
            [XmlElement("message")]
            public string Message { get; set; }
        }

        public class Recycling
        {
            [XmlElement("id")]
            public int Id { get; set; }
            
            [XmlElement("tracking")]
            public string Tracking { get; set; }
            
            [XmlElement("barcode_image_url")]
            public string BarcodeImageUrl { get; set; }
            
            [XmlElement("customer_id")]
            public int CustomerId { get; set; }
            
            [XmlElement("error")]
            public Error Err { get; set; }
        }
    }
    #endregion
}
