namespace Exodus.Core.NewFlowModel
{
    /// <summary>
    /// The family and AutoPk of the model that a GUID stands for (the values of the GUID map).
    /// </summary>
    public struct FamilyIdAutoPkDictinaryEntry
    {
        public int FamilyId;
        public int AutoPk;
    }
}
