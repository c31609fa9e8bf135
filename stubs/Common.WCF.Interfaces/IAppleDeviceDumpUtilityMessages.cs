/*
 * Stand-in for the service contract of the external analyzer tool (the program that opens
 * extraction dumps): the kiosk asks it, over net.pipe, to open a dump file. Only the operation the
 * kiosk calls is declared; no service implements it here, so the call finds no listener and the
 * kiosk starts the tool as a process instead.
 */
using System.ServiceModel;

namespace Common.WCF.Interfaces
{
    [ServiceContract]
    public interface IAppleDeviceDumpUtilityMessages
    {
        [OperationContract]
        void OpenDumpInAnalyzer(string ufdPath);
    }
}
