/*
 * Declares the three operations the client can call; each returns void, so callers get no result
 * back.
 */
namespace Zalvetor.ICSMS
{
    using System.ServiceModel;
    
    
    [ServiceContractAttribute()]
    public interface ICSMS
    {
        [OperationContractAttribute()]
        void InstallPackages();
        
        [OperationContractAttribute()]
        void LogTest(string message);

        [OperationContractAttribute()]
        void RunExodus();
    }
}
