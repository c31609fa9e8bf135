/*
 * Declares a disposable detector tied to one USB port and one side, which runs detection and
 * reports phone model results or an error through callbacks.
 */
using System;
using Zalvetor.Exodus.Devices.Common.Models;
using Exodus.Types;

namespace Zalvetor.Exodus.Devices.AutoDetect
{
    internal interface IAutoDetector : IDisposable
    {
        /// <summary>
        /// Both callbacks receive the detector itself, so one handler can serve several detectors;
        /// onError may be left out.
        /// </summary>
        bool DetectAsync(Action<IAutoDetector, IPhoneModelsContainer[]> onComplete, Action<IAutoDetector, Exception> onError = null);
        UsbPort    Port      { get; }
        bool       IsOneshot { get; }
        Side       Side      { get; }
        bool       IsBusy    { get; }
    }
}
