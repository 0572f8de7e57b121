/*
 * Collects cleanup handlers and runs them when the application domain unloads or the process
 * exits. A single static instance registers its own handler for both events in its private
 * constructor. AddHandler pushes handlers onto the underlying stack under a shared lock. On unload
 * they are invoked under that same lock, most recently added first, because a stack enumerates
 * from the top.
 */
namespace ModuleSupport
{
	using System.Collections;
    using System.Security;
    using System.Threading;

	internal class ModuleUninitializer : Stack
	{
		private static object @lock = new object();

        internal static ModuleUninitializer _ModuleUninitializer =
			new ModuleUninitializer();

		[SecuritySafeCritical]
		internal void AddHandler(System.EventHandler handler)
		{
			bool lockTokenTaken = false;
			System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
				// lockTokenTaken becomes true only once the lock is acquired, so the finally block
				// releases only a lock that is held.
				Monitor.Enter(@lock, ref lockTokenTaken);
				// Prepares the handler in advance so it can be invoked later from the constrained
				// region during unload.
				System.Runtime.CompilerServices.RuntimeHelpers.PrepareDelegate(handler);
				this.Push(handler);
			}
			finally
			{
				if (lockTokenTaken)
				{
					Monitor.Exit(@lock);
				}
			}
		}

		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			System.EventHandler handler = 
                new System.EventHandler(this.SingletonDomainUnload);
			System.AppDomain.CurrentDomain.DomainUnload += handler;
			System.AppDomain.CurrentDomain.ProcessExit += handler;
		}

		[SecurityCritical]
		[System.Runtime.ConstrainedExecution.PrePrepareMethod]
        private void SingletonDomainUnload(
            object source, System.EventArgs arguments)
		{
			bool lockTokenTaken = false;
			System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(@lock, ref lockTokenTaken);

				IEnumerator enumerator = this.GetEnumerator();

				using (enumerator as System.IDisposable)
				{
					while (enumerator.MoveNext())
					{
						((System.EventHandler) enumerator.Current).Invoke(
                            source, arguments);
					}
				}
			}
			finally
			{
				if (lockTokenTaken)
				{
					Monitor.Exit(@lock);
				}
			}
		}
	}
}
