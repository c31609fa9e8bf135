/*
 * Keeps one side mapping each for Source and Target and merges what they report into one flat list
 * of relations, each holding a side, link type, memory mask and content mask. When every side
 * reports it is ready and the setup is an application retail transfer or backup, the list is
 * rebuilt automatically. Otherwise a caller must invoke LoadData. Every query filters this list by
 * side and combines masks with bitwise OR or AND, so before the first load each query sees an
 * empty list and returns None, false, an empty sequence or a default link type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.Types;
using log4net;

namespace Exodus.Core.ControllerMemoryLinkMapping
{
    public class ContentMemoryLinkMappingController : IContentMemoryLinkMappingController
    {
        private readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private readonly TransferSetup _transferSetup;
        /// <summary>
        /// Filled only by LoadData. Source relations come first, then Target relations, and the
        /// list is cleared before each reload so repeated loads do not pile up duplicates.
        /// </summary>
        private readonly List<ContentMemoryLinkRelation> _contentsMemoriesLinksRelations;
        /// <summary>
        /// The order of this array fixes the order in which LoadData appends each side's relations,
        /// and so also the order seen by FirstOrDefault and Distinct in the queries below.
        /// </summary>
        public static readonly Side[] Sides = new Side[] { Side.Source, Side.Target };
        /// <summary>
        /// Keyed by side and given exactly one entry per element of Sides in the constructor.
        /// SourceMapping and TargetMapping index into it directly.
        /// </summary>
        public Dictionary<Side, ContentMemoryLinkSideMapping> Setter { get; private set; }
        /// <summary>
        /// The same instance is passed to both sides during LoadData, so whatever one side stores
        /// in it is visible to the other.
        /// </summary>
        public SharedData SideSharedData {get;private set;}

        public ContentMemoryLinkMappingController(TransferSetup transferSetup)
        {
            _contentsMemoriesLinksRelations = new List<ContentMemoryLinkRelation>(); 
            _transferSetup = transferSetup;
            Setter = new Dictionary<Side, ContentMemoryLinkSideMapping>();
            foreach (var side in Sides) 
            {
                Setter[side] = new ContentMemoryLinkSideMapping(side, transferSetup);
                // Each side raises ReadyChanged on its own. The handler re-checks all sides, so an
                // event from the first side to become ready does nothing until the other side is
                // ready as well.
                Setter[side].ReadyChanged += ContentMemoryLinkSideMapping_ReadChanged;
            }
            SideSharedData = new SharedData();
            if (_log.IsDebugEnabled) { _log.Debug("ContentMemoryLinkMappingController Created"); }
        }

        /// <summary>
        /// Triggers LoadData only when every side reports IsReadyToLoad and IsRetailTB is true.
        /// Because of the short-circuit, IsRetailTB, and its debug log, is evaluated only once both
        /// sides are ready.
        /// </summary>
        private void ContentMemoryLinkSideMapping_ReadChanged(object sender, SideMappingReadyChangedEventArgs eventArgs)
        {
            bool isReadyToLoadBothSides = Setter.Values.All(side => side.IsReadyToLoad);
            if (isReadyToLoadBothSides && IsRetailTB)
            {
                LoadData();             
            }
        }

        public ContentMemoryLinkSideMapping SourceMapping
        {
            get { return Setter[Side.Source]; }
        }

        public ContentMemoryLinkSideMapping TargetMapping
        {
            get { return Setter[Side.Target]; }
        }

        /// <summary>
        /// Rebuilds the relation list from scratch by asking each side in Sides order for its
        /// relations. The shared data object is handed to both sides so they load against the same
        /// state.
        /// </summary>
        public void LoadData()
        { 
            if (_log.IsDebugEnabled) { _log.Debug("Side loading started"); }
            _contentsMemoriesLinksRelations.Clear();
            foreach (Side side in Sides)
            {
                _contentsMemoriesLinksRelations.AddRange(Setter[side].GetContentTypesPerLinqAndMemoryType(SideSharedData));
            }
            if (_log.IsDebugEnabled) { _log.Debug("Side loading finished"); }
        }

        /// <summary>
        /// Recomputed and logged on every read. It is true only for the Application application
        /// type combined with the RetailTransfer or RetailBackup transfer type.
        /// </summary>
        public bool IsRetailTB
        {
            get
            {
                var isRetailTB = _transferSetup.ApplicationType == ApplicationType.Application &&
                                 (_transferSetup.TransferType == TransferType.RetailTransfer ||
                                  _transferSetup.TransferType == TransferType.RetailBackup);
                if (_log.IsDebugEnabled) { _log.Debug("Is Retail TBR = " + isRetailTB); }
                return isRetailTB;
            }
        }

        private IEnumerable<ContentMemoryLinkRelation> ContentsMemoriesLinksRelations
        {
            get { return _contentsMemoriesLinksRelations; }
        }

        /// <summary>
        /// Uses the Source side. See the overload taking a side for the rule.
        /// </summary>
        public bool IsAdditionalLinkTypeRequired()
        {
            return IsAdditionalLinkTypeRequired(Side.Source);
        }

        /// <summary>
        /// Returns the first link type found on the side, in list order, that is not MemUnknown. If
        /// there is none, it returns default(LinkType).
        /// </summary>
        public LinkType GetLinkType(Side side)
        {
            var supportedLinkTypes = GetSupportedLinkTypes(side).Where(lt => (lt != LinkType.MemUnknown));
            return supportedLinkTypes.FirstOrDefault();
        }

        /// <summary>
        /// Combines the content masks of relations on this side that use the side's selected link
        /// and whose memory mask lies entirely inside the side's selected memory. For example, with
        /// selected memory bits 0110, a relation with mask 0010 counts but one with 1010 does not.
        /// A relation with a zero memory mask always passes this test.
        /// </summary>
        private EMemoryContentMask GetCurrentlySupportedContentTypes(Side side)
        {
            var selectedLinkType = _transferSetup.GetSide(side).Model.SelectedLink;
            var selectedMemoryType = _transferSetup.GetSide(side).Memory;            

            var supportedContentByCurrentLinE =  from  relation in ContentsMemoriesLinksRelations
                                       where relation.Side == side
                                       && relation.LinkType == selectedLinkType
                                       && (selectedMemoryType & relation.MemoryMask) == relation.MemoryMask
                                       select relation.ContentMask;

            // Seeded with None, so an empty match set yields None rather than throwing.
            var aggregatedContent = supportedContentByCurrentLinE.Aggregate(EMemoryContentMask.None,
                                                                           (buildContentMask, singleContentTypeMask) => buildContentMask | singleContentTypeMask);

            if (_log.IsDebugEnabled) { _log.Debug("GetCurrentlySupportedContentTypes = " + aggregatedContent + ", Side = " + side); }
            return aggregatedContent;
        }

        /// <summary>
        /// True when at least one requested content bit is not supported by the selected link and
        /// memory. If ContentToTransfer is None, the result is false and no lookup is made.
        /// </summary>
        public bool IsAdditionalLinkTypeRequired(Side side)
        {
            var isRequired = false;
            if (_transferSetup.ContentToTransfer != EMemoryContentMask.None)
            {
                EMemoryContentMask supportedContentTypes = GetCurrentlySupportedContentTypes(side);
                // The complement of the supported mask keeps only the unsupported bits. For
                // example, requested 101 and supported 001 give ~001 & 101 = 100, which is
                // non-zero, so the result is required.
                isRequired = ((~(int) supportedContentTypes & (int) _transferSetup.ContentToTransfer) != 0);
            }
            if (_log.IsDebugEnabled) { _log.Debug("IsAdditionalLinkTypeRequired = " + isRequired + ", _transferSetup.ContentToTransfer = " + _transferSetup.ContentToTransfer + ", Side = " + side); }
            return isRequired;
        }

        public bool IsDifferentLinkTypeRequired()
        {
            return IsDifferentLinkTypeRequired(Side.Source);
        }

        /// <summary>
        /// Stricter than IsAdditionalLinkTypeRequired. It is true only when none of the requested
        /// content bits is supported, meaning the current link can carry nothing that was asked
        /// for.
        /// </summary>
        public bool IsDifferentLinkTypeRequired(Side side)
        {
            var isRequired = false;
            if (_transferSetup.ContentToTransfer != EMemoryContentMask.None)
            {
                EMemoryContentMask supportedContentTypes = GetCurrentlySupportedContentTypes(side);
                // For example, requested 101 and supported 010 share no bits, so the result is
                // true. Requested 101 and supported 001 overlap, so the result is false.
                isRequired = ((supportedContentTypes) & (_transferSetup.ContentToTransfer)) == EMemoryContentMask.None;
            }
            if (_log.IsDebugEnabled) { _log.Debug("IsDifferentLinkTypeRequired = " + isRequired + ", _transferSetup.ContentToTransfer = " + _transferSetup.ContentToTransfer + ", Side = " + side); }
            return isRequired;

        }

        /// <summary>
        /// Returns the OR of all memory masks listed for the side, regardless of link type.
        /// Distinct only removes repeated masks before combining and does not change the result.
        /// </summary>
        public CopyMemoryMask GetSupportedMemoryTypes(Side side)
        {
            var supportedMemoriesPerRelation = from relation in ContentsMemoriesLinksRelations
                                               where relation.Side == side
                                               select relation.MemoryMask;
            var supportedMemories = supportedMemoriesPerRelation.Distinct();
            var aggregatedMemoryType = supportedMemories.Aggregate(CopyMemoryMask.None, (buildMask, singleMemoryTypeMask) => (CopyMemoryMask)((int)buildMask | (int)singleMemoryTypeMask));

            if (_log.IsDebugEnabled) { _log.Debug("GetSupportedMemoryTypes = " + aggregatedMemoryType + ", Side = " + side); }
            return aggregatedMemoryType;
        }

        /// <summary>
        /// True if some relation on the side uses this link type and shares at least one memory bit
        /// with memoryType. A zero memoryType therefore never matches.
        /// </summary>
        public bool IsAnyMemoryTypeSupported(Side side, CopyMemoryMask memoryType, LinkType linkType)
        {
            var items = from relation in ContentsMemoriesLinksRelations
                        where relation.Side == side
                        && relation.LinkType == linkType
                        && (relation.MemoryMask & memoryType) != 0
                        select relation;
            var isSupported = items.Any();
            if (_log.IsDebugEnabled) { _log.Debug("IsAnyMemoryTypeSupported = " + isSupported + ", Side = " + side + ", linkType  = " + linkType + ", Memory Type = " + memoryType); }
            return isSupported;
        }

        /// <summary>
        /// The memory test needs only one shared bit, but the content test needs a single relation
        /// to cover every bit of contentMask. Content spread across several relations does not
        /// count, and a None contentMask reduces the check to side and memory.
        /// </summary>
        public bool IsAnyMemoryTypeSupported(Side side, CopyMemoryMask memoryType, EMemoryContentMask contentMask)
        {   
            var items = from relation in ContentsMemoriesLinksRelations
                        where relation.Side == side
                        && (relation.MemoryMask & memoryType) != 0
                        && (relation.ContentMask & contentMask) == contentMask
                        select relation;
            var isSupported = items.Any();
            if (_log.IsDebugEnabled) { _log.Debug("IsAnyMemoryTypeSupported = " + isSupported + ", Side = " + side + ", Content Types  = " + contentMask + ", Memory Type = " + memoryType); }
            return isSupported;
        }

        /// <summary>
        /// Link types come out in the order they first appear. The query is deferred, so it
        /// reflects the list as it stands when enumerated, not when this method is called.
        /// </summary>
        public IEnumerable<LinkType> GetSupportedLinkTypes(Side side)
        {        
            var linkTypes = from relation in ContentsMemoriesLinksRelations
                                        where relation.Side==side
                                        select relation.LinkType;
            return linkTypes.Distinct();

        }

        /// <summary>
        /// Produces one relation per link type on the side, carrying the OR of that link's memory
        /// masks and the OR of its content masks. Like the other queries it is lazy, so a later
        /// LoadData changes what an enumerator sees.
        /// </summary>
        public IEnumerable<ContentMemoryLinkRelation> GetSupportedRelationsByLinkType(Side side)
        {
           var relations =  from relation in ContentsMemoriesLinksRelations
                                   where relation.Side == side
                                   group relation by relation.LinkType
                                   into g
                                   select
                                   new ContentMemoryLinkRelation(g.Key, g.Select(r => r.MemoryMask).Aggregate((CopyMemoryMask)0, (c, m) => (CopyMemoryMask)((int)c | (int)m)), g.Select(r => r.ContentMask).Aggregate((EMemoryContentMask)0, (c, ct) => c|ct), side);
           return relations;
        }

        /// <summary>
        /// Unlike GetCurrentlySupportedContentTypes, this ignores the selected link and memory and
        /// takes the union across all relations on the side. Every bit of contentToValidate must be
        /// present, so a None value returns true.
        /// </summary>
        private bool IsContentSupportedOnSide(Side side,EMemoryContentMask contentToValidate)
        {
            var supportedContentMasksPerRelations = from relation in ContentsMemoriesLinksRelations
                                 where relation.Side == side
                                 select relation.ContentMask;
            var sideSupportedContent = supportedContentMasksPerRelations.Aggregate(EMemoryContentMask.None, (buildContentMask, singleContentTypeMask) => buildContentMask | singleContentTypeMask);
            var sideSupportsContent = (sideSupportedContent & contentToValidate) == contentToValidate;
            _log.DebugFormat("IsContentSupportedOnSide Side = {0}, contentToValidate = {1}, sideSupportedContent = {2}, sideSupportsContent = {3}",
                                                        side, contentToValidate, sideSupportedContent, sideSupportsContent);
            return sideSupportsContent;
        }

        /// <summary>
        /// Content counts as transferable only if both Source and Target each support all of its
        /// bits.
        /// </summary>
        public bool IsContentTypeSupportedForTransfer(EMemoryContentMask contentToValidate)
        {
            var isSourceSupportContent = IsContentSupportedOnSide(Side.Source, contentToValidate);
            var isTargetSupportContent = IsContentSupportedOnSide(Side.Target, contentToValidate);
            var isContentSupported = isSourceSupportContent && isTargetSupportContent;
            _log.DebugFormat("IsContentTypeSupportedForTransfer isContentSupported = {0}, contentToValidate = {1}", isContentSupported, contentToValidate);
            return isContentSupported;
        }

        /// <summary>
        /// Prefers link types that carry phonebook content and falls back to every link type on the
        /// side when none does. Zero candidates logs an error and returns default(LinkType). One
        /// candidate is returned directly, and more than one goes to the tie-breaking helper.
        /// </summary>
        public LinkType GetDefaultLinkType(Side side)
        {
            LinkType defaultLinkType=default(LinkType);
            var candidateRelations = from relation in ContentsMemoriesLinksRelations
                                   where relation.Side == side &&
                                         (relation.ContentMask & EMemoryContentMask.Content_Phonebook) != 0
                                   select relation;
            if (!candidateRelations.Any())
            {
                candidateRelations = from relation in ContentsMemoriesLinksRelations
                                     where relation.Side == side 
                                     select relation;
                _log.Debug("GetDefaultLinkType, Side = " + side + ", No phonebook link was found. getting all the supported Links");
            }

            var candidateLinkTypes = candidateRelations.Select(a => a.LinkType).Distinct().ToList();

            switch (candidateLinkTypes.Count)
            {
                case 0:
                    defaultLinkType = default(LinkType);
                    _log.Error("No link types exist for the current phone. Side = " + side);
                    break;
                case 1:
                    _log.Debug("GetDefaultLinkType, Side = " + side + ", 1 link type found. retrieving.");
                    defaultLinkType = candidateLinkTypes.First();
                    break;
                default:
                    _log.Debug("GetDefaultLinkType, Side = " + side + ", More than 1 link type found. Trying to choose the default one.");
                    // Passes the candidate relations, not the distinct link types, because the
                    // helper regroups them to combine content per link.
                    defaultLinkType = GetDefaultLinkTypeForMultipleLinkTypes(candidateRelations);
                    break;
            }

            return defaultLinkType;
        }

        /// <summary>
        /// Groups the candidates by link type, combines each group's content masks, and counts the
        /// content types each group covers. The highest count wins, but when Usb, or failing that
        /// HybridCable, has a count equal to that maximum, that link type is chosen instead.
        /// </summary>
        private LinkType GetDefaultLinkTypeForMultipleLinkTypes(IEnumerable<ContentMemoryLinkRelation> candidateLinkTypes)
        {
            LinkType defaultLinkType;
            var linkContentRelations =
                     (from relation in candidateLinkTypes
             group relation by relation.LinkType
                 into groupedByLinkType
                 select
                     new LinkContentRelation(groupedByLinkType.Key, groupedByLinkType.Aggregate((EMemoryContentMask)0, (buildMask, relation) => buildMask | relation.ContentMask))
             );
            // These placeholders hold a count of zero until a real Usb or HybridCable group is
            // seen in the loop, so an absent link type normally cannot win the comparison below.
            var linkRelationWithMostSupportedContentTypes = new LinkContentRelation(LinkType.Usb, 0);
            var hybridCableRelationWithMostSupportedContentTypes = new LinkContentRelation(LinkType.HybridCable, 0);
            // Only reached when there are at least two link types, so First has an element. The
            // strict greater-than in the loop keeps the earliest group on a tie.
            var currentLinkMaxContents = linkContentRelations.First();
            foreach (var relation in linkContentRelations)
            {
                if (relation.linkType==LinkType.Usb)
                {
                    linkRelationWithMostSupportedContentTypes = relation;
                }
                if (relation.linkType == LinkType.HybridCable)
                {
                    hybridCableRelationWithMostSupportedContentTypes = relation;
                }
                if (relation.contentTypesCount > currentLinkMaxContents.contentTypesCount)
                {
                    currentLinkMaxContents = relation;
                }
            }

            // For example, with Usb at 3, HybridCable at 5 and another link at 5, the maximum is
            // 5. Usb does not match it, HybridCable does, so HybridCable is returned.
            if (currentLinkMaxContents.contentTypesCount == linkRelationWithMostSupportedContentTypes.contentTypesCount)
            {
                defaultLinkType = linkRelationWithMostSupportedContentTypes.linkType;
            }
            else if (currentLinkMaxContents.contentTypesCount == hybridCableRelationWithMostSupportedContentTypes.contentTypesCount)
            {
                defaultLinkType = hybridCableRelationWithMostSupportedContentTypes.linkType;
            }
            else
            {
                defaultLinkType = currentLinkMaxContents.linkType;
            }

            _log.Debug("GetDefaultLinkTypeForMultipleLinkTypes() defaultLinkType = " + defaultLinkType);
            return defaultLinkType;
        }

        public Dictionary<LinkType, EMemoryContentMask> MapContentTypesToLinkType(LinkType curLinkType, EMemoryContentMask curMemoryTypes, EMemoryContentMask curContentTypes)
        {
            return new Dictionary<LinkType, EMemoryContentMask>();
        }

        /// <summary>
        /// Per-link summary used only for choosing a default. Despite its name, the mask field
        /// receives the combined content masks from the grouping above.
        /// </summary>
        private class LinkContentRelation
        {
            readonly ILog _log = LogManager.GetLogger("ContentMemoryLinkMappingController");
            public EMemoryContentMask aggregatedMemoryTypeMask;
            public LinkType linkType;
            public int contentTypesCount;

            public LinkContentRelation(LinkType linkType, EMemoryContentMask aggregatedMemoryTypeMask)
            {
                this.linkType = linkType;
                this.aggregatedMemoryTypeMask = aggregatedMemoryTypeMask;
                CountContentTypeMasks();
                _log.Debug("LinkContentRelation Creation. aggregatedMemoryTypeMask = " + aggregatedMemoryTypeMask + ", linkType " + linkType + ", contentTypesCount "+contentTypesCount);
            }

            /// <summary>
            /// Counts each defined EMemoryContentMask member whose bitwise AND with the combined
            /// mask is not None. A defined member that combines several bits counts once, just like
            /// a single-bit member.
            /// </summary>
            private void CountContentTypeMasks()
            {
               contentTypesCount=0;
               foreach (EMemoryContentMask contentTypeMask in Enum.GetValues(typeof(EMemoryContentMask)))
               {
                   if ((contentTypeMask & aggregatedMemoryTypeMask) != EMemoryContentMask.None)
                   {
                       contentTypesCount++;
                   }
               }
            }
        }

    }
}
