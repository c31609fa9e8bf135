/*
 * Holds the objects callers work with: questions, answers, descriptors, products, offers and
 * submission results, built by BuybackClient from service responses. Ids and links needed for
 * later requests are internal, and so are most constructors, so outside callers read text and
 * prices but pick answers from the ones provided rather than making their own. Answers are chosen
 * through SetAnswer, which accepts only answers that carry the question's id. Static members
 * provide a default question, a sample condition question and one fixed product.
 */
using System;
using System.Collections.Generic;

namespace Exodus.Buyback
{
    /// <summary>
    /// An answer keeps its question's id, so SetAnswer can reject answers that belong to another
    /// question.
    /// </summary>
    public class BuybackAnswer
    {
        internal readonly int Id;
        internal readonly int QuestionId;
        public readonly string Text;

        internal BuybackAnswer(int id, int questionId, string text)
        {
            Id = id;
            QuestionId = questionId;
            Text = text;
        }

        public override string ToString()
        {
            // For example, id 3 with text Poor prints "3,Poor".
            return String.Format("{0},{1}", Id, Text);
        }
    }

    /// <summary>
    /// Carries the quoted price together with the descriptor and the answered questions, which
    /// SubmitOffer reads to build its request.
    /// </summary>
    public class BuybackOffer
    {
        public readonly BuybackProductDescriptor ProductDescriptor;
        public readonly int Price;
        public readonly bool FreeShippingLabel;
        public readonly bool BoxShippingAvailable;
        /// <summary>
        /// This is the same array instance that was passed to GetOffer, so later SetAnswer calls on
        /// those questions change what SubmitOffer sends.
        /// </summary>
        internal readonly BuybackQuestion[] Questions;
        internal readonly string CheckoutUrl;

        internal BuybackOffer(BuybackProductDescriptor productDescriptor, BuybackQuestion[] questions, string checkoutUrl, int price, bool freeShippingLabel, bool boxShippingAvailable)
        {
            ProductDescriptor = productDescriptor;
            Questions = questions;
            CheckoutUrl = checkoutUrl;
            Price = price;
            FreeShippingLabel = freeShippingLabel;
            BoxShippingAvailable = boxShippingAvailable;
        }

        public override string ToString()
        {
            return String.Format("{0}(FSL={1},BSA={2})", Price, FreeShippingLabel, BoxShippingAvailable);
        }
    }
    
    public class BuybackProductDescriptor
    {
        public readonly int Id;
        public readonly string Name;

        internal BuybackProductDescriptor(int id, string name)
        {
            Id = id;
            Name = name;
        }

        /// <summary>
        /// Turns the chosen answer of the device question from GetProductDescriptorQuestion back
        /// into a descriptor using the answer's id and text; the question must already have an
        /// answer.
        /// </summary>
        public static BuybackProductDescriptor GetSelectedProductDescriptor(BuybackQuestion productSelectionQuestion)
        {
            return new BuybackProductDescriptor(productSelectionQuestion.Answer.Id,productSelectionQuestion.Answer.Text);
        }

        public override string ToString()
        {
            return String.Format("{0}:{1}", Id, Name);
        }
    }
    
    /// <summary>
    /// A product is also a descriptor, so it can be passed to GetOffer directly.
    /// </summary>
    public class BuybackProduct:BuybackProductDescriptor
    {
        public readonly string ManufacturerName;
        public readonly string Url;

        internal readonly int ManufacturerId;
        internal readonly int CategoryId;
        
        internal BuybackProduct(int id, int manufacturerId, int categoryId, string name, string manufacturerName, string url):base(id, name)
        {
            ManufacturerId = manufacturerId;
            CategoryId = categoryId;
            ManufacturerName = manufacturerName;
            Url = url;
        }

        public override string ToString()
        {
            // Prints the id, then the manufacturer, then the name, e.g. "7:Maker Model".
            return String.Format("{0}:{2} {1}", Id, Name, ManufacturerName);
        }

        /// <summary>
        /// A fixed product with category id 2, the cellular category BuybackClient submits with,
        /// and an empty Url.
        /// </summary>
        public static readonly BuybackProduct IPhone3G_S_16GB = new BuybackProduct(120660, 52, 2, "IPhone 3G S 16GB", "Apple", String.Empty);
    }
    
    public class BuybackQuestion
    {
        public readonly string Text;
        public readonly IEnumerable<BuybackAnswer> Answers;
        internal readonly int Id;
        /// <summary>
        /// Unlike the other fields it is not readonly; GetOffer refuses to price while any Required
        /// question has no answer.
        /// </summary>
        internal bool Required;

        internal BuybackQuestion(int id, string text, IEnumerable<BuybackAnswer> answers, bool required)
        {
            Id = id;
            Text = text;
            Answers = answers;
            Required = required;
        }

        public BuybackAnswer Answer { get; private set; }

        /// <summary>
        /// Matching is by question id only, so any answer carrying this id is accepted, including a
        /// fresh copy from re-enumerating Answers; a null answer throws NullReferenceException.
        /// </summary>
        public void SetAnswer(BuybackAnswer answer)
        {
            if (answer.QuestionId != Id) throw new InvalidOperationException("Answer is not allowed for this question!");
            Answer = answer;
        }

        public override string ToString()
        {
            return String.Format("{0},{1}", Id, Text);
        }

        /// <summary>
        /// An empty placeholder with id -1 and no answers; it shares id -1 with the device
        /// question, so that question's answers would also pass its SetAnswer check.
        /// </summary>
        public static readonly BuybackQuestion Default = new BuybackQuestion(-1, string.Empty, new BuybackAnswer[] { }, false);
        /// <summary>
        /// All four answers carry question id 0 to match the question's own id 0.
        /// </summary>
        public static readonly BuybackQuestion Sample = new BuybackQuestion(0, "How would you describe your product's codition?", new[] { new BuybackAnswer(0, 0, "Excellent"), new BuybackAnswer(1, 0, "Good"), new BuybackAnswer(2, 0, "Fair"), new BuybackAnswer(3, 0, "Poor") }, false);
    }
    
    public class BuybackRecycling
    {
        public readonly int Id;
        public readonly string Tracking;
        public readonly string BarcodeImageUrl;

        internal BuybackRecycling(int id, string tracking, string barcodeImageUrl)
        {
            Id = id;
            Tracking = tracking;
            BarcodeImageUrl = barcodeImageUrl;
        }

        public override string ToString()
        {
            return String.Format("TrackingId={0}", Tracking);
        }
    }
    
    public class BuybackSubmissionResult
    {
        public readonly int CustomerId;
        /// <summary>
        /// BuybackClient always leaves this null.
        /// </summary>
        public readonly string ErrorMessage;
        public readonly int OrderId;
        public readonly string Status;
        public readonly BuybackOffer Offer;
        public readonly BuybackRecycling[] Recyclings;

        public BuybackSubmissionResult(int customerId, string errorMessage, int orderId, string status, BuybackOffer offer, BuybackRecycling[] recyclings)
        {
            CustomerId = customerId;
            ErrorMessage = errorMessage;
            OrderId = orderId;
            Status = status;
            Offer = offer;
            Recyclings = recyclings;
        }

        public override string ToString()
        {
            return String.Format("C.ID={0} O.ID={1} Status={2}", CustomerId, OrderId, Status);
        }
    }
}
