/*
 * Owns a SetupAPI device information list handle: the public constructor creates an empty list,
 * devices are added by instance ID, and enumeration hands out members by index. The value -1 marks
 * a handle that is invalid or already released, so disposal destroys the list at most once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ConfigurationManager;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace SetupApi
{
    public partial class SetupDeviceInformationSet : IEnumerable, IDisposable
    {
    	internal unsafe void* m_hDevInfo;
    	
    	public unsafe SetupDeviceInformationSet()
    	{
    		this.m_hDevInfo = NativeMethods.SetupDiCreateDeviceInfoList(null, null);
    		// -1 is the failure value of SetupDiCreateDeviceInfoList; both arguments are null, so
    		// the list is not tied to one device class or window.
    		if (this.m_hDevInfo == (void*)(-1))
    		{
    			throw new SetupApiException();
    		}
    	}
    	
    	private unsafe SetupDeviceInformationSet(void* hDevInfo)
    	{
    		this.m_hDevInfo = hDevInfo;
    	}
    	
    	private unsafe void ReleaseOnDispose()
    	{
    		if (this.m_hDevInfo != (void*)(-1))
    		{
    			if (NativeMethods.SetupDiDestroyDeviceInfoList(this.m_hDevInfo) == 0)
    			{
    				throw new SetupApiException();
    			}
    			// The sentinel is written only after the destroy call succeeds, so a second
    			// Dispose skips the native call.
    			this.m_hDevInfo = (void*)(-1);
    		}
    	}
    	
    	private unsafe void ReleaseOnFinalize()
    	{
    		if (this.m_hDevInfo != (void*)(-1))
    		{
    			if (NativeMethods.SetupDiDestroyDeviceInfoList(this.m_hDevInfo) == 0)
    			{
    				throw new SetupApiException();
    			}
    			this.m_hDevInfo = (void*)(-1);
    		}
    	}
    	
    	public SetupDeviceInformation AddDeviceInfo(string deviceInstanceId)
    	{
    		// Uses no parent window and no open flags.
    		return this.AddDeviceInfo(deviceInstanceId, IntPtr.Zero, SetupOpenDeviceInfoFlags.None);
    	}
    	
    	public virtual IEnumerator<SetupDeviceInformation> GetEnumerator()
    	{
    		return new SetupDeviceInformationSetEnumerator(this);
    	}
    	
    	public virtual IEnumerator GetEnumeratorBasic()
    	{
    		return this.GetEnumerator();
    	}
    	
    	IEnumerator IEnumerable.GetEnumerator()
    	{
    		// The non-generic path goes through GetEnumeratorBasic to the same typed enumerator.
    		return this.GetEnumeratorBasic();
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
    		GC.SuppressFinalize(this);
    	}
    }
}
