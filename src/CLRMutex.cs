/*
 * Holds a monitor lock for an object's lifetime: the constructor enters the monitor on the given
 * object, and Dispose exits it, so a using block scopes the lock.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;

internal class CLRMutex : IDisposable
{
	private object _lock;
	public CLRMutex(object lockObject)
	{
		this._lock = lockObject;
		Monitor.Enter(this._lock);
	}
	private void Release()
	{
		Monitor.Exit(this._lock);
	}
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
	{
		if (bDisposing)
		{
			Monitor.Exit(this._lock);
		}
	}
	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}
}
