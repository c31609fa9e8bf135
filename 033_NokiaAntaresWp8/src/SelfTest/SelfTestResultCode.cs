/*
 * Self-test outcomes. Ok is 0 and the values run in order up to Executing at 14, while ResultUndef
 * is fixed at 0xFF.
 */
namespace Nokia.Antares.Wp8.SelfTest
{
    public enum SelfTestResultCode
    {
        Ok,
        Fail,
        Busy,
        NotExecuted,
        NotSupported,
        ShortCircuit,
        NoSignal,
        NoPower,
        WrongOrMissingId,
        NoSim,
        Minor,
        Severe,
        Fatal,
        Timeout,
        Executing,
        ResultUndef = 0xFF,
    }
}
