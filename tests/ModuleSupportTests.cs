/*
 * Exercises the ModuleSupport types. It checks the order in which ModuleUninitializer runs its
 * handlers, the text and serialization of ModuleLoadExceptionHandlerException, and whether
 * CLRMutex keeps a monitor held until it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using ModuleSupport;
using Xunit;

public class ModuleSupportTests
{
	[Fact]
	public void UninitializerRunsLatestHandlerFirstAtExit()
	{
		List<string> ran = new List<string>();
		ModuleUninitializer._ModuleUninitializer.AddHandler((s, e) => ran.Add("first"));
		ModuleUninitializer._ModuleUninitializer.AddHandler((s, e) => ran.Add("second"));
		// Calls the non-public SingletonDomainUnload by reflection instead of unloading a domain.
		// It passes the current domain and empty event args.
		typeof(ModuleUninitializer).GetMethod("SingletonDomainUnload", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(ModuleUninitializer._ModuleUninitializer, new object[] { AppDomain.CurrentDomain, EventArgs.Empty });
		Assert.Equal(new[] { "second", "first" }, ran);
	}

	[Fact]
	public void HandlerExceptionReportsBothFailuresAndEmptySections()
	{
		string text = new ModuleLoadExceptionHandlerException("load", new Exception("primary"), new Exception("nested")).ToString();
		// \s+ allows newlines between the sections. The primary block, holding the second
		// argument, must come before the nested block.
		Assert.Matches("ModuleLoadExceptionHandlerException: load\\s+--- Start of primary exception ---\\s+System.Exception: primary\\s+--- End of primary exception ---\\s+--- Start of nested exception ---\\s+System.Exception: nested\\s+--- End", text);
		text = new ModuleLoadExceptionHandlerException("load", null, null).ToString();
		// With both exceptions null, both sections are still written but left empty.
		Assert.Matches("primary exception ---\\s+--- End of primary exception ---\\s+--- Start of nested exception ---\\s+--- End", text);
	}

	[Fact]
	public void HandlerExceptionCarriesNestedAcrossSerialization()
	{
		// GetObjectData fills a SerializationInfo. The non-public (SerializationInfo,
		// StreamingContext) constructor is then invoked through Activator, as ISerializable
		// deserialization does.
		SerializationInfo info = new SerializationInfo(typeof(ModuleLoadExceptionHandlerException), new FormatterConverter());
		new ModuleLoadExceptionHandlerException("load", new Exception("primary"), new Exception("nested")).GetObjectData(info, new StreamingContext());
		ModuleLoadExceptionHandlerException copy = (ModuleLoadExceptionHandlerException)Activator.CreateInstance(typeof(ModuleLoadExceptionHandlerException),
			BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { info, new StreamingContext() }, null);
		Assert.Equal("nested", copy.NestedException.Message);
		// The primary exception comes back as InnerException and the nested one as
		// NestedException.
		Assert.Equal("primary", copy.InnerException.Message);
	}

	[Fact]
	public void ClrMutexHoldsMonitorUntilDisposed()
	{
		object target = new object();
		CLRMutex mutex = new CLRMutex(target);
		// The probe must run on another thread because a monitor lets the thread that holds it
		// enter again, which would make the check pass even while it is held.
		Assert.False(EnteredFromOtherThread(target));
		mutex.Dispose();
		Assert.True(EnteredFromOtherThread(target));
	}

	private static bool EnteredFromOtherThread(object target)
	{
		bool entered = false;
		// Exit runs only after a successful TryEnter, so the monitor is released before the thread
		// ends. Join makes sure entered is set before it is read.
		Thread thread = new Thread(() => { entered = Monitor.TryEnter(target); if (entered) Monitor.Exit(target); });
		thread.Start();
		thread.Join();
		return entered;
	}
}
