/*
 * Declares the autodetect subscription contract: four result events typed by the fit and unfit
 * delegates, three MethodInvoker notifications, Subscribe and Unsubscribe, and DeviceAutodetected
 * and DeviceDisconnected entry points that receive the detected containers or a disconnection,
 * plus connection and progress flags.
 */
using System.Collections.Generic;
using Zalvetor.Exodus.Utilities;
using Exodus.Types;

namespace Exodus.Core.States
{
    public interface IAutodetectProcessSubscriber
    {
        event SingleFitDelegate SingleAutodetectFit;
        event SingleUnfitDelegate SingleAutodetectUnfit;

        event MultipleFitDelegate MultipleAutodetectFit;
        event MultipleUnfitDelegate MultipleAutodetectUnfit;

        event MethodInvoker DetectingConnectedDevice;
        event MethodInvoker AutodetectDeviceDisconnected;
        event MethodInvoker BeforeAutodetectStarted;

        bool IsDeviceConnected { get; }
        void Subscribe();
        void Unsubscribe();

        void DeviceAutodetected(IList<IPhoneModelsContainer> modelsContainers);
        void DeviceDisconnected();

        bool IsAutoDetectInProgress { get; }
    }
}
