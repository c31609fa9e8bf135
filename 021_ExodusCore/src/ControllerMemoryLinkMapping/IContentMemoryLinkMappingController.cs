using System.Collections.Generic;
using Exodus.Types;

namespace Exodus.Core.ControllerMemoryLinkMapping
{
    public interface IContentMemoryLinkMappingController
    {
        SharedData SideSharedData { get; }
        Dictionary<Side, ContentMemoryLinkSideMapping> Setter { get; }
        ContentMemoryLinkSideMapping SourceMapping { get; }
        ContentMemoryLinkSideMapping TargetMapping { get; }
        void LoadData();
        bool IsRetailTB { get; }

        CopyMemoryMask GetSupportedMemoryTypes(Side side);
        bool IsAnyMemoryTypeSupported(Side side, CopyMemoryMask memoryType, LinkType linkType);
        bool IsAnyMemoryTypeSupported(Side side, CopyMemoryMask memoryType, EMemoryContentMask contentMask);
        IEnumerable<LinkType> GetSupportedLinkTypes(Side side);
        IEnumerable<ContentMemoryLinkRelation> GetSupportedRelationsByLinkType(Side side);
        LinkType GetDefaultLinkType(Side side);

        bool IsDifferentLinkTypeRequired();
        bool IsAdditionalLinkTypeRequired();

        LinkType GetLinkType(Side side);

        bool IsContentTypeSupportedForTransfer(EMemoryContentMask contentToValidate);

        // Maps the current memory types and cs to a correct named link type (i.e: there are a lot of rels from phone cs to Phone (defined @ quad curr)
        // map those to ToPhone|PhoneToPhone)
        Dictionary<LinkType, EMemoryContentMask> MapContentTypesToLinkType(LinkType curLinkType, EMemoryContentMask curMemoryTypes,
            EMemoryContentMask curContentTypes);
    }

}
