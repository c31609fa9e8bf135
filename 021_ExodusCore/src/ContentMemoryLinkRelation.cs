/*
 * Immutable record pairing a link type and side with a memory mask and a content mask. The
 * constructor logs all four values at debug level, and the DebuggerDisplay attribute shows them as
 * side, link type, then both masks.
 */
using System.Diagnostics;
using Exodus.Types;

namespace Exodus.Core
{
    [DebuggerDisplay("{Side,nq}|{LinkType,nq}: ({MemoryMask,nq}), ({ContentMask,nq})")]
    public class ContentMemoryLinkRelation
    {
        public readonly Exodus.Types.LinkType LinkType;
        public readonly CopyMemoryMask MemoryMask;
        public readonly EMemoryContentMask ContentMask;
        public readonly Side Side;
        private log4net.ILog _log = log4net.LogManager.GetLogger("ContentMemoryLinkRelation");

        public ContentMemoryLinkRelation(Exodus.Types.LinkType linkType, CopyMemoryMask memoryMask, EMemoryContentMask contentMask, Side side)
        {
            LinkType = linkType;
            MemoryMask = memoryMask;
            ContentMask = contentMask;
            Side = side;

            _log.DebugFormat("Creation Params: linkType = {0}, Memory Type = {1}, Content Type = {2}, Side = {3}",
                linkType, memoryMask, contentMask, side);
        }
    }
}
