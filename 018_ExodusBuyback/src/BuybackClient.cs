/*
 * Talks to a remote buyback web service over REST with XML bodies and turns its responses into the
 * library's own buyback types. Each service operation has its own contract, and the constructor
 * builds one channel per contract from a shared binding, address and credentials strategy. A
 * caller gets the questions and product descriptors, sets answers, asks GetOffer for a price, then
 * passes that offer to SubmitOffer. GetOffer packs the answers into one comma-joined path segment,
 * which a client message inspector rewrites into a query string just before the request leaves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Text;
using System.Xml.Serialization;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebBinding;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebChannel;

namespace Exodus.Buyback
{
    /// <summary>
    /// Each operation sits in its own contract so it gets its own channel factory; the
    /// XmlSerializer attribute makes responses bind through the Xml attributes on the model
    /// classes.
    /// </summary>
    [ServiceContract]
    [XmlSerializerFormat]
    internal interface IBuybackCategories
    {
        [OperationContract]
        [WebGet(
            BodyStyle = WebMessageBodyStyle.Bare,
            ResponseFormat = WebMessageFormat.Xml,
            UriTemplate = "/cydavia/categories")]
        CategoriesResponse GetCategories();
    }

    [ServiceContract]
    [XmlSerializerFormat]
    internal interface IBuybackQuestions
    {
        [OperationContract]
        [WebGet(
            BodyStyle = WebMessageBodyStyle.Bare,
            ResponseFormat = WebMessageFormat.Xml,
            UriTemplate = "/cydavia/categories/{categoryId}/grades")]
        QuestionsResponse GetQuestions(string categoryId);
    }

    [ServiceContract]
    [XmlSerializerFormat]
    internal interface IBuybackProducts
    {
        [OperationContract]
        [WebGet(
            BodyStyle = WebMessageBodyStyle.Bare,
            ResponseFormat = WebMessageFormat.Xml,
            UriTemplate="/cydavia/products/?category_id={categoryId}&limit={limit}")]
        ProductsResponse GetProducts(string categoryId, string limit);
    }

    [ServiceContract]
    [XmlSerializerFormat]
    internal interface IBuybackModels
    {
        /// <summary>
        /// The family id fills the first segment and the auto key the second, so callers pass them
        /// in that order whatever their own parameter order.
        /// </summary>
        [OperationContract]
        [WebGet(
            BodyStyle = WebMessageBodyStyle.Bare,
            ResponseFormat = WebMessageFormat.Xml,
            UriTemplate = "/zalvetor/mapped/models/{familyId}/{autoPK}")]
        ProductDescriptorsResponse GetProductDescriptors(string familyId, string autoPK);
    }

    /// <summary>
    /// The questionAnswers segment arrives as comma-joined id=answer pairs and becomes a real query
    /// string only through OffersGetterMessageInspector.
    /// </summary>
    [ServiceContract]
    [XmlSerializerFormat]
    internal interface IBuybackOffersGetterPrice
    {
        /// <summary>
        /// Get the price for a one condition report
        /// </summary>
        [OperationContract]
        [WebGet(
            BodyStyle = WebMessageBodyStyle.Bare,
            ResponseFormat=WebMessageFormat.Xml,
            UriTemplate = "/cydavia/products/{productId}/offer/{questionAnswers}")]
        OfferResponse GetOffer(string productId, string questionAnswers);
    }

    [ServiceContract]
    [XmlSerializerFormat]
    internal interface IBuybackOffersSubmitter
    {
        [OperationContract]
        [WebInvoke(
            Method = "POST",
            BodyStyle = WebMessageBodyStyle.Bare,
            RequestFormat = WebMessageFormat.Xml,
            ResponseFormat=WebMessageFormat.Xml,
            UriTemplate = "/cydavia/customers/")]
        OfferSubmitResponse Submit(OfferSubmitRequest offers);
    }

    public class BuybackClient: IBuybackClient
    {
        /// <summary>
        /// Joins the pairs in GetOffer and is replaced with '&amp;' by the inspector, so both must
        /// use the same character.
        /// </summary>
        private const char QUESTION_ANSWERS_STR_DELIMITER = ',';
        private const int CELLULAR_DEVICES_CATEGORY_ID = 2;

        readonly IBuybackCategories Categories;
        readonly IBuybackQuestions Questions;
        readonly IBuybackProducts Products;
        readonly IBuybackModels ProductResponse;
        readonly IBuybackOffersGetterPrice OffersGetter;
        readonly IBuybackOffersSubmitter OffersSubmitter;

        /// <summary>
        /// Hooks only the client side: it registers OffersGetterMessageInspector on each channel it
        /// is added to, and its other members do nothing.
        /// </summary>
        public class OffersGetterEndpointBehavior: IEndpointBehavior
        {
            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
            {
            }

            public void ApplyClientBehavior(ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.ClientRuntime clientRuntime)
            {
                clientRuntime.MessageInspectors.Add(new OffersGetterMessageInspector());
            }

            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
            }

            public void Validate(ServiceEndpoint endpoint)
            {
            }
        }

        public class OffersGetterMessageInspector: IClientMessageInspector
        {
            public void AfterReceiveReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
            {
            }

            public object BeforeSendRequest(ref System.ServiceModel.Channels.Message request, IClientChannel channel)
            {
                Uri uri = request.Headers.To;
                // Everything after the last slash is taken as the answer segment, and everything
                // up to and including that slash is kept as the path.
                string queryString = uri.AbsoluteUri.Substring(uri.AbsoluteUri.LastIndexOf('/') + 1);
                string path = uri.AbsoluteUri.Substring(0, uri.AbsoluteUri.LastIndexOf('/') + 1);
                // A target ending in offer/5=1,9=3 becomes offer/?5=1&9=3. For the submitter
                // channel, whose URI ends in a slash, the segment is empty and only '?' is
                // appended.
                request.Headers.To = new Uri(path + '?' + queryString.Replace(QUESTION_ANSWERS_STR_DELIMITER, '&'));

                return null;
            }
        }

        #region ctor
        /// <summary>
        /// The binding is constructed once and shared by all six channel factories; each
        /// UriTemplate is resolved against the given address.
        /// </summary>
        public BuybackClient( string address, IWebBindingBuilder bindingBuilder, ICredentialsStrategy credentialsStrategy)
        {
            var endpointAddress = new EndpointAddress(address);
            var binding = bindingBuilder.Construct();

            Categories = CreateWebChannel<IBuybackCategories>( binding, endpointAddress, credentialsStrategy);
            Questions = CreateWebChannel<IBuybackQuestions>( binding, endpointAddress, credentialsStrategy);
            Products = CreateWebChannel<IBuybackProducts>( binding, endpointAddress, credentialsStrategy);
            ProductResponse = CreateWebChannel<IBuybackModels>( binding, endpointAddress, credentialsStrategy);
            // The price channel needs the inspector to turn its answer segment into a query
            // string; the submitter channel gets it as well, so its URI is rewritten the same way.
            OffersGetter = CreateWebChannel<IBuybackOffersGetterPrice>( binding, endpointAddress, credentialsStrategy, new OffersGetterEndpointBehavior());
            OffersSubmitter = CreateWebChannel<IBuybackOffersSubmitter>( binding, endpointAddress, credentialsStrategy, new OffersGetterEndpointBehavior());
        }

        /// <summary>
        /// Behaviors are added before CreateChannel, because CreateChannel opens the factory and
        /// the endpoint is fixed from then on.
        /// </summary>
        private TChannel CreateWebChannel<TChannel> (WebHttpBinding binding, EndpointAddress endpointAddress, ICredentialsStrategy credentialsStrategy, params IEndpointBehavior[] behaviors)
        {
            var channelFactory = new ChannelFactory<TChannel>(binding, endpointAddress);
            channelFactory.Endpoint.Behaviors.Add(new XmlSerializerWebHttpBehavior());

            foreach ( var behavior in behaviors)
            {
                channelFactory.Endpoint.Behaviors.Add(behavior);
            }

            // The strategy returns the factory to use, which may be a different instance, so the
            // result is reassigned before the channel is created.
            channelFactory = credentialsStrategy.ApplyCredentials(channelFactory);
            return channelFactory.CreateChannel();
        }
        #endregion

        #region IBuybackClient impl
        public BuybackCategory[] GetCategories()
        {
            // Maps each returned category to its id and name; the total and returned counts are
            // not used.
            return Categories.GetCategories().Categories.Select(category => new BuybackCategory(category.Id, category.Name)).ToArray();
        }
        public BuybackQuestion GetProductDescriptorQuestion(int autoPK, int familyID)
        {
            ProductDescriptorsResponse data = ProductResponse.GetProductDescriptors(familyID.ToString(), autoPK.ToString());
            // An empty result is detected by a returned count of zero and gives null, whereas
            // GetProductDescriptors checks the models array instead.
            if (data.Returned == 0) return null;

            // Only the first model's descriptors become answers, each with the descriptor's id and
            // name and question id -1, so SetAnswer on this -1 question accepts them and
            // GetSelectedProductDescriptor can rebuild the chosen descriptor.
            IEnumerable<BuybackAnswer> answers = data.Models.First().Products.Select(productDescriptor => new BuybackAnswer(productDescriptor.Id, -1, productDescriptor.Name));
            return new BuybackQuestion(-1, "Please choose the device you own", answers, true);
        }

        public BuybackQuestion[] GetQuestions(BuybackCategory category)
        {
            // Answers come from a deferred Select that is never materialized, so each enumeration
            // of Answers builds new BuybackAnswer objects; SetAnswer still accepts them because it
            // compares only question ids.
            return Questions.GetQuestions(category.Id.ToString()).Questions.Select(question=>new BuybackQuestion(question.Id, question.Text, question.Answers.Select(answer=>new BuybackAnswer(answer.Id, question.Id, answer.Text)), question.Required)).ToArray();
        }

        public BuybackProduct[] GetProducs(BuybackCategory category)
        {
            return Products.GetProducts(category.Id.ToString(), "100").Products.Select(product => new BuybackProduct(product.Id, product.ManufacturerId, product.CategoryId, product.Name, product.ManufacturerName, product.Url)).ToArray();
        }

        public BuybackProductDescriptor[] GetProductDescriptors(int familyId, int autoPK)
        {
            ProductDescriptorsResponse data = ProductResponse.GetProductDescriptors(familyId.ToString(), autoPK.ToString());
            // A missing or empty models array gives an empty array rather than null.
            if (data.Models == null || !data.Models.Any()) return new BuybackProductDescriptor[0];

            return data.Models.First().Products.Select(productDescriptor => new BuybackProductDescriptor(productDescriptor.Id, productDescriptor.Name)).ToArray();
        }

        /// <summary>
        /// For example, question 5 answered 1, question 7 optional and unanswered, and question 9
        /// answered 3 build the segment "5=1,9=3", which is sent with the descriptor id to get a
        /// price.
        /// </summary>
        public BuybackOffer GetOffer(BuybackProductDescriptor productDescriptor, BuybackQuestion[] questions)
        {
            if(productDescriptor == null) throw new ArgumentNullException("Product descriptor can't be null");
            if (questions == null) throw new ArgumentNullException("Questions array can't be null");

            var questionAnswers = new StringBuilder();
            foreach ( var question in questions)
            {
                // Any required question without an answer stops the call before a request is sent.
                if (question.Required && question.Answer == null)
                    throw new Exception("All required question must be answered before sending offer.");

                if (question.Answer == null) continue;

                // The delimiter goes only between pairs, never at the start or end.
                if (questionAnswers.Length > 0)
                {
                    questionAnswers.Append(QUESTION_ANSWERS_STR_DELIMITER);
                }
                questionAnswers.Append( string.Format( "{0}={1}", question.Id, question.Answer.Id));
            }

            OfferResponse response = OffersGetter.GetOffer(productDescriptor.Id.ToString(), questionAnswers.ToString());
            // A missing shipping_options element makes both flags false; when it is present, each
            // field is compared case-insensitively with "yes" and has ToLower called on it, so it
            // must be present.
            bool freeShippingLabel = response.ShippingOptions != null && response.ShippingOptions.FreeShippingLabel.ToLower() == "yes";
            bool boxShippingAvailable = response.ShippingOptions != null && response.ShippingOptions.BoxShippingAvailable.ToLower() == "yes";
            // The offer keeps the same questions array, which SubmitOffer reads to resend the
            // chosen answers.
            return new BuybackOffer(productDescriptor, questions, response.CheckoutUrl, response.Offer, freeShippingLabel, boxShippingAvailable);
        }

        public BuybackSubmissionResult SubmitOffer(BuybackOffer offer)
        {
            // Only answered questions are resent, as id pairs matching those priced by GetOffer.
            IEnumerable<OfferSubmitRequest.OfferItem.QuestionAnswer> questionAnswers = offer.Questions.Where(q => q.Answer != null).Select(q => new OfferSubmitRequest.OfferItem.QuestionAnswer { AnswerId = q.Answer.Id, QuestionId = q.Id });
            // Exactly one offer item is sent, always with the cellular category and the price
            // returned by GetOffer.
            OfferSubmitRequest request = new OfferSubmitRequest { Offers = new[] { new OfferSubmitRequest.OfferItem { CategoryId = CELLULAR_DEVICES_CATEGORY_ID, Offer = offer.Price, ProductId = offer.ProductDescriptor.Id, QuestionAnswers = questionAnswers.ToArray() } } };
            OfferSubmitResponse response = OffersSubmitter.Submit(request);
            // The error message is passed as null and the response's error element is not read;
            // each recycling keeps its id, tracking and barcode link.
            return new BuybackSubmissionResult(response.CustomerId, null, response.OrderId, response.Status, offer, response.Recs.Select(recycling => new BuybackRecycling(recycling.Id, recycling.Tracking, recycling.BarcodeImageUrl)).ToArray());
        }
        #endregion

        /// <summary>
        /// Each read returns a new category instance, carrying the same id that SubmitOffer sends.
        /// </summary>
        public static BuybackCategory CellPhoneCategory
        {
            get { return new BuybackCategory(CELLULAR_DEVICES_CATEGORY_ID, "CellPhone"); }
        }
    }
}
