namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Sub Block Data container, used to interface with underlying DSS/DWP layer
    /// </summary>
    public class DssSubBlock
    {
    }
}
