using System;

namespace Exodus.Core.NewFlowModel
{
    /// <summary>
    /// One entry of the GUID cache file: a model GUID and the family and AutoPk of its model.
    /// </summary>
    [Serializable]
    public struct GuidFamilyIdAutoPkCacheData
    {
        public Guid Guid;
        public int FamilyId;
        public int AutoPk;
    }
}
