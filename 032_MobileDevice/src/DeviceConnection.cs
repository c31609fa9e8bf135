/*
 * Connects to a device, pairs it when needed and opens a session; Dispose closes the session and
 * the connection. A locked device gives DeviceIsLockedException, a refused pairing
 * DevicePairException, anything else (no device, no device support) DeviceConnectionException.
 */
using System;
using MobileDevice.Apple;

namespace MobileDevice
{
    public class DeviceConnection : IDisposable
    {
        readonly Device device;
        bool connected;
        bool session;

        public DeviceConnection(Device device)
        {
            if (device == null)
            {
                throw new DeviceConnectionException("No device");
            }
            this.device = device;
            try
            {
                var error = AMDevice.Connect(device.Handle);
                if (error != _MD_ERR.MD_ERROR_SUCCESS)
                {
                    throw new DeviceConnectionException("Can't connect to device", error);
                }
                connected = true;

                if (AMDevice.IsPaired(device.Handle) == 0)
                {
                    error = AMDevice.Pair(device.Handle);
                    if (error == _MD_ERR.MD_ERROR_PASSWORD_PROTECTED)
                    {
                        throw new DeviceIsLockedException();
                    }
                    if (error != _MD_ERR.MD_ERROR_SUCCESS)
                    {
                        throw new DevicePairException(error);
                    }
                }

                error = AMDevice.ValidatePairing(device.Handle);
                if (error != _MD_ERR.MD_ERROR_SUCCESS)
                {
                    throw new DevicePairException(error);
                }

                error = AMDevice.StartSession(device.Handle);
                if (error == _MD_ERR.MD_ERROR_PASSWORD_PROTECTED)
                {
                    throw new DeviceIsLockedException();
                }
                if (error != _MD_ERR.MD_ERROR_SUCCESS)
                {
                    throw new DeviceConnectionException("Can't start session", error);
                }
                session = true;
            }
            catch (DllNotFoundException)
            {
                throw new DeviceConnectionException("Device support library not found", _MD_ERR.MD_ERROR_NO_DEVICE_SUPPORT);
            }
            catch (MobileDeviceException)
            {
                Dispose();
                throw;
            }
        }

        public void Dispose()
        {
            if (session)
            {
                AMDevice.StopSession(device.Handle);
                session = false;
            }
            if (connected)
            {
                AMDevice.Disconnect(device.Handle);
                connected = false;
            }
        }
    }
}
