using System;
using System.IO;

using Microsoft.Win32;

using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;

using Zalvetor;
using Zalvetor.ManagedCrashHandler;

namespace Zalvetor
{
    namespace DevPreinstall
    {
        static partial class DevPreinstallInternal
        {
            static Guid LibUsbDriverGuid = new Guid("{7380521A-1D0C-4366-A3CA-E227B9F953AD}");
            static Guid LusbcbrtDriverGuid = new Guid("{51D16426-F170-44bc-A822-35EC4CE37548}");

            const string UsbRegKeyName = "SYSTEM\\CurrentControlSet\\Enum\\USB";


            // Caller must dispose the key.
            static RegistryKey CreateZalvetorKey()
            {
                using (RegistryKey usbKey = Registry.LocalMachine.OpenSubKey(UsbRegKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.CreateSubKey))
                {
                    if (usbKey == null)
                    {
                        throw new OperationalException("The USB subsystem registry key is missing on this machine.");
                    }

                    // Create a rule to allow access to the key we're about to create.
                    RegistryAccessRule accessRule = new RegistryAccessRule(WindowsIdentity.GetCurrent().Owner,
                                                                           RegistryRights.FullControl,
                                                                           InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                                                                           PropagationFlags.None,
                                                                           AccessControlType.Allow);
                    
                    // Create the key, which will implicity create it with authority defalut ACLs.
                    RegistryKey createdKey = null;
                    try
                    {
                        createdKey = usbKey.CreateSubKey("ZALVETOR", RegistryKeyPermissionCheck.ReadWriteSubTree);
                    }

                    // UnauthorizedAccessException could occur if we are running as a user that doesn't
                    // have permission to write to the USB registry.
                    catch (UnauthorizedAccessException)
                    {
                        // Set permissions as appropriate to create the key and child objects.
                        Interop.SetValuePermissions(Registry.LocalMachine, String.Format("{0}\\{1}", UsbRegKeyName, "ZALVETOR"), true, true);
                        createdKey = usbKey.CreateSubKey("ZALVETOR", RegistryKeyPermissionCheck.ReadWriteSubTree);
                    }

                    // Grant security ACL access to whoever owner this process is.
                    RegistrySecurity registrySecurity = createdKey.GetAccessControl();
                    registrySecurity.AddAccessRule(accessRule);
                    createdKey.SetAccessControl(registrySecurity);

                    return createdKey;
                }
            }


            // Enumerate the existing software keys and return the next integer index to use
            // for a new software key.
            static int GetNextSoftwareInstanceId(RegistryKey classKey)
            {
                int lastIndex = 0;

                // Get all of the existing instance ids.
                string[] softwareKeys = classKey.GetSubKeyNames();

                int softwareKeyIndex;
                for (softwareKeyIndex = 0; softwareKeyIndex < softwareKeys.Length; ++softwareKeyIndex)
                {
                    int nextSoftwareInstanceId;

                    // Fine to ignore any non-acceptable names. since we aren't recycling.
                    if (int.TryParse(softwareKeys[softwareKeyIndex], out nextSoftwareInstanceId))
                    {
                        if (nextSoftwareInstanceId >= lastIndex)
                        {
                            lastIndex = nextSoftwareInstanceId + 1;
                        }
                    }
                }

                return lastIndex;
            }


            // Set the properties of a software key from the driver information.
            static void SetSoftwareKeyProperties(RegistryKey softwareKey, DriverInfo driverInfo, string matchingDeviceId, string infFileName)
            {
                softwareKey.SetValue("DriverDesc",      driverInfo.description);
                softwareKey.SetValue("DriverVersion",   driverInfo.driverVersion.ToString());
                softwareKey.SetValue("InfPath",         infFileName);
                softwareKey.SetValue("InfSection",      driverInfo.sectionName);
                softwareKey.SetValue("InfSectionExt",   ".NT");
                softwareKey.SetValue("ProviderName",    driverInfo.providerName);
                if (matchingDeviceId != null)
                {
                    softwareKey.SetValue("MatchingDeviceId", matchingDeviceId);
                }
            }


            // This method creates a new instance of a software key. In the process, it will determinate
            // the next index value and return it in the index parameter.
            static void CreateSoftwareKey(RegistryKey classKey, ref int index, DriverInfo driverInfo, string matchingDeviceId, string infFileName)
            {
                RegistryKey createdSoftwareKey = null; // Result of CreateSubKey 
                string softwareKeyName = null;

                // Get the index to use.
                index = GetNextSoftwareInstanceId(classKey);

                // Create the software key name from the index.
                 softwareKeyName = index.ToString("D4");

                 // Attempt to create the key within the class key - permissions are inherited from class key.
                try
                {
                    createdSoftwareKey = classKey.CreateSubKey(softwareKeyName);
                }
                catch (Exception ex)
                {
                    throw new OperationalException(String.Format("Unable to create registry key for new software key {0}\\{1}.", classKey.Name, softwareKeyName), ex);
                }

                try
                {
                    SetSoftwareKeyProperties(createdSoftwareKey, driverInfo, matchingDeviceId, infFileName);
                }
                catch (Exception ex)
                {
                    throw new OperationalException(String.Format("Unable to configure new software key {0}.", createdSoftwareKey.Name), ex);
                }
                finally
                {
                    if (createdSoftwareKey != null)
                    {
                        createdSoftwareKey.Dispose();
                    }
                }
            }


            static void DeleteSoftwareKey(RegistryKey classKey, int softwareInstanceId)
            {
                string softwareKeyName;

                softwareKeyName = softwareInstanceId.ToString("D4");
                classKey.DeleteSubKeyTree(softwareKeyName);
            }

            static void RepairSoftwareKey(RegistryKey classKey, string keyName, DriverInfo driverInfo, string matchingDeviceId, string infFileName)
            {
                RegistryKey setKey = null;

                try
                {
                    setKey = classKey.OpenSubKey(keyName, true);
                }
                catch (Exception ex)
                {
                    throw new OperationalException(String.Format("Unable to open software key {0}\\{1} for writing.", classKey.Name, keyName), ex);
                }

                if (setKey == null)
                {
                    throw new OperationalException(String.Format("Software key {0}\\{1} does not exist.", classKey.Name, keyName));
                }

                try
                {
                    SetSoftwareKeyProperties(setKey, driverInfo, matchingDeviceId, infFileName);
                }
                catch (Exception ex)
                {
                    throw new OperationalException(String.Format("Unable to configure software key {0}.", setKey.Name), ex);
                }
                finally
                {
                    if (setKey != null)
                    {
                        setKey.Dispose();
                    }
                }
            }


            //
            // Uninstall the existing versions of libusb-win32 via the device class GUID matching.
            //
            public static void CleanupOldDriver()
            {
                CleanupDriverByGuid(LibUsbDriverGuid);
            }

            public static void RemoveDevicesOfNewDriver()
            {
                RemoveDevices(LusbcbrtDriverGuid);
            }


            // This code creates the device instance and software keys in the registry so that the
            // devices bind to the installed driver. No state needs to be persisted, save the DevPreinstall.exe
            // parameter as a value in the service key's ImagePath registry value.
            public static int PreinstallDevices(uint numberOfDevices)
            {
                RegistryKey deviceTree = null; // Will point to the Zalvetor key.
                RegistryKey classKey = null; // Will point to the device class key.
                string deviceClassGuid = LusbcbrtDriverGuid.ToString("B").ToUpper(); // ClassGUID for this driver.
                string deviceServiceName = "lusbcbrt"; // This will be the driver for this device.

                // Determinate what the desired version of the driver package is; and any other information preserved in the INF.
                DriverInfo[] driverInfos = Interop.EnumDrivers(LusbcbrtDriverGuid);
                if (driverInfos.Length < 1)
                {
                    throw new OperationalException("No drivers are installed for the Zalvetor device class. Reinstall the LUSBCBRT device driver manually.");
                }
                DriverInfo driverInfo = driverInfos[0];
                string infFileName = Path.GetFileName(driverInfo.infFileName);
                string matchingDeviceId = null;
                if (driverInfo.hardwareIds.Length > 0)
                {
                    matchingDeviceId = driverInfo.hardwareIds[0];
                }
                else if (driverInfo.compatibleIds.Length > 0)
                {
                    matchingDeviceId = driverInfo.compatibleIds[0];
                }
                
                // Before we do anything, make sure there is a Zalvetor key in the USB registry!
                try
                {
                    try
                    {
                        deviceTree = CreateZalvetorKey();
                    }

                    // SecurityException could occur if we are running under an account that has insufficient
                    // ACLs on the USB registry key.
                    catch (SecurityException)
                    {
                        // Change the permissions on the USB registry key, retry, then restore the original permissions.
                        Interop.SetValuePermissions(Registry.LocalMachine, UsbRegKeyName, false, true);
                        
                        try
                        {
                            deviceTree = CreateZalvetorKey();
                        }

                        // If this fails, abort.
                        catch (Exception ex)
                        {
                            throw new OperationalException("Unable to create the USB\\ZALVETOR key even after changing permissions.", ex);
                        }

                        // Restore the original permissions, whether or not the retry succeeded.
                        finally
                        {
                            try
                            {
                                Interop.SetValuePermissions(Registry.LocalMachine, UsbRegKeyName, false, false);
                            }
                            catch(Exception ex)
                            {
                                ExceptionDialog.Show(new OperationalException("Unable to revert the permissions after creating the key.", ex), ExceptionDialogSeverity.Warning);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new OperationalException("Unable to open the USB\\ZALVETOR key with proper permissions.", ex);
                }

                try
                {
                    // These objects will be allocated during the process in a defined order, and then released in reverse order at the end of the try block.
                    try
                    {
                        // Configure the device class.
                        string classKeyName = String.Format("SYSTEM\\CurrentControlSet\\Control\\Class\\{0}", deviceClassGuid);
                        try
                        {
                            classKey = Registry.LocalMachine.OpenSubKey(classKeyName, true);
                        }
                        catch (Exception ex)
                        {
                            throw new OperationalException(String.Format("Unable to open device class key {0}\\{1} for writing.", Registry.LocalMachine.Name, classKeyName), ex);
                        }
                        if (classKey == null)
                        {
                            try
                            {
                                if (0 == (NativeMethods.SetupDiInstallClassW(IntPtr.Zero, driverInfo.infFileName, 0, IntPtr.Zero)))
                                {
                                    throw new SetupApiException();
                                }

                                classKey = Registry.LocalMachine.OpenSubKey(classKeyName, true);
                                if (classKey == null)
                                {
                                    throw new OperationalException(String.Format("Zalvetor Device Class {0} is not registered. Reinstall the generic driver and try again.", deviceClassGuid));
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new OperationalException(String.Format("Unable to register the Zalvetor Device Class."), ex);
                            }
                        }

                        //
                        // Configure the device instances.
                        //
                        for (uint deviceInstance = 0; deviceInstance < numberOfDevices; deviceInstance++)
                        {
                            // Compose Zalvetor USB device key name string.
                            string deviceKeyName = String.Format("DEVICE_{0}", deviceInstance);
                            string deviceName = String.Format("USB\\ZALVETOR\\{0}", deviceKeyName);
                            RegistryKey deviceKey = null;
                            try
                            {
                                deviceKey = deviceTree.OpenSubKey(deviceKeyName, true);
                            }
                            catch (Exception ex)
                            {
                                throw new OperationalException(String.Format("Unable to open device instance key {0}\\{1}.", deviceTree.Name, deviceKeyName), ex);
                            }

                            //
                            // Create/Repair the software key and device key as appropriate.
                            //
                            try
                            {
                                int createdSoftwareInstance = -1;

                                if (deviceKey == null)
                                {
                                    createdSoftwareInstance = -1;
                                    try
                                    {
                                        deviceKey = deviceTree.CreateSubKey(deviceKeyName);
                                    }
                                    catch (Exception ex)
                                    {
                                        throw new OperationalException(String.Format("Unable to create registry key {0}\\{1} for new device instance {2}.", deviceTree.Name, deviceKeyName, createdSoftwareInstance), ex);
                                    }

                                    try
                                    {
                                        //
                                        // Initialize the device key with a new Zalvetor software key.
                                        //
                                        deviceKey.SetValue("DeviceDesc", driverInfo.description);
                                        deviceKey.SetValue("Class", "ZalvetorUsbDevices");

                                        // Create and populate a device software key under the Zalvetor Device Class.
                                        CreateSoftwareKey(classKey, ref createdSoftwareInstance, driverInfo, matchingDeviceId, infFileName);

                                        // Now we can write the final piece for the device instance tree, as we know the
                                        // software instance ID that was just selected for use.
                                        string softwareKeyName = String.Format("{0}\\{1:D4}", deviceClassGuid, createdSoftwareInstance);
                                        deviceKey.SetValue("Driver", softwareKeyName);
                                        deviceKey.SetValue("ClassGUID", deviceClassGuid);
                                        deviceKey.SetValue("Mfg", driverInfo.mfgName);

                                        // Set the service name so we don't have to do it later.
                                        deviceKey.SetValue("Service", deviceServiceName);

                                        deviceKey.SetValue("ConfigFlags", 0, RegistryValueKind.DWord);
                                    }
                                    catch (Exception ex)
                                    {
                                        if (deviceKey != null)
                                        {
                                            deviceKey.Dispose();
                                        }
                                        deviceTree.DeleteSubKeyTree(deviceKeyName);
                                        if (createdSoftwareInstance != -1)
                                        {
                                            DeleteSoftwareKey(classKey, createdSoftwareInstance);
                                        }
                                        throw new OperationalException(String.Format("Unable to configure new device instance {0}.", createdSoftwareInstance), ex);
                                    }
                                }
                                else
                                {
                                    //
                                    // Repair the existing device and/or software key once more.
                                    //
                                    int repairSoftwareInstanceId = -1;
                                    try
                                    {
                                        //
                                        // We've opened the device instance. Check some basic stuff first.
                                        //
                                        string repairDeviceClassId = deviceKey.GetValue("ClassGUID") as string;
                                        if (repairDeviceClassId != null)
                                        {
                                            if (!repairDeviceClassId.Equals(deviceClassGuid))
                                            {
                                                throw new OperationalException(String.Format("Existing device instance GUID {0} indicates a different device than we are preinstalling.", repairDeviceClassId));
                                            }
                                        }
                                        else
                                        {
                                            deviceKey.SetValue("ClassGUID", deviceClassGuid);
                                        }

                                        string repairDriverKeyName = deviceKey.GetValue("Driver") as string;
                                        if (repairDriverKeyName != null)
                                        {
                                            // Software key reference is of form "<guid filter>\<instance id>"
                                            char[] delimiters = new char[] { '\\' };
                                            string[] driverNameComponents = repairDriverKeyName.Split(delimiters);
                                            if (driverNameComponents.Length != 2)
                                            {
                                                throw new OperationalException(String.Format("Existing device has unexpected driver path {0}.", repairDriverKeyName));
                                            }
                                            else
                                            {
                                                if (!driverNameComponents[0].Equals(deviceClassGuid))
                                                {
                                                    throw new OperationalException(String.Format("Existing device has unexpected driver path {0} with GUID {1}.", repairDriverKeyName, driverNameComponents[0]));
                                                }
                                                else
                                                {
                                                    try
                                                    {
                                                        RepairSoftwareKey(classKey, driverNameComponents[1], driverInfo, matchingDeviceId, infFileName);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        throw new OperationalException("Unable to repair existing device class item.", ex);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            CreateSoftwareKey(classKey, ref repairSoftwareInstanceId, driverInfo, matchingDeviceId, infFileName);
                                            repairDriverKeyName = String.Format("{0}\\{1:D4}", deviceClassGuid, repairSoftwareInstanceId);
                                            deviceKey.SetValue("Driver", repairDriverKeyName);
                                        }
                                        
                                        // The ConfigFlags entry holds the *opposite* value from what you might expect. The zero indicates
                                        // we have the drivers we want installed and that the device should start if all is otherwise okay.
                                        deviceKey.SetValue("ConfigFlags", 0, RegistryValueKind.DWord);

                                        //
                                        // These values will allow device enumeration to not depend on loading
                                        // .inf file and .cat files to get a friendly device name for it in the device tree.
                                        //
                                        deviceKey.SetValue("DeviceDesc", driverInfo.description);
                                        deviceKey.SetValue("Class", "ZalvetorUsbDevices");
                                        deviceKey.SetValue("Mfg", driverInfo.mfgName);

                                        deviceKey.SetValue("Service", deviceServiceName);
                                    }
                                    catch (Exception ex)
                                    {
                                        //
                                        // Since we created a new software instance at some level, remove it.
                                        //
                                        if (repairSoftwareInstanceId != -1)
                                        {
                                            DeleteSoftwareKey(classKey, repairSoftwareInstanceId);
                                        }

                                        throw new OperationalException(String.Format("Unable to configure existing device instance {0}.", deviceName), ex);
                                    }
                                }

                                //
                                // Add registry keys for functional driver configuration.
                                //
                                const string controlSubkeyName = "Device Parameters";
                                RegistryKey deviceParams = null;
                                try
                                {
                                    deviceParams = deviceKey.OpenSubKey(controlSubkeyName, true);
                                }
                                catch (Exception ex)
                                {
                                    throw new OperationalException(String.Format("Unable to open registry key {0}\\{1} for device parameters.", deviceKey.Name, controlSubkeyName), ex);
                                }

                                if (deviceParams == null)
                                {
                                    try
                                    {
                                        deviceParams = deviceKey.CreateSubKey("Device Parameters");
                                    }
                                    catch(Exception ex)
                                    {
                                        throw new OperationalException(String.Format("Unable to create registry key {0}\\{1} for device parameters.", deviceKey.Name, controlSubkeyName), ex);
                                    }
                                }
                                deviceParams.SetValue("SurpriseRemovalOK", 1, RegistryValueKind.DWord);
                            }
                            finally
                            {
                                if (deviceKey != null)
                                {
                                    deviceKey.Dispose();
                                }
                            }
                        }

                        return 0;
                    }
                    finally
                    {
                        if (classKey != null)
                        {
                            classKey.Dispose();
                        }
                    }
                }
                finally
                {
                    if (deviceTree != null)
                    {
                        deviceTree.Dispose();
                    }
                }
            }
        }
    }
}
