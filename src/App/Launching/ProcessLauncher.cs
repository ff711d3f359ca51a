using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace App.Launching
{
	public partial class ProcessLauncher
	{
		/// <summary>
		/// Partial method: when no part of the class implements it, the compiler removes every call
		/// to it, including those in the constructors.
		/// </summary>
		partial void Initialize(ProcessLauncher launcher);
		[DllImport("coredll.dll", EntryPoint="CreateProcess")]
		static extern IntPtr CreateProcess(string imageName, string commandLine, IntPtr processAttributes, IntPtr threadAttributes, int inheritHandles, int creationFlags, IntPtr environment, IntPtr currentDirectory, IntPtr startupInfo, ProcessInformation processInformation);
		[DllImport("coredll.dll", EntryPoint="OpenProcess")]
		public static extern IntPtr OpenProcess(int desiredAccess, int inheritHandle, int processId);
		[DllImport("coredll.dll", EntryPoint="CloseHandle")]
		static extern int CloseHandle(IntPtr handle);
		
		[StructLayout(LayoutKind.Sequential)]
		private partial class ProcessInformation 
		{
			partial void Initialize(ProcessInformation information);
			/// <summary>
			/// The native call fills these four fields in this order, so their order and the
			/// sequential layout must stay as they are.
			/// </summary>
			public IntPtr ProcessHandle; //un/signed long *32 bit
			public IntPtr ThreadHandle; //un/signed long *32 bit
			public int ProcessId; //un/signed long
			public int ThreadId; //un/signed long

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ProcessInformation() 
			{
				ProcessHandle = IntPtr.Zero;
				ThreadHandle = IntPtr.Zero;
				Initialize(this);
			}
		}
		
		/// <summary>
		/// Winmobile trick to run process without blocking
		/// </summary>
		/// <param name="imageName"></param>
		/// <param name="arguments"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IntPtr Launch(object imageName, object arguments)
		{
			// Passed as a class, so the native call writes its handles and ids into this object. A
			// non-string imageName or arguments throws InvalidCastException at the casts below;
			// null passes through.
			ProcessInformation info = new ProcessInformation();
			// No creation flags and no optional arguments are passed. Nothing waits on the new
			// process, so the handles it returns are closed at once.
			IntPtr result = CreateProcess((string)imageName, (string)arguments, IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, info);
			CloseHandle(info.ProcessHandle);
			CloseHandle(info.ThreadHandle);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ProcessLauncher()
		{
			Initialize(this);
		}
	}
}
