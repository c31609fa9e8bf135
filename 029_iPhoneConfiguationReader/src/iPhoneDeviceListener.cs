/*
 * Turns device attach and detach notifications from the managed mobile device library into four
 * events. Start subscribes to the library's static DeviceChanged event, and Stop removes that
 * subscription. On attach, the listener briefly connects to read the device's name, class and
 * identifier, records them by UDID and raises DeviceConnected. HandleDevice then connects again,
 * pairs if needed, opens a session and raises DeviceProcessed with a Device wrapper, reporting
 * each failure through DeviceError. On detach it raises DeviceDisconnected for devices it
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Com.Apple.iPCU.ManagedMobileDevice;

namespace iPhoneConfiguationReader
{
    public class iPhoneDeviceListener
    {
        public delegate void OnDeviceConnected(object sender, DeviceConnectEventArgs args);
        public delegate void OnDeviceDisconnected(object sender, DeviceConnectEventArgs args);
        public delegate void OnDeviceError(object sender, DeviceErrorEventArgs args);
        public delegate void OnDeviceProcessed(object sender, DeviceProcessedEventArgs args);

        public event OnDeviceError DeviceError;
        public event OnDeviceProcessed DeviceProcessed;
        public event OnDeviceConnected DeviceConnected;
        public event OnDeviceDisconnected DeviceDisconnected;
        /// <summary>
        /// Maps each UDID to the info read on attach. A repeated attach overwrites the entry, and
        /// detach removes it whether or not anyone listens.
        /// </summary>
        private Dictionary<string, DeviceInfo> _seenDevices = new Dictionary<string, DeviceInfo>();

        /// <summary>
        /// Runs once before the type is first used. It puts two folders under Program Files ahead
        /// of this process's existing PATH, which Windows searches when it loads DLLs.
        /// </summary>
        static iPhoneDeviceListener()
        {
            string iTunesProgramsPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            string originalPath = Environment.GetEnvironmentVariable("PATH");
            string newPath = Path.Combine(iTunesProgramsPath, @"Common Files\Apple\Mobile Device Support") + ";" +
                           Path.Combine(iTunesProgramsPath, @"Common Files\Apple\Apple Application Support") + ";" + originalPath;
            Environment.SetEnvironmentVariable("PATH", newPath);

        }

        public void Start()
        {
            NLog.Logger logger = NLog.LogManager.CreateNullLogger();  // don't use NLog
            MobileDevice.Log = logger;

            MobileDeviceManager manager = MobileDeviceManager.DefaultDeviceManager;

            // The event is static, so the subscription keeps this listener referenced until Stop
            // removes it.
            MobileDeviceManager.DeviceChanged += this.DeviceChanged;
        }

        public void Stop()
        {
            MobileDeviceManager.DeviceChanged -= this.DeviceChanged;
        }

        private void DeviceChanged(object sender, DeviceChangedEventArgs desc)
        {
            if (desc.Action == DeviceAction.Attached)
            {
                MobileDevice device = desc.Device;
                device.Connect();
                device.StartSession();
                DeviceInfo info = new DeviceInfo()
                {
                    DeviceName = device.Name,
                    DeviceClass = device.DeviceClass,
                    DeviceUDID = device.Identifier
                };

                device.StopSession();
                device.Disconnect();
                _seenDevices[info.DeviceUDID] = info;

                if (this.DeviceConnected != null)
                {
                    this.DeviceConnected(this, new DeviceConnectEventArgs
                    {
                        DeviceInfo = info
                    });
                }

                // The first connection is already closed at this point, so HandleDevice opens its
                // own connection.
                this.HandleDevice(desc.Device);
            }
            else if (desc.Action == DeviceAction.Detached)
            {
                DeviceInfo seenInfo;
                if (this.DeviceDisconnected != null && _seenDevices.TryGetValue(desc.Device.Identifier, out seenInfo))
                {
                    this.DeviceDisconnected(this, new DeviceConnectEventArgs
                    {
                        DeviceInfo = seenInfo
                    });
                }
                _seenDevices.Remove(desc.Device.Identifier);
            }
        }

        private void HandleDevice(MobileDevice device)
        {
            Error err;
            string udid = device.Identifier;
            // A failed connect reports CantConnect and returns without pairing or opening a
            // session.
            if ((err = device.Connect()) != Error.None)
            {
                if (this.DeviceError != null)
                {
                    this.DeviceError(this, new DeviceErrorEventArgs
                    {
                        Error = ErrorCode.CantConnect,
                        DeviceId = udid
                    });
                }
                return;
            }

            if (!device.IsPaired)
            {
                err = device.Pair();
                if (err != Com.Apple.iPCU.ManagedMobileDevice.Error.None)
                {
                    if (this.DeviceError != null)
                    {
                        // PasswordLocked maps to PasswordProtected, and every other pair error
                        // maps to CantPair.
                        ErrorCode code = ((err == Com.Apple.iPCU.ManagedMobileDevice.Error.PasswordLocked) ? ErrorCode.PasswordProtected : ErrorCode.CantPair);
                        this.DeviceError(this, new DeviceErrorEventArgs
                        {
                            Error = code,
                            DeviceId = device.Identifier
                        });
                    }
                    device.Disconnect();
                    return;
                }
            }

            device.StartSession();
            // Handlers run inside the open session. Any exception they throw is reported as
            // CantRead rather than propagated, and the session and connection are closed
            // afterwards either way.
            if (this.DeviceProcessed != null)
            {
                try
                {
                    this.DeviceProcessed(this, new DeviceProcessedEventArgs
                    {
                        Device = new Device(device)
                    });
                }
                catch (Exception)
                {
                    if (this.DeviceError != null)
                    {
                        this.DeviceError(this, new DeviceErrorEventArgs
                        {
                            Error = ErrorCode.CantRead,
                            DeviceId = device.Identifier
                        });
                    }
                }
            }
            device.StopSession();
            device.Disconnect();
        }
    }
}
