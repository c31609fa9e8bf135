namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// A Block container for SubBlocks
    /// </summary>
    public class DssBlock
    {
        /// <summary>
        /// Add a SubBlock to the Block.
        /// Not implemented yet.
        /// </summary>
        /// <param name="sub">SubBlock to add to Block</param>
        public void AddSubBlock(DssSubBlock sub)
        {
        }
    }
}
