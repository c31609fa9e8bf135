/*
 * Creates a registry subkey with the volatile option by calling RegistryKey's non-public members
 * through reflection. For a local parent key it first validates the name and mode and returns the
 * subkey if it already exists. Otherwise it calls RegCreateKeyExW on the parent's raw handle. The
 * new native handle is wrapped in a RegistryKey only long enough to run the permission checks and
 * set its name, then closed, and the subkey is reopened through the public OpenSubKey. Members are
 * looked up by name and signature, so the code depends on RegistryKey's internal layout.
 */
namespace Zalvetor.Interop
{
    using System;
    using System.Reflection;
    using Microsoft.Win32;
    using Microsoft.Win32.SafeHandles;

    /// <summary>
    /// Helper class for Registry operations.
    /// </summary>
    public static class RegistryHelper
    {
        private const int ERROR_SUCCESS = 0;

        /// <summary>
        /// Creates a volatile subkey under the specified registry key, or opens it if it already exists.
        /// </summary>
        public static RegistryKey CreateVolatileSubKey(RegistryKey registryKey, string subkey,
            RegistryKeyPermissionCheck permissionCheck)
        {
            // Reflection targets the runtime type of the parent key; each member fetched below
            // must exist on it, and exceptions from invoked members arrive wrapped in
            // TargetInvocationException.
            Type t = registryKey.GetType();

            var validateKeyName = t.GetMethod("ValidateKeyName", BindingFlags.NonPublic | BindingFlags.Static);
            validateKeyName.Invoke(null, new object[] { subkey });

            var validateKeyMode = t.GetMethod("ValidateKeyMode", BindingFlags.NonPublic | BindingFlags.Static);
            validateKeyMode.Invoke(null, new object[] { permissionCheck });

            // Fails before any native call when the parent key was not opened for writing.
            var ensureWriteable = t.GetMethod("EnsureWriteable", BindingFlags.NonPublic | BindingFlags.Instance);
            ensureWriteable.Invoke(registryKey, null);

            var fixupName = t.GetMethod("FixupName", BindingFlags.NonPublic | BindingFlags.Static);
            // The fixed-up name replaces subkey for every later open, create and keyName update.
            subkey = (string)fixupName.Invoke(null, new object[] { subkey });

            // Open this subkey if it exists.
            var remoteKey = (bool)t.GetField("remoteKey", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(registryKey);
            // Remote parents skip the attempt to open an existing key and always go to creation.
            if (!remoteKey)
            {
                var internalOpenSubKey = t.GetMethod("InternalOpenSubKey", BindingFlags.NonPublic | BindingFlags.Instance,
                    null, new[] { typeof(string), typeof(bool) }, null);

                // Opens for writing unless the caller asked for ReadSubTree; a null result falls
                // through to creation.
                RegistryKey result = (RegistryKey)internalOpenSubKey.Invoke(
                    registryKey, new object[] { subkey, permissionCheck != RegistryKeyPermissionCheck.ReadSubTree });
                if (result != null)
                {
                    var checkSubKeyWritePermission = t.GetMethod("CheckSubKeyWritePermission", BindingFlags.NonPublic | BindingFlags.Instance);
                    checkSubKeyWritePermission.Invoke(registryKey, new object[] { subkey });

                    var checkSubTreePermission = t.GetMethod("CheckSubTreePermission", BindingFlags.NonPublic | BindingFlags.Instance);
                    checkSubTreePermission.Invoke(registryKey, new object[] { subkey, permissionCheck });

                    // An existing key is returned as it is, so its volatility is whatever it was
                    // created with; only its check mode is updated.
                    t.GetField("checkMode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(result, permissionCheck);
                    return result;
                }
            }
            
            var checkSubKeyCreatePermission = t.GetMethod("CheckSubKeyCreatePermission", BindingFlags.NonPublic | BindingFlags.Instance);
            checkSubKeyCreatePermission.Invoke(registryKey, new object[] { subkey });

            IntPtr subkeyHandle;
            int subKeyDisposition = 0;

            var safeRegistryHandle = Type.GetType("Microsoft.Win32.SafeHandles.SafeRegistryHandle");
            var safeKeyHandle = t.GetField("hkey", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(registryKey);
            // The parent's internal safe handle is passed directly to the native create call.
            SafeHandleZeroOrMinusOneIsInvalid safeParentKeyHandle = (SafeHandleZeroOrMinusOneIsInvalid)safeKeyHandle;

            var getRegistryKeyAccess = t.GetMethod("GetRegistryKeyAccess", BindingFlags.NonPublic | BindingFlags.Static, null,
                new[] { typeof(bool) }, null);

            // The access mask is read-write or read-only, chosen by the same ReadSubTree test as
            // the open above.
            int access = (int)getRegistryKeyAccess.Invoke(
                null, new object[] { permissionCheck != RegistryKeyPermissionCheck.ReadSubTree });

            // In the Win32 API the options value 1 is REG_OPTION_VOLATILE, which keeps the key in
            // memory and drops it on restart; reserved, class and security are left empty.
            int errorCode = RegistryNativeMethods.RegCreateKeyExW(
                safeParentKeyHandle, subkey, 0, null, 1, access, IntPtr.Zero, out subkeyHandle, out subKeyDisposition);

            var keyName = (string)t.GetField("keyName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(registryKey);
            // A non-zero error and a non-positive handle both count as failure; Win32Error is
            // invoked only for a real error code, and otherwise the method returns null.
            if (errorCode != ERROR_SUCCESS || subkeyHandle.ToInt32() <= 0)
            {
                if (errorCode != 0)
                {
                    var win32Error = t.GetMethod("Win32Error", BindingFlags.NonPublic | BindingFlags.Instance);
                    win32Error.Invoke(registryKey, new object[] { errorCode, keyName + "\\" + subkey });
                }

                return null;
            }

            remoteKey = (bool)t.GetField("remoteKey", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(registryKey);

            // ownsHandle is true, so closing the wrapping key releases the new native handle.
            var safeHandle = safeRegistryHandle.GetConstructor(
                BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                new[] { typeof(IntPtr), typeof(bool) },
                null).Invoke(new object[] { subkeyHandle, true });

            var registryKeyContructor = t.GetConstructor(
                BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                new[] { safeHandle.GetType(), typeof(bool), typeof(bool), typeof(bool), typeof(bool) },
                null);

            // The flags are passed in the constructor's parameter order, with remoteKey re-read
            // from the parent.
            var createdKey = registryKeyContructor.Invoke(
            
                new[]
                {
                    safeHandle,
                    permissionCheck != RegistryKeyPermissionCheck.ReadSubTree,
                    false,
                    remoteKey,
                    false,
                });

            // Subtree permission is checked against the caller's mode before the new key's
            // checkMode is set.
            var checkPermission = t.GetMethod("CheckSubTreePermission", BindingFlags.NonPublic | BindingFlags.Instance);
            checkPermission.Invoke(registryKey, new object[] { subkey, permissionCheck });

            t.GetField("checkMode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(createdKey, permissionCheck);

            // For an empty subkey, keyName is just the parent's name; otherwise it is parent,
            // backslash, subkey, e.g. "HKEY_CURRENT_USER\Software" and "Foo" give
            // "HKEY_CURRENT_USER\Software\Foo".
            if (subkey.Length == 0)
            {
                t.GetField("keyName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(createdKey, keyName);
            }
            else
            {
                t.GetField("keyName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(createdKey, keyName + "\\" + subkey);
            }
            
            ((RegistryKey)createdKey).Close();
            // After the temporary key is closed, the subkey is reopened through the public
            // OpenSubKey, writable unless ReadSubTree was requested; OpenSubKey returns null if
            // the subkey cannot be found.
            return registryKey.OpenSubKey(subkey, permissionCheck != RegistryKeyPermissionCheck.ReadSubTree);
        }

        /// <summary>
        /// Creates a volatile subkey under the specified registry key using the default permission check.
        /// </summary>
        public static RegistryKey CreateVolatileSubKey(RegistryKey registryKey, string subkey)
        {
            // Default is not ReadSubTree, so the subkey is created and opened for writing.
            return CreateVolatileSubKey(registryKey, subkey, RegistryKeyPermissionCheck.Default);
        }
    }
}
