namespace Exodus.Core.States
{
    using Exodus.Types;

    /// <summary>
    /// The operation chosen on the home page: its transfer type, the trigger that started its flow and the
    /// store agent who chose it.
    /// </summary>
    public class TransferTypeSelection
    {
        public TransferType TransferType { get; set; }

        public Trigger Trigger { get; set; }

        public string StoreAgentID { get; set; }
    }
}
