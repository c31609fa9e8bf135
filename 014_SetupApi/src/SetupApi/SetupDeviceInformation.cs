/*
 * Wraps one device entry of a device information set: a native device-data record plus the owning
 * set, whose handle every SetupAPI call here needs alongside the record. Each property reads one
 * registry property selected by its code, and GetRegistryKey opens the device's own registry key.
 * Both release paths free the native record.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using ConfigurationManager;
using Microsoft.Win32;

namespace SetupApi
{
    public partial class SetupDeviceInformation : IDisposable
    {
    	/// <summary>
    	/// Native record freed with NativeMethods.free and set to null on release, so no dangling
    	/// pointer is kept.
    	/// </summary>
    	internal unsafe _SP_DEVINFO_DATA* m_pDevInfoData;
    	
    	private SetupDeviceInformationSet m_devInfoSet;
    	
    	private unsafe void ReleaseOnDispose()
    	{
    		NativeMethods.free((void*)this.m_pDevInfoData);
    		this.m_pDevInfoData = null;
    	}
    	
    	private unsafe void ReleaseOnFinalize()
    	{
    		NativeMethods.free((void*)this.m_pDevInfoData);
    		this.m_pDevInfoData = null;
    	}
    	
    	public SetupApiCmDevice CmDevice
    	{
    		get
    		{
    			// Builds a new wrapper on every read instead of caching one.
    			return new SetupApiCmDevice(this);
    		}
    	}
    	
    	public string DeviceDescription
    	{
    		get
    		{
    			return this.GetRegistryPropertyString(0u);
    		}
    	}
    	
    	public string[] HardwareIds
    	{
    		get
    		{
    			return this.GetRegistryPropertyStrings(1u);
    		}
    	}
    	
    	public string[] CompatibleIds
    	{
    		get
    		{
    			return this.GetRegistryPropertyStrings(2u);
    		}
    	}
    	
    	public string Driver
    	{
    		get
    		{
    			return this.GetRegistryPropertyString(9u);
    		}
    	}
    	
    	public string LocationInformation
    	{
    		get
    		{
    			return this.GetRegistryPropertyString(13u);
    		}
    	}
    	
    	public Guid ClassGuid
    	{
    		get
    		{
    			string result = null;
    			try
    			{
    				// A missing property gives null, which maps to Guid.Empty; text that is not a
    				// GUID, such as a bare word, also yields Guid.Empty instead of throwing.
    				result = this.GetRegistryPropertyString(8u);
    				return (result != null) ? new Guid(result) : Guid.Empty;
    			}
    			catch (FormatException)
    			{
    				return Guid.Empty;
    			}
    			catch (OverflowException)
    			{
    				return Guid.Empty;
    			}
    		}
    	}
    	
    	public unsafe RegistryKey GetRegistryKey(SetupDeviceRegistryKeyType keyType)
    	{
    		IntPtr hKey = (IntPtr)(void*)NativeMethods.SetupDiOpenDevRegKey(this.m_devInfoSet.m_hDevInfo, this.m_pDevInfoData, 1u, 0u, (uint)keyType, 131097u);
    		// A handle of -1 is SetupAPI's failure result, so it becomes an exception instead of
    		// being wrapped.
    		if (hKey == new IntPtr(-1))
    		{
    			throw new SetupApiException();
    		}
    		return NativeMethods.OpenRegistryKey(hKey, RegistryKeyPermissionCheck.Default);
    	}
    	
    	[HandleProcessCorruptedStateExceptions]
    	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    	{
    		if (disposing)
    		{
    			this.ReleaseOnDispose();
    		}
    		else
    		{
    			this.ReleaseOnFinalize();
    		}
    	}
    	
    	public void Dispose()
    	{
    		this.Dispose(true);
    		// Finalization is skipped because the native record is already freed.
    		GC.SuppressFinalize(this);
    	}
    }
}
