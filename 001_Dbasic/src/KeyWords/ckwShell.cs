/*
 * Starts an external program with arguments through the native CreateProcess in CoreDll.dll and
 * returns without waiting for it to finish. The program path is first tried relative to
 * CRunner.b4pDir and falls back to the argument as given. A failed start is reported along with
 * the native error code.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Dbasic.KeyWords;

public class CkwShell : CkeyWords

{
	public CkwShell(CRunner CRunner) : base(CRunner)
	{
	}
	
	public override MethodReturn Method(Place place, ref Locals locals)
	{
		place.WordI = place.WordI + 1; // skip (
		RunReturn vResult = CRunner.RunCode(place, true, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1; // skip ,
		string programName = Path.Combine(CRunner.b4pDir, vResult.vString);
		// When no file exists at the combined path, a bare name is passed to CreateProcess
		// unchanged.
		if (!File.Exists(programName))
		{
			programName = vResult.vString;
		}
		vResult = CRunner.RunCode(place, true, true, ref locals);
		place = vResult.place;
		place.WordI = place.WordI + 1; // skip )
		string arguments = vResult.vString;
		ProcessInfo processInfo = new ProcessInfo();
		if (!CreateProcess(programName, arguments, processInfo))
		{
			CRunner.ThrowError("Cannot start " + programName + " (error " + GetLastError() + ").", place.LineI);
		}
		return new MethodReturn(place);
	}


	[DllImport("CoreDll.dll", EntryPoint = "CreateProcess", SetLastError = true)]
	private static extern int CreateProcess(string imageName, string cmdLine, nint lpProcessAttributes, nint lpThreadAttributes, int boolInheritHandles, int dwCreationFlags, nint lpEnvironment, nint lpszCurrentDir, byte[] si, ProcessInfo pi);

	[DllImport("CoreDll.dll", EntryPoint = "GetLastError")]
	private static extern int GetLastError();
	
	[DllImport("CoreDll.dll", EntryPoint = "WaitForSingleObject")]
	private static extern int WaitForSingleObject(nint Handle, int Wait);

	/// <summary>
	/// The sequential layout matches the native PROCESS_INFORMATION structure, which CreateProcess
	/// fills with the new process and thread handles and ids.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class ProcessInfo
	{
		public nint hProcess;
		public nint hThread;
		public int ProcessId;
		public int ThreadId;
	}

	/// <summary>
	/// Returns whether the native CreateProcess call started the program; pi gets its handles.
	/// </summary>
	public static bool CreateProcess(string ExeName, string CmdLine, ProcessInfo pi)
	{
		if (pi == null)
		{
			pi = new ProcessInfo();
		}
		// A zeroed buffer passed as the startup information.
		byte[] si = new byte[128];
		// The native call returns non-zero on success, which becomes true here.
		return CreateProcess(ExeName, CmdLine, IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, si, pi) != 0;
	}
}//CkwShell
