/*
 * Starts one device service for a subclass by trying candidate descriptors in list order while a
 * connection to the device is open. The first candidate that starts has its handle passed to
 * OnServiceStarted, which stores it and releases any earlier handle. Restart repeats the whole
 * attempt on the device remembered from the last successful Start. Dispose releases the current
 * handle, and the logging helpers do nothing unless a Logger is set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using Zalvetor.Logger;
using MobileDevice;
using Services.Interface;

namespace Services
{
    public abstract class ServiceBase : IService, IDisposable
    {
        internal ServiceBase()
        {
            // The list starts empty; subclasses fill it in order of preference, because Start
            // keeps only the first candidate that starts.
            Services = new List<ServiceDescriptor>();

            LogName = null;
        }

        public virtual void Start(Device device)
        {
            // The logger is created only when none was assigned and LogName is set, so a subclass
            // must set LogName before the first Start.
            if (Logger == null && !string.IsNullOrEmpty(LogName))
            {
                Logger = LoggerService.GetLogger(LogName);
            }

            using (var connection = new DeviceConnection(device))
            {
                try
                {
                    var started = false;
                    // Order decides the result: with candidates A then B, if A throws
                    // MobileDeviceException and B starts, B's handle is kept and the log reads "B
                    // service started".
                    foreach (var service in Services)
                    {
                        try
                        {
                            Dictionary<object, object> options = null;
                            // Without this flag the options stay null and the service is started
                            // with no options dictionary.
                            if (service.UnlockEscrowBag)
                            {
                                options = new Dictionary<object, object> { { "UnlockEscrowBag", true } };
                            }

                            var handle = device.StartService(service.Name, options);

                            // The handle is handed over before started is set and the loop breaks,
                            // so later candidates are never tried.
                            OnServiceStarted(device, handle, service.Name);

                            started = true;

                            LogDebug("{0} service started", service.Name);
                            break;
                        }
                        catch (MobileDeviceException) // trying next service
                        {
                        }
                    }
                    // This is reached when the list is empty or when every candidate threw
                    // MobileDeviceException.
                    if (!started)
                    {
                        var allServices = string.Empty;
                        foreach (var service in Services)
                        {
                            allServices += service.Name;
                        }

                        throw new ServiceException("Couldn't start service(s): " + allServices);
                    }

                    // Device is recorded only after a successful start, so Restart refuses to run
                    // until one Start has succeeded.
                    Device = device;
                }
                catch (MobileDeviceException mobileDeviceException)
                {
                    throw new ServiceException("Internal device error", mobileDeviceException);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            // Only the service handle is released here; the stored Device is left as it is.
            if (isDisposing && ServiceHandle != null)
            {
                ServiceHandle.Dispose();
            }
        }

        public void Restart()
        {
            if (Device == null)
            {
                throw new ServiceException("The service must be started first");
            }

            // Every candidate is tried again, and OnServiceStarted then releases the old handle
            // when the new one arrives.
            Start(Device);
        }

        protected virtual void OnServiceStarted(Device device, ServiceHandle service, string serviceName)
        {
            // Releasing the previous handle first keeps repeated Start or Restart calls from
            // leaving two handles open.
            if (ServiceHandle != null)
            {
                ServiceHandle.Dispose();
            }

            ServiceHandle = service;
        }

        protected Device Device
        {
            get;
            set;
        }

        protected ServiceHandle ServiceHandle
        {
            get;
            set;
        }

        protected IList<ServiceDescriptor> Services
        {
            get;
            private set;
        }

        protected string LogName
        {
            get;
            set;
        }

        public ILogger Logger
        {
            get;
            set;
        }

        protected void LogDebug(string message, params object[] args)
        {
            Log(LogLevel.Debug, message, args);
        }

        protected void LogInfo(string message, params object[] args)
        {
            Log(LogLevel.Info, message, args);
        }

        protected void LogWarning(string message, params object[] args)
        {
            Log(LogLevel.Warning, message, args);
        }

        protected void LogError(string message, params object[] args)
        {
            Log(LogLevel.Error, message, args);
        }

        protected void LogError(Exception e)
        {
            Log(e);
        }


        private void Log(LogLevel level, string message, params object[] args)
        {
            // With no Logger, every message is dropped silently.
            if (Logger != null)
            {
                Logger.Write(level, message, args);
            }
        }

        private void Log(Exception e)
        {
            if (Logger != null)
            {
                Logger.Write(LogLevel.Error, e);
            }
        }

        public class ServiceDescriptor
        {
            public string Name { get; set; }

            public bool UnlockEscrowBag { get; set; }
        }
    }
}
