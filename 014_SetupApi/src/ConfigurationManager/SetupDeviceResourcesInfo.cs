/*
 * Answers whether a device's resource list, held in a native ResDumper, contains a given I/O port,
 * memory address or interrupt, passing the value and its resource type to
 * NativeMethods.ContainsResource.
 */
using System;
using System.Runtime.InteropServices;

namespace ConfigurationManager
{
    public partial class SetupDeviceResourcesInfo : IDisposable
    {
    	internal unsafe ResDumper* ResInfo;
    	
    	[return: MarshalAs(UnmanagedType.U1)]
    	public unsafe bool ContainsIoAddress(uint IoAddress)
    	{
    		// I/O ports and IRQ numbers are 32-bit here but are widened to ulong so all three
    		// checks share one native call.
    		return NativeMethods.ContainsResource(this.ResInfo, (ulong)IoAddress, ResDumper.Resource.Type.IO);
    	}
    	
    	[return: MarshalAs(UnmanagedType.U1)]
    	public unsafe bool ContainsMemAddress(ulong MemAddress)
    	{
    		return NativeMethods.ContainsResource(this.ResInfo, MemAddress, ResDumper.Resource.Type.MEM);
    	}
    	
    	[return: MarshalAs(UnmanagedType.U1)]
    	public unsafe bool ContainsIrq(uint IrqNumber)
    	{
    		return NativeMethods.ContainsResource(this.ResInfo, (ulong)IrqNumber, ResDumper.Resource.Type.IRQ);
    	}
    	
    	public void Dispose()
    	{
    		this.Dispose(true);
    		GC.SuppressFinalize(this);
    	}
    }
}
