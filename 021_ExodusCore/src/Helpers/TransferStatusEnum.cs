namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Defines the results of a transfer operation
    /// </summary>
    [System.Flags]
    public enum _maintenance_type : ulong
    {
        /// <summary>
        /// No options are supported
        /// </summary>
        mtNotSupported = 0UL,

        /// <summary>
        /// Phone Flash was made
        /// </summary>
        mtFlashPhone = 1UL,

        /// <summary>
        /// PRL was updated
        /// </summary>
        mtUpdatePrl = 2UL,

        /// <summary>
        /// Phone was repaired
        /// </summary>
        mtRepairPhone = 4UL,

        /// <summary>
        /// MSL was read from phone
        /// </summary>
        mtReadMSL = 8UL,

        /// <summary>
        /// Phone was refurbished (Secur repair)
        /// </summary>
        mtRefurbishPhone = 16UL,

        /// <summary>
        /// NAM was read from phone
        /// </summary>
        mtReadUserCode = 32UL,

        /// <summary>
        /// Card was refurbished (Secur repair)
        /// </summary>
        mtRefurbishCard = 64UL,

        /// <summary>
        /// Ota PRL was updated (no modem connected)
        /// </summary>
        mtInitOtaPrl = 128UL,

        /// <summary>
        /// Phone was wiped
        /// </summary>
        mtWipe = 256UL
    }

    /// <summary>
    /// Defines the error codes returned in server responses
    /// </summary>
    public enum ActivationServerResponseErrorCode
    {
        /// <summary>
        /// No error 
        /// </summary>
        None,

        /// <summary>
        /// Unknown error
        /// </summary>
        Unknown,

        /// <summary>
        /// No more licenses available for activation
        /// </summary>
        QuotaExhausted,

        /// <summary>
        /// Invalid username/password
        /// </summary>
        InvalidLogin,

        /// <summary>
        /// Invalid Telit modem computer identifier (in case of Wireless Fieldstick)
        /// </summary>
        InvalidComputerId,

        /// <summary>
        /// XML response sent from the server can not be read or is corrupted
        /// </summary>
        InvalidXml,
    }
}
