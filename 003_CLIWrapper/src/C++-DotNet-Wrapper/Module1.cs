/*
 * Holds the runtime support for a module that mixes managed and native code: fixed-address static
 * state, imported native entry points, load-failure reporting, a reference-counted lock and the
 * setup of exit-callback tables. Loading goes through a LanguageSupport block.
 * ConstructLanguageSupport places a GC handle in it, and InitializeLanguageSupport and the
 * Initialize/Register steps store a failure message in that handle before doing their work. On an
 * exception, CleanupAfterFailure undoes the started state and a ModuleLoadException carries the
 * last stored message. On unload, OnDomainUnload runs the app exit callbacks at most once. The
 * lock helpers share lockHandle and lockRefCount, and both _initatexit methods take a lock
 * reference before they allocate a 256-byte table.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using CrtImplementationDetails;

internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps each of these statics at one address, so native code can hold
	/// pointers to it; the Reset methods below set each back to zero or false.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State progressStateOne;

	[FixedAddressValueType]
	internal static bool domainFlag;

	[FixedAddressValueType]
	internal static Progress.State progressStateTwo;

	[FixedAddressValueType]
	internal static Progress.State progressStateThree;

	/// <summary>
	/// OnDomainUnload sets this to 1 with Interlocked.Exchange, so only the first caller gets past
	/// the guard, even when two threads race.
	/// </summary>
	[FixedAddressValueType]
	internal static int uninitializeStarted;

	/// <summary>
	/// While this is zero, OnDomainUnload returns at once; ResetUninitializeEnabled puts it back to
	/// zero.
	/// </summary>
	[FixedAddressValueType]
	internal static int uninitializeEnabled;

	[FixedAddressValueType]
	internal static Progress.State progressStateFour;

	/// <summary>
	/// Set to 32 by _initatexit_app_domain: the 256 allocated bytes divided by 8-byte function
	/// pointers gives 32 slots.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Holds the EncodePointer form of the table start; the end pointer starts equal to it, which
	/// marks an empty list.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Counts AddLockReference calls minus ReleaseLockReference calls; it restarts at zero whenever
	/// a new lock object is created.
	/// </summary>
	[FixedAddressValueType]
	internal static int lockRefCount;

	/// <summary>
	/// Raw GCHandle value, or null; GetLockHandle turns a non-null value back into a GCHandle.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* lockHandle;

	/// <summary>
	/// EncodePointer transforms a pointer with a per-process value and DecodePointer reverses it;
	/// the exit-table pointers below are stored in encoded form.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DllImport("KERNEL32.dll")]
	public unsafe static extern void* DecodePointer(void* Ptr);

	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DllImport("KERNEL32.dll")]
	public unsafe static extern void* EncodePointer(void* Ptr);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern std.locale.id* jb(std.locale.id* p0, ulong p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig)]
	internal unsafe static extern std._Generic_error_category* ConstructGenericErrorCategory(std._Generic_error_category* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig)]
	internal unsafe static extern void DestroyGenericErrorCategory(std._Generic_error_category* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig)]
	internal unsafe static extern std._Iostream_error_category* ConstructIostreamErrorCategory(std._Iostream_error_category* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig)]
	internal unsafe static extern void DestroyIostreamErrorCategory(std._Iostream_error_category* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig)]
	internal unsafe static extern std._System_error_category* ConstructSystemErrorCategory(std._System_error_category* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig)]
	internal unsafe static extern void DestroySystemErrorCategory(std._System_error_category* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig)]
	internal unsafe static extern std.NativeString* ConstructString(std.NativeString* p0, std.NativeString* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig)]
	internal unsafe static extern std.NativeString* ConstructString(std.NativeString* p0, sbyte* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig)]
	internal unsafe static extern void DestroyString(std.NativeString* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig)]
	internal unsafe static extern sbyte* GetStringChars(std.NativeString* p0);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong GetStringLength(std.NativeString* p0);

	/// <summary>
	/// Cdecl imports with SetLastError, so Marshal.GetLastWin32Error reflects the native call right
	/// after it returns; the factories hand back raw native interface pointers.
	/// </summary>
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern eikonbus.ISubscriberEx* eikonBusCreateSubscriberEx();

	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern eikonbus.ISubscriberEx* eikonBusCreateFreeThreadedSubscriberEx();

	[SuppressUnmanagedCodeSecurity]
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern eikonbus.IPublisherEx* eikonBusCreatePublisherEx();

	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int eikonBusTerminateLibrary();

	[SuppressUnmanagedCodeSecurity]
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern eikonbus.IServer* eikonBusCreateServerEx(char* p0);

	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int eikonBusInitLibrary(char* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern eikonbus.IPublisher* eikonBusCreatePublisher();

	/// <summary>
	/// U1 marshals the native one-byte result as a bool.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool eikonBusIsServerRunningEx(char* p0);

	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void delete(void* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern void* @new(ulong p0);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0, uint p1, uint p2);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern void jo(void* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern void free(void* p0);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* _getFiberPtrId();

	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _amsg_exit(int p0);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[SuppressUnmanagedCodeSecurity]
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern void Sleep(uint p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal static extern void _cexit();

	[SuppressUnmanagedCodeSecurity]
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();

	/// <summary>
	/// Always returns 1.
	/// </summary>
	internal static int PreloadUDAPBusWrapper()
	{
		return 1;
	}

	/// <summary>
	/// Placement form of delete: the storage belongs to the caller, so there is nothing to release.
	/// </summary>
	internal unsafe static void delete(void* A_0, void* A_1)
	{
	}

	/// <summary>
	/// Placement form of new: returns _Where unchanged, and the size argument is ignored.
	/// </summary>
	internal unsafe static void* @new(ulong __unnamed000, void* _Where)
	{
		return _Where;
	}

	/// <summary>
	/// Returns true when __native_dllmain_reason is uint.MaxValue, or when it is neither 0 (process
	/// detach) nor 1 (process attach); for example, reason 1 gives false and reason 2 gives true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsOutsideLoaderLock()
	{
		int num;

		checked
		{
			// uint.MaxValue is the value that makes the method report true without checking the
			// reason codes.
			if (__native_dllmain_reason == uint.MaxValue)
			{
				num = 0;
			}
			else
			{
				num = 1;
			}

			if ((byte)num == 0)
			{
				return true;
			}

			int num2;
			// The reason codes 0 and 1 are the process detach and attach notifications; only
			// outside those does the method report true.
			if ((byte)((__native_dllmain_reason == 1) ? 1 : 0) == 0 && (byte)((__native_dllmain_reason == 0) ? 1 : 0) == 0)
			{
				num2 = 1;
			}
			else
			{
				num2 = 0;
			}

			return (byte)num2 != 0;
		}
	}

	/// <summary>
	/// Wraps both the original load failure and the later failure, so neither is lost.
	/// </summary>
	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Adds the handler to ModuleUninitializer's handler list; RegisterForUnload uses this for
	/// OnDomainUnload.
	/// </summary>
	internal static void RegisterUninitializeHandler(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Ignores cookie and always returns 0.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static int IgnoreCookie(void* cookie)
	{
		int result = 0;
		GC.KeepAlive(int.MaxValue);
		return result;
	}

	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsUninitialize()
	{
		int num;
		// True when hc() holds and fr is false, or when hd() holds, fu is false and the native
		// startup state is 0.
		if (hc() && !fr || checked(hd() && !fu && (int)__native_startup_state == 0))
		{
			num = 1;
		}
		else
		{
			num = 0;
		}

		return (byte)num != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool QueryInitializedFlag()
	{
		return ft;
	}

	internal static void ResetUninitializeEnabled()
	{
		uninitializeEnabled = 0;
	}

	internal static void ResetUninitializeStarted()
	{
		uninitializeStarted = 0;
	}

	internal static void ResetDomainFlag()
	{
		domainFlag = false;
	}

	internal static void ResetProgressStateOne()
	{
		progressStateOne = (Progress.State)0;
	}

	internal static void ResetProgressStateThree()
	{
		progressStateThree = (Progress.State)0;
	}

	internal static void ResetProgressStateFour()
	{
		progressStateFour = (Progress.State)0;
	}

	internal static void ResetProgressStateTwo()
	{
		progressStateTwo = (Progress.State)0;
	}

	[SecurityCritical]
	internal unsafe static void InitializeDefaultDomain(LanguageSupport* t)
	{
		// The message is stored before hg runs, so if hg throws, the catch in
		// InitializeLanguageSupport reports this text.
		SetRootMessage((GcRootString*)t, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		hg();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void RegisterForUnload(LanguageSupport* t)
	{
		// Same order as above: the message is set first, so a failure during registration is
		// reported with this text.
		SetRootMessage((GcRootString*)t, "The C++ module failed to load during registration for the unload events.\n");
		RegisterUninitializeHandler(OnDomainUnload);
	}

	[SecurityCritical]
	internal static void RunAppExitCallbacks()
	{
		_app_exit_callback();
	}

	[SecurityCritical]
	internal unsafe static int DomainExitCallback(void* cookie)
	{
		// Always returns 0. It runs _exit_callback, clears fr, calls _cexit and resets the startup
		// state only when fy is set, and then clears fu.
		int result = 0;
		_exit_callback();
		fr = false;
		if (fy)
		{
			_cexit();
			__native_startup_state = (__enative_startup_state)0;
			fy = false;
		}

		fu = false;
		return result;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[PrePrepareMethod]
	internal static void OnDomainUnload(object source, EventArgs arguments)
	{
		// Returns unless uninitialize is enabled and this is the first call to swap
		// uninitializeStarted from 0 to 1.
		if (uninitializeEnabled == 0 || Interlocked.Exchange(ref uninitializeStarted, 1) != 0)
		{
			return;
		}

		// The decrement happens before the callbacks, but hx runs after them and only when fv
		// reached zero; for example, fv 2 becomes 1, the callbacks run, and hx is skipped.
		bool flag = Interlocked.Decrement(ref fv) == 0;
		RunAppExitCallbacks();
		if (flag)
		{
			hx();
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal unsafe static void CleanupAfterFailure(LanguageSupport* t, Exception innerException)
	{
		// Repeats the unload sequence without the once-only guard; any failure during cleanup is
		// rethrown together with the original exception.
		try
		{
			bool flag = checked(Interlocked.Decrement(ref fv) == 0);
			RunAppExitCallbacks();
			if (flag)
			{
				hx();
			}
		}
		catch (Exception nestedException)
		{
			ThrowNestedModuleLoadException(innerException, nestedException);
		}
		catch
		{
			// Throws that are not Exception objects reach here and are reported with a null nested
			// exception.
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	[SecurityCritical]
	internal unsafe static LanguageSupport* ConstructLanguageSupport(LanguageSupport* t)
	{
		// Must run before SetRootMessage or GetRootMessage, since those read the handle that
		// AllocateRoot writes into t; DestroyLanguageSupport frees it.
		AllocateRoot((GcRootString*)t);
		return t;
	}

	[SecurityCritical]
	internal unsafe static void DestroyLanguageSupport(LanguageSupport* t)
	{
		FreeRoot((GcRootString*)t);
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void InitializeLanguageSupport(LanguageSupport* t)
	{
		// Records whether fv was incremented, so the catches only undo an increment that really
		// happened.
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetRootMessage((GcRootString*)t, "The C++ module failed to load.\n");
			// The empty try with a finally makes the increment and the flag update run together as
			// a constrained region, so fv and flag cannot disagree.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref fv);
				flag = true;
			}

			hu(t);
		}
		catch (Exception ex)
		{
			if (flag)
			{
				CleanupAfterFailure(t, ex);
			}

			// Reports whichever message was stored last before the failure, keeping the caught
			// exception as the inner one.
			ThrowModuleLoadException(GetRootMessage((GcRootString*)t), ex);
		}
		catch
		{
			if (flag)
			{
				CleanupAfterFailure(t, null);
			}

			ThrowModuleLoadException(GetRootMessage((GcRootString*)t), null);
		}
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static GcRootString* AllocateRoot(GcRootString* t)
	{
		// A normal handle with no target yet; its value is written as a 64-bit number, so t must
		// point to at least 8 writable bytes.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(long*)t = (long)intPtr.ToPointer();
		return t;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeRoot(GcRootString* t)
	{
		// Reads back the handle value written by AllocateRoot, frees the handle, and then zeroes
		// the slot.
		IntPtr intPtr = new IntPtr(*(long*)t);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)t = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static GcRootString* SetRootMessage(GcRootString* t, string message)
	{
		IntPtr intPtr = new IntPtr(*(long*)t);
		GCHandle gCHandle = (GCHandle)intPtr;
		// Replacing the target drops the previous message, so each step's text replaces the last.
		gCHandle.Target = message;
		return t;
	}

	[SecuritySafeCritical]
	internal unsafe static string GetRootMessage(GcRootString* t)
	{
		IntPtr intPtr = new IntPtr(*(long*)t);
		GCHandle gCHandle = (GCHandle)intPtr;
		// Returns null if no message has been set since AllocateRoot.
		return (string)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ValueType GetLockHandle()
	{
		// Returns the handle boxed as a ValueType, or null when lockHandle is unset.
		if (lockHandle != null)
		{
			IntPtr ptr = new IntPtr(lockHandle);
			return (ValueType)GCHandle.FromIntPtr(ptr);
		}

		return null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void SetLockObject(object value)
	{
		lockHandle = null;
		il(value);
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasLockObject()
	{
		int num;
		// True exactly when im() returns non-null.
		if (im() == null)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}

		return (byte)num != 0;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void AddLockReference()
	{
		// A new object is created only when none exists; the count is reset and then incremented,
		// so the first call leaves lockRefCount at 1.
		if (!HasLockObject())
		{
			SetLockObject(new object());
			lockRefCount = 0;
		}

		lockRefCount++;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ReleaseLockReference()
	{
		// io runs when the count drops to exactly zero.
		lockRefCount--;
		if (lockRefCount == 0)
		{
			io();
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterLock()
	{
		// Monitor.Enter throws ArgumentNullException for a null object; TryEnterLock checks
		// HasLockObject first for that reason.
		Monitor.Enter(im());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ExitLock()
	{
		Monitor.Exit(im());
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterLock()
	{
		// Returns false without blocking only when there is no lock object; otherwise it blocks
		// until the lock is acquired.
		bool result = false;
		if (HasLockObject())
		{
			EnterLock();
			result = true;
		}

		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock()
	{
		// Releases only when a lock object exists and reports whether it did.
		bool result = false;
		if (HasLockObject())
		{
			ExitLock();
			result = true;
		}

		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool InitializeLock()
	{
		// Adds a reference and reports whether a lock object now exists; both _initatexit methods
		// depend on this being true.
		AddLockReference();
		return HasLockObject();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void TerminateLock()
	{
		// Pairs with InitializeLock; the last release reaches io through ReleaseLockReference.
		ReleaseLockReference();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		bool flag = true;
		int num = 0;
		// Only on success is the 256-byte table allocated, its encoded pointer stored in gg and
		// copied to gh, and gf set to 32; it returns 1 then and 0 otherwise.
		if (InitializeLock() == flag)
		{
			// 256 bytes hold 32 eight-byte function pointers, which matches the 32 stored below.
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			gg = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			gh = gg;
			gf = 32uL;
			num = 1;
		}

		return num;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool flag = true;
		// Unlike _initatexit_m, this returns 1 even when InitializeLock fails and no table is
		// allocated.
		if (InitializeLock() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}

		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetModuleHandle()
	{
		// Resolves to the module that contains ThisModule, so tokens passed to
		// ResolveMethodPointer are looked up there.
		return typeof(ThisModule).Module.ModuleHandle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		// Treats the pointer's numeric value as a 32-bit metadata token, resolves it to a method
		// in this module, and returns that method's native entry point.
		return (delegate*<void*>)GetModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer().ToPointer();
	}
}
