namespace Exodus.Types
{
    /// <summary>
    /// Content masks of TransferSetup.ContentToTransfer under the names the prefix-change step uses.
    /// </summary>
    public static class TransferContent
    {
        public const EMemoryContentMask PhoneBook = EMemoryContentMask.ePhonebookMask;
    }
}
