// The msilcrt members that lived in the C++/CLI <Module> class and that Module1's bodies call by their
// decompiler short names. Nothing in the wrapper runs Module1's CRT start-up code; these keep its meaning.
using System;
using CrtImplementationDetails;

internal partial class Module1
{
	/// <summary>Reason of the DllMain call in progress; uint.MaxValue when not in DllMain.</summary>
	internal static uint __native_dllmain_reason = uint.MaxValue;

	internal static __enative_startup_state __native_startup_state;

	/// <summary>Per-process and native initialisation flags (fr, fu), initialised (ft), CRT started (fy).</summary>
	internal static bool fr, fu, ft, fy;

	/// <summary>Reference count of language-support initialisations.</summary>
	internal static int fv;

	/// <summary>Begin and end of the on-exit table, and its size.</summary>
	internal unsafe static delegate*<void>* gg, gh;

	internal static ulong gf;

	private static object s_atExitLock;

	/// <summary>DefaultDomain::HasPerProcess.</summary>
	internal static bool hc() => false;

	/// <summary>DefaultDomain::HasNative.</summary>
	internal static bool hd() => false;

	/// <summary>DefaultDomain::Initialize.</summary>
	internal static void hg() { }

	/// <summary>Uninitialises the default domain.</summary>
	internal static void hx() { }

	/// <summary>LanguageSupport::_Initialize.</summary>
	internal unsafe static void hu(LanguageSupport* t) { ft = true; }

	internal static void _app_exit_callback() { }

	internal static void _exit_callback() { }

	/// <summary>AtExitLock: sets, gets and destructs the lock object.</summary>
	internal static void il(object value) { s_atExitLock = value; }

	internal static object im() => s_atExitLock;

	internal static void io() { s_atExitLock = null; }
}
