/*
 * Holds the data types passed between domains and the runner that drives each device operation.
 * Each public operation creates a fresh iPhoneConfigMgr in its own AppDomain through Isolated and
 * copies its inputs into the proxy's fields. It then runs StartListenerAndRunCallback with the
 * matching callback on a worker thread limited to mTimeoutSec. Once the thread finishes, the
 * method reads its results back from the proxy; on a timeout or any other exception it logs and
 * rethrows. DeviceInfoStruct, APNsettings and WebClipSettings are Serializable, so they are copied
 * by value when they cross the AppDomain boundary.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace iPhoneConfiguationReader
{
    [Serializable]
    public class DeviceInfoStruct
    {
        public string Name;
        public string Number;
        public string TotalCapacity;
        public string Serial;
        public string Ver;
        public string Build;
        public string UDID;
        public string ECID;
        public string IMEI;
        public string MEID;
        public string WiFi;
        public string BT;
        public string DeviceColor;
        public string ApplicationsXML;
        public string ConfigProfilesXML;
        public string ProvProfilesXML;

        /// <summary>
        /// Copies device properties as strings, with TotalCapacity, ECID and DeviceColor converted
        /// through ToString. It builds each of the three XML strings only when that collection has
        /// entries, so an empty collection leaves its field null. For one app the result is
        /// &lt;applicationsDataSet&gt;&lt;app&gt;&lt;name&gt;…&lt;/name&gt;&lt;identifier&gt;…&lt;/identifier&gt;&lt;installed&gt;Yes&lt;/installed&gt;&lt;/app&gt;&lt;/applicationsDataSet&gt;.
        /// </summary>
        public void FillStruct(ref Device dev)
        {
            this.Name = dev.Name;
            this.Number = dev.PSTN;
            this.TotalCapacity = dev.TotalCapacity.ToString();
            this.Serial = dev.SerialNumber;
            this.Ver = dev.OSVersion;
            this.Build = dev.OSBuild;
            this.UDID = dev.UDID;
            this.ECID = dev.ECID.ToString();
            this.IMEI = dev.IMEI;
            this.MEID = dev.MEID;
            this.WiFi = dev.WiFiMAC;
            this.BT = dev.BTMAC;
            this.DeviceColor = dev.DeviceColor.ToString();

            if (dev.InstalledApps.Count > 0)
            {
                // App list section - in XML format
                System.Xml.XmlDocument appListXML = new System.Xml.XmlDocument();
                System.Xml.XmlElement root = (System.Xml.XmlElement)appListXML.AppendChild(appListXML.CreateElement("applicationsDataSet"));

                foreach (AppDescriptor appDesc in dev.InstalledApps)
                {
                    System.Xml.XmlElement appNode = (System.Xml.XmlElement)root.AppendChild(appListXML.CreateElement("app"));
                    appNode.AppendChild(appListXML.CreateElement("name")).InnerText = appDesc.Name;
                    appNode.AppendChild(appListXML.CreateElement("identifier")).InnerText = appDesc.Identifier;
                    appNode.AppendChild(appListXML.CreateElement("installed")).InnerText = "Yes";
                }
                this.ApplicationsXML = appListXML.OuterXml;
            }

            if (dev.InstalledConfigurations.Count > 0)
            {
                // configuration Profile section - in XML format
                System.Xml.XmlDocument appListXML = new System.Xml.XmlDocument();
                System.Xml.XmlElement root = (System.Xml.XmlElement)appListXML.AppendChild(appListXML.CreateElement("configurationProfileDataSet"));

                foreach (Com.Apple.DTConfigKit.ConfigurationProfile appDesc in dev.InstalledConfigurations)
                {
                    System.Xml.XmlElement appNode = (System.Xml.XmlElement)root.AppendChild(appListXML.CreateElement("profile"));
                    appNode.AppendChild(appListXML.CreateElement("name")).InnerText = appDesc.DisplayName;
                    appNode.AppendChild(appListXML.CreateElement("identifier")).InnerText = appDesc.Identifier;
                    appNode.AppendChild(appListXML.CreateElement("installed")).InnerText = "Yes";
                }
                this.ConfigProfilesXML = appListXML.OuterXml;
            }

            if (dev.InstalledProvisioning.Count > 0)
            {
                // provisioning Profile section - in XML format
                System.Xml.XmlDocument appListXML = new System.Xml.XmlDocument();
                System.Xml.XmlElement root = (System.Xml.XmlElement)appListXML.AppendChild(appListXML.CreateElement("configurationProfileDataSet"));

                foreach (ProvisioningProfile appDesc in dev.InstalledProvisioning)
                {
                    // Each provisioning entry carries a UUID and an appIdentifier in place of the
                    // identifier and installed elements.
                    System.Xml.XmlElement appNode = (System.Xml.XmlElement)root.AppendChild(appListXML.CreateElement("provProfile"));
                    appNode.AppendChild(appListXML.CreateElement("name")).InnerText = appDesc.ProfileName;
                    appNode.AppendChild(appListXML.CreateElement("UUID")).InnerText = appDesc.ProfileUUID.ToString();
                    appNode.AppendChild(appListXML.CreateElement("appIdentifier")).InnerText = appDesc.AppIdentifier;
                }
                this.ProvProfilesXML = appListXML.OuterXml;
            }
        }
    }

    [Serializable]
    public class APNsettings
    {
        public string mIdentifier;
        public string mDisplayName;
        public string mDescription;
        public string mAPNname;
        public string mAPNuserName;
        public string mAPNpassword;
        public string mAPNproxyName;
        public int mAPNproxyPort;
    }

    [Serializable]
    public class WebClipSettings
    {
        public string mLabel;
        public string mUrl;
        public string mIconPath;
    }

    /// <summary>
    /// Serializable, so the WriteLogToFile delegate bound to this instance can be marshaled into
    /// the isolated domain.
    /// </summary>
    [Serializable]
    public class iPhoneConfigMgrRunner
    {
        /// <summary>
        /// The number of seconds each operation may run. The constructor always overwrites this
        /// default of 30.
        /// </summary>
        private int mTimeoutSec = 30;
        /// <summary>
        /// While this stays empty, logging goes to the console only.
        /// </summary>
        private string mLogFile = string.Empty;

        public string mStrLog;
        public DeviceInfoStruct mDevInfo = new DeviceInfoStruct();
        public APNsettings mAPNsettings = new APNsettings();
        public System.Collections.Generic.List<WebClipSettings> mWebClipsList = new System.Collections.Generic.List<WebClipSettings>();

        public iPhoneConfigMgrRunner(string logFile, int timeOutSec)
        {
            mLogFile = logFile;
            mTimeoutSec = timeOutSec;
        }

        /// <summary>
        /// Writes each message to the console. When a log file is set, it also appends a timestamp
        /// line, the message and blank lines, opening and closing the file on every call.
        /// </summary>
        private void WriteLogToFile(string msg)
        {
            Console.WriteLine(msg + Environment.NewLine);
            if (mLogFile != string.Empty)
            {
                using (StreamWriter sw = File.AppendText(mLogFile))
                {
                    sw.WriteLine(DateTime.Now.ToString());
                    sw.WriteLine(msg);
                    sw.WriteLine(Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Waits mTimeoutSec * 1000 ms for the worker thread, so 30 seconds gives a 30000 ms Join.
        /// If the thread is still running, it is aborted and a TimeoutException is thrown, which
        /// each caller logs and rethrows. Callers read their results only after a normal return.
        /// </summary>
        private void RunCallbackInTimedThread(Isolated<iPhoneConfigMgr> configMgr, iPhoneConfigMgr.ActionCallBack callBackToSet, string whatsRunning)
        {
            var thread = new System.Threading.Thread(
                (o) =>
                {
                    WriteLogToFile("Running " + whatsRunning + " in thread");
                    configMgr.Value.StartListenerAndRunCallback(callBackToSet);
                }
            );
            thread.Start();

            if (!thread.Join(mTimeoutSec * 1000))
            {
                thread.Abort();
                throw new TimeoutException("iPhone connection timed out! timeout value: " + mTimeoutSec + " seconds");
            }
        }

        /// <summary>
        /// Returns true when a device was connected and paired, and false when ErrorCallback saw a
        /// fatal error. If no usable device arrives within the timeout, it throws TimeoutException.
        /// </summary>
        public bool TryPair()
        {
            Isolated<iPhoneConfigMgr> configMgr = null;

            try
            {
                configMgr = new Isolated<iPhoneConfigMgr>();
                configMgr.Value.mWriteToLog = new iPhoneConfigMgr.WriteToLog(WriteLogToFile);
                RunCallbackInTimedThread(configMgr, new iPhoneConfigMgr.ActionCallBack(configMgr.Value.TryPairCallback), "TryPair()");
            }
            catch (Exception ex)
            {
                WriteLogToFile("EXCEPTION from TryPair() : " + ex.ToString() + " Message: " + ex.Message);
                throw;
            }

            // configMgr cannot be null here, because every exception above is rethrown.
            return configMgr.Value.mOperationSuccessful;
        }

        public void ReadDeviceInfoAndLogs()
        {
            Isolated<iPhoneConfigMgr> configMgr = null;

            try
            {
                configMgr = new Isolated<iPhoneConfigMgr>();
                configMgr.Value.mWriteToLog = new iPhoneConfigMgr.WriteToLog(WriteLogToFile);
                RunCallbackInTimedThread(configMgr, new iPhoneConfigMgr.ActionCallBack(configMgr.Value.GetLogCallback), "ReadDeviceInfoAndLogs()");
            }
            catch (Exception ex)
            {
                WriteLogToFile("EXCEPTION from ReadDeviceInfoAndLogs() : " + ex.ToString() + " Message: " + ex.Message);
                throw;
            }

            // mDevInfo is read through the proxy, so it arrives as a serialized copy from the
            // isolated domain.
            this.mStrLog = configMgr.Value.mStrLog;
            this.mDevInfo = configMgr.Value.mDevInfo;
        }

        /// <summary>
        /// Returns the number of profiles removed, not whether it succeeded, because a failed
        /// install is only logged. For example, three existing profiles with uninstallCurrConfigs
        /// true give 3.
        /// </summary>
        public int SetAPN(bool uninstallCurrConfigs)
        {
            Isolated<iPhoneConfigMgr> configMgr = null;

            try
            {
                configMgr = new Isolated<iPhoneConfigMgr>();
                configMgr.Value.mWriteToLog = new iPhoneConfigMgr.WriteToLog(WriteLogToFile);
                // Assigning to the proxy's field copies the settings object into the isolated
                // domain.
                configMgr.Value.mAPNsettings = this.mAPNsettings;
                configMgr.Value.mUninstallCurrConfigs = uninstallCurrConfigs;
                RunCallbackInTimedThread(configMgr, new iPhoneConfigMgr.ActionCallBack(configMgr.Value.SetAPNCallback), "SetApn() name: " + this.mAPNsettings.mAPNname);
            }
            catch (Exception ex)
            {
                WriteLogToFile("EXCEPTION from SetAPN() : " + ex.Message);
                throw;
            }

            return (configMgr.Value.mNumOfDeletedConfigs);
        }

        public bool InstallApp(string appPath)
        {
            Isolated<iPhoneConfigMgr> configMgr = null;

            try
            {
                configMgr = new Isolated<iPhoneConfigMgr>();
                configMgr.Value.mWriteToLog = new iPhoneConfigMgr.WriteToLog(WriteLogToFile);
                configMgr.Value.mApplicationPath = appPath;
                RunCallbackInTimedThread(configMgr, new iPhoneConfigMgr.ActionCallBack(configMgr.Value.InstallAppCallback), "InstallApp() path: " + appPath);
            }
            catch (Exception ex)
            {
                WriteLogToFile("EXCEPTION from InstallApp() : " + ex.Message);
                throw;
            }

            // This is false when InstallAppCallback caught an exception from the device install.
            return configMgr.Value.mOperationSuccessful;
        }

        public bool UninstallApp(string appId, string appUUID)
        {
            Isolated<iPhoneConfigMgr> configMgr = null;

            try
            {
                configMgr = new Isolated<iPhoneConfigMgr>();
                configMgr.Value.mWriteToLog = new iPhoneConfigMgr.WriteToLog(WriteLogToFile);
                configMgr.Value.mApplicationName = appId;
                configMgr.Value.mApplicationUUID = appUUID;
                RunCallbackInTimedThread(configMgr, new iPhoneConfigMgr.ActionCallBack(configMgr.Value.UninstallAppCallback), "UninstallApp() appId: " + appId);
            }
            catch (Exception ex)
            {
                WriteLogToFile("EXCEPTION from UninstallApp() : " + ex.Message);
                throw;
            }

            return configMgr.Value.mOperationSuccessful;
        }

        public bool InstallWebClip(string cpID, string cpDispName, string cpDescr)
        {
            Isolated<iPhoneConfigMgr> configMgr = null;

            try
            {
                configMgr = new Isolated<iPhoneConfigMgr>();
                configMgr.Value.mWriteToLog = new iPhoneConfigMgr.WriteToLog(WriteLogToFile);
                // The list and each of its WebClipSettings items are copied into the isolated
                // domain by this assignment.
                configMgr.Value.mWebClipsList = this.mWebClipsList;
                configMgr.Value.mWCCPIdentifier = cpID;
                configMgr.Value.mWCCPDisplayName = cpDispName;
                configMgr.Value.mWCCPDescription = cpDescr;
                RunCallbackInTimedThread(configMgr, new iPhoneConfigMgr.ActionCallBack(configMgr.Value.InstallWebClipCallback), "InstallWebClip()");
            }
            catch (Exception ex)
            {
                WriteLogToFile("EXCEPTION from InstallWebClip() : " + ex.Message);
                throw;
            }

            return configMgr.Value.mOperationSuccessful;
        }
    }
}
