using System;
using System.Linq;
using Xunit;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebBinding;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebChannel;

namespace Exodus.Buyback.Tests
{
    public class BuybackClientTests
    {
        private const string Grades =
            "<response><question><id>7</id><text>Condition?</text><required>true</required><answers>" +
            "<answer><id>70</id><text>Good</text></answer><answer><id>71</id><text>Poor</text></answer></answers></question>" +
            "<question><id>8</id><text>Charger?</text><required>false</required><answers><answer><id>80</id><text>Yes</text></answer></answers></question></response>";

        private static string Serve(System.Net.HttpListenerRequest request)
        {
            switch (request.Url.AbsolutePath)
            {
                case "/cydavia/categories/2/grades": return Grades;
                case "/cydavia/products/120660/offer/":
                    return "<response><offer>45</offer><checkout_url>http://shop/checkout</checkout_url><shipping_options>" +
                           "<free_shipping_label>Yes</free_shipping_label><box_shipping_available>no</box_shipping_available></shipping_options></response>";
                case "/cydavia/customers/":
                    return "<response><status>ok</status><order_id>12</order_id><customer_id>34</customer_id><recyclings>" +
                           "<recycling><id>5</id><tracking>TR5</tracking><barcode_image_url>http://img/5</barcode_image_url></recycling></recyclings></response>";
                case "/zalvetor/mapped/models/3/4": return "<response><models /><returned>0</returned></response>";
            }
            return null;
        }

        [Fact]
        public void GetQuestions_ReadsTheCategoryGradesFromTheServer()
        {
            using (var server = new LocalHttpServer(Serve))
            {
                IBuybackClient client = new BuybackClient(server.BaseAddress, new NoProxy(), new NoCredentials());

                var questions = client.GetQuestions(BuybackClient.CellPhoneCategory);

                Assert.Equal(new[] { "Condition?", "Charger?" }, questions.Select(q => q.Text));
                Assert.Equal(new[] { "Good", "Poor" }, questions[0].Answers.Select(a => a.Text));
            }
        }

        [Fact]
        public void GetOfferAndSubmit_SendTheAnswersAndParseTheOfferAndTheOrder()
        {
            using (var server = new LocalHttpServer(Serve))
            {
                IBuybackClient client = new BuybackClient(server.BaseAddress, new NoProxy(), new NoCredentials());
                var questions = client.GetQuestions(BuybackClient.CellPhoneCategory);

                // A required question left unanswered stops the query before it is sent.
                Assert.Throws<Exception>(() => client.GetOffer(BuybackProduct.IPhone3G_S_16GB, questions));

                questions[0].SetAnswer(questions[0].Answers.Last());
                var offer = client.GetOffer(BuybackProduct.IPhone3G_S_16GB, questions);

                Assert.Equal(45, offer.Price);
                Assert.True(offer.FreeShippingLabel);
                Assert.False(offer.BoxShippingAvailable);
                Assert.Contains("GET /cydavia/products/120660/offer/?7=71 ", server.Requests);

                var result = client.SubmitOffer(offer);

                Assert.Equal(12, result.OrderId);
                Assert.Equal(34, result.CustomerId);
                Assert.Equal("TR5", Assert.Single(result.Recyclings).Tracking);
                var posted = server.Requests.Last();
                Assert.StartsWith("POST /cydavia/customers/", posted);
                Assert.Contains("<initial_product_id>120660</initial_product_id><initial_offer>45</initial_offer><category_id>2</category_id>" +
                                "<questions><question><question_id>7</question_id><answer_id>71</answer_id></question></questions>", posted);
            }
        }

        [Fact]
        public void GetProductDescriptorQuestion_IsNullWhenTheServiceMapsNoModel()
        {
            using (var server = new LocalHttpServer(Serve))
            {
                IBuybackClient client = new BuybackClient(server.BaseAddress, new NoProxy(), new NoCredentials());

                Assert.Null(client.GetProductDescriptorQuestion(4, 3));
            }
        }
    }
}
