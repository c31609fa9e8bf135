/*
 * Declares the client calls for getting device and condition questions, asking for a price, and
 * submitting that offer.
 */
namespace Exodus.Buyback
{
    public interface IBuybackClient
    {
        BuybackQuestion GetProductDescriptorQuestion(int autoPK, int familyID);
        BuybackQuestion[] GetQuestions(BuybackCategory category);
        BuybackOffer GetOffer(BuybackProductDescriptor productDescriptor, BuybackQuestion[] questions);
        BuybackSubmissionResult SubmitOffer(BuybackOffer offer);
    }
}
