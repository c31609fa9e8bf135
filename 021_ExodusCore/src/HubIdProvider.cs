/*
 * Supplies the device ID from the hub serial read through GenesisAltera and cached in a static
 * uint?, where null means never read and 0 means invalid. The serial is read again when it was
 * never read, or when it is invalid while the hub is connected. A serial of 0 falls back to the
 * DeviceID that DeviceIdProvider saved in application data. Each read raises InvalidSerialDetected
 * or ValidSerialDetected, and a hub disconnect marks the serial invalid.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Zalvetor.Exodus.Devices.Hub;
using Zalvetor.Exodus.Devices.Hub.Events;
using Zalvetor.Exodus.Infrastructure.Events;
using Zalvetor.Exodus.Utilities;
using Exodus.Types;
using GenesisAlteraLib;
using log4net;
using Microsoft.Practices.Unity;

namespace Exodus.Core
{
    public class HubIdProvider : IDeviceIdProvider
    {
        internal const uint InvalidSerial = 0;
        protected static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static uint? _serial = null;
        private static readonly object _serialLock = new object();

        #region Events

        public static event Action ValidSerialDetected;
        public static event Action InvalidSerialDetected;

        #endregion

        public HubIdProvider()
        {
            // Reset to InvalidSerial on disconnect
            Unity.Instance.Resolve<IEventAggregator>().GetEvent<ZalvetorHubDisconnected>().Subscribe(OnHubDisconnected);

            // Avoid bus hanging when calling GetSerialNumber
            // Will also preload _serial
            ThreadPool.QueueUserWorkItem(_ =>
                                         {
                                             try
                                             {
                                                 GetSerialNumber();
                                             }
                                             catch(Exception ex)
                                             {
                                                 _log.Error("Error on HubId thread", ex);
                                             }
                                         });
        }

        #region IDeviceIdProvider

        public string AsString
        {
            get
            {
                // An invalid serial gives "0", which DeviceIdProvider declines to save.
                return GetSerialNumber().ToString();
            }
        }

        public byte[] AsBytes
        {
            get
            {
                // Four bytes in host order: 258 gives 02 01 00 00 on a little-endian machine.
                return BitConverter.GetBytes(GetSerialNumber()).ToArray();
            }
        }

        public string AsUnitHash
        {
            get
            {
                return DeviceIdProvider.CalcHash(AsString);
            }
        }

        public bool IsInWhiteList
        {
            get
            {
                return PcWithHubSerialNumber.Contains(GetSerialNumber());
            }
        }

        #endregion
        
        private static uint GetSerialNumber()
        {
            if(ShouldGetSerialNumber)
            {
                lock(_serialLock)
                {
                    // Check again
                    if(ShouldGetSerialNumber)
                    {
                        _log.Debug("Start Gettings serial number");

                        _serial = GenesisAltera.GetSerialNumber();
                        _log.DebugFormat("Got serial number from Altera: {0}", _serial);

                        if(_serial.GetValueOrDefault() == 0 && _serial.HasValue)
                        {
                            // The fallback leaves 0 when the saved DeviceID does not parse as a
                            // uint.
                            GetSerialFromApplicationData();
                            _log.DebugFormat("Due to Invalid serial from Altera, Got serial number from ApplicationData: {0}", _serial);
                        }
                            

                        // The event is chosen after the fallback, so a usable saved ID counts as
                        // valid; handlers run while the lock is held.
                        var serialChangeListener = _serial.GetValueOrDefault() == 0 && _serial.HasValue ? InvalidSerialDetected : ValidSerialDetected;

                        if(serialChangeListener != null)
                        {
                            serialChangeListener();
                        }

                        _log.Debug("End Gettings serial number");
                    }
                }
            }

            return _serial.Value;
        }

        private static void GetSerialFromApplicationData()
        {
            uint currentSerial;
            bool result = uint.TryParse(Exodus.Core.Helpers.ApplicationDataHandler.DeviceID, out currentSerial);
            if (result)
                _serial = currentSerial;
            else
                _serial = 0;
        }

        private void OnHubDisconnected(ZalvetorHubArgs args)
        {
            lock(_serialLock)
            {
                // Setting 0 rather than null means the next read happens only once the hub reports
                // Connected.
                _serial = InvalidSerial;
            }
        }

        private static bool ShouldGetSerialNumber
        {
            get
            {
                // && binds tighter than ||: read when never read, or when invalid and the hub is
                // connected.
                return !_serial.HasValue || _serial.Value == InvalidSerial && Unity.Instance.Resolve<IHubManager>().Status == HubStatus.Connected;
            }
        }

        public DeviceIDSourceEnum DeviceIDSource
        {
            get
            {
                return DeviceIDSourceEnum.Hub;
            }
        }
    }
}
