/*
 * Content-type selection state that moves the flow on by firing Done when the base reports a
 * finished selection, or Cancel when the UI calls SelectionCanceled.
 */
using Exodus.Core.States.InitializationStates;
using Exodus.Types;

namespace Exodus.Core.States
{
    public class StateSelectContentTypes : StateSelectContentTypesGenericBase<StateSelectContentTypesBaseCreationData>
    {
        public static readonly Trigger Done = new Trigger("StateSelectContentTypes.Done");
        public static readonly Trigger Cancel = new Trigger("StateSelectContentTypes.Cancel");


        public StateSelectContentTypes(StateSelectContentTypesCreationData constructionData)
            : base(constructionData)
        {
        }

        public override void ContentTypesSelected()
        {
            Fire(Done);
        }

        public void SelectionCanceled()
        {
            Fire(Cancel);
        }

        protected override ContentTypeCheckBoxIdentifier InitContentTypeCheckBoxIdentifier(EMemoryContentMask availableContentMask)
        {
            var retVal = base.InitContentTypeCheckBoxIdentifier(availableContentMask);

            // Keeps the base's checkbox setup, except that the counters option is always shown as
            // disabled.
            retVal.CountersAvailabilityStatus = AvailabilityEnum.Disabled;
            return retVal;
        }
    }
}
