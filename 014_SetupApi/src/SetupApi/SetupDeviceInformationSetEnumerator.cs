/*
 * Walks a device information set by index: each MoveNext asks the set for the member at the
 * current index and stops when it gets null. Current is valid only after a MoveNext that returned
 * true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ConfigurationManager;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace SetupApi
{
    public class SetupDeviceInformationSetEnumerator : IEnumerator<SetupDeviceInformation>
    {
    	private SetupDeviceInformationSet m_devInfoSet;
    	
    	private SetupDeviceInformation m_devInfo;
    	
    	/// <summary>
    	/// Index of the next member to request; advanced only after a successful fetch.
    	/// </summary>
    	private uint m_memberIndex;
    	
    	public SetupDeviceInformationSetEnumerator(SetupDeviceInformationSet devInfoSet)
    	{
    		this.m_devInfoSet = devInfoSet;
    		this.m_devInfo = null;
    		this.m_memberIndex = 0u;
    	}
    	
    	private void ReleaseOnDispose()
    	{
    	}
    	
    	private void ReleaseOnFinalize()
    	{
    	}
    	
    	[return: MarshalAs(UnmanagedType.U1)]
    	public virtual bool MoveNext()
    	{
    		SetupDeviceInformation result = this.m_devInfoSet.GetDeviceInfo(this.m_memberIndex);
    		this.m_devInfo = result;
    		// At the end the index stays put, so later MoveNext calls keep asking for the same
    		// index and keep returning false.
    		if (result != null)
    		{
    			this.m_memberIndex += 1u;
    			return true;
    		}
    		return false;
    	}
    	
    	public virtual void Reset()
    	{
    		this.m_devInfo = null;
    		this.m_memberIndex = 0u;
    	}
    	
    	public virtual SetupDeviceInformation Current
    	{
    		get
    		{
    			SetupDeviceInformation result = this.m_devInfo;
    			// Null means MoveNext was not called, returned false, or Reset ran.
    			if (result == null)
    			{
    				throw new InvalidOperationException();
    			}
    			return result;
    		}
    	}
    	
    	object IEnumerator.Current
    	{
    		get
    		{
    			return this.Current;
    		}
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
