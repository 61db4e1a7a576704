// The C++ runtime types that Module1 (the decompiled C++/CLI <Module> class) names. In the original they came
// from the MSVC runtime (msilcrt, the C++ standard library and the Windows headers); here they are declared
// with only what Module1's lines use. None of it runs: nothing calls Module1's CRT start-up code.
using System;

namespace CrtImplementationDetails
{
	/// <summary>Progress of the module's initialisation phases.</summary>
	internal class Progress
	{
		/// <summary>State of one phase.</summary>
		internal enum State { NotStarted, Started, Completed }
	}

	/// <summary>The C++ module failed to load.</summary>
	internal class ModuleLoadException : Exception
	{
		public ModuleLoadException(string message) : base(message) { }

		public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
	}

	/// <summary>A second exception occurred while handling the failure to load the C++ module.</summary>
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
			: base(message, innerException)
		{
			NestedException = nestedException;
		}

		/// <summary>The exception raised while handling the first one.</summary>
		public Exception NestedException { get; }
	}

	/// <summary>Runs the module's uninitialisation handlers.</summary>
	internal class ModuleUninitializer
	{
		internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

		/// <summary>Registers a handler that runs when the process exits.</summary>
		internal void AddHandler(EventHandler handler)
		{
			AppDomain.CurrentDomain.ProcessExit += handler;
		}
	}

	/// <summary>The module's language-support state (a GC root for the load-failure message).</summary>
	internal struct LanguageSupport
	{
		private long _root;
	}

	/// <summary>Marker type of this module.</summary>
	internal class ThisModule { }
}

namespace std
{
	internal struct locale
	{
		internal struct id { private ulong _id; }
	}

	internal struct _Generic_error_category { private IntPtr _vtable; }

	internal struct _Iostream_error_category { private IntPtr _vtable; }

	internal struct _System_error_category { private IntPtr _vtable; }

	/// <summary>std::basic_string&lt;char&gt;.</summary>
	internal struct NativeString { private IntPtr _data; private ulong _size; private ulong _capacity; }
}

/// <summary>A GC handle held by native code.</summary>
internal struct GcRootString { private long _handle; }

internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }

internal struct _RTL_CRITICAL_SECTION { private IntPtr _debugInfo; private int _lockCount; private int _recursionCount; private IntPtr _owningThread; private IntPtr _lockSemaphore; private UIntPtr _spinCount; }

internal struct _s__ThrowInfo { private uint _attributes; private int _unwind; private int _forwardCompat; private int _catchableTypeArray; }

internal struct _EXCEPTION_POINTERS { private IntPtr _exceptionRecord; private IntPtr _contextRecord; }
