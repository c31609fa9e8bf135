/*
 * UFED content-type selection that appends the malicious access, third-party and cloud content
 * types after those set up by the base constructors.
 */
using Exodus.Types;

namespace Exodus.Core.States.Ufed
{
    public class StateSelectContentTypes : Core.States.StateSelectContentTypes
    {
        public StateSelectContentTypes(StateSelectContentTypesCreationData constructionData)
            : base(constructionData)
        {
            _availableOrderedContentMasks.Add(EMemoryContentMask.MALICIOUS_ACCESS);
            _availableOrderedContentMasks.Add(EMemoryContentMask.THIRD_PARTY);
            _availableOrderedContentMasks.Add(EMemoryContentMask.CLOUD);
        }
    }
}
