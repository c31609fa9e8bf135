/*
 * Runs one device operation per instance. StartListenerAndRunCallback starts a device listener,
 * hooks the chosen callback to its processed event and ErrorCallback to its error event, then
 * blocks in a WPF dispatcher loop until a callback requests shutdown. Each callback reads its
 * inputs from public fields the runner sets beforehand, such as the APN settings, the application
 * path or name, or the web clip list. It writes its results to mOperationSuccessful, mStrLog,
 * mDevInfo or mNumOfDeletedConfigs, which the runner reads once the loop ends. Deriving from
 * MarshalByRefObject lets an instance live in another AppDomain and be reached through a proxy.
 * mWriteToLog must be set first, since most methods invoke it without a null check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Com.Apple.DTConfigKit;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace iPhoneConfiguationReader
{
    public class iPhoneConfigMgr : MarshalByRefObject
    {
        /// <summary>
        /// Starts true. ErrorCallback and the catch blocks set it false, and most action callbacks
        /// reset it to true when they begin.
        /// </summary>
        public bool mOperationSuccessful = true;
        public string mStrLog;
        public APNsettings mAPNsettings = new APNsettings();
        /// <summary>
        /// When true, SetAPNCallback removes every installed configuration profile before it
        /// installs the APN profile.
        /// </summary>
        public bool mUninstallCurrConfigs = true;
        public DeviceInfoStruct mDevInfo = new DeviceInfoStruct();
        /// <summary>
        /// SetAPNCallback adds one for each profile it uninstalls, and the runner returns this
        /// count from SetAPN.
        /// </summary>
        public int mNumOfDeletedConfigs;

        public string mApplicationName;
        public string mApplicationUUID;
        public string mApplicationPath;

        public List<WebClipSettings> mWebClipsList;
        public string mWCCPIdentifier;
        public string mWCCPDisplayName;
        public string mWCCPDescription;

        /// <summary>
        /// Has the same signature as the listener's OnDeviceProcessed, so a callback can be wrapped
        /// through its Invoke method.
        /// </summary>
        public delegate void ActionCallBack(object sender, DeviceProcessedEventArgs args);
        public delegate void WriteToLog(string msg);
        public WriteToLog mWriteToLog;

        /// <summary>
        /// Blocks the calling thread in Dispatcher.Run until a callback calls BeginInvokeShutdown
        /// on that thread's dispatcher. An exception from setup or from the loop is logged and
        /// marks the operation failed.
        /// </summary>
        public void StartListenerAndRunCallback(ActionCallBack callBackToSet)
        {
            iPhoneDeviceListener deviceListener = null;

            try
            {
                deviceListener = new iPhoneDeviceListener();
                // The removal below builds an equal delegate over the same callBackToSet instance
                // and Invoke method, so -= finds and removes this one.
                deviceListener.DeviceProcessed += new iPhoneDeviceListener.OnDeviceProcessed(callBackToSet.Invoke);
                deviceListener.DeviceError += new iPhoneDeviceListener.OnDeviceError(this.ErrorCallback);
                deviceListener.Start();
                System.Windows.Threading.Dispatcher.Run();
            }
            catch (System.Exception ex)
            {
                mWriteToLog.Invoke("Manager->StartListenerAndRunCallback() Ex: " + ex.ToString());
                mOperationSuccessful = false;
            }

            // Cleanup runs after the loop ends or fails, but only if the listener was created, and
            // its own errors are only logged.
            if (deviceListener != null)
            {
                try
                {
                    deviceListener.DeviceProcessed -= new iPhoneDeviceListener.OnDeviceProcessed(callBackToSet.Invoke);
                    deviceListener.DeviceError -= new iPhoneDeviceListener.OnDeviceError(this.ErrorCallback);
                    deviceListener.Stop();
                }
                catch (System.Exception ex)
                {
                    mWriteToLog.Invoke("Manager->StartListenerAndRunCallback() Ex: " + ex.ToString());
                }
            }
        }

        public void ErrorCallback(object sender, DeviceErrorEventArgs args)
        {
            mWriteToLog.Invoke("--------------------> device error callback!!! Error: " + args.Error );

            // Checking the error code to see whether we should exit and notify as failure
            // otherwise just keep on waiting for user to approve the data transfer
            if (args.Error == ErrorCode.Unknown || args.Error == ErrorCode.CantPair || args.Error == ErrorCode.PasswordProtected)
            {
                // Unknown, CantPair and PasswordProtected end the loop as failures. CantConnect
                // and CantRead leave it running, so the runner's timeout ends the wait instead.
                mOperationSuccessful = false;
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Reaching this means the listener connected, paired if needed and opened a session, so
        /// success needs no further device work.
        /// </summary>
        public void TryPairCallback(object sender, DeviceProcessedEventArgs args)
        {
            mOperationSuccessful = true;
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Normal);
        }

        public void GetLogCallback(object sender, DeviceProcessedEventArgs args)
        {
            Device dev = args.Device;

            // Appends each console log line followed by a newline. mStrLog starts null, which
            // concatenates as empty, so lines a and b give "a\nb\n".
            foreach (string s in dev.ConsoleLog)
            {
                mStrLog = mStrLog + s + "\n";
            }

            // Copies the identity fields and the installed-item XML into mDevInfo. This callback
            // never changes mOperationSuccessful.
            mDevInfo.FillStruct(ref dev);

            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Normal);
        }

        public void SetAPNCallback(object sender, DeviceProcessedEventArgs args)
        {
            Device dev = args.Device;
            mOperationSuccessful = true;

            try
            {
                if (mUninstallCurrConfigs == true)
                {
                    mWriteToLog.Invoke("iPhoneConfigMgr::SetAPNCallback() uninstall configuration profiles");
                    // Each existing profile is removed by passing a new profile that carries only
                    // its identifier, with an empty display name and description.
                    foreach (ConfigurationProfile confProf in dev.InstalledConfigurations)
                    {
                        ConfigurationProfile empty = ConfigurationManager.CreateConfiguration(confProf.Identifier, string.Empty, string.Empty);

                        dev.UninstallConfigurationProfile(empty);
                        mNumOfDeletedConfigs++;
                    }
                }

                // The new profile is installed only after all removals. If a removal throws, the
                // catch skips the install and mNumOfDeletedConfigs keeps the count reached so far.
                ConfigurationProfile cp = ConfigurationManager.CreateConfiguration(mAPNsettings.mIdentifier, mAPNsettings.mDisplayName, mAPNsettings.mDescription);
                ConfigurationManager.SetAPNPayload(cp, mAPNsettings.mAPNname, mAPNsettings.mAPNuserName, mAPNsettings.mAPNpassword, mAPNsettings.mAPNproxyName, mAPNsettings.mAPNproxyPort);
                dev.InstallConfigurationProfile(cp);
            }
            catch (Exception ex)
            {
                mWriteToLog.Invoke("Manager->SetAPNCallback(), FAILURE setting APN. message: " + ex.Message);
                mOperationSuccessful = false;
            }

            // Shutdown is requested whether the install succeeded or failed, so the loop always
            // ends after one device.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Normal);
        }

        public void InstallAppCallback(object sender, DeviceProcessedEventArgs args)
        {
            Device dev = args.Device;

            mOperationSuccessful = true;
            try
            {
                mWriteToLog.Invoke("Manager->InstallAppCallback(), Running InstallApplication() with path = " + mApplicationPath);
                dev.InstallApplication(mApplicationPath);
            }
            catch (Exception ex)
            {
                mWriteToLog.Invoke("Manager->InstallAppCallback(), FAILURE installing. message: " + ex.Message);
                mOperationSuccessful = false;
            }

            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Normal);
        }

        public void UninstallAppCallback(object sender, DeviceProcessedEventArgs args)
        {
            Device dev = args.Device;

            mOperationSuccessful = true;

            try
            {
                mWriteToLog.Invoke("Manager->UninstallAppCallback(), uninstalling app: " + mApplicationName);

                // The app is removed first, so a later failure returns false even though the app
                // is already gone. One such failure is a mApplicationUUID that new Guid cannot
                // parse.
                dev.UninstallApplication(mApplicationName);

                // An empty UUID skips provisioning removal. Because of the break, only the first
                // profile whose UUID matches is removed.
                if (mApplicationUUID.Length > 0)
                {
                    Guid appUUID = new Guid(mApplicationUUID);
                    foreach (ProvisioningProfile prov in dev.InstalledProvisioning)
                    {
                        if (prov.ProfileUUID == appUUID)
                        {
                            mWriteToLog.Invoke("Manager->UninstallAppCallback(), uninstalling provisioning profile: " + mApplicationUUID);
                            dev.UninstallProvisioningProfile(prov);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                mWriteToLog.Invoke("Manager->UninstallAppCallback(), FAILURE uninstalling. message: " + ex.Message);
                mOperationSuccessful = false;
            }

            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Normal);
        }

        public void InstallWebClipCallback(object sender, DeviceProcessedEventArgs args)
        {
            mOperationSuccessful = true;

            try
            {
                // A single profile holds every web clip, and it is installed only after all clips
                // are built. One bad icon therefore leaves nothing installed. An empty list
                // installs a profile with no clips.
                ConfigurationProfile cp = ConfigurationManager.CreateConfiguration(mWCCPIdentifier, mWCCPDisplayName, mWCCPDescription);

                foreach (WebClipSettings webClipSett in mWebClipsList)
                {
                    WebClipPayload webClip = new WebClipPayload();
                    webClip.Label = webClipSett.mLabel;
                    webClip.URL = webClipSett.mUrl;

                    //Open the Bitmap and decode the bitmap format into something useable for us (in this case an array of pixels)
                    Uri imageUri = new Uri(webClipSett.mIconPath, UriKind.RelativeOrAbsolute);
                    // Lowercasing lets ".JPG" or ".Jpeg" match. Only JPEG and BMP icons are
                    // decoded, and any other extension throws and fails the whole operation.
                    string extension = Path.GetExtension(webClipSett.mIconPath).ToLower();
                    BitmapDecoder decoder = null;
                    switch (extension)
                    {
                        case ".jpg":
                        case ".jpeg":
                            decoder = new JpegBitmapDecoder(imageUri, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                            break;
                        case ".bmp":
                            decoder = new BmpBitmapDecoder(imageUri, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                            break;
                        default:
                            throw new Exception("unknown ICON file format: " + extension);
                    }

                    // Only the first frame of the decoded image becomes the icon.
                    BitmapSource source = decoder.Frames[0];
                    webClip.Icon = source;

                    cp.WebClipPayloads.Add(webClip);
                }

                Device dev = args.Device;
                dev.InstallConfigurationProfile(cp);
            }
            catch (Exception ex)
            {
                mWriteToLog.Invoke("Manager->InstallWebClipCallback(), FAILURE installing. message: " + ex.Message);
                mOperationSuccessful = false;
            }

            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Normal);
        }
    }
}
