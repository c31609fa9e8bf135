/*
 * Adds one page, for the aware extraction type selection state, on top of the extraction mapping.
 * The base must not already map that state.
 */
using Exodus.Core.States.Ufed;
using Exodus.UMETouch.Pages.Setup;

namespace Exodus.UMETouch
{
    public class AwareState2PageMapping : UfedState2PageMapping
    {
        public AwareState2PageMapping()
        {
            MapStateToPage(typeof (StateSelectExtractTypeAware), typeof (PageSelectExtractionType_Aware));
        }
    }
}
